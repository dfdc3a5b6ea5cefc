// Stand-in for the Unity engine (UnityEngine): time, input, screen, device facts, saved settings,
// resources, logging and scene loading, set and advanced by the host (Host.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;

        static bool _bButton, _bDown, _bUp;
        internal static bool nextButton;
        internal static Vector3 nextPosition;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is tracked here, and any other index gives false, while Unity also reports
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _bDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && _bUp;

        internal static void BeginFrame()
        {
            _bDown = nextButton && !_bButton;
            _bUp = !nextButton && _bButton;
            _bButton = nextButton;
            mousePosition = nextPosition;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size in this stub; Unity reports the actual display.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class SystemInfo
    {
        public static string graphicsDeviceName = "";
    }

    public static class QualitySettings
    {
        static int _level;

        public static void SetQualityLevel(int index) { _level = index; }
        public static int GetQualityLevel() => _level;
    }

    public enum SystemLanguage
    {
        Dutch, English, French, German, Italian, Portuguese, Slovak, Spanish, Unknown
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        static readonly Dictionary<string, SystemLanguage> _languages = new Dictionary<string, SystemLanguage>
        {
            { "nl", SystemLanguage.Dutch }, { "en", SystemLanguage.English }, { "fr", SystemLanguage.French },
            { "de", SystemLanguage.German }, { "it", SystemLanguage.Italian }, { "pt", SystemLanguage.Portuguese },
            { "sk", SystemLanguage.Slovak }, { "es", SystemLanguage.Spanish }
        };

        // From the process's UI culture, which the LANG environment variable sets.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                return _languages.TryGetValue(code, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }
    }

    // Saved settings, written through to a JSON file (PlayerPrefs.json in the working folder unless
    // the host points FilePath elsewhere) and read back on the next start.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };
        static string _path = "PlayerPrefs.json";
        static Store _store;

        public static string FilePath
        {
            get { return _path; }
            set { _path = value; _store = null; }
        }

        static Store Data => _store ??= File.Exists(_path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(_path), _options) : new Store();

        static void Save() => File.WriteAllText(_path, JsonSerializer.Serialize(_store, _options));

        public static float GetFloat(string key, float defaultValue) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetFloat(string key, float value) { Data.floats[key] = value; Save(); }
        public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
    }

    public static class Resources
    {
        // Reads Resources/<path>.json beside the game assembly into a new instance of the type.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), systemTypeInstance, new JsonSerializerOptions { IncludeFields = true });
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }

    public sealed class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();

        public static void Log(object message)
        {
            // Unity sends this to its console and player log; this stub writes to standard error
            // and drops the message when logEnabled is off.
            if (unityLogger.logEnabled) Console.Error.WriteLine(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // On the next frame the open scene is dropped and the builder the host registered under
        // this name runs.
        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.RequestScene(sceneName);
    }
}
