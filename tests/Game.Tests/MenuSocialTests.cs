using ALVORIA.CrossPromotion;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu's cross-promotion views, social buttons and sign-in state (menu side).
/// </summary>
public class MenuSocialTests
{
    [Fact]
    public void TheInterstitialOpensOnTheNextMenuVisitAndThePageListsTheOtherItemsWithTheirLinks()
    {
        TestGame.Start();
        LevelPlay.WaitForPromoData();
        UnityEngine.Random.InitState(1);

        // The game's own entry enables the interstitial: the next menu visit opens it by itself.
        SceneController.LoadMainMenu();
        GameHost.Wait(1.5f);
        CrossPromotionInterstitial interstitial = TestGame.Get<CrossPromotionInterstitial>("CrossPromotionInterstitial");
        Assert.True(interstitial.m_content.activeSelf);
        CrossPromotionItem item = interstitial.m_crossPromotionItem;
        ItemData shown = System.Array.Find(CrossPromotion.Data.ItemData, d => d.Title == item.m_title.text);
        Assert.NotNull(shown);
        Assert.NotEqual("this-game", shown.ID);
        CrossPromotionButton[] buttons = item.m_buttonContainer.GetComponentsInChildren<CrossPromotionButton>();
        Assert.Equal(shown.Buttons.Length, buttons.Length);

        GameHost.Click(buttons[0].name, "OnClick");
        Assert.True(TestGame.Logged("OpenURL: " + CrossPromotion.GetLinkData(shown.Buttons[0], shown)[1]));

        // On the phone the page lists the items flagged for Android but the game's own, and a
        // download opens the item's Android link.
        GameHost.Click("CrossPromotionPage", "Open");
        Assert.True(GameHost.Find("CrossPromoOnline").activeInHierarchy);
        Assert.False(GameHost.Find("CrossPromoOffline").activeSelf);
        Transform listed = GameHost.Find("CrossPromoItems").transform;
        Assert.Equal(2, listed.childCount);
        Assert.Equal("Promo Game ACrossPromo", listed.GetChild(0).name);
        Assert.Equal("Promo Page BCrossPromo", listed.GetChild(1).name);
        listed.GetChild(0).GetComponent<CrossPromotionItem>().m_buttonContainer.GetComponentInChildren<CrossPromotionButton>().OnClick();
        Assert.True(TestGame.Logged("OpenURL: https://store.example/android/promo-game-a"));

        // Picks are weighted by Priority: the first item at 0 is never picked.
        ItemData first = System.Array.Find(CrossPromotion.Data.ItemData, d => d.ID == "promo-game-a");
        first.Priority = "0";
        try
        {
            for (int i = 0; i < 20; i++) Assert.NotSame(first, CrossPromotion.GetRandomPromoItem());
        }
        finally
        {
            first.Priority = "3";
        }
    }

    [Fact]
    public void SocialButtonsOpenTheBoardsAndSettingsFollowTheSignIn()
    {
        TestGame.Start();
        Assert.True(Social.localUser.authenticated);

        GameHost.Click("SocialButton_Achievements", "onClick");
        Assert.True(TestGame.Logged("Social: achievements UI shown"));
        GameHost.Click("SocialButton_Leaderboards", "onClick");
        Assert.True(TestGame.Logged("Social: leaderboard UI shown"));

        GameHost.Click("SettingsPopup", "Open");
        Assert.False(GameHost.Find("SignInButton").activeSelf);
        Assert.True(GameHost.Find("SignOutButton").activeSelf);
    }
}
