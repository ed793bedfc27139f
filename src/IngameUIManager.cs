/*
 * Runs the in-game UI through a level's stages: intro, prewarm, start, completion and failure.
 * Most handlers branch on GameManager.GameMode, so Default and Racing runs show different HUD
 * parts. A failure goes through a coroutine that plays the death effect and then opens either the
 * revive page or the game-over screens. Restarting, returning to the menu and loading the next
 * level may each show a skippable video ad first. The UI camera cached in Start is turned off
 * while the character selection page is open and turned back on when that page raises
 * OnPageClosed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IngameUIManager : SingletonBehaviour<IngameUIManager> {

	public GameObject m_tapToStart;

	public GameOverPage GameOverPage;

	public RevivePage RevivePage;

	public CutsceneUI CutsceneUI;

	public DeathCauseEffect DeathCauseEffect;

	public IngameCurrencyHUD IngameCurrencyHUD;

	public IngameMissionsPage IngameMissionsPage;

	public PausePage PausePage;

	public RacingHUD RacingHUD;

	public RacingPrewarm RacingPrewarm;

	public VideoResultPopup VideoResult;

	public GameObject m_dashTutorial;

    public WalkChallengeHUD WalkChallengeHUD;

    public GameObject m_dashMeterContent;

	public GameObject m_racingInput;

	public GameObject m_pauseButton;

	Camera m_uiCamera;

	IEnumerator Start()
	{
        // Delays the setup below by one frame.
        yield return null;

        // Cleared on every in-game load, so a true value set by ReturnToMenus only lasts until the
        // next level starts.
        LevelSelection.ReturningWithoutCompletion = false;

		LevelDefinitions.Initialize();

        // m_uiCamera stays null until this runs, and both character selection handlers dereference
        // it.
        m_uiCamera = GetComponent<Camera>();

		if (GameManager.GameMode == GameMode.Default)
			RacingHUD.SetActive(false);
	}

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled manager ignores the page closing.
        CharacterSelectionPage.OnPageClosed += CloseCharacterSelectionPage;
    }

    void OnDisable()
    {
        CharacterSelectionPage.OnPageClosed -= CloseCharacterSelectionPage;
    }

    public void OnStartIntro()
    {
        m_tapToStart.SetActive(false);
    }

    public void OnStartPrewarm()
    {
		// Default mode shows the tap prompt, while Racing runs its own prewarm instead.
		if (GameManager.GameMode == GameMode.Default)
			m_tapToStart.SetActive(true);
		else
			RacingPrewarm.Initialize();
    }

    public void OnStartGame()
    {
        IngameMissionsPage.Close();
        m_tapToStart.SetActive(false); 

		if (GameManager.GameMode == GameMode.Racing)
		{
			m_racingInput.SetActive(true);
			RacingPrewarm.StartGame();
			RacingHUD.SetActive(true);
		}
    }

    public void OnLevelCompleted()
    {
        m_dashMeterContent.SetActive(false);
		if (GameManager.GameMode == GameMode.Default)
			IngameMissionsPage.ShowAllMissionItems();
		else if (GameManager.GameMode == GameMode.Racing)
		{
			m_racingInput.SetActive(false);
			RacingHUD.OnGameOver();
		}
        GameOverPage.OnLevelCompleted();
		IngameCurrencyHUD.OnGameOver();
		IngameCurrencyHUD.ShowCurrencyButton();
    }

    public void OnLevelFailed(PlayerCharacter.DeathCause cause)
    {
        StartCoroutine(WaitAndFail(cause));
    }

	void Update()
	{
		// Checked every frame, so the pause button hides as soon as the state leaves Ingame, for
		// example on WaitingForRevive or LevelEnd.
		bool ingame = (GameManager.Instance.GameState == GameState.Ingame);
		m_pauseButton.SetActive(ingame);
	}

    IEnumerator WaitAndFail(PlayerCharacter.DeathCause cause)
    {
        // Two end-of-frame waits pass before the death effect starts, then one second before the
        // outcome is chosen.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
		DeathCauseEffect.Animate(cause);
        yield return new WaitForSeconds(1f);
		// A TryCount of 3 or less offers a revive. At 4 or more the game-over screens open and the
		// state moves to LevelEnd.
		if (GameManager.Instance.TryCount <= 3)
		{
			RevivePage.Open();
			GameManager.Instance.SetGameState(GameState.WaitingForRevive);
		}
		else
		{
			ShowGameover();
			GameManager.Instance.SetGameState(GameState.LevelEnd);
		}
    }

    public void ShowGameover()
	{
        m_dashMeterContent.SetActive(false);
        IngameMissionsPage.Open();
        IngameMissionsPage.ShowAllMissionItems();
        GameOverPage.OnLevelFailed();
		IngameCurrencyHUD.OnGameOver();
		IngameCurrencyHUD.ShowCurrencyButton();
	}

    public void Restart()
    {
        // The ad check runs before the reload starts.
        CheckAdRequirement();

        SceneController.RestartWithLoadingScreen();
    }

    public void StartCutscene(bool letterbox)
    {
        if (letterbox)
            CutsceneUI.Appear();
    }

    public void EndCutscene(bool letterbox)
    {
        if (letterbox)
            CutsceneUI.Disappear();
    }

    public void CollectSC()
    {
        IngameCurrencyHUD.CollectSC();
    }

    public void OpenIAPStore()
    {
		InAppPurchasePage.Instance.OpenStore();
    }

    public void ShowPause()
    {
        UserInput.Instance.SetInputEnabled(false);
        PausePage.Open();

        if (GameManager.GameMode == GameMode.Default)
            IngameMissionsPage.ShowPaused();
    }

    public void ClosePause()
    {
        PausePage.Resume();
        IngameMissionsPage.HidePaused();
        // Input stays off for 0.1 seconds after resuming rather than coming back at once.
        StartCoroutine(CoroutineExtensions.DelayAction(() =>
            {
                UserInput.Instance.SetInputEnabled(true);
            }, 0.1f));
    }

    public void ReturnToMenus()
    {
        LevelSelection.ReturningWithoutCompletion = true;
        CheckAdRequirement();
        SceneController.LoadMainMenu();
    }

    public void OpenCharacterSelectionPage()
    {
        CameraManager.Instance.SetCameraEnabled(false);
        // Turns off both the scene cameras and the UI camera. CloseCharacterSelectionPage turns
        // both back on.
        m_uiCamera.enabled = false;
        CharacterSelectionPage.Instance.Open();
    }

    void CloseCharacterSelectionPage()
    {
        CameraManager.Instance.SetCameraEnabled(true);
        m_uiCamera.enabled = true;
    }

    public void LoadNextLevel()
    {
        CheckAdRequirement();
		// Goes to the main menu like ReturnToMenus, but leaves ReturningWithoutCompletion as it
		// is.
		SceneController.LoadMainMenu();
    }

    void CheckAdRequirement()
    {
        // Does nothing unless AdManager reports that an ad is due.
        if (AdManager.ShouldShowSkippableVideoAd())
        {
            AdManager.ShowSkippableVideoAd();
        }
    }

	public void OnRewardedSuccess()
	{
		VideoResult.InitializeSuccess();
	}

	public void OnRewardedFailed()
	{
		VideoResult.InitializeFailed();
	}

	public void SetFinalRacingStats(float time, int rank, int pScore)
	{
		// Passes the racing results straight to the game-over page for display.
		GameOverPage.SetFinalRacingStats(time, rank, pScore);
	}

    public void SetDashTutorial(bool enabled) 
    {
        m_dashTutorial.SetActive(enabled);
    }
}
