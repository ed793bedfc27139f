/*
 * Builds the pages the main menu opens, one method each, all called from BuildMainMenu. Each
 * method creates a root object and hangs its content under it, with the states that must not show
 * at first created inactive. It then sets the component's fields and ends with SceneKit.Fill. The
 * character selection page and the store are added with a plain AddComponent, while the reward
 * popup and the racing menu go through SceneSingleton and so end with their scene. The
 * cross-promotion builder caches its button and item prefabs in static fields and returns the
 * interstitial for the menu to hold.
 */
using ALVORIA.CrossPromotion;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The pages the menu opens: settings, the reward popup, character selection, the store, the
/// racing menu and the cross-promotion views.
/// </summary>
public static partial class Scenes
{
    static void BuildSettingsPopup()
    {
        // Page gives back the popup with its m_content, and the whole settings hierarchy hangs
        // from that content.
        SettingsPopup settings = Page<SettingsPopup>("SettingsPopup", null, false);
        GameObject content = settings.m_content;
        settings.m_buttonsContent = SceneKit.Obj("SettingsButtons", content, true);
        settings.restorePurchasesButton = SceneKit.Obj("RestorePurchasesButton", settings.m_buttonsContent, true);
        // Sign-in starts shown and sign-out hidden. All three restore states start hidden, so none
        // of them shows before a restore begins.
        settings.signInGoogleButton = SceneKit.Obj("SignInButton", settings.m_buttonsContent, true);
        settings.signOutGoogleButton = Hidden("SignOutButton", settings.m_buttonsContent);
        settings.m_restoringContent = Hidden("RestoringContent", content);
        settings.m_restoreSuccessContent = Hidden("RestoreSuccessContent", content);
        settings.m_restoreFailedContent = Hidden("RestoreFailedContent", content);
        SceneKit.Fill(settings.gameObject);
    }

    static void BuildHeyPlayReward()
    {
        // A per-scene singleton. The reward content starts hidden, and its amount text sits inside
        // it.
        HeyPlayRewardUI reward = SceneSingleton<HeyPlayRewardUI>(SceneKit.Obj("HeyPlayRewardUI", null, true));
        reward.m_content = Hidden("HeyPlayRewardContent", reward.gameObject);
        reward.m_sugarAmountText = SceneKit.Ui<Text>("HeyPlayRewardAmount", reward.m_content);
        SceneKit.Fill(reward.gameObject);
    }

    /// <summary>
    /// Kept across scenes (levels open it too). The snap and the display list share one object, whose
    /// children are the character pages the list makes.
    /// </summary>
    static void BuildCharacterSelectionPage()
    {
        CharacterSelectionPage page = SceneKit.Obj("CharacterSelectionPage", null, true).AddComponent<CharacterSelectionPage>();
        // The character page, the store and the racing menu each get a Camera on their root
        // object.
        page.gameObject.AddComponent<Camera>();
        GameObject content = page.m_content = Hidden("CharacterSelectionContent", page.gameObject);
        page.m_nameText = new Text[] { SceneKit.Ui<Text>("CharacterName", content) };

        page.m_snapRect = SceneKit.Ui<HorizontalScrollSnap>("CharacterDisplayList", content);
        page.m_displayList = page.m_snapRect.gameObject.AddComponent<CharacterDisplayList>();
        page.m_arrowLeft = SceneKit.Obj("CharacterArrowLeft", content, true);
        page.m_arrowRight = SceneKit.Obj("CharacterArrowRight", content, true);

        // The scene shows the use action until the first page change sets the one that fits.
        CharacterSelectionActionButton action = SceneKit.Ui<CharacterSelectionActionButton>("CharacterActionButton", content);
        // Of the four action states, only use starts active. The IAP and SC price texts sit inside
        // their own hidden states.
        action.m_useContent = SceneKit.Obj("CharacterUse", action.gameObject, true);
        action.m_buyIAPContent = Hidden("CharacterBuyIAP", action.gameObject);
        action.m_IAPPriceText = SceneKit.Ui<Text>("CharacterIAPPrice", action.m_buyIAPContent);
        action.m_buyAdContent = Hidden("CharacterBuyAd", action.gameObject);
        action.m_buySCContent = Hidden("CharacterBuySC", action.gameObject);
        action.m_SCPriceText = SceneKit.Ui<Text>("CharacterSCPrice", action.m_buySCContent);
        page.m_actionButton = action;
        SceneKit.Fill(page.gameObject);
    }

