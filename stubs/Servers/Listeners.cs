// Stand-in for the game's servers (host side, not the client's code): the listening part the stand-ins
// share. HttpStandInServer listens for HTTP on 127.0.0.1 and hands each request to Serve on the thread
// pool; TcpStandInServer accepts TCP links on 127.0.0.1 and serves each on a thread of its own.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Servers
{
    public abstract class HttpStandInServer : IStandInServer
    {
        private readonly HttpListener m_listener = new HttpListener();
        private int m_port;

        public int Port { get { return m_port; } }

        /// <summary>Starts listening on the port (0 picks a free one) and the thread that takes the requests.</summary>
        protected void Listen(int port, string threadName)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            m_port = port;
            m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_listener.Start();
            Thread thread = new Thread(Loop);
            thread.IsBackground = true;
            thread.Name = threadName;
            thread.Start();
        }

        public void Stop()
        {
            try { m_listener.Stop(); } catch (ObjectDisposedException) { }
        }

        private void Loop()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Task.Run(() => Serve(ctx));
            }
        }

        protected abstract void Serve(HttpListenerContext ctx);
    }

    public abstract class TcpStandInServer : IStandInServer
    {
        private readonly TcpListener m_listener;
        private readonly string m_name;
        private volatile bool m_stopped;

        /// <summary>name: the threads are called "name server" and "name server link".</summary>
        protected TcpStandInServer(int port, string name)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_name = name;
        }

        public int Port
        {
            get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
        }

        /// <summary>Starts listening and the thread that accepts the links.</summary>
        protected void Listen()
        {
            m_listener.Start();
            Thread thread = new Thread(AcceptLoop);
            thread.IsBackground = true;
            thread.Name = m_name + " server";
            thread.Start();
        }

        public virtual void Stop()
        {
            m_stopped = true;
            m_listener.Stop();
        }

        private void AcceptLoop()
        {
            while (!m_stopped)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Accepted(client);
                Thread thread = new Thread(() => Serve(client));
                thread.IsBackground = true;
                thread.Name = m_name + " server link";
                thread.Start();
            }
        }

        /// <summary>Called on the accepting thread for each new link, before its own thread starts.</summary>
        protected virtual void Accepted(TcpClient client)
        {
        }

        protected abstract void Serve(TcpClient client);
    }
}
