/*
 * Runs EntryPoint start-up against a Lua folder built for each test. The repository's lua/ tree is
 * copied to a temp folder and the override files from Data/Start/<name> are copied over it.
 * GameHost.Start then gets key=value arguments such as LuaPath or UserName. The tests check what
 * start-up leaves in Lua globals and in ECGameSession: preload frame numbers, Game fields, tick
 * counts and times. They also check that global timers fire as frames pass, and that a Lua error
 * in preload surfaces as InvalidOperationException and stops the game from ticking.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start: EntryPoint from Awake to InitGame with the repository's lua/ scripts, the
    /// per-frame ticks, the global timers from Lua, a failing preload, the robot preload.
    /// </summary>
    [Collection("Game")]
    public class StartTests
    {
        // A copy of the repository's lua/ with the files of Data/Start/<name> laid over it.
        private static string LuaWith(string name)
        {
            // A GUID in the folder name gives every call its own fresh copy, so tests never see
            // each other's overrides.
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-lua-" + Guid.NewGuid().ToString("N"));
            // The base tree is copied first so the overlay that follows can replace any file of
            // the same relative path.
            CopyTree(Path.Combine(GameHost.RepoRoot, "lua"), dir);
            CopyTree(Path.Combine(GameHost.RepoRoot, "tests", "Game.Tests", "Data", "Start", name), dir);
            return dir;
        }

        private static void CopyTree(string from, string to)
        {
            // Walks every file in every subfolder; only files are copied, so an empty folder in
            // the source does not appear in the copy.
            foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // GetRelativePath keeps the subfolder layout, e.g. from/a/b.lua becomes
                // to/a/b.lua.
                string target = Path.Combine(to, Path.GetRelativePath(from, f));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // Overwrite is true, which is what lets the overlay replace base files.
                File.Copy(f, target, true);
            }
        }

        [Fact]
        public void StartRunsAwakeToStartGameThenTicksLuaEveryFrame()
        {
            // The arguments are key=value strings; the Start overlay's scripts record preload
            // frames and the Game fields read below.
            GameHost.Start("LuaPath=" + LuaWith("Start"), "UserName=tester", "Password=secret",
                "ServerIP=127.0.0.1", "ServerPort=29000");

            // bindings and GameUtil are registered in the state preload ran in
            Assert.Equal("function|function|function",
                GameHost.Lua("return type(GameObject.Find) .. '|' .. type(GameUtil.AddGlobalTimer) .. '|' .. type(_Vector3Ctor_)"));
            // preload was called once a frame until it returned true
            Assert.Equal("3|1|1", GameHost.Lua(
                "local f = PreloadFrames return #f .. '|' .. (f[2] - f[1]) .. '|' .. (f[3] - f[2])"));
            // Game.ServerPort joins the string as 29000 and Game.Started is true once start-up has
            // finished.
            Assert.Equal("tester|secret|127.0.0.1|29000|true", GameHost.Lua(
                "return table.concat({ Game.UserName, Game.Password, Game.ServerIP, Game.ServerPort, tostring(Game.Started) }, '|')"));
            // Start-up leaves keys 3 and 5 in the C# filter list.
            Assert.True(ECGameSession.GameDataSendFilterList.ContainsKey(3));
            Assert.True(ECGameSession.GameDataSendFilterList.ContainsKey(5));

            // Takes a snapshot first so ticks already counted during start-up do not enter the
            // difference.
            GameHost.Lua("Before = { Game.TickCount, Game.TickTime, Game.LateTickCount, Game.LateTickTime }");
            GameHost.Frames(10);
            // Divides each time delta by EngineLoop.FixedStep and rounds to the nearest whole
            // number, so 10 steps of float time still give 10. InvariantCulture prints the step
            // with a '.' decimal point, which the Lua source needs on any machine culture.
            Assert.Equal("10|10|10|10", GameHost.Lua(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "local d = {0} return (Game.TickCount - Before[1]) .. '|' .. math.floor((Game.TickTime - Before[2]) / d + 0.5)"
                + " .. '|' .. (Game.LateTickCount - Before[3]) .. '|' .. math.floor((Game.LateTickTime - Before[4]) / d + 0.5)",
                EngineLoop.FixedStep)));
        }

        [Fact]
        public void GlobalTimersFireOnceRepeatOrNever()
        {
            // After 12 frames (0.4 s), the 0.51 s once timer has not fired and the 0.21 s
            // repeating one has fired once. The 0.31 s late timer fired once, the removed one
            // never. The timer moved from 10 s to 0.05 s by SetGlobalTimer fired once. The reset
            // timer was restarted at 5 frames (about 0.17 s), so it is due near 0.48 s. By 30
            // frames (1.0 s), the repeating timer has fired 4 times (1.0 / 0.21 rounds down to 4)
            // and the reset timer once.
            GameHost.Start();
            // A frame is 1/30 s. AddGlobalTimer's second argument is bOnce (EntryPoint.AddTimer).
            GameHost.Lua(@"
                T = { once = 0, loop = 0, late = 0, gone = 0, set = 0, reset = 0 }
                local function count(k) return function() T[k] = T[k] + 1 end end
                GameUtil.AddGlobalTimer(0.51, true, count('once'))
                GameUtil.AddGlobalTimer(0.21, false, function(self) self.loop = self.loop + 1 end, T)
                GameUtil.AddGlobalLateTimer(0.31, true, count('late'))
                GameUtil.RemoveGlobalTimer(GameUtil.AddGlobalTimer(0.11, false, count('gone')))
                GameUtil.SetGlobalTimer(GameUtil.AddGlobalTimer(10, true, count('set')), 0.05)
                T.resetId = GameUtil.AddGlobalTimer(0.31, true, count('reset'))");
            // The fourth argument to AddGlobalTimer is handed to the callback as self, which is
            // why the repeating timer can count into T.loop.
            string counts = "return table.concat({ T.once, T.loop, T.late, T.gone, T.set, T.reset }, '|')";

            GameHost.Frames(5);
            GameHost.Lua("GameUtil.ResetGlobalTimer(T.resetId)");   // its 0.31 s start again now
            GameHost.Frames(7);
            Assert.Equal("0|1|1|0|1|0", GameHost.Lua(counts));
            GameHost.Frames(18);
            Assert.Equal("1|4|1|0|1|1", GameHost.Lua(counts));
        }

        [Theory]
        [InlineData("PreloadError", "preload failed on purpose")]
        [InlineData("PreloadLoadError", "preload module failed on purpose")]
        public void PreloadWithLuaErrorIsLoggedAndTheGameNeverTicks(string luaFolder, string message)
        {
            // Start raises InvalidOperationException, and its message carries the Lua error text
            // for both a failing preload call and a module that fails to load.
            InvalidOperationException e = Assert.Throws<InvalidOperationException>(
                () => GameHost.Start("LuaPath=" + LuaWith(luaFolder)));
            Assert.Contains(message, e.Message);

            // Thirty frames after the failure the entry point is still not inited, TickCount stays
            // 0 and Game.Started is false.
            GameHost.Frames(30);
            Assert.False(GameHost.IsInited(EntryPoint.Instance));
            Assert.Equal("0|false", GameHost.Lua("return Game.TickCount .. '|' .. tostring(Game.Started)"));
        }

        [Fact]
        public void RobotRequiresRobotPreloadInstead()
        {
            // With IsRobot=true, start-up leaves Robot.r_preload in package.loaded, and
            // EntryPointConfig.IsRobot reads true from Lua.
            GameHost.Start("IsRobot=true");
            Assert.Equal("true|true", GameHost.Lua(
                "return tostring(package.loaded['Robot.r_preload'] ~= nil) .. '|' .. tostring(require('EntryPointConfig').IsRobot)"));
        }
    }
}
