// Stand-in for Unity (UnityEngine): Time, Input, Resources, Application, Debug, Screen, Social and
// the attributes the scripts carry. Time moves by the frame loop's fixed step, never the wall clock;
// Input is fed by the start program's typed commands.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static float time { get; private set; }
        public static float deltaTime => fixedDeltaTime * timeScale;
        public static int frameCount { get; private set; }
        internal static void Advance() { time += deltaTime; frameCount++; }
    }

    public enum KeyCode { None, Return, Escape, Space, Backspace, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseUp = new bool[3];
        public static Vector3 mousePosition;
        public static int touchCount;
        public static bool GetKey(KeyCode k) => held.Contains(k);
        /// <summary>
        /// An unknown key name gives false in this stub, unlike Unity, which throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetKey(string k) => Enum.TryParse(k, true, out KeyCode c) && held.Contains(c);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButton(int b) => mouse[b];
        public static bool GetMouseButtonUp(int b) => mouseUp[b];
        /// <summary>The start program presses and releases keys and the mouse; a change lasts one frame as Down/Up.</summary>
        public static void SetKey(KeyCode k, bool pressed)
        {
            if (pressed && held.Add(k)) down.Add(k);
            if (!pressed && held.Remove(k)) up.Add(k);
        }
        public static void SetMouse(int b, bool pressed)
        {
            if (!pressed && mouse[b]) mouseUp[b] = true;
            mouse[b] = pressed;
        }
        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            Array.Clear(mouseUp, 0, mouseUp.Length);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Text assets come from the Resources folder beside the program; prefabs from the start program.</summary>
    public static class Resources
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        public static Object Load(string path)
        {
            if (Prefabs.TryGetValue(path, out var prefab)) return prefab;
            foreach (var ext in new[] { ".xml", ".txt", ".tsv", ".json" })
            {
                var file = Path.Combine(Folder, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
        public static Object Load(string path, Type type)
        {
            var o = Load(path);
            return type.IsInstanceOfType(o) ? o : null;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, IPhonePlayer, Android, WP8Player }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, unlike Unity, which reports the platform it is actually
        /// running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static string loadedLevelName { get; internal set; } = "";
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "village-match3");
        public static void LoadLevel(string name) => Engine.LoadScene(name, false);
        public static void LoadLevelAdditive(string name) => Engine.LoadScene(name, true);
        public static void Quit() => Engine.Quit = true;
        /// <summary>
        /// Only prints the address in this stub, while Unity opens it with the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false in this stub, unlike Unity, which gives true in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.WriteLine("[log] " + message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
        public static bool fullScreen;
        /// <summary>
        /// Takes effect at once in this stub, while Unity applies the new resolution when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    /// <summary>No platform sign-in here: the local user never authenticates.</summary>
    public static class Social
    {
        public sealed class LocalUser
        {
            public string userName = ""; public string id = "0"; public bool underage;
            /// <summary>No sign-in service here: authentication always fails.</summary>
            public void Authenticate(Action<bool> callback) => callback(false);
        }
        public static readonly LocalUser localUser = new LocalUser();
        public static void ShowAchievementsUI() => Debug.Log("Achievements are not available: not signed in");
        public static void ReportProgress(string id, double progress, Action<bool> callback) => callback(false);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Holds at most two types in this stub, while Unity's attribute also has a third field and
        /// constructor.
        /// </summary>
        public Type m_Type0, m_Type1;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
    }
}