    /// <summary>Kept across scenes: levels and locked episodes open it.</summary>
    static void BuildStore()
    {
        InAppPurchasePage store = SceneKit.Obj("InAppPurchasePage", null, true).AddComponent<InAppPurchasePage>();
        // Built with AddComponent rather than SceneSingleton, like the character page, so
        // m_dontDestroyOnLoad is not cleared here.
        store.gameObject.AddComponent<Camera>();
        GameObject content = store.m_content = Hidden("InAppPurchaseContent", store.gameObject);
        // StoreView starts hidden, with its online and offline children both active beneath it.
        store.m_storeContent = Hidden("StoreView", content);
        store.m_storeOnline = SceneKit.Obj("StoreOnline", store.m_storeContent, true);
        store.m_adSCText = SceneKit.Ui<Text>("StoreAdAmount", store.m_storeOnline);
        store.m_storeOffline = SceneKit.Obj("StoreOffline", store.m_storeContent, true);
        store.m_dashPopup = Hidden("DashPopup", content);

        // Both popups are built under the store's content, and each state object hangs from the
        // popup's own m_content.
        PurchasingPopup purchasing = Page<PurchasingPopup>("PurchasingPopup", content, false);
        purchasing.m_contentInProgress = SceneKit.Obj("PurchaseInProgress", purchasing.m_content, true);
        purchasing.m_contentSuccess = SceneKit.Obj("PurchaseSuccess", purchasing.m_content, true);
        purchasing.m_contentFailed = SceneKit.Obj("PurchaseFailed", purchasing.m_content, true);
        store.m_purchasingPopup = purchasing;

        VideoResultPopup video = Page<VideoResultPopup>("VideoResultPopup", content, false);
        video.m_contentSuccess = SceneKit.Obj("VideoResultSuccess", video.m_content, true);
        // The amount text exists only inside the success state.
        video.m_textAmount = SceneKit.Ui<Text>("VideoResultAmount", video.m_contentSuccess);
        video.m_contentFailed = SceneKit.Obj("VideoResultFailed", video.m_content, true);
        store.m_videoResultPopup = video;
        SceneKit.Fill(store.gameObject);
    }

    /// <summary>Per scene: a race must not carry the menu that started it.</summary>
    static void BuildRacingMenu()
    {
        // A per-scene singleton, unlike the store and the character page.
        RacingMenu racing = SceneSingleton<RacingMenu>(SceneKit.Obj("RacingMenu", null, true));
        racing.gameObject.AddComponent<Camera>();
        GameObject content = racing.m_content = Hidden("RacingContent", racing.gameObject);

        ScrollRect scroll = SceneKit.Ui<ScrollRect>("RacingScroll", content);
        scroll.gameObject.AddComponent<HorizontalScrollSnap>();
        GameObject pages = SceneKit.Obj("RacingPages", scroll.gameObject, true);
        // As in level selection, the scroll's content is the pages child, but there is no title
        // page here. Page 0 is the lowest-valued racing episode.
        scroll.content = (RectTransform)pages.transform;
        foreach (EpisodeDefinitions.RacingEpisodeID id in System.Enum.GetValues(typeof(EpisodeDefinitions.RacingEpisodeID)))
        {
            RacingEpisodePage page = SceneKit.Ui<RacingEpisodePage>("RacingEpisodePage_" + id, pages);
            page.m_episode = id;
            page.m_episodeTopics = new Text[] { SceneKit.Ui<Text>("Topic", page.gameObject) };
            page.m_levelContent = SceneKit.Obj("Level", page.gameObject, true);
            // A racing page has one level button, built by the same BuildLevelButton as the story
            // levels. So it also carries three stars that start unearned, and it is named
            // RacingLevelButton_ followed by the ID.
            page.m_lvlBtn = BuildLevelButton("RacingLevelButton_" + id, page.m_levelContent);
            page.m_unlockableContent = Hidden("Unlockable", page.gameObject);
            page.m_currentStarsText = SceneKit.Ui<Text>("CurrentStars", page.m_unlockableContent);
            page.m_requiredStarsText = SceneKit.Ui<Text>("RequiredStars", page.m_unlockableContent);
            page.m_priceText = SceneKit.Ui<Text>("Price", page.m_unlockableContent);
            page.m_lockedContent = Hidden("Locked", page.gameObject);
        }

        // Both racing arrows start hidden, unlike the level selection arrows, which start active.
        racing.m_arrowLeft = Hidden("RacingArrowLeft", content);
        racing.m_arrowRight = Hidden("RacingArrowRight", content);
        SceneKit.Ui<QuickMatchButton>("QuickMatchButton", content);
        // As in level selection, the field name m_unlockEffectPrefab is passed to Fill with the
        // object.
        SceneKit.Fill(racing.gameObject, "m_unlockEffectPrefab");
    }

