using ALVORIA.CrossPromotion;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu's cross-promotion views, social buttons and sign-in state (issue 11, menu side).
/// </summary>
public class MenuSocialTests
{
    [Fact]
    public void TheInterstitialShowsALoadedPromoItemAndItsButtonOpensTheLink()
    {
        TestGame.Start();
        // The promo data comes over real HTTP: the frames wait in real time too, few enough to stay
        // inside the load's 10 s time-out.
        for (int i = 0; i < 300 && !CrossPromotion.IsInitialized; i++)
        {
            GameHost.Frames(1);
            System.Threading.Thread.Sleep(50);
        }
        Assert.True(CrossPromotion.IsInitialized);
        UnityEngine.Random.InitState(1);

        GameHost.Click("CrossPromotionInterstitial", "Open");
        CrossPromotionItem item = TestGame.Get<CrossPromotionInterstitial>("CrossPromotionInterstitial").m_crossPromotionItem;
        ItemData shown = System.Array.Find(CrossPromotion.Data.ItemData, d => d.Title == item.m_title.text);
        Assert.NotNull(shown);
        Assert.NotEqual("this-game", shown.ID);
        CrossPromotionButton[] buttons = item.m_buttonContainer.GetComponentsInChildren<CrossPromotionButton>();
        Assert.Equal(shown.Buttons.Length, buttons.Length);

        GameHost.Click(buttons[0].name, "OnClick");
        Assert.True(TestGame.Logged("OpenURL: " + CrossPromotion.GetLinkData(shown.Buttons[0], shown)[1]));

        GameHost.Click("CrossPromotionPage", "Open");
        Assert.True(GameHost.Find("CrossPromoOnline").activeInHierarchy);
        Assert.False(GameHost.Find("CrossPromoOffline").activeSelf);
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
