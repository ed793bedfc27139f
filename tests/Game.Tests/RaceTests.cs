using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>
/// The race and its score page: countdown, steering, AI cars, score objects, revive,
/// laps, ranks, the final score, the saved bests and the leaderboard.
/// </summary>
public class RaceTests
{
    const string Board = "LEADERBOARD_ID_KITCHEN_SCORE";

    /// <summary>Loads Racing001 as the episode's Play does, taps and runs until the car drives.</summary>
    static void StartRace()
    {
        LevelPlay.Load("Racing001");
        GameHost.Tap();
        LevelPlay.WaitFor(() => PlayerCar.Instance.Driving, 4f);
    }

    /// <summary>The goal line, then midpoint and goal for each lap: Laps + 1 goal touches finish.</summary>
    static void DriveAllLaps()
    {
        GameHost.Touch("PlayerCar", "RaceGoal");
        for (int i = 0; i < RacingLevelData.Instance.Laps; i++)
        {
            GameHost.Touch("PlayerCar", "RaceMidpoint");
            GameHost.Touch("PlayerCar", "RaceGoal");
        }
    }

    static RacingPrewarm Prewarm
    {
        get { return TestGame.Get<RacingPrewarm>("RacingPrewarm"); }
    }

    static GameOverRacingPage ScorePage
    {
        get { return TestGame.Get<GameOverRacingPage>("GameOverRacingPage"); }
    }

    [Fact]
    public void ARaceCountsDownSteersScoresRevivesAndFinishesAfterItsLaps()
    {
        TestGame.Start();
        LevelPlay.Load("Racing001");
        Assert.Equal(GameMode.Racing, GameManager.GameMode);
        Assert.Equal(3, GameManager.Instance.Cars.Count);
        Assert.Equal("-", Prewarm.m_bestScoreText.text);

        // The countdown fades the tutorial and arrows away; the car waits for it.
        GameHost.Tap();
        Assert.Equal("3", Prewarm.m_countdown.text);
        Assert.True(GameHost.Find("SteerRight").activeInHierarchy);
        GameHost.Wait(0.6f);
        Assert.False(GameHost.Find("RacingTutorialFadeImage").activeSelf);
        Assert.False(GameHost.Find("RacingArrowsFadeImage").activeSelf);
        Assert.False(PlayerCar.Instance.Driving);
        LevelPlay.WaitFor(() => PlayerCar.Instance.Driving, 3f);
        Assert.Equal(GameState.Ingame, GameManager.Instance.GameState);

        // Holding right turns the car clockwise; letting go keeps the new heading.
        GameHost.Wait(0.5f);
        Transform car = PlayerCar.Instance.transform;
        Assert.Equal(0f, car.eulerAngles.y, 1);
        GameHost.Click("SteerRight", "OnPointerDown");
        GameHost.Wait(0.5f);
        GameHost.Click("SteerRight", "OnPointerUp");
        float heading = car.eulerAngles.y;
        Assert.InRange(heading, 30f, 90f);
        GameHost.Wait(0.5f);
        Assert.Equal(heading, car.eulerAngles.y, 1);
        Assert.True(car.position.x > 3f);

        // The AI cars have left the grid for their first waypoint.
        Assert.True(GameHost.Find("AICar1").transform.position.z > 0f);
        Assert.True(GameHost.Find("AICar2").transform.position.z > 0f);

        // Score objects add their points once; the barrel goes and leaves its explosion playing.
        GameHost.Touch("PlayerCar", "ScoreBarrel");
        GameHost.Touch("PlayerCar", "ScoreBarrel");
        GameHost.Touch("PlayerCar", "ScoreCrate");
        Assert.Equal(350, GameManager.Instance.Points);
        Assert.False(GameHost.Find("ScoreBarrel").activeSelf);
        Assert.True(GameHost.Find("Explosion(Clone)").activeInHierarchy);
        GameHost.Wait(1.5f);
        Assert.Null(Engine.Find("Explosion(Clone)"));

        // The death zone puts the car back at the last checkpoint, still, and it drives again 2 s on.
        GameHost.Touch("PlayerCar", "Checkpoint1");
        GameHost.Touch("PlayerCar", "RaceDeathZone");
        Assert.Equal(new Vector3(0f, 0f, 2f), car.position);
        Assert.Equal(0f, car.eulerAngles.y, 1);
        Assert.False(PlayerCar.Instance.Driving);
        GameHost.Wait(2.1f);
        Assert.True(PlayerCar.Instance.Driving);

        DriveAllLaps();
        Assert.Equal(GameState.LevelEnd, GameManager.Instance.GameState);
        Assert.False(PlayerCar.Instance.Driving);
        Assert.True(GameHost.Find("GameOverRacing").activeInHierarchy);
        GameHost.Wait(7f);
        Assert.Equal(TimeFormat.GetTimeAsString(GameManager.Instance.PlayTimer, true, true, true), ScorePage.m_timeText.text);
        Assert.Equal("1", ScorePage.m_rankText.text);
        Assert.Equal("13350", ScorePage.m_totalPointsText.text);
        Assert.True(ScorePage.m_buttons.activeSelf);
    }

