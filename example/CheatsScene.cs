// The cheat console and settings button scene: the host builds it, taps the hidden trigger,
// types codes into the cheat box, taps its submit button and the settings button, and prints.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class CheatsScene
{
    /// <summary>
    /// This holds the references that Play and Print read after every step, so no lookups are
    /// needed once the scene is built.
    /// </summary>
    public class Scene
    {
        public GameController game;
        public CheatMaster master;
        public GameObject canvas, fps, reporter, trigger, submit, settingsPanel, settingsButton;
        public InputField input;
        public Text output;
    }

    public static Scene Build()
    {
        Host.Reset();
        CheatMaster.isCheatsEnabled = false; // statics hold their start values when the game starts
        var s = new Scene();
        // The root starts inactive and is switched on only after every field is wired at the end
        // of Build.
        var root = Host.Make("Scene", null, false);
        s.game = Host.Make("GameController", root, true, typeof(GameController)).GetComponent<GameController>();
        Host.Make("AdManager", root, true, typeof(AdManager));
        var settings = Host.Make("SettingsManager", root, true, typeof(SettingsManager)).GetComponent<SettingsManager>();
        // The chained assignment stores one panel both in SettingsManager and in the Scene, so
        // Print reads the same object the manager toggles.
        s.settingsPanel = settings.settingsPanel = Host.Make("SettingsPanel", settings.gameObject, false, typeof(RectTransform));
        s.settingsButton = Host.Make("BtnSettings", root, true, typeof(RectTransform), typeof(Button), typeof(BtnOpenSettings));
        // The handler is reached through the Button's onClick event, so tapping the button with
        // Host.Tap goes through the same path a click would.
        s.settingsButton.GetComponent<Button>().onClick.AddListener(s.settingsButton.GetComponent<BtnOpenSettings>().ClickSettings);

        var m = s.master = Host.Make("CheatMaster", root, true, typeof(RectTransform), typeof(CheatMaster)).GetComponent<CheatMaster>();
        // The cheat canvas starts inactive, and Print reports its own active flag as "box".
        m.canvas = s.canvas = Host.Make("CheatCanvas", m.gameObject, false, typeof(RectTransform));
        m.inputbox = s.input = Host.Make("InputField", s.canvas, true, typeof(RectTransform), typeof(InputField)).GetComponent<InputField>();
        m.outputtext = s.output = Host.Make("Output", s.canvas, true, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        s.submit = Host.Make("Submit", s.canvas, true, typeof(RectTransform), typeof(Button));
        // The Submit button calls ParseInput. That is why Submit writes the code into the input
        // field before tapping.
        s.submit.GetComponent<Button>().onClick.AddListener(m.ParseInput);
        // FPS and Reporter both start inactive. Print reports them as "fps" and "rep".
        m.fps = s.fps = Host.Make("FPS", m.gameObject, false);
        m.reporter = s.reporter = Host.Make("Reporter", m.gameObject, false);
        s.trigger = Host.Make("CheatTrigger", m.gameObject, true, typeof(RectTransform), typeof(Button), typeof(CheatTriggerDetector));
        s.trigger.GetComponent<Button>().onClick.AddListener(s.trigger.GetComponent<CheatTriggerDetector>().Tap);
        root.SetActive(true);
        return s;
    }

    /// <summary>The user taps the trigger n times, gap seconds apart, then waits out the 2 s window.</summary>
    public static void TapTrigger(Scene s, int n, float gap = 0.5f)
    {
        // The first tap has no gap before it, so n taps span (n-1)*gap seconds. For example, 4
        // taps at 0.5 s span 1.5 s. The 2.1 s wait afterwards then lets the next burst start in a
        // fresh window.
        for (int i = 0; i < n; i++)
        {
            if (i > 0) Host.Run(gap);
            Host.Tap(s.trigger);
        }
        Host.Run(2.1f);
    }

    /// <summary>The user types a code into the cheat box and taps submit.</summary>
    public static void Submit(Scene s, string code)
    {
        s.input.text = code;
        Host.Tap(s.submit);
        // A frame runs after the tap so that whatever ParseInput changed has settled before Print
        // reads it.
        Host.Frame();
    }

    /// <summary>
    /// The {step,-22} format left-aligns the step name in 22 characters, which keeps the printed
    /// columns lined up.
    /// </summary>
    static void Print(Scene s, string step) =>
        Console.WriteLine($"{step,-22}| out \"{s.output.text}\" field \"{s.input.text}\" | box {On(s.canvas)} trigger {On(s.trigger)}"
            + $" | cheats {On(CheatMaster.isCheatsEnabled)} fps {On(s.fps)} rep {On(s.reporter)}"
            + $" | ads {On(AdManager.isAdsEnabled)} adsdisabled {PlayerPrefs.GetInt("adsdisabled", 0)} mediation {Heyzap.HeyzapAds.mediationTestSuiteRequests}"
            + $" | dia {s.game.currentDia} gold {s.game.currentGold} | settings {On(s.settingsPanel)}");

    /// <summary>
    /// activeSelf is the object's own flag, so a child reads 1 even while its parent is inactive.
    /// </summary>
    static int On(GameObject go) => On(go.activeSelf);
    static int On(bool b) => b ? 1 : 0;

    public static void Play()
    {
        var s = Build();
        // One frame runs before the first Print, so "start" shows the state after the first
        // update.
        Host.Frame();
        Print(s, "start");
        // Bursts of 4, 6 and 5 taps are each followed by the 2.1 s wait, so each burst is counted
        // apart from the others.
        TapTrigger(s, 4);
        Print(s, "4 taps");
        TapTrigger(s, 6);
        Print(s, "6 taps");
        TapTrigger(s, 5);
        Print(s, "5 taps");
        // The list turns each setting on and later off, and repeats adsoff and iamrich. The last
        // iamrich comes after noselnetixcheat, so the log shows what each repeat does in its
        // current state.
        foreach (var code in new[] { "iamrich", "selnetixcheat", "fps", "reporter", "nofps", "noreporter", "mediation",
            "adsoff", "adson", "adsoff", "iamrich", "iamrich", "iampoor", "noselnetixcheat", "iamrich" })
        {
            Submit(s, code);
            Print(s, "submit " + code);
        }
        // The settings button is tapped last, after all codes, and a frame runs before its panel
        // is printed.
        Host.Tap(s.settingsButton);
        Host.Frame();
        Print(s, "tap settings");
    }
}
