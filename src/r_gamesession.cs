/*
 * A GameSession subclass tied to a robot id, with a static registry mapping each id to one
 * session. On each Update it raises link-broken handling and forwards any pending LinkBrokenEvent
 * to the Lua global OnDisConnect with the robot id. Update also advances the Overtime timer, and
 * while connected it sends a KeepAlive every 10 seconds or marks the link broken when the last one
 * went unanswered. OnPrtc_Challenge decodes a Challenge, lets Lua react and check the version,
 * then replies with a Response carrying credentials and a marshalled DeviceInfo.
 */
using LANRAREL;
using LANRAREL.Common;
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class r_gamesession : GameSession
{
    public int robot_id;

    public r_gamesession(int robot_id)
    {
        this.robot_id = robot_id;
    }
    /// <summary>
    /// Registry shared by all sessions, keyed by robot id and filled by create_session.
    /// </summary>
    static Dictionary<int, r_gamesession> r_gamesessions = new Dictionary<int, r_gamesession>();
    /// <summary>
    /// Returns null when no session exists for robotid.
    /// </summary>
    public static r_gamesession get_session(int robotid)
    {
        r_gamesession session = null;
        r_gamesessions.TryGetValue(robotid, out session);
        return session;
    }
    /// <summary>
    /// A second call with the same id returns the existing session instead of reaching
    /// Dictionary.Add, which would throw on a duplicate key.
    /// </summary>
    public static r_gamesession create_session(int id)
    {
        r_gamesession session;
        if (r_gamesessions.TryGetValue(id, out session))
        {
            return session;

        }
        else
        {
            session = new r_gamesession(id);
            r_gamesessions.Add(id, session);
        }
        return session;
    }

    private bool m_bLastIsConnected = false;
    private float m_fLastRealtimeSinceStartup = 0;

    //游戏逻辑更新
    public override bool Update()
    {
        bool ret = true;

        float realtimeSinceStartup = Time.time;
        // Seconds since the previous Update, measured with Time.time; zero on the first call so
        // the timers don't jump by the whole time since start. For example, 12.5 then 12.6 gives
        // 0.1.
        float deltaRealtime = m_fLastRealtimeSinceStartup != 0 ? realtimeSinceStartup - m_fLastRealtimeSinceStartup : 0;


        if (m_bLastIsConnected == true && false == IsConnected)
        {
        }

        //链路断掉
        if (IsLinkBroken)
        {
            LinkBroken(true);
        }

        //是否断链
        if (0 != LinkBrokenEvent)
        {
            // Read and cleared before calling Lua so each event is delivered once.
            int event_type = LinkBrokenEvent;
            LinkBrokenEvent = 0;

            if (null != wLua.L)
            {
                LuaDLL.lua_getglobal(wLua.L.L, "OnDisConnect");
                LuaDLL.lua_pushinteger(wLua.L.L, robot_id);
                LuaDLL.lua_pushnumber(wLua.L.L, event_type);
                // Lua receives robot_id and event_type, in that order.
                wLua.L.Call(2);
            }
        }

        //超时检测
        if (Overtime.Check == true)
        {
            Overtime.LifeTime += deltaRealtime;
            if (Overtime.LifeTime >= Overtime.TTL)
            {
                // Cleared before the handler runs, so the timeout fires once until Check is set
                // again.
                Overtime.Check = false;
                OnOvertimeHappen();
            }
        }

        //每10秒发一个keepalive
        if (IsConnected)
        {
            m_fElapsedTime += deltaRealtime;
            if (m_fElapsedTime > 10)
            {
                m_fElapsedTime = 0;

                // Tick count cast to UInt32 so it matches the type of NetMan's keepalive
                // timestamps.
                UInt32 now = (UInt32)Environment.TickCount;

                //断掉了
                if (0 != NetMan.LastSendAlive
                    && NetMan.LastSendAlive > NetMan.LastRecvAlive)
                {
                    // A keepalive sent more recently than the last one received counts as a dead
                    // link, checked only at each 10-second boundary.
                    IsLinkBroken = true;
                    LinkBroken(true);
                }
                else
                {
                    LANRAREL.KeepAlive p = new LANRAREL.KeepAlive();
                    KeepAlive.Lastsend = realtimeSinceStartup;
                    NetMan.LastSendAlive = now;

                    SendNetData(p);
                }
            }


        }

        // Kept for the next call's time delta and connection comparison.
        m_bLastIsConnected = IsConnected;
        m_fLastRealtimeSinceStartup = realtimeSinceStartup;
        return ret;
    }


    /// <summary>
    /// Returns false only when OnChallengeCheckVersion returns false; otherwise returns true, and
    /// any exception is logged and swallowed, so no Response is sent if one is thrown first.
    /// </summary>
    public bool OnPrtc_Challenge(LANRAREL.Common.OctetsStream os)
    {
        try
        {
            //处理chanllenge
            Challenge chg = new Challenge();
            chg.unmarshal(os);
            Debug.LogWarning(string.Format("On protocol using C#: {0}", LANRAREL.NetProtocolType.PROTOCOL_CHALLENGE));

            // Stored on the session before Lua is called, so the Lua handlers can read it.
            resource_versions = chg.resource_versions;

            LuaDLL.lua_getglobal(wLua.L.L, "OnPrtc_Challenge");
            LuaDLL.lua_pushinteger(wLua.L.L, robot_id);
            wLua.L.Call(1);

            //可以检查版本信息
            LuaDLL.lua_getglobal(wLua.L.L, "OnChallengeCheckVersion");
            LuaDLL.lua_pushinteger(wLua.L.L, (int)chg.version);
            LuaStatic.addGameObject2Lua(wLua.L.L, chg.res_version, "Octets");
            // A Lua error here is only logged and the reply still goes out; only an explicit false
            // result stops it.
            if (wLua.L.PCall(2, 1))
            {
                bool returnValue = LuaDLL.lua_toboolean(wLua.L.L, -1);
                // Pops the result to keep the Lua stack balanced.
                LuaDLL.lua_pop(wLua.L.L, 1);

                if (false == returnValue)
                {
                    Debug.LogWarning("OnChallengeCheckVersion failed");
                    return false;
                }
            }
            else
            {
                string strError = LuaDLL.lua_tostring(wLua.L.L, -1);
                LuaDLL.lua_pop(wLua.L.L, 1);
                Debug.LogWarning("OnChallengeCheckVersion failed: " + strError);
            }

            Octets identity = new Octets(UserName);
            Octets passwd = new Octets(Password);

            LANRAREL.Response rsp = new LANRAREL.Response();
            rsp.identity = identity;
            rsp.userid = 0;
            rsp.algo = chg.algo;
            rsp.response = passwd;

            //把加密用的nonce保存起来， 用于chatid 解密
            Nonce = passwd;

            //里面是设备信息
            Octets octs_appid = new Octets(Appid);
            Octets octs_client_version = new Octets(Client_version);
            Octets octs_client_res_version = new Octets(Client_res_version);
            Octets octs_channel_id = new Octets(Channel_id);
            Octets octs_sdk_device_id = new Octets(Sdk_device_id);
            Octets octs_mac = new Octets(Mac);
            Octets octs_ext = new Octets(Ext);

            Octets octs_platform = new Octets(PlatformConfig.GetPlatForm());
            Octets octs_device_model = new Octets(SystemInfo.deviceModel);
            Octets octs_device_name = new Octets(SystemInfo.deviceName);
            Octets octs_device_type = new Octets(SystemInfo.deviceType.ToString());
            Octets octs_device_unique_id = new Octets(SystemInfo.deviceUniqueIdentifier);
            Octets octs_device_os = new Octets(SystemInfo.operatingSystem);

            // Processor fields joined with '|': type, count, CPU name, maximum frequency.
            Octets octs_processor_info = new Octets(string.Format("{0}|{1}|{2}|{3}",
    SystemInfo.processorType, SystemInfo.processorCount,
    GameSession.GetCPUName(),
    GameSession.exp_getCpuMaxFreq()
    ));

            Octets octs_system_memory_size = new Octets(SystemInfo.systemMemorySize.ToString());

            // GPU name and memory size joined with '|'.
            Octets octs_gpu_info = new Octets(string.Format("{0}|{1}",
               SystemInfo.graphicsDeviceName,
               SystemInfo.graphicsMemorySize
               ));

            LANRAREL.DeviceInfo deviceInfo = new LANRAREL.DeviceInfo();
            deviceInfo.appid = octs_appid;
            deviceInfo.client_version = octs_client_version;
            deviceInfo.client_res_version = octs_client_res_version;
            deviceInfo.channel_id = octs_channel_id;
            deviceInfo.sdk_device_id = octs_sdk_device_id;
            deviceInfo.mac = octs_mac;
            deviceInfo.ext = octs_ext;

            deviceInfo.platform = octs_platform;
            deviceInfo.device_model = octs_device_model;
            deviceInfo.device_name = octs_device_name;
            deviceInfo.device_type = octs_device_type;
            deviceInfo.device_unique_identifier = octs_device_unique_id;
            deviceInfo.operating_system = octs_device_os;


            deviceInfo.processor_info = octs_processor_info;
            deviceInfo.system_memory_size = octs_system_memory_size;
            deviceInfo.gpu_info = octs_gpu_info;


            // DeviceInfo is marshalled into rsp.device_info rather than assigned, so every field
            // must be set before this call.
            deviceInfo.marshal(rsp.device_info);

            SendNetData(rsp);
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
        return true;
    }



}
