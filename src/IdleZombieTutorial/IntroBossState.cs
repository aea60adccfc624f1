using UnityEngine;
using System.Collections;

namespace IdleZombieTutorial{

    public class IntroBossState : BehaviourMachine.StateBehaviour
    {
        TutorialDirector td;

        string keepScreenName;

        void Awake()
        {
            // parent must carry a TutorialDirector, because OnEnable uses td right after Awake.
            td = parent.GetComponent<TutorialDirector>();
        }

        void Start()
        {
        }

        void OnEnable()
        {
            // Subscribed here and removed in OnDisable, so re-entering the state never stacks
            // handlers.
            td.tutorialSystem.OnScreenPointerDown += HandleScreenPointerDown;
            StartCoroutine(Teach());
        }

        void OnDisable()
        {
            td.tutorialSystem.OnScreenPointerDown -= HandleScreenPointerDown;
            td.tutorialSystem.OnScreenPointerUp -= HandleScreenPointerUpOnce;
        }

        void HandleScreenPointerUpOnce(string screenName)
        {
            if (screenName != keepScreenName)
                return;

            td.SendPointerUpEvent(td.panelManager.GetTopClickerPanel());

            // Unsubscribes itself, so each press forwards only one pointer-up.
            td.tutorialSystem.OnScreenPointerUp -= HandleScreenPointerUpOnce;
        }

        void HandleScreenPointerDown(string screenName)
        {
            if(screenName == "IntroBossScreen2")
            {
                // Remembered so that releases over other screens are ignored.
                keepScreenName = screenName;

                // Subscribed before the press is forwarded, so the matching release is not missed; a
                // handler left by a press released elsewhere is removed first, so none stacks.
                td.tutorialSystem.OnScreenPointerUp -= HandleScreenPointerUpOnce;
                td.tutorialSystem.OnScreenPointerUp += HandleScreenPointerUpOnce;

                td.tutorialSystem.ResumeGame();

                td.SendPointerDownEvent(td.panelManager.GetTopClickerPanel());
            }
        }

        IEnumerator Teach()
        {
            yield return StartCoroutine(td.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

            yield return StartCoroutine(td.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

            td.tutorialSystem.Show("IntroBossScreen");

            yield return StartCoroutine(td.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

            td.tutorialSystem.Show("IntroBossScreen2");

            yield return StartCoroutine(td.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

            // Completion is kept for this run and, through PlayerPrefs, between sessions.
            td.introBossDone = true;

            PlayerPrefs.SetInt("Tutorial_IntroBossScreenDone", 1);

            SendEvent(BehaviourMachine.GlobalBlackboard.FINISHED);
        }
    }
}
