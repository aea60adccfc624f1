/*
 * A tutorial state that waits until no tutorial screen is showing and then shows "IntroBossScreen"
 * and "IntroBossScreen2" one after the other, each once the screen before it has cleared. While
 * the second screen is up, a press on it resumes the game and is passed on to the top clicker
 * panel. A one-shot release handler then passes on the matching release. After the last screen
 * clears, the state marks the boss intro done on the director and in PlayerPrefs, and sends
 * FINISHED to the state machine. Awake must find the director before OnEnable runs, since OnEnable
 * uses it at once.
 */
using UnityEngine;
using System.Collections;

namespace IdleZombieTutorial{

    public class IntroBossState : BehaviourMachine.StateBehaviour
    {
        TutorialDirector director;

        /// <summary>
        /// The screen whose press was passed on; only a release from this same screen is passed on.
        /// </summary>
        string keepScreenName;

        void Awake()
        {
            // parent must carry a TutorialDirector, because OnEnable uses director right after Awake.
            director = parent.GetComponent<TutorialDirector>();
        }

        void Start()
        {
        }

        void OnEnable()
        {
            director.tutorialSystem.OnScreenPointerDown += HandleScreenPointerDown;
            StartCoroutine(Teach());
        }

        void OnDisable()
        {
            director.tutorialSystem.OnScreenPointerDown -= HandleScreenPointerDown;
            // Also drops a release handler that is still waiting, so it cannot forward a release
            // after the state is left.
            director.tutorialSystem.OnScreenPointerUp -= HandleScreenPointerUpOnce;
        }

        void HandleScreenPointerUpOnce(string screenName)
        {
            // A release from any other screen is ignored, and the handler stays subscribed until
            // the matching release arrives.
            if (screenName != keepScreenName)
                return;

            director.SendPointerUpEvent(director.panelManager.GetTopClickerPanel());

            director.tutorialSystem.OnScreenPointerUp -= HandleScreenPointerUpOnce;
        }

        void HandleScreenPointerDown(string screenName)
        {
            if(screenName == "IntroBossScreen2")
            {
                keepScreenName = screenName;

                // Subscribed before the press is forwarded, so the matching release is not missed; a
                // handler left by a press released elsewhere is removed first, so none stacks.
                director.tutorialSystem.OnScreenPointerUp -= HandleScreenPointerUpOnce;
                director.tutorialSystem.OnScreenPointerUp += HandleScreenPointerUpOnce;

                director.tutorialSystem.ResumeGame();

                director.SendPointerDownEvent(director.panelManager.GetTopClickerPanel());
            }
        }

        IEnumerator Teach()
        {
            yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

            yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

            director.tutorialSystem.Show("IntroBossScreen");

            yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

            director.tutorialSystem.Show("IntroBossScreen2");

            yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

            // The flag is set in memory and also saved under a PlayerPrefs key before FINISHED
            // returns control to the state machine.
            director.introBossDone = true;

            PlayerPrefs.SetInt("Tutorial_IntroBossScreenDone", 1);

            SendEvent(BehaviourMachine.GlobalBlackboard.FINISHED);
        }
    }
}
