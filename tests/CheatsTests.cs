/*
 * Tests the hidden cheat box: taps on a trigger open it, typed phrases unlock or lock the codes,
 * and each code toggles objects, ad settings or currency and prints a reply. Each test builds a
 * fresh scene and runs one frame before acting.
 */
using UnityEngine;
using Xunit;
using static CheatsScene;

public class CheatsTests
{
    /// <summary>
    /// Opens the box with the five taps that the first tests show to be the required count.
    /// </summary>
    static Scene Open()
    {
        var s = Build();
        Host.Frame();
        TapTrigger(s, 5);
        return s;
    }

    [Fact]
    public void FiveQuickTapsOpenTheBoxAndHideTheTrigger()
    {
        var s = Build();
        Host.Frame();
        TapTrigger(s, 5, 1.9f);
        Assert.True(s.canvas.activeSelf);
        Assert.False(s.trigger.activeSelf);
    }

    [Theory]
    [InlineData(4)]
    [InlineData(6)]
    public void OtherTapCountsDoNotOpen(int taps)
    {
        var s = Build();
        Host.Frame();
        TapTrigger(s, taps);
        Assert.False(s.canvas.activeSelf);
        Assert.True(s.trigger.activeSelf);
    }

    [Fact]
    public void APauseOfTwoSecondsStartsTheCountAgain()
    {
        var s = Build();
        Host.Frame();
        TapTrigger(s, 3);
        // Three taps and then two, in separate calls, do not open the box even though they add up
        // to five, so the count restarted between the calls; five in one call then open it.
        TapTrigger(s, 2);
        Assert.False(s.canvas.activeSelf);
        TapTrigger(s, 5);
        Assert.True(s.canvas.activeSelf);
    }

    [Fact]
    public void UnlockPhraseGatesTheCodesAndLockPhraseClosesThem()
    {
        var s = Open();
        // Before the unlock phrase, a code is taken from the input but does nothing, and diamonds
        // stay at 0.
        Submit(s, "iamrich");
        Assert.Equal("", s.input.text);
        Assert.Equal(0d, s.game.currentDia);
        Submit(s, "selnetixcheat");
        Assert.True(CheatMaster.isCheatsEnabled);
        Assert.Equal("Cheats Enabled!", s.output.text);
        Submit(s, "noselnetixcheat");
        Assert.False(CheatMaster.isCheatsEnabled);
        Submit(s, "fps");
        Assert.False(s.fps.activeSelf);
    }

    [Fact]
    public void CodesActAndPrintWithCheatsOn()
    {
        var s = Open();
        Submit(s, "selnetixcheat");
        void Code(string code, string output)
        {
            Submit(s, code);
            Assert.Equal(output, s.output.text);
            Assert.Equal("", s.input.text);
        }
        Code("fps", "FPS Enabled");
        Code("reporter", "Reporter Enabled");
        Assert.True(s.fps.activeSelf && s.reporter.activeSelf);
        Code("nofps", "FPS Disabled");
        Code("noreporter", "Reporter Disabled");
        Assert.False(s.fps.activeSelf || s.reporter.activeSelf);
        Code("mediation", "Mediation Test Started");
        Assert.Equal(1, Heyzap.HeyzapAds.mediationTestSuiteRequests);
        Code("adsoff", "ADS disabled");
        Assert.False(AdManager.isAdsEnabled);
        Assert.Equal(1, PlayerPrefs.GetInt("adsdisabled"));
        Code("adson", "ADS enabled");
        Assert.True(AdManager.isAdsEnabled);
        Assert.Equal(0, PlayerPrefs.GetInt("adsdisabled"));
        Code("iamrich", "Money Given!");
        Code("iamrich", "Money Given!");
        // Two money codes give 2000 diamonds and 20000 gold, so each adds 1000 and 10000, and the
        // removal code sets both back to 0.
        Assert.Equal((2000d, 20000d), (s.game.currentDia, s.game.currentGold));
        Code("iampoor", "Money Removed!");
        Assert.Equal((0d, 0d), (s.game.currentDia, s.game.currentGold));
        Code("nonsense", "...");
    }

    [Fact]
    public void ASecondCheatMasterDestroysItsOwnObject()
    {
        var s = Build();
        Host.Frame();
        var second = Object.Instantiate(s.master.gameObject);
        Host.Frame();
        // The copy fails the bool conversion because that conversion counts a destroyed object as
        // false.
        Assert.False(second);
        Assert.True(s.master);
        TapTrigger(s, 5);
        Assert.True(s.canvas.activeSelf);
    }

    [Fact]
    public void AdsFlagIsTakenFromPlayerPrefsAtStart()
    {
        Build();
        // The preference is set after Build but before the first frame, so the flag is read on
        // that frame and not during Build.
        PlayerPrefs.SetInt("adsdisabled", 1);
        Host.Frame();
        Assert.False(AdManager.isAdsEnabled);
        Build();
        Host.Frame();
        Assert.True(AdManager.isAdsEnabled);
    }

    [Fact]
    public void SettingsButtonShowsThePanel()
    {
        var s = Build();
        Host.Frame();
        Host.Tap(s.settingsButton);
        Assert.True(s.settingsPanel.activeSelf);
    }
}
