/*
 * Runs the tutorial screens: Show activates a screen by name and pauses the game by zeroing the
 * time scale, and a click on that screen's clickable region hides it and reports its name through
 * the events. Clicking never restores the time scale; ResumeGame has to be called for that.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IdleZombieTutorial
{
    public class TutorialSystem : MonoBehaviour
    {
        public event Action<string> OnScreenPointerDown;
        public event Action<string> OnScreenPointerUp;
        public event Action<string> OnScreenClick;

        TutorialScreen[] screens;

        void Awake()
        {
            // The screens are the TutorialScreen children, each named as the screen it is.
            screens = GetComponentsInChildren<TutorialScreen>(true);
            // Inactive screens are found too, so every region is wired before its screen is first
            // shown.
            foreach (var screen in screens)
            {
                var region = screen.clickableRegion.AddComponent<ClickableRegion>();
                region.system = this;
                region.screen = screen;
            }
        }

        public void Show(string screenName)
        {
            // A name with no matching screen makes Find return null and this line throw before the
            // time scale changes.
            Array.Find(screens, s => s.name == screenName).gameObject.SetActive(true);
            Time.timeScale = 0;
        }

        public bool IsShowingDisplay(string screenName)
        {
            return Array.Exists(screens, s => s.gameObject.activeSelf && (screenName == string.Empty || s.name == screenName));
        }

        public void ResumeGame()
        {
            Time.timeScale = 1;
        }

        class ClickableRegion : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
        {
            public TutorialSystem system;
            public TutorialScreen screen;

            public void OnPointerDown(PointerEventData eventData)
            {
                system.OnScreenPointerDown?.Invoke(screen.name);
            }

            public void OnPointerUp(PointerEventData eventData)
            {
                system.OnScreenPointerUp?.Invoke(screen.name);
            }

            public void OnPointerClick(PointerEventData eventData)
            {
                // The screen is hidden before the event fires, so a handler calling
                // IsShowingDisplay already sees it closed.
                screen.gameObject.SetActive(false);
                system.OnScreenClick?.Invoke(screen.name);
            }
        }
    }
}
