// Stands in for the engine's runtime services: Time, Input, Screen, Application, Debug, PlayerPrefs (kept in a file) and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Time
    {
        static float s_timeScale = 1f;
        static float s_time, s_unscaledTime, s_deltaTime, s_levelLoadTime;

        public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float fixedDeltaTime { get; set; }
        public static float time { get { return s_time; } }
        public static float unscaledTime { get { return s_unscaledTime; } }
        public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }

        static Time()
        {
            fixedDeltaTime = 0.02f;
        }

        internal static void Advance()
        {
            s_deltaTime = Engine.FrameTime * s_timeScale;
            s_time += s_deltaTime;
            s_unscaledTime += Engine.FrameTime;
        }

        internal static void LevelLoaded()
        {
            s_levelLoadTime = s_time;
        }

        internal static void Reset()
        {
            s_timeScale = 1f;
            s_deltaTime = 0f;
            s_levelLoadTime = s_time;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>Pointer and keys as the host feeds them; read once a frame.</summary>
    public class Input
    {
        static bool s_held, s_wasHeld, s_requestedHeld;
        static Vector3 s_mousePosition;
        static HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get { return s_mousePosition; } }

        /// <summary>
        /// Only button 0 is ever reported; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_held && !s_wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_held && s_wasHeld; }
        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

        /// <summary>The host's pointer: mouse button 0 held or not, at a screen position.</summary>
        public static void SetPointer(bool held, Vector3 position)
        {
            s_requestedHeld = held;
            s_mousePosition = position;
        }

        /// <summary>The host's key: down for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            s_pendingKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            s_wasHeld = s_held;
            s_held = s_requestedHeld;
            s_keysDown = s_pendingKeys;
            s_pendingKeys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            s_held = s_wasHeld = s_requestedHeld = false;
            s_keysDown.Clear();
            s_pendingKeys.Clear();
        }
    }

    /// <summary>A 1080x1920 portrait phone.</summary>
    public class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        /// <summary>
        /// Fixed values; Unity reports the device's real size and density.
        /// </summary>
        public static float dpi { get { return 400f; } }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxEditor = 16
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static string s_persistentDataPath;

        /// <summary>
        /// The phone the game is made for, whose store links and board ids it holds; a player, not
        /// the editor, so no editor shortcut runs.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>The setting GAME_DATA_DIR, else a folder beside the program.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "GameData");
                    Directory.CreateDirectory(dir);
                    s_persistentDataPath = Path.GetFullPath(dir);
                }
                return s_persistentDataPath;
            }
        }

        public static void OpenURL(string url)
        {
            // Only logs the link; Unity opens it in the system browser or app.
            Debug.Log("OpenURL: " + url);
        }

        internal static void Reset()
        {
            s_persistentDataPath = null;
        }

        internal static void Log(string message, LogType type)
        {
            Console.WriteLine(message);
            LogCallback handler = logMessageReceived;
            // Handlers get an empty stack trace here, where Unity passes the real one.
            if (handler != null) handler(message, "", type);
        }
    }

    public class Debug
    {
        public static void Log(object message) { Application.Log(Text(message), LogType.Log); }
        /// <summary>
        /// The prefix becomes part of the condition that logMessageReceived handlers receive; Unity
        /// passes the message without it and tells the kind by LogType.
        /// </summary>
        public static void LogWarning(object message) { Application.Log("Warning: " + Text(message), LogType.Warning); }
        public static void LogError(object message) { Application.Log("Error: " + Text(message), LogType.Error); }
        public static void LogException(Exception exception) { Application.Log("Exception: " + exception, LogType.Exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        // The phone's build is a release build.
        public static bool isDebugBuild { get { return false; } }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }

    /// <summary>Kept in PlayerPrefs.txt under Application.persistentDataPath, written at every change.</summary>
    public class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static string s_path;

        public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (s_values == null || s_path != path)
                {
                    s_path = path;
                    s_values = new Dictionary<string, object>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length != 3) continue;
                            string key = Unescape(parts[1]), value = Unescape(parts[2]);
                            if (parts[0] == "int") s_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                            else if (parts[0] == "float") s_values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                            else s_values[key] = value;
                        }
                    }
                }
                return s_values;
            }
        }

        static void Write()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in s_values)
            {
                string type = pair.Value is int ? "int" : (pair.Value is float ? "float" : "string");
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(s_path, text.ToString(), Encoding.UTF8);
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    b.Append(n == 't' ? '\t' : (n == 'n' ? '\n' : n));
                }
                else b.Append(s[i]);
            }
            return b.ToString();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Write();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Write();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        /// <summary>
        /// Does nothing, since every change is already written to the file; in Unity, Save is what
        /// writes pending preferences to disk.
        /// </summary>
        public static void Save() { }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, ""); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }

    /// <summary>Returns what the host registered under a path, as the Resources folder would hold it.</summary>
    public sealed class Resources
    {
        static readonly Dictionary<string, List<Object>> s_assets = new Dictionary<string, List<Object>>();

        public static void Register(string path, params Object[] assets)
        {
            List<Object> list;
            if (!s_assets.TryGetValue(path, out list)) s_assets[path] = list = new List<Object>();
            list.AddRange(assets);
        }

        public static Object Load(string path)
        {
            List<Object> list;
            return s_assets.TryGetValue(path, out list) && list.Count > 0 ? list[0] : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            T[] all = LoadAll<T>(path);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            List<Object> list;
            if (s_assets.TryGetValue(path, out list))
            {
                foreach (Object o in list)
                {
                    if (o is T) found.Add((T)o);
                }
            }
            return found.ToArray();
        }
    }
}
