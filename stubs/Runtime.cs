// Stand-in for the Unity engine's runtime services (Time, Debug, PlayerPrefs, Input, Screen,
// Application, WaitForSeconds, AsyncOperation): plain C# with only the members that the scripts,
// the start and the tests call. PlayerPrefs live in memory; URLs and quitting are only logged.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Frames of 1/60 s, scaled by timeScale.</summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.log.Add(message?.ToString());
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key, int default_value = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : default_value;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string default_value = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : default_value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        /// <summary>True in the frame that the host passes the key on.</summary>
        public static bool GetKeyUp(KeyCode key) => key != KeyCode.None && Host.key == key;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 800;
        public static int sleepTimeout { get; set; }
    }

    public class AsyncOperation { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Application
    {
        public static string bundleIdentifier => "com.example.shooter";
        public static int loadedLevel => Host.loaded_level;

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit()
        {
            Debug.Log("Quit");
            Host.quit = true;
        }

        /// <summary>At the end of the frame every object goes and the scene's builder runs.</summary>
        public static void LoadLevel(int index) => Host.pending_level = index;
        public static void LoadLevel(string name) => LoadLevel(Host.index_of(name));

        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            return new AsyncOperation();
        }
    }
}
