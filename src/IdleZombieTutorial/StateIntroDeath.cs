/*
 * A tutorial state that, on enable, finds the director and its tutorial system once and subscribes
 * to screen clicks. It then shows "IntroDeathScreen" and "IntroDeathScreen2" in turn. Every click
 * resumes the game. Only a click after the second screen has been shown records the death intro as
 * done, in memory and in PlayerPrefs, and sends FINISHED.
 */
using UnityEngine;
using System.Collections;

namespace IdleZombieTutorial{
    
    public class StateIntroDeath:BehaviourMachine.StateBehaviour
    {
        [Header("Debug View")]
        [SerializeField]
        TutorialDirector director;
        
        [SerializeField]
        TutorialSystem tutorialSystem;
        
        /// <summary>
        /// Stays false until Teach has shown the second screen, so earlier clicks only resume the
        /// game.
        /// </summary>
        bool allPartsFinish;
        
        bool init;

        void Awake()
        {
            
        }
        
        void Start()
        {

        }

        void InitIfNeeded()
        {
            // The init flag keeps the director lookup to the first enable; later enables reuse the
            // cached references.
            if(!init)
            {
                director = parent.GetComponent<TutorialDirector>();

                tutorialSystem = director.tutorialSystem;

                init = true;
            }
        }
        
        void OnEnable()
        {
            InitIfNeeded();
            
            tutorialSystem.OnScreenClick += HandleScreenClick;
            
			StartCoroutine(Teach());
        }

        void OnDisable()
        {
            tutorialSystem.OnScreenClick -= HandleScreenClick;
        }

		IEnumerator Teach()
		{
            yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

            yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

            tutorialSystem.Show("IntroDeathScreen");

            yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

            tutorialSystem.Show("IntroDeathScreen2");
            
            allPartsFinish = true;
		}
        
        void HandleScreenClick (string screenName)
        {
            tutorialSystem.ResumeGame();

            if(allPartsFinish)
            {
                director.introDeathDone = true;

                PlayerPrefs.SetInt("Tutorial_IntroDeathScreenDone", 1);

                SendEvent(BehaviourMachine.GlobalBlackboard.FINISHED);
            }
        }
    }
}
