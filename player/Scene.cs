// Stand-in for Unity's player (the host program): the scene's objects and EntryPoint's inspector fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The game's scene as Unity's player would load it: the SDK object "ZENROVAN" (the ZENROVAN
    /// component that InitGameCoroutine waits for), "UGCSDK" and "SensorManager" with their
    /// components, and the object "EntryPoint" with EntryPoint and
    /// SplashScreen (EntryPoint runs the splash it finds next to it). EntryPoint's inspector fields
    /// come from "Name=value" settings and are set before its Awake, as a loaded scene does.
    ///
    /// Settings that are not EntryPoint fields:
    ///   ProjectRoot=dir         the folder holding Assets/ (default: UNITY_PROJECT_ROOT, else the repository)
    ///   PersistentDataPath=dir  Application.persistentDataPath (default: UNITY_PERSISTENT_DATA_PATH,
    ///                           else &lt;temp&gt;/game-player)
    /// LuaPath defaults to the repository's lua/ folder.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// The repository root (where Assets/ and lua/ are), recorded at build time.
        /// </summary>
        public static string RepoRoot
        {
            get
            {
                foreach (AssemblyMetadataAttribute a in typeof(Scene).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>())
                {
                    if (a.Key == "RepoRoot")
                        return a.Value;
                }
                return Directory.GetCurrentDirectory();
            }
        }

        /// <summary>
        /// Resets the engine loop, creates the scene's objects with the settings applied and activates
        /// them (EntryPoint's Awake runs here). Returns the EntryPoint; the caller runs the frames.
        /// </summary>
        public static EntryPoint Create(string[] args)
        {
            Dictionary<string, string> settings = Parse(args);

            EngineLoop.Reset();

            string projectRoot;
            if (settings.TryGetValue("ProjectRoot", out projectRoot))
                settings.Remove("ProjectRoot");
            else if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PROJECT_ROOT")))
                projectRoot = RepoRoot;
            if (projectRoot != null)
                Application.ProjectRoot = Path.GetFullPath(projectRoot);

            string persistent;
            if (settings.TryGetValue("PersistentDataPath", out persistent))
                settings.Remove("PersistentDataPath");
            else if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
                persistent = Path.Combine(Path.GetTempPath(), "game-player");
            if (persistent != null)
                Application.PersistentRoot = Path.GetFullPath(persistent);

            if (!settings.ContainsKey("LuaPath"))
                settings["LuaPath"] = Path.Combine(RepoRoot, "lua");
            // A given AssetsPath is a folder of the device's storage: it exists before the game runs.
            string assetsPath;
            if (settings.TryGetValue("AssetsPath", out assetsPath) && assetsPath.Length > 0)
                Directory.CreateDirectory(assetsPath);

            GameObject sdkObj = new GameObject("ZENROVAN");
            sdkObj.SetActive(false);
            sdkObj.AddComponent<ZENROVAN>();
            // the video SDK and the sensors, which Java's messages reach by name
            new GameObject("UGCSDK").AddComponent<UGCSDK>();
            new GameObject("SensorManager").AddComponent<SensorManager>();

            GameObject mainObj = new GameObject("EntryPoint");
            mainObj.SetActive(false);
            EntryPoint entry = mainObj.AddComponent<EntryPoint>();
            mainObj.AddComponent<SplashScreen>();
            foreach (KeyValuePair<string, string> s in settings)
                SetField(entry, s.Key, s.Value);

            sdkObj.SetActive(true);
            mainObj.SetActive(true);
            return entry;
        }

        /// <summary>
        /// "Name=value" arguments by name; a later one of the same name wins.
        /// </summary>
        public static Dictionary<string, string> Parse(string[] args)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            if (args == null)
                return settings;
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                if (eq <= 0)
                    throw new ArgumentException("setting is not Name=value: " + arg);
                settings[arg.Substring(0, eq)] = arg.Substring(eq + 1);
            }
            return settings;
        }

        // Sets the public instance field of EntryPoint named name, converting value to its type.
        static void SetField(EntryPoint entry, string name, string value)
        {
            FieldInfo field = typeof(EntryPoint).GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (field == null)
                throw new ArgumentException("EntryPoint has no public field " + name);

            object v;
            Type t = field.FieldType;
            if (t == typeof(string))
                v = value;
            else if (t == typeof(bool))
                v = value == "1" || bool.Parse(value);
            else if (t.IsEnum)
                v = Enum.Parse(t, value, true);
            else
                v = Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
            field.SetValue(entry, v);
        }
    }
}
