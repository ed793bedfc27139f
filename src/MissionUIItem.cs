/*
 * Fills one mission row from a MissionDefinition and switches it between achieved and not-achieved
 * looks. The text, icon and count arrays are parallel copies that all get the same values.
 * Initialize must run before UpdateTexts, which reads Mission for the target count.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionUIItem : MonoBehaviour
{
    public Text[] m_descText;
    public Image[] m_descIcon;
    public Text[] m_descCount;
    public GameObject m_contentAchieved;
    public GameObject m_contentNotAchieved;
    public ParticleSystem m_activationParticle;

    public MissionDefinition Mission { get; private set; }

    public void Initialize(MissionDefinition mDef)
    {
        // set texts
        for (int i = 0; i < m_descText.Length; i++)
        {
            m_descText[i].text = mDef.Text;
        }
        // set icons
        for (int i = 0; i < m_descIcon.Length; i++)
        {
            m_descIcon[i].gameObject.SetActive(mDef.ShowIcon);
            m_descIcon[i].sprite = mDef.Sprite;
            // The same factor is used on all three axes, so the icon scales uniformly.
            m_descIcon[i].transform.localScale = new Vector3(mDef.IconScaleFactor, mDef.IconScaleFactor, mDef.IconScaleFactor);
        }
        // set counts
        for (int i = 0; i < m_descCount.Length; i++)
        {
            m_descCount[i].gameObject.SetActive(mDef.ShowCount);
            // At first only the target count is shown; UpdateTexts later shows progress.
            m_descCount[i].text = mDef.Count.ToString();
        }
        // save mission data
        Mission = mDef;
    }

    public void Initialize(MissionDefinition mDef, bool completed)
    {
        Initialize(mDef);
        // Rows filled as already completed call ShowCompleteVisuals with false, so the activation
        // particle does not play.
        if (completed)
            ShowCompleteVisuals(false);
        else
            ShowNotCompleteVisuals();
    }

    public void UpdateTexts(int newCount)
    {
        for (int i = 0; i < m_descCount.Length; i++)
        {
            // Shows progress over the target, for example 3 of 10 as "3/10".
            m_descCount[i].text = newCount + "/" + Mission.Count.ToString();
        }
    }

    public void ShowNotCompleteVisuals()
    {
        m_contentAchieved.SetActive(false);
        m_contentNotAchieved.SetActive(true);
    }

    public void ShowCompleteVisuals(bool animate)
    {
        m_contentAchieved.SetActive(true);
        m_contentNotAchieved.SetActive(false);

        // The particle is optional; the check skips it when unassigned or when no animation is
        // asked for.
        if (m_activationParticle && animate)
            m_activationParticle.Play();
    }
}
