// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform in one scene, with the lifecycle calls made as Unity makes them.
// Engine is the host's side: it runs a frame and empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Values that Instantiate gives each copy of its own (Material, Mesh, UnityEvent).
    internal interface ICopied
    {
        /// <summary>
        /// Holds one scene: Engine.roots lists the root transforms, each GameObject lists its
        /// components, and Engine.behaviours lists every attached MonoBehaviour. An object that
        /// becomes active gets Awake once and then OnEnable, with each message found by reflection
        /// and cached per type. RunFrame sends Start once, then Update to each running behaviour,
        /// then carries out the destroys queued by Destroy. Instantiate rebuilds a tree and maps
        /// old parts to new, so references inside the copied tree point at the copies.
        /// </summary>
        object Copy();
    }

    public class Object
    {
        internal bool destroyed;
        internal virtual bool IsDestroyed => destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.IsDestroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aLive = a, bLive = b;
            return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        // Copies the object with its children and components, as a root at the original's world
        // position, then runs the lifecycle if the copy is active.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, and any other original leaves source null and
            // throws, while Unity also copies a lone component together with its object.
            GameObject source = original as GameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.CopyTree(map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    Engine.CopyFields(c, (Component)pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            if (copy.activeInHierarchy)
            {
                Engine.Activate(copy);
            }
            return copy as T;
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.pending.Add(obj);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.roots.Add(transform);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
            {
                Engine.Activate(this);
            }
            else if (was && !activeInHierarchy)
            {
                Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (activeInHierarchy)
            {
                Engine.Wake(c);
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
            }
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault(c => c);

        public T[] GetComponents<T>() where T : Component => components.OfType<T>().Where(c => c).ToArray();

        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found) where T : Component
        {
            if (!activeInHierarchy)
            {
                return;
            }
            found.AddRange(components.OfType<T>().Where(c => c));
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found);
            }
        }

        // Finds an active object by name anywhere in the scene, depth first from the roots.
        public static GameObject Find(string name)
        {
            // Only an object named exactly this string matches, whereas Unity's GameObject.Find
            // also follows a path of names joined by "/".
            return Engine.roots.Select(r => r.gameObject.FindActive(name)).FirstOrDefault(g => g != null);
        }

        GameObject FindActive(string name)
        {
            if (!activeInHierarchy)
            {
                return null;
            }
            if (this.name == name)
            {
                return this;
            }
            return transform.children.Select(c => c.gameObject.FindActive(name)).FirstOrDefault(g => g != null);
        }

        internal GameObject CopyTree(Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { layer = layer, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localScale = transform.localScale;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            foreach (Component c in components.Where(c => c && !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children.ToList())
            {
                Transform childCopy = child.gameObject.CopyTree(map).transform;
                Engine.roots.Remove(childCopy);
                childCopy._parent = copy.transform;
                copy.transform.children.Add(childCopy);
                childCopy.localPosition = child.localPosition;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool IsDestroyed => destroyed || gameObject == null || gameObject.destroyed;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                {
                    Engine.SetEnabledState(b, value);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localEulerAngles;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles
        {
            get => _localEulerAngles;
            set => _localEulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }
        public Transform parent => _parent;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        static float Wrap(float angle) => (angle % 360f + 360f) % 360f;

        internal Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        internal float worldZAngle => (_parent == null ? 0 : _parent.worldZAngle) + localEulerAngles.z;

        // World position composes the parents' positions and scales; their rotation is left out.
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
            set => localPosition = _parent == null ? value : Vector3.Divide(value - _parent.position, _parent.lossyScale);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            float angle = worldZAngle;
            bool was = gameObject.activeInHierarchy;
            (_parent == null ? Engine.roots : _parent.children).Remove(this);
            _parent = p;
            (p == null ? Engine.roots : p.children).Add(this);
            if (worldPositionStays)
            {
                position = pos;
                localScale = p == null ? scale : Vector3.Divide(scale, p.lossyScale);
                localEulerAngles = new Vector3(localEulerAngles.x, localEulerAngles.y, angle - (p == null ? 0 : p.worldZAngle));
            }
            if (!was && gameObject.activeInHierarchy)
            {
                Engine.Activate(gameObject);
            }
            else if (was && !gameObject.activeInHierarchy)
            {
                Engine.Deactivate(gameObject);
            }
        }

        // Finds a child by name, or a descendant by a path of names joined by "/".
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }
    }

    // The host's side of the engine: runs frames and empties the scene.
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pending = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static IReadOnlyList<Transform> Roots => roots;

        // One frame: Starts, then Updates, then the destroys asked for during the frame.
        public static void RunFrame()
        {
            // Each frame lasts a fixed sixtieth of a second times timeScale, whereas Unity
            // measures the real frame time.
            Time.deltaTime = Time.timeScale / 60f;
            foreach (MonoBehaviour b in behaviours.ToList().Where(Runs))
            {
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToList().Where(b => b.started && Runs(b)))
            {
                Send(b, "Update");
            }
            foreach (Object o in pending.ToList())
            {
                DestroyNow(o);
            }
            pending.Clear();
            behaviours.RemoveAll(b => !b);
        }

        // Empties the scene and resets the stand-ins' own state.
        public static void Reset()
        {
            foreach (Transform root in roots.ToList())
            {
                DestroyNow(root.gameObject);
            }
            roots.Clear();
            behaviours.Clear();
            pending.Clear();
            Time.timeScale = 1;
            Input.Reset();
            PlayerPrefs.Reset();
            DG.Tweening.ShortcutExtensions.Reset();
            MoPubAndroid.Reset();
        }

        static bool Runs(MonoBehaviour b) => b && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = m;
            }
            try
            {
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    SetEnabledState(b, true);
                }
            }
        }

        internal static void SetEnabledState(MonoBehaviour b, bool on)
        {
            if (b.onEnabled != on)
            {
                b.onEnabled = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
        }

        // Runs Awake and OnEnable on an object that has just become active, and its active children.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToList().Where(t => t.gameObject.activeSelf))
            {
                Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                SetEnabledState(b, false);
            }
            foreach (Transform child in go.transform.children.ToList().Where(t => t.gameObject.activeSelf))
            {
                Deactivate(child.gameObject);
            }
        }

        /// <summary>
        /// No OnDestroy is ever sent here, unlike Unity; a destroyed MonoBehaviour only gets
        /// OnDisable, and only if it was enabled.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (!o)
            {
                return;
            }
            if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    SetEnabledState(b, false);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)o;
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            Transform t = go.transform;
            (t.parent == null ? roots : t.parent.children).Remove(t);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ForEach(child => MarkDestroyed(child.gameObject));
        }

        // Copies a component's fields as Instantiate does: references into the copied tree point
        // at the copies, lists are new, and Material, Mesh and events are copied per instance.
        internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                // Every instance field is copied, private ones included, whereas Unity copies only
                // serialized fields and leaves the others at their initial values.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType != typeof(MonoBehaviour))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is ICopied copied)
            {
                return copied.Copy();
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
