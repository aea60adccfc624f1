/*
 * Gives tutorial scripts shared helpers: a check for an open tutorial screen or sub-panel popup, a
 * coroutine that waits until they are gone, the ad setting, and synthetic pointer events. Tutorial
 * screens are read from TutorialSystem and popups from PanelManager, both assigned in the
 * inspector. The public ...Done booleans are state for other code; nothing here reads or writes
 * them.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IdleZombieTutorial
{
    public class TutorialDirector : MonoBehaviour
    {
        /// <summary>
        /// Bit flags, so a caller can check one kind of screen or both; ALL is 3.
        /// </summary>
        [Flags]
        public enum CHECK_FOR_SCREEN_TYPE
        {
            TUTORIAL_SCREEN = 1,
            SUBPANEL_POPUP = 2,
            ALL = TUTORIAL_SCREEN | SUBPANEL_POPUP,
        }

        public TutorialSystem tutorialSystem;
        public PanelManager panelManager;

        public bool introBossDone;
        public bool introDeathDone;
        public bool introBossButtonDone;
        public bool teachCombineDone;
        public bool teachEquipmentDone;
        public bool teachRecruitDone;
        public bool introUpgradeDone;
        public bool introUpgradeWallDone;
        public bool teachIAPDone;

        /// <summary>
        /// Clears one flag and keeps the rest: ALL (3) without TUTORIAL_SCREEN (1) leaves
        /// SUBPANEL_POPUP (2).
        /// </summary>
        public CHECK_FOR_SCREEN_TYPE RemoveFlag(CHECK_FOR_SCREEN_TYPE flags, CHECK_FOR_SCREEN_TYPE flag)
        {
            return flags & ~flag;
        }

        // Waits on unscaled frames, so it keeps going while a tutorial screen pauses the game.
        public IEnumerator WaitUntilNothingIsOnScreen(CHECK_FOR_SCREEN_TYPE flags)
        {
            while (IsSomethingOnScreen(flags))
            {
                yield return null;
            }
        }

        // Only the sub-panel popups count; an open bottom panel does not.
        bool IsSomethingOnScreen(CHECK_FOR_SCREEN_TYPE flags)
        {
            // With an empty name, IsShowingDisplay matches every screen, so any active tutorial
            // screen counts.
            if (flags.HasFlag(CHECK_FOR_SCREEN_TYPE.TUTORIAL_SCREEN) && tutorialSystem.IsShowingDisplay(string.Empty))
                return true;

            return flags.HasFlag(CHECK_FOR_SCREEN_TYPE.SUBPANEL_POPUP)
                && (panelManager.outfitPanel.gameObject.activeInHierarchy
                    || panelManager.equipPanel.gameObject.activeInHierarchy
                    || panelManager.itemCombiner.gameObject.activeInHierarchy);
        }

        public bool IsUsingAD()
        {
            return AdManager.isAdsEnabled;
        }

        public void SendPointerDownEvent(GameObject target)
        {
            ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
        }

        public void SendPointerUpEvent(GameObject target)
        {
            ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
        }
    }
}
