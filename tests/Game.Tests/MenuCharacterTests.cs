/*
 * Tests the character selection page opened from the menu. Action reads the page's action button,
 * whose active content (use, buy with coins, buy with an ad, store purchase) shows which action
 * applies to the character in view. OpenPage and NextCharacter each end with a tap and a wait so
 * the action is set for that character. One test buys the coin character, is sent to the store
 * when short, uses it, and finds it still selected after a relaunch. The other unlocks the ad
 * character only through a finished ad and checks the store character's price.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Character selection from the menu: paging, the action that fits each character,
/// buying with coins or an ad, and using one.
/// </summary>
public class MenuCharacterTests
{
    /// <summary>
    /// Read from the page instance on each use, so after a relaunch it refers to the new page's
    /// button.
    /// </summary>
    static CharacterSelectionActionButton Action
    {
        get { return CharacterSelectionPage.Instance.m_actionButton; }
    }

    /// <summary>Opens the page, then a tap, whose release sets the action for the character in view again.</summary>
    static void OpenPage()
    {
        GameHost.Click("CharacterSelectionPage", "Open");
        GameHost.Wait(0.3f);
        GameHost.Tap();
        GameHost.Wait(0.6f);
    }

    /// <summary>
    /// The tap's release sets the action for the character now in view.
    /// </summary>
    static void NextCharacter()
    {
        GameHost.Click("CharacterSelectionPage", "NextPage");
        GameHost.Tap();
        GameHost.Wait(0.6f);
    }

    [Fact]
    public void TheCoinCharacterIsBoughtForItsPriceAndThenUsed()
    {
        TestGame.Start();
        // Index 1 is the character on the second page, reached by one NextCharacter.
        CharacterLibraryItem hopper = CharacterLibrary.Instance.Characters[1];

        OpenPage();
        Assert.True(CharacterSelectionPage.Instance.m_content.activeSelf);
        Assert.Equal("Walker", CharacterSelectionPage.Instance.m_nameText[0].text);
        Assert.True(Action.m_useContent.activeSelf);
        // The left arrow is hidden on the first character.
        Assert.False(GameHost.Find("CharacterArrowLeft").activeSelf);

        NextCharacter();
        Assert.Equal("Hopper", CharacterSelectionPage.Instance.m_nameText[0].text);
        Assert.True(Action.m_buySCContent.activeSelf);
        Assert.False(Action.m_useContent.activeSelf);
        Assert.Equal(Constants.CharacterSCPrice.ToString(), Action.m_SCPriceText.text);
        Assert.True(GameHost.Find("CharacterArrowLeft").activeSelf);

        // One coin short: the store opens instead.
        ResourceManager.DeductSC(Constants.StartSCAmount - Constants.CharacterSCPrice + 1);
        GameHost.Click("CharacterActionButton", "OnPress");
        Assert.True(GameHost.Find("StoreView").activeInHierarchy);
        Assert.False(SaveData.IsCharacterUnlocked(hopper));
        GameHost.Click("InAppPurchasePage", "Close");

        // One more coin reaches the price exactly, so the same press now buys.
        ResourceManager.AddSC(1);
        GameHost.Click("CharacterActionButton", "OnPress");
        Assert.True(SaveData.IsCharacterUnlocked(hopper));
        Assert.Equal(Constants.StartSCAmount - Constants.CharacterSCPrice, ResourceManager.CurrentSCAmount);
        Assert.True(Action.m_useContent.activeSelf);

        // Pressing the use content closes the page, saves index 1 and puts the character's clone
        // under CharacterNode.
        GameHost.Click("CharacterActionButton", "OnPress");
        Assert.False(CharacterSelectionPage.Instance.m_content.activeSelf);
        Assert.Equal(1, SaveData.GetCurrentCharacterIndex());
        Assert.Same(hopper.Character, CharacterLibrary.CurrentCharacter);
        Assert.Equal("Hopper(Clone)", GameHost.Find("CharacterNode").transform.GetChild(0).name);

        // On the next launch the button works straight after opening, on the character in use.
        GameHost.Start();
        // No tap is needed after the relaunch: the action already shows use within 0.1 s.
        GameHost.Click("CharacterSelectionPage", "Open");
        GameHost.Wait(0.1f);
        Assert.True(Action.m_useContent.activeSelf);
        GameHost.Click("CharacterActionButton", "OnPress");
        Assert.False(CharacterSelectionPage.Instance.m_content.activeSelf);
        Assert.Equal(1, SaveData.GetCurrentCharacterIndex());
    }

    [Fact]
    public void TheAdCharacterUnlocksOnlyAfterAFinishedAdAndTheStoreOneShowsItsPrice()
    {
        TestGame.Start();
        CharacterLibraryItem skipper = CharacterLibrary.Instance.Characters[2];
        OpenPage();
        NextCharacter();
        NextCharacter();
        Assert.True(Action.m_buyAdContent.activeSelf);

        // A failed ad leaves the character locked and the buy-with-ad content showing.
        TestGame.WithFailedAd(() => GameHost.Click("CharacterActionButton", "OnPress"));
        Assert.False(SaveData.IsCharacterUnlocked(skipper));
        Assert.True(Action.m_buyAdContent.activeSelf);

        // Without the failure wrapper the ad finishes and the character unlocks.
        GameHost.Click("CharacterActionButton", "OnPress");
        Assert.True(SaveData.IsCharacterUnlocked(skipper));
        Assert.True(Action.m_useContent.activeSelf);

        NextCharacter();
        // The fourth character is bought in the store; its price text is shown and the right arrow
        // is hidden.
        Assert.True(Action.m_buyIAPContent.activeSelf);
        Assert.Equal("$1.99", Action.m_IAPPriceText.text);
        Assert.False(GameHost.Find("CharacterArrowRight").activeSelf);
    }
}
