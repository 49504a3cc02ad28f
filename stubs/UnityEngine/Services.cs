// Stands in for UnityEngine's static services: Time, Debug, Application, Screen, SystemInfo, Input,
// Resources, PlayerPrefs, and the enums they use. A plain stand-in: settings are static values the
// host may set (defaults below), Time and Input follow EngineLoop's frames, Debug writes to the
// console, PlayerPrefs live in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// The watch starts when the Time class is initialized, not when the program starts as
        /// Unity counts it. So realtimeSinceStartup can start near zero long after the process
        /// began.
        /// </summary>
        private static readonly Stopwatch s_watch = Stopwatch.StartNew();
        internal static double s_time;
        private static float s_deltaTime;

        public static float deltaTime
        {
            get { return s_deltaTime; }
        }

        public static float time
        {
            get { return (float)s_time; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)s_watch.Elapsed.TotalSeconds; }
        }

        internal static void Advance(float dt)
        {
            s_deltaTime = dt;
            s_time += dt;
        }

        internal static void Reset()
        {
            s_deltaTime = 0f;
            s_time = 0;
        }
    }

    public static class Debug
    {
        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        public static void Assert(bool condition)
        {
            if (!condition)
                LogError("Assertion failed");
        }
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        private static string s_dataPath;
        private static string s_persistentDataPath;
        private static string s_temporaryCachePath;
        private static string s_streamingAssetsPath;

        private static string UnderWorkingDirectory(string relative)
        {
            return Path.Combine(Directory.GetCurrentDirectory(), relative).Replace('\\', '/');
        }

        /// <summary>Default: ./Data under the working directory.</summary>
        public static string dataPath
        {
            get { return s_dataPath ?? UnderWorkingDirectory("Data"); }
            set { s_dataPath = value; }
        }

        /// <summary>Default: ./Data/persistent under the working directory; made when read.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = s_persistentDataPath ?? UnderWorkingDirectory("Data/persistent");
                Directory.CreateDirectory(path);
                return path;
            }
            set { s_persistentDataPath = value; }
        }

        /// <summary>Default: ./Data/cache under the working directory; made when read.</summary>
        public static string temporaryCachePath
        {
            get
            {
                string path = s_temporaryCachePath ?? UnderWorkingDirectory("Data/cache");
                Directory.CreateDirectory(path);
                return path;
            }
            set { s_temporaryCachePath = value; }
        }

        /// <summary>Default: ./Data/StreamingAssets under the working directory.</summary>
        public static string streamingAssetsPath
        {
            get { return s_streamingAssetsPath ?? UnderWorkingDirectory("Data/StreamingAssets"); }
            set { s_streamingAssetsPath = value; }
        }

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        // A desktop player: the code then takes its plain file-system paths, not the Android/iOS ones.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        public static string identifier { get; set; } = "com.DefaultCompany.Game";

        public static int targetFrameRate { get; set; } = -1;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// This only prints the address; Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>
        /// With no host handler the call does nothing.
        /// </summary>
        public static void Quit()
        {
            Action quit = EngineLoop.QuitRequested;
            if (quit != null)
                quit();
        }

        // No advertising identifier on this platform: false, and the callback is not called.
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            return false;
        }
    }

    public static class Screen
    {
        private static Rect? s_safeArea;

        /// <summary>
        /// These are fixed portrait defaults that the host may set, while Unity's width and height
        /// are read-only and report the actual window.
        /// </summary>
        public static int width { get; set; } = 720;

        public static int height { get; set; } = 1280;

        /// <summary>Default: the whole screen.</summary>
        public static Rect safeArea
        {
            get { return s_safeArea ?? new Rect(0f, 0f, width, height); }
            set { s_safeArea = value; }
        }

        public static ScreenOrientation orientation { get; set; }

        public static bool autorotateToPortrait { get; set; } = true;

        public static bool autorotateToPortraitUpsideDown { get; set; } = true;

        public static bool autorotateToLandscapeLeft { get; set; } = true;

        public static bool autorotateToLandscapeRight { get; set; } = true;

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        private static string s_deviceUniqueIdentifier;

        /// <summary>
        /// These values are settable here, while Unity's SystemInfo values are read-only.
        /// </summary>
        public static string deviceModel { get; set; } = System.Runtime.InteropServices.RuntimeInformation.OSDescription;

        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;

        /// <summary>Default: a hash of the machine and user names, stable on one machine.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_deviceUniqueIdentifier == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    s_deviceUniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return s_deviceUniqueIdentifier;
            }
            set { s_deviceUniqueIdentifier = value; }
        }
    }

    // The host delivers key releases only (EngineLoop.SetKeyUp): no key is ever down.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        /// <summary>
        /// Any name gives false here, while Unity throws an ArgumentException for a key name it
        /// does not know.
        /// </summary>
        public static bool GetKeyDown(string name)
        {
            return false;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return EngineLoop.IsKeyUp(key);
        }
    }

    public static class Resources
    {
        // The asset the host registered under path (EngineLoop.RegisterResource), else null.
        public static Object Load(string path)
        {
            return EngineLoop.LoadResource(path);
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return EngineLoop.FindObjectsOfTypeAll(type);
        }
    }

    // Kept in memory, read from and written to persistentDataPath/PlayerPrefs.json.
    public static class PlayerPrefs
    {
        private sealed class Entry
        {
            public string Type { get; set; }
            public string Value { get; set; }
        }

        private static readonly object s_lock = new object();
        private static Dictionary<string, Entry> s_entries;
        private static string s_loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        // The entries of the current persistentDataPath; read again when the host changes it.
        private static Dictionary<string, Entry> Entries()
        {
            string path = FilePath;
            if (s_entries == null || s_loadedFrom != path)
            {
                s_entries = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path)) ?? new Dictionary<string, Entry>()
                    : new Dictionary<string, Entry>();
                s_loadedFrom = path;
            }
            return s_entries;
        }

        private static void Set(string key, string type, string value)
        {
            lock (s_lock)
            {
                Entries()[key] = new Entry { Type = type, Value = value };
            }
        }

        private static string Get(string key, string type)
        {
            lock (s_lock)
            {
                Entry entry;
                if (Entries().TryGetValue(key, out entry) && entry.Type == type)
                    return entry.Value;
                return null;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, "string", value);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, "string") ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            lock (s_lock)
            {
                return Entries().ContainsKey(key);
            }
        }

        /// <summary>
        /// Within this class only this call writes the file, while Unity also saves preferences on
        /// quit.
        /// </summary>
        public static void Save()
        {
            lock (s_lock)
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(Entries()));
            }
        }

        // Drops what is in memory; the next use reads the file again.
        internal static void Forget()
        {
            lock (s_lock)
            {
                s_entries = null;
                s_loadedFrom = null;
            }
        }
    }

    /// <summary>
    /// Members are numbered in declaration order, so from WindowsEditor on their numbers differ
    /// from Unity's (WindowsEditor is 3 here and 7 in Unity), and casts to int do not match.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
    }

    public enum SystemLanguage
    {
        English,
        Korean,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public enum ScreenOrientation
    {
        AutoRotation,
    }

    /// <summary>
    /// Handheld is 0 and Desktop is 1 here, while Unity numbers them 1 and 3.
    /// </summary>
    public enum DeviceType
    {
        Handheld,
        Desktop,
    }

    /// <summary>
    /// These are numbered 0 and 1 here, unlike Unity, where KeyCode values follow character codes
    /// (Escape is 27, Space is 32).
    /// </summary>
    public enum KeyCode
    {
        Escape,
        Space,
    }
}
