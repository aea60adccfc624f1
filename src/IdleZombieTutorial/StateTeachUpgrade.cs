/*
 * Runs the hero upgrade lesson as a BehaviourMachine state. OnEnable caches the director and
 * tutorial system, subscribes to the screen events and starts Teach. Teach shows five TeachUpgrade
 * screens in order, waiting on the director after each. Pressing TeachUpgrade2 opens the team
 * panel, and pressing TeachUpgrade3 grants gold and upgrades the first hero. Teach then minimises
 * the bottom panel, marks introUpgradeDone, saves a PlayerPrefs key and sends FINISHED.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BehaviourMachine;

namespace IdleZombieTutorial
{
	public class StateTeachUpgrade : StateBehaviour
	{
		[SerializeField]
		[Header("Debug View")]
		TutorialDirector director = default(TutorialDirector);

		[SerializeField]
		TutorialSystem tutorialSystem = default(TutorialSystem);

		bool allPartsFinish = false;
		bool init = false;

		public
		StateTeachUpgrade()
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

		IEnumerator // Connects to @Seq/TeachUpgrade/Intro... State
		Teach()
		{
			// wait till the screen is clear

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachUpgrade");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			// Scrolls the team list to the top before the step that opens the team panel. The
			// upgrade step then acts on the first hero entry.
			director.panelManager.TeamPanelScrollToTop();

			tutorialSystem.Show("TeachUpgrade2");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachUpgrade3");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			// TeachUpgrade4 and TeachUpgrade5_ClosePanel have no pointer-down branch, so these
			// steps only wait on the director.
			tutorialSystem.Show("TeachUpgrade4");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachUpgrade5_ClosePanel");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			director.panelManager.MinimizeBottom();

			allPartsFinish = true;

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL
			));

			// The director flag and the PlayerPrefs key are set before FINISHED is sent.
			director.introUpgradeDone = true;
			PlayerPrefs.SetInt("Tutorial_TeachUpgradeDone", 1);
			SendEvent(GlobalBlackboard.FINISHED);
		}

		void
		HandleScreenPointerDown(string screenName)
		{
			if(screenName == "TeachUpgrade2")
			{
				director.panelManager.OpenTeamPanel();
			}

			if(screenName == "TeachUpgrade3")
			{
				// Uses the first entry of heroPanelItemInstances, so at least one hero must be
				// listed when this screen is pressed.
				var ally = director.panelManager.heroPanel.heroPanelItemInstances[0];

				//for tutorial they should be able to get a free upgrade
				GameController.Instance.currentGold += ally.attachedAlly.GetUpgradeCost();
				// Invoking onClick runs the upgrade button's listeners, just as a real tap would.
				ally.upgBtn.onClick.Invoke();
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
