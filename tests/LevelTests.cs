/*
 * Plays levels through the start dialog, pause, finish, crash and reset paths and checks the
 * control script's state, the drawn texts, the saved PlayerPrefs and which scene a button loads.
 * Most tests start level 1 already playing; some stop at the dialog, reset the engine for a second
 * level, or call control and car methods without a frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Theory]
    [InlineData("race", "Complete the obstacle course as quick as you can")]
    [InlineData("soccer", "Push the ball through the obstacle course to finish")]
    [InlineData("free", "Have fun")]
    public void LevelStartsFrozenWithItsDialogUntilPlay(string levelType, string text)
    {
        // Without play the game holds at a time scale of 0 with the level's text drawn; play sets
        // 0.8 and starts the car sound.
        StartLevel(1, levelType, play: false);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains(text, Engine.Drawn);
        Assert.Equal((2, 1), (Level.control.rpCount, DirectTapPluginAndroid.Icon.Dismissals));
        Engine.Press("play");
        Engine.Frame();
        Assert.Equal((0.8f, true), (Time.timeScale, Car.audio.isPlaying));
        // After 190 frames the text is gone, and the dismissal count has gone from 1 to 2.
        Engine.Frame(190);
        Assert.DoesNotContain(text, Engine.Drawn);
        Assert.Equal(2, DirectTapPluginAndroid.Icon.Dismissals);
    }

    [Fact]
    public void StartDialogCloseGoesToTheMenu()
    {
        StartLevel(play: false);
        Engine.Press("close");
        Engine.Frame();
        Assert.Equal(("menu", "levelload"), (DATA.levelToLoad, Application.loadedLevelName));
    }

    [Fact]
    public void TimerRunsFasterThanRealTimeAndShowsOnTheHud()
    {
        StartLevel();
        Engine.Frame(50);
        // Fifty frames of 0.0192 give 0.96, which the HUD rounds to tenths as 0:01.0; a free level
        // draws no text with a colon, so no timer.
        Assert.Equal(0.96f, Level.control.gameTime, 3);
        Assert.Contains("0:01.0", Engine.Drawn);
        Engine.Reset();
        StartLevel(2, "free");
        Engine.Frame(50);
        Assert.DoesNotContain(Engine.Drawn, text => text.Contains(':'));
    }

    /// <summary>
    /// After the frame, 9.3692 rounds to 0:09.4, 71.2192 splits into 1 minute and 11.2, and 4.9808
    /// becomes exactly 5.0.
    /// </summary>
    [Theory]
    [InlineData(9.35f, "0:09.4")]
    [InlineData(71.2f, "1:11.2")]
    [InlineData(4.9808f, "0:05.0")]
    public void TimerFormatsMinutesAndTenths(float gameTime, string shown)
    {
        StartLevel();
        Level.control.gameTime = gameTime; // one more frame adds 0.0192
        Engine.Frame();
        Assert.Contains(shown, Engine.Drawn);
    }

    [Fact]
    public void EscapeAndAppPausePauseUntilPlay()
    {
        StartLevel();
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        float frozen = Level.control.gameTime;
        Engine.Frame(5);
        Assert.Equal((true, 0f, frozen, false), (MainControl.PAUSE, Time.timeScale, Level.control.gameTime, Car.audio.isPlaying));
        Assert.Contains("Game paused", Engine.Drawn);
        Engine.Press("play");
        Engine.Frame();
        Assert.Equal((false, 0.8f, true), (MainControl.PAUSE, Time.timeScale, Car.audio.isPlaying));
        // The app-pause message pauses the game just as Escape did.
        Level.control.gameObject.SendMessage("OnApplicationPause");
        Engine.Frame();
        Assert.Equal((true, 0f), (MainControl.PAUSE, Time.timeScale));
        Assert.Contains("Game paused", Engine.Drawn);
        Engine.Press("close");
        Engine.Frame();
        Assert.Equal(("menu", "levelload"), (DATA.levelToLoad, Application.loadedLevelName));
    }

    [Fact]
    public void FinishingKeepsRecordsAndOffersReplayNextAndClose()
    {
        PlayerPrefs.SetInt("ach1", 4);
        StartLevel();
        Input.SetAxis("Gas", 1);
        Engine.Frame(10);
        Enter(Level.finish.transform, Car.gameObject);
        Engine.Frame();
        float time = Level.control.gameTime;
        Assert.True(MainControl.END);
        Assert.Equal((0f, true), (Car.wrl.motorTorque, Car.brakesOn));
        // Finishing level 1 stores 1 as the last level, the time under both keys, and raises ach1
        // from 4 to 7.
        Assert.Equal((1, time, time, 7), (PlayerPrefs.GetInt("lastLvl"), PlayerPrefs.GetFloat("lvlTime1"), PlayerPrefs.GetFloat("timeL1"), PlayerPrefs.GetInt("ach1")));
        Assert.Equal(new[] { "New stage record", "[replay]", "[next]", "[close]" }, Engine.Drawn.Skip(2));
        // With the end buttons disabled, pressing next loads nothing and the level name stays
        // empty.
        Level.control.disableEndBtns();
        Engine.Press("next");
        Engine.Frame();
        Assert.Equal("", Application.loadedLevelName);
        Level.control.enableEndBtns();
        Engine.Press("next");
        Engine.Frame();
        Assert.Equal(("level2", "levelload"), (DATA.levelToLoad, Application.loadedLevelName));
    }

    /// <summary>
    /// With no earlier level or a slower earlier 8, the 5 is saved and called a record; an earlier
    /// 4 is kept with the plain message, and lastLvl is 1 afterwards in each row.
    /// </summary>
    [Theory]
    [InlineData(0, 0f, 0f, 1, 5f, 5f, "New stage record")]
    [InlineData(1, 8f, 8f, 1, 5f, 5f, "New stage record")]
    [InlineData(1, 4f, 4f, 1, 4f, 4f, "Stage complete, good job")]
    public void FinishRecordsKeepTheBestTime(int lastLvl, float lvlTime, float timeL, int newLastLvl, float newLvlTime, float newTimeL, string message)
    {
        PlayerPrefs.SetInt("lastLvl", lastLvl);
        PlayerPrefs.SetFloat("lvlTime1", lvlTime);
        PlayerPrefs.SetFloat("timeL1", timeL);
        StartLevel();
        Level.control.gameTime = 5;
        Level.control.Finished();
        Assert.Equal((newLastLvl, newLvlTime, newTimeL, message),
            (PlayerPrefs.GetInt("lastLvl"), PlayerPrefs.GetFloat("lvlTime1"), PlayerPrefs.GetFloat("timeL1"), Level.control.endMsg));
    }

    [Fact]
    public void FinishingAtLevel15OffersNoNext()
    {
        StartLevel(15);
        Enter(Level.finish.transform, Car.gameObject);
        Engine.Frame();
        // At level 15 the end buttons leave out next.
        Assert.Equal(new[] { "New stage record", "[replay]", "[close]" }, Engine.Drawn.Skip(2));
    }

    [Fact]
    public void FinishSometimesAsksEachAdNetworkForAnInterstitial()
    {
        StartLevel();
        AppLovin.InitializeSdk();
        AppLovin.PreloadInterstitial();
        // With a fixed seed, 60 finishes ask for 6 to 30 interstitials in all, AppLovin's
        // preloaded one only once and each other network at least once.
        Random.seed = 7;
        for (int i = 0; i < 60; i++) Level.control.Finished();
        int asked = Leadbolt.InterstitialsShown + AppLovin.InterstitialsShown + DirectTapPluginAndroid.FullScreen.Shown;
        Assert.InRange(asked, 6, 30);
        Assert.Equal(1, AppLovin.InterstitialsShown);
        Assert.True(Leadbolt.InterstitialsShown > 0 && DirectTapPluginAndroid.FullScreen.Shown > 0);
    }

    [Fact]
    public void BallThroughFinishBallEndsTheLevel()
    {
        StartLevel();
        var finishBall = new GameObject("FinishBall").AddComponent<FinishBall>();
        finishBall.carScript = Car;
        finishBall.controlScript = Level.control;
        Enter(finishBall, Car.gameObject);
        // Only an object tagged ball ends the level through the finish ball.
        Assert.False(MainControl.END);
        Enter(finishBall, Thing("ball"));
        Assert.Equal((true, 1), (MainControl.END, PlayerPrefs.GetInt("lastLvl")));
    }

    [Theory]
    [InlineData("OnCollisionEnter", "FAIL", "race", "level1")]
    [InlineData("OnTriggerEnter", "FAILF", "free", "freeroam1")]
    public void CrashingFailsTheLevel(string message, string tag, string levelType, string replay)
    {
        StartLevel(1, levelType);
        GameObject obstacle = Thing(tag);
        // A race level fails on a collision with FAIL and a free level on a FAILF trigger; replay
        // reloads the same kind of level.
        Car.gameObject.SendMessage(message, message == "OnTriggerEnter" ? obstacle.GetComponent<Collider>() : new Collision { gameObject = obstacle });
        float height = Level.cam.height;
        Engine.Frame(10);
        Assert.True(MainControl.FAIL && Car.isCrashed && Car.audioScript.isCrashed);
        // The crash hides the car's enabled mesh renderers, removes shadow and taillights, spawns
        // an explosion clone and raises the camera.
        Assert.DoesNotContain(Car.GetComponentsInChildren<MeshRenderer>(), r => r.enabled);
        Assert.False(GameObject.Find("cshadow") || GameObject.Find("taillights"));
        Assert.True(GameObject.Find("explosion(Clone)"));
        Assert.True(Level.cam.height > height);
        Assert.Equal(new[] { "You have crashed", "[replay]", "[close]" }, Engine.Drawn.SkipWhile(text => text != "You have crashed"));
        Engine.Press("replay");
        Engine.Frame();
        Assert.Equal((replay, "levelload"), (DATA.levelToLoad, Application.loadedLevelName));
    }

    [Fact]
    public void GumblerCrashesCostTimeAndFinishOpensGumbler()
    {
        StartLevel();
        // With flagGumb set, hitting the fail object only spawns an explosion; a FAILF trigger
        // adds 10 s and starts a crash that clears after 64 frames at the first reset point.
        DATA.flagGumb = true;
        Level.control.gameTime = 10;
        Car.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Level.fail });
        Assert.False(MainControl.FAIL || Car.isCrashed);
        Assert.True(GameObject.Find("explosion(Clone)"));
        Car.transform.position = new Vector3(3, 0.5f, 3);
        Enter(Car, Thing("FAILF"));
        Assert.Equal((20f, true, true), (Level.control.gameTime, Car.isCrashed, Level.cam.tempRise));
        Engine.Frame(64);
        Assert.Equal((false, false, false), (MainControl.FAIL, Car.isCrashed, Level.cam.tempRise));
        Assert.Equal(Level.resetPoints[0].transform.position, Car.transform.position);
        Enter(Level.finish.transform, Car.gameObject);
        Engine.Frame();
        // This finish opens Gumbler instead of saving the level, so lastLvl stays 0.
        Assert.Contains("Opening Gumbler...", Engine.Drawn);
        Assert.Equal(0, PlayerPrefs.GetInt("lastLvl"));
        // Starts over from a clean engine to check that closing the start dialog with flagGumb set
        // sets GGIVEUP.
        Engine.Reset();
        StartLevel();
        DATA.flagGumb = true;
        Engine.Press("close");
        Engine.Frame(2);
        Assert.True(MainControl.GGIVEUP);
        Assert.Contains("Opening Gumbler...", Engine.Drawn);
    }

    [Fact]
    public void CarGoesBackToTheFurthestResetPointReached()
    {
        StartLevel();
        Enter(Car, Level.resetPoints[1].gameObject);
        // Reaching point 0 after point 1 leaves the count at 1, so the furthest point is kept.
        Enter(Car, Level.resetPoints[0].gameObject);
        Assert.Equal(1, Car.resetCnt);
        Vector3 reached = Level.resetPoints[1].transform.position;
        Car.transform.position = new Vector3(5, 0.5f, 5);
        // The reset button, the held reset input and a FAILR trigger each put the car back at that
        // point.
        Engine.Press("reset");
        Engine.Frame();
        Assert.Equal(reached, Car.transform.position);
        Car.transform.position = new Vector3(5, 0.5f, 5);
        Input.SetButton("reset", true);
        Engine.Frame();
        Assert.Equal(reached, Car.transform.position);
        Input.SetButton("reset", false);
        Car.transform.position = new Vector3(5, 0.5f, 5);
        Enter(Car, Thing("FAILR"));
        Assert.Equal(reached, Car.transform.position);
    }

    [Fact]
    public void CalcScoreCountsResetPointsAndTime()
    {
        StartLevel();
        // With three reset points and 36 s, a reset count of 0 scores 0 and 2 scores 1900; at 400
        // s the same count scores 1000.
        Level.control.rpCount = 3;
        Level.control.gameTime = 36;
        Assert.Equal(0, Car.calcScore());
        Car.resetCnt = 2;
        Assert.Equal(1900, Car.calcScore());
        Level.control.gameTime = 400;
        Assert.Equal(1000, Car.calcScore());
    }
}
