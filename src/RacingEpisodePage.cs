/*
 * Drives one page of the racing menu for a single episode. Start caches the parent RacingMenu and
 * the episode definition. ReInitialize then uses RacingMenu.IsEpisodeLocked to choose between the
 * playable first level and the locked view with its star count and unlock price. UnlockViaSC
 * spends soft currency to unlock, after which RacingMenu.CheckLocks reinitializes every page. Play
 * loads whichever level the page's LevelButton was last initialized with.
 */
using UnityEngine;
using UnityEngine.UI;

public class RacingEpisodePage : MonoBehaviour
{

    //======================================================================
    // CONSTS & PROPERTIES
    //======================================================================
    public EpisodeDefinitions.RacingEpisodeID m_episode;
    public GameObject m_levelContent;
    public GameObject m_unlockableContent;
    public GameObject m_lockedContent;
    public Animation m_idleAnimator;
    public Text[] m_episodeTopics;
    public LevelButton m_lvlBtn;
    LevelDefinition m_currentLevelDef;
    RacingMenu m_racingMenu;

    public Text m_currentStarsText;
    public Text m_requiredStarsText;
    public Text m_priceText;
    public AudioClipData m_unlockWithSCAudio;
    /// <summary>
    /// Set by SetRequiredStars on the locked path; the unlocked path leaves it unchanged.
    /// </summary>
    int m_unlockPrice;
    EpisodeDefinition m_epDef;

    //======================================================================
    // MONOBEH METHODS
    //======================================================================
    void Start()
    {
        // ReInitialize reads both of these fields, so it depends on Start having run first.
        m_racingMenu = GetComponentInParent<RacingMenu>();
        m_epDef = EpisodeDefinitions.GetRacingEpisodeDefinition(m_episode);
        ReInitialize();
    }

    //======================================================================
    // PUBLIC METHODS
    //======================================================================
    public void ReInitialize()
    {
        SetEpisodeTopic(m_epDef.Name);
        if (m_racingMenu.IsEpisodeLocked(m_epDef))
        {
            InitializeLockedState();
        }
        else
        {
            InitializeLevelsUnlockedState();
        }
        // Read after either branch has initialized the button, so in both cases it holds the
        // episode's first level.
        m_currentLevelDef = m_lvlBtn.LevelDefinition;
    }

    public void UnlockViaSC()
    {
        if (ResourceManager.HasEnoughSC(m_unlockPrice))
        {
            // The unlock is saved before CheckLocks so that this page's own ReInitialize takes the
            // unlocked branch; the amount deducted is the price computed in the last locked
            // initialization.
            SaveData.SaveEpisodeLocked(m_epDef, false);
            m_racingMenu.CheckLocks();
            ResourceManager.DeductSC(m_unlockPrice);
            AudioManager.Instance.PlaySFX(m_unlockWithSCAudio);
        }
        else
        {
            // With too little currency the store opens instead, and nothing is saved or deducted.
            InAppPurchasePage.Instance.OpenStore();
        }
    }
    
    public void InitializeLevelsUnlockedState()
    {
        SetContentUnlocked();
        var levels = LevelDefinitions.GetLevelDefinitionsFromEpisode(m_epDef);
        // Each unlocked episode page shows only its first level, and that level is saved as
        // unlocked; the list must hold at least one level.
        SaveData.SaveLevelLocked(levels[0], false);

        LevelDefinition lvlDef = levels[0];
        
        m_lvlBtn.name = "LevelButton_" + lvlDef.Scene;
        m_lvlBtn.Initialize(lvlDef);
    }
    
    public void InitializeLockedState()
    {
        var levels = LevelDefinitions.GetLevelDefinitionsFromEpisode(m_epDef);
        LevelDefinition lvlDef = levels[0];

        m_lvlBtn.name = "LevelButton_" + lvlDef.Scene;
        m_lvlBtn.Initialize(lvlDef);

        SetRequiredStars();
        // The texts and the button are set at once, but the content panels switch 0.02 seconds
        // later through a coroutine.
        StartCoroutine(CoroutineExtensions.DelayAction(() =>
        {
            SetContentLocked();
        }, 0.02f));


    }

    void SetEpisodeTopic(string topic)
    {
        for (int i = 0; i < m_episodeTopics.Length; i++)
        {
            m_episodeTopics[i].text = topic;
        }
    }

    public void Play()
    {
        // CurrentLevel is set before the scene loads so the loaded level, and popups such as
        // RacingPrewarm, can read it.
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
        // All three panels are turned off first, then exactly one is shown: the locked panel while
        // the previous racing episode is still locked, the unlockable panel otherwise.
        bool isPreviousRacingEpisodeLocked = EpisodeDefinitions.IsPreviousRacingEpisodeLocked(m_epDef);
        if (isPreviousRacingEpisodeLocked)
        {
            m_lockedContent.SetActive(true);
        }
        else
        {
            m_unlockableContent.SetActive(true);
        }
    }

    void SetRequiredStars()
    {
        int currentStars = SaveData.GetStarCount();
        int requiredStars = m_epDef.StarsRequired;
        // Example: 30 stars required and 22 owned give 8 missing stars times
        // Constants.SingleStarSCValue. When reached through ReInitialize this runs only after
        // IsEpisodeLocked found too few stars, so the difference is positive.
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

}
