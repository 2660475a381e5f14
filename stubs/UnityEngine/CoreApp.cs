// Stand-in for the engine's application services (UnityEngine.Camera, Screen, Time, Input,
// KeyCode, Application, Debug, PlayerPrefs): a portrait 1080 x 1920 screen, time and input fed by
// EngineHost, and PlayerPrefs kept in a text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return (Camera)EngineHost.components.Find(c => c is Camera && c.tag == "MainCamera" && EngineHost.Runs(c)); }
        }

        /// <summary>Perspective projection: x right, y up in pixels from the bottom-left, z the depth.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(Screen.width * 0.5f + v.x * f / v.z, Screen.height * 0.5f + v.y * f / v.z, v.z);
        }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }

        public static int height { get { return 1920; } }
    }

    public static class Time
    {
        /// <summary>Game time (scaled) at the start of this frame; in FixedUpdate, of this step.</summary>
        public static float time { get; internal set; }

        /// <summary>1/60 s times timeScale; in FixedUpdate, fixedDeltaTime.</summary>
        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime { get { return 0.02f; } }

        /// <summary>0 freezes game time, FixedUpdate, WaitForSeconds and Invoke.</summary>
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    /// <summary>Fed by EngineHost.Touch and EngineHost.KeyUp, one frame at a time.</summary>
    public static class Input
    {
        internal static bool down, up;
        internal static KeyCode keyUp;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == keyUp; }
    }

    public static class Application
    {
        public static string version { get { return "1.0"; } }

        public static string bundleIdentifier { get { return "com.example.game"; } }

        public static void OpenURL(string url) { Console.WriteLine("[URL] " + url); }

        /// <summary>Sets EngineHost.IsQuit, which ends the host's frames.</summary>
        public static void Quit()
        {
            Console.WriteLine("[App] quit");
            EngineHost.IsQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// Kept in the file named by the environment variable PLAYERPREFS_FILE (default
    /// "PlayerPrefs.txt"), one "type TAB key TAB value" line per key; read on first use and on
    /// EngineHost.Reset, written on every Set.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> data;

        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(path) ? "PlayerPrefs.txt" : path;
            }
        }

        private static Dictionary<string, object> Data
        {
            get
            {
                if (data == null)
                {
                    Load();
                }
                return data;
            }
        }

        internal static void Load()
        {
            data = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3)
                {
                    string value = Unescape(parts[2]);
                    data[Unescape(parts[1])] = parts[0] == "i" ? (object)int.Parse(value, CultureInfo.InvariantCulture) : value;
                }
            }
        }

        private static void Set(string key, object value)
        {
            Data[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in data)
            {
                string text = pair.Value is int ? ((int)pair.Value).ToString(CultureInfo.InvariantCulture) : (string)pair.Value;
                lines.Add((pair.Value is int ? "i" : "s") + "\t" + Escape(pair.Key) + "\t" + Escape(text));
            }
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Data.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Data.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key) { return Data.ContainsKey(key); }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
