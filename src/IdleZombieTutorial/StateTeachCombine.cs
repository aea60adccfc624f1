/*
 * Runs the combine lesson as a BehaviourMachine state. OnEnable caches the director and tutorial
 * system, hooks the two screen events and starts Teach. Teach shows six TeachCombine screens in
 * order and waits on the director after each. When a screen is pressed, HandleScreenPointerDown
 * performs the matching bag or combiner action. At the end Teach minimises the bottom panel, saves
 * completion to the director and PlayerPrefs, and sends FINISHED.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BehaviourMachine;

namespace IdleZombieTutorial
{
	public class StateTeachCombine : StateBehaviour
	{
		[Header("Debug View")]
		[SerializeField]
		TutorialDirector director = default(TutorialDirector);

		[SerializeField]
		TutorialSystem tutorialSystem = default(TutorialSystem);

		bool allPartsFinish = false;
		bool init = false;

		public
		StateTeachCombine()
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

		IEnumerator // Connects to @Seq/TeachEquip/Intro... State
		Teach()
		{
			// The mask is ALL with the SUBPANEL_POPUP flag removed. Waits that run while the bag
			// and combiner panels are open use this mask, so screens of that type do not count in
			// the check.
			var screensExcludeSubpanel = director.RemoveFlag(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL,
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.SUBPANEL_POPUP
			);

			// wait till the screen is clear
			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			// Each Show is followed by a wait on the director, so the next screen appears only
			// after that wait completes.
			tutorialSystem.Show("TeachCombine");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachCombine2");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachCombine3");

			// If there is something like reward panel, we must monitor it for ourselves because WaitUntilNothingIsOnScreen does not support reward panel
			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
			screensExcludeSubpanel));

			tutorialSystem.Show("TeachCombine4");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
			screensExcludeSubpanel));

			// The screen is picked from the live quick-equip button. If the button is active in
			// the hierarchy, TeachCombine5 is shown and a press quick-equips; otherwise
			// TeachCombine5_CloseInstead is shown and a press closes the combiner.
			if(director.panelManager.itemCombiner.quickequipbtn.activeInHierarchy)
			{
				tutorialSystem.Show("TeachCombine5");
			}
			else
			{	// in this case we should close the panel instead, no quick equip available
				tutorialSystem.Show("TeachCombine5_CloseInstead");
			}

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
			screensExcludeSubpanel));

			tutorialSystem.Show("TeachCombine6_Close");

			// From this wait on, the full ALL mask is used again, since the combiner steps are
			// over.
			yield return StartCoroutine(
				director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL)
			);

			director.panelManager.MinimizeBottom();

			allPartsFinish = true;

			yield return StartCoroutine(
				director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL)
			);

			// The director flag and the PlayerPrefs key are both set to done before FINISHED is
			// sent.
			director.teachCombineDone = true;
			PlayerPrefs.SetInt("Tutorial_TeachCombineDone", 1);
			SendEvent(GlobalBlackboard.FINISHED);
		}
	
		void
		HandleScreenPointerDown(string screenName)
		{
			// Each screen name triggers the game action it points at, so pressing the tutorial
			// overlay acts as the real control. Names not listed here do nothing.
			if(screenName == "TeachCombine2")
			{
				director.panelManager.OpenBagPanel();
			}

			if(screenName == "TeachCombine3")
			{
				director.panelManager.GetBagPanel().OpenCombiner();
			}

			if(screenName == "TeachCombine4")
			{
				// The combine is carried out directly on the item combiner, with the argument
				// passed exactly as written.
				director.panelManager.itemCombiner.DoCombine(1);
			}

			if(screenName == "TeachCombine5")
			{
				director.panelManager.itemCombiner.QuickEquip();
			}

			if(screenName == "TeachCombine5_CloseInstead")
			{
				director.panelManager.itemCombiner.CloseCombiner();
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
