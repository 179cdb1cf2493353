/*
 * Runs the game's network session each frame and drives the login handshake, with Lua scripts
 * receiving the results. Update handles disconnect events, overtime checks and keepalives. The
 * server's challenge is answered with the account name, password and device details, and the
 * password is kept in Nonce. The key-exchange handler then uses that Nonce to derive the session
 * key, so it must run after the challenge. When network debugging is on, handled protocols and
 * commands are also passed to a Lua recorder. ID_FILTER classifies object IDs by the tag in their
 * top byte.
 */
using System;
using System.IO;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Common.Security;
using LANRAREL.IO;
using UnityEngine;
using LuaInterface;


public class ECGameSession:GameSession
{
    private static ECGameSession  gamesession = null;
    public static Dictionary<int ,int> GameDataSendFilterList =new Dictionary<int, int>();  
    /// <summary>
    /// Lazily creates the shared session on the first call and returns the same object after that.
    /// </summary>
    public static ECGameSession Instance()
    {
        if (gamesession == null)
        {
            gamesession = new ECGameSession();
        }
        return gamesession;
    }

    /// <summary>
    /// Time.time from the previous Update; 0 marks that no frame has run yet.
    /// </summary>
    private float m_fLastRealtimeSinceStartup = 0;
    private bool m_bLastIsConnected = false;
    public override bool Update()
    {
        bool  bRet = true;
        float fCurRealtimeSinceStartup = UnityEngine.Time.time;
        // Seconds since the last Update, with the first call giving 0. For example, frames at 3.20
        // and 3.25 give 0.05. This delta feeds both the overtime and the keepalive timers.
        float fDeltaDaa = (m_fLastRealtimeSinceStartup != 0)?(fCurRealtimeSinceStartup - m_fLastRealtimeSinceStartup):0f;
        
        if (m_bLastIsConnected && !IsConnected)
        {
        }
        // The network callback thread only raises IsLinkBroken. Converting it here turns it into
        // an ActiveDisconnect event on the main thread.
        if (IsLinkBroken)
        {
            LinkBroken(true);
        }
     
        if (LinkBrokenEvent != (int)LinkState.NoBroken)
        {
            int nBroken = LinkBrokenEvent;
            // The event is reset before Lua runs, so each break reaches OnDisConnect once even if
            // a later frame sees the same state.
            LinkBrokenEvent = (int)LinkState.NoBroken;
            if (wLua.L != null)
            {
                LuaDLL.lua_getglobal(wLua.L.L, "OnDisConnect");
                LuaDLL.lua_pushnumber(wLua.L.L, nBroken);
                wLua.L.Call(1);
            }
        }

        // 判断是否超时
        if (Overtime.Check)
        {
            // LifeTime grows only through frame deltas. A 5-second OT_Challenge check therefore
            // fires on the first Update where the summed deltas reach 5.0.
            Overtime.LifeTime += fDeltaDaa;
            if (Overtime.LifeTime >= Overtime.TTL)
            {
                // The check is cleared before the handler runs, so one timeout triggers
                // OnOvertimeHappen once.
                Overtime.Check = false;
                OnOvertimeHappen();
            }
            
        }
        // 每10秒发一次保活
        if (IsConnected)
        {
            m_fElapsedTime += fDeltaDaa;
            
            // Runs once the summed deltas pass 10 seconds, after which the counter restarts. The
            // counter keeps its value while the session is disconnected.
            if (m_fElapsedTime > 10.0f)
            {
                m_fElapsedTime = 0.0f;
                uint nTimeNow = (uint)System.Environment.TickCount;
                // A keepalive was sent earlier and no receive stamp newer than it was recorded, so
                // the link counts as dead. For example, a send at tick 5000 followed by
                // LastRecvAlive still at 0 or 4000 breaks the link. GameClient.Disconnect resets
                // both stamps to 0, which skips this branch after a reconnect.
                if (gamesession.NetMan.LastSendAlive != 0 && gamesession.NetMan.LastSendAlive > gamesession.NetMan.LastRecvAlive)
                {
                    IsLinkBroken = true;
                    LinkBroken(true);
                }
                else
                {
                    KeepAlive ka = new KeepAlive();
                    KeepAlive.Lastsend = fCurRealtimeSinceStartup;
                    // This TickCount stamp is what the next interval compares with the receive
                    // stamp set in GameClient.OnRecvProtocol.
                    gamesession.NetMan.LastSendAlive = nTimeNow;
                    gamesession.SendNetData(ka);
                }
            }
            
            
        }
        
        m_bLastIsConnected=IsConnected;
        m_fLastRealtimeSinceStartup = fCurRealtimeSinceStartup;
        return bRet;
    }

