// Stand-in for the engine's UI and event system (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): only the members the game calls; pointer events reach an object's handlers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine.EventSystems {
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData {
        public BaseEventData(EventSystem eventSystem) { }
    }
    public class PointerEventData : BaseEventData {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : MonoBehaviour {
        public static EventSystem current { get; set; }
    }

    public static class ExecuteEvents {
        public delegate void EventFunction<T>(T handler, BaseEventData eventData);
        public static EventFunction<IPointerDownHandler> pointerDownHandler => (h, e) => h.OnPointerDown((PointerEventData)e);
        public static EventFunction<IPointerUpHandler> pointerUpHandler => (h, e) => h.OnPointerUp((PointerEventData)e);
        public static EventFunction<IPointerClickHandler> pointerClickHandler => (h, e) => h.OnPointerClick((PointerEventData)e);

        /// <summary>Hands the event to every active, enabled handler of that kind on the object.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.enabled).ToList();
            foreach (var h in handlers) functor(h, eventData);
            return handlers.Count > 0;
        }
    }
}

namespace UnityEngine.UI {
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : MonoBehaviour {
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour, IPointerClickHandler {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// Invokes onClick on every click and ignores the event data, while Unity's Button first
        /// checks that it is active and interactable and that the left button was used.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }

    public class ScrollRect : MonoBehaviour {
        public float verticalNormalizedPosition;
    }

    public class InputField : MonoBehaviour {
        public string text = "";
    }
}