    /// <summary>
    /// Static like s_characters, so both prefabs outlive a menu load and are built only once.
    /// </summary>
    static GameObject s_promoButtonPrefab, s_promoItemPrefab;

    /// <summary>The promo list page and the interstitial, with the item and link-button prefabs they copy.</summary>
    static CrossPromotionInterstitial BuildCrossPromotionViews()
    {
        // The button prefab is built first because the item prefab stores it as its
        // m_buttonPrefab.
        if (s_promoButtonPrefab == null)
        {
            s_promoButtonPrefab = SceneKit.Ui<CrossPromotionButton>("CrossPromoButton").gameObject;
            s_promoButtonPrefab.AddComponent<Button>();
            SceneKit.Fill(s_promoButtonPrefab);
            SceneKit.Prefab(s_promoButtonPrefab);

            // Passing a null parent makes the item prefab a root object.
            s_promoItemPrefab = PromoItem("CrossPromoItem", null, s_promoButtonPrefab).gameObject;
            SceneKit.Fill(s_promoItemPrefab);
            SceneKit.Prefab(s_promoItemPrefab);
        }
        GameObject button = s_promoButtonPrefab, item = s_promoItemPrefab;

        CrossPromotionPage page = Page<CrossPromotionPage>("CrossPromotionPage", null, false);
        page.m_onlineContent = SceneKit.Obj("CrossPromoOnline", page.m_content, true);
        page.m_itemParent = SceneKit.Obj("CrossPromoItems", page.m_onlineContent, true).transform;
        page.m_offlineContent = SceneKit.Obj("CrossPromoOffline", page.m_content, true);
        // The page gets the item prefab for its list under CrossPromoItems. The interstitial
        // instead gets one item built inside its content, which shares the same button prefab.
        page.m_itemPrefab = item;
        SceneKit.Fill(page.gameObject);

        CrossPromotionInterstitial interstitial = Page<CrossPromotionInterstitial>("CrossPromotionInterstitial", null, false);
        interstitial.m_crossPromotionItem = PromoItem("CrossPromoInterstitialItem", interstitial.m_content, button);
        SceneKit.Fill(interstitial.gameObject);
        // BuildMainMenu stores this in the menu's m_crossPromotionInterstitial.
        return interstitial;
    }

    static CrossPromotionItem PromoItem(string name, GameObject parent, GameObject buttonPrefab)
    {
        // Every item gets a Buttons child as its m_buttonContainer, and keeps the given prefab as
        // m_buttonPrefab.
        CrossPromotionItem item = SceneKit.Ui<CrossPromotionItem>(name, parent);
        item.m_buttonPrefab = buttonPrefab;
        item.m_buttonContainer = SceneKit.Obj("Buttons", item.gameObject, true).transform;
        return item;
    }
}
