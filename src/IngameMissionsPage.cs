/*
 * Drives the mission panel in two modes. In the paused view, the animated rect is placed at
 * anchored position zero with the animator off. Otherwise, each MissionManager.OnMissionUpdated
 * event starts a sequence that shows only the matching item, opens the panel, and steps its count
 * from one below the current value to the current one. The sequence plays a progress or star sound
 * and closes the panel when closeAfter is set. A newer update cuts short a running sequence, with
 * Skip applying its final state first. m_isOpen keeps Open from replaying its sound, and Close
 * does nothing at level end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-level panel that slides in to show progress on the current level's missions, one item per
/// mission.
/// </summary>
public class IngameMissionsPage : Popup
{
    public Text m_topic;

    public GameObject m_missionItemParent;

    private MissionUIItem[] m_missionItems;
    private Coroutine m_missionSequence;

    public AudioClipData m_audioOnAppear;
    public AudioClipData m_audioOnDisappear;

    public AudioClipData m_audioOnMissionProgress;
    public AudioClipData m_audioOnMissionStar;

    private Vector2 m_rectStartPos;
    private RectTransform m_rect;

    private bool m_isOpen = false;

    public override void Start()
    {
        base.Start();

        // Items are matched by index to the level's mission array in InitializeMissions, so their
        // order under the parent matters.
        m_missionItems = m_missionItemParent.GetComponentsInChildren<MissionUIItem>();

        m_rect = m_animator.GetComponent<RectTransform>();

        // Saved so HidePaused can restore the rect after ShowPaused moves it to zero.
        m_rectStartPos = m_rect.anchoredPosition;

        InitializeMissions();
    }

    public void ShowPaused()
    {
        m_content.SetActive(true);
        // The animator is turned off so it does not drive the rect while its position is set by
        // hand.
        m_animator.enabled = false;
        m_isOpen = true;

        m_rect.anchoredPosition = Vector2.zero;

        // ShowAllMissionItems calls Open, which returns early here because m_isOpen is already
        // true, so the paused view plays no appear sound.
        ShowAllMissionItems();
    }

    public void HidePaused()
    {
        m_rect.anchoredPosition = m_rectStartPos;

        m_animator.enabled = true;
        m_content.SetActive(false);
        m_isOpen = false;
    }

    public override void Open()
    {
        if (m_isOpen)
            return;

        m_isOpen = true;

        AudioManager.Instance.PlaySFX(m_audioOnAppear, false);

        base.Open();
    }

    public override void Close()
    {
        // At level end the panel stays up: the close sound and base.Close are both skipped, and
        // m_isOpen stays true.
        if (GameManager.Instance.GameState == GameState.LevelEnd)
            return;

        AudioManager.Instance.PlaySFX(m_audioOnDisappear, false);

        m_isOpen = false;

        base.Close();
    }

    public void SetTopic(string topic, Color color)
    {
        m_topic.text = topic;
        m_topic.color = color;
    }

    void InitializeMissions()
    {
        if (GameManager.CurrentLevel == null)
        {
            Debug.Log("GameManager.CurrentLevel is null.");
            return;
        }

        // In racing mode the items keep whatever state they had and are not initialized from the
        // level.
        if (GameManager.GameMode == GameMode.Racing)
            return;

        LevelDefinition ld = GameManager.CurrentLevel;


        for (int i = 0; i < m_missionItems.Length; i++)
        {
            bool complete = SaveData.IsMissionCompleted(ld, ld.Missions[i]);

            m_missionItems[i].Initialize(ld.Missions[i], complete);
        }
    }

    /// <summary>
    /// The subscription follows the enabled state, so mission updates are ignored while this object
    /// is disabled.
    /// </summary>
    void OnEnable()
    {
        MissionManager.OnMissionUpdated += OnMissionUpdated;
    }

    void OnDisable()
    {
        MissionManager.OnMissionUpdated -= OnMissionUpdated;
    }

    public void ShowAllMissionItems()
    {
        for (int i = 0; i < m_missionItems.Length; i++)
        {
            m_missionItems[i].gameObject.SetActive(true);
        }

        Open();
    }

    void OnMissionUpdated(MissionManager.MissionPair mDef, bool closeAfter = true)
    {
        MissionUIItem uiItem = null;

        for (int i = 0; i < m_missionItems.Length; i++)
        {
            // Items are matched by reference to the pair's InitialMission; every other item is
            // hidden so only this one shows.
            if (m_missionItems[i].Mission == mDef.InitialMission)
            {
                uiItem = m_missionItems[i];
                m_missionItems[i].gameObject.SetActive(true);
            }
            else
            {
                m_missionItems[i].gameObject.SetActive(false);
            }
        }

        // A running sequence is first jumped to its end through Skip, so its item shows the final
        // count and visuals instead of freezing mid-step.
        if (m_missionSequence != null)
        {
            if (Skip != null)
                Skip();

            StopCoroutine(m_missionSequence);
        }

        m_missionSequence = StartCoroutine(MissionUpdateSequence(uiItem, mDef, closeAfter));
    }

    private System.Action Skip;

    IEnumerator MissionUpdateSequence(MissionUIItem uiItem, MissionManager.MissionPair mDef, bool closeAfter = true)
    {
        Open();
        // The text starts one below the current count; for example, Count 3 shows 2, then 3 after
        // 0.7 seconds.
        int oldCount = mDef.CurrentMission.Count - 1;
        int newCount = mDef.CurrentMission.Count;

        uiItem.UpdateTexts(oldCount);

        // Captures this call's item and counts so a later update can finish this sequence
        // instantly; that path plays no sound and does not close.
        Skip = () =>
        {
            if (mDef.Completed)
            {
                uiItem.ShowCompleteVisuals(true);
                uiItem.UpdateTexts(newCount);
                mDef.Completed = true;
            }
            else
            {
                uiItem.UpdateTexts(newCount);
            }
        };

        yield return new WaitForSeconds(0.7f);

        if (mDef.Completed)
        {
            AudioManager.Instance.PlaySFX(m_audioOnMissionStar, false);

            uiItem.ShowCompleteVisuals(true);
            uiItem.UpdateTexts(newCount);
            mDef.Completed = true;
            // A completion holds for 1.2 seconds and plain progress for 0.7 seconds before the
            // optional close.
            yield return new WaitForSeconds(1.2f);
        }
        else
        {
            AudioManager.Instance.PlaySFX(m_audioOnMissionProgress, false);
            uiItem.UpdateTexts(newCount);
            yield return new WaitForSeconds(0.7f);
        }

        if (closeAfter)
            Close();

        // Cleared at the end so a later update does not re-apply this finished sequence's final
        // state.
        Skip = null;
    }
}
