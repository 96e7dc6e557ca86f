// Stand-in for Unity: objects, components, transforms and the message calls. Not Unity's code;
// written from the calls that the game makes.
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

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aLive = a, bLive = b;
            if (!aLive || !bLive) return aLive == bLive;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : false; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name in this stub; Unity's ToString adds the type in brackets after the
        /// name.
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
        public static void Destroy(Object obj) { Host.Destroy(obj); }
        public static void DestroyObject(Object obj) { Host.Destroy(obj); }
        /// <summary>
        /// Does nothing in this stub; Unity keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        public string tag = "Untagged";
        internal bool _active = true;
        public Transform transform { get; private set; }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            Host.objects.Add(this);
        }

        /// <summary>In the scene: not destroyed, active, and not part of a prefab.</summary>
        internal bool live { get { return !destroyed && _active && !transform.root.gameObject.prefab; } }

        /// <summary>An object made inactive wakes its components (Awake) when it is made active.</summary>
        public void SetActive(bool value)
        {
            _active = value;
            // Only Awake is sent, and only to components never woken; Unity also sends OnEnable
            // and OnDisable when the object is switched. The parent's state is not checked in this
            // stub, so the children of an inactive object stay live, unlike Unity's
            // activeInHierarchy.
            if (live) foreach (Component c in components.ToArray()) if (!c.awake) Host.Awaken(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(need.m_Type0) == null) AddComponent(need.m_Type0);
            Component c = Host.Create(type);
            c.Attach(this);
            components.Add(c);
            if (live) Host.Awaken(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().Where(c => !c.destroyed).ToArray();
        }

        /// <summary>
        /// Matches the whole name only; Unity's Find also accepts a path through the hierarchy,
        /// with '/' between names.
        /// </summary>
        public static GameObject Find(string name) { return Host.Live().FirstOrDefault(o => o.name == name); }
        /// <summary>
        /// In this stub, a tag that is not defined gives null here and an empty array from
        /// FindGameObjectsWithTag, unlike Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Host.Live().FirstOrDefault(o => o.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.Live().Where(o => o.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        GameObject owner;
        internal bool awake;
        internal void Attach(GameObject go) { owner = go; }
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub: switching it calls no OnEnable or OnDisable, as Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Pending { owner = this, method = methodName, at = Time.time + time }); }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position; Quaternion r = rotation;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
                position = p; rotation = r;
            }
        }
        public Transform root { get { return _parent == null ? this : _parent.root; } }

        public Vector3 position
        {
            // Ignores the parent's scale in this stub; Unity also scales localPosition by the
            // parent's lossyScale.
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.magnitude > 1e-6f) rotation = Quaternion.LookRotation(dir);
        }
        public void DetachChildren() { foreach (Transform child in children.ToArray()) child.parent = null; }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingOn;
        internal float until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The host's side of the stand-in: the scene, the frame loop, destroys, coroutines and Invoke.
    /// The player and the tests drive it; the game's code never calls it.
    /// </summary>
    public static class Host
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float at; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Pending> invokes = new List<Pending>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> doomed = new List<Object>();
        static List<Component> unstarted = new List<Component>();
        static float fixedClock;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Empties the scene and sets time, input and the GUI back to their start.</summary>
        public static void Reset()
        {
            objects.Clear(); invokes.Clear(); coroutines.Clear(); doomed.Clear(); unstarted.Clear();
            fixedClock = 0; Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
            Random.Seed(1); Input.Reset(); GUI.Reset(); Physics.Reset();
        }

        internal static IEnumerable<GameObject> Live() { return objects.Where(o => o.live).ToList(); }

        /// <summary>The objects in the scene, in the order they were made.</summary>
        public static GameObject[] Scene() { return Live().ToArray(); }

        /// <summary>Makes an object that is kept out of the scene, to be instantiated.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefab = true;
            return go;
        }

        /// <summary>Runs frames of the given length until the given seconds of real time have passed.</summary>
        public static void Run(float seconds, float frame = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frame) Frame(frame);
        }

        /// <summary>One frame: fixed steps with physics, Update, coroutines, Invoke, LateUpdate, OnGUI, destroys.</summary>
        public static void Frame(float realDelta = 0.02f)
        {
            StartPending();
            fixedClock += realDelta * Time.timeScale;
            while (fixedClock >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedClock -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                StartPending();
            }
            Time.deltaTime = realDelta * Time.timeScale;
            Time.time += Time.deltaTime;
            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && Ready(c)) Advance(c);
            coroutines.RemoveAll(c => c.done);
            foreach (Pending p in invokes.Where(p => p.at <= Time.time).ToList())
            {
                invokes.Remove(p);
                if (p.owner && p.owner.gameObject.live) Call(p.owner, p.method);
            }
            Broadcast("LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs once per frame in this stub; Unity calls it at least twice, for layout
            // and for repaint, and again for each input event.
            Broadcast("OnGUI");
            GUI.EndFrame();
            Input.EndFrame();
            foreach (Object o in doomed.ToArray()) Remove(o);
            doomed.Clear();
        }

        static void StartPending()
        {
            while (unstarted.Count > 0)
            {
                Component c = unstarted[0];
                unstarted.RemoveAt(0);
                if (c && c.gameObject.live) Call(c, "Start");
            }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in Live())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour m && m.enabled && !c.destroyed && go.live) Call(c, message);
        }

        /// <summary>Calls a message method, private or public; a returned IEnumerator runs as a coroutine.</summary>
        internal static void Call(Component target, string message, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogError(target.GetType().Name + "." + message + ": " + e.InnerException); }
        }

        static MethodInfo Find(Type type, string name, int arity)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arity);
            methods[(type, name)] = found;
            return found;
        }

        internal static bool constructing;

        /// <summary>Makes a component; as in Unity, its constructor and field initializers may make no texture.</summary>
        internal static Component Create(Type type)
        {
            constructing = true;
            try { return (Component)Activator.CreateInstance(type); }
            finally { constructing = false; }
        }

        internal static void Awaken(Component c)
        {
            c.awake = true;
            unstarted.Add(c);
            Call(c, "Awake");
        }

        internal static void Destroy(Object obj)
        {
            if (obj) doomed.Add(obj);
        }

        static void Remove(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitingOn is Coroutine inner) return inner.done;
            if (c.waitingOn is WaitForSeconds) return Time.time >= c.until - 1e-4f;
            return true;
        }

        /// <summary>Runs a coroutine on to its next wait; a finished coroutine or a done request does not wait.</summary>
        static void Advance(Coroutine c)
        {
            while (true)
            {
                // In this stub, only a destroyed owner or object ends the coroutine; Unity also
                // stops it when the object is made inactive.
                if (!c.owner || c.owner.gameObject.destroyed) { c.done = true; return; }
                try
                {
                    if (!c.routine.MoveNext()) { c.done = true; return; }
                }
                catch (Exception e)
                {
                    Debug.LogError("Coroutine of " + c.owner.GetType().Name + ": " + e);
                    c.done = true;
                    return;
                }
                c.waitingOn = c.routine.Current;
                if (c.waitingOn is Coroutine inner && inner.done) continue;
                // A WWW does not hold the coroutine in this stub; in Unity the coroutine waits
                // until the download finishes.
                if (c.waitingOn is WWW) continue;
                if (c.waitingOn is WaitForSeconds wait) c.until = Time.time + wait.seconds;
                return;
            }
        }

        /// <summary>Instantiate: clones the hierarchy, fields copied and references into the original pointed into the clone.</summary>
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Object made in map.Values)
                if (made is Component c && !(c is Transform))
                    foreach (FieldInfo f in Fields(c.GetType()))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object other)) f.SetValue(c, other);
            if (copy.live)
                foreach (Object made in map.Values.ToList())
                    if (made is Component c) Awaken(c);
            return original is Component comp ? map[comp] : copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name + (parent == null ? "(Clone)" : ""));
            copy.tag = source.tag;
            copy._active = source._active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component made = Host.Create(c.GetType());
                made.Attach(copy);
                // Copies every instance field, private ones included; Unity's Instantiate copies
                // only serialized fields, so in Unity other private fields start from their
                // initializers.
                foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(made, f.GetValue(c));
                made.name = c.name;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
    }
}
