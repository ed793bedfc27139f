using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The prize wheel: the free spin, the prize under the pointer, the countdown, the
/// background time and the bonus spin through an ad.
/// </summary>
public class MenuSpinnerTests
{
    static Spinner Wheel
    {
        get { return SpinnerPage.Instance.m_spinner; }
    }

    /// <summary>Runs frames until the wheel reaches the state (a spin comes to rest within seconds).</summary>
    static void WaitFor(Spinner.State state)
    {
        for (int i = 0; i < 600 && Wheel._State != state; i++) GameHost.Frames(1);
        Assert.Equal(state, Wheel._State);
    }

    /// <summary>Opens the page on a first launch and spins the prize ring; returns the prize it stopped on.</summary>
    static int SpinThePrizeRing()
    {
        GameHost.Click("SpinnerOpenButton", "OpenSpinnerPage");
        Assert.Equal(Spinner.State.WaitingForPrizeSpin, Wheel._State);
        GameHost.Swipe(300, 0);
        Assert.Equal(Spinner.State.Spinning, Wheel._State);
        WaitFor(Spinner.State.AfterSpin);
        return Wheel.m_prizes[Wheel.m_topRing.GetPrizeIndex() - 1].CoinPrize;
    }

    [Fact]
    public void AFreeSpinPaysThePrizeUnderThePointerThenTheCountdownRuns()
    {
        TestGame.Start();
        UnityEngine.Random.InitState(3);
        GameObject notification = GameHost.Find("SpinnerNotification");
        Assert.True(notification.activeSelf);

        int prize = SpinThePrizeRing();
        Assert.Equal(prize.ToString(), SpinnerPage.Instance.m_buttonCollect.m_prize.text);
        Assert.False(notification.activeSelf);
        GameHost.Click("SpinnerCollectButton", "Collect");
        Assert.Equal(200 + prize, ResourceManager.CurrentSCAmount);
        GameHost.Wait(0.6f);
        Assert.False(SpinnerPage.Instance.m_content.activeSelf);

        // No free spin now: the timer shows and a swipe does nothing.
        GameHost.Click("SpinnerOpenButton", "OpenSpinnerPage");
        Assert.True(GameHost.Find("SpinnerTimerView").activeSelf);
        GameHost.Swipe(300, 0);
        GameHost.Wait(0.5f);
        Assert.Equal(Spinner.State.Initial, Wheel._State);
        Assert.False(SpinnerPage.Instance.m_buttonCollect.gameObject.activeSelf);

        // Five hours in the background, counted from the suspend stamp, bring the free spin back.
        GameHost.SetPaused(true);
        PlayerPrefs.SetString("SuspendTimeStamp", DateTime.UtcNow.AddHours(-5).ToString());
        GameHost.SetPaused(false);
        GameHost.Frames(1);
        Assert.True(SpinnerTimer.FreeSpinActive);
        Assert.Equal(Spinner.State.WaitingForPrizeSpin, Wheel._State);
        Assert.True(notification.activeSelf);
    }

    [Fact]
    public void TheBonusSpinNeedsAFinishedAdAndMultipliesThePrize()
    {
        TestGame.Start();
        UnityEngine.Random.InitState(5);
        int prize = SpinThePrizeRing();
        SpinnerPage page = SpinnerPage.Instance;

        TestGame.WithFailedAd(() => GameHost.Click("SpinnerPage", "ActivateSpinThroughVideo"));
        Assert.True(page.m_adFailedPopup.activeSelf);
        GameHost.Click("SpinnerPage", "CloseAdResult");
        Assert.False(page.m_adFailedPopup.activeSelf);
        Assert.Equal(Spinner.State.AfterSpin, Wheel._State);
        Assert.Equal(prize.ToString(), page.m_buttonCollect.m_prize.text);

        GameHost.Click("SpinnerPage", "ActivateSpinThroughVideo");
        Assert.Equal(Spinner.State.WaitingForMultiplierSpin, Wheel._State);
        GameHost.Swipe(300, 0);
        Assert.Equal(Spinner.State.WaitingForMultiplierSpin, Wheel._State);
        GameHost.Swipe(-300, 0);
        Assert.Equal(Spinner.State.Spinning, Wheel._State);
        WaitFor(Spinner.State.AfterBonusSpin);

        int total = prize * Wheel.m_multipliers[Wheel.m_bottomRing.GetPrizeIndex() - 1];
        Assert.Equal(total.ToString(), page.m_buttonCollect.m_prize.text);
        GameHost.Click("SpinnerCollectButton", "Collect");
        Assert.Equal(200 + total, ResourceManager.CurrentSCAmount);
        Assert.False(SpinnerTimer.FreeSpinActive);
    }
}
