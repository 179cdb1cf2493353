/*
 * Connects to the game server and tracks the single current session with a small state machine.
 * Connect moves the state to CONNECTING, and Disconnect moves it to CLOSED. Session callbacks run
 * under a lock and ignore sessions other than the current one before reporting events to the
 * attached callback. Received protocols are sorted there: type 90 updates the alive stamp and
 * ping, type 56 is unwrapped into an inner protocol, and the rest are passed on. Commands are
 * encoded as a 16-bit type followed by their body, and DecodeCommand reverses that. Two
 * dictionaries map int IDs to 64-bit IDs and back.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.IO;
using LANRAREL.IO;
using LANRAREL.Common;

namespace LANRAREL
{
    public class GameClient : NetClient
    {
        public Dictionary<Int64, int> Old2NewIDMap = new Dictionary<Int64, int>();
        public Dictionary<int, Int64> New2OldIDMap = new Dictionary<int, Int64>();
        
        public enum STATE
        {
            STATE_CLOSED = 0,
            STATE_CONNECTING = 1,
            STATE_KEEPING = 2,
        }
        int m_zoneid;
        Octets m_nonce;

        int m_state;

        uint m_lastsend;
        uint m_lastrecv;
        uint m_ping;

        public int State { get { return m_state; } }
        /// <summary>
        /// Tick counts from Environment.TickCount. ECGameSession compares them to detect a dead
        /// link, and Disconnect resets both to 0.
        /// </summary>
        public uint LastSendAlive { get { return m_lastsend; } set { m_lastsend = value; } }
        public uint LastRecvAlive { get { return m_lastrecv; } set { m_lastrecv = value; } }
        public uint Ping { get { return m_ping; } }

        /// <summary>
        /// Returns 0 when the ID is not mapped, so a stored 0 and a missing entry look the same.
        /// </summary>
        public Int64 GetOldID(int iID)
        {
            Int64 nID;
            if (New2OldIDMap.TryGetValue(iID, out nID))
            {
                return nID;
            }
            return 0;
        }

        public int GetNewID(Int64 nID)
        {
            int iNewID = 0;
            if (Old2NewIDMap.TryGetValue(nID, out iNewID))
            {
                return iNewID;
            }
            return 0;
        }

        /// <summary>
        /// Writes both directions and overwrites existing keys.
        /// </summary>
        public void AddIDMap(int iID, Int64 nID)
        {
            New2OldIDMap[iID] = nID;
            Old2NewIDMap[nID] = iID;
        }

        public void ClearIDMap()
        {
            New2OldIDMap.Clear();
            Old2NewIDMap.Clear();
        }

        public IO.Session GetSession()
        {
            return session;
        }
        
        /// <summary>
        /// Serialises the session callbacks and OnRecvProtocol, which can arrive from I/O threads.
        /// </summary>
        object locker = new object();

        protected internal override void OnAddSession(IO.Session session)
        {
            lock (locker)
            {
                if (m_callback == null)
                    return;

                // A session is accepted only while a connect started by Connect is pending.
                if (m_state != (int)STATE.STATE_CONNECTING)
                    return;

                this.session = session;
                if (m_callback != null && m_state == (int)STATE.STATE_CONNECTING && this.session == session)
                    m_callback(null, session, (int)EVENT.EVENT_ADDSESSION);
                Console.WriteLine("GameClient::OnAddSession");
            }
        }

        protected internal override void OnDelSession(IO.Session session)
        {
            lock (locker)
            {
                // Events from an older session are ignored once another session has replaced it.
                if (this.session != session)
                    return;

                if (m_callback != null)
                {
                    if (m_state == (int)STATE.STATE_KEEPING)
                        m_state = (int)STATE.STATE_CLOSED;
                    m_callback(null, session, (int)EVENT.EVENT_DELSESSION);
                }
                this.session = null;
            }
        }

        protected internal override void OnAbortSession(IO.Session session)
        {
            lock (locker)
            {
                if (this.session != session)
                    return;

                // An abort is reported only during connecting, which means a failed connect
                // attempt.
                if (m_callback != null && m_state == (int)STATE.STATE_CONNECTING)
                    m_callback(null, session, (int)EVENT.EVENT_ABORTSESSION);
                this.session = null;
            }
        }

        public override string Identification()
        {
            return "GameClient";
        }

        public bool SendProtocol(Protocol protocol)
        {
            if (session == null)
                return false;

            return this.Send(session, protocol);
        }

        public override void OnRecvProtocol(IO.Session session, Protocol protocol)
        {
            try
            {
                lock (locker)
                {
                    if (this.session == session)
                    {
                        // Type 90 reports no event. It only updates the receive stamp and the ping
                        // as receive time minus last send, for example 5300 − 5000 = 300 ms.
                        if (protocol.getProtocolType() == 90)
                        {
                            m_lastrecv = (uint)System.Environment.TickCount;
                            m_ping = m_lastrecv - m_lastsend;
                        }
                        else if (protocol.getProtocolType() == 56)
                        {
                            // Type 56 carries another protocol inside it. The payload is unwrapped
                            // and decoded, the inner protocol is reported, and a payload that
                            // decodes to null is dropped.
                            CommonData gds = (CommonData)protocol;
                            MarshalData md = new MarshalData();
                            md.unmarshal(gds.GetData());
                            Protocol p = Protocol.DecodeMarshal(md.data);
                            protocol = null;
                            if (p != null)
                                m_callback(p, session, (int)EVENT.EVENT_MARSHALDATA);
                        }
                        else
                            m_callback(protocol, session, (int)EVENT.EVENT_MARSHALDATA);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are logged here, so one bad protocol does not reach the I/O caller.
                UnityEngine.Debug.LogException(ex);
            }
        }

        public bool SendCommand(Command cmd)
        {
            GameDataSend gds = new GameDataSend();
            gds.data = GameClient.EncodeCommand(cmd);
            return SendProtocol(gds);
        }

        public static Octets EncodeCommand(Command cmd)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // The header is the command type as a 2-byte little-endian value written by
            // BinaryWriter, placed before the body.
            UInt16 nType = (UInt16)cmd.getCommandType();
            bw.Write(nType);
            cmd.marshal(bw);
            return new Octets(ms.ToArray());
        }

        public static Command DecodeCommand(Octets content)
        {

            MemoryStream ms = new MemoryStream(content.buffer());
            BinaryReader br = new BinaryReader(ms);

            //decode header
            Int16 nType = 0;

            //save for error message
            Command command = null;


            try
            {
                nType = br.ReadInt16();
                // The header is read back as a signed 16-bit value to look up the server-to-client
                // command.
                command = CommandList.CreateS2CCommand(nType);
                if (command == null)
                {
					UnityEngine.Debug.Log(string.Format("Command instance not found, type: {0}", (S2C.S2C_COMMAND)nType));
                    return null;
                }

                command.ReceivedSize = content.size();
                command.unmarshal(br);

                // A size mismatch is only logged. For example, 10 bytes with 2 for the header and
                // 6 read by unmarshal stop at position 8, which warns but still returns the
                // command.
                if (br.BaseStream.Position != content.size())
                {
                    UnityEngine.Debug.LogWarning(string.Format("Command decode BufferLength don't match, type: {0}", (S2C.S2C_COMMAND)nType));
                }
            }
            catch (System.Exception)
            {
                UnityEngine.Debug.LogWarning(string.Format("Command decode error, type: {0}", (S2C.S2C_COMMAND)nType));
                // Any read or unmarshal failure turns into null, which is the same result as an
                // unknown type.
                command = null;
            }

            return command;
        }



        public void SetZoneID(int zoneid)
        {
            m_zoneid = zoneid;
        }

        public int GetZoneID()
        {
            return m_zoneid;
        }

        public string GetPeer()
        {
            return HostName;
        }

        public void Disconnect(bool bShowErr = true)
        {
            // The session is captured before closing, so the callback receives the session that
            // was closed even though the field is cleared afterwards.
            IO.Session sess = session;
            Close(sess);
            if (m_callback != null)
            {
                // True reports DELSESSION. False reports LINKBROKEN, which GameSession's callback
                // ignores because no Protocol is attached.
                if (sess != null)
                    m_callback(null, sess, bShowErr ? (int)EVENT.EVENT_DELSESSION : (int)EVENT.EVENT_LINKBROKEN);
            }
            session = null;
            m_state = (int)STATE.STATE_CLOSED;
            // Zeroing both stamps stops the keepalive check in ECGameSession from counting the old
            // link against the new one.
            this.LastSendAlive = this.LastRecvAlive = 0;

        }

        public IO.Session ConnectTo(string hostname, int port)
        {
            this.HostName = hostname;
            this.Port = port;
            return IO.Protocol.Client(this);
        }

        public IO.Session Connect(string host, int port)
        {
            // Any state other than CLOSED is torn down first, with DELSESSION reported, before the
            // new attempt.
            if (this.State != (int)STATE.STATE_CLOSED)
            {
                this.Disconnect(true);// 先断开再连接
            }

            m_state = (int)STATE.STATE_CONNECTING;
            return ConnectTo(host, port);
        }

    }
}
