// Stand-in for the Unity engine (UnityEngine): Time, Screen, Application, SystemInfo, QualitySettings and Debug.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)EngineHost.time;
        public static float deltaTime { get; internal set; }
        public static int frameCount => EngineHost.frame;
        internal static void Reset() { deltaTime = 0; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen;
        public static bool showCursor = true;
        /// <summary>
        /// The size changes at once here, while Unity applies a resolution switch only after the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
        internal static void Reset() { width = 1280; height = 720; fullScreen = false; showCursor = true; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 20
    }

    public static class Application
    {
        private static string dataPath;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying = true;

        // A folder of this machine under the temp folder, made when first asked for.
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Path.Combine(Path.GetTempPath(), "UnityEngine", "persistent");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        /// <summary>
        /// The address is only logged, while Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.Write("OpenURL: " + url);
        public static void Quit()
        {
            // Quitting only logs and raises a flag, while Unity's Quit closes the player.
            EngineHost.Write("Quit");
            EngineHost.QuitRequested = true;
        }
        internal static void Reset() { platform = RuntimePlatform.LinuxPlayer; isPlaying = true; dataPath = null; }
    }

    public static class SystemInfo
    {
        // Stable on one machine: a hash of its name.
        public static string deviceUniqueIdentifier { get; } =
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public static class QualitySettings
    {
        private static int level = 3;
        public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
        /// <summary>
        /// applyExpensiveChanges is ignored here, while Unity uses it to decide whether costly
        /// settings change as well.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Mathf.Clamp(index, 0, names.Length - 1);
        internal static void Reset() => level = 3;
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message);
        public static void LogWarning(object message) => Write(message);
        public static void LogError(object message) => Write(message);

        // The log keeps the message itself, without its level.
        private static void Write(object message) => EngineHost.Log.Add(message?.ToString() ?? "Null");
    }
}
