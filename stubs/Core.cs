// Stand-in for the Unity engine, written for this game's scripts from their calls; not Unity's code.
// Objects, components, transforms, coroutines, messages by name, and the frame loop (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static void Destroy(Object obj) => Engine.destroying.Add(obj);

        static bool Alive(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public int layer;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Activation sends OnEnable; deactivation ends the object's coroutines.</summary>
        public void SetActive(bool value)
        {
            // SetActive here affects only this object and sends no OnDisable. Engine.Active checks
            // activeSelf alone, so children of an inactive object keep running. In Unity,
            // deactivating a parent deactivates its children in the hierarchy and sends OnDisable.
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) SendMessage("OnEnable");
            else Engine.coroutines.ForEach(c => c.done |= c.owner.gameObject == this);
        }

        public void SendMessage(string methodName, object value = null)
        {
            // When no component has the method, this does nothing, unlike Unity, whose SendMessage
            // by default logs an error.
            foreach (var behaviour in GetComponents<MonoBehaviour>()) Engine.Send(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>A child follows its parent's position, rotation and scale.</summary>
    public class Transform : Component
    {
        Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale, (a, b) => a * b);

        static Vector3 Scale(Vector3 a, Vector3 b, Func<float, float, float> f) => new Vector3(f(a.x, b.x), f(a.y, b.y), f(a.z, b.z));

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Scale(parent.lossyScale, localPosition, (a, b) => a * b);
            set => localPosition = parent == null ? value
                : Scale(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale, (a, b) => b == 0 ? 0 : a / b);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = p;
            rotation = r;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Advance();
            Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal bool done;

        internal void Advance()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                done = true;
            }
            int frames = routine.Current is WaitForSeconds wait ? (int)Math.Ceiling(wait.seconds / Time.deltaTime - 1e-3) : 1;
            resumeFrame = Engine.frame + Math.Max(frames, 1);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s here, so each Step runs FixedUpdate and Update exactly once. In Unity,
        /// deltaTime is the length of the last frame, and FixedUpdate may run zero or several times
        /// per frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
    }

    public static class Debug
    {
        /// <summary>Written to standard error, the player's log.</summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        /// <summary>
        /// Empty here; Unity draws the ray in the Scene view for duration seconds.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    /// <summary>
    /// Holds the current scene and steps its frames, each 0.02 s: Start, FixedUpdate, the physics step,
    /// Update, coroutines, pending destroys, a pending scene load.
    /// </summary>
    public static class Engine
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroying = new List<Object>();
        internal static string loading;

        public static List<GameObject> objects = new List<GameObject>();
        public static string scene { get; private set; }
        public static int frame { get; private set; }

        /// <summary>Registers the code that builds a scene, run when the scene is loaded.</summary>
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        /// <summary>Forgets the scene, its coroutines and the time.</summary>
        public static void Reset()
        {
            objects = new List<GameObject>();
            coroutines = new List<Coroutine>();
            destroying = new List<Object>();
            loading = null;
            scene = null;
            frame = 0;
        }

        /// <summary>Destroys the current scene, builds the named one, then sends Awake and OnEnable.</summary>
        public static void Load(string sceneName)
        {
            foreach (var go in objects.ToList()) DestroyNow(go);
            Physics2D.touching.Clear();
            scene = sceneName;
            builders[sceneName]();
            foreach (var go in objects.ToList())
            {
                foreach (var behaviour in go.GetComponents<MonoBehaviour>())
                {
                    // Awake goes to the components of inactive objects too, unlike Unity, which
                    // delays Awake until an object first becomes active.
                    Send(behaviour, "Awake");
                    if (go.activeSelf) Send(behaviour, "OnEnable");
                }
            }
        }

        public static void Step()
        {
            foreach (var behaviour in Active<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in Active<MonoBehaviour>()) Send(behaviour, "FixedUpdate");
            Physics2D.Simulate();
            foreach (var behaviour in Active<MonoBehaviour>()) Send(behaviour, "Update");

            foreach (var c in coroutines.ToList())
            {
                if (c.owner.destroyed) c.done = true;
                if (!c.done && frame >= c.resumeFrame) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);

            foreach (var obj in destroying.ToList())
            {
                if (obj is GameObject go) DestroyNow(go);
                else obj.destroyed = true;
            }
            destroying.Clear();

            frame++;
            if (loading != null)
            {
                string next = loading;
                loading = null;
                Load(next);
            }
        }

        /// <summary>The components of type T on the scene's active objects.</summary>
        internal static List<T> Active<T>() => objects.Where(go => go.activeSelf).SelectMany(go => go.GetComponents<T>()).ToList();

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            go.SendMessage("OnDestroy");
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
        }

        /// <summary>Calls the named method, private ones too; one without a parameter gets no argument.</summary>
        internal static void Send(MonoBehaviour target, string methodName, object value = null)
        {
            var key = (target.GetType(), methodName);
            if (!methods.TryGetValue(key, out var method))
            {
                methods[key] = method = key.Item1.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method == null || target.destroyed) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}
