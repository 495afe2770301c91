// Stand-in for the Unity engine's runtime services: time, input, logging, saved settings,
// resources, scenes and the plain components (camera, light, sound, animation, rendering).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime, unscaledDeltaTime;
        internal static double timeAsDouble;
        public static float time { get { return (float)timeAsDouble; } }

        internal static void Advance(float unscaled)
        {
            unscaledDeltaTime = unscaled;
            deltaTime = unscaled * timeScale;
            timeAsDouble += deltaTime;
        }

        internal static void Reset() { timeScale = 1f; timeAsDouble = 0; deltaTime = unscaledDeltaTime = 0f; }
    }

    public enum KeyCode { None, Escape, BackQuote, F10, Space, Return, Mouse0, Mouse1 }

    public static class Input
    {
        static readonly HashSet<string> pressed = new HashSet<string>(), next = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, string[]> buttonKeys = new Dictionary<string, string[]>
        {
            { "Cancel", new[] { "Escape" } }, { "Fire1", new[] { "Mouse0", "LeftControl" } }, { "Jump", new[] { "Space" } }
        };
        public static Vector3 mousePosition;

        /// <summary>Presses a key or a button for the next frame.</summary>
        public static void Press(string name) { next.Add(name); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void BeginFrame() { pressed.Clear(); pressed.UnionWith(next); next.Clear(); }
        internal static void Reset() { pressed.Clear(); next.Clear(); axes.Clear(); mousePosition = Vector3.zero; }

        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key.ToString()); }
        public static bool GetButtonDown(string buttonName) { return GetButton(buttonName); }

        /// <summary>A button is pressed by name or by one of its keys in Unity's default input settings.</summary>
        public static bool GetButton(string buttonName)
        {
            return pressed.Contains(buttonName) || (buttonKeys.TryGetValue(buttonName, out string[] keys) && Array.Exists(keys, pressed.Contains));
        }

        public static bool GetMouseButtonDown(int button) { return pressed.Contains("Mouse" + button); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Application
    {
        public static void Quit() { Debug.Log("Application.Quit"); Engine.quit = true; }
        /// <summary>
        /// Only logs the address; Unity would open it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogError(object message) { Log("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
    }

    /// <summary>Integer settings kept in a file, so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, int> values;

        public static string Path
        {
            get { return path ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-stand-in", "PlayerPrefs.txt"); }
            set { path = value; values = null; }
        }

        static Dictionary<string, int> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, int>();
            if (File.Exists(Path))
                foreach (string line in File.ReadAllLines(Path))
                {
                    string[] kv = line.Split('=');
                    if (kv.Length == 2 && int.TryParse(kv[1], out int v)) values[kv[0]] = v;
                }
            return values;
        }

        public static IDictionary<string, int> All { get { return Values(); } }

        public static int GetInt(string key, int defaultValue = 0) { return Values().TryGetValue(key, out int v) ? v : defaultValue; }

        /// <summary>
        /// Writes the whole file on every call, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
            List<string> lines = new List<string>();
            foreach (var kv in values) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(Path, lines);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Loads Resources/path.* beside the program: a TextAsset holds the file's text,
        /// other types are a blank object named after the file; no file gives null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string full = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = System.IO.Path.GetDirectoryName(full), file = System.IO.Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            string[] found = Directory.GetFiles(dir, file + ".*");
            if (found.Length == 0) return null;
            Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
            asset.name = file;
            if (asset is TextAsset text) text.text = File.ReadAllText(found[0]);
            return asset;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Material : Object { }
    public class Mesh : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool owned;

        /// <summary>The first read gives this filter its own copy of the mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (!owned && sharedMesh != null)
                {
                    sharedMesh = (Mesh)sharedMesh.Copy();
                    sharedMesh.name += " Instance";
                    owned = true;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; owned = false; }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        /// <summary>
        /// Aims as a perspective camera with a vertical field of view fixed at 2·atan(0.5), about
        /// 53 degrees, because Unity's fieldOfView (60 by default) does not exist here. For
        /// example, the top edge p.y = 1080 gives (1080 - 540) / 1080 = 0.5 of transform.up per
        /// unit of forward.
        /// </summary>
        Vector3 Direction(Vector3 p)
        {
            float h = Screen.height;
            return (transform.forward + transform.right * ((p.x - Screen.width / 2f) / h) + transform.up * ((p.y - h / 2f) / h)).normalized;
        }

        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(transform.position, Direction(pos)); }
        /// <summary>
        /// Here pos.z is a distance along the view ray, whereas Unity measures it along the
        /// camera's forward axis, so off-centre points land nearer the camera than in Unity.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 pos) { return transform.position + Direction(pos) * pos.z; }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; Debug.Log("AudioSource " + name + " plays"); }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 5f;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state = "";
        public bool playing;

        public void SetBool(string name, bool value) { bools[name] = value; }
        /// <summary>
        /// layer and normalizedTime are ignored; Unity would start the state at that point on the
        /// given layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; playing = true; }
        public void StopPlayback() { playing = false; }
    }

    public class Canvas : Behaviour { }
    public class CanvasRenderer : Component { }

    [AttributeUsage(AttributeTargets.All)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
