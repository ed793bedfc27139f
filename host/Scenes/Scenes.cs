using System;
using UnityEngine;

/// <summary>
/// The build settings: which scenes exist and what builds each. A builder makes what the scene
/// file would hold: its objects, with the references its Inspector would set.
/// </summary>
public static partial class Scenes
{
    public static Action Builder(string name)
    {
        if (name == SceneController.InitSceneName) return BuildInit;
        if (name == "MainMenu") return BuildMainMenu;

        LevelDefinition level;
        if (!LevelDefinitions.LevelDefinitionsDict.TryGetValue(name, out level)) return null;
        if (Array.IndexOf(LevelDefinitions.RacingLevelDefinitions, level) >= 0) return () => BuildRace(level);
        if (Array.IndexOf(LevelDefinitions.StoryLevelDefinitions, level) < 0) return null;
        if (name.StartsWith("Boss")) return () => BuildBoss(level);
        return () => BuildLevel(level);
    }

    /// <summary>A per-scene singleton: ends with its scene instead of being kept.</summary>
    public static T SceneSingleton<T>(GameObject go) where T : SingletonBehaviour<T>
    {
        T c = go.AddComponent<T>();
        c.m_dontDestroyOnLoad = false;
        return c;
    }

    /// <summary>The managers kept across scenes, then the controller that goes on to the menu.</summary>
    static void BuildInit()
    {
        SceneKit.Obj("AdManager").AddComponent<AdManager>();
        SceneKit.Obj("IAPManager").AddComponent<IAPManager>();
        SceneKit.Obj("SocialManager").AddComponent<SocialManager>();
        SceneKit.Obj("TimeManager").AddComponent<TimeManager>();
        SceneKit.Obj("ResourceManager").AddComponent<ResourceManager>();
        SceneKit.Obj("UserInput").AddComponent<UserInput>();
        SceneKit.Obj("ShareToServices").AddComponent<ShareToServices>();
        SceneKit.Obj("CrossPromotion").AddComponent<ALVORIA.CrossPromotion.CrossPromotion>().ID = "this-game";
        SceneKit.Obj("SceneController").AddComponent<SceneController>();
    }
}
