/*
 * These tests drive the game's SDK, device and native bridges through a freshly started GameHost.
 * They call the Lua globals and GameUtil functions the way scripts do, and deliver Java-side
 * callbacks with SendMessage on the named GameObject. The Lua Recorder snippet installs rec(tag)
 * functions that append "tag|arg|arg" rows to the global table Got. Got and GotRows drain that
 * table, so each read shows only the calls made since the previous read. Native exports report
 * quest state and a count of quit dialogs shown, and device input is fed through Input before
 * frames are run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // SDK and device bridges, reached the way the game reaches them: the Lua globals and GameUtil
    // names the scripts call, and the Java side's callbacks as UnitySendMessage delivers them
    // (SendMessage on the named GameObject). Device input comes through the engine stand-in's Input.
    [Collection("Game")]
    public class SdkTests
    {
        /// <summary>
        /// Fills state with the quest system's view of the last packets and gives the first byte of
        /// the first task block. The quest test passes seven ints: indices 0 to 4 hold the packet
        /// values, 5 the clock and 6 the time-zone bias.
        /// </summary>
        [DllImport("AngelicaMobile")]
        static extern void standin_task_state(int[] state, out int firstActiveByte);

        /// <summary>
        /// Returns how many quit dialogs the platform has been asked to show, so a test compares
        /// the count before and after a call.
        /// </summary>
        [DllImport("PrilemexMobile")]
        static extern int standin_quit_tips_shown();

        // What Java sends to the GameObject named obj (UnitySendMessage).
        static void Java(string obj, string method, string arg = null)
        {
            // Callbacks such as onWebViewOpen take no argument, so a null arg selects the
            // no-argument SendMessage overload instead of passing a null value.
            if (arg == null)
                GameObject.Find(obj).SendMessage(method);
            else
                GameObject.Find(obj).SendMessage(method, arg);
        }

        // Lua global Got: the calls of the functions made by rec(tag), one "tag|arg|arg" string each.
        const string Recorder = @"
            Got = {}
            function rec(tag)
                return function(...)
                    local t = { tag }
                    for i = 1, select('#', ...) do t[#t + 1] = tostring((select(i, ...))) end
                    Got[#Got + 1] = table.concat(t, '|')
                end
            end";

        /// <summary>
        /// Joins the drained rows with newlines; when nothing was recorded the result is the empty
        /// string.
        /// </summary>
        static string Got()
        {
            return string.Join("\n", GotRows());
        }

        static string[] GotRows()
        {
            // The C# "\\1" becomes the Lua escape \1, the byte 1, which is used as a separator
            // because recorded text such as a logged stack trace can contain newlines. Got is
            // reset in the same chunk so the next read starts empty.
            string s = (string)GameHost.Lua("local s = table.concat(Got, '\\1') Got = {} return s");
            // Splitting an empty string would yield one empty row, so no rows is returned as an
            // empty array.
            return s.Length == 0 ? new string[0] : s.Split('\u0001');
        }

        [Fact]
        public void ZenrovanGlobalsReachTheSdkObject()
        {
            GameHost.Start();
            // Only types 14 and 7 get recorders, so any later row can come only from the device
            // callback or the pay callback.
            GameHost.Lua(Recorder + " ZENROVAN_SetCallBack(14, rec('device')) ZENROVAN_SetCallBack(7, rec('paid'))");

            // the calls with nothing to give back return nothing; a pay request is answered by no one
            object r = GameHost.Lua(@"
                local n = 0
                local function none(...) n = n + select('#', ...) end
                none(ZENROVAN_Login('partner')) none(ZENROVAN_Logout('partner')) none(ZENROVAN_StartGame('{}'))
                none(ZENROVAN_GetProductsList()) none(ZENROVAN_DoPay('gems', 6, '6.00', 'Gems', 60, 'ctx', 'payload'))
                none(ZENROVAN_DoAddLocalPush('k', 'title', 'text', 'sound', '1')) none(ZENROVAN_DoFirstScreen())
                none(ZENROVAN_SwitchUser()) none(ZENROVAN_Exit()) none(ZENROVAN_UserCenter())
                none(ZENROVAN_PrintGameEventLog('1', '')) none(ZENROVAN_ClearLocalNotifications())
                none(ZENROVAN_CallCustomerServiceWeb()) none(ZENROVAN_CallWebView('http://127.0.0.1/', 1, 0, 't', ''))
                none(ZENROVAN_CancelAllLocalNotifications()) none(ZENROVAN_WebInvestigation()) none(ZENROVAN_DoShare('{}'))
                none(ZENROVAN_DoStartRecord()) none(ZENROVAN_DoStopRecord()) none(ZENROVAN_PathOrder())
                none(ZENROVAN_ShowPayHelp()) none(ZENROVAN_DoGetImagePath(1, 0)) none(ZENROVAN_DoOpenRequestReview())
                none(ZENROVAN_DoStartQRLogin('1')) none(ZENROVAN_GetDeviceID())
                return table.concat({ n, select('#', ZENROVAN_GetPushToken()), '[' .. ZENROVAN_GetPushToken() .. ']',
                    '[' .. ZENROVAN_DoSetExtData('7', '{}') .. ']', ZENROVAN_GetBattery() }, '|')");
            // Every call in the none(...) chain returns nothing, so n stays 0. GetPushToken
            // returns exactly one value, the empty string; DoSetExtData also returns an empty
            // string, and GetBattery returns 0.
            Assert.Equal("0|1|[]|[]|0", r);
            // The device row is checked only after two frames have run.
            GameHost.Frames(2);
            // The device callback gets one argument whose text is empty. No 'paid' row appears
            // because DoPay gets no answer.
            Assert.Equal("device|", Got());
        }

        [Fact]
        public void ZenrovanJavaCallbacksCallTheRegisteredLuaFunctionsWithTheirFields()
        {
            GameHost.Start();
            // Type 13 gets a recorder too; the expected rows show it receiving a text tag plus the
            // raw JSON of several other callbacks.
            GameHost.Lua(Recorder + @"
                for _, t in ipairs({ 1, 2, 5, 8, 13, 16, 28 }) do ZENROVAN_SetCallBack(t, rec(t)) end
                function onMemoryWarning(code) Got[#Got + 1] = 'memory|' .. code end");

            // Row 1 lists the fields in the order data, opcode, channel_id and customparams, not
            // in the order they appear in the JSON.
            string login = "{\"data\":\"token\",\"opcode\":\"0\",\"channel_id\":\"7\",\"customparams\":\"cp\"}";
            Java("ZENROVAN", "onLoginSuccess", login);
            Java("ZENROVAN", "onLoginCancel", "{\"message\":\"cancelled\",\"customparams\":\"cp\"}");
            string goods = "[{\"goods_id\":\"g1\",\"goods_icon\":\"i\",\"goods_number\":\"60\",\"goods_describe\":\"d\","
                + "\"goods_price\":\"6.00\",\"type\":\"1\",\"goods_register_id\":\"r1\",\"goods_name\":\"Gems\"}]";
            // The goods list travels as a JSON string inside "data", so its quotes are escaped
            // here; row 5 carries it unescaped.
            Java("ZENROVAN", "onGetProductsListSuccess", "{\"data\":\"" + goods.Replace("\"", "\\\"") + "\"}");
            // No row and no change to GoodListJson follow from this message.
            Java("ZENROVAN", "onGetProductsListSuccess", "not json");   // not an object: dropped
            Java("ZENROVAN", "onPayFailed", "{\"message\":\"declined\"}");
            Java("ZENROVAN", "onExitSuccess", "{\"data\":\"d\",\"message\":\"bye\"}");
            Java("ZENROVAN", "oncallWebViewSuccess", "{\"message\":\"m\"}");
            // Memory warnings go to the global onMemoryWarning, not to a callback registered by
            // type.
            Java("ZENROVAN", "onMemoryWarning", "2");

            // Trace: onLoginSuccess gives type 1 its four fields and type 13 "login success" plus
            // the raw text, with no space between them. onPayFailed and onExitSuccess add a space
            // before the raw text, while oncallWebViewSuccess does not.
            Assert.Equal(string.Join("\n",
                "1|token|0|7|cp", "13|login success" + login,
                "2|cancelled|cp",
                "5|" + goods,
                "8|declined", "13|onPayFailed {\"message\":\"declined\"}",
                "16|d|bye", "13|onExitSuccess {\"data\":\"d\",\"message\":\"bye\"}",
                "28|{\"message\":\"m\"}", "13|oncallWebViewSuccess{\"message\":\"m\"}",
                "memory|2"), Got());
            // The product list parsed from the first products message is still there after the
            // malformed message, and its field values are kept as strings.
            Assert.Equal("Gems", (string)ZENROVAN.GoodListJson[0]["goods_name"]);

            // the web view takes the screen: the UI camera and the input filter are off until it closes
            Java("ZENROVAN", "onWebViewOpen");
            Assert.False(GUIRoot.GetUICamera().enabled);
            Assert.True(ECGameInst.Instance.InputCtrl.DisableCurFilter);
            Java("ZENROVAN", "onWebViewClose");
            Assert.True(GUIRoot.GetUICamera().enabled);
            Assert.False(ECGameInst.Instance.InputCtrl.DisableCurFilter);
        }

        [Fact]
        public void CallbacksWithoutALuaFunctionAreLoggedAndIgnored()
        {
            GameHost.Start();
            GameHost.Lua(Recorder + @"
                ZENROVAN_SetCallBack(8, rec(8))
                ZENROVAN_SetCallBack(30, rec(30)) ZENROVAN_SetCallBack(0, rec(0)) ZENROVAN_SetCallBack(7, 'not a function')");
            List<string> logs = new List<string>();
            // The handler collects every Unity log message raised during the Java calls; it is
            // removed in finally so later tests do not keep feeding this list.
            Application.LogCallback onLog = (text, stack, type) => logs.Add(text);
            Application.logMessageReceived += onLog;
            try
            {
                // onPaySuccess reaches no Lua function, so its method name and raw text go to the
                // log instead.
                Java("ZENROVAN", "onPaySuccess", "{\"order\":\"1\"}");
                Java("ZENROVAN", "onPayFailed", "{\"message\":\"first\"}");
                // Clearing removes every registered function, so the second onPayFailed is logged
                // instead of recorded.
                GameHost.Lua("ZENROVAN_ClearCallBacks()");
                Java("ZENROVAN", "onPayFailed", "{\"message\":\"second\"}");
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
            // Only the first failure was recorded, and no type-13 rows appear because 13 was never
            // registered in this test.
            Assert.Equal("8|first", Got());
            Assert.Contains("onPaySuccess {\"order\":\"1\"}", logs);
            Assert.Contains("onPayFailed {\"message\":\"second\"}", logs);
        }

        [Fact]
        public void VideoSdkGlobalsAndItsThreeCallbacks()
        {
            GameHost.Start();
            object r = GameHost.Lua(Recorder + @"
                UGCSDK_SetCallBack(1, rec('toast')) UGCSDK_SetCallBack(2, rec('path')) UGCSDK_SetCallBack(3, rec('failed'))
                local n = select('#', UGCSDK_InitSDK(true, 720, 1280, 60, 15, 1))
                    + select('#', UGCSDK_PlayVideo(1, 'video.mp4', 'title')) + select('#', UGCSDK_DoGetVideoPath(10))
                return n .. '|' .. select('#', UGCSDK_GetCpuType()) .. '|' .. tostring(UGCSDK_GetCpuType())");
            // Trace: the three calls return nothing, giving n = 0. GetCpuType returns exactly one
            // value, which is nil.
            Assert.Equal("0|1|nil", r);

            Java("UGCSDK", "showAndroidToast", "hello");
            Java("UGCSDK", "onGetVideoPathSuccess", "/sdcard/v.mp4");
            Java("UGCSDK", "onGetVideoPathFailed", "no space");
            // After clearing, the second path success produces no row.
            GameHost.Lua("UGCSDK_ClearCallBacks()");
            Java("UGCSDK", "onGetVideoPathSuccess", "/sdcard/again.mp4");
            Assert.Equal("toast|hello\npath|/sdcard/v.mp4\nfailed|no space", Got());
        }

        [Fact]
        public void UniSdkEventsAreSentOnceThroughTheFlagFile()
        {
            GameHost.Start();
            // UniSDKUtil is found by name in the game assembly. CreateDelegate throws unless its
            // static methods match these delegate signatures exactly.
            Type util = typeof(EntryPoint).Assembly.GetType("UniSDKUtil");
            Func<string, bool, bool> checkFirst = (Func<string, bool, bool>)util.GetMethod("CheckFirstTrack")
                .CreateDelegate(typeof(Func<string, bool, bool>));
            Action<string, string, bool> send = (Action<string, string, bool>)util.GetMethod("EFun_Event")
                .CreateDelegate(typeof(Action<string, string, bool>));
            string flag = Path.Combine(Application.persistentDataPath, "flag.txt");

            // A name not yet sent counts as a first track, and checking with false leaves the flag
            // file uncreated.
            Assert.True(checkFirst("resource_d_c", false));
            Assert.False(File.Exists(flag));
            // The call log is cleared and read under its own lock, so only the calls made by send
            // below are examined.
            lock (AndroidJavaObject.CallLog)
                AndroidJavaObject.CallLog.Clear();
            // Sending the same name twice with true reaches Java once and writes the name to the
            // flag file. The name sent with false reaches Java but is not written.
            send("0", "resource_d_s", true);
            send("0", "resource_d_s", true);
            send("0", "resource_d_50", false);

            string[] sent;
            lock (AndroidJavaObject.CallLog)
                sent = AndroidJavaObject.CallLog.Where(c => c.Contains("SendSDKEvent")).ToArray();
            Assert.Equal(new[] { "com.velvadex.unisdk.EFunSDK.SendSDKEvent(0, resource_d_s)",
                "com.velvadex.unisdk.EFunSDK.SendSDKEvent(0, resource_d_50)" }, sent);
            Assert.Equal(new[] { "resource_d_s" }, File.ReadAllLines(flag));
            // A name recorded in the flag file no longer counts as a first track.
            Assert.False(checkFirst("resource_d_s", false));
        }

        [Fact]
        public void BatteryAndMotionArePushedByAndroid()
        {
            GameHost.Start();
            GameHost.Lua("GameObject.GameObject('Battery'):AddComponent('Battery')");

            Java("Battery", "SetBatteryByAndroid", "57");
            // Lua numbers come back to C# as double, so the battery value 57 is compared as 57.0.
            Assert.Equal(57.0, GameHost.Lua("return GameUtil.GetBatteryRatio()"));

            Java("SensorManager", "SetMotionDataForAndroid", "10,20.5,-30");
            Java("SensorManager", "SetMotionDataForAndroid", "1,2");   // fewer than three values: kept
            // The two-value message leaves motion at the last full reading instead of changing it.
            Assert.Equal(new Vector3(10f, 20.5f, -30f), Input2.motion);
        }

        [Fact]
        public void ShakesPastTheThresholdCallOnShake()
        {
            GameHost.Start();
            GameHost.Lua("Shakes = 0 function OnShake() Shakes = Shakes + 1 end");
            // Each call feeds quiet zero samples of 0.02 s each, then one sample of strength x on
            // the x axis. It runs one frame and returns the Lua shake count.
            Func<float, int, double> swing = (x, quiet) =>
            {
                for (int i = 0; i < quiet; i++)
                    Input.AddAccelerationEvent(Vector3.zero, 0.02f);
                Input.AddAccelerationEvent(new Vector3(x, 0f, 0f), 0.02f);
                GameHost.Frames(1);
                return (double)GameHost.Lua("return Shakes");
            };
            try
            {
                // With one quiet sample, the second spike comes two samples, or 0.04 s, after the
                // first, so it does not count. With 12 quiet samples the gap is 13 × 0.02 = 0.26
                // s, so the next spike counts.
                Assert.Equal(1.0, swing(1.2f, 1));
                Assert.Equal(1.0, swing(1.2f, 1));    // within the 0.18 s after a shake
                Assert.Equal(2.0, swing(1.2f, 12));
                Assert.Equal(2.0, swing(0.8f, 12));   // below the threshold
                // Raising the first parameter from 1 to 2 makes a 1.2 spike fall short, while 2.5
                // still counts.
                GameHost.Lua("GameUtil.SetShakeDetectorParam(2, 0.1, 0.18)");
                Assert.Equal(2.0, swing(1.2f, 12));
                Assert.Equal(3.0, swing(2.5f, 12));
            }
            finally
            {
                // The parameters the earlier swings ran under are put back, even if an assertion
                // fails, so later tests see them.
                GameHost.Lua("GameUtil.SetShakeDetectorParam(1, 0.1, 0.18)");
            }
        }

        [Fact]
        public void BackKeyCallsOnReturnFunction()
        {
            GameHost.Start();
            GameHost.Lua(Recorder + " OnReturnFunction = rec('back') QuitTips = GameObject.GameObject('QuitTips'):AddComponent('ShowQuitTips')");
            // One frame lets the ShowQuitTips component start before the key goes down.
            GameHost.Frames(1);
            Input.PressKey(KeyCode.Escape);
            GameHost.Frames(2);
            Input.ReleaseKey(KeyCode.Escape);
            GameHost.Frames(1);
            // The key is held for two frames yet gives a single true row, so the call follows the
            // press and the release, not every held frame.
            Assert.Equal("back|true\nback|false", Got());

            // the script asks the platform for its quit dialog
            int shown = standin_quit_tips_shown();
            GameHost.Lua("QuitTips:ShowQuitHint()");
            Assert.Equal(shown + 1, standin_quit_tips_shown());
        }

        [Fact]
        public void SleepTimeoutFollowsTheControllerOfHighestPriority()
        {
            GameHost.Start();
            // above every controller the game itself sets (the start's is 20000, a message box's 30000)
            object r = GameHost.Lua(@"
                local t = {}
                local a = GameUtil.AddSleepTimeoutController()
                GameUtil.SetSleepTimeoutController(a, 900000, 60)
                t[#t + 1] = Screen.sleepTimeout
                local b = GameUtil.AddSleepTimeoutController()
                GameUtil.SetSleepTimeoutController(b, 950000, -2)
                t[#t + 1] = Screen.sleepTimeout
                GameUtil.SetSleepTimeoutController(b, 900000, 120)
                t[#t + 1] = Screen.sleepTimeout
                GameUtil.SetSleepTimeoutController(b, 900000, -1)
                t[#t + 1] = Screen.sleepTimeout
                GameUtil.SetSleepTimeoutController(a + b + 100, 990000, 5)
                t[#t + 1] = Screen.sleepTimeout
                GameUtil.RemoveSleepTimeoutController(b)
                t[#t + 1] = Screen.sleepTimeout
                GameUtil.RemoveSleepTimeoutController(a)
                return table.concat(t, '|')");
            Assert.Equal("60|-2|120|-1|-1|60", r);
        }

        [Fact]
        public void UnityLogsReachOnUnityLogAndShiftKeysToggleTheDebugViews()
        {
            GameHost.Start();
            try
            {
                GameHost.Lua(Recorder + " OnUnityLog = rec('log') ToggleDebugConsole = rec('console') ToggleNetworkDebug = rec('network')");
                Debug.LogWarning("sdk warning");
                Debug.LogError("sdk error");
                // The numbers are Unity LogType values: 0 is Error, 2 is Warning and 3 is Log.
                string[] got = GotRows();
                // what was logged while Lua had no OnUnityLog was kept, and comes first
                Assert.Contains(got, l => l.StartsWith("log|3|After Update: "));
                Assert.Equal("log|2|sdk warning", got[got.Length - 3]);
                Assert.Equal("log|0|sdk error", got[got.Length - 2]);
                Assert.StartsWith("log|0|", got[got.Length - 1]);   // an error's stack trace follows it

                // Clearing OnUnityLog stops log rows, so the Got read below holds only the
                // debug-view toggles.
                GameHost.Lua("OnUnityLog = nil");
                Input.PressKey(KeyCode.BackQuote);
                GameHost.Frames(1);
                Input.ReleaseKey(KeyCode.BackQuote);
                Input.PressKey(KeyCode.LeftShift);
                Input.PressKey(KeyCode.BackQuote);
                GameHost.Frames(1);
                Input.ReleaseKey(KeyCode.BackQuote);
                Input.PressKey(KeyCode.N);
                GameHost.Frames(1);
                // Three frames with keys down give two rows: the console toggle first, then the
                // network toggle.
                Assert.Equal("console\nnetwork", Got());
            }
            finally
            {
                // The held keys are released and a frame is run so they do not carry into later
                // tests.
                Input.ReleaseKey(KeyCode.N);
                Input.ReleaseKey(KeyCode.LeftShift);
                GameHost.Frames(1);
            }
        }

        [Fact]
        public void QProfilerRecordsEachFrameWhileStarted()
        {
            const string profiler = @"
                P = { frames = 0, ends = 0, on = {} }
                GameUtil.InitProfilerRecord({
                    BeginProfilerFrame = function() P.frames = P.frames + 1 end,
                    EndProfilerFrame = function() P.ends = P.ends + 1 end,
                    IncProfilerItem = function() end, AddProfilerItem = function() end,
                    EnableQProfiler = function(on) P.on[#P.on + 1] = tostring(on) end })
                GameUtil.QProfilerStart(false)";
            const string state = "return P.frames .. '|' .. P.ends .. '|' .. table.concat(P.on, ',')";

            GameHost.Start("EnableQProfilerModule=true");
            try
            {
                GameHost.Lua(profiler);
                GameHost.Frames(3);
                // Trace: three frames give three begin calls and three end calls, and
                // EnableQProfiler was called once, with true.
                Assert.Equal("3|3|true", GameHost.Lua(state));
                GameHost.Lua("GameUtil.QProfilerStop()");
                GameHost.Frames(2);
                // Stopping calls EnableQProfiler(false), and the two following frames record
                // nothing.
                Assert.Equal("3|3|true,false", GameHost.Lua(state));
            }
            finally
            {
                // Stopping from C# in finally keeps a failed assertion from leaving the profiler
                // running into the next Start.
                QProfilerUtil.Instance().QProfilerStop();
            }

            // without the module switch nothing starts
            GameHost.Start();
            GameHost.Lua(profiler);
            GameHost.Frames(2);
            // Without the switch even EnableQProfiler is never called, so the list stays empty.
            Assert.Equal("0|0|", GameHost.Lua(state));
        }

        [Fact]
        public void ProfilerHelperListsAssetCachesAndIPv4AddressesOfEthernetAdapters()
        {
            EntryPoint entry = GameHost.Start();
            string file = Path.Combine(entry.AssetsPath, "res", "prof.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (BinaryWriter w = new BinaryWriter(File.Create(file)))
            {
                // BinaryWriter writes each int as four little-endian bytes, so the header is
                // twelve zero bytes before the text.
                w.Write(0);   // header: option, special type, no dependencies
                w.Write(0);
                w.Write(0);
                w.Write(Encoding.UTF8.GetBytes("#standin-asset TextAsset\nprof text"));
            }
            // The cache is keyed by the same relative path passed to SyncLoad, and its entry holds
            // the type name and the loaded object.
            Assert.Equal("TextAsset|prof text", GameHost.Lua(@"
                Prof = GameUtil.SyncLoad('res/prof.txt')
                local c = LProfilerHelper.GetAssetCaches()['res/prof.txt']
                return c.type .. '|' .. c.obj.text"));

            // Ethernet adapters' IPv4 addresses are listed in .NET's enumeration order, so
            // GetIPList must return them in that order too.
            string[] expected = NetworkInterface.GetAllNetworkInterfaces()
                .Where(a => a.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                .SelectMany(a => a.GetIPProperties().UnicastAddresses)
                .Where(u => u.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(u => u.Address.ToString()).ToArray();
            Assert.Equal(string.Join(",", expected), GameHost.Lua("return table.concat(LProfilerHelper.GetIPList(), ',')"));
        }

        [Fact]
        public void MemInfoIsCheckedOnTheStartPathOfADebugBuild()
        {
            // The list is never cleared here, so only the entries added after this count are
            // compared.
            int before = MemInfoCheckHelper.m_memInfoList.Count;
            GameHost.Start();
            Assert.Equal(new[] { "start", "lua_func", "initGameCoroutine" },
                MemInfoCheckHelper.m_memInfoList.Skip(before).Select(i => i.tag));

            // The flag is restored in finally because later Starts in the collection rely on a
            // debug build.
            Debug.isDebugBuild = false;
            try
            {
                before = MemInfoCheckHelper.m_memInfoList.Count;
                GameHost.Start();
                Assert.Equal(before, MemInfoCheckHelper.m_memInfoList.Count);
            }
            finally
            {
                Debug.isDebugBuild = true;
            }
        }

        [Fact]
        public void QuestPacketsReachTheNativeQuestSystem()
        {
            GameHost.Start();
            // u32 packs a number as four little-endian bytes; for example, 1234 becomes 210, 4, 0,
            // 0. The host packet uses a two-byte length, 4 and 0, followed by four bytes.
            GameHost.Lua(@"
                TaskInterface.Init()
                function u32(n)
                    return string.char(n % 256, math.floor(n / 256) % 256, math.floor(n / 65536) % 256, math.floor(n / 16777216))
                end
                TaskInterface.OnCmd_TaskData(BinaryReader.CreateFromLuaString(u32(3) .. 'abc' .. u32(0) .. u32(2) .. 'xy' .. u32(1234)))
                TaskInterface.OnCmd_HostTaskData(BinaryReader.CreateFromLuaString(string.char(4, 0) .. 'wxyz'))");

            int[] s = new int[7];
            int first;
            standin_task_state(s, out first);
            // Trace: 3 and 2 are the two block lengths in the task packet, with the 0 between
            // them, 4 is the host block length, and 1234 is the trailing number.
            Assert.Equal(new[] { 3, 0, 2, 4, 1234 }, s.Take(5));
            Assert.Equal('a', (char)first);
            // the quest system's clock and zone come from the game's time manager
            Assert.InRange((uint)s[5], (uint)ECGameInst.Instance.TimeMgr.GetServerGMTTime() - 2, (uint)ECGameInst.Instance.TimeMgr.GetServerGMTTime());
            Assert.Equal(ECGameInst.Instance.TimeMgr.GetTimeZoneBias(), s[6]);

            // a packet cut short is a Lua error
            Assert.Throws<LuaException>(() => GameHost.Lua("TaskInterface.OnCmd_TaskData(BinaryReader.CreateFromLuaString(u32(5) .. 'ab'))"));

            // the anti-cheat packet handler reads nothing
            LANRAREL.Common.OctetsStream os = new LANRAREL.Common.OctetsStream();
            os.marshal(7);
            TssSendData.OnPrtc_TssData(os);
            Assert.Equal(0, os.position);
        }

        [Fact]
        public void AutoTestMgrRunCallsAutoTestBeginOnce()
        {
            GameHost.Start();
            GameHost.Lua("AutoTest = { runs = 0 } function AutoTest.Begin() AutoTest.runs = AutoTest.runs + 1 end");
            new GameObject("AutoTestMgr").AddComponent<AutoTestMgr>().Run();
            GameHost.Frames(3);
            // Three frames pass and AutoTest.Begin has still run only once.
            Assert.Equal(1.0, GameHost.Lua("return AutoTest.runs"));
        }
    }
}
