/*
 * Builds the main menu scene in code. BuildMainMenu creates the audio manager, the character
 * library, and the menu with its main page, currency HUD, level selection and rate page, then
 * calls the builders for the other menu pages and adds the debug object. Each builder creates
 * objects through SceneKit, sets their serialized fields directly and passes the finished objects
 * to SceneKit.Fill. The character prefabs are cached in a static field, so later menu loads reuse
 * them while every other object is made again on each load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The menu scene: audio, the characters, the main page and the story level selection; the pages
/// opened from it are in MenuPages.cs and MenuSpinner.cs.
/// </summary>
public static partial class Scenes
{
    static void BuildMainMenu()
    {
        GameObject audio = SceneKit.Obj("AudioManager");
        // A per-scene singleton, so the audio manager's m_dontDestroyOnLoad is false and it ends
        // with the menu scene.
        SceneSingleton<AudioManager>(audio);
        SceneKit.Fill(audio);

        BuildCharacterLibrary();

        // The menu's m_currencyHUD, m_rateThisAppPage and m_crossPromotionInterstitial are
        // assigned below, each right after its builder returns.
        MainMenu menu = SceneSingleton<MainMenu>(SceneKit.Obj("MainMenu", null, true));
        MainPage mainPage = BuildMainPage();
        menu.m_currencyHUD = BuildCurrencyHUD();
        BuildLevelSelection();
        menu.m_rateThisAppPage = Page<RateThisAppPage>("RateThisAppPage", null, false);
        SceneKit.Fill(menu.m_rateThisAppPage.gameObject);
        SceneKit.Fill(menu.gameObject);
        SceneKit.Fill(mainPage.gameObject);

        // These builders make their own root objects; only the last one hands something back to
        // the menu, the interstitial.
        BuildSettingsPopup();
        BuildHeyPlayReward();
        BuildCharacterSelectionPage();
        BuildStore();
        BuildSpinnerPage();
        BuildRacingMenu();
        menu.m_crossPromotionInterstitial = BuildCrossPromotionViews();

        SceneKit.Obj("DebugFunctions").AddComponent<DebugFunctions>();
    }

    // Prefabs are assets: made once, the same for every load of the menu, as in a project.
    static CharacterLibraryItem[] s_characters;

    /// <summary>One character of each unlock type; the coin one second, so one page forward reaches it.</summary>
    static void BuildCharacterLibrary()
    {
        // Only the first menu load creates the four prefabs. Every later load gives the same array
        // to a fresh CharacterLibrary object.
        if (s_characters == null)
        {
            s_characters = new CharacterLibraryItem[]
            {
                CharacterItem("Walker", CharacterLibraryItem.UnlockType.Free),
                CharacterItem("Hopper", CharacterLibraryItem.UnlockType.SC),
                CharacterItem("Skipper", CharacterLibraryItem.UnlockType.Ad),
                CharacterItem("Strider", CharacterLibraryItem.UnlockType.IAP)
            };
        }
        SceneKit.Obj("CharacterLibrary").AddComponent<CharacterLibrary>().Characters = s_characters;
    }

    /// <summary>A character prefab: the hop parent carries the body, as the death effects hide it whole.</summary>
    static CharacterLibraryItem CharacterItem(string name, CharacterLibraryItem.UnlockType unlock)
    {
        GameObject go = SceneKit.Obj(name);
        Character character = go.AddComponent<Character>();
        character.m_name = name;
        character.m_shadowProjectors = new GameObject[] { SceneKit.Obj("ShadowProjector", go) };

        // The resulting hierarchy is the root with Character and a ShadowProjector child, then a
        // Hop child with its own Animation, and under Hop the Body with the second Animation and
        // the MeshRenderer.
        CharacterAnimController anim = go.AddComponent<CharacterAnimController>();
        anim.m_hopAnimParent = SceneKit.Obj("Hop", go);
        anim.m_hopAnimParent.AddComponent<Animation>();
        anim.m_characterAnimParent = SceneKit.Obj("Body", anim.m_hopAnimParent);
        anim.m_characterAnimParent.AddComponent<Animation>();
        anim.m_characterAnimParent.AddComponent<MeshRenderer>();

        go.AddComponent<CharacterAudioController>();
        SceneKit.Fill(go);
        // Prefab runs after Fill, on the fully wired root.
        SceneKit.Prefab(go);

        // The item's Name is the same string used for the object's name and for character.m_name.
        return new CharacterLibraryItem { Character = character, Name = name, Unlock = unlock };
    }

    static MainPage BuildMainPage()
    {
        MainPage page = SceneKit.Ui<MainPage>("MainPage");
        GameObject go = page.gameObject;
        page.m_buttonRacing = SceneKit.Obj("RacingButton", go, true);

        SpinnerOpenButton spinnerButton = SceneKit.Ui<SpinnerOpenButton>("SpinnerOpenButton", go);
        // The free-spin badge starts hidden under the spinner button.
        spinnerButton.m_freeSpinNotification = Hidden("SpinnerNotification", spinnerButton.gameObject);

        CharacterSelectionButton character = SceneKit.Ui<CharacterSelectionButton>("CharacterSelectionButton", go);
        character.m_characterNode = SceneKit.Obj("CharacterNode", character.gameObject, true).transform;

        // The two SocialButtons differ only in m_type.
        SceneKit.Ui<SocialButton>("SocialButton_Achievements", go).m_type = SocialButton.Type.Achievements;
        SceneKit.Ui<SocialButton>("SocialButton_Leaderboards", go).m_type = SocialButton.Type.Leaderboards;
        return page;
    }

    static MainMenuCurrencyHUD BuildCurrencyHUD()
    {
        MainMenuCurrencyHUD hud = SceneKit.Ui<MainMenuCurrencyHUD>("MainMenuCurrencyHUD");
        SceneKit.Ui<ResourceIndicator>("ResourceIndicator", hud.gameObject);
        SceneKit.Fill(hud.gameObject);
        return hud;
    }

    /// <summary>The snap's pages: a title page at screen 0, then one page a story episode in order.</summary>
    static void BuildLevelSelection()
    {
        LevelSelection selection = SceneKit.Ui<LevelSelection>("LevelSelection");
        GameObject go = selection.gameObject;
        // The ScrollRect and the HorizontalScrollSnap share the selection's object. The scroll's
        // content is the LevelPages child, so TitlePage is page 0 and the episode pages follow
        // from index 1.
        ScrollRect scroll = go.AddComponent<ScrollRect>();
        go.AddComponent<HorizontalScrollSnap>();

        GameObject pages = SceneKit.Obj("LevelPages", go, true);
        scroll.content = (RectTransform)pages.transform;
        SceneKit.Obj("TitlePage", pages, true);
        // Enum.GetValues returns the IDs sorted by underlying value, and that order sets which
        // page each episode sits on.
        foreach (EpisodeDefinitions.StoryEpisodeID id in System.Enum.GetValues(typeof(EpisodeDefinitions.StoryEpisodeID)))
        {
            BuildEpisodePage(id, pages);
        }

        selection.m_arrowLeft = SceneKit.Obj("LevelArrowLeft", go, true);
        selection.m_arrowRight = SceneKit.Obj("LevelArrowRight", go, true);
        // The second argument names one field, m_unlockEffectPrefab, which is passed to Fill along
        // with the object.
        SceneKit.Fill(go, "m_unlockEffectPrefab");
    }

    static void BuildEpisodePage(EpisodeDefinitions.StoryEpisodeID id, GameObject pages)
    {
        EpisodePage page = SceneKit.Ui<EpisodePage>("EpisodePage_" + id, pages);
        GameObject go = page.gameObject;
        page.m_episode = id;
        page.m_episodeTopics = new Text[] { SceneKit.Ui<Text>("Topic", go) };

        page.m_levelContent = SceneKit.Obj("Levels", go, true);
        page.m_levelsParent = SceneKit.Obj("LevelButtons", page.m_levelContent, true);
        // Boss episodes get a single level button and every other type gets five. A five-level
        // episode, for example, gets buttons named from "LevelButton_" plus the ID plus "_1"
        // through "_5".
        int levels = EpisodeDefinitions.GetStoryEpisodeDefinition(id).Type == EpisodeDefinition.EpisodeType.Boss ? 1 : 5;
        for (int i = 1; i <= levels; i++) BuildLevelButton("LevelButton_" + id + "_" + i, page.m_levelsParent);

        // Prewarm, Unlockable and Locked start hidden, while Levels and Missions start active.
        page.m_prewarmContent = Hidden("Prewarm", go);
        page.m_prewarmTopic = SceneKit.Ui<Text>("PrewarmTopic", page.m_prewarmContent);
        // Not under the prewarm content: the page collects its mission items in Start, and only
        // active ones count there.
        page.m_missionsParent = SceneKit.Obj("Missions", go, true);
        // Every episode page gets exactly three mission items, Mission1 to Mission3.
        for (int i = 1; i <= 3; i++) BuildMissionItem("Mission" + i, page.m_missionsParent);

        page.m_unlockableContent = Hidden("Unlockable", go);
        page.m_currentStarsText = SceneKit.Ui<Text>("CurrentStars", page.m_unlockableContent);
        page.m_requiredStarsText = SceneKit.Ui<Text>("RequiredStars", page.m_unlockableContent);
        page.m_priceText = SceneKit.Ui<Text>("Price", page.m_unlockableContent);
        page.m_lockedContent = Hidden("Locked", go);

        // Each animator's default clip is set here, so a Play() with no name plays EpisodeIdle01
        // or EpisodePageSwitch.
        page.m_idleAnimator = Animated("IdleAnimator", go, "EpisodeIdle01");
        page.m_pageSwitchAnimator = Animated("PageSwitchAnimator", go, "EpisodePageSwitch");
    }

    /// <summary>A level button; its stars start unearned, as Initialize only ever earns them.</summary>
    static LevelButton BuildLevelButton(string name, GameObject parent)
    {
        LevelButton button = SceneKit.Ui<LevelButton>(name, parent);
        button.gameObject.AddComponent<Button>();
        button.m_lvlNumberTexts = SceneKit.Ui<Text>("Number", button.gameObject);
        // Array index i holds the object named Star(i+1), so index 0 is Star1.
        button.m_levelButtonStars = new LevelButtonStar[3];
        for (int i = 0; i < 3; i++)
        {
            LevelButtonStar star = SceneKit.Ui<LevelButtonStar>("Star" + (i + 1), button.gameObject);
            // Earned starts hidden and Unearned starts active, which shows the unearned look.
            star.m_active = Hidden("Earned", star.gameObject);
            star.m_deactive = SceneKit.Obj("Unearned", star.gameObject, true);
            button.m_levelButtonStars[i] = star;
        }
        return button;
    }

    static void BuildMissionItem(string name, GameObject parent)
    {
        MissionUIItem item = SceneKit.Ui<MissionUIItem>(name, parent);
        // Each array holds exactly one element: the single Text, Icon or Count child.
        item.m_descText = new Text[] { SceneKit.Ui<Text>("Text", item.gameObject) };
        item.m_descIcon = new Image[] { SceneKit.Ui<Image>("Icon", item.gameObject) };
        item.m_descCount = new Text[] { SceneKit.Ui<Text>("Count", item.gameObject) };
    }

    // ---------------------------------------------------------------- small shapes

    /// <summary>A UI object that the scene holds inactive.</summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        return Inactive(SceneKit.Obj(name, parent, true));
    }

    /// <summary>An Animation whose default clip is the named one (Play() with no name plays it).</summary>
    static Animation Animated(string name, GameObject parent, string clip)
    {
        Animation animation = SceneKit.Obj(name, parent, true).AddComponent<Animation>();
        animation.clip = SceneKit.Clip(clip);
        return animation;
    }
}
