/*
 * Controls one story episode page in level selection. Start gathers the mission items, level
 * buttons and parent LevelSelection, looks up the episode definition and calls ReInitialize.
 * ReInitialize either binds the level buttons to the episode's levels or shows the locked view or
 * the buy-with-soft-currency view. Choosing a level through GoToPrewarm stores it and swaps to the
 * mission prewarm view; Play then loads that stored level, and ClosePrewarm swaps back. Both swaps
 * run the same page switch animation and toggle the content after a short wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class EpisodePage : MonoBehaviour {

	//Definition
	public EpisodeDefinitions.StoryEpisodeID m_episode;

	//Level buttons
	public GameObject m_levelsParent;
	public GameObject m_missionsParent;

	//Display contents
	public GameObject m_levelContent;
	public GameObject m_prewarmContent;
	public GameObject m_unlockableContent;
	public GameObject m_lockedContent;

	public Animation m_idleAnimator;
	public Animation m_pageSwitchAnimator;

	public Text[] m_episodeTopics;
	public Text m_prewarmTopic;

	MissionUIItem[] m_missionItems;
	LevelDefinition m_currentLevelDef;

	LevelSelection m_levelSelection;

	public Text m_currentStarsText;
	public Text m_requiredStarsText;
	public Text m_priceText;

	public AudioClipData m_unlockWithSCAudio;

	public LevelButton[] LevelButtons
	{
		get;
		private set;
	}

	int m_unlockPrice;
	EpisodeDefinition m_epDef;

	void Start()
	{
		m_missionItems = m_missionsParent.GetComponentsInChildren<MissionUIItem>();
		m_levelSelection = GetComponentInParent<LevelSelection>();

		LevelButtons = m_levelsParent.GetComponentsInChildren<LevelButton>(true);

		m_epDef = EpisodeDefinitions.GetStoryEpisodeDefinition(m_episode);
		ReInitialize();
	}

	public void SetIdleAnimation(bool animate)
	{
		if(animate)
		{
			m_idleAnimator.Play();
		}
		else
		{
			// Rewinds the idle clip to its start and samples it before stopping, so the page rests
			// at the first frame instead of mid-pose.
			m_idleAnimator[m_idleAnimator.GetClip("EpisodeIdle01").name].time = 0;
			m_idleAnimator.Sample();
			m_idleAnimator.Stop();
		}
	}

	public void ReInitialize()
	{
		SetEpisodeTopic(m_epDef.Name);

		// Story (Category, the same as Levels) and Boss episodes set up their buttons; others only
		// get their topic set.
		if(m_epDef.Type == EpisodeDefinition.EpisodeType.Category)
		{
			if(m_levelSelection.IsEpisodeLocked(m_epDef))
			{
				InitializeLockedState();
			}
			else
			{
				InitializeLevelsUnlockedState();	
			}	
		}
		else if(m_epDef.Type == EpisodeDefinition.EpisodeType.Boss)
		{
			if(m_levelSelection.IsEpisodeLocked(m_epDef))
			{
				InitializeLockedState();
			}
			else
			{
				InitializeBossUnlockedState();
			}
		}
	}

	public void UnlockViaSC()
	{
		if(ResourceManager.HasEnoughSC(m_unlockPrice))
		{
			// The episode is saved unlocked before the parent rechecks locks, and the price is
			// deducted afterwards.
			SaveData.SaveEpisodeLocked(m_epDef, false);
			GetComponentInParent<LevelSelection>().CheckLocks();
			ResourceManager.DeductSC(m_unlockPrice);
			AudioManager.Instance.PlaySFX(m_unlockWithSCAudio);
		}
		else
		{
			// Without enough soft currency the store opens and, when a main menu exists, its main
			// page is hidden.
			InAppPurchasePage.Instance.OpenStore();

			if(MainMenu.Instance)
			{
				MainMenu.Instance.HideMainPage();
			}
		}
	}

	public void InitializeLevelsUnlockedState()
	{
		SetContentUnlocked();

		List<LevelDefinition> lvlDef = LevelDefinitions.GetLevelDefinitionsFromEpisode(m_epDef);

		// The first level of an unlocked episode is always saved as unlocked.
		SaveData.SaveLevelLocked(lvlDef[0], false);

		// Button i is bound to level i, so the page needs at least as many buttons as the episode
		// has levels.
		for(int i = 0; i < lvlDef.Count; ++i)
		{
			var currentLevel = lvlDef[i];
	
			LevelButtons[i].name = "LevelButton_" + currentLevel.Scene;
			LevelButtons[i].Initialize(currentLevel);
		}
	}

	void InitializeBossUnlockedState()
	{
		SetContentUnlocked();

		List<LevelDefinition> lvlDef = LevelDefinitions.GetLevelDefinitionsFromEpisode(m_epDef);

		SaveData.SaveLevelLocked(lvlDef[0], false);

		// A boss episode binds only its first level to the first button.
		LevelDefinition levelDef = lvlDef[0];

		LevelButtons[0].name = "LevelButton_" + levelDef.Scene;
		LevelButtons[0].Initialize(levelDef);
	}

	public void InitializeLockedState()
	{
		List<LevelDefinition> lvlDef = LevelDefinitions.GetLevelDefinitionsFromEpisode(m_epDef);

		for(int i = 0; i < lvlDef.Count; ++i)
		{
			var currentLevel = lvlDef[i];

			LevelButtons[i].name = "LevelButton_" + currentLevel.Scene;
			LevelButtons[i].Initialize(currentLevel);
		}

		SetRequiredStars();

		// The locked view is applied 0.02 seconds later rather than immediately.
		StartCoroutine(CoroutineExtensions.DelayAction
			(
				()=>{ SetContentLocked(); },
				0.02f
		)); 

	}

	//Visual Updates
	void SetEpisodeTopic(string topic)
	{
		for(int i = 0; i < m_episodeTopics.Length; ++i)
		{
			m_episodeTopics[i].text = topic;
		}
	}

	public void Play()
	{
		// Uses the level stored by GoToPrewarm, so that must have run first.
		GameManager.CurrentLevel = m_currentLevelDef;

		SceneController.LoadSceneWithLoadingScreen(m_currentLevelDef.Scene);
	}

	void SetContentUnlocked()
	{
		m_levelContent.SetActive(true);
		m_lockedContent.SetActive(false);
		m_unlockableContent.SetActive(false);
	}

	void SetContentLocked()
	{
		m_levelContent.SetActive(false);
		m_lockedContent.SetActive(false);
		m_unlockableContent.SetActive(false);

		// A locked previous episode shows the plain locked view; otherwise the unlock offer is
		// shown.
		bool prevEpisodeLocked = EpisodeDefinitions.IsPreviousStoryEpisodeLocked(m_epDef);

		if(prevEpisodeLocked)
			m_lockedContent.SetActive(true);
		else
			m_unlockableContent.SetActive(true);
	}

	void InitializeMissions(LevelDefinition lvlDef)
	{
		//Update missions
		for(int i = 0; i < lvlDef.Missions.Length; ++i)
		{
			var mission = lvlDef.Missions[i];
			bool isCompleted = SaveData.IsMissionCompleted(lvlDef, mission);
			m_missionItems[i].Initialize(mission, isCompleted);
		}
	}

	void SetRequiredStars()
	{
		int currentStars = SaveData.GetStarCount();
		int requiredStars = m_epDef.StarsRequired;

		// Each missing star costs Constants.SingleStarSCValue; for example, needing 30 stars while
		// holding 25, with a value of 10, gives a price of 50.
		m_unlockPrice = (requiredStars - currentStars) * Constants.SingleStarSCValue;

		m_currentStarsText.text = currentStars.ToString();
		m_requiredStarsText.text = requiredStars.ToString();
		m_priceText.text = m_unlockPrice.ToString();
	}

	bool HasEnoughStars()
	{
		int currentStars = SaveData.GetStarCount();
		int requiredStars = m_epDef.StarsRequired;

		return currentStars >= requiredStars;
	}

	//Prewarm
	public void GoToPrewarm(LevelDefinition lvlDef)
	{
		// Marks prewarm, hides the parent's arrows, saves the current episode and disables the
		// parent scroll rect; ClosePrewarm reverses the flag, the arrows and the scrolling.
		LevelSelection.InPrewarm = true;
		m_levelSelection.HideArrows();
		m_levelSelection.SaveCurrentEpisode();

		m_currentLevelDef = lvlDef;

		//Disable parent scroll rect
		MainMenu.Instance.LevelSelection.SetScrollRectEnabled(false);

		// The topic text embeds the level's Index between two fixed strings.
		m_prewarmTopic.text = "关卡"+ m_currentLevelDef.Index+"- 任务";
		InitializeMissions(m_currentLevelDef);

		StartCoroutine(PageSwitchRoutine(true));
	}

	public void ClosePrewarm()
	{
		LevelSelection.InPrewarm = false;
		m_levelSelection.UpdateArrows();

		//Enable parent scroll rect
		MainMenu.Instance.LevelSelection.SetScrollRectEnabled(true);

		StartCoroutine(PageSwitchRoutine(false));
	}

	IEnumerator PageSwitchRoutine(bool goToPrewarm)
	{
		m_pageSwitchAnimator.Play();

		// The content swaps 0.1 seconds into the switch animation rather than at its start.
		yield return new WaitForSeconds(0.1f);

		m_levelContent.SetActive(!goToPrewarm);
		m_prewarmContent.SetActive(goToPrewarm);
	}
}
