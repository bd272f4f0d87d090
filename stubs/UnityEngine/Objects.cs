// Stand-in for the Unity engine, written for this project from what its scripts call: not Unity's code.
// Objects, GameObjects, components, transforms and the frame loop that drives them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Copies the GameObject and its children; references into the copied hierarchy point at the copies.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            // Only a GameObject original is copied here: a component passed as original leaves
            // source null, unlike Unity, which copies the component's GameObject and returns the
            // matching copy of the component.
            var source = original as GameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map)
                if (pair.Key is Component from && from is not Transform)
                    CopyFields(from, (Component)pair.Value, map);
            copy.SetActive(source.activeSelf);
            return copy as T;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components.Where(c => c is not Transform))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in source.transform.children)
            {
                var childCopy = Copy(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
                childCopy.SetActive(child.gameObject.activeSelf);
            }
            return copy;
        }

        // Public and [SerializeField] fields, as Unity serializes them.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, Map(f.GetValue(from), map));
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy)) return copy;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var mapped = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) mapped.SetValue(Map(array.GetValue(i), map), i);
                return mapped;
            }
            return value;
        }

        // Removed at the end of the frame, t seconds of scaled time later.
        public static void Destroy(Object obj, float t = 0f) => PlayerLoop.timers.Add(new PlayerLoop.Timer { target = obj, time = t });

        public static T FindObjectOfType<T>() where T : Object => PlayerLoop.Live<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy) component.Activated();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var found = GetComponent<T>();
            foreach (var child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Activate();
        }

        /// <summary>
        /// Activation here only runs Activated, which gives each MonoBehaviour its Awake once.
        /// OnEnable is never called, and SetActive(false) calls no OnDisable, unlike Unity, which
        /// sends both on every change.
        /// </summary>
        void Activate()
        {
            foreach (var c in components.ToList()) c.Activated();
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Activate();
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// Removed scripts get no OnDisable or OnDestroy, unlike Unity, which calls both.
        /// </summary>
        internal void Remove()
        {
            destroyed = true;
            all.Remove(this);
            PlayerLoop.timers.RemoveAll(t => t.target == this || components.Contains(t.target));
            foreach (var child in transform.children.ToList()) child.gameObject.Remove();
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        // The object has become active in the hierarchy.
        internal virtual void Activated() { }
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time) => PlayerLoop.timers.Add(new PlayerLoop.Timer { target = this, method = methodName, time = time });

        public bool IsInvoking(string methodName) => PlayerLoop.timers.Any(t => t.target == this && t.method == methodName);

        internal override void Activated()
        {
            if (awoken) return;
            awoken = true;
            Call("Awake");
        }

        // Calls a message by name, private ones too; nothing when the script has no such method.
        internal void Call(string method, params object[] args)
        {
            var key = (GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var type = GetType(); m == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            try
            {
                m?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var p = position;
                var r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only a direct child's exact name is matched, unlike Unity, whose Find follows a
        /// slash-separated path through descendants.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
    }

    // The host's part of Unity's player loop: one call runs one frame of 0.02 s.
    public static class PlayerLoop
    {
        internal class Timer
        {
            public Object target;
            public string method;
            public float time;
        }

        internal static readonly List<Timer> timers = new List<Timer>();

        public static void Step()
        {
            Time.frameCount++;
            float dt = Time.deltaTime;
            if (dt > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame when dt is positive,
                // unlike Unity, which runs them zero or more times per frame from accumulated
                // fixed time.
                Each("FixedUpdate");
                Physics2D.Simulate(dt);
            }
            Each("Update");
            foreach (var t in timers) t.time -= dt;
            foreach (var t in timers.ToList())
                if (t.method != null && t.time <= 0 && timers.Remove(t)) ((MonoBehaviour)t.target).Call(t.method);
            if (dt > 0)
                foreach (var a in Live<Animator>())
                    if (a.gameObject.activeInHierarchy) a.Tick(dt);
            foreach (var t in timers.ToList())
                if (t.method == null && t.time <= 0 && timers.Remove(t)) (t.target as GameObject)?.Remove();
            Input.EndFrame();
        }

        static void Each(string method)
        {
            var behaviours = Live<MonoBehaviour>();
            foreach (var b in behaviours)
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Call("Start");
                }
            foreach (var b in behaviours)
                if (b.gameObject.activeInHierarchy) b.Call(method);
        }

        internal static List<T> Live<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        // A new scene: every object, timer, held key and setting of the last one is gone.
        public static void Reset()
        {
            GameObject.all.Clear();
            timers.Clear();
            Physics2D.contacts.Clear();
            Input.keys.Clear();
            Input.EndFrame();
            Time.timeScale = 1f;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
    }
}
