/*
 * A popup that, on its first Open, fills one CrossPromotionItem with a randomly picked promotion
 * from any type and adds a button per link. Later opens reuse the same content.
 */
using UnityEngine;

namespace ALVORIA.CrossPromotion
{
public class CrossPromotionInterstitial : Popup {

    public CrossPromotionItem m_crossPromotionItem;

    bool m_initialized = false;

    public override void Start()
    {
        base.Start();
    }

    public override void Open()
    {
        base.Open();
        Initialize();
    }

    void Initialize()
    {
        if(m_initialized)
        {
            return;
        }

        // Set before the pick, so if no item is available on the first open the popup stays empty
        // and no later open tries again.
        m_initialized = true;

        ItemData data = ALVORIA.CrossPromotion.CrossPromotion.GetRandomPromoItem();

        if (data == null)
        {
            return;
        }

        m_crossPromotionItem.gameObject.name = data.Title + "CrossPromo";

        m_crossPromotionItem.SetTexts(data.Title, data.Description);

        m_crossPromotionItem.SetImage(data.Sprite);

        // Each link becomes a button labelled and targeted by GetLinkData.
        foreach (var button in data.Buttons)
        {
            string[] text_URL = ALVORIA.CrossPromotion.CrossPromotion.GetLinkData(button, data);
            m_crossPromotionItem.CreateButton(text_URL);
        }
    }
}
}
