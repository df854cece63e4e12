// Stand-in for Unity's engine (UnityEngine): Application. The host (stubs/Player) or a test sets the paths,
// platform and reachability; Quit and OpenURL are recorded for the host; LoadLevel clears the scene's objects
// (scenes themselves are not written here) and keeps those marked DontDestroyOnLoad.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, Thai = 36, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static LogCallback _registered;
        public static event LogCallback logMessageReceived;

        public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "persistent");
        public static string temporaryCachePath { get; set; } = Path.Combine(Path.GetTempPath(), "cache");
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isPlaying { get; set; } = true;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0.0";
        public static string bundleIdentifier { get; set; } = "com.example.game";
        /// <summary>
        /// Always reports 4.7.2, whereas Unity returns the version of the engine that is running.
        /// </summary>
        public static string unityVersion { get { return "4.7.2"; } }
        public static string loadedLevelName { get; private set; } = "";
        public static int loadedLevel { get; private set; }
        public static bool isLoadingLevel { get; internal set; }
        public static string lastOpenedURL { get; private set; }

        public static void RegisterLogCallback(LogCallback handler) { _registered = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { _registered = handler; }
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback a = _registered, b = logMessageReceived;
            if (a != null) a(condition, stackTrace, type);
            if (b != null) b(condition, stackTrace, type);
        }

        public static void Quit()
        {
            if (PlayerLoop.quitRequested) return;
            PlayerLoop.SendToAll("OnApplicationQuit");
            PlayerLoop.quitRequested = true;
        }
        /// <summary>
        /// Only records and logs the URL, whereas Unity opens it with the system's handler, such as
        /// the browser.
        /// </summary>
        public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL: " + url); }

        /// <summary>
        /// The level name is set to the index as text, whereas Unity records the loaded scene's own
        /// name.
        /// </summary>
        public static void LoadLevel(int index) { LoadLevel(index.ToString()); loadedLevel = index; }
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in GameObject.SceneObjects())
                if (go.transform.parent == null && !go._dontDestroy) go.DestroyNow();
            loadedLevelName = name;
            Time.timeSinceLevelLoad = 0f;
            // OnLevelWasLoaded always receives 0 here, whereas Unity passes the index of the level
            // that was loaded.
            PlayerLoop.SendToAll("OnLevelWasLoaded", 0);
        }
        public static AsyncOperation LoadLevelAsync(string name) { return LoadAsync(() => LoadLevel(name)); }
        public static void LoadLevelAdditive(string name) { loadedLevelName = name; }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return LoadAsync(() => LoadLevelAdditive(name)); }
        static AsyncOperation LoadAsync(Action load)
        {
            isLoadingLevel = true;
            GameObject host = new GameObject("LevelLoad");
            host.hideFlags = HideFlags.HideAndDontSave;
            Object.DontDestroyOnLoad(host);
            LevelLoad level = host.AddComponent<LevelLoad>();
            level.load = load;
            return level.op;
        }

        // A level loads over frames: progress climbs by 0.3 a frame up to 0.9, where it waits while
        // allowSceneActivation is false, as Unity's does.
        class LevelLoad : MonoBehaviour
        {
            internal AsyncOperation op = new AsyncOperation();
            internal Action load;
            void Update()
            {
                if (op.progress < 0.9f) { op.progress = Mathf.Min(0.9f, op.progress + 0.3f); return; }
                if (!op.allowSceneActivation) return;
                load();
                isLoadingLevel = false;
                op.isDone = true;
                Destroy(gameObject);
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = Environment.MachineName;
        public static string deviceModel { get; set; } = "stand-in";
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get; set; } = 4096;
    }
}
