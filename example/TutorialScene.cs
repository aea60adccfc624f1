// Tutorial scene: the tutorial system with its screens, a director whose state machine runs
// IntroBoss -> IntroDeath -> TeachBossButton on FINISHED, a panel manager with a clicker panel and
// its popups, AdManager and GameController. The user taps each tutorial screen as it shows.
using System;
using BehaviourMachine;
using IdleZombieTutorial;
using UnityEngine;
using UnityEngine.EventSystems;

public static class TutorialScene
{
    public static readonly string[] Screens = { "IntroBossScreen", "IntroBossScreen2", "IntroDeathScreen", "IntroDeathScreen2", "TeachBossButton", "TeachBossButtonAD" };

    /// <summary>The scene's clicker panel; it counts the presses and releases it receives.</summary>
    public class Clicker : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public int downs, ups;
        public void OnPointerDown(PointerEventData e) => downs++;
        public void OnPointerUp(PointerEventData e) => ups++;
    }

    public class Rig
    {
        public GameObject root;
        public TutorialSystem system;
        public TutorialDirector director;
        public StateMachine machine;
        public PanelManager panels;
        public Clicker clicker;
    }

    public static Rig Build()
    {
        var r = Compose(Screens, typeof(IntroBossState), typeof(StateIntroDeath), typeof(StateTeachBossButton));
        r.root.SetActive(true);
        return r;
    }

    /// <summary>Resets and builds, under an inactive root, the tutorial system with these screens, the panel
    /// manager, AdManager, GameController and the director with these states, each going to the next on
    /// FINISHED (the last to none). The caller adds what else its states need, then activates the root.</summary>
    public static Rig Compose(string[] screens, params Type[] states)
    {
        Host.Reset();
        var r = new Rig { root = Host.Make("Canvas", null, false) };
        Host.Make("Game", r.root, true, typeof(GameController), typeof(AdManager));
        r.system = Host.Make("TutorialSystem", r.root, true, typeof(TutorialSystem)).GetComponent<TutorialSystem>();
        foreach (var name in screens)
        {
            var s = Host.Make(name, r.system.gameObject, false, typeof(TutorialScreen)).GetComponent<TutorialScreen>();
            s.display = Host.Make("display", s.gameObject);
            s.clickableRegion = Host.Make("clickableRegion", s.gameObject);
            s.blockRegion = Host.Make("blockRegion", s.gameObject);
        }
        r.panels = Host.Make("PanelManager", r.root, true, typeof(PanelManager)).GetComponent<PanelManager>();
        r.clicker = Host.Make("ClickerPanel", r.panels.gameObject, true, typeof(Clicker)).GetComponent<Clicker>();
        r.panels.clickerPanels.Add(r.clicker.gameObject);
        r.panels.outfitPanel = Host.Make("OutfitPanel", r.panels.gameObject, false, typeof(OutfitPanel)).GetComponent<OutfitPanel>();
        r.panels.equipPanel = Host.Make("EquipPanel", r.panels.outfitPanel.gameObject, false, typeof(EquipPanel)).GetComponent<EquipPanel>();
        r.panels.itemCombiner = Host.Make("ItemCombiner", r.panels.gameObject, false, typeof(ItemCombiner)).GetComponent<ItemCombiner>();
        var go = Host.Make("TutorialDirector", r.root, true, typeof(StateMachine), typeof(TutorialDirector));
        r.machine = go.GetComponent<StateMachine>();
        r.director = go.GetComponent<TutorialDirector>();
        r.director.tutorialSystem = r.system;
        r.director.panelManager = r.panels;
        StateBehaviour previous = null;
        foreach (var t in states)
        {
            var state = (StateBehaviour)go.AddComponent(t);
            state.enabled = false;
            if (previous) r.machine.transitions.Add(new StateTransition { from = previous, eventName = GlobalBlackboard.FINISHED, to = state });
            else r.machine.startState = state;
            previous = state;
        }
        r.machine.transitions.Add(new StateTransition { from = previous, eventName = GlobalBlackboard.FINISHED });
        return r;
    }

    /// <summary>Runs frames until a tutorial screen shows; its name, or null if none shows within the frames.</summary>
    public static string RunUntilShown(Rig r, int frames = 300)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
            var shown = r.system.GetComponentInChildren<TutorialScreen>()?.name;
            if (shown != null) return shown;
        }
        return null;
    }

    public static void Tap(Rig r, string screen) => Host.Tap(r.system.transform.Find(screen).GetComponent<TutorialScreen>().clickableRegion);

    public static void Play()
    {
        var r = Build();
        string shown;
        while ((shown = RunUntilShown(r)) != null)
        {
            Console.WriteLine($"frame {Time.frameCount}: {r.machine.enabledState.GetType().Name} shows {shown}, paused {Time.timeScale == 0}");
            Tap(r, shown);
            Console.WriteLine($"  tap {shown}: paused {Time.timeScale == 0}, clicker presses {r.clicker.downs} releases {r.clicker.ups}");
            Host.Frames(2);
            Console.WriteLine($"  done boss {r.director.introBossDone} death {r.director.introDeathDone} bossButton {r.director.introBossButtonDone}; prefs "
                + PlayerPrefs.GetInt("Tutorial_IntroBossScreenDone") + PlayerPrefs.GetInt("Tutorial_IntroDeathScreenDone") + PlayerPrefs.GetInt("Tutorial_IntroBossButtonDone"));
        }
        Console.WriteLine($"frame {Time.frameCount}: no screen left, paused {Time.timeScale == 0}");
    }
}
