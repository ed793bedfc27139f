/*
 * Checks sharing, achievement reports and image downloads through the game's own components, and
 * how cross-promotion behaves when its server cannot be reached. The share test ends a level,
 * reads the screenshot file it writes, and checks through the log that Share passes that file on.
 * The download test loads a served image into an Image, then requests a missing one. The last test
 * resets the static promo state by reflection, points the host variable at an address with nothing
 * listening, and restores the variable in finally.
 */
using System;
using System.IO;
using System.Reflection;
using ALVORIA.CrossPromotion;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Sharing the level's screenshot, achievements, and the promo load when its server can't be
/// reached.
/// </summary>
public class PromoShareTests
{
    [Fact]
    public void ALevelEndSavesAScreenshotThatShareHandsOn()
    {
        TestGame.Start();
        LevelPlay.Start("Ep001Level001");
        GameHost.Touch("Player", "Goal");
        GameHost.Wait(0.2f);

        string file = Application.persistentDataPath + "/Screenshot.png";
        byte[] png = File.ReadAllBytes(file);
        // 0x89 is the first byte of the PNG signature, so the file holds a PNG, and the game-over
        // page shows it as a sprite.
        Assert.Equal(0x89, png[0]);
        Assert.NotNull(IngameUIManager.Instance.GameOverPage.m_screenshotImage.sprite);

        // Share is checked through the log: the body text, and the screenshot path with a true
        // exists flag.
        GameHost.Click("ShareToServices", "Share");
        Assert.True(TestGame.Logged("NativeShare: body"));
        Assert.True(TestGame.Logged("file " + file + " (exists: True"));
    }

    [Fact]
    public void AnAchievementIsReportedAsCompleted()
    {
        TestGame.Start();
        ReportAchievement report = GameHost.Find("MainMenu").AddComponent<ReportAchievement>();
        // Clears earlier reports so the lookup below sees only this component's report.
        Social.ReportedProgress.Clear();

        report.ReportProgress();

        // A completed achievement is reported as 100 percent under its platform-specific id.
        Assert.Equal(100.0, Social.ReportedProgress[AchievementID.GetPlatformSpecificID(report.m_id)]);
    }

    [Fact]
    public void AServedImageLoadsIntoAnImageAndAMissingOneLeavesItsSpriteHidden()
    {
        TestGame.Start();
        Image image = GameHost.Find("MainMenu").AddComponent<Image>();
        MainMenu.Instance.StartCoroutine(GetWWWTexture.Do("https://crosspromo.example/crosspromotion/images/promo_game_a.png", image));
        // The Image turns enabled once the texture arrives, and the loaded sprite measures 128 by
        // 64.
        LevelPlay.WaitForDownload(() => image.enabled);
        Sprite loaded = image.sprite;
        Assert.Equal(128f, loaded.rect.width);
        Assert.Equal(64f, loaded.rect.height);

        MainMenu.Instance.StartCoroutine(GetWWWTexture.Do("https://crosspromo.example/crosspromotion/images/missing.png", image));
        // A 404 for the missing image disables the Image but keeps the previous sprite.
        LevelPlay.WaitForDownload(() => TestGame.Logged("404"));
        Assert.False(image.enabled);
        Assert.Same(loaded, image.sprite);
    }

    [Fact]
    public void WithoutThePromoServerTheViewsStayOfflineAndTheLoadGivesUp()
    {
        string host = Environment.GetEnvironmentVariable("CROSSPROMO_HOST");
        // A fresh process, as far as the promo data goes, with nothing listening at its address.
        typeof(CrossPromotion).GetField("m_dataLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // Clears the interstitial flag an earlier load may have set, so the menu check below
        // depends only on this run.
        CrossPromotion.InterstitialEnabled = false;
        Environment.SetEnvironmentVariable("CROSSPROMO_HOST", "127.0.0.2:9");
        try
        {
            TestGame.Start();
            // The 11-second wait gives the load time to give up: the promo stays uninitialized and
            // the ad interval keeps 5.
            GameHost.Wait(11f);
            Assert.False(CrossPromotion.IsInitialized);
            Assert.Equal(5, CrossPromotion.AdInterval);
            // With no data the next menu visit opens no interstitial.
            SceneController.LoadMainMenu();
            GameHost.Wait(1.5f);
            Assert.False(GameHost.Find("CrossPromotionInterstitialContent").activeSelf);

            GameHost.Click("CrossPromotionPage", "Open");
            Assert.True(GameHost.Find("CrossPromoOffline").activeInHierarchy);
            Assert.False(GameHost.Find("CrossPromoOnline").activeSelf);
        }
        finally
        {
            // Restores the host so later tests reach the promo server again.
            Environment.SetEnvironmentVariable("CROSSPROMO_HOST", host);
        }
    }
}
