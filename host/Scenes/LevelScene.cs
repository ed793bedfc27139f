/*
 * Assembles a level scene in code: manager singletons, the in-game canvas with its pages, a camera
 * rig with an intro shot, the player and a goal trigger. BuildLevel calls BuildIngame, which
 * builds all of these and places the goal at a default spot, then calls BuildCourse and moves the
 * goal to the position it returns. Most pages come from Page, which creates their content open or
 * closed. SceneKit.Fill runs on the audio object and the UI root only after their children and
 * fields are set. The goal's listener looks up the MissionManager and GameManager instances when
 * the player arrives, not when the goal is built.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What every level scene holds (managers, in-game pages, camera, player, goal), and the walking
/// levels: that plus a short course along +z with one object for each of the level's missions and
/// a hazard.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Default goal spot, 30 units ahead on +z, which BuildLevel overwrites with BuildCourse's
    /// result.
    /// </summary>
    static readonly Vector3 s_goalPosition = new Vector3(0f, 0f, 30f);

    static void BuildLevel(LevelDefinition level)
    {
        // The goal must exist before the course is built so that its position can be set from what
        // BuildCourse returns.
        TriggerEventSimple goal = BuildIngame();
        goal.transform.position = BuildCourse(level, SlotLength);
    }

    /// <summary>
    /// The parts every level scene holds, walking, boss or race; returns the goal zone.
    /// </summary>
    static TriggerEventSimple BuildIngame()
    {
        // The goal is built last and returned, so callers can place it after the rest of the scene
        // is built.
        BuildLevelManagers();
        BuildIngameUI();
        BuildLevelCamera();
        BuildPlayer();
        return BuildGoal(s_goalPosition);
    }

    /// <summary>GameManager, MissionManager with its star prefab, LevelData and the scene's AudioManager.</summary>
    static void BuildLevelManagers()
    {
        SceneSingleton<GameManager>(SceneKit.Obj("GameManager"));

        GameObject star = SceneKit.Obj("MissionStar");
        star.AddComponent<MissionStar>();
        // The star object is passed through SceneKit.Prefab, and the result becomes the manager's
        // star prefab rather than a live scene object.
        SceneSingleton<MissionManager>(SceneKit.Obj("MissionManager")).m_missionStarPrefab = SceneKit.Prefab(star);

        LevelData data = SceneSingleton<LevelData>(SceneKit.Obj("LevelData"));
        data.LevelStartClip = SceneKit.SoundData("LevelStart");
        data.BackgroundAmbient = SceneKit.SoundData("Ambient");
        data.BackgroundTrack = SceneKit.SoundData("Music");

        GameObject audio = SceneKit.Obj("AudioManager");
        AudioManager manager = SceneSingleton<AudioManager>(audio);
        // The loop flags are set after Fill, so they apply to whatever sources the manager holds
        // once Fill has run.
        SceneKit.Fill(audio);
        // The level's music and ambient sources loop, as set on them in the scene.
        manager.m_musicSourcePrimary.loop = true;
        manager.m_ambientSourcePrimary.loop = true;
    }

    /// <summary>The in-game canvas: IngameUIManager (with the UI camera) and every page it holds.</summary>
    static IngameUIManager BuildIngameUI()
    {
        GameObject root = SceneKit.Obj("IngameUIManager", null, true);
        // The root carries its own Camera, the UI camera the summary mentions.
        root.AddComponent<Camera>();
        IngameUIManager ui = SceneSingleton<IngameUIManager>(root);

        // Tap-to-start and the pause button are created active, while the dash tutorial and racing
        // input go through Hidden.
        ui.m_tapToStart = SceneKit.Obj("TapToStart", root, true);
        ui.m_dashTutorial = Hidden("DashTutorial", root);
        ui.m_racingInput = Hidden("RacingInput", root);
        ui.m_pauseButton = SceneKit.Obj("PauseButton", root, true);

        ui.IngameMissionsPage = BuildMissionsPage(root);
        ui.GameOverPage = BuildGameOverPage(root);
        ui.RevivePage = BuildRevivePage(root);

        ui.CutsceneUI = SceneKit.Ui<CutsceneUI>("CutsceneUI", root);
        ui.CutsceneUI.m_content = Hidden("Letterbox", ui.CutsceneUI.gameObject);

        ui.DeathCauseEffect = SceneKit.Ui<DeathCauseEffect>("DeathCauseEffect", root);
        ui.DeathCauseEffect.m_content = Hidden("DeathCauseContent", ui.DeathCauseEffect.gameObject);
        // DeathCauseEffect takes an array of texts, and here it has exactly one.
        ui.DeathCauseEffect.m_texts = new[] { SceneKit.Ui<Text>("DeathCauseText", ui.DeathCauseEffect.m_content) };

        ui.IngameCurrencyHUD = SceneKit.Ui<IngameCurrencyHUD>("IngameCurrencyHUD", root);
        ui.IngameCurrencyHUD.m_scAmountText = SceneKit.Ui<Text>("CoinAmount", ui.IngameCurrencyHUD.gameObject);
        // The flying coin is built without a parent and turned into a prefab for the coin HUD to
        // use.
        ui.IngameCurrencyHUD.m_scPrefab = SceneKit.Prefab(SceneKit.Obj("FlyingCoin", null, true));
        ui.IngameCurrencyHUD.m_animSpeed = 2f;

        ui.PausePage = SceneKit.Ui<PausePage>("PausePage", root);
        ui.PausePage.m_content = Hidden("PauseContent", ui.PausePage.gameObject);
        ui.PausePage.m_regularContent = new[] { SceneKit.Obj("PauseRegular", ui.PausePage.m_content, true) };

        ui.RacingHUD = SceneKit.Ui<RacingHUD>("RacingHUD", root);
        ui.RacingPrewarm = BuildRacingPrewarm(root);

        // The video result popup starts with its content closed, like the game-over and revive
        // pages.
        ui.VideoResult = Page<VideoResultPopup>("LevelVideoResult", root, false);
        ui.WalkChallengeHUD = SceneKit.Ui<WalkChallengeHUD>("WalkChallengeHUD", root);

        SpecialCooldownTimer dashMeter = SceneKit.Ui<SpecialCooldownTimer>("DashMeter", root);
        dashMeter.m_content = SceneKit.Obj("DashMeterContent", dashMeter.gameObject, true);
        dashMeter.m_timer = SceneKit.Ui<Slider>("DashMeterSlider", dashMeter.m_content);
        // The UI manager gets the whole meter object, not just its content child.
        ui.m_dashMeterContent = dashMeter.gameObject;

        // Fill runs after every page and child has been attached, so it sees the complete canvas
        // hierarchy.
        SceneKit.Fill(root);
        return ui;
    }

    /// <summary>The missions panel: open at level start, three mission items (active, as Start looks them up).</summary>
    static IngameMissionsPage BuildMissionsPage(GameObject root)
    {
        // Of the pages built through Page, only this one starts open.
        IngameMissionsPage page = Page<IngameMissionsPage>("MissionsPage", root, true);
        page.m_topic = SceneKit.Ui<Text>("MissionsTopic", page.m_content);
        page.m_missionItemParent = SceneKit.Obj("MissionItems", page.m_content, true);
        // The loop runs for i = 1, 2 and 3, so the items are MissionItem1 to MissionItem3; the
        // second, for example, gets children named MissionItem2Text, MissionItem2Icon and
        // MissionItem2Count.
        for (int i = 1; i <= 3; i++)
        {
            string name = "MissionItem" + i;
            MissionUIItem item = SceneKit.Ui<MissionUIItem>(name, page.m_missionItemParent);
            item.m_descText = new[] { SceneKit.Ui<Text>(name + "Text", item.gameObject) };
            item.m_descIcon = new[] { SceneKit.Ui<Image>(name + "Icon", item.gameObject) };
            item.m_descCount = new[] { SceneKit.Ui<Text>(name + "Count", item.gameObject) };
            // Both the achieved and not-achieved objects are created active, and nothing here
            // chooses between them.
            item.m_contentAchieved = SceneKit.Obj(name + "Achieved", item.gameObject, true);
            item.m_contentNotAchieved = SceneKit.Obj(name + "NotAchieved", item.gameObject, true);
        }
        return page;
    }

    static GameOverPage BuildGameOverPage(GameObject root)
    {
        GameOverPage page = Page<GameOverPage>("GameOverPage", root, false);
        // The end and racing groups are siblings under the page content, and each of the page's
        // other parts goes under one of them.
        page.m_endContent = SceneKit.Obj("GameOverEnd", page.m_content, true);
        page.m_racingContent = SceneKit.Obj("GameOverRacing", page.m_content, true);
        page.m_nextLevelButton = LabelledButton("NextLevelButton", page.m_endContent, "next level");
        // The big and small restart buttons share the same label.
        page.m_restartButtonBig = LabelledButton("RestartButtonBig", page.m_endContent, "restart");
        page.m_restartButtonSmall = LabelledButton("RestartButton", page.m_endContent, "restart");
        page.m_buttonMenu = LabelledButton("MenuButton", page.m_endContent, "menu");

        RewardedAdButton rewarded = SceneKit.Ui<RewardedAdButton>("RewardedAdButton", page.m_endContent);
        rewarded.m_text = SceneKit.Ui<Text>("RewardedAdText", rewarded.gameObject);
        // The page keeps the button's GameObject rather than the RewardedAdButton component.
        page.m_rewardedAdButton = rewarded.gameObject;

        // The promo square is its own click target: a Button and an Image on its object.
        GameObject square = SceneKit.Obj("CrossPromoSquare", page.m_endContent, true);
        square.AddComponent<Image>();
        square.AddComponent<Button>();
        // The display component goes on the same object as the Button and Image, and its content
        // is a child of that object.
        page.m_crossPromoSquare = square.AddComponent<ALVORIA.CrossPromotion.CrossPromotionDisplay>();
        page.m_crossPromoSquare.m_content = SceneKit.Obj("CrossPromoSquareContent", square, true);

        page.m_racingPage = SceneKit.Ui<GameOverRacingPage>("GameOverRacingPage", page.m_racingContent);
        return page;
    }

    /// <summary>A button with its label, which `show` prints.</summary>
    static GameObject LabelledButton(string name, GameObject parent, string label)
    {
        GameObject go = SceneKit.Obj(name, parent, true);
        go.AddComponent<Button>();
        // The label is a child named after the button, so "MenuButton" gets "MenuButtonLabel".
        SceneKit.Ui<Text>(name + "Label", go).text = label;
        return go;
    }

    static RevivePage BuildRevivePage(GameObject root)
    {
        RevivePage page = Page<RevivePage>("RevivePage", root, false);
        page.m_timer = SceneKit.Ui<Slider>("ReviveTimer", page.m_content);
        page.m_revivePriceTexts = new[] { SceneKit.Ui<Text>("RevivePrice", page.m_content) };
        // The coin and ad revive buttons are built the same way and differ only in name.
        page.m_scButton = ReviveButton("ReviveCoinButton", page.m_content);
        page.m_adButton = ReviveButton("ReviveAdButton", page.m_content);
        return page;
    }

    static ObjectWithStates ReviveButton(string name, GameObject parent)
    {
        ObjectWithStates button = SceneKit.Ui<ObjectWithStates>(name, parent);
        button.gameObject.AddComponent<Button>();
        // The ready-state object is created active and the not-ready one goes through Hidden, so
        // each button starts with its ready state visible.
        button.m_stateReadyObjects = new[] { SceneKit.Obj(name + "Ready", button.gameObject, true) };
        button.m_stateNotReadyObjects = new[] { Hidden(name + "NotReady", button.gameObject) };
        return button;
    }

    /// <summary>The pre-race popup; its two fades sit outside its content, which StartGame hides.</summary>
    static RacingPrewarm BuildRacingPrewarm(GameObject root)
    {
        RacingPrewarm prewarm = Page<RacingPrewarm>("RacingPrewarm", root, false);
        // The fades are parented to the popup object rather than to m_content, so closing the
        // content leaves them in the hierarchy.
        prewarm.m_tutorialFade = Fade("RacingTutorialFade", prewarm.gameObject);
        prewarm.m_arrowsFade = Fade("RacingArrowsFade", prewarm.gameObject);
        return prewarm;
    }

    static ColorFadeEffect Fade(string name, GameObject parent)
    {
        ColorFadeEffect fade = SceneKit.Ui<ColorFadeEffect>(name, parent);
        // Each fade drives a single Image child, wrapped in a Graphic array.
        fade.m_graphics = new Graphic[] { SceneKit.Ui<Image>(name + "Image", fade.gameObject) };
        return fade;
    }

    /// <summary>A popup whose content starts open or closed; Fill gives it its animator and clips.</summary>
    static T Page<T>(string name, GameObject parent, bool open) where T : Popup
    {
        T page = SceneKit.Ui<T>(name, parent);
        // The content is created active and then set to the requested state, so open = false
        // leaves it inactive from the start.
        page.m_content = SceneKit.Obj(name + "Content", page.gameObject, true);
        page.m_content.SetActive(open);
        return page;
    }

    static GameObject Inactive(GameObject go)
    {
        // The same object is returned so the call can be used inline.
        go.SetActive(false);
        return go;
    }

    /// <summary>The camera rig, its camera and a one-shot level introduction.</summary>
    static CameraManager BuildLevelCamera()
    {
        GameObject rig = SceneKit.Obj("CameraManager");
        // The rig sits 6 units up, and the camera is 10 units behind it, pitched down 30 degrees.
        // This puts it at (0, 6, -10) in the world, looking toward +z.
        rig.transform.position = new Vector3(0f, 6f, 0f);
        CameraManager manager = SceneSingleton<CameraManager>(rig);

        manager.m_camera = SceneKit.Obj("MainCamera", rig).AddComponent<Camera>();
        manager.m_camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        manager.m_camera.transform.localRotation = Quaternion.Euler(30f, 0f, 0f);

        manager.m_introSequence = SceneKit.Obj("IntroSequence").AddComponent<CameraEventSequence>();
        CameraEvent shot = SceneKit.Obj("IntroShot", manager.m_introSequence.gameObject).AddComponent<CameraEvent>();
        shot.m_camera = SceneKit.Obj("IntroShotCamera", shot.gameObject).AddComponent<Camera>();
        // The intro camera sits at z = 40, beyond the default goal at z = 30, 10 units up. Its yaw
        // of 180 degrees turns it to look back toward the start.
        shot.m_camera.transform.position = new Vector3(0f, 10f, 40f);
        shot.m_camera.transform.rotation = Quaternion.Euler(30f, 180f, 0f);
        // The sequence holds a single one-second shot.
        shot.m_duration = 1f;
        manager.m_introSequence.m_events = new[] { shot };
        return manager;
    }

    /// <summary>The player; GameManager.Start puts the current character's model into it.</summary>
    static PlayerCharacter BuildPlayer()
    {
        GameObject player = SceneKit.Obj("Player");
        // The goal trigger and other zones can recognise the player by this tag.
        player.tag = "Player";
        // The player's box is 1 wide, 2 high and 1 deep.
        player.AddComponent<Collider>().size = new Vector3(1f, 2f, 1f);
        return SceneSingleton<PlayerCharacter>(player);
    }

    /// <summary>The goal zone: the player's arrival finishes the FinishLevel mission, then the level.</summary>
    static TriggerEventSimple BuildGoal(Vector3 position)
    {
        GameObject go = SceneKit.Obj("Goal");
        go.transform.position = position;
        // The goal box is 4 units wide, 2 high and 1 deep, so the player can reach it within 2
        // units either side of its centre on x.
        go.AddComponent<Collider>().size = new Vector3(4f, 2f, 1f);
        // The listener is added to m_customEvents, which receives BaseEventData.
        TriggerEventSimple goal = go.AddComponent<TriggerEventSimple>();
        // Reported first, so the stars that OnLevelCompleted saves count it.
        goal.m_customEvents.AddListener(delegate(BaseEventData e)
        {
            MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.FinishLevel));
            GameManager.Instance.OnLevelCompleted();
        });
        return goal;
    }
}
