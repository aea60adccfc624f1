using System;
using UnityEngine;

namespace IdleZombieTutorial
{
    public class TutorialSystem : MonoBehaviour
    {
        public event Action<string> OnScreenPointerDown;
        public event Action<string> OnScreenPointerUp;
        public event Action<string> OnScreenClick;

        public void Show(string screenName)
        {
        }

        public bool IsShowingDisplay(string screenName)
        {
            return false;
        }

        public void ResumeGame()
        {
        }
    }
}
