/*
 * Runs the recruit lesson as a BehaviourMachine state. OnEnable caches the director and tutorial
 * system, hooks the screen events and starts Teach. Teach shows the four TeachRecruit screens in
 * order and waits on the director after each. Pressing TeachRecruit2 opens the team panel, and
 * pressing TeachRecruit3 buys a new hero, topping up gold first if needed. Teach then minimises
 * the bottom panel, records completion in the director and PlayerPrefs, and sends FINISHED.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BehaviourMachine;

namespace IdleZombieTutorial
{
	public class StateTeachRecruit : StateBehaviour
	{
		[Header("Debug View")]
		[SerializeField]
		TutorialDirector director = default(TutorialDirector);

		[SerializeField]
		TutorialSystem tutorialSystem = default(TutorialSystem);

		bool allPartsFinish = false;
		bool init = false;

		public
		StateTeachRecruit()
		{
		}
		
		void
		Awake()
		{
		}

		void
		Start()
		{
		}

		void
		InitIfNeeded()
		{
			if(init == false)
			{
				// Runs only on the first enable. It needs a TutorialDirector on the parent.
				director = parent.GetComponent<TutorialDirector>();
				tutorialSystem = director.tutorialSystem;
					
				init = true;
			}
		}

		void
		OnEnable()
		{
			InitIfNeeded();

			tutorialSystem.OnScreenClick += HandleScreenClick;
			tutorialSystem.OnScreenPointerDown += HandleScreenPointerDown;

			StartCoroutine(Teach());
		}

		void
		OnDisable()
		{
			tutorialSystem.OnScreenClick -= HandleScreenClick;
			tutorialSystem.OnScreenPointerDown -= HandleScreenPointerDown;
		}

		IEnumerator // Connects to @Seq/TeachRecruit/Intro... State
		Teach()
		{
			// wait till the screen is clear
			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachRecruit");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			// The team list is scrolled to the top before the screen that opens the team panel.
			director.panelManager.TeamPanelScrollToTop();

			tutorialSystem.Show("TeachRecruit2");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachRecruit3");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			// This screen has no pointer-down branch, so this step only waits before the bottom
			// panel is minimised.
			tutorialSystem.Show("TeachRecruit4_ClosePanel");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			director.panelManager.MinimizeBottom();

			allPartsFinish = true;

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL
			));

			// Completion is stored on the director and in PlayerPrefs, then FINISHED is sent.
			director.teachRecruitDone = true;

			PlayerPrefs.SetInt("Tutorial_TeachRecruitDone", 1);

			SendEvent(GlobalBlackboard.FINISHED);
		}

		void
		HandleScreenPointerDown(string screenName)
		{
			// Check the name to see what you need to do during that step

			if(screenName == "TeachRecruit2")
			{
				director.panelManager.OpenTeamPanel();
			}

			if(screenName == "TeachRecruit3")
			{
				// The add-new-hero entry of the hero panel is what the purchase runs through.
				var addNewHero = director.panelManager.heroPanel.addNewHeroPanelInstance;

				//for tutorial they should be able to get a free hero
				if (GameController.Instance.currentGold < HeroManager.Instance.GetNewHeroPrice())
					GameController.Instance.currentGold = HeroManager.Instance.GetNewHeroPrice();

				addNewHero.BuyHero();

			}
		}

		void
		HandleScreenClick(string screenName)
		{
			// Play resumes only when IsShowingDisplay, given string.Empty, returns false.
			if(tutorialSystem.IsShowingDisplay(string.Empty) == false)
			{
				tutorialSystem.ResumeGame();
			}
		}
	}
}
