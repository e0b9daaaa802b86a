/*
 * Checks how a run ends and what it leaves behind: coin pickups, death on a ball or a platform,
 * the game-over screen and ad timer, the rating window, tutorial study mode, and animation events.
 * Tests start through Play.InPlay or Play.Fresh and use Play.Touch, which moves an object onto the
 * player and runs 0.1 seconds so the collision happens. Results are read from PlayerPrefs
 * counters, GameController statics and the screen log. The ad timer is driven by six EndTime prefs
 * that a test writes from the current clock.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunEndTests
{
    private static GameController Game { get { return Play.Game; } }

    [Fact]
    public void ACoinIsCountedHiddenAndShownOnce()
    {
        Play.InPlay();
        // A touched coin adds 1 to Coins, is hidden and moved to the origin, and starts the
        // EasyCoin1 effect; achievement 07 fires only for the first coin.
        GameObject coin = LevelGenerator.Instance.coins[0];

        string screens = Play.Touch(coin);

        Assert.Equal(1, PlayerPrefs.GetInt("Coins"));
        Assert.False(coin.activeSelf);
        Assert.Equal(Vector3.zero, coin.transform.position);
        Assert.True(Game.EasyCoin1.activeSelf);
        Assert.True(Game.EasyCoin1.GetComponent<Animator>().GetBool("easycoinanimation"));
        Assert.Contains("sound: Coin", screens);
        Assert.Contains("achievement ACHIEVEMENT_ID_07", screens);
        Assert.False(GameController.gameOver);

        screens = Play.Touch(LevelGenerator.Instance.coins[1]);
        Assert.Equal(2, PlayerPrefs.GetInt("Coins"));
        Assert.DoesNotContain("ACHIEVEMENT_ID_07", screens);
    }

    [Fact]
    public void TouchingABallEndsTheRunWithTheGameOverScreenAndTheAdTimer()
    {
        Play.InPlay();
        // An end time 1 hour and 1 second ahead shows as 00:59:xx or 01:00:xx, depending on how
        // much time passes before the screen prints.
        DateTime end = DateTime.Now.AddHours(1).AddSeconds(1);
        PlayerPrefs.SetInt("EndTimeYear", end.Year);
        PlayerPrefs.SetInt("EndTimeMonth", end.Month);
        PlayerPrefs.SetInt("EndTimeDay", end.Day);
        PlayerPrefs.SetInt("EndTimeHour", end.Hour);
        PlayerPrefs.SetInt("EndTimeMinute", end.Minute);
        PlayerPrefs.SetInt("EndTimeSecond", end.Second);
        // A death at 5000 points is expected to unlock achievements 03 and 04 but not 05, and to
        // post the score to the leaderboard.
        GameController.playerScore = 5000;

        string screens = Play.Touch(LevelGenerator.Instance.greenballs[0]);

        Assert.True(GameController.gameOver);
        Assert.Contains("sound: PlayerDie", screens);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalDies"));
        Assert.Contains("achievement ACHIEVEMENT_ID_01", screens);
        Assert.Contains("achievement YOUR_ACHIEVEMENT_03_ID", screens);
        Assert.Contains("achievement YOUR_ACHIEVEMENT_04_ID", screens);
        Assert.DoesNotContain("YOUR_ACHIEVEMENT_05_ID", screens);
        Assert.Contains("score 5000 to YOUR_LEADERBOARD_ID", screens);
        Assert.Contains("[GameOverText] Game over", screens);
        Assert.Contains("[RestartText] Restart", screens);
        Assert.Contains("[MainMenuText] Main menu", screens);
        Assert.True(Game.player.GetComponent<Animator>().GetBool("Die"));
        Assert.False(Game.player.GetComponent<CircleCollider2D>().enabled);
        // The free coins button stays disabled while the ad timer runs.
        Assert.False(Host.Find<Button>("FreeCoinsButton").interactable);
        Assert.Matches(@"\[AdTimerText\] (00:59|01:00):\d\d", screens);

        // Year 2000 puts the end time in the past, so after the next death the button is enabled
        // and no timer text is shown.
        PlayerPrefs.SetInt("EndTimeYear", 2000);
        Play.Do("restartLevel", "wait 0.1");
        // Colliders are on here, so touching a platform also ends the run.
        Play.Touch(LevelGenerator.Instance.platforms[0]);
        Assert.True(GameController.gameOver);
        Assert.True(Host.Find<Button>("FreeCoinsButton").interactable);
        Assert.Null(Play.Text("AdTimerText"));
    }

    [Fact]
    public void AfterGameOverRestartGoesToPlayAndTheFirstRestartPastTheRateTimeAsksForARating()
    {
        Play.InPlay();
        Play.Touch(LevelGenerator.Instance.greenballs[0]);
        Play.Do("restartLevel", "wait 0.1");
        Assert.False(Game.menuWindow.activeSelf);
        Assert.False(GameController.gameOver);
        Assert.False(Game.rateWindow.activeSelf);

        // 121 seconds of play passes the 120-second rate time, so the next restart opens the rate
        // window instead of restarting.
        Play.Do("wait 121");
        Play.Touch(LevelGenerator.Instance.greenballs[0]);
        Play.Do("restartLevel");
        Assert.True(Game.rateWindow.activeSelf);
        Assert.Null(Play.Text("RestartText"));

        // Rate opens the store page and returns to the main menu.
        string screens = Play.Do("Rate", "wait 0.1");
        Assert.Contains("open URL: https://play.google.com/store/apps/details?id=com.example.game", screens);
        Assert.True(Game.menuWindow.activeSelf);

        // Rate set back to 0 makes the window come up again on the next restart.
        PlayerPrefs.SetInt("Rate", 0);
        Play.Do("NewGame");
        Play.Touch(LevelGenerator.Instance.greenballs[0]);
        Play.Do("restartLevel");
        Assert.True(Game.rateWindow.activeSelf);
        // RateTimeReset keeps Rate at 0, lowers TotalPlaying below 120 and closes the window.
        Play.Do("RateTimeReset", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("Rate"));
        Assert.True(PlayerPrefs.GetFloat("TotalPlaying") < 120);
        Assert.False(Game.rateWindow.activeSelf);

        // CloseRateWindow goes on into play rather than back to the menu.
        Play.Do("CloseRateWindow", "wait 0.1");
        Assert.False(Game.menuWindow.activeSelf);
        Play.Do("MainMenu", "wait 0.1");
        Assert.True(Game.menuWindow.activeSelf);
    }

    [Fact]
    public void StudyModeRunsTheTutorialUntilFinishAndStudyExitLeavesIt()
    {
        Play.Fresh();
        // YesStudy starts study mode: the StudyObjects clone is spawned and every platform is
        // moved down to -40.
        Play.Do("wait 0.1", "NewGame", "YesStudy", "wait 0.1");

        Assert.True(GameController.isStudy);
        GameObject study = GameObject.Find("StudyObjects(Clone)");
        Assert.NotNull(study);
        Assert.All(LevelGenerator.Instance.platforms, p => Assert.Equal(-40, p.transform.position.y));
        Transform ball = GameObject.Find("StudyBall").transform;
        float low = float.MaxValue, high = float.MinValue;
        // 600 frames at 0.02 seconds is 12 seconds, during which the study ball moves between
        // about 1.2 and 11.5.
        for (int i = 0; i < 600; i++)
        {
            PlayerLoop.Frame();
            low = Math.Min(low, ball.position.y);
            high = Math.Max(high, ball.position.y);
        }
        Assert.InRange(low, 1.15f, 1.25f);
        Assert.InRange(high, 11.45f, 11.52f);

        // Hiding the ball keeps it from ending the run, and touching StudyPlatform0 puts the
        // player back at the start without a game over.
        ball.gameObject.SetActive(false);
        Play.Do("up");
        Play.Touch(GameObject.Find("StudyPlatform0"));
        Assert.Equal(new Vector3(0, -8.96f, 0), Game.player.transform.position);
        Assert.False(GameController.gameOver);

        // Finish ends the run with the final study logo.
        Play.Touch(GameObject.Find("Finish"));
        Assert.True(GameController.gameOver);
        Assert.True(Game.finalStudyLogo.activeSelf);

        // StudyExit leaves study mode, saves NeedStudy as 0 and removes the study objects.
        Play.Do("StudyExit", "wait 0.1");
        Assert.False(GameController.isStudy);
        Assert.Equal(0, PlayerPrefs.GetInt("NeedStudy"));
        Assert.Null(GameObject.Find("StudyObjects(Clone)"));
    }

    [Fact]
    public void AnimationEventsHideTheirObject()
    {
        Play.InPlay();
        Play.Touch(LevelGenerator.Instance.coins[0]);

        // "send" lines call animation event methods: Disable hides EasyCoin1 and PlayerOff hides
        // the player.
        Play.Do("send EasyCoin1 Disable", "send Player PlayerOff");

        Assert.False(Game.EasyCoin1.activeSelf);
        Assert.False(Game.player.activeSelf);
    }
}
