using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: starts the Init scene, runs frames, feeds pointer and keys, makes
/// contacts and sends the app to the background, as the commands ask.
/// </summary>
public static class GameHost
{
    /// <summary>Speed of a contact that the host makes, in units per second.</summary>
    public const float ContactSpeed = 5f;

    static readonly Vector3 s_screenCentre = new Vector3(540, 960, 0);
    static string s_promoServerFolder;

    /// <summary>A fresh start: every object ended, the promo server up, Init loaded and run until the menu shows.</summary>
    public static void Start()
    {
        Engine.Reset();
        Assets.Register();
        StartPromoServer();
        Engine.SceneBuilder = Scenes.Builder;
        Engine.LoadSceneNow(SceneController.InitSceneName);
        for (int i = 0; i < 600 && Engine.ActiveSceneName == SceneController.InitSceneName; i++) Engine.Step();
        Wait(1f);
    }

    // The promo server's files are served here unless CROSSPROMO_HOST points elsewhere.
    static void StartPromoServer()
    {
        string host = Environment.GetEnvironmentVariable("CROSSPROMO_HOST");
        if (string.IsNullOrEmpty(host))
        {
            host = "127.0.0.1:8765";
            Environment.SetEnvironmentVariable("CROSSPROMO_HOST", host);
        }
        if (s_promoServerFolder != null || !host.StartsWith("127.0.0.1:")) return;
        s_promoServerFolder = Path.Combine(AppContext.BaseDirectory, "crosspromo");
        try
        {
            CrossPromoServer.Start(s_promoServerFolder, host);
        }
        catch (System.Net.HttpListenerException e)
        {
            // Another run already serves that address.
            Debug.LogWarning("Promo server not started on " + host + ": " + e.Message);
        }
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    public static void Wait(float seconds)
    {
        Frames((int)Math.Ceiling(seconds / Engine.FrameTime - 1e-4));
    }

    public static GameObject Find(string name)
    {
        GameObject go = Engine.Find(name);
        if (go == null) throw new ArgumentException("No object named " + name);
        return go;
    }

    /// <summary>A UI button's OnClick: calls that public method on the component of the object that has it.</summary>
    public static void Click(string objectName, string method, string arg = null)
    {
        GameObject go = Find(objectName);
        foreach (Component c in go.GetComponents<Component>())
        {
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != method) continue;
                // With no ARG, a handler that takes event data only (IPointerDownHandler...) gets null.
                bool noEventData = arg == null && ps.Length == 1 && typeof(UnityEngine.EventSystems.BaseEventData).IsAssignableFrom(ps[0].ParameterType) && c.GetType().GetMethod(method, Type.EmptyTypes) == null;
                if (ps.Length != (arg == null ? 0 : 1) && !noEventData) continue;
                object[] args = arg == null ? new object[ps.Length] : new object[] { Convert(arg, ps[0].ParameterType) };
                try
                {
                    m.Invoke(c, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                Frames(1);
                return;
            }
        }
        // A button wired in code (AddListener) has no method to name: "onClick" raises its event.
        Button button = go.GetComponent<Button>();
        if (method == "onClick" && arg == null && button != null)
        {
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Frames(1);
            return;
        }
        throw new ArgumentException(objectName + " has no public " + method + (arg == null ? "()" : "(arg)"));
    }

    static object Convert(string arg, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, arg);
        // A store button's product, given by its IAP_ID name.
        if (type == typeof(IAPDefinition)) return IAPManager.GetIAPDefinition((IAPDefinitions.IAP_ID)Enum.Parse(typeof(IAPDefinitions.IAP_ID), arg));
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>A tap: mouse button 0 down for a frame, then up.</summary>
    public static void Tap()
    {
        Input.SetPointer(true, s_screenCentre);
        Frames(1);
        Input.SetPointer(false, s_screenCentre);
        Frames(1);
    }

    public static void Hold(float seconds)
    {
        Input.SetPointer(true, s_screenCentre);
        Wait(seconds);
        Input.SetPointer(false, s_screenCentre);
        Frames(1);
    }

    /// <summary>A press at the screen's centre that moves by (dx, dy) pixels over five frames, then lets go.</summary>
    public static void Swipe(float dx, float dy)
    {
        Input.SetPointer(true, s_screenCentre);
        Frames(1);
        for (int i = 1; i <= 5; i++)
        {
            Input.SetPointer(true, s_screenCentre + new Vector3(dx * i / 5f, dy * i / 5f, 0));
            Frames(1);
        }
        Input.SetPointer(false, s_screenCentre + new Vector3(dx, dy, 0));
        Frames(1);
    }

    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Frames(1);
    }

