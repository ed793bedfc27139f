using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What scene files would hold, made in code: objects, blank art, and the Inspector's leaf
/// references (UI pieces, clips, sounds, sprites) that nothing else in a scene points at.
/// </summary>
public static class SceneKit
{
    static readonly HashSet<Type> s_leafComponents = new HashSet<Type>
    {
        typeof(Text), typeof(Image), typeof(Button), typeof(Slider), typeof(Animation), typeof(AudioSource),
        typeof(ParticleSystem), typeof(Camera), typeof(RectTransform), typeof(TextMesh), typeof(MeshRenderer),
        typeof(LineRenderer), typeof(Animator)
    };

    /// <summary>A new object, under a parent when one is given; UI objects get a RectTransform.</summary>
    public static GameObject Obj(string name, GameObject parent = null, bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A new UI object holding T.</summary>
    public static T Ui<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent, true).AddComponent<T>();
    }

    public static AnimationClip Clip(string name, float length = 0.5f)
    {
        return new AnimationClip { name = name, length = length };
    }

    public static AudioClip Sound(string name, float seconds = 0.5f)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static Sprite Blank(string name)
    {
        Texture2D texture = new Texture2D(4, 4);
        texture.name = name;
        return Sprite.Create(texture, new Rect(0, 0, 4, 4), Vector2.zero);
    }

    public static AudioClipData SoundData(string name)
    {
        return new AudioClipData { Clip = Sound(name) };
    }

    /// <summary>
    /// Gives every game component under root what its unset leaf fields need: a child object
    /// named Owner.field for an object or UI piece, a blank clip, sound or sprite. Game components
    /// and other shared references stay for the scene builder to set; fields named in skip stay
    /// empty.
    /// </summary>
    public static void Fill(GameObject root, params string[] skip)
    {
        foreach (MonoBehaviour c in root.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (c.GetType().Assembly != typeof(GameManager).Assembly) continue;
            FillObject(c, c.gameObject, c.GetType().Name, skip, 0);
        }
    }

    static void FillObject(object target, GameObject owner, string prefix, string[] skip, int depth)
    {
        if (depth > 4) return;
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                if (Array.IndexOf(skip, f.Name) >= 0) continue;
                string name = prefix + "." + f.Name;
                object value = f.GetValue(target);
                Type type = f.FieldType;

                if (value != null && !(value is UnityEngine.Object && !(UnityEngine.Object)value))
                {
                    if (type == typeof(AudioClipData[]) && ((Array)value).Length == 0)
                    {
                        f.SetValue(target, new AudioClipData[] { SoundData(name) });
                    }
                    else if (!type.IsArray && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(GameManager).Assembly)
                    {
                        FillObject(value, owner, name, skip, depth + 1);
                    }
                    continue;
                }

                object made = Make(type, name, owner);
                if (made != null) f.SetValue(target, made);
            }
        }
    }

    static object Make(Type type, string name, GameObject owner)
    {
        if (type == typeof(GameObject)) return Obj(name, owner, true);
        if (type == typeof(AnimationClip)) return Clip(name);
        if (type == typeof(AudioClip)) return Sound(name);
        if (type == typeof(Sprite)) return Blank(name);
        if (s_leafComponents.Contains(type))
        {
            if (type == typeof(RectTransform)) return Obj(name, owner, true).transform;
            return Obj(name, owner, true).AddComponent(type);
        }
        return null;
    }

    /// <summary>Turns a made object into an asset, as a prefab is: outside the scene, only ever copied.</summary>
    public static GameObject Prefab(GameObject go)
    {
        Engine.MakeAsset(go);
        return go;
    }
}
