/*
 * Runs the character selection screen. Open activates the content; one frame later it fills the
 * carousel once, snaps it to the saved character and enables this object's camera. Close hides
 * everything and raises OnPageClosed. While the page is active, Update watches drags and mouse
 * releases, and each release leads to ChangePage. ChangePage reads the carousel's page, picks the
 * matching library item, configures CharacterSelectionActionButton, updates the arrows and types
 * out the name. The action button calls back UnlockCharacter and UseCharacter, which both act on
 * m_currentSelectedCharacter.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class CharacterSelectionPage : SingletonBehaviour<CharacterSelectionPage>
{
    /// <summary>
    /// Raised by Close, including after UseCharacter, so listeners such as the menu preview button
    /// can rebuild.
    /// </summary>
    public static System.Action OnPageClosed;

    public GameObject m_content;
    public CharacterSelectionActionButton m_actionButton;

    //character preparation
    private CharacterLibraryItem[] m_characters;
    public CharacterDisplayList m_displayList;

    //text preparation
    public Text[] m_nameText;
    public AudioClipData m_typeWriterAudio;
    bool m_initialized;

    //Character Selection Data
    CharacterLibraryItem m_currentSelectedCharacter;
    int m_currentSelectedIndex;
    public bool m_active;

    //AUDIO
    bool m_canPlayAudio;
    public AudioClipData m_onReleaseAudio;

    //Snap Rect
    public HorizontalScrollSnap m_snapRect;
    public GameObject m_arrowLeft, m_arrowRight;

    Camera m_camera;

    /// <summary>
    /// Counts seconds since OpenSequence finished; releases within the first 0.2 seconds are
    /// ignored.
    /// </summary>
    float m_openTimer;

    Coroutine m_changePageRoutine, m_nameWriteSequence;


    public override void Awake()
    {
        base.Awake();

        m_camera = GetComponent<Camera>();
        // The camera stays off until OpenSequence has built the carousel.
        m_camera.enabled = false;

        SetName(string.Empty);
    }

    //Methods
    public void Open()
    {
        AnalyticsManager.ReportCustomEvent("CharacterStoreOpened");

        m_canPlayAudio = false;

        m_active = true;
        m_content.SetActive(true);

        m_content.transform.localScale = new Vector3(1,1,1);

        StartCoroutine(OpenSequence());
    }

    IEnumerator OpenSequence()
    {
        //Yield one frame to make sure it's active
        yield return null;

        Initialize();

        // Sets the action button for the character in view, so it works before the first release.
        ChangePage();

        m_camera.enabled = true;

        m_openTimer = 0;
    }

    public void Close()
    {
        m_active = false;
        m_content.SetActive(false);

        if(OnPageClosed != null)
            OnPageClosed();

        m_camera.enabled = false;
    }

    public void Initialize()
    {
        // Only the first call builds the list and snaps to the saved index; later opens just
        // replay idle animations.
        if(!m_initialized)
        {
            m_characters = CharacterLibrary.Instance.Characters;

            m_displayList.Initialize(m_characters);

            m_currentSelectedCharacter = m_characters[SaveData.GetCurrentCharacterIndex()];

            SetName(m_currentSelectedCharacter.Name);

            m_snapRect.SnapToPage(SaveData.GetCurrentCharacterIndex());

            m_initialized = true;
        }
        else
        {
            m_displayList.PlayIdles();
        }
    }

    //Input
    public void NextPage()
    {
        m_snapRect.NextScreen();
    }

    public void PreviousScreen()
    {
        m_snapRect.PreviousScreen();
    }

    void Update()
    {
        if(!m_active)
            return;

        // Each release restarts the 0.2 second delay, so only the last of several quick releases
        // reaches ChangePage.
        if(Input.GetMouseButtonUp(0) && m_openTimer > 0.2f)
        {

            // The release sound plays once per drag, since m_canPlayAudio is set only while
            // dragging.
            if(m_canPlayAudio)
            {
                m_canPlayAudio = false;
                AudioManager.Instance.PlaySFX(m_onReleaseAudio);
            }

            if(m_changePageRoutine != null)
                StopCoroutine(m_changePageRoutine);

            m_changePageRoutine = StartCoroutine(CoroutineExtensions.DelayAction(ChangePage, 0.2f));
        }

        // Dragging hides the action button until ChangePage shows it again.
        if(m_displayList.IsDragging)
        {
            m_canPlayAudio = true;
            m_actionButton.Hide();
        }

        m_openTimer += Time.deltaTime;
    }

    public void ChangePage()
    {
        //Calculate action button parameters
        m_currentSelectedIndex = m_displayList.GetCurrentPageIndex();
        m_currentSelectedCharacter = m_characters[m_currentSelectedIndex];

        UpdateButtonParameters();
        UpdateArrows();
        m_actionButton.Show();
    }

    void UpdateArrows()
    {
        //LEFT
        bool leftCondition = m_snapRect.CurrentScreen() <= 0;
        m_arrowLeft.SetActive(!leftCondition);

        //RIGHT
        bool rightCondition = m_snapRect.CurrentScreen() >= m_snapRect.ScreenCount - 1;
        m_arrowRight.SetActive(!rightCondition);
    }

    void UpdateButtonParameters()
    {
        // Characters with no unlock cost, or ones already unlocked, get Use; otherwise the unlock
        // type picks the purchase mode.
        if(m_currentSelectedCharacter.Unlock == CharacterLibraryItem.UnlockType.None || SaveData.IsCharacterUnlocked(m_currentSelectedCharacter))
        {
            m_actionButton.InitUse();
        }
        else if(m_currentSelectedCharacter.Unlock == CharacterLibraryItem.UnlockType.Ad)
        {
            m_actionButton.InitAd();
        }
        else if(m_currentSelectedCharacter.Unlock == CharacterLibraryItem.UnlockType.IAP)
        {
            m_actionButton.InitIAP("$1.99");
        }
        else if(m_currentSelectedCharacter.Unlock == CharacterLibraryItem.UnlockType.SC)
        {
            m_actionButton.InitSC();
        }

        WriteName();
    }

    public void UnlockCharacter()
    {
        SaveData.UnlockCharacter(m_currentSelectedCharacter);
        // Rebuilding the button after saving switches it to Use for the now unlocked character.
        UpdateButtonParameters();
    }

    public void UseCharacter()
    {
        CharacterLibrary.SetCurrentCharacter(m_currentSelectedCharacter.Character);

        //Save new character
        SaveData.SetCurrentCharacterIndex(m_currentSelectedIndex);

        Close();
    }

    void WriteName()
    {
        // Skips retyping when the first label already shows this name, for example when unlocking
        // leaves the same character selected.
        if(m_nameText[0].text == m_currentSelectedCharacter.Name)
        {
            return;
        }

        // Stopping the previous sequence keeps two typewriters from writing to the labels at once.
        if(m_nameWriteSequence != null)
            StopCoroutine(m_nameWriteSequence);

        m_nameWriteSequence = StartCoroutine(WriteNameSequence());
    }

    IEnumerator WriteNameSequence()
    {
        AudioSource aSource = AudioManager.Instance.PlaySFX(m_typeWriterAudio, true);

        SetName(string.Empty);

        int currentPosition = 0;
        string text = m_currentSelectedCharacter.Name;
        float typeDelay    = 0.05f;
        string previous     = string.Empty;

        // Adds one character every 0.05 seconds, so a six-letter name takes about 0.3 seconds
        // while the looping typewriter sound plays.
        while(currentPosition < text.Length)
        {
            if(currentPosition < text.Length)
                SetName(previous += text[currentPosition++]);

            yield return new WaitForSeconds(typeDelay);
        }

        aSource.Stop();
    }

    void SetName(string str)
    {
        for(int i = 0; i < m_nameText.Length; ++i)
        {
            m_nameText[i].text = str;
        }
    }
}
