// Stand-in for the engine's built-in components (UnityEngine): Animator with state machine
// behaviours, Rigidbody and ConstantForce, ParticleSystem, AudioSource and AudioClip, and the
// renderer and art types. Only the members the game calls, with just enough simulation for them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>One state of an animator controller, as the host sets it up: entered while its
    /// condition parameter is true (the state with no condition is the default).</summary>
    [Serializable]
    public class AnimatorState {
        public string name;
        public string condition;
        public float length = 1f;
        public string speedParameter;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
    }

    public struct AnimatorStateInfo {
        public float normalizedTime;
    }

    public abstract class StateMachineBehaviour : ScriptableObject {
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour {
        public List<AnimatorState> states = new List<AnimatorState>();
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<AnimatorState, List<StateMachineBehaviour>> running = new Dictionary<AnimatorState, List<StateMachineBehaviour>>();
        AnimatorState current;
        float normalizedTime;

        public bool isInitialized => gameObject.activeInHierarchy && enabled;
        public string currentState => current?.name;

        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v != 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? v : 0;
        public void SetTrigger(string name) { parameters[name] = 1; triggers.Add(name); }
        public void ResetTrigger(string name) { parameters[name] = 0; triggers.Remove(name); }

        /// <summary>Back to the controller's defaults: every parameter cleared, no state entered.</summary>
        public void Rebind() {
            parameters.Clear();
            triggers.Clear();
            current = null;
        }

        /// <summary>
        /// Every layer gets the same info holding only normalizedTime; Unity keeps separate, fuller
        /// info per layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = normalizedTime };

        List<StateMachineBehaviour> Behaviours(AnimatorState state) {
            if (!running.TryGetValue(state, out var list))
                running[state] = list = state.behaviours.Select(b => Instantiate(b)).ToList();
            return list;
        }

        /// <summary>
        /// The state comes from bool parameters alone, the first true condition or else the first
        /// state without one; Unity follows the controller's transitions instead.
        /// </summary>
        internal override void Simulate() {
            var next = states.FirstOrDefault(s => !string.IsNullOrEmpty(s.condition) && GetBool(s.condition))
                       ?? states.FirstOrDefault(s => string.IsNullOrEmpty(s.condition));
            if (next != current) {
                current = next;
                normalizedTime = 0;
                if (current == null) return;
                if (triggers.Remove(current.condition)) parameters[current.condition] = 0;
            }
            if (current == null) return;
            float stateSpeed = string.IsNullOrEmpty(current.speedParameter) ? 1 : GetFloat(current.speedParameter);
            normalizedTime += Time.deltaTime * stateSpeed / current.length;
            foreach (var b in Behaviours(current)) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
        }
    }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public bool isKinematic;

        internal override void Simulate() {
            if (isKinematic) return;
            // Force adds straight to velocity, as with mass 1, with no gravity, each frame; Unity
            // divides by mass, applies gravity by default and steps in fixed updates.
            foreach (var force in GetComponents<ConstantForce>().Where(f => f.enabled)) velocity += force.force * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
        }
    }

    public class ConstantForce : Behaviour {
        public Vector3 force;
    }

    public class ParticleSystem : Component {
        public bool playOnAwake;
        bool playing, emitting = true;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public EmissionModule emission => new EmissionModule(this);
        void Awake() { if (playOnAwake) playing = true; }

        public struct EmissionModule {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public class AudioClip : Object {
        public float length;
        /// <summary>
        /// Unity's AudioClip has no public constructor; here a clip is built from a name and a
        /// length.
        /// </summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop;
        bool playing;
        public float time;
        public bool isPlaying => playing;
        public void Play() { playing = clip != null; time = 0; }
        public void Stop() { playing = false; time = 0; }

        internal override void Simulate() {
            if (!playing) return;
            time += Time.unscaledDeltaTime;
            if (time < clip.length) return;
            if (loop) time %= clip.length;
            else Stop();
        }
    }

    public class Material : Object {
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component {
        public Material[] sharedMaterials = new Material[0];
    }

    public class SkinnedMeshRenderer : Renderer { }

    /// <summary>Blank placeholder art: a name and nothing else.</summary>
    public class Sprite : Object {
        public Sprite(string name) { this.name = name; }
    }
}
