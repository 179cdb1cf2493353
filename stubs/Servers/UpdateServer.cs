// Stand-in for the update server (the game's own server, not part of the client): HTTP on 127.0.0.1 that
// serves the files of a folder (resource version list, patch packages, program packages, expansion packs)
// by their path, GET only; 404 for anything else. Query strings are ignored. The folder is given to Start,
// or by the environment variable UPDATE_SERVER_DATA (default: the current folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Servers
{
    public class UpdateServer : HttpStandInServer
    {
        /// <summary>The folder served (may be changed while it runs).</summary>
        public volatile string DataDir;

        private readonly List<string> m_paths = new List<string>();

        /// <summary>The paths asked for so far, in order.</summary>
        public List<string> Paths()
        {
            lock (m_paths)
            {
                return new List<string>(m_paths);
            }
        }

        public static UpdateServer Start(int port)
        {
            return Start(port, Environment.GetEnvironmentVariable("UPDATE_SERVER_DATA") ?? Directory.GetCurrentDirectory());
        }

        public static UpdateServer Start(int port, string dataDir)
        {
            UpdateServer server = new UpdateServer();
            server.DataDir = dataDir;
            server.Listen(port, "update server");
            return server;
        }

        protected override void Serve(HttpListenerContext ctx)
        {
            lock (m_paths)
            {
                m_paths.Add(ctx.Request.Url.AbsolutePath);
            }
            try
            {
                string root = Path.GetFullPath(DataDir ?? ".");
                string rel = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
                string path = Path.GetFullPath(Path.Combine(root, rel));
                if (ctx.Request.HttpMethod != "GET" || !path.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(path))
                {
                    ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                    return;
                }
                byte[] data = File.ReadAllBytes(path);
                ctx.Response.StatusCode = 200;
                ctx.Response.ContentType = "application/octet-stream";
                ctx.Response.ContentLength64 = data.Length;
                ctx.Response.OutputStream.Write(data, 0, data.Length);
                ctx.Response.Close();
            }
            catch (Exception)
            {
                try { ctx.Response.Abort(); } catch (Exception) { }
            }
        }
    }
}
