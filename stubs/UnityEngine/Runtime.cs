// Stand-in for the engine's runtime services (UnityEngine): Time, Input, Screen, Application,
// Debug, PlayerPrefs (kept in a file), Resources (text files shipped beside the game), TextAsset
// and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { None, Space, Escape }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float timeSinceLevelLoad { get; internal set; }
        internal static void Advance() => timeSinceLevelLoad += deltaTime;
    }

    /// <summary>The host sets the state before a frame; the game reads it during the frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool mouse;

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Fixed at 0 in this stub; Unity reports the touches on the screen.
        /// </summary>
        public static int touchCount => 0;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// In this stub GetKey reads the same set as GetKeyDown, so a key counts as held only in
        /// the frame after PressKey, while Unity keeps GetKey true for as long as the key is down.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only button 0 is ever reported here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;

        /// <summary>The key goes down for the next frame only.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        public static void SetMouse(bool pressed, Vector3 position) { mouse = pressed; mousePosition = position; }
        public static void SetAxis(string name, float value) => axes[name] = value;
        internal static void EndFrame() => down.Clear();
        internal static void Clear() { down.Clear(); axes.Clear(); mouse = false; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static bool isLoadingLevel { get; internal set; }
        public static int targetFrameRate { get; set; }

        /// <summary>The folder named by GAME_DATA_DIR, else a folder in the user's local data; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ragdoll-fighter");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void LoadLevel(string name) => Engine.Load(name, false);
        public static void LoadLevelAdditive(string name) => Engine.Load(name, true);
        public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Debug
    {
        /// <summary>
        /// Always false in this stub; Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        public static void Break() { }
        public static void DebugBreak() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    /// <summary>Integers and strings kept in prefs.json in the persistent data folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
        static Store store;
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }
        static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        internal static void Reload() => store = null;

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static int GetInt(string key) => Data.ints.TryGetValue(key, out int v) ? v : 0;
        public static string GetString(string key) => Data.strings.TryGetValue(key, out string v) ? v : string.Empty;
        public static void SetInt(string key, int value) { Data.strings.Remove(key); Data.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Data.ints.Remove(key); Data.strings[key] = value ?? string.Empty; Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string name, string text) { this.name = name; this.text = text; }
    }

    public static class Resources
    {
        /// <summary>The text file of that name from the Resources folder shipped beside the game, or null.</summary>
        public static Object Load(string name, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt");
            // Only TextAsset is supported, and any other type gives null in this stub, where Unity
            // loads assets of any type.
            return type == typeof(TextAsset) && File.Exists(file) ? new TextAsset(name, File.ReadAllText(file)) : null;
        }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        /// <summary>40 hex characters derived from this machine's id, the same on every run.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
            }
        }
        public static string deviceModel => "Host";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static DeviceType deviceType => DeviceType.Desktop;
    }
}
