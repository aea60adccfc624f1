// Stand-in for the BehaviourMachine plug-in: states are scripts under a state machine; an event
// that a state sends disables it and enables the state its transition names.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BehaviourMachine {
    public static class GlobalBlackboard {
        public const string FINISHED = "FINISHED";
    }

    public class StateBehaviour : MonoBehaviour {
        StateMachine parent_;
        public StateMachine parent => parent_ ? parent_ : (parent_ = GetComponentInParent<StateMachine>());
        public bool SendEvent(string eventName) => parent.SendEvent(eventName, this);
    }

    [Serializable]
    public class StateTransition {
        public StateBehaviour from;
        public string eventName;
        public StateBehaviour to;
    }

    public class StateMachine : MonoBehaviour {
        public StateBehaviour startState;
        public List<StateTransition> transitions = new List<StateTransition>();
        public StateBehaviour enabledState { get; private set; }

        void Start() => Enter(startState);

        public bool SendEvent(string eventName, StateBehaviour sender) {
            var transition = transitions.FirstOrDefault(t => t.from == sender && t.eventName == eventName);
            if (transition == null) return false;
            Debug.Log(eventName + ": " + sender.GetType().Name + " -> " + (transition.to ? transition.to.GetType().Name : "none"));
            sender.enabled = false;
            Enter(transition.to);
            return true;
        }

        void Enter(StateBehaviour state) {
            enabledState = state;
            if (state) state.enabled = true;
        }
    }
}
