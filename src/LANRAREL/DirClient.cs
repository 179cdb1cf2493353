/*
 * Fetches server information from a dir server through a single shared DirClient. RequestInfo
 * initializes PollIO and calls ConnectTo, which stores the host and port on the instance, sets
 * m_requesting and hands the instance to Protocol.Client. When a type-7101 protocol that is a
 * DirInfo arrives, OnRecvProtocol closes the session, stores the info and clears m_requesting.
 * Callers poll HasGotInfo, then read the zlib-compressed server list, version or version list,
 * decoded as UTF-8.
 */
using System.Text;
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// 目录客户端
    /// 通过不同的dir服务器来获取不同服务器端地址信息
    /// </summary>
    internal class DirClient : NetClient
    {
        /// <summary>
        /// Only one session is tracked, so a new connection replaces the stored reference. Deleting
        /// or aborting a session clears it to null.
        /// </summary>
        protected override internal void OnAddSession(Session session)
        {
            this.session = session;
        }

        protected override internal void OnDelSession(Session session)
        {
            this.session = null;
        }

        protected override internal void OnAbortSession(Session session)
        {
            this.session = null;
        }

        public override string Identification() { return "DirClient"; }

        public Session GetSession()
        {
            return session;
        }

        static readonly private DirClient instance = new DirClient();

        /// <summary>
        /// True from ConnectTo until a DirInfo arrives. AbortRequest does not clear it, so
        /// HasGotInfo stays false after an abort.
        /// </summary>
        volatile private bool m_requesting = false;
		volatile private DirInfo m_dirInfo = null;

        //连接到一个dir服务器
        //hostname:ip, port: 端口
        public static Session ConnectTo(string hostname, int port)
        {
            GetInstance().HostName = hostname;
            GetInstance().Port = port;
            UnityEngine.Debug.LogWarning("Connenting to dir server: " + hostname + ": " + port);
            GetInstance().m_requesting = true;
            return Protocol.Client(GetInstance());
        }

        /// <summary>
        /// 接收协议
        /// </summary>
        /// <param name="protocol">协议</param>
        public override void OnRecvProtocol(Session session, Protocol protocol)
        {
            switch (protocol.getProtocolType())
            {
                case 7101:
                    {
                        // A 7101 protocol that is not a DirInfo is ignored, and the request stays
                        // pending.
                        var dirInfo = protocol as DirInfo;
                        if (dirInfo != null)
                        {
                            Close(session);
                            // m_dirInfo is written before m_requesting is cleared, so a caller
                            // that sees HasGotInfo return true also finds Info set.
                            m_dirInfo = dirInfo;
                            m_requesting = false;
                        }
                        break;
                    }
            }
        }

        //request one server to get Info
        public static Session RequestInfo(string host, int port)
        {
            PollIO.Init();
            return ConnectTo(host, port);
        }

        public static void AbortRequest(Session session)
        {
            GetInstance().Close(session);
        }

        public bool HasGotInfo()
        {
            return !m_requesting && m_dirInfo != null;
        }

		public DirInfo Info { get { return m_dirInfo; } }

		/// <summary>
		/// Null decompressed data gives a null string instead of a decoding exception.
		/// </summary>
		private static string SafeGetUtf8String(byte[] data)
		{
			if (data != null)
			{
				return Encoding.UTF8.GetString(data);
			}

			return null;
		}

		public string GetServerList()
		{
			// The volatile field is read once into a local, so the null check and the
			// decompression both use the same DirInfo.
			var dirInfo = m_dirInfo;
			if (dirInfo != null)
			{
				var serverList = ZlibWrapper.uncompress(dirInfo.serverList.array(), (int)dirInfo.serverListLength);
				return SafeGetUtf8String(serverList);
			}

			return null;

		}

		public string GetVersion()
		{
			var dirInfo = m_dirInfo;
			if (dirInfo != null)
			{
				return SafeGetUtf8String(ZlibWrapper.uncompress(dirInfo.version.array(), (int)dirInfo.versionLength));
			}

			return null;
		}

		public string GetVersionList()
		{
			var dirInfo = m_dirInfo;
			if (dirInfo != null)
			{
				return SafeGetUtf8String(ZlibWrapper.uncompress(dirInfo.versionList.array(), (int)dirInfo.versionListLength));
			}

			return null;
		}

        public static DirClient GetInstance()
        {
            return instance;
        }
    }
}
