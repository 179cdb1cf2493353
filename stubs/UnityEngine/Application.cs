// Stand-in for UnityEngine (Unity engine): Application. Paths come from the project root
// (UNITY_PROJECT_ROOT, default the current directory) and UNITY_PERSISTENT_DATA_PATH; hosts and tests may set
// Application.ProjectRoot and Application.PersistentRoot. The platform is Android.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Serves Application from static state that can be changed. Most platform queries give fixed
    /// values. Log messages go at once to the threaded handlers. They go to the other handlers on
    /// the frame loop's thread, posted through EngineLoop when the message was logged on another
    /// thread.
    /// </summary>
    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_ProjectRoot;
        static string s_PersistentRoot;
        static LogCallback s_RegisteredHandler;
        static LogCallback s_RegisteredThreadedHandler;

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        // ---- stand-in settings (not Unity API) ----

        public static string ProjectRoot
        {
            get
            {
                if (s_ProjectRoot == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_PROJECT_ROOT");
                    s_ProjectRoot = string.IsNullOrEmpty(env) ? Directory.GetCurrentDirectory() : env;
                }
                return s_ProjectRoot;
            }
            set { s_ProjectRoot = value == null ? null : value.TrimEnd('/'); }
        }

        public static string PersistentRoot
        {
            get
            {
                if (s_PersistentRoot == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    s_PersistentRoot = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "unity-persistent") : env;
                }
                return s_PersistentRoot;
            }
            set { s_PersistentRoot = value == null ? null : value.TrimEnd('/'); }
        }

        internal static bool HasLogListeners
        {
            get { return logMessageReceived != null || logMessageReceivedThreaded != null || s_RegisteredHandler != null || s_RegisteredThreadedHandler != null; }
        }

        [ThreadStatic] static bool s_InDispatch;

        // Threaded handlers run on the logging thread; the others run on the frame loop's thread (a log from
        // another thread reaches them at the start of the next frame). A log written by a handler is not re-sent.
        internal static void DispatchLog(string condition, string stackTrace, LogType type)
        {
            if (s_InDispatch) return;
            LogCallback threaded = logMessageReceivedThreaded;
            LogCallback regThreaded = s_RegisteredThreadedHandler;
            if (threaded != null || regThreaded != null)
            {
                s_InDispatch = true;
                try
                {
                    if (threaded != null) threaded(condition, stackTrace, type);
                    if (regThreaded != null) regThreaded(condition, stackTrace, type);
                }
                catch (Exception e) { ReportHandlerFailure(e); }
                finally { s_InDispatch = false; }
            }
            if (logMessageReceived == null && s_RegisteredHandler == null) return;
            if (EngineLoop.IsMainThread) DispatchMain(condition, stackTrace, type);
            else EngineLoop.Post(() => DispatchMain(condition, stackTrace, type));
        }

        static void DispatchMain(string condition, string stackTrace, LogType type)
        {
            LogCallback main = logMessageReceived;
            LogCallback reg = s_RegisteredHandler;
            s_InDispatch = true;
            try
            {
                if (main != null) main(condition, stackTrace, type);
                if (reg != null) reg(condition, stackTrace, type);
            }
            catch (Exception e) { ReportHandlerFailure(e); }
            finally { s_InDispatch = false; }
        }

        static void ReportHandlerFailure(Exception e)
        {
            if (EngineLoop.LogToConsole) Console.Error.WriteLine("[Exception in log callback] " + e);
        }

        // ---- Unity API ----

        public static void RegisterLogCallback(LogCallback handler) { s_RegisteredHandler = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { s_RegisteredThreadedHandler = handler; }

        public static string dataPath { get { return ProjectRoot + "/Assets"; } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static string persistentDataPath
        {
            get
            {
                string p = PersistentRoot;
                try { Directory.CreateDirectory(p); } catch (Exception) { }
                return p;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                string p = PersistentRoot + "/cache";
                try { Directory.CreateDirectory(p); } catch (Exception) { }
                return p;
            }
        }

        /// <summary>Android; the host or a test may set another platform.</summary>
        public static RuntimePlatform platform { get { return s_platform; } set { s_platform = value; } }
        static RuntimePlatform s_platform = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isWebPlayer { get { return false; } }
        /// <summary>
        /// Always true, even when platform is set to a desktop value, whereas Unity derives it from
        /// the running platform.
        /// </summary>
        public static bool isMobilePlatform { get { return true; } }
        public static bool isLoadingLevel { get { return false; } }
        public static bool genuine { get { return true; } }
        public static bool genuineCheckAvailable { get { return false; } }
        public static bool webSecurityEnabled { get { return false; } }
        public static string absoluteURL { get { return ""; } }
        public static string srcValue { get { return ""; } }
        public static int streamedBytes { get { return 0; } }
        public static int levelCount { get { return 1; } }
        public static int loadedLevel { get { return 0; } }
        public static string loadedLevelName { get { return ""; } }
        public static string unityVersion { get { return "4.7.2f1"; } }
        public static string version { get; set; } = "1.0";
        public static string bundleIdentifier { get; set; } = "com.standin.game";
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        /// <summary>
        /// Settable here, while Unity's is read-only and comes from the device.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.ChineseSimplified;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // Ends the run: EngineLoop sends OnApplicationQuit to every script and stops.
        public static void Quit() { EngineLoop.QuitRequested = true; }

        // The stand-in opens nothing; the request is logged.
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }
}
