/*
 * Runs the shop lesson as a BehaviourMachine state. OnEnable caches the director and tutorial
 * system, subscribes to the screen events and starts Teach. Teach shows four TeachBuyIAP screens,
 * each followed by a wait on the director. Pressing TeachBuyIAP2 opens the shop panel, and
 * pressing TeachBuyIAP3 requests an exchange for coins. Teach then minimises the bottom panel,
 * marks teachIAPDone, saves a PlayerPrefs key and sends FINISHED.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BehaviourMachine;

namespace IdleZombieTutorial
{
	public class StateTeachUseIAP : StateBehaviour
	{
		[SerializeField]
		[Header("Debug View")]
		TutorialDirector director = default(TutorialDirector);

		[SerializeField]
		TutorialSystem tutorialSystem = default(TutorialSystem);

		bool allPartsFinish = false;
		bool init = false;

		public
		StateTeachUseIAP()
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

			tutorialSystem.Show("TeachBuyIAP");

			// The shop list is scrolled to the top right after the first screen is shown, before
			// the panel is opened by TeachBuyIAP2.
			director.panelManager.ShopPanelScrollToTop();

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachBuyIAP2");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachBuyIAP3");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			// This screen has no pointer-down branch, so this step only waits before the bottom
			// panel is minimised.
			tutorialSystem.Show("TeachBuyIAP4_ClosePanel");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			director.panelManager.MinimizeBottom();

			allPartsFinish = true;

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL
			));

			// The director flag and the PlayerPrefs key are set before FINISHED is sent.
			director.teachIAPDone = true;
			PlayerPrefs.SetInt("Tutorial_TeachIAPDone", 1);
			SendEvent(GlobalBlackboard.FINISHED);
		}

		void
		HandleScreenPointerDown(string screenName)
		{
			if(screenName == "TeachBuyIAP2")
			{
				director.panelManager.OpenShopPanel();
			}

			if(screenName == "TeachBuyIAP3")
			{
				// The exchange request is sent first, and the diamond count is read only after it.
				CashShop.Instance.requestExchangeForCoins();
				// Diamonds at or below zero are pinned to zero. For example, -5 becomes 0, while 3
				// stays 3.
				if (GameController.Instance.currentDia <= 0)
				{
					GameController.Instance.currentDia = 0;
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
