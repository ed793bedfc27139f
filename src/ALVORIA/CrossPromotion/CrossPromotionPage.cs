/*
 * A popup listing every promotion for the current platform, or offline content when no data has
 * loaded yet. The list is built from the shared data the first time the page opens after loading
 * has finished, and later opens only show it again.
 */
using UnityEngine;

namespace ALVORIA.CrossPromotion
{
public class CrossPromotionPage : Popup {

    public GameObject m_itemPrefab;
    public Transform m_itemParent;

    public GameObject m_onlineContent;
    public GameObject m_offlineContent;

    bool m_initialized;

    public override void Open()
    {
        AnalyticsManager.ReportCustomEvent("CrossPromoPageOpened");

        base.Open();
        Initialize();
    }

    void Initialize()
    {
        // Both panels are hidden first so exactly one ends up active.
        m_onlineContent.SetActive(false);
        m_offlineContent.SetActive(false);

        // Without loaded data, m_initialized stays false, so a later open after loading still
        // builds the list.
        if (!ALVORIA.CrossPromotion.CrossPromotion.IsInitialized)
        {
            m_offlineContent.SetActive(true);
            return;
        }

        if (m_initialized)
        {
            m_onlineContent.SetActive(true);
            return;
        }
        
        m_onlineContent.SetActive(true);

        m_initialized = true;

        foreach (var item in ALVORIA.CrossPromotion.CrossPromotion.Data.ItemData)
        {
            // This app's own entry is skipped.
            if (item.ID == ALVORIA.CrossPromotion.CrossPromotion.Instance.ID)
            {
                continue;
            }

            // Unlike GetRandomPromoItem, the macOS player counts as iOS here, and platforms that
            // are neither Android nor iOS, including the editor, list nothing.
            if ((item.ShowOnAndroid == "true" && Application.platform == RuntimePlatform.Android)
                  || (item.ShowOnIOS == "true" && (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)))
            {
                GameObject newItem = Instantiate(m_itemPrefab);
                newItem.name = item.Title + "CrossPromo";
                newItem.transform.SetParent(m_itemParent);
                newItem.transform.localScale = Vector3.one;
                newItem.transform.position = m_itemParent.position;

                CrossPromotionItem cpi = newItem.GetComponent<CrossPromotionItem>();
                cpi.SetTexts(item.Title, item.Description);

                cpi.SetImage(item.Sprite);

                //setup buttons
                foreach (var button in item.Buttons)
                {
                    string[] text_URL = ALVORIA.CrossPromotion.CrossPromotion.GetLinkData(button, item);
                    cpi.CreateButton(text_URL);
                }
            }
        }
    }
}
}
