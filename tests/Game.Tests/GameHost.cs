using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using LuaInterface;
using UnityEngine;
using Xunit;

// The engine and the Lua state are process-wide: test classes never run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    [CollectionDefinition("Game")]
    public class GameCollection
    {
    }

    /// <summary>
    /// Starts the game for tests the way player/ does (Player.Scene.Create) and runs its frames.
    /// </summary>
    public static class GameHost
    {
        // Frames Start runs at most before it gives up waiting for StartGame.
        private const int MaxStartFrames = 600;

        private static readonly FieldInfo s_inited =
            typeof(EntryPoint).GetField("m_bInited", BindingFlags.NonPublic | BindingFlags.Instance);

        private static string s_tempDir;

        /// <summary>
        /// The repository root (Assets/, lua/).
        /// </summary>
        internal static string RepoRoot
        {
            get { return Player.Scene.RepoRoot; }
        }

        /// <summary>
        /// Builds the scene with the settings ("Name=value", after the defaults NoUpdate=true,
        /// LuaPath=&lt;repo&gt;/lua, AssetsPath and PersistentDataPath in a fresh temp folder) and runs
        /// frames until StartGame has run. Throws, with the last error logged, when it does not.
        /// </summary>
        public static EntryPoint Start(params string[] settings)
        {
            string lastError = null;
            Application.LogCallback onLog = (condition, stackTrace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                    lastError = condition;
            };
            Application.logMessageReceived += onLog;
            try
            {
                EntryPoint entry = Boot(settings);
                for (int i = 0; i < MaxStartFrames && !IsInited(entry); ++i)
                    EngineLoop.RunFrame();
                if (!IsInited(entry))
                    throw new InvalidOperationException("the game did not start; last error: " + lastError);
                return entry;
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }

        /// <summary>
        /// Builds the scene as Start does, without running frames (for tests that drive the start
        /// themselves, e.g. answering the dialogs of the update).
        /// </summary>
        public static EntryPoint Boot(params string[] settings)
        {
            if (s_tempDir != null)
            {
                try { Directory.Delete(s_tempDir, true); } catch (IOException) { }
            }
            s_tempDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            ResetResourceLoader();

            List<string> all = new List<string>();
            all.Add("NoUpdate=true");
            all.Add("LuaPath=" + Path.Combine(RepoRoot, "lua"));
            all.Add("AssetsPath=" + Path.Combine(s_tempDir, "assets"));
            all.Add("PersistentDataPath=" + Path.Combine(s_tempDir, "persistent"));
            all.AddRange(settings);
            return Player.Scene.Create(all.ToArray());
        }

        /// <summary>
        /// The game makes the resource loader's task queues, its resource manager (cache, loading
        /// count) and cache folder once per process; the queues run on scene objects, which the
        /// engine reset of each start destroys. They are made anew, as in a fresh process.
        /// </summary>
        private static void ResetResourceLoader()
        {
            const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
            Type loader = typeof(AssetUtility.ResourceLoader);
            Type manager = typeof(AssetUtility.ResourceManager);
            loader.GetField("m_taskQueue", statics).SetValue(null, new TaskQueue("ResourceLoader"));
            loader.GetField("m_priorityTaskQueue", statics).SetValue(null, new PriorityTaskQueue("PriorityResourceLoader"));
            loader.GetField("m_CachePath", statics).SetValue(null, null);
            manager.GetField("m_instance", statics).SetValue(null, null);
            manager.GetField("m_finishLoadingTaskQueue", statics).SetValue(null, null);
            manager.GetField("m_LoadingResourceCount", statics).SetValue(null, 0);
        }

        /// <summary>
        /// True once InitGame has called StartGame (EntryPoint.m_bInited).
        /// </summary>
        internal static bool IsInited(EntryPoint entry)
        {
            return (bool)s_inited.GetValue(entry);
        }

        /// <summary>
        /// The game's Lua state.
        /// </summary>
        public static IntPtr L
        {
            get { return wLua.L.L; }
        }

        public static void Frames(int n)
        {
            EngineLoop.Run(n);
        }

        /// <summary>
        /// Hands a C# object to Lua as the global name, pushed as the game's bindings push it (as
        /// an object of the binding class type).
        /// </summary>
        public static void Global(string name, object obj, string type)
        {
            LuaStatic.addGameObject2Lua(L, obj, type);
            LuaDLL.lua_setglobal(L, name);
        }

        /// <summary>
        /// The C# object behind the Lua global name.
        /// </summary>
        public static object FromLua(string name)
        {
            LuaDLL.lua_getglobal(L, name);
            object o = Funcs.GetObj(L, -1);
            LuaDLL.lua_pop(L, 1);
            return o;
        }

        /// <summary>
        /// Runs chunk in the game's Lua state and gives its first result as string, double, bool or
        /// null (other values give null). A Lua error throws LuaException with its message.
        /// </summary>
        public static object Lua(string chunk)
        {
            IntPtr l = L;
            int top = LuaDLL.lua_gettop(l);
            try
            {
                byte[] code = Encoding.UTF8.GetBytes(chunk);
                if (LuaDLL.luaL_loadbuffer(l, code, code.Length, "=GameHost.Lua") != 0
                    || LuaDLL.lua_pcall(l, 0, 1, 0) != 0)
                {
                    throw new LuaException(LuaDLL.lua_tostring(l, -1));
                }

                LuaDLL.lua_getglobal(l, "type");
                LuaDLL.lua_pushvalue(l, -2);
                LuaDLL.lua_pcall(l, 1, 1, 0);
                string type = LuaDLL.lua_tostring(l, -1);
                LuaDLL.lua_pop(l, 1);
                switch (type)
                {
                    case "string":
                        return LuaDLL.lua_tostring(l, -1);
                    case "number":
                        return LuaDLL.lua_tonumber(l, -1);
                    case "boolean":
                        return LuaDLL.lua_toboolean(l, -1);
                    default:
                        return null;
                }
            }
            finally
            {
                LuaDLL.lua_settop(l, top);
            }
        }
    }
}
