using UnityEngine;

/// <summary>
/// Runs the menu scene: on start the first-launch save, the spinner, the currency HUD and the rate
/// prompt; later it hides and shows the main page around the store and the racing menu, and
/// switches menu input.
/// </summary>
public class MainMenu : SingletonBehaviour<MainMenu>
{
    /// <summary>
    /// Set by GameManager when a story level is completed; back in the menu, LevelSelection plays
    /// the unlock on this level's button.
    /// </summary>
    public static LevelDefinition NextLevel;

    public MainPage MainPage { get; private set; }
    public LevelSelection LevelSelection { get; private set; }

    public MainMenuCurrencyHUD m_currencyHUD;
    public RateThisAppPage m_rateThisAppPage;
    public ParticleSystem m_scParticle;
    public ALVORIA.CrossPromotion.CrossPromotionInterstitial m_crossPromotionInterstitial;

    /// <summary>
    /// Full-screen invisible panel on top of the menu canvas; while active it catches every tap and
    /// drag, so no menu button or scroll gets them.
    /// </summary>
    public GameObject m_inputBlocker;

    bool m_mainPageShown = true;
    bool m_racingMenuOpen;

    public override void Awake()
    {
        base.Awake();

        MainPage = FindObjectOfType<MainPage>();
        LevelSelection = FindObjectOfType<LevelSelection>();

        SetInput(true);
    }

    void Start()
    {
        // Start, not Awake: every Awake of the scene, CharacterLibrary's included, has run by now.
        // The coins go in with the first assets, so a second launch changes nothing.
        if (!SaveData.HasLaunchedBefore())
        {
            SaveData.SaveSCAmount(Constants.StartSCAmount);
        }
        SaveData.UnlockFirstAssets();

        SpinnerPage.Instance.Initialize();

        m_currencyHUD.Show();

        CheckRateThisApp();

        // The promo server's entry for this game says whether the menu opens the interstitial.
        if (ALVORIA.CrossPromotion.CrossPromotion.InterstitialEnabled)
            m_crossPromotionInterstitial.Open();
    }

    /// <summary>
    /// Opens the rate prompt once, on the first menu visit after enough level plays.
    /// </summary>
    void CheckRateThisApp()
    {
        if (SaveData.GetRateThisAppShown())
            return;

        if (SaveData.GetLevelPlayCount() < Constants.ShowRateAppAfterLevelPlays)
            return;

        SaveData.SaveRateThisAppShown();
        m_rateThisAppPage.Open();
    }

    /// <summary>
    /// Raises the blocker rather than switching the EventSystem: EventSystem.current turns null while
    /// it is disabled, and the kept UserInput reads it on every held press.
    /// </summary>
    public void SetInput(bool enabled)
    {
        m_inputBlocker.SetActive(!enabled);
    }

    /// <summary>
    /// Brings back the bottom buttons and the currency HUD hidden by HideMainPage. The store calls
    /// it with false because it rebuilds the level arrows itself; the racing menu passes true.
    /// While the racing menu is open the page stays hidden, since the store can close over it.
    /// </summary>
    public void ShowMainPage(bool updateArrows)
    {
        if (m_racingMenuOpen)
            return;

        if (updateArrows)
            LevelSelection.UpdateArrows();

        // The store can also open over a page that was never hidden.
        if (m_mainPageShown)
            return;

        m_mainPageShown = true;
        MainPage.ShowButtons();
        m_currencyHUD.Show();
    }

    public void HideMainPage()
    {
        if (!m_mainPageShown)
            return;

        m_mainPageShown = false;
        MainPage.HideButtons();
        m_currencyHUD.Hide();
    }

    /// <summary>
    /// Called by RacingMenu.Open before it shows itself over the level selection.
    /// </summary>
    public void OpenRacingMenu()
    {
        LevelSelection.HideArrows();
        HideMainPage();

        m_racingMenuOpen = true;
    }

    public void CloseRacingMenu()
    {
        m_racingMenuOpen = false;

        ShowMainPage(true);
    }

    /// <summary>
    /// Coins flying to the menu's counter, e.g. after a reward is collected.
    /// </summary>
    public void PlaySCParticle()
    {
        m_scParticle.Play();
    }
}
