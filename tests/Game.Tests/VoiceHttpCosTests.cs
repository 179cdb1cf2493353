/*
 * These tests drive voice recording and playback, AMR encoding, HTTP download and upload, and the
 * COS client through the Lua bridge in GameHost. They check both the values Lua returns and the
 * state left on the C# side. Tests that run Lua call GameHost.Start first, build Lua string
 * literals with Q, and read results back through GameHost.Lua. Background work is awaited by
 * WaitFor, which pumps frames until a Lua condition becomes true. Each test instance owns a temp
 * folder for its WAV, AMR and download files, and Dispose deletes it; the local HTTP and COS
 * servers are stopped when their test ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using LuaInterface;
using Servers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Voice chat (SpeechChat over the AMR codec of the native stand-in), GameUtil's HTTP download
    // and upload, and the COS client (CosCloud) against the COS stand-in, driven from Lua.
    [Collection("Game")]
    public class VoiceHttpCosTests : IDisposable
    {
        /// <summary>
        /// Passed to the CosCloud constructor and to GetSignature, and it is also the first path
        /// segment of every stored file key checked against the server.
        /// </summary>
        const int AppId = 1250001;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own fresh folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "voice-" + Guid.NewGuid().ToString("N"));

        public VoiceHttpCosTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // An IOException is swallowed so that a file still held open elsewhere does not turn
            // cleanup into a test failure.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        static string Q(string s)
        {
            // Backslashes are escaped before quotes so the backslash added for a quote is not
            // doubled; for example C:\a'b becomes 'C:\\a\'b'.
            return "'" + s.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }

        // Runs frames until the Lua condition holds (the HTTP answers come on background tasks).
        static void WaitFor(string luaCondition)
        {
            // The loop gives background work a 10-second budget, and the assertion fails the test
            // with the condition text once that budget runs out.
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            // The loop stops only when Lua returns a boolean true; nil, false or any other value
            // keeps it polling.
            while (!(GameHost.Lua("return " + luaCondition) is bool done && done))
            {
                Assert.True(DateTime.UtcNow < end, "timed out waiting for " + luaCondition);
                // Each pass advances the game by one frame, then sleeps 5 ms so the background
                // tasks get time to finish.
                GameHost.Frames(1);
                Thread.Sleep(5);
            }
        }

        static float[] Tone(int n, float amp)
        {
            float[] s = new float[n];
            for (int i = 0; i < n; i++)
                s[i] = amp * (float)(Math.Sin(2 * Math.PI * 440 * i / 8000.0) + 0.3 * Math.Sin(2 * Math.PI * 1250 * i / 8000.0)) / 1.3f;
            return s;
        }

        [Fact]
        public void SpeechChatRecordsStopsPlaysAndCancelsFromLua()
        {
            GameHost.Start();
            // one SpeechChat a process (its Awake refuses a second); an earlier game's one is gone
            typeof(SpeechChat).GetField("s_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Voice is the callback handler: onSpeechStop stores the byte array and length and
            // logs 'stop', and onSpeechCancel logs 'cancel'. RaiseAudio is a global with fixed
            // return values.
            GameHost.Lua(@"
                function RaiseAudio() return 1, 1, -1 end
                Voice = { log = {} }
                function Voice.onSpeechStop(ba, len) Voice.data = ba Voice.len = len Voice.log[#Voice.log + 1] = 'stop' end
                function Voice.onSpeechCancel() Voice.log[#Voice.log + 1] = 'cancel' end
                VoiceGo = GameObject.GameObject('voice')
                Speech = VoiceGo:AddComponent('SpeechChat')
                Speech:SetLuaCallback(Voice)");

            Assert.Equal(true, GameHost.Lua("return Speech:StartRecording('', false, 10, 8000)"));
            // This feeds one second of tone (8000 samples at 8000 Hz) into the recording that has
            // just started.
            Microphone.FeedSamples(Tone(8000, 0.5f));
            Assert.InRange((double)GameHost.Lua("return Speech:GetVolume('')"), 30.0, 50.0);
            // 8000 samples: 50 frames of 12.2 kbit/s AMR (32 bytes) after the 6-byte magic
            Assert.Equal(1606.0, GameHost.Lua("return #Speech:StopRecording('', 1)"));
            // The log holds a single 'stop', and both the length argument and the byte array's own
            // length equal the 1606 bytes returned.
            Assert.Equal("stop 1606 1606", GameHost.Lua("return table.concat(Voice.log, ',') .. ' ' .. Voice.len .. ' ' .. Voice.data:get_length()"));

            // The Lua byte array is turned back into a Lua string for PlayAudio; 8000 samples at
            // 8000 Hz give a 1.0 s result, compared to 3 decimals.
            Assert.Equal(1.0, (double)GameHost.Lua("return Speech:PlayAudio(string.char(unpack(Voice.data:get_bytes())), 8000)"), 3);
            AudioSource source = GameObject.Find("voice").GetComponent<AudioSource>();
            Assert.True(source.isPlaying);
            // The decoded clip has exactly as many samples as were recorded.
            Assert.Equal(8000, source.clip.samples);
            GameHost.Lua("Speech:StopAudio()");
            Assert.False(source.isPlaying);

            // stopped with a negative delta: the clip is dropped and Lua hears onSpeechCancel;
            // stopped before any sample came in: onSpeechStop(nil, 0)
            GameHost.Lua("Voice.log = {} Speech:StartRecording('', false, 10, 8000) Speech:StopRecording('', -1)");
            GameHost.Lua("Speech:StartRecording('', false, 10, 8000) Speech:StopRecording('', 0)");
            // Cancel is logged before stop, matching call order; the empty stop leaves len 0 and
            // data nil.
            Assert.Equal("cancel,stop 0 true", GameHost.Lua("return table.concat(Voice.log, ',') .. ' ' .. Voice.len .. ' ' .. tostring(Voice.data == nil)"));

            // a microphone that fails to start leaves the recorder idle; calls from C# leave the Lua
            // stack as it was, also when the handler lacks the function
            Assert.Equal(false, GameHost.Lua("return Speech:StartRecording('none', false, 10, 8000)"));
            var speech = (SpeechChat)GameHost.FromLua("Speech");
            // The stack top is recorded before calling the C# methods directly, so any value a
            // callback path leaves behind shows up in the check at the end.
            int top = LuaDLL.lua_gettop(GameHost.L);
            Assert.True(speech.StartRecording("", false, 10, 8000));
            Microphone.FeedSamples(Tone(8000, 0.5f));
            byte[] data = speech.StopRecording("", 1);
            Assert.Equal(1606, data.Length);
            // Removing the handler makes the -1 stop below look up a missing function; the stack
            // check covers that path too.
            GameHost.Lua("Voice.onSpeechCancel = nil");
            speech.StartRecording("", false, 10, 8000);
            speech.StopRecording("", -1);
            speech.PlayAudio(data, 8000);
            Assert.Equal(top, LuaDLL.lua_gettop(GameHost.L));
        }

        [Fact]
        public void SpeechChatFileHelpersFromLua()
        {
            GameHost.Start();
            // a WAV file: 44-byte header, then 16-bit samples (1600 = 10 frames)
            string wav = Path.Combine(dir, "in.wav");
            // 44 header bytes plus 1600 samples of 2 bytes each gives 3244 bytes.
            byte[] wavBytes = new byte[44 + 1600 * 2];
            float[] tone = Tone(1600, 0.5f);
            for (int i = 0; i < tone.Length; i++)
                BitConverter.GetBytes((short)(tone[i] * 32767)).CopyTo(wavBytes, 44 + 2 * i);
            File.WriteAllBytes(wav, wavBytes);
            // The sub folder is not created here, so WriteFile returning true shows it creates the
            // missing folder.
            string amr = Path.Combine(dir, "sub", "out.amr");
            Directory.CreateDirectory(Path.Combine(dir, "keep"));

            object r = GameHost.Lua(@"
                local data = SpeechChat.ReadSoundData(" + Q(wav) + @", 1)
                local wrote = SpeechChat.WriteFile(data, " + Q(amr) + @")
                local back = SpeechChat.ReadFile(" + Q(amr) + @")
                return #data .. ' ' .. tostring(wrote) .. ' ' .. #back .. ' ' .. tostring(SpeechChat.ReadFile(" + Q(amr + ".none") + @"))");
            // 1600 samples make 10 frames of 32 bytes after the 6-byte header (6 + 320 = 326), the
            // read-back size matches, and reading a missing file gives nil.
            Assert.Equal("326 true 326 nil", r);
            Assert.Equal("#!AMR\n", Encoding.ASCII.GetString(File.ReadAllBytes(amr), 0, 6));

            Assert.Equal(true, GameHost.Lua("return SpeechChat.EmptyFolder(" + Q(Path.Combine(dir, "sub")) + ")"));
            // The folder itself survives, because GetFiles on it does not throw; only its files
            // are removed.
            Assert.Empty(Directory.GetFiles(Path.Combine(dir, "sub")));
            Assert.Equal(false, GameHost.Lua("return SpeechChat.EmptyFolder(" + Q(Path.Combine(dir, "none")) + ")"));
        }

        [Fact]
        public void AudioCodeRoundTripKeepsLengthAndShape()
        {
            float[] input = Tone(8000, 0.5f);
            byte[] amr = AudioCode.Compress(input, 0, 7);
            // 8000 samples at 160 per frame give 50 frames: 6 + 50 × 32 = 1606.
            Assert.Equal(6 + 50 * 32, amr.Length);
            uint len = 0;
            // Decompress reports the decoded sample count through len as well as returning the
            // samples.
            float[] output = AudioCode.Decompress(amr, ref len);
            Assert.Equal((uint)input.Length, len);
            Assert.Equal(input.Length, output.Length);

            // the codec delays the signal a little: compare at the best lag
            double best = 0;
            // Lags up to 319 samples cover 40 ms at 8 kHz; the overlap used shrinks by one sample
            // for each lag step.
            for (int lag = 0; lag < 320; lag++)
            {
                double xy = 0, xx = 0, yy = 0;
                for (int i = 0; i + lag < input.Length; i++)
                {
                    xy += input[i] * output[i + lag];
                    xx += input[i] * input[i];
                    yy += output[i + lag] * output[i + lag];
                }
                // This is the normalized correlation xy / √(xx·yy), which is 1.0 for identical
                // shapes whatever their amplitude.
                best = Math.Max(best, xy / Math.Sqrt(xx * yy));
            }
            Assert.True(best > 0.9, "correlation " + best);

            // Bytes without the AMR header give null.
            Assert.Null(AudioCode.Decompress(Encoding.ASCII.GetBytes("not amr data"), ref len));
        }

        // A loopback HTTP server for the GameUtil calls: GET /voice.amr, POST /upload (multipart),
        // anything else 404.
        sealed class LocalHttp : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            public readonly string Url;
            public readonly byte[] Voice = Encoding.ASCII.GetBytes("#!AMR\nvoice bytes");
            public string Posted;

            public LocalHttp()
            {
                // Binding to port 0 lets the OS pick a free port; it is read and released so
                // HttpListener can take it.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port;
                // HttpListener prefixes must end with a slash.
                listener.Prefixes.Add(Url + "/");
                listener.Start();
                // Making it a background thread means the serving loop cannot keep the test
                // process alive.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            void Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    // GetContext throws once Dispose stops the listener, which ends this thread.
                    try { ctx = listener.GetContext(); } catch (Exception) { return; }
                    byte[] body = new byte[0];
                    if (ctx.Request.Url.AbsolutePath == "/voice.amr")
                        body = Voice;
                    else if (ctx.Request.Url.AbsolutePath == "/upload" && ctx.Request.HttpMethod == "POST")
                    {
                        // Latin1 maps each byte to one char, so the binary file bytes survive for
                        // the Contains checks. Posted is written on this thread and read by the
                        // test only after WaitFor sees the callback.
                        Posted = ctx.Request.ContentType + "\n" + new StreamReader(ctx.Request.InputStream, Encoding.Latin1).ReadToEnd();
                        body = Encoding.UTF8.GetBytes("uploaded");
                    }
                    else
                        ctx.Response.StatusCode = 404;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            }

            /// <summary>
            /// Stopping the listener unblocks GetContext in Serve.
            /// </summary>
            public void Dispose() { listener.Stop(); }
        }

        [Fact]
        public void DownLoadUrlAndUpLoadFileCallBackFromLua()
        {
            GameHost.Start();
            using (LocalHttp http = new LocalHttp())
            {
                string file = Path.Combine(dir, "voice.amr");
                string missing = Path.Combine(dir, "missing.amr");
                GameHost.Lua(@"
                    Http = {}
                    GameUtil.downLoadUrl(" + Q(http.Url + "/voice.amr") + ", " + Q(file) + @", function(ok, url, f, ba) Http.down = { ok, url, f, ba } end)
                    GameUtil.downLoadUrl(" + Q(http.Url + "/missing") + ", " + Q(missing) + @", function(ok, url, f, ba) Http.miss = { ok, url, f, ba } end)");
                WaitFor("Http.down ~= nil and Http.miss ~= nil");
                // 17 is the length of the served body: 6 header bytes plus the 11 bytes of "voice
                // bytes".
                Assert.Equal("true " + http.Url + "/voice.amr " + file + " 17",
                    GameHost.Lua("return tostring(Http.down[1]) .. ' ' .. Http.down[2] .. ' ' .. Http.down[3] .. ' ' .. Http.down[4]:get_length()"));
                Assert.Equal(http.Voice, File.ReadAllBytes(file));
                Assert.Equal("false true", GameHost.Lua("return tostring(Http.miss[1]) .. ' ' .. tostring(Http.miss[4] == nil)"));
                // A failed download leaves no file behind and passes nil as the byte array.
                Assert.False(File.Exists(missing));

                // The byte array from the successful download is posted as voice.amr; the
                // callback's fourth argument is the response text.
                GameHost.Lua("GameUtil.upLoadFile(" + Q(http.Url + "/upload") + ", 'voice.amr', Http.down[4], function(ok, url, f, text) Http.up = { ok, f, text } end)");
                WaitFor("Http.up ~= nil");
                Assert.Equal("true voice.amr uploaded", GameHost.Lua("return tostring(Http.up[1]) .. ' ' .. Http.up[2] .. ' ' .. Http.up[3]"));
                Assert.StartsWith("multipart/form-data", http.Posted);
                Assert.Contains("name=\"audioType\"\r\n\r\nopus", http.Posted);
                Assert.Contains("name=\"post\"", http.Posted);
                Assert.Contains("#!AMR\nvoice bytes", http.Posted);
            }
        }

        /// <summary>
        /// Cos.new embeds cos.Port, so the server must be started before this runs; each client
        /// gets the default secret id and the key passed in.
        /// </summary>
        void StartCos(CosServer cos)
        {
            GameHost.Start();
            GameHost.Lua(@"
                Cos = {}
                function Cos.new(key)
                    local c = CosCloud.CosCloud(" + AppId + ", " + Q(CosServer.DefaultSecretId) + @", key, 10)
                    c:set_COSAPI_CGI_URL(" + Q("http://127.0.0.1:" + cos.Port + "/files/v2/") + @")
                    return c
                end");
        }

        [Fact]
        public void CosCloudUploadsStatsAndListsFromLua()
        {
            // The port actually used is read later from cos.Port.
            CosServer cos = CosServer.Start(0);
            try
            {
                StartCos(cos);
                string local = Path.Combine(dir, "v.amr");
                // 800 samples make 5 frames: 6 + 5 × 32 = 166 bytes, the filesize expected from
                // the stat call.
                File.WriteAllBytes(local, AudioCode.Compress(Tone(800, 0.5f), 0, 7));
                string baseUrl = "http://127.0.0.1:" + cos.Port;
                // Uploads both with and without an options table, fetches a signature from the
                // local /sign endpoint that expires 60 s ahead, then stats and uploads
                // asynchronously with it.
                GameHost.Lua(@"
                    local c = Cos.new(" + Q(CosServer.DefaultSecretKey) + @")
                    Cos.up = c:UploadFile('voice/1.amr', 'bucket1', " + Q(local) + @", {})
                    Cos.bare = c:UploadFile('voice/3.amr', 'bucket1', " + Q(local) + @")
                    local sign = CosCloud.GetSignature(" + AppId + ", 'bucket1', '', os.time() + 60, " + Q(baseUrl + "/sign") + @")
                    Cos.stat = c:GetFileStat_WithSign('voice/1.amr', 'bucket1', sign)
                    c:UploadFile_WithSign('voice/2.amr', 'bucket1', " + Q(local) + @", sign, function(ret) Cos.async = ret end, {})
                    Cos.c, Cos.sign = c, sign");
                Assert.Contains("\"code\":0", (string)GameHost.Lua("return Cos.up"));
                Assert.Contains("\"code\":0", (string)GameHost.Lua("return Cos.bare"));
                Assert.Contains("\"filesize\":166", (string)GameHost.Lua("return Cos.stat"));
                WaitFor("Cos.async ~= nil");
                Assert.Contains("\"code\":0", (string)GameHost.Lua("return Cos.async"));

                // With num = 1 only one of the three uploaded files is returned, so listover is
                // false.
                string list = (string)GameHost.Lua("return Cos.c:GetFolderList_WithSign('voice', 'bucket1', Cos.sign, { num = 1 })");
                Assert.Contains("\"name\":\"1.amr\"", list);
                Assert.Contains("\"listover\":false", list);
                // Stored keys take the form /AppId/bucket/path, and the async upload stored the
                // file's exact bytes.
                Assert.Equal(File.ReadAllBytes(local), cos.GetFile("/" + AppId + "/bucket1/voice/2.amr"));
            }
            finally
            {
                // The server is stopped in finally so its port is released even when an assertion
                // fails.
                cos.Stop();
            }
        }

        [Fact]
        public void CosCloudWithWrongSecretGetsNoAnswer()
        {
            CosServer cos = CosServer.Start(0);
            try
            {
                StartCos(cos);
                string local = Path.Combine(dir, "v.amr");
                File.WriteAllBytes(local, new byte[] { 1, 2, 3 });
                // the request is refused (403): the SDK's Request answers "" and the async form hands
                // the error text to the callback
                GameHost.Lua(@"
                    local c = Cos.new('wrong secret')
                    Cos.up = c:UploadFile('voice/1.amr', 'bucket1', " + Q(local) + @", {})
                    c:UploadFile_WithSign('voice/2.amr', 'bucket1', " + Q(local) + @", 'bad sign', function(ret) Cos.async = ret end, {})");
                Assert.Equal("", GameHost.Lua("return Cos.up"));
                WaitFor("Cos.async ~= nil");
                Assert.StartsWith("403", (string)GameHost.Lua("return Cos.async"));
                // Neither refused upload stored anything on the server.
                Assert.Empty(cos.Files);
            }
            finally
            {
                cos.Stop();
            }
        }
    }
}
