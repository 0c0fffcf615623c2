// Stand-in for the Unity engine's services that the game's scripts call: PlayerPrefs (kept in
// memory), Screen, QualitySettings, Application, Input, Time, WaitForSeconds and Debug. Their
// state belongs to the engine in Engine.cs, which sets it back on each start.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;

        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;

        public static void SetFloat(string key, float value) => values[key] = value;

        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0;

        public static void SetString(string key, string value) => values[key] = value;

        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteKey(string key) => values.Remove(key);
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        internal static readonly Resolution[] sizes =
        {
            new Resolution { width = 800, height = 600 },
            new Resolution { width = 1024, height = 768 },
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1920, height = 1080 },
        };

        public static int width { get; internal set; }

        public static int height { get; internal set; }

        public static bool fullScreen { get; internal set; }

        /// <summary>
        /// Always these four sizes, while Unity reports what the display supports.
        /// </summary>
        public static Resolution[] resolutions => (Resolution[])sizes.Clone();

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        internal static int level;

        public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        public static int GetQualityLevel() => level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, NaCl, LinuxPlayer
    }

    public static class Application
    {
        /// <summary>
        /// Fixed to LinuxPlayer whatever the host, unlike Unity, which reports the platform it runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static int loadedLevel => Engine.level;

        public static void LoadLevel(int index) => Engine.nextLevel = index;

        public static void LoadLevel(string name) => Engine.nextLevel = Engine.scenes.FindIndex(s => s.Key == name);

        public static void Quit() => Engine.quitting = true;
    }

    public static class Input
    {
        /// <summary>
        /// A key name Unity doesn't know gives false here, where Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) => Engine.keys.Contains(name);
    }

    /// <summary>The game clock: each frame moves it on by a fixed step times timeScale.</summary>
    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }

        public static float time => (float)Engine.time;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>The log goes to standard error, as the player's log would.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }
}