    /// <summary>
    /// Handles the server's challenge. It returns false only when the Lua version check returns
    /// false, and in that case no Response is sent. A Lua error in the check is logged and the
    /// response is still sent.
    /// </summary>
    public bool OnPrtc_Challenge(OctetsStream os)
    {
        try
        {
            Challenge cg = new Challenge();
            cg.unmarshal(os);
            Debug.LogWarning(string.Format("On protocol using C#: {0}", NetProtocolType.PROTOCOL_CHALLENGE));
            // Stored in a static dictionary, so every session shares the latest server resource
            // versions.
            GameSession.resource_versions = cg.resource_versions;
            LuaDLL.lua_getglobal(wLua.L.L, "OnPrtc_Challenge");
            wLua.L.Call(0);
            RecordProtoToDebugger(cg, false);
            LuaDLL.lua_getglobal(wLua.L.L, "OnChallengeCheckVersion");
            LuaDLL.lua_pushinteger(wLua.L.L, (int)cg.version);
            LuaStatic.addGameObject2Lua(wLua.L.L, cg.res_version, "Octets");

            bool IsSuccess;
            // PCall takes the 2 arguments pushed above and expects 1 result, a boolean that is
            // read and then popped to keep the Lua stack balanced.
            if (wLua.L.PCall(2, 1))
            {
                IsSuccess= LuaDLL.lua_toboolean(wLua.L.L, -1);
                LuaDLL.lua_pop(wLua.L.L, 1);
                if (!IsSuccess)
                {
                    Debug.LogWarning("OnChallengeCheckVersion failed");
                    return false;
                }
                    
            }
            else
            {
                // On a Lua error the message is left on the stack, so it is read and popped.
                string str = LuaDLL.lua_tostring(wLua.L.L, -1);
                LuaDLL.lua_pop(wLua.L.L, 1);
                Debug.LogWarning("OnChallengeCheckVersion failed: "+str);
            }

            // 计算 response
            Octets identity = new Octets(UserName);
            Octets password = new Octets(Password);
            Response r = new Response();
            r.identity = identity;
            r.userid = 0;
            r.algo = cg.algo;
            r.response = password;
            // The password octets are kept as Nonce because OnPrtc_KeyExchange uses them as the
            // HMAC key for the session key.
            Nonce = password;

            Octets appid = new Octets(Appid);
            Octets client_version = new Octets(Client_version);
            Octets client_res_version = new Octets(Client_res_version);
            Octets channel_id = new Octets(Channel_id);
            Octets sdk_device_id = new Octets(Sdk_device_id); 
            Octets mac = new Octets(Mac); 
            Octets ext = new Octets(Ext);
            Octets platform = new Octets(PlatformConfig.GetPlatForm());
            Octets device_model = new Octets(SystemInfo.deviceModel); 
            Octets device_name = new Octets(SystemInfo.deviceName);
            Octets device_type = new Octets(SystemInfo.deviceType.ToString());
            Octets device_unique_identifier = new Octets(SystemInfo.deviceUniqueIdentifier);
            Octets operating_system = new Octets(SystemInfo.operatingSystem);
            // Fields are joined with "|", for example type|count|name|maxfreq.
            Octets processor_info = new Octets(SystemInfo.processorType+"|"+SystemInfo.processorCount
                +"|"+ GetCPUName()+"|"+exp_getCpuMaxFreq());
            Octets system_memory_size = new Octets(SystemInfo.systemMemorySize.ToString());
            Octets gpu_info = new Octets(SystemInfo.graphicsDeviceName + "|" + SystemInfo.graphicsMemorySize);
            
            DeviceInfo dif = new DeviceInfo(); 
            dif.appid = appid; 
            dif.client_version = client_version; 
            dif.client_res_version = client_res_version;
            dif.channel_id = channel_id;
            dif.sdk_device_id = sdk_device_id;
            dif.mac = mac;
            dif.ext = ext;
            dif.platform = platform;
            dif.device_model = device_model;
            dif.device_name = device_name;
            dif.device_type = device_type;
            dif.device_unique_identifier = device_unique_identifier;
            dif.operating_system = operating_system;
            dif.processor_info = processor_info;
            dif.system_memory_size = system_memory_size;
            dif.gpu_info = gpu_info;

            // The device details travel marshalled inside the Response rather than as separate
            // fields.
            dif.marshal(r.device_info);

            SendNetData(r);
            RecordProtoToDebugger(r, true);

        }
        catch(Exception e)
        {
            Debug.Log(e.ToString());
        }
        // Also reached after an exception, which is only logged, so callers see success.
        return true;
    }

