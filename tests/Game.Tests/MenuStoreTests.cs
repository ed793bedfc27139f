/*
 * Exercises the in-app store opened from the menu, together with the purchasing and ad calls it
 * drives. The first test checks the online view and runs a purchase that gets declined, with the
 * two purchase calls in both orders, then opens the dash popup. The second grants 50 coins for a
 * watched ad and nothing for a failed one. The third completes two purchases through
 * UnityPurchasing.CompletePurchaseForTest and checks the coins, the saved dash and that skippable
 * ads stop. Each test starts at the 200-coin balance TestGame.Start leaves.
 */
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The store opened from the menu: the online view, a purchase the billing stand-in
/// declines, one a test completes, and the rewarded ad for coins.
/// </summary>
public class MenuStoreTests
{
    [Fact]
    public void TheStoreShowsItsOnlineViewAndADeclinedPurchaseGrantsNothing()
    {
        TestGame.Start();
        // Kept as a local so the asserts below read its popups directly.
        InAppPurchasePage store = InAppPurchasePage.Instance;

        GameHost.Click("InAppPurchasePage", "OpenStore");
        Assert.True(store.m_storeOnline.activeInHierarchy);
        Assert.False(store.m_storeOffline.activeSelf);

        // A store button runs both; in either order the store's later answer reaches the popup.
        GameHost.Click("InAppPurchasePage", "InitializePurchase");
        // InitializePurchase alone already shows the in-progress content, before BuyProductID
        // runs.
        Assert.True(store.m_purchasingPopup.m_contentInProgress.activeInHierarchy);
        GameHost.Click("IAPManager", "BuyProductID", "SCPack01");
        Assert.True(store.m_purchasingPopup.m_contentInProgress.activeInHierarchy);
        // The store's answer comes after a delay; 0.6 seconds is long enough for the failed view
        // to replace the in-progress one.
        GameHost.Wait(0.6f);
        Assert.True(store.m_purchasingPopup.m_contentFailed.activeInHierarchy);
        Assert.False(store.m_purchasingPopup.m_contentInProgress.activeSelf);

        // The same two calls in reverse order: buying first and initializing afterwards must still
        // end on the failed view.
        GameHost.Click("IAPManager", "BuyProductID", "SCPack01");
        GameHost.Click("InAppPurchasePage", "InitializePurchase");
        Assert.True(store.m_purchasingPopup.m_contentInProgress.activeInHierarchy);
        GameHost.Wait(0.6f);
        Assert.True(store.m_purchasingPopup.m_contentFailed.activeInHierarchy);
        Assert.False(store.m_purchasingPopup.m_contentInProgress.activeSelf);
        // Neither declined purchase changed the 200-coin balance.
        Assert.Equal(200, ResourceManager.CurrentSCAmount);

        GameHost.Click("InAppPurchasePage", "Close");
        Assert.False(store.m_content.activeSelf);
        // After the store closes, OpenDashPopup shows the dash popup while the store content stays
        // hidden.
        GameHost.Click("InAppPurchasePage", "OpenDashPopup");
        Assert.True(store.m_dashPopup.activeInHierarchy);
        Assert.False(store.m_storeContent.activeSelf);
    }

    [Fact]
    public void TheStoreAdGivesFiftyCoinsAndAFailedOneShowsItsViewAndGivesNothing()
    {
        TestGame.Start();
        VideoResultPopup result = InAppPurchasePage.Instance.m_videoResultPopup;
        GameHost.Click("InAppPurchasePage", "OpenStore");

        // With no wait, the 50 coins are already added (200 to 250) and the success view shows the
        // amount.
        GameHost.Click("InAppPurchasePage", "ShowAdToGetSC");
        Assert.Equal(250, ResourceManager.CurrentSCAmount);
        Assert.True(result.m_contentSuccess.activeInHierarchy);
        Assert.Equal("50", result.m_textAmount.text);
        GameHost.Click("VideoResultPopup", "Close");
        // The popup closes with an animation, so its content only turns off after the wait.
        GameHost.Wait(0.6f);
        Assert.False(result.m_content.activeSelf);

        // Inside WithFailedAd the ad fails: the failed view shows and the balance stays at 250.
        TestGame.WithFailedAd(() => GameHost.Click("InAppPurchasePage", "ShowAdToGetSC"));
        Assert.True(result.m_contentFailed.activeInHierarchy);
        Assert.False(result.m_contentSuccess.activeSelf);
        Assert.Equal(250, ResourceManager.CurrentSCAmount);
    }

    [Fact]
    public void CompletedPurchasesGrantThePackAndTheDashAndStopSkippableAds()
    {
        TestGame.Start();
        // A large gameplay count makes a skippable ad due before anything is bought, so the false
        // result later can only come from the purchases.
        GameManager.GameplaysSinceLoadForSkippableAds = 100;
        Assert.True(AdManager.ShouldShowSkippableVideoAd());

        GameHost.Click("InAppPurchasePage", "OpenStore");
        GameHost.Click("InAppPurchasePage", "InitializePurchase");
        // The purchases complete directly after InitializePurchase, without BuyProductID; the one
        // frame lets the menu update.
        UnityPurchasing.CompletePurchaseForTest("SCPack02");
        UnityPurchasing.CompletePurchaseForTest("UnlimitedDash");
        GameHost.Frames(1);

        // SCPack02 adds 1650 coins, so both the balance and the indicator read 1850.
        Assert.Equal(200 + 1650, ResourceManager.CurrentSCAmount);
        Assert.Equal((200 + 1650).ToString(), TestGame.Get<ResourceIndicator>("ResourceIndicator").m_text.text);
        Assert.True(InAppPurchasePage.Instance.m_purchasingPopup.m_contentSuccess.activeInHierarchy);
        Assert.True(SaveData.IsDashPurchased());
        Assert.True(SaveData.HasBoughtIAP());
        // The count is set again so this check differs from the first one only by the purchases.
        GameManager.GameplaysSinceLoadForSkippableAds = 100;
        Assert.False(AdManager.ShouldShowSkippableVideoAd());
    }
}
