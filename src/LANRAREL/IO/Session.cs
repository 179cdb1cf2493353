/*
 * Runs one client TCP connection on a background thread and turns the incoming bytes into
 * protocols for the owning NetClient. Start adds the session to PollIO before the thread starts,
 * so CloseIO can close it while it is still connecting. The thread connects and reports
 * OnAbortSession or OnAddSession. It then loops: read a chunk, pass it through the input Security,
 * append it, decode every complete frame, and finally report OnDelSession. Send can run on other
 * threads, and a lock keeps those writes in order.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using LANRAREL.Common;
using LANRAREL.Common.Security;

namespace LANRAREL.IO
{
    /// <summary>
    /// One TCP connection of a NetClient. A background thread connects, then reads frames and hands
    /// each protocol to the manager. The input security (if set) transforms received bytes before
    /// framing.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Counter shared by every session. Interlocked.Increment makes the first ID 1 and keeps
        /// IDs distinct when sessions are built on several threads.
        /// </summary>
        private static int s_nextId = 0;

        private readonly int m_id;
        private readonly LANRAREL.NetClient m_manager;
        /// <summary>
        /// Guards only the write, so frames sent from two threads at once are not interleaved on
        /// the stream.
        /// </summary>
        private readonly object m_sendLock = new object();
        private TcpClient m_tcp;
        private NetworkStream m_stream;
        /// <summary>
        /// Close and Shutdown set this from other threads while Run's loop and the connect check
        /// read it.
        /// </summary>
        private volatile bool m_closed;
        private Security m_isecurity;

        internal Session(LANRAREL.NetClient manager)
        {
            m_id = Interlocked.Increment(ref s_nextId);
            m_manager = manager;
        }

        public int ID
        {
            get { return m_id; }
        }

        internal void Start()
        {
            // Registered before the thread runs, so CloseIO can see this session even while
            // Connect is still blocking.
            PollIO.Add(this);
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Name = "LANRAREL.Session " + m_id;
            thread.Start();
        }

        internal void SetInputSecurity(Security security)
        {
            // Takes effect at the next chunk Run reads. Bytes already appended to the input buffer
            // keep the transform they went through.
            m_isecurity = security;
        }

        private void Run()
        {
            try
            {
                m_tcp = new TcpClient();
                m_tcp.NoDelay = true;
                m_tcp.Connect(m_manager.HostName, m_manager.Port);
                m_stream = m_tcp.GetStream();
            }
            catch (Exception)
            {
                // Connect failed. The session leaves PollIO and the manager gets only
                // OnAbortSession, with no OnAddSession or OnDelSession.
                m_closed = true;
                PollIO.Remove(this);
                m_manager.OnAbortSession(this);
                return;
            }

            // Close may have run while Connect was blocking. The new connection is then shut down
            // and reported as aborted instead of added.
            if (m_closed)
            {
                Shutdown();
                m_manager.OnAbortSession(this);
                return;
            }

            m_manager.OnAddSession(this);

            // Holds bytes across reads, because one frame can span chunks and one chunk can hold
            // several frames.
            OctetsStream input = new OctetsStream();
            byte[] chunk = new byte[16384];
            try
            {
                while (!m_closed)
                {
                    int n = m_stream.Read(chunk, 0, chunk.Length);
                    // Read returns 0 once the peer has closed its side, which ends the session.
                    if (n <= 0)
                    {
                        break;
                    }
                    Octets received = new Octets(chunk, 0, n);
                    // Copied to a local so that a concurrent SetInputSecurity cannot swap it
                    // between the null check and Update.
                    Security isec = m_isecurity;
                    if (isec != null)
                    {
                        received = isec.Update(received);
                    }
                    input.insert(input.size(), received);

                    Protocol p;
                    // Decode returns null and rewinds to the frame start when a frame is
                    // incomplete, so this loop stops with position on the first unconsumed byte.
                    while ((p = Protocol.Decode(input)) != null)
                    {
                        m_manager.OnRecvProtocol(this, p);
                    }
                    // drop the consumed bytes
                    if (input.position > 0)
                    {
                        // Copies the unread tail into a fresh stream. For example, 100 buffered
                        // bytes where two frames used 70 leave position 70 and give a 30-byte
                        // stream that starts at 0.
                        OctetsStream rest = new OctetsStream(new Octets(input.buffer(), input.position, input.size() - input.position));
                        input = rest;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Read, decode and callback exceptions are swallowed above, so they also lead here and
            // to OnDelSession.
            Shutdown();
            m_manager.OnDelSession(this);
        }

        internal bool Send(Protocol protocol)
        {
            // False before Connect has produced a stream or after the session is closed. Nothing
            // is queued for later.
            if (m_closed || m_stream == null)
            {
                return false;
            }
            OctetsStream os = new OctetsStream();
            // Encoded outside the lock, so only the socket write is serialized.
            protocol.Encode(os);
            try
            {
                lock (m_sendLock)
                {
                    m_stream.Write(os.buffer(), 0, os.size());
                }
                return true;
            }
            catch (Exception)
            {
                // A failed write is reported as false. The session itself is not closed here.
                return false;
            }
        }

        internal void Close()
        {
            // Setting the flag first lets Run notice a close that arrives while Connect is still
            // running.
            m_closed = true;
            Shutdown();
        }

        private void Shutdown()
        {
            m_closed = true;
            PollIO.Remove(this);
            try
            {
                if (m_tcp != null)
                {
                    // Closing the client is what makes a Read blocked in Run fail and end the
                    // loop.
                    m_tcp.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
