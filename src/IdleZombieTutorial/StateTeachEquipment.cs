/*
 * Runs the equipment lesson as a BehaviourMachine state. On enable it caches the director and
 * tutorial system, and picks which gear type to teach from what the bag holds. It then hooks the
 * screen events and starts Teach. Teach walks through the TeachEquip screens, including one
 * gear-specific screen. HandleScreenPointerDown opens the team panel, the first hero's outfit, the
 * matching equip panel and the first equip entry as their screens are pressed. The lesson ends
 * with closing steps, a saved completion flag and FINISHED.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BehaviourMachine;

namespace IdleZombieTutorial
{
	public class StateTeachEquipment : StateBehaviour
	{
		[SerializeField]
		[Header("Debug View")]
		TutorialDirector director = default(TutorialDirector);

		[SerializeField]
		TutorialSystem tutorialSystem = default(TutorialSystem);
		/// <summary>
		/// Serialized, so it keeps its inspector or previous value whenever ChooseTeachType finds
		/// no gear in the bag. Its enum default is WEAPON.
		/// </summary>
		[SerializeField]
		TEACH_TYPE teachType;
		bool allPartsFinish = false;
		bool init = false;

		public
		StateTeachEquipment()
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

		public enum TEACH_TYPE {
			WEAPON,
			ARMOR,
			HELMET
		}

		void
		ChooseTeachType()
		{
			// The checks run in priority order, and the first gear type with at least one used bag
			// slot wins. For example, 0 weapons, 2 armors and 1 helmet gives ARMOR.
			if(ItemManager.Instance.GetBagUsedWeaponSpace() >= 1)
			{
				teachType = TEACH_TYPE.WEAPON;
			}

			else if(ItemManager.Instance.GetBagUsedArmorSpace() >= 1)
			{
				teachType = TEACH_TYPE.ARMOR;
			}

			else if(ItemManager.Instance.GetBagUsedHelmetSpace() >= 1)
			{
				teachType = TEACH_TYPE.HELMET;
			}

			// else remain as is
		}
	
		void
		OnEnable()
		{
			InitIfNeeded();
			// The gear type is chosen on every enable, before Teach starts, so the switch in Teach
			// uses the bag contents at activation time.
			ChooseTeachType();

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
			// This is ALL minus SUBPANEL_POPUP. It is used for the waits while the outfit and
			// equip panels are open.
			var screensExcludeSubpanel = director.RemoveFlag(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL,
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.SUBPANEL_POPUP
			);

			// wait till the screen is clear
			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachEquip");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			// The team list is scrolled to the top before the step that opens the team panel.
			// Later steps act on the first hero entry.
			director.panelManager.TeamPanelScrollToTop();

			tutorialSystem.Show("TeachEquip2");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
				TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL));

			tutorialSystem.Show("TeachEquip3");

			// If there is something like reward panel, we must monitor it for ourselves because WaitUntilNothingIsOnScreen does not support reward panel
			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
			screensExcludeSubpanel));

			// Shows one of three screens to match teachType. Its name must match the pointer-down
			// branch that opens the same equip panel.
			switch(teachType)
			{
				case TEACH_TYPE.WEAPON:
					tutorialSystem.Show("TeachEquipWeapon");
					break;
				case TEACH_TYPE.ARMOR:
					tutorialSystem.Show("TeachEquipArmor");
					break;
				case TEACH_TYPE.HELMET:
					tutorialSystem.Show("TeachEquipHelmet");
					break;
			}

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
			screensExcludeSubpanel));

			tutorialSystem.Show("TeachEquip4");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
			screensExcludeSubpanel));

			// The two close screens undo the panels in reverse order: TeachEquip5_Close closes the
			// equip panel, then TeachEquip6_Close closes the outfit window.
			tutorialSystem.Show("TeachEquip5_Close");

			yield return StartCoroutine(director.WaitUntilNothingIsOnScreen(
			screensExcludeSubpanel));

			tutorialSystem.Show("TeachEquip6_Close");

			yield return StartCoroutine(
				director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL)
			);

			// No pointer-down branch handles this screen, so this step only waits on the director.
			tutorialSystem.Show("TeachEquip7_ClosePanel");

			yield return StartCoroutine(
				director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL)
			);

			director.panelManager.MinimizeBottom();

			allPartsFinish = true;

			yield return StartCoroutine(
				director.WaitUntilNothingIsOnScreen(TutorialDirector.CHECK_FOR_SCREEN_TYPE.ALL)
			);

			// Completion is stored on the director and in PlayerPrefs, then FINISHED is sent.
			director.teachEquipmentDone = true;
			PlayerPrefs.SetInt("Tutorial_TeachEquipmentDone", 1);
			SendEvent(GlobalBlackboard.FINISHED);
		}
	
		void
		HandleScreenPointerDown(string screenName)
		{
			if(screenName == "TeachEquip2")
			{
				director.panelManager.OpenTeamPanel();
			}

			if(screenName == "TeachEquip3")
			{
				// Uses the first entry of heroPanelItemInstances, so the hero panel must hold at
				// least one hero when this screen is pressed.
				var ally = director.panelManager.heroPanel.heroPanelItemInstances[0];
				ally.OpenOutfitPanel();
			}

			if(screenName == "TeachEquipWeapon")
			{
				director.panelManager.GetOutfitPanel().OpenWeaponEquipPanel();
			}

			if(screenName == "TeachEquipArmor")
			{
				director.panelManager.GetOutfitPanel().OpenArmorEquipPanel();
			}

			if(screenName == "TeachEquipHelmet")
			{
				director.panelManager.GetOutfitPanel().OpenHelmetEquipPanel();
			}

			if(screenName == "TeachEquip4")
			{
				// Equips the first item listed in the equip panel, so that list must hold at least
				// one entry.
				var equipItem = director.panelManager.GetEquipPanel().equipPanelItemInstances[0];
				equipItem.DoEquip();
			}

			if(screenName == "TeachEquip5_Close")
			{
				director.panelManager.GetOutfitPanel().CloseEquipPanel();
			}

			if(screenName == "TeachEquip6_Close")
			{
				director.panelManager.GetOutfitPanel().CloseOutfitWindow();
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
