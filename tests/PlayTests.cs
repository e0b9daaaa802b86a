/*
 * Plays the climb itself: Play.InPlay wipes prefs, marks the manual as seen and starts a new game,
 * then swipes, touches, raw touch input and timed waits move the player. Tests check the player's
 * position, the score and the objects LevelGenerator places as the climb goes on. Several tests
 * call Play.Harmless first, which turns off platform and ball colliders so the run can't end while
 * the test moves or waits. Where timing matters, tests step single frames with PlayerLoop.Frame;
 * some set counters on LevelGenerator and GameController or call private generation code through
 * reflection.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayTests
{
    private static GameController Game { get { return Play.Game; } }

    [Fact]
    public void NewGameShowsTheManualTheFirstTimeAndThenGoesStraightToPlay()
    {
        Play.Fresh();
        // On a fresh launch NewGame shows the manual; the camera already follows, but the player's
        // collider stays off until the manual is answered.
        Play.Do("wait 0.1", "NewGame");

        Assert.True(Game.manualWindow.activeSelf);
        Assert.True(Game.yesForStartStudy.isActiveAndEnabled);
        Assert.False(Game.menuWindow.activeSelf);
        Assert.True(Game.Camera.GetComponent<CameraController>().enabled);
        Assert.False(Game.player.GetComponent<CircleCollider2D>().enabled);

        // NoStudy closes the manual and turns the collider on.
        Play.Do("NoStudy");
        Assert.False(Game.manualWindow.activeSelf);
        Assert.True(Game.player.GetComponent<CircleCollider2D>().enabled);
        Assert.True(Play.Text("ScoreText").isActiveAndEnabled);

        // The second NewGame is expected to skip the manual and go straight into play.
        Play.Do("MainMenu", "wait 0.1", "NewGame");
        Assert.False(Game.manualWindow.activeSelf);
        Assert.False(Game.menuWindow.activeSelf);
        Assert.True(Game.player.GetComponent<CircleCollider2D>().enabled);
    }

    [Fact]
    public void SwipesMoveOneLaneOrStepAndQuickStepsScoreDouble()
    {
        Play.InPlay();
        Play.Harmless();

        // Each up moves one 2.56 step from -8.96, so two ups reach -3.84; the 0.15 allowance
        // covers a step still finishing. Left moves one lane to about -1.65.
        string screens = Play.Do("up", "up", "left");

        Vector3 place = Game.player.transform.position;
        Assert.InRange(place.y, -8.96f + 2 * 2.56f - 0.15f, -8.96f + 2 * 2.56f);
        Assert.InRange(place.x, -1.7f, -1.6f);
        Assert.Equal(2, Game.jumpCount);
        Assert.Contains("[ScoreText] Score: / 100", screens);
        Assert.Contains("[ScoreText] Score: / 200", screens);

        // Steps 3 and 4 bring the score to 400, when the text shows the x2 multiplier; step 5 then
        // adds 200, giving 600.
        Play.Do("up", "up");
        Assert.Equal("Score:\n x2 400", Play.Text("ScoreText").text);
        Play.Do("up");
        Assert.Equal(600, GameController.playerScore);
    }

    [Fact]
    public void AMoveAskedDuringAnotherIsDoneAfterIt()
    {
        Play.InPlay();
        Play.Harmless();

        // Feeds a swipe up (y 500 to 700) and, while that move is still running, a swipe right (x
        // 500 to 700); after the wait both are done, one step up and one lane right.
        Input.Feed(new Touch { position = new Vector2(500, 500), phase = TouchPhase.Began });
        PlayerLoop.Frame();
        Input.Feed(new Touch { position = new Vector2(500, 700), phase = TouchPhase.Ended });
        PlayerLoop.Frame();
        Input.Feed(new Touch { position = new Vector2(500, 500), phase = TouchPhase.Began });
        PlayerLoop.Frame();
        Input.Feed(new Touch { position = new Vector2(700, 500), phase = TouchPhase.Ended });
        PlayerLoop.Frame();
        Play.Do("wait 1.5");

        Assert.InRange(Game.player.transform.position.y, -8.96f + 2.56f - 0.15f, -8.96f + 2.56f);
        Assert.InRange(Game.player.transform.position.x, 1.6f, 1.7f);
    }

    [Fact]
    public void IdlingPastTheWaitingTimeLowersTheScoreButNotBelowZero()
    {
        Play.InPlay();
        Play.Harmless();
        // One step scores 100, and 2.5 seconds of idling costs nothing yet.
        Play.Do("up", "wait 2.5");
        Assert.Equal(100, GameController.playerScore);

        Play.Do("wait 1");
        // One more second takes 1 to 3 points.
        Assert.InRange(GameController.playerScore, 97, 99);

        Play.Do("wait 40");
        // Forty more seconds of idling stop at 0, not below.
        Assert.Equal(0, GameController.playerScore);
    }

    [Fact]
    public void TheLevelKeepsGeneratingAsThePlayerClimbs()
    {
        Play.InPlay();
        LevelGenerator level = LevelGenerator.Instance;
        // At the start every platform is active with the world 1 flag PL1, torches and balls are
        // active, and the clouds are hidden.
        Assert.All(level.platforms, p => Assert.True(p.activeSelf && p.GetComponent<Animator>().GetBool("PL1")));
        Assert.All(level.torchs.Concat(level.greenballs), o => Assert.True(o.activeSelf));
        Assert.All(Game.clouds, c => Assert.False(c.activeSelf));
        Play.Harmless();

        bool verticalOverPlayer = false;
        // Climbs 26 steps and notes whether a vertical ball ever appeared in the middle lane (x ==
        // 0) above the player.
        for (int i = 0; i < 26; i++)
        {
            Play.Do("up");
            verticalOverPlayer |= level.verticalGreenballs.Any(b => b.activeSelf && b.transform.position.x == 0
                && b.transform.position.y > Game.player.transform.position.y);
        }

        Assert.True(verticalOverPlayer);
        Assert.True(level.platforms.Min(p => p.transform.position.y) > -10);
        // IEEERemainder gives the distance to the nearest multiple of 2.56, so this finds a coin
        // above 0 that lies on the same row as some green ball, within 0.01.
        Assert.Contains(level.coins, c => c.transform.position.y > 0 && level.greenballs.Any(b => Math.Abs(Math.IEEERemainder(c.transform.position.y - b.transform.position.y, 2.56)) < 0.01));
        Assert.True(GameObject.Find("BG0").transform.position.y > 30);
        GameObject between = Game.LevelBGB[GameController.takeBetween];
        Assert.True(between.activeSelf);
        // 48.64 is 19 rows of 2.56.
        Assert.Equal(48.64f, between.transform.position.y, 2);
        Assert.True(between.GetComponent<Animator>().GetBool("L1BGB"));
        Assert.Contains(level.platforms, p => !p.activeSelf);

        // 13.1 seconds of play is expected to lower timeMaxForVerticalBalls to 9.
        Play.Do("wait 13.1");
        Assert.Equal(9, level.timeMaxForVerticalBalls);

        Play.Do("up", "up", "up", "up", "up");
        Assert.True(LevelGenerator.needSecondBall);
        bool twoAtOnce = false;
        // Gives up to 800 frames for two vertical balls to be active at once.
        for (int i = 0; i < 800 && !twoAtOnce; i++)
        {
            PlayerLoop.Frame();
            twoAtOnce = level.verticalGreenballs.Count(b => b.activeSelf) == 2;
        }
        Assert.True(twoAtOnce);
    }

    [Fact]
    public void VerticalBallsTakeTheFirstFreeSlotsAndKeepDroppingWhenNoneIsFree()
    {
        Play.InPlay();
        Play.Harmless();
        GameObject[] balls = LevelGenerator.Instance.verticalGreenballs;
        // Turning off the movers keeps each dropped ball where it was placed, so slot use and
        // height can be read.
        foreach (GameObject ball in balls) ball.GetComponent<GreenBallVerticalMover>().enabled = false;
        Game.jumpCount = 11;
        float playerY = Game.player.transform.position.y;

        // The first drop takes slot 0; with slot 2 marked taken, the next drop takes slot 1, the
        // first free one.
        Assert.True(Drop(() => balls[0].activeSelf));
        balls[2].SetActive(true);
        Assert.True(Drop(() => balls[1].activeSelf));

        // The first ball takes the last slot, so the second one wraps round to slot 0.
        LevelGenerator.needSecondBall = true;
        Assert.True(Drop(() => balls[3].activeSelf));
        Assert.Equal(playerY + 8, balls[0].transform.position.y);
        Assert.Equal(playerY + 9, balls[1].transform.position.y);

        // A drop with every slot taken still schedules the next one.
        Play.Do("wait 10.1");
        balls[2].SetActive(false);
        Assert.True(Drop(() => balls[2].activeSelf));
    }

    /// <summary>Runs frames until the timer's next drop has placed a ball, at most 11 seconds.</summary>
    private static bool Drop(Func<bool> placed)
    {
        // 550 frames for 11 seconds means 0.02 seconds a frame; the loop stops as soon as placed()
        // is true, and the last call gives the answer even when the cap is reached.
        for (int i = 0; i < 550 && !placed(); i++) PlayerLoop.Frame();
        return placed();
    }

    [Fact]
    public void ASecondPointBallOnTheBetweenLayerRowsIsHiddenInAnyCulture()
    {
        Play.InPlay();
        LevelGenerator level = LevelGenerator.Instance;
        // 51.2 is 20 rows of 2.56 and is on a between layer row.
        level.globalGenerationPoints[1].transform.position = new Vector2(0, 51.2f);
        CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
        // Runs the generation under ru-RU, whose decimal separator is a comma, then restores en-US
        // at once so later tests format numbers as before.
        typeof(LevelGenerator).GetMethod("LevelBallsGeneration", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(level, new object[] { 0, -1.28f, 1 });
        CultureInfo.CurrentCulture = new CultureInfo("en-US");

        Assert.False(level.greenballs[1].activeSelf);
    }

    [Fact]
    public void BackgroundsStartInTheActiveWorldWhenNoWorldIsSaved()
    {
        Play.Fresh();
        // Fresh wipes the prefs, so myWorld 0 stands for no saved world; the backgrounds are
        // expected to start with the world 1 flag L1BG1.
        PlayerPrefs.SetInt("myWorld", 0);
        Play.Do("wait 0.1");

        Assert.True(GameObject.Find("BG0").GetComponent<Animator>().GetBool("L1BG1"));
    }

    [Fact]
    public void TheBallsOfEachBetweenLayerFollowTheirPaths()
    {
        Play.InPlay();
        Play.Harmless();
        foreach (GameObject between in Game.LevelBGB)
        {
            between.SetActive(true);
            between.transform.position = new Vector2(0, 48.64f);
        }
        Game.moveCoordinateBGB1();
        var low = new System.Collections.Generic.Dictionary<string, Vector2>();
        var high = new System.Collections.Generic.Dictionary<string, Vector2>();
        for (int i = 0; i < 400; i++)
        {
            PlayerLoop.Frame();
            foreach (string tag in new[] { "B1_BallOne", "B2_BallOne", "B3_BallOne", "B4_BallOne" })
            {
                Vector2 p = GameObject.FindGameObjectWithTag(tag).transform.position;
                low[tag] = i == 0 ? p : new Vector2(Math.Min(low[tag].x, p.x), Math.Min(low[tag].y, p.y));
                high[tag] = i == 0 ? p : new Vector2(Math.Max(high[tag].x, p.x), Math.Max(high[tag].y, p.y));
            }
        }

        // The B1 ball covers x from -2 to 2 and y 48.64 ± 1.28; B2 swings 4.5 either way in x, B3
        // moves about 1.28 either way in y, and B4 swings close to 1.95 either way in x.
        Assert.Equal(new Vector2(-2, 47.36f), low["B1_BallOne"]);
        Assert.Equal(new Vector2(2, 49.92f), high["B1_BallOne"]);
        Assert.Equal(-4.5f, low["B2_BallOne"].x, 1);
        Assert.Equal(4.5f, high["B2_BallOne"].x, 1);
        Assert.InRange(low["B3_BallOne"].y, 47.3f, 47.36f);
        Assert.InRange(high["B3_BallOne"].y, 49.92f, 49.98f);
        Assert.InRange(low["B4_BallOne"].x, -1.98f, -1.92f);
        Assert.InRange(high["B4_BallOne"].x, 1.92f, 1.98f);
    }

    [Fact]
    public void WorldFiveShowsItsClouds()
    {
        Play.Fresh();
        // World 5 saved before start-up shows every cloud.
        PlayerPrefs.SetInt("playerWorld", 5);
        Play.Do("wait 0.1");

        Assert.All(Game.clouds, c => Assert.True(c.activeSelf));
    }
}
