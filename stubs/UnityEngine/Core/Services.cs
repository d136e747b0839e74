// Stand-in for UnityEngine's Time, Debug, Application, Screen, QualitySettings, Resources, TextAsset, AsyncOperation
// and SceneManagement.SceneManager (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Simulated time: fixed frames of 1/60 s.
    public static class Time
    {
        public static float deltaTime => Runtime.FrameTime * Runtime.s_TimeScale;
        public static float unscaledDeltaTime => Runtime.FrameTime;
        public static float time => (float)Runtime.s_Time;
        internal static float unscaledTime => (float)Runtime.s_UnscaledTime;
        internal static int frameCount => Runtime.s_FrameCount;

        public static float timeScale
        {
            get => Runtime.s_TimeScale;
            set
            {
                if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative");
                Runtime.s_TimeScale = value;
            }
        }
    }

    // The console's standard output is the game's screen here, so logs go to standard error.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message == null ? "Null" : message.ToString());
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// A fixed "1.0" in this stub, whereas Unity returns the version set in the player
        /// settings.
        /// </summary>
        public static string version => "1.0";

        /// <summary>
        /// Always English in this stub, whereas Unity reports the language of the operating system.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        // From the environment variable GAME_DATA_PATH; a folder under the system temp dir otherwise.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only sets EngineHost.QuitRequested in this stub, whereas a Unity player shuts the
        /// application down.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;

        internal TextAsset(string text) { m_Text = text; }

        public string text => m_Text;

        public override string ToString() => m_Text;
    }

    // Loads `Resources/<path>.*` next to the running assembly; text files become TextAssets.
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ClearCache() => s_Cache.Clear();

        public static Object Load(string path)
        {
            if (s_Cache.TryGetValue(path, out Object cached) && cached) return cached;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string full = Path.Combine(dir, path.Replace('/', Path.DirectorySeparatorChar));
            string folder = Path.GetDirectoryName(full);
            string file = Path.GetFileName(full);
            if (!Directory.Exists(folder)) return null;
            foreach (string candidate in Directory.GetFiles(folder, file + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(candidate) != file || candidate.EndsWith(".meta")) continue;
                // Any matching file other than a .meta is read as text and wrapped in a TextAsset
                // in this stub, whereas Unity returns the asset type its importer produced.
                var asset = new TextAsset(File.ReadAllText(candidate)) { name = file };
                s_Cache[path] = asset;
                return asset;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        // Every live object of the type, inactive ones too.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var list = new List<Object>();
            // Only objects in Runtime.s_Live are searched in this stub, whereas Unity's version
            // also returns loaded assets.
            foreach (Object o in Runtime.s_Live)
                if (!o.m_Destroyed && type.IsInstanceOfType(o)) list.Add(o);
            return list.ToArray();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string m_Scene;
        internal bool m_Done;

        public bool allowSceneActivation { get; set; } = true;

        public bool isDone => m_Done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class MinAttribute : Attribute
    {
        public MinAttribute(float min) { }
    }
}

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
                    AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field |
                    AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate, Inherited = false)]
    public class PreserveAttribute : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Inside a frame the load happens at the end of that frame; outside a frame (the host) at once.
        public static void LoadScene(string sceneName) => Runtime.LoadScene(sceneName);

        // The load happens at the end of the first frame in which allowSceneActivation is true.
        public static AsyncOperation LoadSceneAsync(string sceneName) => Runtime.LoadSceneAsync(sceneName);
    }
}
