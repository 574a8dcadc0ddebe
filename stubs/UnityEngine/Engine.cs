// A plain stand-in for the Unity engine, not the engine: the scene's frame loop, coroutines, time,
// input, level loads, player prefs and the log, with only the members that the game's scripts call,
// plus Engine, the host's part that a caller drives: one Run is one frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Ends every object and clears time, input, prefs, loads and the log: a clean scene.</summary>
        public static void Reset()
        {
            objects.ForEach(Object.Destroy);
            objects.Clear();
            coroutines.Clear();
            Time.timeScale = 1;
            Time.deltaTime = Time.time = Time.realtimeSinceStartup = 0;
            Input.mousePosition = Vector3.zero;
            Input.pressed.Clear();
            PlayerPrefs.values.Clear();
            Application.loadedLevelName = "";
            Application.loads.Clear();
            Debug.messages.Clear();
            Random.generator = new System.Random(0);
        }

        /// <summary>Sets a serialized field, private ones included, as a loaded scene would.</summary>
        public static void SetField(Object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>
        /// Runs frames: Awake for new scripts, Start before their first Update, the bodies' motion,
        /// Update, then the coroutines. Inactive and destroyed objects get nothing.
        /// </summary>
        public static void Run(int frames = 1, float seconds = 0.02f)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.deltaTime = seconds * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.realtimeSinceStartup += seconds;
                objects.RemoveAll(o => o.destroyed);
                foreach (MonoBehaviour script in Live<MonoBehaviour>().Where(s => !s.awoken))
                {
                    script.awoken = true;
                    script.Call("Awake");
                }
                foreach (MonoBehaviour script in Live<MonoBehaviour>().Where(s => s.enabled && !s.started))
                {
                    script.started = true;
                    script.Call("Start");
                }
                foreach (Rigidbody2D body in Live<Rigidbody2D>())
                    body.Move(Time.deltaTime);
                foreach (MonoBehaviour script in Live<MonoBehaviour>().Where(s => s.enabled && s.started))
                    script.Call("Update");
                foreach (Coroutine coroutine in coroutines.ToArray())
                    coroutine.Step();
                coroutines.RemoveAll(c => c.done);
                Input.pressed.Clear();
            }
        }

        static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (T component in objects.ToArray().SelectMany(o => o.components.OfType<T>()).ToArray())
                if (component != null && component.gameObject.activeSelf)
                    yield return component;
        }
    }

    public class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        float resumeAt;
        Coroutine waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        /// <summary>Runs on to the next yield, unless still waiting; stops with its object.</summary>
        internal void Step()
        {
            if (owner == null || !owner.gameObject.activeSelf)
                done = true;
            if (done || Time.time < resumeAt || waitingFor != null && !waitingFor.done)
                return;
            waitingFor = null;
            while (routines.Count > 0)
            {
                IEnumerator routine = routines.Peek();
                if (!routine.MoveNext())
                {
                    routines.Pop();
                    continue;
                }
                if (routine.Current is IEnumerator nested)
                {
                    routines.Push(nested);
                    continue;
                }
                if (routine.Current is WaitForSeconds wait)
                    resumeAt = Time.time + wait.seconds;
                waitingFor = routine.Current as Coroutine;
                return;
            }
            done = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>Unscaled frame time added up, not the wall clock, so runs repeat.</summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        /// <summary>The pointer in screen pixels; the caller moves it.</summary>
        public static Vector3 mousePosition { get; set; }
        /// <summary>The caller presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Application
    {
        /// <summary>Every load asked for, such as "LoadLevel MainScreen".</summary>
        public static readonly List<string> loads = new List<string>();
        /// <summary>The level the caller built, then the last one loaded.</summary>
        public static string loadedLevelName = "";

        /// <summary>Ends the current scene's objects; no scene files are had, so the caller builds the next.</summary>
        public static void LoadLevel(string name)
        {
            Engine.objects.ForEach(Object.Destroy);
            loadedLevelName = name;
            loads.Add("LoadLevel " + name);
        }

        public static void LoadLevelAdditive(string name) => loads.Add("LoadLevelAdditive " + name);
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Debug
    {
        public static readonly List<object> messages = new List<object>();
        public static void Log(object message) => messages.Add(message);
    }
}
