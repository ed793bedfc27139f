/*
 * Runs the level-selection screen as a horizontally snapping row of episode pages. On start it
 * snaps back to the last saved page. After a finished level it finds the button for the next
 * level, scrolls one page forward if that level is in another episode, and plays its unlock
 * sequence unless that episode is locked or the level was already unlocked. After paging or
 * dragging, the arrows and page idle animations refresh after a short delay, and each refresh
 * saves the current page. InPrewarm suppresses arrow changes and forward paging.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.UI.Extensions;
using System.Collections.Generic;
using System.Linq;

public class LevelSelection : MonoBehaviour 
{
    public UnityEngine.UI.Extensions.HorizontalScrollSnap ScrollSnap { get; private set; }
    public ScrollRect ScrollRect { get; private set; }

    public GameObject m_arrowLeft;
    public GameObject m_arrowRight;

    private Coroutine m_changePageRoutine;
    private EpisodePage[] m_epPages;

    public static bool NextLevelWasUnlockedAlready = false;
    public static bool ReturningWithoutCompletion = false;
    public static bool InPrewarm { get; set; }

    public AudioClipData m_levelUnlockAudio;
    MainPage m_mainPage;

    void Awake()
    {
        // InPrewarm is static, so every selection screen that wakes resets it for all instances.
        InPrewarm = false;
        m_mainPage = FindObjectOfType<MainPage>();
        ScrollRect = GetComponent<ScrollRect>();
        ScrollSnap = GetComponent<HorizontalScrollSnap>();
    }

    IEnumerator Start()
    {
        m_epPages = GetComponentsInChildren<EpisodePage>();

        // Snapping waits two frames past Start, after the child pages have had their first
        // updates.
        yield return null;
        yield return null;

        ScrollSnap.SnapToPage(SaveData.GetLastSelectedEpisode());
        UpdateArrows();

        // With no level just played, or after leaving one unfinished, only the restored page is
        // shown.
        if (GameManager.CurrentLevel == null || ReturningWithoutCompletion) yield break;

        yield return new WaitForSeconds(0.01f);

        LevelButton lvlBtn = FindNextLevelButton();

        bool inSameEpisode = IsLevelInSameEpisodeAsCurrentLevel(lvlBtn);
        if (lvlBtn != null && !inSameEpisode)
        {
            // The page scrolls at 0.5 s and the arrows refresh at 0.75 s, after the snap has
            // moved.
            StartCoroutine(CoroutineExtensions.DelayAction(() => ScrollSnap.NextScreen(), 0.5f));
            StartCoroutine(CoroutineExtensions.DelayAction(() => UpdateArrows(), 0.75f));
        }

        EpisodeDefinition epDef = null;
        if (lvlBtn != null)
            epDef = EpisodeDefinitions.GetStoryEpisodeDefinition(lvlBtn.EpisodePage.m_episode);

        // The short-circuit means GetEpisodeSaveData is only reached with a non-null epDef.
        if (lvlBtn == null || SaveData.GetEpisodeSaveData(epDef).Locked || NextLevelWasUnlockedAlready) 
            yield break;

        lvlBtn.StartUnlockSequence();

    }

    /// <summary>
    /// Saves the episode as unlocked once the star count reaches its requirement, and never relocks
    /// it. With 12 stars and 10 required it saves unlocked and returns false. With 8 stars it
    /// returns the stored flag.
    /// </summary>
    public bool IsEpisodeLocked(EpisodeDefinition ep)
    {
        bool locked = SaveData.GetEpisodeSaveData(ep).Locked;
        bool unlock = false;

        int currentStars = SaveData.GetStarCount();
        int requiredStars = ep.StarsRequired;
        unlock = (currentStars >= requiredStars);

        if (unlock)
        {            
            SaveData.SaveEpisodeLocked(ep, false);
            locked = false;
        }

        return locked;
    }

    /// <summary>
    /// Gathers the buttons of every active EpisodePage in the scene and returns the first whose
    /// definition equals MainMenu.NextLevel, or null.
    /// </summary>
    LevelButton FindNextLevelButton()
    {
        List<LevelButton> allLevelButtons = new List<LevelButton>();

        List<EpisodePage> epPages = FindObjectsOfType<EpisodePage>().ToList();
        for (int i = 0; i < epPages.Count; i++)
        {
            EpisodePage epPage = epPages[i];
            for (int j = 0; j < epPage.LevelButtons.Length; j++)
            {
                allLevelButtons.Add(epPage.LevelButtons[j]);
            }
        }

        for (int i = 0; i < allLevelButtons.Count; i++)
        {
            if (allLevelButtons[i].LevelDefinition == MainMenu.NextLevel)
            {
                return allLevelButtons[i];
            }
        }
        Debug.LogWarning("Didn't find NextLevelButton!");
        return null;
    }

    bool IsLevelInSameEpisodeAsCurrentLevel(LevelButton lvlButton)
    {

        if (lvlButton == null)
            return false;

        // Reads GameManager.CurrentLevel without a null check, which Start has already done.
        if(EpisodeDefinitions.GetStoryEpisodeDefinition(lvlButton.EpisodePage.m_episode) == GameManager.CurrentLevel.Episode)
        {
            return true;
        }
        return false;        
    }

    public void CheckLocks()
    {
        for (int i = 0; i < m_epPages.Length; i++)
        {
            m_epPages[i].ReInitialize();
        }
    }

    void OnEnable()
    {
        // ScrollSnap is assigned in Awake, which runs before OnEnable.
        ScrollSnap.OnDragBegin += HideArrows;
        ScrollSnap.OnDragEnd += DelayedUpdateArrows;
    }

    void OnDisable()
    {
        ScrollSnap.OnDragBegin -= HideArrows;
        ScrollSnap.OnDragEnd -= DelayedUpdateArrows;
    }

    public void NextPage()
    {
        // Only forward paging is blocked during prewarm.
        if (InPrewarm) return;
        ScrollSnap.NextScreen();

        HideArrows();
        DelayedUpdateArrows();
    }

    public void PreviousPage()
    {
        ScrollSnap.PreviousScreen();

        HideArrows();
        DelayedUpdateArrows();
    }

    public void HideArrows()
    {
        m_arrowRight.SetActive(false);
        m_arrowLeft.SetActive(false);

        if (!InPrewarm)
            for (int i = 0; i < m_epPages.Length; i++)
            {
                m_epPages[i].SetIdleAnimation(false);
            }
    }

    void DelayedUpdateArrows()
    {
        // Restarting the delay means rapid clicks or drags refresh the arrows once, 0.3 s after
        // the last one.
        if (m_changePageRoutine != null) StopCoroutine(m_changePageRoutine);
        m_changePageRoutine = StartCoroutine(CoroutineExtensions.DelayAction(UpdateArrows, 0.3f));
    }

    public void UpdateArrows()
    {        
        if (!InPrewarm)
        {
            m_arrowLeft.SetActive(true);

            // With 5 screens, screen 4 hides the right arrow.
            bool onLastScreen = ScrollSnap.CurrentScreen() >= ScrollSnap.ScreenCount - 1;
            m_arrowRight.SetActive(!onLastScreen);

            // Screen 0 hides both arrows and the racing button.
            if (ScrollSnap.CurrentScreen() <= 0)
            {
                m_mainPage.SetRacingButton(false);
                m_arrowRight.SetActive(false);
                m_arrowLeft.SetActive(false);
            }
            else
            {
                m_mainPage.SetRacingButton(true);
            }

            SaveCurrentEpisode();
        }

        //Tutorial episode doesnt have idleRotation
        for (int i = 0; i < m_epPages.Length; i++)
        {
            // Page i animates on screen i + 1, so screen 2 animates m_epPages[1]. This loop runs
            // even during prewarm.
            if (ScrollSnap.CurrentScreen() - 1 == i)
            {
                m_epPages[i].SetIdleAnimation(true);
            }
            else
            {
                m_epPages[i].SetIdleAnimation(false);
            }
        }        
    }

    public void SaveCurrentEpisode()
    {
        // Start reads this screen index back for SnapToPage.
        SaveData.SaveLastSelectedEpisode(ScrollSnap.CurrentScreen());
    }    

    /// <summary>
    /// Enabling refreshes the arrows at once, with no delay.
    /// </summary>
    public void SetScrollRectEnabled(bool enabled)
    {
        ScrollRect.enabled = enabled;
        if(enabled)
        {
            UpdateArrows();
        }
        else
        {
            HideArrows();
        }        
    }
}
