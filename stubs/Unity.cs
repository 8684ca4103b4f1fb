// Stand-in for the Unity engine: what the scripts call, and the host (Engine). Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = MonoBehaviour.live.Where(s => type.IsInstanceOfType(s) && s.gameObject.activeSelf).ToArray();
            var typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }
    }

    public class GameObject : Object
    {
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var script = new T { gameObject = this };
            scripts.Add(script);
            MonoBehaviour.live.Add(script);
            // Awake runs here even when the object is inactive, unlike Unity, which delays it
            // until the object is activated.
            script.Send("Awake");
            if (activeSelf) script.Send("OnEnable");
            return script;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            foreach (var script in scripts) script.Send(value ? "OnEnable" : "OnDisable");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;

        public void LookAt(Transform target)
        {
            double x = target.position.x - position.x, y = target.position.y - position.y, z = target.position.z - position.z;
            // Angles here can be negative (a target straight to the left gives yaw −90), unlike
            // Unity, whose eulerAngles reads back in 0 to 360; Rotate below also adds without
            // wrapping.
            eulerAngles = new Vector3((float)(-Math.Atan2(y, Math.Sqrt(x * x + z * z)) * 180 / Math.PI), (float)(Math.Atan2(x, z) * 180 / Math.PI), 0);
        }

        public void Rotate(Vector3 eulers) => eulerAngles = new Vector3(eulerAngles.x + eulers.x, eulerAngles.y + eulers.y, eulerAngles.z + eulers.z);
    }

    public class MonoBehaviour : Component
    {
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        internal bool started;
        readonly List<(IEnumerator routine, double at)> routines = new List<(IEnumerator, double)>();

        // The engine's messages are found by name, private ones too.
        internal void Send(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        public void StartCoroutine(IEnumerator routine)
        {
            // Only WaitForSeconds delays a routine; anything else yielded counts as no wait, so a
            // routine started in Start or Update resumes in that same frame, unlike Unity's yield
            // null, which waits a frame.
            if (routine.MoveNext()) routines.Add((routine, Engine.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal void Resume()
        {
            foreach (var r in routines.ToArray())
                if (Engine.time >= r.at) { routines.Remove(r); StartCoroutine(r.routine); }
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime => deltaTime;
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>
        /// Values live only in memory, unlike Unity's PlayerPrefs, which persists them.
        /// </summary>
        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine($"Sound: {clip.name}");
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    // The host: plays frames, and unloads the scene so that the next one starts clean.
    public static class Engine
    {
        internal static double time;

        public static void Frame(float length = 0.02f)
        {
            Time.deltaTime = length * Time.timeScale;
            time += Time.deltaTime;
            var active = MonoBehaviour.live.Where(s => s.gameObject.activeSelf).ToArray();
            foreach (var s in active.Where(s => !s.started)) { s.started = true; s.Send("Start"); }
            foreach (var s in active) s.Send("Update");
            foreach (var s in active) s.Resume();
        }

        public static void Play(float seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--) Frame();
        }

        public static void Unload()
        {
            foreach (var s in MonoBehaviour.live.Where(s => s.gameObject.activeSelf).ToArray()) s.Send("OnDisable");
            MonoBehaviour.live.Clear();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only prints; no scene is loaded or unloaded, unlike Unity.
        /// </summary>
        public static void LoadScene(string sceneName) => Console.WriteLine($"Scene: loading {sceneName}");
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