    [Fact]
    public void TheBestScoreIsKeptAndPostedAndASlowerRaceShowsIt()
    {
        TestGame.Start();
        StartRace();
        GameHost.Touch("PlayerCar", "ScoreBarrel");
        DriveAllLaps();
        GameHost.Wait(7f);
        Assert.Equal("NEW HIGHSCORE!", ScorePage.m_highscoreText.text);
        Assert.True(ScorePage.m_highscoreText.gameObject.activeSelf);
        SaveData.LevelSaveData best = SaveData.GetLevelSaveData(GameManager.CurrentLevel);
        Assert.Equal(13250, best.BestScore);
        float bestTime = best.BestTime;
        Assert.Equal(13250, Social.ReportedScores[Board]);
        Assert.True(TestGame.Logged("Reported leaderboard: " + Board));
        GameHost.Click("SocialButton_Leaderboard", "onClick");
        Assert.True(TestGame.Logged("PlayGames: leaderboard UI shown for " + Board));

        // The restarted race shows the bests before it starts; 70 s on, time points start to go.
        GameHost.Click("IngameUIManager", "Restart");
        StartRace();
        Assert.Equal("13250", Prewarm.m_bestScoreText.text);
        GameHost.Wait(70f);
        DriveAllLaps();
        GameHost.Wait(7f);
        Assert.Equal("BEST 13250", ScorePage.m_highscoreText.text);
        Assert.Equal(12950, Social.ReportedScores[Board]);
        best = SaveData.GetLevelSaveData(GameManager.CurrentLevel);
        Assert.Equal(13250, best.BestScore);
        Assert.Equal(bestTime, best.BestTime);
    }

    [Fact]
    public void TheTotalRoundsTimePointsScoresPlacesAndKeepsBestsApart()
    {
        TestGame.Start();
        LevelPlay.Load("Racing001");
        GameOverRacingPage page = ScorePage;

        // 75.8 s: 15 whole seconds past 60 cost 75, rounded down to tens: 9920; 4th place: none.
        page.SetFinalStats(75.8f, 3, 7);
        Assert.Equal("4", page.m_rankText.text);
        Assert.Equal("NEW HIGHSCORE!", page.m_highscoreText.text);
        Assert.Equal(9927, SaveData.GetLevelSaveData(GameManager.CurrentLevel).BestScore);

        // A tie is a new highscore again; 2nd and 3rd place give 2000 and 1000.
        page.SetFinalStats(75.8f, 0, 7 - 3000);
        Assert.Equal("NEW HIGHSCORE!", page.m_highscoreText.text);
        page.SetFinalStats(75.8f, 1, 7 - 2000);
        Assert.Equal("NEW HIGHSCORE!", page.m_highscoreText.text);
        page.SetFinalStats(75.8f, 2, 7 - 1000);
        Assert.Equal("NEW HIGHSCORE!", page.m_highscoreText.text);

        // Time points stay within 0..MaxPoints; score and time bests come from different runs.
        page.SetFinalStats(10f, 0, 0);
        Assert.Equal(13000, Social.ReportedScores[Board]);
        page.SetFinalStats(5000f, 2, 0);
        Assert.Equal(1000, Social.ReportedScores[Board]);
        Assert.Equal("BEST 13000", page.m_highscoreText.text);
        page.SetFinalStats(8f, 2, 0);
        SaveData.LevelSaveData best = SaveData.GetLevelSaveData(GameManager.CurrentLevel);
        Assert.Equal(13000, best.BestScore);
        Assert.Equal(8f, best.BestTime);
    }

    [Fact]
    public void LapsNeedTheMidpointAndRanksFollowEachCarsProgress()
    {
        TestGame.Start();
        StartRace();
        GameHost.Wait(0.5f);

        // Crossing the line counts once; again without the midpoint adds nothing.
        GameHost.Touch("PlayerCar", "RaceGoal");
        GameHost.Touch("PlayerCar", "RaceGoal");
        Assert.Equal(1, GameManager.Instance.Lap);
        Assert.Equal(0, PlayerCar.Instance.Rank);
        Assert.Equal("1st", GameHost.Find("RaceRank").GetComponent<UnityEngine.UI.Text>().text);

        // An AI car a lap ahead takes the lead: the player drops to 2nd.
        GameHost.Touch("AICar1", "RaceGoal");
        GameHost.Touch("AICar1", "RaceMidpoint");
        GameHost.Touch("AICar1", "RaceGoal");
        GameHost.Frames(1);
        Assert.Equal(1, PlayerCar.Instance.Rank);
        Assert.Equal("2nd", GameHost.Find("RaceRank").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(1, GameManager.Instance.Lap);

        // Still a lap behind at the line: the page gets 2nd place.
        for (int i = 0; i < RacingLevelData.Instance.Laps; i++)
        {
            GameHost.Touch("AICar1", "RaceMidpoint");
            GameHost.Touch("AICar1", "RaceGoal");
            GameHost.Touch("PlayerCar", "RaceMidpoint");
            GameHost.Touch("PlayerCar", "RaceGoal");
        }
        Assert.Equal(GameState.LevelEnd, GameManager.Instance.GameState);
        Assert.Equal("2", ScorePage.m_rankText.text);
    }
}
