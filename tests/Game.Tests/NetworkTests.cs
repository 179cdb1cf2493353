/*
 * Drives the game session from Lua against a local GameServer on 127.0.0.1. Each test starts the
 * game with the server's port, loads the NetLua callbacks and connects, then calls PumpUntil,
 * which repeatedly runs the Lua pump (Tick, fetch protocols, dispatch) and advances frames until a
 * Lua or C# condition holds. The callbacks record every event into NetTest.log, so assertions
 * compare log strings. The client's output is checked on the server side through server.WaitFor,
 * server.Received and the Commands decoder. The pump expression and the server are per-instance
 * state, and Dispose closes the Lua session before stopping the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using Servers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game session against the game-server stand-in (stubs/Servers) on 127.0.0.1, driven from Lua
    /// the way the game's scripts drive it: Tick, GetProtocols, then the C# handler of each protocol.
    /// </summary>
    [Collection("Game")]
    public class NetworkTests : IDisposable
    {
        // The Lua side of the tests: the callbacks the game calls and the protocol pump.
        private const string NetLua = """
            NetTest = { log = {}, last = {} }
            local function log(s) NetTest.log[#NetTest.log + 1] = s end
            function NetTest.has(s) for _, v in ipairs(NetTest.log) do if v == s then return true end end return false end
            function NetTest.find(p) for _, v in ipairs(NetTest.log) do if string.sub(v, 1, #p) == p then return v end end return nil end
            function NetTest.all() return table.concat(NetTest.log, ";") end
            -- logs name:arg:arg..., leaving out the first argument (the time) unless from is 1
            local function rec(name, from)
                return function(...)
                    local a = { ... }
                    for i = 1, #a do a[i] = tostring(a[i]) end
                    log(name .. ":" .. table.concat(a, ":", from or 2))
                end
            end
            OnPrtc_Challenge = rec("Challenge", 1)
            function OnChallengeCheckVersion(v, res) log("CheckVersion:" .. v .. ":" .. res:getStringUTF8()) return true end
            OnPrtc_KeyExchange = function() log("KeyExchange") end
            function OnDisConnect(...) log("DisConnect:" .. table.concat({ ... }, ":")) end
            function ProcessGameDataSend(t, br, time) log("Data:" .. t .. ":" .. br:ReadInt32()) end
            function OnClickScreen(v) log("ClickScreen:" .. v.x .. ":" .. v.y) end
            function OnClickGround(v) log("ClickGround:" .. v.x .. ":" .. v.z) end
            function OnObjectMove(...) rec("Move")(...) end
            function OnPlayerTeamFollowMove(...) rec("FollowMove")(...) end
            function OnPlayerEnterTeamFollow(...) rec("EnterFollow")(...) end
            function OnPlayerLeaveTeamFollow(...) rec("LeaveFollow")(...) end
            function OnObjectTurn(...) rec("Turn")(...) end
            function OnObjectBeHurt(...) rec("Hurt")(...) end
            function OnObjectStopSession(...) rec("StopSession")(...) end
            function OnObjectNotifyPropDelta(t, id, n, tb) log("PropDelta:" .. id .. ":" .. n .. ":" .. table.concat(tb, ",", 1, n)) end
            function OnObjectPerformSkill(t, s)
                log(table.concat({ "Skill", s.who, s.skill, s.stage, s.target_count, s.target_ids[1], s.target_ids[2],
                    tostring(s.selfpos_change), s.skillmove_dir, tostring(s.persist_move), s.perform_time, s.perform_target_id }, ":"))
            end
            function OnObjectBeAttacked(t, a)
                log(table.concat({ "Attacked", a.attacker_id, a.target_id, a.damage, a.skill_id, a.attack_stage, tostring(a.has_pos),
                    a.pos_x or "-", a.dir or "-", tostring(a.be_controled), a.ctrl_type, a.crit_ratio, tostring(a.be_parry) }, ":"))
            end
            function NetTest.pump(s, intoTable)
                if s == nil then return end
                s:Tick(0.033)
                local t = {}
                if intoTable then s:GetProtocolsIntoTable(t) else t = s:GetProtocols() end
                for i = 1, #t, 2 do
                    local ty, p = t[i], t[i + 1]
                    log("P" .. ty)
                    if ty == 1 then s:OnPrtc_Challenge(GameUtil.GetProtoStream(p))
                    elseif ty == 2 then s:OnPrtc_KeyExchange(GameUtil.GetProtoStream(p))
                    elseif ty == 34 then GameUtil.OnPrtc_GameDataSend(p)
                    else NetTest.last[ty] = p end
                end
            end
            """;

        /// <summary>
        /// Port 0 lets the listener take any free port; the tests read the chosen one back from
        /// server.Port.
        /// </summary>
        private readonly GameServer server = GameServer.Start(0);
        /// <summary>
        /// The Lua statement PumpUntil runs at each step; one test swaps it for the
        /// GetProtocolsIntoTable variant.
        /// </summary>
        private string pump = "NetTest.pump(NetTest.s)";

        public void Dispose()
        {
            // Closing the session is best effort: if NetLua never ran or the Lua call throws, the
            // exception is swallowed so that server.Stop still runs.
            try
            {
                GameHost.Lua("if NetTest and NetTest.s then NetTest.s:Close() end");
            }
            catch (Exception)
            {
            }
            server.Stop();
        }

        private EntryPoint StartGame(params string[] more)
        {
            // ServerIP and ServerPort come first so that the game connects to this test's server;
            // extra settings such as IsRobot=true are appended after them.
            List<string> settings = new List<string> { "ServerIP=127.0.0.1", "ServerPort=" + server.Port };
            settings.AddRange(more);
            EntryPoint ep = GameHost.Start(settings.ToArray());
            // NetLua is loaded after Start so that the callbacks and NetTest.pump exist before any
            // connect.
            GameHost.Lua(NetLua);
            return ep;
        }

        /// <summary>
        /// Connects the session (a Lua expression) to the settings' server and runs the handshake, or
        /// only starts connecting when a port is given.
        /// </summary>
        private void Connect(string session = "ECGameSession.Instance()", int port = 0)
        {
            // the settings ServerIP/ServerPort as the game keeps them (Game.ServerIP, Game.ServerPort);
            // the first Tick only takes the session's clock to this run's game time
            GameHost.Lua("NetTest.s = " + session + " NetTest.s:Tick(0) NetTest.log = {}"
                + " NetTest.s:ConnectToServer(Game.ServerIP, " + (port != 0 ? port.ToString() : "Game.ServerPort") + ", 'tester', 'secret')");
            // Only the default path waits for the handshake. The log was cleared right after the
            // first Tick, so its first entries are the handshake's own, which the first test
            // checks by position.
            if (port == 0)
            {
                // done once the server time (GameDataSend 31) sent after the handshake is in
                Assert.True(PumpUntil("NetTest.has('KeyExchange') and NetTest.has('P34')"), Log());
            }
        }

        private bool PumpUntil(string luaCondition, int frames = 150)
        {
            // true.Equals accepts only a Lua boolean true; nil, false or any other value counts as
            // not yet.
            return PumpUntil(() => true.Equals(GameHost.Lua("return " + luaCondition)), frames);
        }

        /// <summary>
        /// Each step pumps once, checks the condition, then advances a frame and sleeps 5 ms so the
        /// server's socket work can land. Because the check comes right after the pump, a protocol
        /// dispatched in that pump is seen without an extra frame. With the default 150 steps the
        /// loop gives up after at least 0.75 s of sleeping and returns false, which callers turn
        /// into an assertion carrying the Lua log.
        /// </summary>
        private bool PumpUntil(Func<bool> condition, int frames = 150)
        {
            for (int i = 0; i < frames; i++)
            {
                GameHost.Lua(pump);
                if (condition())
                {
                    return true;
                }
                GameHost.Frames(1);
                Thread.Sleep(5);
            }
            return false;
        }

        private static string Log()
        {
            return (string)GameHost.Lua("return NetTest.all()");
        }

        /// <summary>
        /// Unmarshals one protocol of type T from a body the server captured; a null body fails the
        /// test here.
        /// </summary>
        private static T Read<T>(OctetsStream body) where T : Marshal, new()
        {
            Assert.NotNull(body);
            T p = new T();
            p.unmarshal(body);
            return p;
        }

        /// <summary>The commands the client sent in GameDataSend, each as a reader past its uint16 type.</summary>
        private List<BinaryReader> Commands(int type)
        {
            List<BinaryReader> list = new List<BinaryReader>();
            // Each GameDataSend carries its command block as an Octets. The first uint16 of that
            // block picks the command, and readers of other types are dropped.
            foreach (CommonData cd in server.Received().Where(p => p.getProtocolType() == GameDataSend.PROTOCOL_TYPE))
            {
                Octets data = new OctetsStream(cd.GetData()).unmarshal_Octets();
                BinaryReader br = new BinaryReader(new MemoryStream(data.getBytes()));
                if (br.ReadUInt16() == type)
                {
                    list.Add(br);
                }
            }
            return list;
        }

        [Fact]
        public void ConnectToServer_RunsTheHandshake_KeepsAlive_AndHandsProtocolsToLua()
        {
            StartGame();
            Connect();
            // Only the first five entries are compared. P1 and P2 are the pump's own markers,
            // 'Challenge:' has nothing after its colon for this session, and CheckVersion logs its
            // version argument and the result string.
            Assert.Equal("P1;Challenge:;CheckVersion:1:1.0;P2;KeyExchange", string.Join(";", Log().Split(';').Take(5)));

            Response r = Read<Response>(server.WaitFor(Response.PROTOCOL_TYPE, null, 2000));
            Assert.Equal("tester", r.identity.getStringUTF8());
            Assert.Equal("secret", r.response.getStringUTF8());
            Assert.Equal(server.Algo, r.algo);
            DeviceInfo di = Read<DeviceInfo>(new OctetsStream(r.device_info));
            Assert.Equal("1", di.appid.getStringUTF8());
            Assert.Equal("1001", di.channel_id.getStringUTF8());
            Assert.Equal(PlatformConfig.GetPlatForm() ?? "", di.platform.getStringUTF8());
            // processor_info is expected to hold four fields joined by '|'.
            Assert.Equal(4, di.processor_info.getStringUTF8().Split('|').Length);

            // the client echoes KeyExchange with its own 16-byte nonce and sets its input security
            Assert.Equal(16, Read<KeyExchange>(server.WaitFor(KeyExchange.PROTOCOL_TYPE, null, 2000)).nonce.size());
            // m_isecurity is private, so reflection reads it; a non-null value shows the client
            // installed its input security after KeyExchange.
            Session session = ECGameSession.Instance().NetMan.GetSession();
            Assert.NotNull(typeof(Session).GetField("m_isecurity", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(session));

            // KeepAlive every 10 s of game time, answered by the server
            Assert.True(PumpUntil(() => ECGameSession.Instance().NetMan.LastRecvAlive != 0, 400), Log());
            // 400 pumps of Tick(0.033) add about 13.2 s of session time, past the 10 s interval.
            // Once LastRecvAlive is set the KeepAlive is already recorded, so a zero wait is
            // enough.
            Assert.NotNull(server.WaitFor(KeepAlive.PROTOCOL_TYPE, null, 0));

            // GetProtocols hands a protocol of any type to Lua; SendLuaProtocol sends one
            OctetsStream body = new OctetsStream();
            // The body is an Octets followed by an int, and the echo below unmarshals them in the
            // same order.
            body.marshal(new Octets("hello")).marshal(42);
            server.Send(new CommonData(700, body));
            Assert.True(PumpUntil("NetTest.last[700] ~= nil"), Log());
            // GetProtoStream turns the stored protocol back into a stream, which SendLuaProtocol
            // sends under type 701.
            GameHost.Lua("NetTest.s:SendLuaProtocol(701, GameUtil.GetProtoStream(NetTest.last[700]))");
            OctetsStream back = server.WaitFor(701, null, 2000);
            Assert.Equal("hello", back.unmarshal_Octets().getStringUTF8());
            Assert.Equal(42, back.unmarshal_int());

            // From here on, the pump fills a Lua table through GetProtocolsIntoTable instead of
            // taking a returned one; an empty 702 body checks that path.
            pump = "NetTest.pump(NetTest.s, true)";
            server.Send(new CommonData(702, new OctetsStream()));
            Assert.True(PumpUntil("NetTest.last[702] ~= nil"), Log());
        }

        [Fact]
        public void OnPrtc_GameDataSend_DecodesItsCommands_AndPassesTheRestToLua()
        {
            StartGame();
            Connect();
            // command 31 (sent by the server after the handshake) set the server clock
            int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Allows 5 s either way between the delta the time manager holds and the local Unix
            // time.
            Assert.True(PumpUntil(() => Math.Abs(ECGameInst.Instance.TimeMgr.GetSeverTimeStampDelta() - now) <= 5), Log());

            // Each GameData call writes one command's fields with a BinaryWriter. The expected log
            // lines below list the values the callbacks receive; for example, command 26 becomes
            // Move:7:1.5:2:-3:99:180:1.
            server.Send(GameServer.GameData(26, w => { w.Write(7); w.Write(1.5f); w.Write(2f); w.Write(-3f); w.Write(99); w.Write((ushort)180); w.Write((ushort)1); }));
            server.Send(GameServer.GameData(125, w => { w.Write(8); w.Write(1f); w.Write(0f); w.Write(2f); w.Write((ushort)90); w.Write(5); w.Write(6); }));
            server.Send(GameServer.GameData(47, w => w.Write(9)));
            server.Send(GameServer.GameData(48, w => { w.Write(10); w.Write(11); }));
            server.SendMarshaled(GameServer.GameData(27, w => { w.Write(12); w.Write(13); w.Write((ushort)14); }));
            server.Send(GameServer.GameData(36, w => { w.Write(15); w.Write((sbyte)2); w.Write((sbyte)3); w.Write((sbyte)-4); w.Write((sbyte)5); w.Write((sbyte)6); }));
            server.Send(GameServer.GameData(86, w =>
            {
                w.Write(16); w.Write((ushort)17); w.Write((byte)2); w.Write((byte)(1 | 4 | 8 | 32 | 64));
                w.Write((byte)2); w.Write(21); w.Write(22); w.Write((ushort)23); w.Write((ushort)24); w.Write(25);
            }));
            server.Send(GameServer.GameData(116, w => { w.Write(26); w.Write(27); w.Write(2.5f); }));
            server.Send(GameServer.GameData(117, w =>
            {
                w.Write(28); w.Write(29); w.Write(3.5f); w.Write((ushort)30); w.Write((byte)1); w.Write(32768u | 65536u | 1024u | 4096u);
                w.Write(4f); w.Write(0f); w.Write(5f); w.Write((ushort)31);
                w.Write((byte)1); w.Write((byte)2); w.Write((ushort)300); w.Write((byte)3); w.Write(1500);
            }));
            server.Send(GameServer.GameData(91, w => { w.Write(32); w.Write((ushort)33); w.Write((ushort)34); w.Write((ushort)35); }));
            server.Send(GameServer.GameData(500, w => w.Write(36)));
            // Command 500 has no C# decoder and is sent last on the same connection, so its Data
            // entry appearing means the commands before it were handled.
            Assert.True(PumpUntil("NetTest.find('Data:500') ~= nil"), Log());

            string log = Log();
            Assert.Contains("Move:7:1.5:2:-3:99:180:1", log);
            Assert.Contains("FollowMove:8:1:0:2:90:5:6", log);
            Assert.Contains("EnterFollow:9", log);
            Assert.Contains("LeaveFollow:10:11", log);
            Assert.Contains("Turn:12:13:14", log);   // came wrapped in MarshalData (56)
            Assert.Contains("PropDelta:15:4:3,-4,5,6", log);
            Assert.Contains("Skill:16:17:2:2:21:22:false:23:true:24:25", log);
            Assert.Contains("Hurt:26:27:2.5", log);
            Assert.Contains("Attacked:28:29:3.5:30:1:true:4:31:true:2:1.5:true", log);
            Assert.Contains("StopSession:32:33:34:35", log);
            Assert.Contains("Data:500:36", log);

            // a filtered id goes to ProcessGameDataSend even when C# has a decoder for it
            ECGameSession.GameDataSendFilterList[26] = 26;
            try
            {
                server.Send(GameServer.GameData(26, w => w.Write(37)));
                Assert.True(PumpUntil("NetTest.has('Data:26:37')"), Log());
            }
            finally
            {
                // The filter list is static, so the entry is removed even when the test fails,
                // keeping later tests on the C# decoder.
                ECGameSession.GameDataSendFilterList.Remove(26);
            }
        }

        [Fact]
        public void GameUtil_NetworkHelpers_Base64_Statistic_AndLinkCheck()
        {
            StartGame();
            // A round trip through Octets: decoding yields 4 bytes, and encoding them gives back
            // the same text.
            Assert.Equal("AAEC/w==", GameHost.Lua("return GameUtil.OctetsBase64Encode(GameUtil.OctetsBase64Decode('AAEC/w=='))"));
            Assert.Equal(4.0, GameHost.Lua("return GameUtil.OctetsBase64Decode('AAEC/w=='):size()"));
            Connect();

            // ProtocolStatistic counts the commands OnPrtc_GameDataSend handles and writes prot_static.csv
            string cwd = Directory.GetCurrentDirectory();
            // prot_static.csv is written under the current directory, so the test moves into a
            // fresh temp directory and moves back in the finally.
            string dir = Directory.CreateTempSubdirectory("net").FullName;
            Directory.SetCurrentDirectory(dir);
            try
            {
                GameHost.Lua("GameUtil.ProtocolStatistic(true)");
                server.Send(GameServer.GameData(47, w => w.Write(1)));
                server.Send(GameServer.GameData(47, w => w.Write(2)));
                // Waiting for the second command's entry makes sure both commands are counted
                // before the statistic is switched off and written.
                Assert.True(PumpUntil("NetTest.has('EnterFollow:2')"), Log());
                GameHost.Lua("GameUtil.ProtocolStatistic(false)");
                // The line for command 47 begins with its count of 2.
                Assert.StartsWith("47,2,", File.ReadAllText(Path.Combine(dir, "prot_static.csv")));
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }

            // CheckIsLinkBroken: a KeepAlive goes out; once one stays unanswered the link counts as broken
            GameClient net = ECGameSession.Instance().NetMan;
            // The first check sends a KeepAlive that the server still answers, so LastRecvAlive
            // catches up with LastSendAlive.
            GameHost.Lua("GameUtil.CheckIsLinkBroken()");
            Assert.True(PumpUntil(() => net.LastRecvAlive >= net.LastSendAlive), Log());
            // From here on, KeepAlives go unanswered. The second check sends one more (two
            // received in all), and the third finds it unanswered, which ends in OnDisConnect with
            // code 2.
            server.AnswerKeepAlive = false;
            Thread.Sleep(20);
            GameHost.Lua("GameUtil.CheckIsLinkBroken()");
            Assert.True(PumpUntil(() => server.Received().Count(p => p.getProtocolType() == KeepAlive.PROTOCOL_TYPE) >= 2), Log());
            Thread.Sleep(20);
            GameHost.Lua("GameUtil.CheckIsLinkBroken()");
            Assert.True(PumpUntil("NetTest.has('DisConnect:2')"), Log());
        }

        [Fact]
        public void HostMove_SendsPlayerMoveAndSkillMove_WithTheirFields()
        {
            StartGame();
            Connect();
            GameHost.Lua("""
                NetTest.host = GameObject.GameObject("host")
                GameUtil.AddECObjectComponent({}, NetTest.host, true)
                GameUtil.AddHPMoveBehavior(NetTest.host, false, 0, 0, 0, { x = 3, y = 0, z = 0 }, 2, false)
                """);
            // Waits for at least two player_move commands, with the last one carrying bit 64; the
            // host walks to x 3 and stops there.
            Assert.True(PumpUntil(() => Commands(player_move.COMMAND_TYPE).Count >= 2 && (Last(player_move.COMMAND_TYPE).flags & 64) != 0, 200), Log());
            PlayerMove stop = Last(player_move.COMMAND_TYPE);
            Assert.Equal(3f, stop.x, 2);
            Assert.Equal(0f, stop.z, 2);
            // speed goes out as units times 256, so 2 becomes 512.
            Assert.Equal(2 * 256, stop.speed);
            Assert.Equal((int)GP_MOVE_FLAG.GP_MOVE_STOP, stop.flags & (int)GP_MOVE_FLAG.GP_MOVE_STOP);

            // With the last argument true, the same call sends player_skill_move, and speed 4 goes
            // out as 1024.
            GameHost.Lua("GameUtil.AddHPMoveBehavior(NetTest.host, false, 0, 0, 0, { x = 3, y = 0, z = 2 }, 4, true)");
            Assert.True(PumpUntil(() => Commands(player_skill_move.COMMAND_TYPE).Count >= 1 && (Last(player_skill_move.COMMAND_TYPE).flags & 64) != 0, 200), Log());
            PlayerMove skill = Last(player_skill_move.COMMAND_TYPE);
            Assert.Equal(2f, skill.z, 2);
            Assert.Equal(4 * 256, skill.speed);
        }

        /// <summary>
        /// Mirrors the field order the move commands are marshalled in: three floats, timestamp and
        /// flags as int32, three uint16 and a byte.
        /// </summary>
        private struct PlayerMove
        {
            public float x, y, z;
            public int timestamp, flags;
            public ushort move_dir, use_time, speed;
            public byte move_stamp;
        }

        /// <summary>The last player_move / player_skill_move received, read in their marshal's layout.</summary>
        private PlayerMove Last(int type)
        {
            return ReadMove(Commands(type).Last());
        }

        private static PlayerMove ReadMove(BinaryReader br)
        {
            PlayerMove m = new PlayerMove();
            m.x = br.ReadSingle(); m.y = br.ReadSingle(); m.z = br.ReadSingle();
            m.timestamp = br.ReadInt32(); m.flags = br.ReadInt32();
            m.move_dir = br.ReadUInt16(); m.use_time = br.ReadUInt16(); m.speed = br.ReadUInt16();
            m.move_stamp = br.ReadByte();
            // Flag 0x800 adds one more uint16 at the end, which is read and skipped.
            if ((m.flags & 0x800) != 0)
            {
                br.ReadUInt16();
            }
            // The reader must end exactly at the end of the block, so any field the client adds or
            // drops shows up here as a failure.
            Assert.Equal(br.BaseStream.Length, br.BaseStream.Position);
            return m;
        }

        [Fact]
        public void LinkBreak_CallsOnDisConnect_AndReconnectWorks()
        {
            StartGame();
            Connect();
            // DropClients closes the server side of the connection, and the client reports it as
            // ActiveDisconnect.
            server.DropClients();
            Assert.True(PumpUntil("NetTest.find('DisConnect:') ~= nil"), Log());
            Assert.Equal("DisConnect:" + (int)LinkState.ActiveDisconnect, GameHost.Lua("return NetTest.find('DisConnect:')"));
            Assert.False(ECGameSession.Instance().IsConnected);

            // A second Connect runs the full handshake again, after which the server holds exactly
            // one client.
            Connect();
            Assert.True(ECGameSession.Instance().IsConnected);
            Assert.Equal(1, server.ClientCount);
        }

        [Fact]
        public void ConnectToClosedPort_TimesOutIntoOnDisConnect()
        {
            // Binding port 0 and stopping at once yields a port with nothing listening on it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int closed = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            StartGame();
            Connect(port: closed);
            // the connect step's 5 s time-out (OT_Challenge) ends in OnDisConnect(Broken)
            Assert.True(PumpUntil("NetTest.find('DisConnect:') ~= nil", 250), Log());
            // 250 pumps add about 8.25 s of session time, past the 5 s time-out, which the session
            // reports as LinkState.Broken.
            Assert.Equal("DisConnect:" + (int)LinkState.Broken, GameHost.Lua("return NetTest.find('DisConnect:')"));
            Assert.False(ECGameSession.Instance().IsConnected);
        }

        [Fact]
        public void Robot_LogsIn_MovesWithPlayerMove_AndTapsCallLua()
        {
            // create_session(3) makes a session whose Challenge callback passes its id, so the log
            // reads Challenge:3.
            StartGame("IsRobot=true");
            Connect("r_gamesession.create_session(3)");
            Assert.True(true.Equals(GameHost.Lua("return NetTest.has('Challenge:3')")), Log());
            Assert.Equal("tester", Read<Response>(server.WaitFor(Response.PROTOCOL_TYPE, null, 2000)).identity.getStringUTF8());

            // r_mover walks towards the target at speed 1 and reports every 0.5 s of game time
            GameHost.Lua("""
                NetTest.mover = GameObject.GameObject("robot3"):AddComponent("r_mover")
                NetTest.mover.robot_id = 3
                NetTest.mover:move_to({ x = 10, y = 0, z = 0 }, 1)
                """);
            // 60 pumps at 0.033 s give about 2 s of game time, room for several 0.5 s reports.
            Assert.True(PumpUntil(() => Commands(player_move.COMMAND_TYPE).Count >= 2, 60), Log());
            List<PlayerMove> moves = Commands(player_move.COMMAND_TYPE).Select(ReadMove).ToList();
            // use_time is in milliseconds and lands near 500 for a 0.5 s report. At speed 1 the x
            // step equals use_time / 1000, so 500 ms moves 0.5.
            Assert.InRange(moves[1].use_time, 480, 540);
            Assert.Equal(moves[1].use_time / 1000f, moves[1].x - moves[0].x, 1);
            // A plain walk: flags must equal GP_MOVE_WALK with no other bit, and speed 1 goes out
            // as 256.
            Assert.Equal((int)GP_MOVE_FLAG.GP_MOVE_WALK, moves[1].flags);
            Assert.Equal(256, moves[1].speed);

            // the robot camera: a touch calls OnClickScreen, a tap on the ground OnClickGround
            GameHost.Lua("""
                local cam = GameObject.GameObject("rcam")
                cam:AddComponent("Camera")
                cam:AddComponent("r_maincamera")
                """);
            // Two frames let the camera components start before any touch is fed.
            GameHost.Frames(2);
            Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
            // A touch that begins and ends at the screen centre over two frames makes a tap;
            // setting null clears the touches afterwards.
            Input.SetTouches(new[] { new Touch { fingerId = 0, position = centre, phase = TouchPhase.Began } });
            GameHost.Frames(1);
            Input.SetTouches(new[] { new Touch { fingerId = 0, position = centre, phase = TouchPhase.Ended } });
            GameHost.Frames(1);
            Input.SetTouches(null);
            // The screen callback gets the centre position, while the ground callback is only
            // required to fire.
            Assert.Equal("ClickScreen:" + centre.x + ":" + centre.y, GameHost.Lua("return NetTest.find('ClickScreen:')"));
            Assert.NotNull(GameHost.Lua("return NetTest.find('ClickGround:')"));
        }
    }
}
