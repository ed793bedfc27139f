/*
 * Shows the in-level currency counter while coins are collected. Each CollectSC call flies a coin
 * copy from the HUD's origin to the icon. When the coin lands, the amount text is refreshed from
 * ResourceManager and the highlight clip plays. If the counter is hidden, CollectSC also runs
 * ShowSequence, which appears, waits, then plays the disappear clip. CollectSC and ShowSequence
 * share m_delay: one raises it and the other counts up to it. The ResourceManager change event is
 * subscribed in OnGameOver and dropped in OnDisable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class IngameCurrencyHUD : MonoBehaviour 
{
    public Text m_scAmountText;
    public GameObject m_scContent;

    public Animation m_scParentAnimator;
    public Animation m_scHighlightAnimator;

    public AnimationClip m_highlightClip;
    public AnimationClip m_scClipAppear;
    public AnimationClip m_scClipDisappear;
    public GameObject m_scPrefab;

    public RectTransform m_scIcon;

    public GameObject m_moreButton;
    public GameObject m_iapStoreInputArea;

    /// <summary>
    /// Scales the 0 to 1 lerp progress per second; at 2, a coin reaches the icon in about half a
    /// second.
    /// </summary>
    public float m_animSpeed;

    private bool m_visible = false;

    private float m_delay;

    private RectTransform m_parentRect;

	void Start () 
    {
        m_parentRect = GetComponent<RectTransform>();

        // The counter and the purchase area both start hidden; ShowCurrencyButton reveals the
        // purchase area later.
        m_scContent.SetActive(false);
        m_scAmountText.text = ResourceManager.CurrentSCAmount.ToString();

        m_moreButton.SetActive(false);
        m_iapStoreInputArea.SetActive(false);
	}

    public void OnGameOver()
    {
        ResourceManager.OnSCAmountChanged += UpdateCurrencyText;
    }

    void OnDisable()
    {
        ResourceManager.OnSCAmountChanged -= UpdateCurrencyText;
    }

    public void ShowCurrencyButton()
    {
        m_moreButton.SetActive(true);
        m_iapStoreInputArea.SetActive(true);
    }

    public void CollectSC()
    {
        // While the counter shows, each coin keeps it up a second longer; each new show starts at 3.
        m_delay++;

        StartCoroutine(AnimationSequence());

        if (!m_visible)
            StartCoroutine(ShowSequence());
    }

    private IEnumerator AnimationSequence()
    {
        GameObject obj = Instantiate(m_scPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        obj.transform.SetParent(m_parentRect);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        // This is read after parenting and zeroing localPosition, so the coin starts at the HUD
        // rect's origin in world space.
        Vector3 startPos = obj.transform.position;

        float time = 0f;

        while (time <= 1f)
        {
            obj.transform.position = Vector3.Lerp(startPos, m_scIcon.position, time);

            time += Time.deltaTime * m_animSpeed;

            yield return null;
        }

        MonoBehaviour.Destroy(obj);

        // The text refresh waits for the coin to land, so the number changes as the coin reaches
        // the icon.
        UpdateCurrencyText();
    }

    private IEnumerator ShowSequence()
    {
        Show();

        // ShowSequence runs up to its first yield inside CollectSC, so this overwrites the
        // increment made for the coin that started the show.
        m_delay = 3f;

        float time = 0f;

        // Hides three seconds after showing, plus a second for each coin collected meanwhile.
        while (time <= m_delay)
        {
            time += Time.deltaTime;

            yield return null;
        }
 
        Hide();
    }

    private void UpdateCurrencyText()
    {
        m_scAmountText.text = ResourceManager.CurrentSCAmount.ToString();

        m_scHighlightAnimator.Play(m_highlightClip.name);
    }

    public void Show()
    {
        m_visible = true;
        m_scContent.SetActive(true);
        m_scParentAnimator.Play(m_scClipAppear.name);
    }

    private void Hide()
    {
        m_scParentAnimator.Play(m_scClipDisappear.name);

        // m_scContent is left active here; clearing m_visible lets the next CollectSC start a
        // fresh ShowSequence.
        m_visible = false;
    }
}
