// Stand-in for the engine's host loop (not engine API the game calls): it keeps the scene's
// objects, runs Awake/OnEnable/Start/Update/LateUpdate/OnDisable, coroutines and engine
// components each frame, copies prefabs for Instantiate, and delivers taps. The example and the
// tests drive it the way the engine would after loading a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public static class Host {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public static float frameTime = 1f / 60f;

        /// <summary>Unloads the scene and every engine-side registry, as a fresh start would.</summary>
        public static void Reset() {
            foreach (var o in objects) { o.destroyed = true; o.components.ForEach(c => c.destroyed = true); }
            objects.Clear();
            coroutines.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Resources.Clear();
            Debug.messages.Clear();
            Random.InitState(1);
            PathologicalGames.PoolManager.Pools.Clear();
            Heyzap.HeyzapAds.mediationTestSuiteRequests = 0;
        }

        /// <summary>An asset object: it gets no frames; Instantiate copies it into the scene.</summary>
        public static GameObject Prefab(string name, params Type[] components) {
            var go = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray()) { isAsset = true };
            foreach (var t in components.Where(t => t != typeof(RectTransform))) go.AddComponent(t);
            return go;
        }

        /// <summary>A scene object, optionally under a parent; build a hierarchy inactive and activate its root last.</summary>
        public static GameObject Make(string name, GameObject parent = null, bool active = true, params Type[] components) {
            var go = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray());
            go.SetActive(active);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            foreach (var t in components.Where(t => t != typeof(RectTransform))) go.AddComponent(t);
            return go;
        }

        /// <summary>
        /// Time advances by exactly frameTime, where Unity's frame time varies, and engine
        /// components, Rigidbody included, simulate after Update and the coroutines, while Unity
        /// steps physics before Update.
        /// </summary>
        public static void Frame() {
            Time.Advance(frameTime);
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            List<MonoBehaviour> toStart;
            while ((toStart = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>()
                       .Where(b => b.enabled && !b.started).ToList()).Count > 0) {
                foreach (var b in toStart) { b.started = true; Call(b, "Start"); }
            }
            foreach (var c in live) if (Runs(c) && c is MonoBehaviour b && b.started) Call(c, "Update");
            foreach (var co in coroutines.ToList()) {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.steppedFrame == Time.frameCount || (co.waitingFor != null && !co.waitingFor.done) || Time.time < co.resumeAt) continue;
                Step(co);
            }
            coroutines.RemoveAll(co => co.done);
            foreach (var c in live) if (Runs(c)) c.Simulate();
            foreach (var c in live) if (Runs(c) && c is MonoBehaviour b && b.started) Call(c, "LateUpdate");
            Input.EndFrame();
        }

        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void Run(float seconds) => Frames(Mathf.CeilToInt(seconds / frameTime - 0.001f));

        /// <summary>A user's tap on an object: pointer down, up, then click, as the event system delivers them.</summary>
        public static void Tap(GameObject target) {
            // Events go straight to the target with no raycast: a covered object still gets them
            // and a handler on a parent is never found, where Unity's input module raycasts and
            // then searches up the hierarchy for a handler.
            Press(target);
            Release(target);
            ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }
        public static void Press(GameObject target) => ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
        public static void Release(GameObject target) => ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);

        /// <summary>The application gains or loses focus: OnApplicationFocus(focus) on every running script.</summary>
        public static void Focus(bool focus) {
            foreach (var c in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(Runs).ToList())
                Call(c, "OnApplicationFocus", focus);
        }

        static bool Runs(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        internal static MethodInfo FindMethod(Type type, string name) {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls the script's method of that name, handing it the value if it takes one; false when it has none.</summary>
        internal static bool Call(Component c, string name, object value = null) {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        internal static void Activate(Component c) {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Call(c, "OnEnable");
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive) {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) ActivateTree(go);
            else DeactivateTree(go, true);
        }

        static void ActivateTree(GameObject go) {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) {
                if (!go.activeInHierarchy) return;
                Activate(c);
            }
            foreach (var child in go.transform.children.ToList()) ActivateTree(child.gameObject);
        }

        static void DeactivateTree(GameObject go, bool root) {
            if (!root && !go.activeSelf) return;
            foreach (var c in go.components.ToList())
                if (c.awoken && (!(c is Behaviour b) || b.enabled)) Call(c, "OnDisable");
            StopCoroutines(co => co.owner != null && co.owner.gameObject == go);
            foreach (var child in go.transform.children.ToList()) DeactivateTree(child.gameObject, false);
        }

        /// <summary>
        /// The object is gone at once here, its OnDisable and OnDestroy run inside this call;
        /// Unity's Destroy takes effect only after the current Update loop.
        /// </summary>
        internal static void Destroy(Object obj) {
            if (!obj) return;
            if (obj is GameObject go) {
                if (go.activeInHierarchy) DeactivateTree(go, true);
                go.transform.parent?.children.Remove(go.transform);
                MarkDestroyed(go);
            } else if (obj is Component c) {
                if (c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Call(c, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            } else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go) {
            foreach (var child in go.transform.children.ToList()) MarkDestroyed(child.gameObject);
            foreach (var c in go.components) { if (c.awoken) Call(c, "OnDestroy"); c.destroyed = true; }
            go.destroyed = true;
            objects.Remove(go);
            StopCoroutines(co => co.owner != null && co.owner.gameObject == go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which) {
            foreach (var co in coroutines.Where(which)) co.done = true;
        }

        static void Step(Coroutine co) {
            co.steppedFrame = Time.frameCount;
            co.waitingFor = null;
            co.resumeAt = 0;
            if (!co.routine.MoveNext()) { co.done = true; return; }
            switch (co.routine.Current) {
                case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; break;
                case Coroutine inner: co.waitingFor = inner; break;
                case IEnumerator nested: co.waitingFor = StartCoroutine(co.owner, nested); break;
            }
        }

        internal static T Copy<T>(T original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace) where T : Object {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            // A copied ScriptableObject gets no Awake or OnEnable here; Unity calls both when it
            // creates the copy.
            if (original is ScriptableObject) {
                var so = (Object)Activator.CreateInstance(original.GetType());
                so.name = original.name;
                CopyFields(original, so, map);
                return (T)so;
            }
            var source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var pairs = new List<(Component, Component)>();
            var copy = Clone(source, map, pairs);
            copy.name = source.name + "(Clone)";
            copy.SetActiveSilently(false);
            foreach (var (from, to) in pairs) {
                CopyFields(from, to, map);
                if (from is Behaviour fb) ((Behaviour)to).enabledField = fb.enabledField;
            }
            if (parent != null) copy.transform.SetParent(parent, worldSpace);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs) {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = source.tag };
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add((source.transform, copy.transform));
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Skip(1)) {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (var child in source.transform.children) {
                var childCopy = Clone(child.gameObject, map, pairs);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
            for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
            }
        }

        static object Map(object value, Dictionary<Object, Object> map) {
            switch (value) {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Map(a.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Map(item, map));
                    return copy;
            }
            var type = value.GetType();
            // A field of a class type not marked Serializable keeps pointing at the original's
            // object here, so both copies share it; Unity does not serialize such a field, so the
            // clone keeps whatever its constructor set.
            if (type.IsValueType || !type.IsSerializable || value is Delegate) return value;
            var clone = Activator.CreateInstance(type, true);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
