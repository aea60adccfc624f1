using System;
using System.Collections;
using UnityEngine;

namespace IdleZombieTutorial
{
    public class TutorialDirector : MonoBehaviour
    {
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

        public CHECK_FOR_SCREEN_TYPE RemoveFlag(CHECK_FOR_SCREEN_TYPE flags, CHECK_FOR_SCREEN_TYPE flag)
        {
            return flags & ~flag;
        }

        public IEnumerator WaitUntilNothingIsOnScreen(CHECK_FOR_SCREEN_TYPE flags)
        {
            yield break;
        }

        public bool IsUsingAD()
        {
            return AdManager.isAdsEnabled;
        }

        public void SendPointerDownEvent(GameObject target)
        {
        }

        public void SendPointerUpEvent(GameObject target)
        {
        }
    }
}
