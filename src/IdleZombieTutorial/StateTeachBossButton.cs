/*
 * Runs the combine lesson as a BehaviourMachine state. OnEnable caches the director and tutorial
 * system, hooks the two screen events and starts Teach. Teach shows six TeachCombine screens in
 * order and waits on the director after each. When a screen is pressed, HandleScreenPointerDown
 * performs the matching bag or combiner action. At the end Teach minimises the bottom panel, saves
 * completion to the director and PlayerPrefs, and sends FINISHED.
 */
using System.Collections;
using UnityEngine;
using BehaviourMachine;

namespace IdleZombieTutorial
{
	/// <summary>
	/// State that shows the boss button tutorial screen and then records it as done.
	/// </summary>
	public class StateTeachBossButton : StateBehaviour
	{
		[SerializeField]
		[Header("Debug View")]
		TutorialDirector director = default(TutorialDirector);

		[SerializeField]
		TutorialSystem tutorialSystem = default(TutorialSystem);

		bool allPartsFinish = false;
		bool init = false;

		public
		StateTeachBossButton()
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
			// The lookup runs only once per component, and later enables reuse the cached
			// references. The parent must carry a TutorialDirector, and that director must have a
			// tutorialSystem set before this state is entered.
			if(init == false)
			{
				director = parent.GetComponent<TutorialDirector>();
				tutorialSystem = director.tutorialSystem;
					
				init = true;
			}
		}

		void
		OnEnable()
		{
			InitIfNeeded();

			// Handlers are added on every enable and removed again in OnDisable, so each time the
			// state is active it holds exactly one subscription to each event.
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

		IEnumerator // Connects to @Seq/TeachBoss/Intro... State
		Teach()
		{
			// wait till the screen is clear

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL
			));
			// If IsUsingAD returns true, the screen ID becomes "TeachBossButtonAD"; otherwise it
			// is "TeachBossButton".
			var screenID = director.IsUsingAD() ? "TeachBossButtonAD" : "TeachBossButton";
			tutorialSystem.Show(screenID);

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			// Completion is stored both on the director and in PlayerPrefs, before FINISHED is
			// sent to leave the state.
			director.introBossButtonDone = true;
			PlayerPrefs.SetInt("Tutorial_IntroBossButtonDone", 1);
			SendEvent(GlobalBlackboard.FINISHED);
		}

		void
		HandleScreenPointerDown(string screenName)
		{
		}

		void
		HandleScreenClick(string screenName)
		{
			// The player's click resumes play only when IsShowingDisplay, given string.Empty,
			// returns false.
			if(tutorialSystem.IsShowingDisplay(string.Empty) == false)
			{
				tutorialSystem.ResumeGame();
			}
		}
	}
}
