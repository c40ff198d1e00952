// Stand-in for the Unity engine (a host, not rebuilt): objects with Unity's null rules, game objects
// with components and a transform tree, Instantiate/Destroy, a frame loop that calls Awake, Start,
// Update and coroutines, real or stepped time, and the few audio and asset types the plug-in touches.
#nullable enable
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly HashSet<Object> Live = new();
        private bool _destroyed;

        public Object() => Live.Add(this);

        public string name { get; set; } = "";

        public static bool operator ==(Object? a, Object? b)
        {
            bool aNull = a is null || a._destroyed, bNull = b is null || b._destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object? a, Object? b) => !(a == b);
        public static implicit operator bool(Object? exists) => exists != null;
        public override bool Equals(object? other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// Destruction happens at once here, whereas Unity defers it to the end of the frame; no
        /// OnDestroy is called (Engine.Destroy does that), and a component destroyed on its own
        /// stays in its object's component list, where Unity removes it.
        /// </summary>
        public static void Destroy(Object? obj)
        {
            if (obj is null) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.Children.ToList()) Destroy(child.gameObject);
                foreach (Component c in go.Components.ToList()) Destroy(c);
                go.transform.SetParent(null);
            }
            obj._destroyed = true;
            Live.Remove(obj);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)CloneObject(original, null);

        public static GameObject Instantiate(GameObject original, Transform parent) => (GameObject)CloneObject(original, parent);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var go = (GameObject)CloneObject(original, null);
            go.transform.position = position;
            go.transform.rotation = rotation;
            return go;
        }

        private static Object CloneObject(Object original, Transform? parent)
        {
            // A component passed here is copied alone, without its game object, whereas Unity
            // clones the component's whole object tree and returns the matching component of the
            // copy.
            if (original is not GameObject go)
            {
                var copy = (Object)original.MemberwiseClone();
                copy._destroyed = false;
                Live.Add(copy);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone = CloneTree(go, parent);
            clone.name = go.name + "(Clone)";
            Engine.Awaken(clone);
            return clone;
        }

        private static GameObject CloneTree(GameObject source, Transform? parent)
        {
            var clone = new GameObject(source.name) { ActiveSelfField = source.activeSelf };
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.SetParent(parent);
            foreach (Component c in source.Components)
            {
                if (c is Transform) continue;
                // The copy is shallow: fields that point at objects in the source tree still point
                // there after cloning, whereas Unity remaps such references to the matching
                // clones.
                var copy = (Component)c.MemberwiseClone();
                copy._destroyed = false;
                Live.Add(copy);
                copy.Attach(clone);
            }
            foreach (Transform child in source.transform.Children) CloneTree(child.gameObject, clone.transform);
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new();
        internal bool ActiveSelfField = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            new Transform().Attach(this);
        }

        public Transform transform => (Transform)Components[0];
        public bool activeSelf => ActiveSelfField;

        /// <summary>Activating an object runs Awake on the components that have not awoken yet.</summary>
        public void SetActive(bool value)
        {
            ActiveSelfField = value;
            if (value) Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.Attach(this);
            Engine.Awaken(c);
            return c;
        }

        public T? GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>()!;
            return component != null;
        }

        public T? GetComponentInParent<T>()
        {
            for (Transform? t = transform; t != null; t = t.parent)
            {
                T? found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        public T? GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        private static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeSelf) return;
            found.AddRange(go.Components.OfType<T>());
            foreach (Transform child in go.transform.Children) Collect(child.gameObject, found, includeInactive);
        }
    }

    public class Component : Object
    {
        private GameObject? _gameObject;

        public GameObject gameObject => _gameObject!;
        public Transform transform => gameObject.transform;

        internal void Attach(GameObject go)
        {
            _gameObject = go;
            name = go.name;
            go.Components.Add(this);
        }

        public T? GetComponent<T>() => gameObject.GetComponent<T>();
        public T? GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new();
        public Transform? parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// Only the parents' offsets are summed here; parent rotation and scale are ignored, unlike
        /// Unity.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// World rotation is just the local rotation in this stub, while Unity combines it with the
        /// rotations of all parents.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        /// <summary>
        /// The local position is kept, so the world position shifts with the new parent; Unity's
        /// SetParent keeps the world position by default.
        /// </summary>
        public void SetParent(Transform? newParent)
        {
            parent?.Children.Remove(this);
            parent = newParent;
            newParent?.Children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// The routine first runs at the next Frame, whereas Unity runs it at once up to its first
        /// yield; it also keeps stepping while its object is inactive and stops only when its owner
        /// is destroyed, while Unity stops it when the object is deactivated.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.Coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal float WaitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object { }

    public class Collider : Component { }

    public class AudioSource : Behaviour
    {
        public Audio.AudioMixerGroup? outputAudioMixerGroup { get; set; }
    }

    /// <summary>
    /// An asset bundle read from the plug-in's bundle data: each asset is a blank placeholder with
    /// only the gameplay fields that the data gives (read in AssetBundle.cs).
    /// </summary>
    public partial class AssetBundle : Object
    {
        internal readonly Dictionary<string, Object> Assets = new(StringComparer.Ordinal);

        public T? LoadAsset<T>(string name) where T : Object => Assets.TryGetValue(name, out Object? asset) ? asset as T : null;

        public T[] LoadAllAssets<T>() where T : Object => Assets.Values.OfType<T>().ToArray();
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.Live.OfType<T>().ToArray();
    }

    public static class Application
    {
        public static bool isBatchMode { get; set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// The engine's frame loop: Awake when a component is added, Start before its first Update,
    /// Update on every frame, coroutines stepped after the updates, and work posted from other
    /// threads run on the main thread first. Frame() takes real elapsed time; Frame(dt) steps it.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<Coroutine> Coroutines = new();
        private static readonly ConcurrentQueue<Action> Posted = new();
        private static readonly List<Component> Behaviours = new();
        private static readonly HashSet<Component> Started = new();
        private static readonly System.Diagnostics.Stopwatch Clock = System.Diagnostics.Stopwatch.StartNew();
        private static double _lastFrame;

        public static int MainThreadId { get; private set; } = Environment.CurrentManagedThreadId;

        internal static void Post(Action action) => Posted.Enqueue(action);

        internal static void Awaken(GameObject go)
        {
            foreach (Component c in go.GetComponentsInChildren<Component>(true)) Awaken(c);
        }

        internal static void Awaken(Component c)
        {
            // Only the object's own active flag is checked, whereas Unity awakens a component only
            // when its whole parent chain is active.
            if (c is not MonoBehaviour || !c.gameObject.activeSelf || Behaviours.Contains(c)) return;
            Behaviours.Add(c);
            Call(c, "Awake");
        }

        public static void Frame() => Frame((float)(Clock.Elapsed.TotalSeconds - _lastFrame));

        public static void Frame(float deltaTime)
        {
            MainThreadId = Environment.CurrentManagedThreadId;
            _lastFrame = Clock.Elapsed.TotalSeconds;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            while (Posted.TryDequeue(out Action? action)) action();

            Behaviours.RemoveAll(b => b == null);
            foreach (Component c in Behaviours.ToList())
            {
                if (c == null || !((Behaviour)c).enabled || !c.gameObject.activeSelf) continue;
                if (Started.Add(c)) Call(c, "Start");
                Call(c, "Update");
            }

            foreach (Coroutine co in Coroutines.ToList())
            {
                if (co.Owner == null) { Coroutines.Remove(co); continue; }
                if (Time.time < co.WaitUntil) continue;
                if (!co.Routine.MoveNext()) { Coroutines.Remove(co); continue; }
                if (co.Routine.Current is WaitForSeconds wait) co.WaitUntil = Time.time + wait.Seconds;
            }
        }

        /// <summary>Calls OnDestroy and destroys the object, as the engine does at exit.</summary>
        public static void Destroy(GameObject go)
        {
            foreach (Component c in go.GetComponentsInChildren<Component>(true)) Call(c, "OnDestroy");
            Object.Destroy(go);
        }

        private static void Call(Component c, string method)
        {
            for (Type? t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo? m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m == null) continue;
                m.Invoke(c, null);
                return;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new() { w = 1 };
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Ceil(float f) => (float)Math.Ceiling(f);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        internal readonly List<AudioMixerGroup> Groups = new();

        public AudioMixer(string name, params string[] groups)
        {
            this.name = name;
            foreach (string g in groups) Groups.Add(new AudioMixerGroup { name = g, audioMixer = this });
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath) =>
            Groups.Where(g => g.name.StartsWith(subPath, StringComparison.OrdinalIgnoreCase)).ToArray();
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer? audioMixer { get; internal set; }
    }
}
