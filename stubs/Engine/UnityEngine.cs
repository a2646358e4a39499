// Stand-in for the Unity engine (UnityEngine): its object model and player loop, only the members the game's
// scripts call. Awake runs when an object first becomes active, OnEnable/OnDisable follow SetActive and enabled,
// Start runs once before the first Update, and Time.Step (the one member beyond the engine's API) runs a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Clones keep the source's name here, while Unity names an instantiated clone with "(Clone)"
    /// appended.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Clones the whole object tree; references inside it point at the clones.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original as GameObject ?? ((Component)(Object)original).gameObject, map);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object to))
                            f.SetValue(c, to);
            if (copy.activeSelf) copy.Activate(true);
            return (T)map[original];
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, active = src.active };
            map[src] = go;
            go.components = src.components.Select(c =>
            {
                Component k = (Component)c.MemberwiseClone();
                map[c] = k;
                k.gameObject = go;
                if (k is MonoBehaviour b) { b.awake = b.started = false; MonoBehaviour.live.Add(b); }
                if (k is Transform t) { t.children = new List<Transform>(); t.parent = null; go.transform = t; }
                return k;
            }).ToList();
            foreach (Transform child in src.transform.children)
                Clone(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Only whole GameObjects can be destroyed in this stub: a component cast to GameObject
            // throws, while Unity's Destroy on a component removes just that component. The object
            // goes at the end of the first Time.Step whose time reaches Time.time + t.
            Time.destroys.Add(((GameObject)obj, Time.time + t));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>The object's own components first, then its active children's, depth-first in order.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            gameObject.Collect(found);
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b && gameObject.activeInHierarchy) b.Call(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal static List<MonoBehaviour> live = new List<MonoBehaviour>();
        internal bool awake, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = this };
            c.Resume();
            if (!c.done) Coroutine.running.Add(c);
            return c;
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Time.invokes.Add(new Time.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke() => Time.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Time.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public static void print(object message) => Debug.Log(message);

        internal void Toggle(bool on)
        {
            if (on && !awake) { awake = true; Call("Awake"); }
            if (enabled) Call(on ? "OnEnable" : "OnDisable");
        }

        /// <summary>Calls a message by name, private ones too; an IEnumerator it returns runs as a coroutine.
        /// An exception is logged, as the engine does, and the game goes on.</summary>
        internal void Call(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try
            {
                if (m.Invoke(this, m.GetParameters().Length == 0 ? null : args) is IEnumerator e) StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => all.Find(g => g.name == name && g.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            if (c is Transform t) { components[0] = t; transform = t; }
            else components.Add(c);
            if (c is MonoBehaviour b)
            {
                MonoBehaviour.live.Add(b);
                if (activeInHierarchy) b.Toggle(true);
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Activate(value);
        }

        internal void Activate(bool on)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Toggle(on);
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.active) child.gameObject.Activate(on);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
        }

        internal void Collect<T>(List<T> found)
        {
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
                if (child.gameObject.active) child.gameObject.Collect(found);
        }

        internal void Erase()
        {
            // Unlike Unity, destroying here calls neither OnDisable nor OnDestroy on the
            // behaviours. It only marks objects and components as destroyed, drops the behaviours
            // from the frame loop and cancels their Invokes.
            destroyed = true;
            all.Remove(this);
            foreach (Component c in components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour b) { MonoBehaviour.live.Remove(b); b.CancelInvoke(); }
            }
            foreach (Transform child in transform.children) child.gameObject.Erase();
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        public Vector3 eulerAngles;

        /// <summary>
        /// worldPositionStays is ignored. Only the parent links change here; there is no world
        /// position to keep, unlike Unity.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            Vector3 e = eulerAngles + axis * angle;
            // Adds axis times angle to the Euler angles and wraps each into 0 to 360. Unity
            // applies a quaternion turn about the axis instead, so results can differ once turns
            // about different axes mix.
            eulerAngles = new Vector3((e.x % 360 + 360) % 360, (e.y % 360 + 360) % 360, (e.z % 360 + 360) % 360);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class YieldInstruction
    {
        internal virtual bool Ready => true;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        readonly float until;
        public WaitForSeconds(float seconds) => until = Time.time + seconds;
        internal override bool Ready => Time.time >= until;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal static List<Coroutine> running = new List<Coroutine>();
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal int frame;
        internal override bool Ready => done;

        internal void Resume()
        {
            try { done = !routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); done = true; }
            frame = Time.frameCount;
        }
    }

    public static class Time
    {
        internal class Invocation { internal MonoBehaviour owner; internal string method; internal float at, rate; }
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<(GameObject go, float at)> destroys = new List<(GameObject, float)>();
        internal static int frameCount;
        public static float time { get; private set; }
        /// <summary>
        /// Fixed at 0.02 seconds, so Time.time is frameCount times 0.02. In Unity both are measured
        /// from real frame times.
        /// </summary>
        public static float deltaTime => 0.02f;

        /// <summary>Runs one frame: Start, Update, due Invokes, coroutines, end of frame, due Destroys.</summary>
        public static void Step()
        {
            frameCount++;
            time = frameCount * deltaTime;
            foreach (MonoBehaviour b in MonoBehaviour.live.ToArray())
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; b.Call("Start"); }
            foreach (MonoBehaviour b in MonoBehaviour.live.ToArray())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) b.Call("Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.at > time) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                i.owner.Call(i.method);
            }
            Resume(c => c.frame < frameCount && !(c.routine.Current is WaitForEndOfFrame) && (!(c.routine.Current is YieldInstruction y) || y.Ready));
            Resume(c => c.routine.Current is WaitForEndOfFrame);
            foreach ((GameObject go, float at) d in destroys.ToArray())
                if (d.at <= time) { destroys.Remove(d); d.go.transform.SetParent(null); d.go.Erase(); }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in Coroutine.running.ToArray())
                if (!c.done && !c.owner.destroyed && ready(c)) c.Resume();
            Coroutine.running.RemoveAll(c => c.done || c.owner.destroyed);
        }
    }
}