    /// <summary>A physics contact: the first object meets the second at ContactSpeed.</summary>
    public static void Touch(string objectName, string otherName)
    {
        GameObject a = Find(objectName), b = Find(otherName);
        Vector3 towards = (b.transform.position - a.transform.position).normalized;
        if (towards.magnitude < 0.5f) towards = Vector3.forward;
        Engine.Touch(a, b, towards * ContactSpeed);
        Frames(1);
    }

    public static void SetPaused(bool paused)
    {
        Engine.SetApplicationPaused(paused);
        Frames(1);
    }

    /// <summary>An object's active state and the texts under it.</summary>
    public static string Show(string objectName)
    {
        GameObject go = Find(objectName);
        StringBuilder text = new StringBuilder();
        text.Append(go.name).Append(go.activeInHierarchy ? " (active)" : (go.activeSelf ? " (inactive parent)" : " (inactive)")).Append('\n');
        // A scene object (not UI): where it stands and which way it faces, e.g. a steered car.
        if (!(go.transform is RectTransform)) text.Append("  position ").Append(go.transform.position).Append(", heading ").Append(go.transform.eulerAngles.y.ToString("0")).Append('\n');
        foreach (Text t in go.GetComponentsInChildren<Text>(true))
        {
            text.Append("  ").Append(t.name).Append(t.gameObject.activeInHierarchy ? "" : " (hidden)").Append(": ").Append(t.text).Append('\n');
        }
        return text.ToString();
    }

    /// <summary>The active scene and its objects, as a tree.</summary>
    public static string SceneTree()
    {
        StringBuilder text = new StringBuilder("scene: " + Engine.ActiveSceneName + "\n");
        foreach (GameObject go in Engine.Objects)
        {
            if (go.transform.parent == null) AppendTree(text, go, 1);
        }
        return text.ToString();
    }

    static void AppendTree(StringBuilder text, GameObject go, int depth)
    {
        text.Append(new string(' ', depth * 2)).Append(go.name).Append(go.activeSelf ? "" : " (inactive)").Append('\n');
        foreach (Transform child in go.transform) AppendTree(text, child.gameObject, depth + 1);
    }

    /// <summary>The saved PlayerPrefs, one "key = value" a line.</summary>
    public static string Prefs()
    {
        string path = PlayerPrefs.FilePath;
        if (!File.Exists(path)) return "(no saved prefs)\n";
        IEnumerable<string> lines = File.ReadAllLines(path, Encoding.UTF8)
            .Select(l => l.Split('\t'))
            .Where(p => p.Length == 3)
            .Select(p => p[1] + " = " + p[2])
            .OrderBy(l => l, StringComparer.Ordinal);
        return string.Join("\n", lines) + "\n";
    }

    /// <summary>Runs one command line; false once it says quit.</summary>
    public static bool Execute(string line)
    {
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;

        switch (words[0])
        {
            case "click": Click(words[1], words[2], words.Length > 3 ? words[3] : null); break;
            case "tap": Tap(); break;
            case "hold": Hold(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "swipe": Swipe(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
            case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
            case "touch": Touch(words[1], words[2]); break;
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "pause": SetPaused(true); break;
            case "resume": SetPaused(false); break;
            case "show": Console.Write(Show(words[1])); break;
            case "scene": Console.Write(SceneTree()); break;
            case "prefs": Console.Write(Prefs()); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
        return true;
    }
}
