/*
 * Runs the wall upgrade lesson as a BehaviourMachine state. OnEnable caches the director and
 * tutorial system, subscribes to the screen events and starts Teach. Teach shows two story
 * screens, then a screen that opens the upgrades panel and one that upgrades the ForwardWall
 * entry, then a close screen. Each screen is followed by a wait on the director.
 * HandleScreenPointerDown carries out the panel opening and the paid-for wall upgrade. Teach then
 * minimises the bottom panel, saves completion and sends FINISHED.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BehaviourMachine;

namespace IdleZombieTutorial
{
	public class StateTeachUpgradeWall : StateBehaviour
	{
		[Header("Debug View")]
		[SerializeField]
		TutorialDirector director = default(TutorialDirector);

		[SerializeField]
		TutorialSystem tutorialSystem = default(TutorialSystem);

		bool allPartsFinish = false;
		bool init = false;

		/// <summary>
		/// Reads director.panelManager on each access, so it is usable only after InitIfNeeded has
		/// set director.
		/// </summary>
		PanelManager panelManager
		{
			get
			{
				return director.panelManager;
			}
		}
		
		public
		StateTeachUpgradeWall()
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

			tutorialSystem.Show("TeachUpgradeWall_Story_1");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachUpgradeWall_Story_2");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachUpgradeWall_ClickUpgrade_3");

			// The upgrades list is scrolled to the top right after the screen that opens the
			// upgrades panel is shown, before the wait.
			director.panelManager.UpgradePanelScrollToTop();

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachUpgradeWall_ClickWall_4");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachUpgradeWall_ClosePanel");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			director.panelManager.MinimizeBottom();

			allPartsFinish = true;

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL
			));

			// The director flag and the PlayerPrefs key are set before FINISHED is sent.
			director.introUpgradeWallDone = true;
			PlayerPrefs.SetInt("Tutorial_TeachUpgradeWallDone", 1);
			SendEvent(GlobalBlackboard.FINISHED);

			// The coroutine ends one frame after the event is sent.
			yield return null;
		}

		void
		HandleScreenPointerDown(string screenName)
		{
			if(screenName == "TeachUpgradeWall_ClickUpgrade_3")
			{
				panelManager.OpenUpgradesPanel();
			}

			if(screenName == "TeachUpgradeWall_ClickWall_4")
			{
				bool isOk = false;
				// This is a linear search over the upgrade panels for the ForwardWall key. Only
				// the first match is used, and the loop stops there.
				foreach(var item in UpgradesManager.Instance.upgradePanels)
				{
					if(item.upgradedata.Key == "ForwardWall")
					{
						// Adds the upgrade cost to the current gold before clicking, so the
						// upgrade is paid for on top of the gold already held.
						GameController.Instance.currentGold += item.GetUpgradeCost();
						item.ClickUpgrade();
						isOk = true;
						break;
					}
				}

				if(isOk == false)
				{
					// If no panel has the ForwardWall key, only an error is logged and no gold or
					// upgrade changes.
					Debug.LogError($"{this} Unable to find forward Wall upgrade");
				}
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
