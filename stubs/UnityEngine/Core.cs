// Stand-in for the Unity engine (not Unity's code): objects, components, transforms, the life
// cycle of scripts and (host) the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }
        internal virtual bool alive => !destroyed;

        // As in Unity, a destroyed object equals null.
        private static bool Alive(Object o) => o is not null && o.alive;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => !(Alive(a) || Alive(b)) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here; Unity's Instantiate also accepts a component
            // and copies its object, which this cast rejects.
            GameObject copy = ((GameObject)(Object)original).Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(true);
            return (T)(Object)copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Anything but a GameObject is ignored, whereas Unity would also remove a component.
            if (obj is GameObject g) Engine.doomed.Add(g);
        }

        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal IEnumerable<GameObject> Tree => transform.children.SelectMany(c => c.gameObject.Tree).Prepend(this);
        internal static IEnumerable<T> Active<T>(IEnumerable<GameObject> objects) =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            List<MonoBehaviour> before = Active<MonoBehaviour>(Tree).ToList();
            activeSelf = value;
            foreach (MonoBehaviour b in value ? Active<MonoBehaviour>(Tree).ToList() : before) b.Enable(value);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy) b.Enable(true);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => Active<T>(Tree).FirstOrDefault();
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        // A copy of the root waits inactive until Instantiate has placed it.
        internal GameObject Copy(Transform parent)
        {
            GameObject g = new GameObject(parent is null ? name + "(Clone)" : name) { tag = tag, layer = layer };
            g.activeSelf = parent is not null && activeSelf;
            g.transform.parent = parent;
            g.transform.localPosition = transform.localPosition;
            g.transform.localRotation = transform.localRotation;
            g.transform.localScale = transform.localScale;
            g.components.AddRange(components.Select(c => c.CopyTo(g)));
            foreach (Transform child in transform.children) child.gameObject.Copy(g.transform);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool alive => gameObject.alive;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal virtual Component CopyTo(GameObject g)
        {
            // A shallow copy: fields that point into the original's hierarchy still point there,
            // whereas Unity redirects them to the copies.
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        // The scripts' callbacks are their private methods, found by name.
        internal void Call(string method)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) Engine.Safe(() => m.Invoke(this, null));
        }

        internal void Enable(bool on)
        {
            if (on && !awake)
            {
                awake = true;
                Call("Awake");
            }
            Call(on ? "OnEnable" : "OnDisable");
        }

        internal override Component CopyTo(GameObject g)
        {
            MonoBehaviour b = (MonoBehaviour)base.CopyTo(g);
            b.awake = b.started = false;
            return b;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles => localRotation.eulerAngles;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        // Setting the parent keeps the world pose.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // Parent scale plays no part in the world pose here, unlike Unity.
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : parent.rotation.inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : parent.rotation.inverse * value;
        }

        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    }

    /// <summary>
    /// (host) The engine's part: the scene's objects and the frame loop.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> waiting = new List<(MonoBehaviour, IEnumerator, double)>();
        private static double time;

        public static IReadOnlyList<GameObject> Objects => objects;

        // One frame: pending Starts, FixedUpdate, Update, coroutines whose wait is over, then the
        // objects destroyed during the frame leave the scene.
        public static void RunFrame()
        {
            List<MonoBehaviour> all = GameObject.Active<MonoBehaviour>(objects).ToList();
            foreach (MonoBehaviour b in all.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            // FixedUpdate runs exactly once per frame here, whereas Unity's count of fixed steps
            // varies.
            foreach (string method in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour b in all.Where(b => b.gameObject.activeInHierarchy)) b.Call(method);
            }
            time += Time.deltaTime;
            foreach (var w in waiting.Where(w => w.at <= time + 1e-6).ToList())
            {
                waiting.Remove(w);
                if (w.owner) Resume(w.owner, w.routine);
            }
            foreach (GameObject g in doomed.ToList()) Remove(g);
            doomed.Clear();
        }

        // Destroys every object at once, for a new scene.
        public static void Clear()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent is null).ToList()) Remove(g);
            waiting.Clear();
            doomed.Clear();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            Safe(() => more = routine.MoveNext());
            // Only WaitForSeconds delays; any other yielded value, null included, is a zero wait.
            // So a coroutine started in Update resumes within the same frame, whereas Unity waits
            // for the next.
            if (more) waiting.Add((owner, routine, time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        private static void Remove(GameObject g)
        {
            if (g.destroyed) return;
            List<GameObject> tree = g.Tree.ToList();
            // Only OnDisable is called; Unity would also call OnDestroy.
            foreach (MonoBehaviour b in GameObject.Active<MonoBehaviour>(tree).ToList()) b.Call("OnDisable");
            g.transform.parent?.children.Remove(g.transform);
            foreach (GameObject o in tree)
            {
                o.destroyed = true;
                objects.Remove(o);
            }
        }

        // An exception in a script is logged in one line, and the frame goes on.
        internal static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException t) e = t.InnerException;
                Debug.Log($"{e.GetType().Name} in {e.TargetSite?.DeclaringType?.Name}.{e.TargetSite?.Name}: {e.Message}");
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step, whereas Unity's deltaTime varies from frame to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
