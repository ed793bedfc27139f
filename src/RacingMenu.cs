/*
 * Runs the racing episode menu as a singleton. Awake finds its camera, its scroll components and
 * every RacingEpisodePage below it, inactive ones included. Open and Close turn the camera and
 * content on or off and notify MainMenu. The arrow buttons follow the scroll snap's current
 * screen: they hide while a drag is in progress and are refreshed 0.3 seconds after a drag ends or
 * the menu opens. IsEpisodeLocked, which each page calls, also saves an unlock once the player has
 * enough stars.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;


public class RacingMenu : SingletonBehaviour<RacingMenu>
{
    public HorizontalScrollSnap ScrollSnap { get; private set; }
    public ScrollRect ScrollRect { get; private set; }

    Camera m_camera;

    //======================================================================
    // MEMBERS
    //======================================================================
    public GameObject m_content;
    public GameObject m_arrowLeft;
    public GameObject m_arrowRight;

    Coroutine m_changePageRoutine;

    RacingEpisodePage[] m_epPages;

    //======================================================================
    // MONOBEH METHODS
    //======================================================================
    public override void Awake()
    {
        base.Awake();

        m_camera = GetComponent<Camera>();
        // The camera starts disabled and only Open enables it.
        m_camera.enabled = false;
        ScrollRect = GetComponentInChildren<ScrollRect>(true);
        ScrollSnap = GetComponentInChildren<HorizontalScrollSnap>(true);

        // Collected once; CheckLocks reinitializes exactly these pages.
        m_epPages = GetComponentsInChildren<RacingEpisodePage>(true);
    }

    void OnEnable()
    {
        // Unity runs Awake before OnEnable, so ScrollSnap is already assigned here.
        ScrollSnap.OnDragBegin += HideArrows;
        ScrollSnap.OnDragEnd += DelayedUpdateArrows;
    }
    void OnDisable()
    {
        ScrollSnap.OnDragBegin -= HideArrows;
        ScrollSnap.OnDragEnd -= DelayedUpdateArrows;
    }

    //======================================================================
    // PUBLIC METHODS
    //======================================================================
    public void Open()
    {
        AnalyticsManager.ReportCustomEvent("RacingMenuOpened");
        MainMenu.Instance.OpenRacingMenu();
        m_camera.enabled = true;
        m_content.SetActive(true);
        m_content.transform.localScale = new Vector3(1, 1, 1);
        // Both arrows start hidden and appear only after the delayed update has read the current
        // page.
        m_arrowLeft.SetActive(false);
        m_arrowRight.SetActive(false);
        DelayedUpdateArrows();
    }

    public void Close()
    {
        MainMenu.Instance.CloseRacingMenu();
        m_camera.enabled = false;
        m_content.SetActive(false);
    }

    public void CheckLocks()
    {
        for (int i = 0; i < m_epPages.Length; i++)
        {
            m_epPages[i].ReInitialize();
        }
    }

    public void NextPage()
    {
        ScrollSnap.NextScreen();
    }
    public void PreviousPage()
    {
        ScrollSnap.PreviousScreen();
    }

    public void HideArrows()
    {
        m_arrowRight.SetActive(false);
        m_arrowLeft.SetActive(false);
    }

    void DelayedUpdateArrows()
    {
        //delay is required because 'CurrentPage' only gets updated a bit later
        if (m_changePageRoutine != null) StopCoroutine(m_changePageRoutine);
        // Any pending update is cancelled first, so rapid drags leave only the latest 0.3-second
        // timer running.
        m_changePageRoutine = StartCoroutine(CoroutineExtensions.DelayAction(UpdateArrows, 0.3f));
    }

    public void UpdateArrows()
    {
        // Example with 4 screens: on screen 0 only the right arrow shows, on screen 3 only the
        // left, and on screens 1 and 2 both.
        bool showRight = ScrollSnap.CurrentScreen() < ScrollSnap.ScreenCount - 1;
        m_arrowRight.SetActive(showRight);

        bool showLeft = ScrollSnap.CurrentScreen() > 0;
        m_arrowLeft.SetActive(showLeft);
    }

    public bool IsEpisodeLocked(EpisodeDefinition ep)
    {
        // The saved flag is overridden once the star count reaches the requirement. With 20
        // required and 20 owned, the episode is saved as unlocked and false is returned, so this
        // query also writes save data.
        bool isLocked = SaveData.GetEpisodeSaveData(ep).Locked;

        bool hasEnoughStars = false;
        int currentStars = SaveData.GetStarCount();
        int requiredStars = ep.StarsRequired;
        hasEnoughStars = currentStars >= requiredStars;

        if (hasEnoughStars)
        {
            SaveData.SaveEpisodeLocked(ep, false);
            isLocked = false;
        }

        return isLocked;
    }
}
