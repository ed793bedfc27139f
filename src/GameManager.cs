/*
 * Runs a level from start to end. Awake picks racing or walking, and Start sets up the player with
 * input switched off. EndCutscene then moves to WaitingForStart or Ingame, and a press in
 * WaitingForStart starts play after a delay. Failure leads to WaitingForRevive and completion to
 * LevelEnd, which saves progress or racing stats. During a race a coroutine re-ranks the cars
 * every frame.
 */
using Pathfinding.Serialization.JsonFx;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : SingletonBehaviour<GameManager> {
	/// <summary>
	/// This is static, so its subscribers outlive any one instance.
	/// </summary>
	public static Action OnRevive = null;

	public static Action OnPointsAdded;
	public static Action OnLapAdded;

	public GameState GameState { get; private set; }

	public static LevelDefinition CurrentLevel;

	public static GameMode GameMode;

	public int TryCount { get; private set; }
	public float PlayTimer { get; private set; }

	public int Lap { get; private set; }
	public int Points { get; private set; }
	public List<Car> Cars { get; private set; }

	public static bool Paused { get; set; }

	private Coroutine m_rankUpdateRoutine;
	public bool GameStarted { get; private set; }

	/// <summary>
	/// These are static, so they keep counting across scene loads; each Start adds one.
	/// </summary>
	public static int GameplaysSinceLoadForSkippableAds = 0;
	public static int GameplaysSinceLastCrossPromoSquare = 0;

	public override void Awake() {
		base.Awake();

		// The mode is reset first because the static field would otherwise keep the previous
		// scene's value; any PlayerCar in the scene selects racing.
		GameMode = GameMode.Walking;

		if(FindObjectOfType<PlayerCar>() != null) GameMode = GameMode.Racing;
	}

	void Start() {
		AnalyticsManager.ReportCustomEvent("LevelStart" + SceneManager.GetActiveScene().name);

		TryCount = 1;

		GameplaysSinceLoadForSkippableAds++;
		GameplaysSinceLastCrossPromoSquare++;

		if(GameMode == GameMode.Racing) {
			Input.multiTouchEnabled = true;

			PlayerCar.Instance.Initialize();

			// Cars is collected only in racing mode, and UpdateRankings depends on this list.
			Cars = FindObjectsOfType<Car>().ToList();
			Lap = 0;
		}

		PlayerCharacter.Instance.Initialize();

		SaveData.SaveLevelPlayCount();

		IngameUIManager.Instance.OnStartIntro();

		Time.timeScale = LevelData.Instance.TimeScale;

		// Input stays off until EndCutscene turns it back on.
		UserInput.Instance.SetInputEnabled(false);
	}

	public void SetGameState(GameState state) {
		GameState = state;
	}

	void OnEnable() {
		UserInput.OnDown += OnPointerDown;
	}

	void OnDisable() {
		UserInput.OnDown -= OnPointerDown;
	}

	void OnPointerDown() {
		if(GameState == GameState.WaitingForStart) StartGame();
	}

	void Update() {
		UpdateTimer();

		// A developer's key, left out of release builds.
		if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Y)) OnLevelCompleted();
	}

	void UpdateTimer() {
		if(GameState != GameState.Ingame) return;

		// Unscaled time keeps the timer in real seconds whatever the level's time scale is.
		if(!Paused) PlayTimer += Time.unscaledDeltaTime;
	}

	public void Revive() {
		// This does nothing unless a failure has put the game into WaitingForRevive.
		if(GameState != GameState.WaitingForRevive) return;

		TryCount++;

		PlayerCharacter.Instance.Revive();

		AudioManager.Instance.PlaySFX(AudioManager.Instance.GenericUIAudioClips.OnRevive, false);

		if(OnRevive != null) OnRevive();
	}

	public void StartCutscene() {
		UserInput.Instance.SetInputEnabled(false);

		SetGameState(GameState.InCutscene);
	}

	public void EndCutscene() {
		UserInput.Instance.SetInputEnabled(true);

		// Levels with an introduction wait for a press before play starts; others go straight into
		// play.
		if(CameraManager.Instance.LevelIntroduction) {
			SetGameState(GameState.WaitingForStart);

			IngameUIManager.Instance.OnStartPrewarm();
		}
		else {
			SetGameState(GameState.Ingame);
		}
	}
	
	void StartGame() {
		if(GameMode == GameMode.Walking) {
			// Walking play switches to Ingame after 0.06 seconds.
			StartCoroutine(DelayedGameStateSwitch(0.06f));

			PlayerCharacter.Instance.OnGameStart();
		}
		else if(GameMode == GameMode.Racing) {
			// GameStarted stops a race from being started twice; walking mode has no such check.
			if(GameStarted) return;

			// The state switch and the player car's start share the same three-second delay.
			StartCoroutine(DelayedGameStateSwitch(3.0f));
			StartCoroutine(CoroutineExtensions.DelayAction(() => { PlayerCar.Instance.OnGameStart(); }, 3.0f));

			foreach(var ai in FindObjectsOfType<AICar>()) ai.StartRace();

			// The handle is kept so OnLevelCompleted can stop the ranking loop.
			m_rankUpdateRoutine = StartCoroutine(UpdateRanksRoutine());
		}

		IngameUIManager.Instance.OnStartGame();

		GameStarted = true;
	}

	IEnumerator DelayedGameStateSwitch(float delay) {
		yield return new WaitForSeconds(delay);

		SetGameState(GameState.Ingame);
	}

	public void OnLevelFailed(PlayerCharacter.DeathCause cause) {
		ShareToServices.Instance.TakeScreenshot();

		if(GameMode == GameMode.Walking) {
			if(CurrentLevel != null) MissionManager.Instance.SaveStars();
		}
		else if(GameMode == GameMode.Racing) {

		}

		SetGameState(GameState.WaitingForRevive);

		IngameUIManager.Instance.OnLevelFailed(cause);
	}

	IEnumerator WalkingChallengeFail() {
		SetGameState(GameState.WaitingForRevive);

		yield return new WaitForSeconds(1.5f);

		PlayerCharacter.Instance.Revive();
	}

	public void OnLevelCompleted() {
		ShareToServices.Instance.TakeScreenshot();

		SetGameState(GameState.LevelEnd);

		if(GameMode == GameMode.Walking) {
			var nextLevel = LevelDefinitions.GetNextLevel();
			if(nextLevel != null) {
				// This is recorded before unlocking, so the flag tells whether this completion is
				// what unlocked the next level.
				LevelSelection.NextLevelWasUnlockedAlready = !SaveData.GetLevelSaveData(nextLevel).Locked;

				SaveData.SaveLevelLocked(nextLevel, false);

				if(nextLevel.Index >= 7) {
					SaveData.SaveDashLevelCompleted();
				}
			}

			// This is set even when there is no next level, in which case it is null.
			MainMenu.NextLevel = nextLevel;

			if(CurrentLevel != null) MissionManager.Instance.SaveStars();
		}
		else if(GameMode == GameMode.Racing) {
			IngameUIManager.Instance.SetFinalRacingStats(PlayTimer, PlayerCar.Instance.Rank, Points);

			PlayerCar.Instance.OnGameOver();

			if(m_rankUpdateRoutine != null) StopCoroutine(m_rankUpdateRoutine);
		}

		IngameUIManager.Instance.OnLevelCompleted();
	}

	public void AddPoints(int points) {
		Points += points;
		if(OnPointsAdded != null) OnPointsAdded.Invoke();
	}

	public void AddLap() {
		Lap++;
		if(OnLapAdded != null) OnLapAdded.Invoke();
		// Lap starts at zero, so with Laps set to 3 the level completes on the fourth call, when
		// Lap becomes 4.
		if(Lap > RacingLevelData.Instance.Laps) {
			OnLevelCompleted();
		}
	}

	IEnumerator UpdateRanksRoutine() {
		// The loop runs once per frame until OnLevelCompleted stops it.
		while(true) {
			UpdateRankings();
			yield return null;
		}
	}

	public void UpdateRankings() {
		// Cars are sorted by TotalProgress, highest first, so the car furthest along gets ranking
		// index 0.
		Cars.Sort((a, b) => { return b.TotalProgress.CompareTo(a.TotalProgress); });

		for(int i = 0; i < Cars.Count; i++) {
			Cars[i].SetRanking(i);
		}
	}
}
