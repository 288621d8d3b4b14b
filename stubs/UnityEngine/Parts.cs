// Stand-in for the Unity engine's services and state holders: time, input, saved prefs, the app,
// logs, scenes, and components that record what the scripts set (animator, audio, particles...).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static float delta;
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Fixed at 0.02 s and read-only here; Unity lets scripts set it, with 0.02 as its default.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        /// <summary>Scaled; the fixed step inside FixedUpdate.</summary>
        public static float deltaTime { get { return Host.inFixedUpdate ? fixedDeltaTime : delta; } internal set { delta = value; } }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in this dictionary for the life of the process, where Unity writes them
        /// to persistent storage.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) { return prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Application
    {
        public static string identifier { get; set; } = "";
        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Debug.Log("[app] open " + url); }
        public static void Quit() { Host.QuitRequested = true; Debug.Log("[app] quit"); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            var line = message == null ? "Null" : message.ToString();
            Host.Logs.Add(line);
            if (Host.Echo) Console.WriteLine(line);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing here, while Unity unloads unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class RenderSettings
    {
        public static float fogDensity;
    }

    /// <summary>Assets are blank named placeholders.</summary>
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class Material : Object { public Material(string name) { this.name = name; } }
    public class Texture : Object { public Texture(string name) { this.name = name; } }
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        [NonSerialized] public List<string> triggers = new List<string>();
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        [NonSerialized] public bool isPlaying;
        [NonSerialized] public AudioClip lastOneShot;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Only records the clip as lastOneShot; volumeScale is ignored and no sound is made.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { lastOneShot = clip; }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] public bool isPlaying;
        /// <summary>
        /// withChildren is ignored and only this flag is set, while Unity also starts the child
        /// systems when it is true.
        /// </summary>
        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Renderer : Behaviour { }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        [NonSerialized] readonly Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points.TryGetValue(index, out var p) ? p : Vector3.zero; }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour { public CameraClearFlags clearFlags = CameraClearFlags.SolidColor; }
    public class Canvas : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
        public static void LoadScene(int sceneBuildIndex) { Host.pendingScene = Host.SceneName(sceneBuildIndex); }
        public static Scene GetActiveScene() { return Host.activeScene; }
    }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
    public class NavMeshPath { public NavMeshPathStatus status = NavMeshPathStatus.PathComplete; }

    public class NavMeshObstacle : Behaviour { public bool carving, carveOnlyStationary; }

    /// <summary>No navmesh: while enabled and not stopped it walks straight at its destination.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool isStopped;
        [NonSerialized] bool hasPath;
        [NonSerialized] Vector3 target;

        public Vector3 destination { get { return target; } set { SetDestination(value); } }
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; } }
        public bool SetDestination(Vector3 target) { this.target = target; hasPath = true; isStopped = false; return true; }

        internal void Move(float deltaTime)
        {
            if (!enabled || !hasPath || isStopped || remainingDistance <= stoppingDistance) return;
            var step = Mathf.Clamp(remainingDistance - stoppingDistance, 0f, speed * deltaTime);
            transform.LookAt(new Vector3(target.x, transform.position.y, target.z));
            transform.position = Vector3.MoveTowards(transform.position, target, step);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour
    {
        float fill = 1f;
        public Sprite sprite;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0f, 1f); } }
    }
    public class Button : Behaviour { public bool interactable = true; }
    public class ScrollRect : Behaviour { }
    public class GridLayoutGroup : Behaviour { }
}