    /// <summary>
    /// Same as the base handler, plus recording both the received and the echoed key exchange to
    /// the debugger.
    /// </summary>
    public override bool OnPrtc_KeyExchange(OctetsStream os)
    {
        KeyExchange key = new KeyExchange();
        key.unmarshal(os);
        Debug.Log(string.Format("On protocol using C#: {0}", NetProtocolType.PROTOCOL_KEYEXCHANGE));
        LuaDLL.lua_getglobal(wLua.L.L, "OnPrtc_KeyExchange");
        wLua.L.Call(0);
        RecordProtoToDebugger(key, false);

        Security hmac = Security.Create("RANDOM");
        hmac.Update(key.nonce.resize(16));

        Octets skey = new Octets();
        // The derived key is HMAC-MD5 keyed by the Nonce saved during the challenge, over the
        // server's nonce. If the challenge handler has not run, Nonce still holds the Octets
        // created with the session.
        skey = GenerateKey(Nonce, key.nonce, skey);
        // The key is installed on the current session before the key exchange is echoed back to
        // the server.
        NetMan.SetISecurity(NetMan.GetSession(), "DECOMPRESSSECURITY", skey);
        SendNetData(key);

        RecordProtoToDebugger(key, true);
        return true;
    }

    /// <summary>
    /// Forwards an outgoing command to the Lua recorder, only when network debugging is enabled.
    /// </summary>
    public void RecordC2SToDebugger(Command cmd)
    {
        if (!EntryPoint.Instance.EnableNetworkDebug)
        {
            return;
        }
        
        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        cmd.marshal(bw);
        BinaryReader br = new BinaryReader(ms);
        // The writer leaves the stream at its end, so it is rewound for the Lua-side reader to
        // read from the start.
        ms.Seek(0, SeekOrigin.Begin);
        
        IntPtr ptrLuaState = wLua.L.L;
        LuaDLL.lua_getglobal(ptrLuaState, "RecordProtoHandledInCSharp");
        if (LuaDLL.lua_isfunction(ptrLuaState, -1))
        {
            LuaDLL.lua_pushnumber(ptrLuaState, cmd.getCommandType());
            LuaStatic.addGameObject2Lua(ptrLuaState, br, "BinaryReader");
            //PROTOENCODETYPE_SCRIPTTOCSHARPONLY
            LuaDLL.lua_pushnumber(ptrLuaState, 2);
            wLua.L.Call(3);
        }
        else
        {
            // Pops the non-function value left by lua_getglobal so the Lua stack stays balanced.
            LuaDLL.lua_pop(ptrLuaState, 1);
        }
    }

