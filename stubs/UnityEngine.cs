// Stand-in for the Unity engine (namespace UnityEngine), not Unity itself: only the members the game's
// scripts and the start call, and Engine, the player's loop that runs their frames. Nothing is drawn;
// a click hits a named object while it is active, and what the player would see or hear is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Imitates the UnityEngine members the game's scripts call, with Engine driving frames by
    /// hand; where it departs from Unity is noted below.
    /// </summary>
    public class HideInInspector : Attribute { }
    public enum KeyCode { Escape }
    public struct Vector3 { public float x, y, z; }
    public struct Color { public float r, g, b, a; }
    public struct Ray { }
    public struct RaycastHit { public Transform transform; }

    public class GameObject {
        public string name;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Camera camera => GetComponent<Camera>();
        /// <summary>
        /// Unlike Unity, which runs Awake and OnEnable inside SetActive(true) and OnDisable inside
        /// SetActive(false), this stub only sets the flag: Awake, OnEnable and Start wait for the
        /// next Begin, and OnDisable is never sent.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Only objects active in the hierarchy are found.
        public static GameObject Find(string name) {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component {
        public Transform parent;

        // A child by name, also an inactive one.
        public Transform Find(string name) {
            return Engine.objects.Select(o => o.transform).FirstOrDefault(t => t.parent == this && t.name == name);
        }
    }

    public class MonoBehaviour : Component {
        internal bool awoken, enabledSeen, started;
        public void StartCoroutine(IEnumerator routine) { Engine.Step(routine); }
    }

    public class Camera : Component {
        /// <summary>
        /// Unity gives the first enabled camera tagged MainCamera, or null when there is none; this
        /// stub looks for an active object named "Main Camera" and throws when none is found.
        /// </summary>
        public static Camera main => GameObject.Find("Main Camera").camera;
        /// <summary>
        /// The position is ignored and an empty ray returned, unlike Unity, which builds the ray
        /// from the camera through that screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(); }
    }

    public static class Physics {
        // Hits the object clicked in this frame while it is active in the hierarchy.
        public static bool Raycast(Ray ray, out RaycastHit hit) {
            GameObject target = Engine.click == null ? null : GameObject.Find(Engine.click);
            hit = new RaycastHit { transform = target?.transform };
            return target != null;
        }
    }

    public static class Input {
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) { return Engine.key == key; }
        /// <summary>
        /// Only the left button (0) is ever reported down here, whereas Unity also reports right
        /// and middle clicks.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.click != null; }
    }

    public static class PlayerPrefs {
        public static int GetInt(string key) { return Engine.prefs.GetValueOrDefault(key) is int value ? value : 0; }
        public static void SetInt(string key, int value) { Engine.prefs[key] = value; }
        public static void SetString(string key, string value) { Engine.prefs[key] = value; }
        public static bool HasKey(string key) { return Engine.prefs.ContainsKey(key); }
    }

    public static class Application {
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) { Engine.loads.Add((name, null)); }

        public static AsyncOperation LoadLevelAdditiveAsync(string name) {
            AsyncOperation operation = new AsyncOperation();
            Engine.loads.Add((name, operation));
            return operation;
        }

        public static void OpenURL(string url) { Engine.Print("open URL " + url); }

        public static void Quit() {
            Engine.Print("application quits");
            Engine.quit = true;
        }
    }

    public class AsyncOperation { public bool isDone { get; internal set; } }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// A fixed eighth of a second per frame, where Unity's deltaTime is the measured length of the
    /// last frame.
    /// </summary>
    public static class Time { public static float deltaTime => 0.125f; }
    public static class Debug { public static void Log(object message) { Engine.Print(message.ToString()); } }
    public static class Mathf { public static int CeilToInt(float f) { return (int)Math.Ceiling(f); } }
    public static class AudioListener { public static float volume = 1; }
    public class AudioClip { public string name; }

    public class AudioSource : Component {
        public AudioClip clip;
        public float volume = 1, minDistance, dopplerLevel;
        public bool loop;
        public void Play() { PlayOneShot(clip); }
        public void PlayOneShot(AudioClip clip) { Engine.Print("sound " + clip?.name); }
    }

    // The player's loop: registered scenes, the objects of the scene loaded, PlayerPrefs kept in memory,
    // the clock, this frame's input, and what was printed.
    public static class Engine {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static readonly List<string> log = new List<string>();
        internal static readonly List<(string name, AsyncOperation operation)> loads = new List<(string, AsyncOperation)>();
        static readonly List<(IEnumerator routine, object wait, float since)> routines = new List<(IEnumerator, object, float)>();
        public static float time;
        public static KeyCode? key;
        public static string click;
        public static bool quit;

        public static void Print(string line) { log.Add(line); }

        public static void Reset() {
            objects.Clear();
            prefs.Clear();
            log.Clear();
            loads.Clear();
            routines.Clear();
            time = 0;
            key = null;
            click = null;
            quit = false;
            AudioListener.volume = 1;
        }

        public static List<MonoBehaviour> Behaviours() {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        // Calls a message such as Start or Update; an exception is printed and the game goes on.
        public static void Send(MonoBehaviour behaviour, string message) {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try {
                method?.Invoke(behaviour, null);
            } catch (TargetInvocationException e) {
                Print(e.InnerException.ToString());
            }
        }

        // A registered scene is built (added to the loaded one when additive) and started.
        public static void Load(string name, bool additive = false) {
            if (!scenes.TryGetValue(name, out Action build)) {
                Print("scene " + name + " asked for: not part of this project");
                return;
            }
            if (!additive) {
                objects.Clear();
                routines.Clear();
                Application.loadedLevelName = name;
            }
            build();
            Print("scene " + name + " loaded");
            Begin();
        }

        // One frame: this frame's input, Update on every active behaviour, coroutines resumed, then the
        // loads asked for during the frame.
        public static void Frame() {
            time += Time.deltaTime;
            Begin();
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, "Update");
            foreach (var entry in routines.ToList())
                if (Ready(entry.wait, entry.since)) {
                    routines.Remove(entry);
                    Step(entry.routine);
                }
            key = null;
            click = null;
            var asked = loads.ToList();
            loads.Clear();
            foreach (var (name, operation) in asked) {
                Load(name, operation != null);
                if (operation != null)
                    operation.isDone = true;
            }
        }

        // Awake and OnEnable for behaviours that became active, then Start before their first Update.
        static void Begin() {
            foreach (MonoBehaviour behaviour in Behaviours()) {
                bool active = behaviour.gameObject.activeInHierarchy;
                if (active && !behaviour.awoken) {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                if (active && !behaviour.enabledSeen)
                    Send(behaviour, "OnEnable");
                behaviour.enabledSeen = active;
            }
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.gameObject.activeInHierarchy && !behaviour.started) {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
        }

        // A coroutine goes on after its WaitForSeconds has passed, its AsyncOperation is done, or else the
        // next frame.
        static bool Ready(object wait, float since) {
            if (wait is WaitForSeconds seconds)
                return time >= since + seconds.seconds;
            return !(wait is AsyncOperation operation) || operation.isDone;
        }

        internal static void Step(IEnumerator routine) {
            if (routine.MoveNext())
                routines.Add((routine, routine.Current, time));
        }
    }
}
