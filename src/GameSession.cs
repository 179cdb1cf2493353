/*
 * Holds one client connection and turns network-thread events into state the main thread can poll.
 * Callbacks from the network thread set volatile flags and queue received protocols under a lock.
 * GetProtocols drains that queue, and Update, overridden in ECGameSession, reacts to the flags.
 * Connecting runs on a background thread that waits for the session while a challenge timeout
 * runs. One Overtime record at a time tracks a timed wait, and OnOvertimeHappen maps each wait
 * type to a broken-link state.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Common.Security;
using LANRAREL.IO;
using UnityEngine;
using LuaInterface;

public class GameSession
{
    ///////////////////////////////////////////////////////////////////////
    //
    // 成员变量
    //
    ///////////////////////////////////////////////////////////////////////

    private const string DLL_NAME = "AngelicaMobile";

    [DllImport(DLL_NAME)]
    public static extern int exp_getCpuMaxFreq();
    
    [DllImport(DLL_NAME)]
    public static extern IntPtr exp_getCpuName(ref int nLen);

    /// <summary>
    /// Guards NewPrtcList, which is filled on the network thread and drained on the main thread.
    /// </summary>
    private object m_csSession = new object();

    public LANRAREL.GameClient NetMan = new LANRAREL.GameClient();
    /// <summary>
    /// These flags are written by network and connect threads and read each frame, which is why
    /// they are volatile.
    /// </summary>
    public volatile bool IsConnected = false;
    public volatile bool IsLinkBroken = false;
    
    public volatile bool IsExitConnect = false;

    /// <summary>
    /// Holds a LinkState value for Update to deliver. NoBroken means nothing is pending.
    /// </summary>
    protected volatile int LinkBrokenEvent = (int)LinkState.NoBroken;

    public string IP { get; set; }
    public int Port { get; set; }

    public string UserName = null;
    public string Password = null;

    public string Appid = "1";
    public string Client_version = "1.0";
    public string Client_res_version = "1.0";
    public string Channel_id = "1001"; 
    public string Sdk_device_id = "1000000001"; 
    public string Mac = "02-00-00-00-00-01"; 
    public string Ext = "{}";


    public string RegionName;
    public string ServerName;
    public int LinkID;
    public uint ConnectTime;

    public static Dictionary<int, int> resource_versions = new Dictionary<int, int>();

    private Thread m_connectThread = null;
    public OVERTIME Overtime;
    protected float m_fElapsedTime = 0.0f;
    private int m_iLagTime = 0;

    public LinkedList<Protocol> NewPrtcList = new LinkedList<Protocol>();
    /// <summary>
    /// GetProtocols returns this same list each time and only appends to it. Nothing here clears
    /// it, so entries stay until the caller removes them.
    /// </summary>
    private List<CommonData> m_ProList = new List<CommonData>();
    protected Octets Nonce = new Octets();

    ///////////////////////////////////////////////////////////////////////
    //
    // 函数
    //
    ///////////////////////////////////////////////////////////////////////


    public GameSession()
    {
        init();
    }

    private void init()
    {
        GameSession gs = this;
        // One callback serves every network event.
        LANRAREL.NetClient.callback_t func = delegate(System.Object data, LANRAREL.IO.Session session, int iEvent)
        {
            if (gs == null)
                return (int)RC.RC_OK;

            EVENT eEvent = (EVENT)iEvent;
            switch (eEvent)
            {
                case EVENT.EVENT_ADDSESSION:
                    // A new session marks the link up and clears any pending broken flag.
                    gs.LinkID = session.ID;
                    gs.IsConnected = true;
                    gs.IsLinkBroken = false;
                    Debug.Log(eEvent);
                    break;
                case EVENT.EVENT_DELSESSION:
                    // Only a live connection is flagged as broken, so repeated close events after
                    // the first do not raise the flag again.
                    if (gs.IsConnected)
                    {
                        gs.IsConnected = false;
                        gs.IsLinkBroken = true;
                    }
                    Debug.Log(eEvent);
                    break;
                case EVENT.EVENT_ABORTSESSION:
                    if (gs.IsConnected)
                    {
                        gs.IsConnected = false;
                        gs.IsLinkBroken = true;
                    }
                    // LinkBroken(false) turns the flag into the Broken state, not
                    // ActiveDisconnect.
                    gs.LinkBroken(false);
                    Debug.Log(eEvent);
                    break;
                case EVENT.EVENT_PINGRETURN:
                    Debug.Log(eEvent);
                    break;
                case EVENT.EVENT_DISCONNECT:
                case EVENT.EVENT_DISCONNECT_ACTIVE:
                    if (gs.IsConnected)
                    {
                        gs.IsConnected = false;
                        gs.IsLinkBroken = true;
                    }
                    // Stops the challenge timeout if it is the active check. Other check types are
                    // left running.
                    gs.DoOvertimeCheck(false, e_OT.OT_Challenge, 0f);
                    Debug.Log(eEvent);
                    break;
                case EVENT.EVENT_DECODEERR:
                    Debug.Log(eEvent);
                    break;
                default:
                    // Any other event that carries a Protocol is queued, which covers GameClient's
                    // EVENT_MARSHALDATA. Events with null data, such as EVENT_LINKBROKEN from a
                    // quiet Disconnect, fall through here and are ignored.
                    Protocol prtc = data as Protocol;
                    if (prtc != null)
                    {
                        gs.AddNewProtocol(prtc);
                    }
                    break;
            }//switch

            return (int)RC.RC_OK;
        };

        NetMan.Attach(func);

        // 主要是用于Ping返回值,其实不需要
        LANRAREL.PingClient.GetInstance().Attach(func);

    }
    // 连接服务器
    public bool Connect()
    {
        // An earlier connect thread is told to stop and joined before a new one starts, so only
        // one thread polls IsConnected at a time.
        if (m_connectThread != null)
        {
            // 退出上次连接,开始新连接
            IsExitConnect = true;
            m_connectThread.Join();
            m_connectThread = null;
            //小心断线没处理完
            NetMan.Disconnect(false); 
        }
        IsExitConnect = false;
        m_connectThread = new Thread(ConnectThread);
        m_connectThread.IsBackground = true;
        m_connectThread.Priority = System.Threading.ThreadPriority.BelowNormal;
        m_connectThread.Start();

        return true;
    }
    // 发送协议
    public bool SendNetData(Protocol prtc)
    {
        // While disconnected, the protocol is dropped and the method still reports success. False
        // comes only from NetMan.SendProtocol, for example when there is no session.
        if (!IsConnected)
        {
            return true;
        }
        if (!NetMan.SendProtocol(prtc))
        {
            return false;
        }
        return true;
    }
    // 发送游戏数据
    public bool SendGameData(Command cmd)
    {
        // Commands are also dropped while ECGameInst's AutoConnectTTL is above zero.
        if (!IsConnected || ECGameInst.Instance.AutoConnectTTL >0)
        {
            return true;
        }
        if (!NetMan.SendCommand(cmd))
        {
            return false;
        }
        return true;
    }
    // 打开Session
    public void Open()
    {
        Connect();
    }
    // 关闭Session
    public void Close()
    {
        // Joins the connect thread before disconnecting, so it cannot mark the session connected
        // after Close resets it.
        if (m_connectThread != null)
        {
            // 退出上次连接,开始新连接
            IsExitConnect = true;
            m_connectThread.Join();
            m_connectThread = null;
        }
        if (IsConnected)
        {
            IsConnected = false;
            NetMan.Disconnect(false);  
        }

        PollIO.CloseIO();
        // Drops protocols that were received but not yet collected, so they are not delivered
        // after the session closes.
        ClearOldProtocols();

        LinkID = 0;
        UserName = null;
        Password = null;

    }

    /// <summary>
    /// Converts the broken flag into a one-shot event for Update. Clearing the flag means further
    /// calls do nothing until a callback or timeout sets it again. For example, true gives
    /// ActiveDisconnect and false gives Broken.
    /// </summary>
    public void LinkBroken(bool bDisconnect)
    {
        if (!IsLinkBroken)
            return;
        IsLinkBroken = false;
        LinkBrokenEvent =  (int)(bDisconnect ? LinkState.ActiveDisconnect : LinkState.Broken);
    }

    /// <summary>
    /// Starting replaces any running check and resets its elapsed time. Stopping affects only a
    /// running check of the same type. For example, with OT_EnterGame running, a stop for
    /// OT_Challenge leaves it untouched.
    /// </summary>
    public void DoOvertimeCheck(bool bStart, e_OT eCheckID , float fTime)
    {
        if (bStart)
        {
            Overtime.Check = true;
            Overtime.Type = eCheckID;
            Overtime.TTL = fTime;
            Overtime.LifeTime = 0f;
        }
        else
        {
            if (Overtime.Check && (Overtime.Type == eCheckID))
                Overtime.Check = false;
        }
    }

    /// <summary>
    /// Returns false and leaves the ref arguments unchanged when no check is running.
    /// </summary>
    public bool GetOvertimeCnt(ref e_OT eOtType, ref float fTTL, ref float fLifeTime)
    {
        if(!Overtime.Check)
            return false;
        
        eOtType = Overtime.Type;
        fTTL = Overtime.TTL;
        fLifeTime = Overtime.LifeTime;
        return true;
    }

    /// <summary>
    /// Runs on the network thread. The receive time is stamped before the lock, and the returned
    /// count is the queue length after adding.
    /// </summary>
    private int AddNewProtocol(Protocol protocol)
    {
        protocol.Syncinfo.RecvTime = ECTimeManager.GetMillisecondsFromEpoch();
        int nNewProtcSize = 0;
        lock(m_csSession)
        {
            NewPrtcList.AddLast(protocol);
            nNewProtcSize = NewPrtcList.Count;
        }
        return nNewProtcSize;
    }    

    /// <summary>
    /// Moves queued protocols to m_ProList in arrival order. Protocols that are not CommonData are
    /// removed without being delivered.
    /// </summary>
    public List<CommonData> GetProtocols()
    {
        List<CommonData> curList = m_ProList;
        lock (m_csSession)
        {
            while (NewPrtcList.Count > 0)
            {
                Protocol prtc = NewPrtcList.First.Value;
                if (prtc != null)
                {
                    CommonData gsd = prtc as CommonData;
                    if (gsd != null)
                    {
                        curList.Add(gsd);
                    }
                }
                NewPrtcList.RemoveFirst();
            }
        }
        return curList;
    }

    private void ClearOldProtocols()
    {
        lock (m_csSession)
        {
            NewPrtcList.Clear();
        }
    }

    /// <summary>
    /// Runs on the background thread started by Connect.
    /// </summary>
    private void ConnectThread()
    {
        GameSession gs = this;
        gs.NetMan.Connect(IP, Port);
        // 判断上次是否检查了
        e_OT eOtType = e_OT.OT_Invalid;
        float fTTL = 0f;
        float fLifeTime = 0f;
        // A challenge check that is already running, for example from an earlier attempt, keeps
        // its elapsed time. Otherwise a new 5-second OT_Challenge check starts.
        if (!gs.GetOvertimeCnt(ref eOtType, ref fTTL, ref fLifeTime))
        {
            gs.DoOvertimeCheck(true, e_OT.OT_Challenge, 5f);
        }

        // Polls every 100 ms. It stops when the ADDSESSION callback sets IsConnected or when
        // Connect, Close or a challenge timeout sets IsExitConnect.
        while (!gs.IsConnected && !gs.IsExitConnect)
        {
            Thread.Sleep(100);
        }

        // Runs after either exit, so a cancelled attempt also stamps ConnectTime and stops the
        // challenge check.
        gs.ConnectTime = (uint)System.Environment.TickCount;
        gs.DoOvertimeCheck(false, e_OT.OT_Challenge, 0f);
    }

    protected void OnOvertimeHappen()
    {
        // A challenge timeout also stops the connect thread's wait and reports Broken. The listed
        // in-game waits report ActiveDisconnect. OT_Lag only counts, and unlisted types return
        // without logging.
        switch (Overtime.Type)
        {
            case e_OT.OT_Challenge:
                IsExitConnect = true;
                IsLinkBroken = true;
                LinkBroken (false);
				break;
            case e_OT.OT_SelectRole:
            case e_OT.OT_SelfDefInfo:
            case e_OT.OT_EnterGame:
            case e_OT.OT_LagOffLine:
            case e_OT.OT_SelfAllData:
            case e_OT.OT_GetClientData:
                IsLinkBroken = true;
                LinkBroken(true);
                break;
            case e_OT.OT_Lag:
                m_iLagTime++;
                break;

            default:
                return;
        }
        Debug.Log(string.Format("OnOvertimeHappen: {0} ", Overtime.Type));
    }

    public void Tick(float dt)
    {
        Update();
    }

    public virtual bool Update()
    {
        return true;
    }

    /// <summary>
    /// Derives the session key from Nonce and the server nonce, installs it on the session, then
    /// echoes the exchange back.
    /// </summary>
    public virtual bool OnPrtc_KeyExchange(OctetsStream os)
    {
        KeyExchange key = new KeyExchange();
        key.unmarshal(os);
        Debug.Log(string.Format("On protocol using C#: {0}", NetProtocolType.PROTOCOL_KEYEXCHANGE));
        LuaDLL.lua_getglobal(wLua.L.L, "OnPrtc_KeyExchange");
        wLua.L.Call(0);

        Security hmac = Security.Create("RANDOM");
        hmac.Update(key.nonce.resize(16));

        Octets skey = new Octets();
        skey = GenerateKey(Nonce, key.nonce, skey);
        NetMan.SetISecurity(NetMan.GetSession(), "DECOMPRESSSECURITY", skey);
        SendNetData(key);

        return true;
    }

    // 连接服务器
    public void ConnectToServer(string addr, int port, string username, string password)
    {

        // 将IP，端口保存起来,重连使用的到
        this.IP = addr;
        this.Port = port;
        this.UserName = username;
        this.Password = password;

        // Open must follow the assignments above, because ConnectThread reads IP and Port.
        Open();
        PollIO.Init();

        Debug.LogWarning("ConnectToServer: addr=" + addr + ", port=" + port + ", username=" + username);
    }

    public void SetDeviceInfo(string appid, string client_version, string client_res_version, string channel_id,
         string sdk_device_id, string mac, string ext)
    {
        this.Appid = appid; ; this.Client_version = client_version; 
        this.Client_res_version = client_res_version;
        this.Channel_id = channel_id;
        this.Sdk_device_id = sdk_device_id; 
        this.Mac = mac; 
        this.Ext = ext;
    }

    /// <summary>
    /// HMAC-MD5 keyed with password, with nonce as the message. The result comes from Final on the
    /// passed key Octets.
    /// </summary>
    public Octets GenerateKey(Octets password, Octets nonce, Octets key)
    {
        HMAC_MD5Hash hmac = new HMAC_MD5Hash();
        hmac.SetParameter(password);
        hmac.Update(nonce);
        return hmac.Final(key);
    }
    //获取cpu信息
    public static string GetCPUName()
    {
        int nLen = 0;
        // The native call returns a byte pointer and writes the byte count into nLen. Those bytes
        // are decoded as UTF-8, and a zero pointer gives an empty string.
        IntPtr ptr = exp_getCpuName(ref nLen);
        if (ptr != IntPtr.Zero)
        {
            byte[] bPtr = new byte[nLen];
            System.Runtime.InteropServices.Marshal.Copy(ptr, bPtr, 0, nLen);
            
            string strRet = System.Text.Encoding.UTF8.GetString(bPtr);

            return strRet;
        }
        else
        {
            return string.Empty;
        }
    }

}
