// Stand-in for the Unity engine, not Unity itself: the scene, its frames and the entry through
// which a host steps them, with only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's entry: Scenes is the build list, MicrophoneFiles the WAV files the microphone
    /// hears in turn, and Step runs one frame of deltaTime seconds on the stand-in's clock.
    /// </summary>
    public static class Engine
    {
        public const double FixedDeltaTime = 0.02;
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static readonly List<string> MicrophoneFiles = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
        internal static double now;
        internal static int frame;
        internal static int? sceneToLoad;
        static double fixedTime;

        /// <summary>
        /// Empties the scene, the build list and the microphone, and sets the clock back to 0.
        /// </summary>
        public static void Reset()
        {
            Clear();
            Scenes.Clear();
            MicrophoneFiles.Clear();
            Microphone.next = 0;
            now = fixedTime = frame = 0;
        }

        /// <summary>
        /// Advances the clock and runs one frame: Awake for new components, then Start, FixedUpdate
        /// for each 0.02 s passed, Update, the coroutines that are due, the due Destroys, and the
        /// scene load asked for.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            now += deltaTime;
            Each(b => !b.awoken, b => { b.awoken = true; b.Call("Awake"); });
            Each(b => !b.started, b => { b.started = true; b.Call("Start"); });
            for (; fixedTime + FixedDeltaTime <= now + 1e-9; fixedTime += FixedDeltaTime)
            {
                Each(b => b.started, b => b.Call("FixedUpdate"));
            }
            Each(b => b.started, b => b.Call("Update"));
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.gameObject.activeSelf && c.frame < frame && c.wakeAt <= now + 1e-9)
                {
                    c.Resume();
                }
            }
            foreach (var d in destroys.Where(d => d.at <= now + 1e-9).ToList())
            {
                destroys.Remove(d);
                d.target.destroyed = true;
                objects.Remove(d.target as GameObject);
            }
            if (sceneToLoad is int index)
            {
                Clear();
                Scenes[index]();
            }
        }

        static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            sceneToLoad = null;
        }

        static void Each(Func<MonoBehaviour, bool> due, Action<MonoBehaviour> call)
        {
            foreach (MonoBehaviour b in objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()))
            {
                if (b.gameObject.activeSelf && due(b))
                {
                    call(b);
                }
            }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Engine.now + t));

        /// <summary>The first component of that type on an active object of the scene.</summary>
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Objects have no parents here, so the local values are the world values.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition
        {
            get => position;
            set => position = value;
        }

        public Quaternion localRotation
        {
            get => rotation;
            set => rotation = value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public void Rotate(Vector3 axis, float angle, Space relativeTo) =>
            rotation = relativeTo == Space.Self ? rotation * Quaternion.AngleAxis(angle, axis) : Quaternion.AngleAxis(angle, axis) * rotation;

        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>Runs the routine up to its first yield now, the rest in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Resume();
            return c;
        }

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double wakeAt;

        internal void Resume()
        {
            if (!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            frame = Engine.frame;
            wakeAt = routine.Current is WaitForSeconds wait ? Engine.now + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime { get; internal set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of this frame, clears the scene and builds the one registered under index.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
