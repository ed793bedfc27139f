/*
 * Represents one level on the level-selection page. Initialize takes a level definition and shows
 * locked or unlocked content from its save data. It makes the button clickable only when unlocked
 * and lights one star per completed mission. Open checks the save data again and passes an
 * unlocked level to the parent EpisodePage. StartUnlockSequence plays a timed reveal from locked
 * to unlocked, with menu input disabled until it finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Text m_lvlNumberTexts;

    public LevelButtonStar[] m_levelButtonStars;

    public GameObject m_contentLocked;
    public GameObject m_contentUnlocked;

    public GameObject m_unlockEffectPrefab;

    private Button m_btn;

    public LevelDefinition LevelDefinition { get; private set; }

    public EpisodePage EpisodePage { get; private set; }

    private void Start()
    {
        // EpisodePage is only found here, so Open relies on Start having run first.
        EpisodePage = GetComponentInParent<EpisodePage>();
        m_btn = GetComponent<Button>();


    }

    public void Initialize(LevelDefinition def)
    {
        LevelDefinition = def;

        if (m_lvlNumberTexts != null)
            m_lvlNumberTexts.text = LevelDefinition.Index.ToString();

        InitializeLocks();
        InitializeStars();
    }

    private void InitializeLocks()
    {
        if (m_contentLocked != null)
            m_contentLocked.SetActive(false);
        m_contentUnlocked.SetActive(false);

        SaveData.LevelSaveData psd = SaveData.GetLevelSaveData(LevelDefinition);

        if (psd.Locked)
        {
            if (m_contentLocked != null)
                m_contentLocked.SetActive(true);
        }
        else
        {
            m_contentUnlocked.SetActive(true);
        }

        // The button is fetched again because Initialize can be called before Start has set m_btn.
        m_btn = GetComponent<Button>();
        m_btn.interactable = !psd.Locked;
    }

    private void InitializeStars()
    {
        if (LevelDefinition.Missions == null)
            return;

        int amountOfMissionsCompleted = 0;

        for (int i = 0; i < LevelDefinition.Missions.Length; i++)
        {
            var mission = LevelDefinition.Missions[i];

            if (SaveData.IsMissionCompleted(LevelDefinition, mission))
            {
                amountOfMissionsCompleted++;
            }
        }

        // Stars light from the first slot by count, not by which missions are done; for example,
        // completing missions 0 and 2 lights stars 0 and 1.
        for (int i = 0; i < amountOfMissionsCompleted; i++)
        {
            m_levelButtonStars[i].SetActive(true);
        }
    }

    public void Open()
    {
        SaveData.LevelSaveData levelData = SaveData.GetLevelSaveData(LevelDefinition);
        // The lock is rechecked from save data at click time rather than relying on the button's
        // interactable state.
        if (levelData.Locked)
        {
            return;
        }

        EpisodePage.GoToPrewarm(LevelDefinition);
    }

    public void StartUnlockSequence()
    {
        StartCoroutine(UnlockSequence());
    }

    private IEnumerator UnlockSequence()
    {
        // Menu input stays disabled until the reveal finishes at the end of this coroutine.
        MainMenu.Instance.SetInput(false);

        // Forces the locked look first, even if InitializeLocks already showed unlocked content,
        // so the change to unlocked is visible.
        if (m_contentLocked != null)
            m_contentLocked.SetActive(true);

        m_contentUnlocked.SetActive(false);

        yield return new WaitForSeconds(1f);

        // The unlock sound comes from the scene's LevelSelection component, looked up after the
        // one-second wait.
        LevelSelection ls = FindObjectOfType<LevelSelection>();

        AudioManager.Instance.PlaySFX(ls.m_levelUnlockAudio, false);

        if (m_unlockEffectPrefab != null)
        {
            GameObject fx = Instantiate(m_unlockEffectPrefab, transform.position, Quaternion.identity) as GameObject;
            fx.transform.SetParent(transform);
            // The effect is parented to the button and reset to unit scale so it sits at the
            // button's size.
            fx.transform.localScale = Vector3.one;

            var particles = fx.GetComponentsInChildren<ParticleSystem>();

            for (int j = 0; j < particles.Length; j++)
            {
                particles[j].Play();
            }
        }

        if (m_contentLocked != null)
            m_contentLocked.SetActive(false);

        m_contentUnlocked.SetActive(true);

        MainMenu.Instance.SetInput(true);
    }
}
