/*
 * Drives the tutorial director and its state machine through TutorialScene. States show screens
 * with time paused, and a tap resumes time, passes the press to the game and moves on.
 * RunUntilShown advances frames until a screen appears and returns its name, or null if none shows
 * within the given frames. The tests also cover the wait that holds a screen back while others are
 * open, and the flag each finished state stores in PlayerPrefs.
 */
using System.Collections;
using IdleZombieTutorial;
using UnityEngine;
using Xunit;
using F = IdleZombieTutorial.TutorialDirector.CHECK_FOR_SCREEN_TYPE;

public class TutorialTests
{
    /// <summary>
    /// The root is activated only after Compose, so anything set in between is seen when the state
    /// starts.
    /// </summary>
    static TutorialScene.Rig Start(System.Type state)
    {
        var r = TutorialScene.Compose(TutorialScene.Screens, state);
        r.root.SetActive(true);
        return r;
    }

    [Fact]
    public void IntroBoss_PressOnSecondScreenResumesAndForwardsPressAndReleaseOnceThenFinishes()
    {
        var r = TutorialScene.Build();
        Assert.Equal("IntroBossScreen", TutorialScene.RunUntilShown(r));
        TutorialScene.Tap(r, "IntroBossScreen");
        Assert.Equal("IntroBossScreen2", TutorialScene.RunUntilShown(r));
        TutorialScene.Tap(r, "IntroBossScreen2");
        // Tapping the last screen resumes time and passes exactly one press and one release to the
        // clicker.
        Assert.Equal((1f, 1, 1), (Time.timeScale, r.clicker.downs, r.clicker.ups));
        Host.Frames(3);
        Assert.True(r.director.introBossDone);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_IntroBossScreenDone"));
        // Finishing the boss intro hands over to StateIntroDeath.
        Assert.IsType<StateIntroDeath>(r.machine.enabledState);
    }

    [Fact]
    public void IntroDeath_EachClickResumesAndTheClickAfterTheLastScreenFinishes()
    {
        var r = Start(typeof(StateIntroDeath));
        TutorialScene.Tap(r, TutorialScene.RunUntilShown(r));
        Assert.Equal(1f, Time.timeScale);
        // The first tap resumes time but does not finish the state; only the click on the last
        // screen does.
        Assert.False(r.director.introDeathDone);
        Assert.Equal("IntroDeathScreen2", TutorialScene.RunUntilShown(r));
        Assert.Equal(0f, Time.timeScale);
        TutorialScene.Tap(r, "IntroDeathScreen2");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(r.director.introDeathDone);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_IntroDeathScreenDone"));
        Assert.Null(r.machine.enabledState);
    }

    [Fact]
    public void TeachBossButton_ShowsTheAdHintWithAdsOnAndFinishesAfterTheClick()
    {
        var r = Start(typeof(StateTeachBossButton));
        Assert.Equal("TeachBossButtonAD", TutorialScene.RunUntilShown(r));
        TutorialScene.Tap(r, "TeachBossButtonAD");
        Assert.Equal(1f, Time.timeScale);
        Host.Frames(3);
        Assert.True(r.director.introBossButtonDone);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_IntroBossButtonDone"));
        Assert.Null(r.machine.enabledState);
    }

    [Fact]
    public void TeachBossButton_ShowsThePlainHintWithAdsOff()
    {
        var r = TutorialScene.Compose(TutorialScene.Screens, typeof(StateTeachBossButton));
        // Set before the root is activated, so the state reads it when it starts.
        PlayerPrefs.SetInt("adsdisabled", 1);
        r.root.SetActive(true);
        Assert.Equal("TeachBossButton", TutorialScene.RunUntilShown(r));
    }

    [Fact]
    public void TeachBossButton_ClickLeavesTheGamePausedWhileAnotherScreenIsShowing()
    {
        var r = Start(typeof(StateTeachBossButton));
        TutorialScene.RunUntilShown(r);
        r.system.Show("IntroBossScreen");
        // While another screen is still showing, time stays at 0 until that screen is tapped too.
        TutorialScene.Tap(r, "TeachBossButtonAD");
        Assert.Equal(0f, Time.timeScale);
        TutorialScene.Tap(r, "IntroBossScreen");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Wait_HoldsWhileAScreenOrAFlaggedPopupIsOpenAndLetsGoWhenTheyClose()
    {
        var r = TutorialScene.Build();
        var d = r.director;
        int done = 0;
        IEnumerator Wait(F flags) { yield return d.WaitUntilNothingIsOnScreen(flags); done++; }
        var popup = r.panels.outfitPanel.gameObject;
        popup.SetActive(true);
        // An open outfit popup holds the first screen back for all 30 frames; once the popup
        // closes, the screen shows within 3.
        Assert.Null(TutorialScene.RunUntilShown(r, 30));
        popup.SetActive(false);
        Assert.Equal("IntroBossScreen", TutorialScene.RunUntilShown(r, 3));
        popup.SetActive(true);
        // There are three waiters: ALL waits on both, the one without TUTORIAL_SCREEN waits only
        // on the popup, and the one without SUBPANEL_POPUP waits only on the screen.
        d.StartCoroutine(Wait(F.ALL));
        d.StartCoroutine(Wait(d.RemoveFlag(F.ALL, F.TUTORIAL_SCREEN)));
        d.StartCoroutine(Wait(d.RemoveFlag(F.ALL, F.SUBPANEL_POPUP)));
        Host.Frames(3);
        Assert.Equal(0, done);
        // Closing the screen frees one waiter, and closing the popup then frees the other two.
        TutorialScene.Tap(r, "IntroBossScreen");
        Host.Frames(2);
        Assert.Equal(1, done);
        popup.SetActive(false);
        Host.Frames(2);
        Assert.Equal(3, done);
    }

    [Fact]
    public void Screens_ShowPausesClickHidesBeforeItIsReportedAndAStateEnteredTwiceAnswersOnce()
    {
        var r = TutorialScene.Build();
        Host.Frame();
        var boss = r.machine.enabledState;
        boss.enabled = false;
        // Toggling the state enters it twice, yet the tap below is passed on only once.
        boss.enabled = true;
        bool showingAtClick = true;
        r.system.OnScreenClick += name => showingAtClick = r.system.IsShowingDisplay(name);
        TutorialScene.Tap(r, TutorialScene.RunUntilShown(r));
        // The screen is already hidden by the time OnScreenClick fires.
        Assert.False(showingAtClick);
        Assert.Equal("IntroBossScreen2", TutorialScene.RunUntilShown(r));
        Assert.Equal(0f, Time.timeScale);
        TutorialScene.Tap(r, "IntroBossScreen2");
        Assert.Equal((1, 1), (r.clicker.downs, r.clicker.ups));
    }
}
