// Stand-in for the Unity engine's object model (not Unity itself): objects, components, the
// messages Unity sends them, coroutines, time, and a frame loop that the example and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>
        /// Unlike Unity, which destroys at the end of the frame and, when given a component,
        /// removes only that component, this stub tears down the whole GameObject at once, children
        /// first, even when a component is passed.
        /// </summary>
        public static void Destroy(Object obj) {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null || go.destroyed) return;
            go.SetActive(false);
            foreach (Transform child in go.transform.children.ToList()) Destroy(child.gameObject);
            go.transform.SetParent(null);
            foreach (Component c in go.components) { if (c is Behaviour b && b.awoken) Engine.Send(b, "OnDestroy"); c.destroyed = true; }
            go.destroyed = true;
            Engine.objects.Remove(go);
        }

        public static T[] FindObjectsOfType<T>() where T : Component {
            return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public static bool operator ==(Object a, Object b) {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name = "New Game Object") {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Activate(value);
        }

        // Sends Awake, OnEnable or OnDisable down the part of the hierarchy whose activity changed.
        internal void Activate(bool on) {
            foreach (Behaviour b in components.OfType<Behaviour>().ToList()) {
                if (on) Engine.Wake(b);
                else if (b.enabled) Engine.Send(b, "OnDisable");
            }
            foreach (Transform child in transform.children.ToList()) if (child.gameObject.activeSelf) child.gameObject.Activate(on);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) Engine.Wake(b);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        // Positions add up along the parents; rotation and scale of the parents are not applied.
        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Unlike Unity, reparenting here sends no OnEnable or OnDisable when the move changes
        /// whether the object is active in the hierarchy.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true) {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }
    }

    public class Behaviour : Component {
        bool isEnabled = true;
        internal bool awoken, started;
        public bool enabled {
            get { return isEnabled; }
            set {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal YieldInstruction wait;
    }

    public class MonoBehaviour : Behaviour {
        /// <summary>
        /// Unity refuses to start a coroutine on an inactive GameObject; this stub runs the routine
        /// to its first yield anyway and drops it only at the next Step.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine co = new Coroutine { owner = this, routine = routine };
            if (Engine.Advance(co)) Engine.coroutines.Add(co);
            return co;
        }
    }

    public class YieldInstruction {
        internal virtual bool KeepWaiting() { return false; }
    }

    /// <summary>
    /// Unity resumes after this at the end of the current frame; here it acts like any other yield
    /// and resumes in the next Step, after Update.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction {
        readonly double until;
        public WaitForSeconds(float seconds) { until = Time.clock + seconds; }
        internal override bool KeepWaiting() { return Time.clock < until - 1e-4; }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        internal static double clock;
        public static float time { get { return (float)clock; } }
        public static float timeScale = 1f;
    }

    /// <summary>
    /// The frame loop that Unity would run: the example and the tests step it.
    /// </summary>
    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs after the scripts' Update each frame (tweens, scene loads).</summary>
        public static event Action Ticked;
        /// <summary>Lets the stand-in packages drop their static state.</summary>
        public static event Action Resetting;

        public static void Step(float seconds = 1f / 60f) {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.clock += Time.deltaTime;
            List<Coroutine> waiting = coroutines.ToList();
            foreach (Behaviour b in Live()) if (!b.started && b.enabled) { b.started = true; Send(b, "Start"); }
            foreach (Behaviour b in Live()) if (b.started && b.enabled) Send(b, "Update");
            Ticked?.Invoke();
            foreach (Coroutine co in waiting)
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy || !Advance(co)) coroutines.Remove(co);
        }

        public static void Run(float seconds, float step = 1f / 60f) {
            for (int frames = (int)Math.Round(seconds / step); frames > 0; frames--) Step(step);
        }

        public static void Reset() {
            foreach (GameObject go in objects.ToList()) if (go.transform.parent == null) Object.Destroy(go);
            objects.Clear();
            coroutines.Clear();
            Resetting?.Invoke();
            Time.clock = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            Input.mousePosition = Vector3.zero;
            Application.systemLanguage = SystemLanguage.English;
        }

        static List<Behaviour> Live() {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Behaviour>()).ToList();
        }

        internal static void Wake(Behaviour b) {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        // Finds the message by name through the type's base classes, as Unity does; an IEnumerator
        // it returns runs as a coroutine.
        internal static void Send(Behaviour b, string message) {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method)) {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method == null) return;
            // Unity catches an exception thrown from a message and logs it; here
            // DoNotWrapExceptions lets the exception reach whoever called Send, such as Step or
            // AddComponent.
            object result = method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            if (result is IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        // Runs the coroutine up to its next yield; false once it has finished.
        internal static bool Advance(Coroutine co) {
            if (co.wait != null && co.wait.KeepWaiting()) return true;
            if (!co.routine.MoveNext()) return false;
            co.wait = co.routine.Current as YieldInstruction ?? new YieldInstruction();
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class CreateAssetMenuAttribute : Attribute {
        public string menuName { get; set; }
    }
}
