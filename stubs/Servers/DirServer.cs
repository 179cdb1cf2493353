// Stand-in for the dir server (the game's own server, not part of the client): TCP on 127.0.0.1. On each
// connection it sends one DirInfo (7101) in the client's framing (the client's own LANRAREL classes): the
// files serverlist.txt, version.xml and versionlist.txt of its data folder, each zlib-compressed and
// followed by its size before compressing (a missing file is sent as nothing, size 0). The folder is read anew for
// every connection; it is given to Start, or by the environment variable DIR_SERVER_DATA (default: the
// current folder).
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Text;
using LANRAREL;
using LANRAREL.Common;

namespace Servers
{
    public class DirServer : TcpStandInServer
    {
        public const string ServerListFile = "serverlist.txt";
        public const string VersionFile = "version.xml";
        public const string VersionListFile = "versionlist.txt";

        /// <summary>The data folder (may be changed while it runs).</summary>
        public volatile string DataDir;

        private DirServer(int port, string dataDir)
            : base(port, "dir")
        {
            DataDir = dataDir;
        }

        public static DirServer Start(int port)
        {
            return Start(port, Environment.GetEnvironmentVariable("DIR_SERVER_DATA") ?? Directory.GetCurrentDirectory());
        }

        public static DirServer Start(int port, string dataDir)
        {
            DirServer server = new DirServer(port, dataDir);
            server.Listen();
            return server;
        }

        /// <summary>The DirInfo made from the data folder.</summary>
        public DirInfo MakeDirInfo()
        {
            DirInfo info = new DirInfo();
            byte[] raw = ReadData(ServerListFile);
            info.serverList = new Octets(Compress(raw));
            info.serverListLength = raw.Length;
            raw = ReadData(VersionFile);
            info.version = new Octets(Compress(raw));
            info.versionLength = raw.Length;
            raw = ReadData(VersionListFile);
            info.versionList = new Octets(Compress(raw));
            info.versionListLength = raw.Length;
            return info;
        }

        private byte[] ReadData(string name)
        {
            string path = Path.Combine(DataDir ?? ".", name);
            return File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        private static byte[] Compress(byte[] data)
        {
            if (data.Length == 0)
            {
                return data;
            }
            MemoryStream ms = new MemoryStream();
            using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal, true))
            {
                z.Write(data, 0, data.Length);
            }
            return ms.ToArray();
        }

        protected override void Serve(TcpClient client)
        {
            try
            {
                OctetsStream os = new OctetsStream();
                MakeDirInfo().Encode(os);
                NetworkStream stream = client.GetStream();
                stream.Write(os.buffer(), 0, os.size());
                // The client closes the link once it has the answer.
                byte[] chunk = new byte[4096];
                stream.ReadTimeout = 30000;
                while (stream.Read(chunk, 0, chunk.Length) > 0)
                {
                }
            }
            catch (Exception)
            {
            }
            client.Close();
        }
    }
}