    /// <summary>
    /// Records a protocol for the Lua debugger. Code 3 marks a protocol sent to the server and code
    /// 4 marks one received from it.
    /// </summary>
    public void RecordProtoToDebugger(Protocol proto, bool bC2S)
    {
        if (!EntryPoint.Instance.EnableNetworkDebug)
        {
            return;
        }
        
        OctetsStream os = new OctetsStream();
        proto.marshal(os);
        
        IntPtr ptrLuaState = wLua.L.L;
        LuaDLL.lua_getglobal(ptrLuaState, "RecordProtoHandledInCSharp");
        if (LuaDLL.lua_isfunction(ptrLuaState, -1))
        {
            LuaDLL.lua_pushnumber(ptrLuaState, proto.getProtocolType());
            LuaStatic.addGameObject2Lua(ptrLuaState, os, "OctetsStream");
            LuaDLL.lua_pushnumber(ptrLuaState, bC2S ? 3 : 4);
            wLua.L.Call(3);
        }
        else
        {
            LuaDLL.lua_pop(ptrLuaState, 1);
        }
    }

}

/// <summary>
/// Object IDs carry a type tag in bits 56–63. Each prefix constant is a value of that top byte
/// shifted into place.
/// </summary>
public class ID_FILTER
{
    public static ulong OBJPREFLAG_PLAYER = 0;
    public static ulong OBJPREFLAG_NPC = (1ul << 56);
    public static ulong OBJPREFLAG_MATTER = (2ul << 56);
    public static ulong OBJPREFLAG_SUBOBJ = (3ul << 56);
    public static ulong OBJPREFLAG_DYNBLD = (4ul << 56);
    public static ulong OBJPREFLAG_SCENEMODELPROXY = (1ul << 63);
    public static ulong OBJPREFLAG_ALL = 0xFFul << 56;

    public static bool ISPLAYERID(double ID)
    {
        // DoubleToInt64Bits reinterprets the double's bit pattern rather than converting its
        // numeric value, because the IDs travel as doubles holding raw 64-bit patterns.
        Int64 nFilterID = BitConverter.DoubleToInt64Bits(ID);
        // A player ID has a top byte of 0. For example, bits 0x0000000000001234 give 0 after
        // masking and match.
        return nFilterID >= 0 && (nFilterID & (long)OBJPREFLAG_ALL) == (long)OBJPREFLAG_PLAYER;
    }
    public static bool ISNPCID(double ID)
    {

        Int64 nFilterID = BitConverter.DoubleToInt64Bits(ID);
        // For example, bits 0x0100000000000007 mask to 1<<56 and match the NPC prefix.
        return (nFilterID & (long)OBJPREFLAG_ALL) == (long)OBJPREFLAG_NPC;
    }

    public static bool ISMATTERID(double ID)
    {

        Int64 nFilterID = BitConverter.DoubleToInt64Bits(ID);
        return (nFilterID & (long)OBJPREFLAG_ALL) == (long)OBJPREFLAG_MATTER;
    }

    public static bool ISSUBOBJECTID(double ID)
    {

        Int64 nFilterID = BitConverter.DoubleToInt64Bits(ID);
        return (nFilterID & (long)OBJPREFLAG_ALL) == (long)OBJPREFLAG_SUBOBJ;
    }

    public static bool ISDYNBLDID(double ID)
    {

        Int64 nFilterID = BitConverter.DoubleToInt64Bits(ID);
        return (nFilterID & (long)OBJPREFLAG_ALL) == (long)OBJPREFLAG_DYNBLD;
    }

    public static bool ISMODELPROXYRENDERMODEL(double ID)
    {

        Int64 nFilterID = BitConverter.DoubleToInt64Bits(ID);
        // Matches only when the top byte is exactly 0x80. A value with bit 63 and any other tag
        // bit set does not match.
        return (nFilterID & (long)OBJPREFLAG_ALL) == (long)OBJPREFLAG_SCENEMODELPROXY;
    }


}
