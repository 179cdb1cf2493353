/*
 * Calls GameUtil functions from Lua, the way the game scripts do, and checks both what Lua gets
 * back and the C# objects and files they change. Each test restarts the game and makes a unique
 * temp folder, which Lua sees as the global dir. Dispose ends any protocol recording or replay and
 * deletes the folder. C# objects go in through GameHost.Global and come back through
 * GameHost.FromLua.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The GameUtil names that had no body (GameLuaInterface.RecordAndTools.cs) and the three
    // bodies nothing registered, called from Lua as the game scripts call them.
    [Collection("Game")]
    public class GameUtilTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder name.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "gameutil-" + Guid.NewGuid().ToString("N"));

        public GameUtilTests()
        {
            GameHost.Start();
            Directory.CreateDirectory(m_dir);
            // The long-bracket string means backslashes in a Windows path are not read as Lua
            // escapes.
            GameHost.Lua("dir = [[" + m_dir + "]]");
        }

        public void Dispose()
        {
            // Both are called whether or not a session is open, so a failed test does not leave a
            // file or a replay running.
            GameHost.Lua("GameUtil.RecordProtocolEnd(); GameUtil.ReplayProtocolEnd()");
            try { Directory.Delete(m_dir, true); } catch (IOException) { }
        }

        [Fact]
        public void EveryNameInGameUtilIsAFunction()
        {
            object r = GameHost.Lua(@"
                local n, bad = 0, {}
                for k, v in pairs(GameUtil) do
                    n = n + 1
                    if type(v) ~= 'function' then bad[#bad + 1] = k end
                end
                GameUtil.PrintTotalTimerTraceback()
                return table.concat({ n, #bad, GameUtil.Lerpf(0, 10, 0.25), GameUtil.LerpAngle(350, 10, 0.5) % 360,
                    select('#', GameUtil.PrintTotalTimerTraceback()) }, '|')");
            // Lerpf(0, 10, 0.25) gives 2.5. LerpAngle(350, 10, 0.5) turns the short 20° way to
            // 360, which is 0 mod 360. PrintTotalTimerTraceback returns no values, so select('#')
            // gives 0.
            Assert.Equal("228|0|2.5|0|0", r);   // the 228 names GameLuaInterface.Register.cs registers
        }

        [Fact]
        public void RecordThenReplayReturnsTheSameProtocolsInOrder()
        {
            object r = GameHost.Lua(@"
                local file = dir .. '/rec/session.prot'
                local out = {}
                out[#out + 1] = tostring(GameUtil.RecordProtocol(1, 'early'))
                out[#out + 1] = tostring(GameUtil.RecordProtocolBegin(file))
                GameUtil.RecordProtocol(26, 'move\0pos')
                GameUtil.RecordProtocolFlush()
                GameUtil.RecordProtocol(125, mtOctets.fromString('skill'))
                GameUtil.RecordProtocol(31, '')
                local recording, count = GameUtil.ReportProtocolRecord()
                out[#out + 1] = tostring(recording) .. count
                out[#out + 1] = GameUtil.RecordProtocolEnd()

                out[#out + 1] = tostring(GameUtil.ReplayProtocolBegin(file))
                for pass = 1, 2 do
                    out[#out + 1] = tostring(GameUtil.OnReplayProtocolStart())
                    while true do
                        local t, data, time = GameUtil.ReadProtocol()
                        if t == nil then break end
                        out[#out + 1] = t .. '=' .. data:gsub('%z', '~') .. (time >= 0 and '' or '!')
                    end
                end
                local _, _, replaying = GameUtil.ReportProtocolRecord()
                out[#out + 1] = tostring(replaying)
                GameUtil.ReplayProtocolEnd()
                out[#out + 1] = tostring(GameUtil.ReadProtocol())
                out[#out + 1] = tostring(GameUtil.ReplayProtocolBegin(dir .. '/missing.prot'))
                local f = io.open(dir .. '/other.txt', 'wb'); f:write('not a record'); f:close()
                out[#out + 1] = tostring(GameUtil.ReplayProtocolBegin(dir .. '/other.txt'))
                return table.concat(out, ' ')");
            // Recording before Begin gives false. Begin creates the rec subfolder and the session
            // counts three records, and RecordProtocolEnd returns that 3. Replay reads them back
            // in order, twice, after each OnReplayProtocolStart, keeping the zero byte (shown as
            // ~), the Octets bytes and the empty payload. Once replay has ended, ReadProtocol
            // gives nil, and a missing file or one that is not a record fails to open.
            Assert.Equal("false true true3 3 true true 26=move~pos 125=skill 31= true 26=move~pos 125=skill 31= true nil false false", r);
        }

        [Fact]
        public void FilesGuidAndImages()
        {
            Texture2D src = new Texture2D(4, 4);
            // Every pixel of the 4×4 gradient is different, so the crop's offsets can be checked
            // exactly.
            for (int y = 0; y < 4; y++)
                for (int x = 0; x < 4; x++)
                    src.SetPixel(x, y, new Color(x / 4f, y / 4f, 0f, 1f));
            GameHost.Global("src", src, "Texture2D");
            object r = GameHost.Lua(@"
                local g1, g2 = GameUtil.NewGUID(), GameUtil.NewGUID()
                local seed = GameUtil.GenRandomSeed()
                local made = GameUtil.CreateDirectoryForFile(dir .. '/a/b/file.txt')
                cut = GameUtil.LuaCutImage(src, 1, 2, 2, 2)
                local saved = GameUtil.SaveTex2D(cut, dir .. '/shots/cut.png')
                GameUtil.ScreenShot(function(tex) shot = tex end)
                return table.concat({ #g1, tostring(g1 ~= g2), tostring(seed >= 0 and seed % 1 == 0),
                    tostring(made), tostring(saved), tostring(GameUtil.GetDiskFreeSpace() > 0),
                    tostring(GameUtil.GetDiskFreeSpace(dir) > 0), tostring(shot) }, '|')");
            // A GUID string is 36 characters and the seed is a whole number ≥ 0.
            // CreateDirectoryForFile makes the parent folders, and SaveTex2D makes its own folder.
            // The ScreenShot callback has not run yet, so shot is nil.
            Assert.Equal("36|true|true|true|true|true|true|nil", r);
            Assert.True(Directory.Exists(Path.Combine(m_dir, "a", "b")));

            Texture2D cut = (Texture2D)GameHost.FromLua("cut");
            Assert.Equal(2, cut.width);
            Assert.Equal(src.GetPixel(1, 2), cut.GetPixel(0, 0));
            // LuaCutImage(src, 1, 2, 2, 2) starts at x 1, y 2. So cut (0,0) is src (1,2), and cut
            // (1,1) is src (2,3).
            Assert.Equal(src.GetPixel(2, 3), cut.GetPixel(1, 1));
            Texture2D back = new Texture2D(1, 1);
            Assert.True(back.LoadImage(File.ReadAllBytes(Path.Combine(m_dir, "shots", "cut.png"))));
            // The saved PNG loads back with the same pixels.
            Assert.Equal(cut.GetPixels32(), back.GetPixels32());

            // One frame lets ScreenShot call back, with a texture the size of the screen.
            GameHost.Frames(1);
            Texture2D shot = (Texture2D)GameHost.FromLua("shot");
            Assert.Equal(Screen.width, shot.width);
            Assert.Equal(Screen.height, shot.height);
        }

        [Fact]
        public void NguiDepthAndProgress()
        {
            GameObject root = new GameObject("dlg");
            int[] depths = { 3, 7, 5 };
            UIWidget[] widgets = new UIWidget[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject w = new GameObject("w" + i);
                // w2 (depth 5) hangs under w1 (depth 7); w0 (3) and w1 hang under dlg.
                w.transform.parent = i == 2 ? widgets[1].transform : root.transform;
                widgets[i] = w.AddComponent<UISprite>();
                widgets[i].depth = depths[i];
            }
            widgets[1].gameObject.SetActive(false);   // inactive widgets count too
            GameObject barGo = new GameObject("bar");
            UIProgressBar bar = barGo.AddComponent<UIProgressBar>();
            GameHost.Global("dlg", root, "GameObject");
            GameHost.Global("bar", barGo, "GameObject");

            object r = GameHost.Lua(@"
                local before = GameUtil.GetMaxNGUIDepthRecursively(dlg)
                GameUtil.AddNGUIDepthRecursively(dlg, 10)
                GameUtil.SetProgress(bar, 0.25)
                return before .. ' ' .. GameUtil.GetMaxNGUIDepthRecursively(dlg)");
            // 7 comes from the inactive w1. Adding 10 also reaches w2 under that inactive parent,
            // giving 13, 17 and 15.
            Assert.Equal("7 17", r);
            Assert.Equal(new[] { 13, 17, 15 }, widgets.Select(w => w.depth));
            Assert.Equal(0.25f, bar.value);
        }

        [Fact]
        public void ExistingTargetGroup()
        {
            // A second Start rebuilds the game with ForceGuest set, which IsForceGuest then
            // reports.
            GameHost.Start("ForceGuest=true");
            // Cleared so the asserts below see only this test's Android calls.
            AndroidJavaObject.CallLog.Clear();
            object r = GameHost.Lua(@"
                GameUtil.SetMaxResCacheCount(7)
                GameUtil.SetMaxResCacheTime(2.5)
                GameUtil.SetShakeDetectorParam(1.5, 0.2, 0.3)
                GameUtil.BeginSamp('tick'); GameUtil.EndSamp()
                GameUtil.LuaProfilerStart(); GameUtil.LuaProfilerStop()
                GameUtil.UnloadUnusedAssets()
                GameUtil.DestroyGameUpdateBackgroundDialog()
                GameUtil.YYBCheckNeedUpdate()
                GameUtil.YYBPopup()
                local v, name = GameUtil.GetProgramCurrentVersionInfo()
                return table.concat({ tostring(GameUtil.IsForceGuest()), tostring(GameUtil.IsEvaluation()),
                    tostring(GameUtil.IsRunningInEditor()), type(v) }, '|')");
            // The version value is a number only when local_version.xml exists under the streaming
            // assets.
            Assert.Equal("true|false|false|" + (File.Exists(Path.Combine(Application.streamingAssetsPath, "config", "local_version.xml")) ? "number" : "nil"), r);
            Assert.Equal(7, ResCacheMan.Instance.max_cache_count);
            Assert.Equal(2.5f, ResCacheMan.Instance.max_cache_time);
            Assert.Contains(AndroidJavaObject.CallLog, c => c.Contains("WGCheckNeedUpdate"));
            // The flag may be logged as True or true, so both spellings match.
            Assert.Contains(AndroidJavaObject.CallLog, c => c.Contains("WGStartSaveUpdate(True") || c.Contains("WGStartSaveUpdate(true"));

            // ReleaseAll: the next frame tears EntryPoint down
            EntryPoint ep = EntryPoint.Instance;
            GameHost.Lua("GameUtil.ReleaseAll()");
            try
            {
                GameHost.Frames(1);
                // Unity's == makes a destroyed EntryPoint compare equal to null.
                Assert.True(ep == null);
            }
            finally
            {
                // The static release flag is reset whether or not the assert held, so it does not
                // carry into the next test's start.
                typeof(EntryPoint).GetField("m_bReleaseAllFlag", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            }
        }

        [Fact]
        public void WrongArgumentsRaiseALuaErrorWithTraceback()
        {
            // A plain GameObject, with no texture or widget, to pass where those are expected.
            GameHost.Lua("go = GameObject.GameObject('plain')");
            object r = GameHost.Lua(@"
                local calls = {
                    RecordProtocolBegin = { nil }, RecordProtocol = { 'x', 'data' }, ReplayProtocolBegin = { {} },
                    ScreenShot = { 1 }, LuaCutImage = { go, 0, 0, 1, 1 }, SaveTex2D = { nil, 'p' },
                    CreateDirectoryForFile = { {} }, GetDiskFreeSpace = { {} }, BeginSamp = { nil },
                    GetMaxNGUIDepthRecursively = { 1 }, AddNGUIDepthRecursively = { go, 'x' }, SetProgress = { go, 0.5 },
                    SetShakeDetectorParam = { 1, 'x', 2 }, SetMaxResCacheCount = { 'x' }, SetMaxResCacheTime = { nil },
                }
                local out = {}
                for name, args in pairs(calls) do
                    local ok, err = pcall(GameUtil[name], unpack(args, 1, 5))
                    if ok or not tostring(err):find(name, 1, true) or not tostring(err):find('traceback', 1, true) then
                        out[#out + 1] = name .. ':' .. tostring(err)
                    end
                end
                return #out == 0 and 'ok' or table.concat(out, '\n')");
            // Every call gets arguments of the wrong type or nil; unpack(args, 1, 5) keeps nil
            // positions. Each call must fail with an error naming the function and carrying a
            // traceback; any that does not is listed in the result.
            Assert.Equal("ok", r);
        }
    }
}
