// Stand-in for the game server (the game's own server, not part of the client): TCP on 127.0.0.1 that
// speaks the client's framing through the client's own LANRAREL classes (Protocol.Encode / Protocol.Decode).
// Plain: on connect it sends Challenge; it answers Response with KeyExchange; when the client echoes
// KeyExchange it sends the server time (GameDataSend, command 31); it echoes KeepAlive and sends back
// every other protocol it receives. Tests can also push protocols and drop the links.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;

namespace Servers
{
    public class GameServer : TcpStandInServer
    {
        /// <summary>What Challenge carries.</summary>
        public int Version = 1;
        public string ResVersion = "1.0";
        public byte Algo = 1;

        /// <summary>False makes it a dead server that leaves KeepAlive unanswered.</summary>
        public volatile bool AnswerKeepAlive = true;

        private readonly List<TcpClient> m_clients = new List<TcpClient>();
        private readonly List<CommonData> m_received = new List<CommonData>();

        private GameServer(int port)
            : base(port, "game")
        {
        }

        public static GameServer Start(int port)
        {
            GameServer server = new GameServer(port);
            server.Listen();
            return server;
        }

        public int ClientCount
        {
            get { lock (m_clients) { return m_clients.Count; } }
        }

        public override void Stop()
        {
            base.Stop();
            DropClients();
        }

        /// <summary>Closes every open link (the client sees the link break).</summary>
        public void DropClients()
        {
            TcpClient[] clients;
            lock (m_clients)
            {
                clients = m_clients.ToArray();
                m_clients.Clear();
            }
            foreach (TcpClient c in clients)
            {
                c.Close();
            }
        }

        /// <summary>Every protocol received so far, in order (each kept as its type and body).</summary>
        public List<CommonData> Received()
        {
            lock (m_received)
            {
                return new List<CommonData>(m_received);
            }
        }

        /// <summary>
        /// Waits until a protocol of this type that matches has been received; returns its body
        /// (a fresh stream read from the start) or null after the timeout.
        /// </summary>
        public OctetsStream WaitFor(int type, Func<OctetsStream, bool> match, int timeoutMs)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            int seen = 0;
            lock (m_received)
            {
                while (true)
                {
                    for (; seen < m_received.Count; seen++)
                    {
                        CommonData cd = m_received[seen];
                        if (cd.getProtocolType() == type
                            && (match == null || match(new OctetsStream(cd.GetData()))))
                        {
                            return new OctetsStream(cd.GetData());
                        }
                    }
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                    {
                        return null;
                    }
                    Monitor.Wait(m_received, left);
                }
            }
        }

        /// <summary>Sends a protocol to every connected client.</summary>
        public void Send(Protocol p)
        {
            TcpClient[] clients;
            lock (m_clients)
            {
                clients = m_clients.ToArray();
            }
            foreach (TcpClient c in clients)
            {
                Send(c, p);
            }
        }

        /// <summary>Sends a protocol wrapped in MarshalData (56).</summary>
        public void SendMarshaled(Protocol p)
        {
            OctetsStream frame = new OctetsStream();
            p.Encode(frame);
            MarshalData md = new MarshalData();
            md.data = frame;
            Send(md);
        }

        /// <summary>A GameDataSend carrying one command: uint16 type then the body, little-endian.</summary>
        public static GameDataSend GameData(ushort commandType, Action<BinaryWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(commandType);
            if (body != null)
            {
                body(bw);
            }
            GameDataSend gds = new GameDataSend();
            gds.data = new Octets(ms.ToArray());
            return gds;
        }

        protected override void Accepted(TcpClient client)
        {
            client.NoDelay = true;
            lock (m_clients)
            {
                m_clients.Add(client);
            }
        }

        private static void Send(TcpClient client, Protocol p)
        {
            OctetsStream os = new OctetsStream();
            p.Encode(os);
            try
            {
                NetworkStream stream = client.GetStream();
                lock (stream)
                {
                    stream.Write(os.buffer(), 0, os.size());
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void Serve(TcpClient client)
        {
            Challenge challenge = new Challenge();
            challenge.version = Version;
            challenge.res_version = new Octets(ResVersion);
            challenge.algo = Algo;
            Send(client, challenge);

            OctetsStream input = new OctetsStream();
            byte[] chunk = new byte[16384];
            try
            {
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    int n = stream.Read(chunk, 0, chunk.Length);
                    if (n <= 0)
                    {
                        break;
                    }
                    input.insert(input.size(), new Octets(chunk, 0, n));
                    Protocol p;
                    while ((p = Protocol.Decode(input)) != null)
                    {
                        CommonData cd = p as CommonData;
                        if (cd != null)
                        {
                            Handle(client, cd);
                        }
                    }
                    if (input.position > 0)
                    {
                        input = new OctetsStream(new Octets(input.buffer(), input.position, input.remain()));
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (m_clients)
            {
                m_clients.Remove(client);
            }
            client.Close();
        }

        private void Handle(TcpClient client, CommonData p)
        {
            lock (m_received)
            {
                m_received.Add(p);
                Monitor.PulseAll(m_received);
            }
            switch (p.getProtocolType())
            {
                case Response.PROTOCOL_TYPE:
                    {
                        Response r = new Response();
                        r.unmarshal(new OctetsStream(p.GetData()));
                        Console.WriteLine("game: Response from " + r.identity.getStringUTF8());
                        KeyExchange ke = new KeyExchange();
                        byte[] nonce = new byte[16];
                        RandomNumberGenerator.Fill(nonce);
                        ke.nonce = new Octets(nonce);
                        Send(client, ke);
                        break;
                    }
                case KeyExchange.PROTOCOL_TYPE:
                    {
                        int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                        Send(client, GameData(31, bw => { bw.Write(now); bw.Write(0); }));
                        break;
                    }
                case KeepAlive.PROTOCOL_TYPE:
                    if (AnswerKeepAlive)
                    {
                        Send(client, new KeepAlive());
                    }
                    break;
                default:
                    Send(client, p);
                    break;
            }
        }
    }
}
