// Stand-in for the Tencent Cloud COS v4 file service and the game's signing service (outside servers,
// not the client's code): HTTP on 127.0.0.1. Started as cos=PORT.
// - /files/v2/<appid>/<bucket>/<path>: POST multipart (op=upload, sha, insertOnly, biz_attr and the
//   file part) stores the file in memory; GET ?op=stat answers a file's or folder's attributes; GET
//   ?op=list a folder's files and sub-folders (num, context = offset, pattern eListBoth/eListDirOnly/
//   eListFileOnly); a GET without op gives the stored bytes (the access_url).
//   Answers are JSON {code, message, data}; code 0 is success. Every files request must carry a
//   valid signature in Authorization: base64(HMAC-SHA1(secretKey, plain) + plain), plain
//   "a=..&b=..&k=..&e=..&t=..&r=..&f=..", made with this server's secret pair (environment
//   COS_SECRET_ID / COS_SECRET_KEY, else the defaults below), for this appid and bucket, not expired;
//   e=0 is a one-time signature valid only for the file f. A bad signature is HTTP 403 (code -97),
//   a missing file or folder 404 (code -197), a file that exists with insertOnly other than 0 is
//   HTTP 409 (code -4018).
// - /sign?appid=&bucket=&path=&expired= (or &bizattr=&once=1, or &detection=1): the signing service,
//   which holds the secret; the answer text is the signature.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Servers
{
    public class CosServer : HttpStandInServer
    {
        public const string DefaultSecretId = "AKIDStandInCos";
        public const string DefaultSecretKey = "StandInCosSecretKey";

        public string SecretId = Environment.GetEnvironmentVariable("COS_SECRET_ID") ?? DefaultSecretId;
        public string SecretKey = Environment.GetEnvironmentVariable("COS_SECRET_KEY") ?? DefaultSecretKey;

        class StoredFile
        {
            public byte[] Data;
            public string Sha;
            public string BizAttr;
            public long CTime;
            public long MTime;
        }

        // key: "/<appid>/<bucket>/<path>"
        private readonly ConcurrentDictionary<string, StoredFile> m_files = new ConcurrentDictionary<string, StoredFile>();

        public static CosServer Start(int port)
        {
            CosServer server = new CosServer();
            server.Listen(port, "cos server");
            return server;
        }

        /// <summary>Names of the stored files ("/appid/bucket/path").</summary>
        public ICollection<string> Files { get { return m_files.Keys; } }

        /// <summary>The bytes stored at "/appid/bucket/path", or null.</summary>
        public byte[] GetFile(string key)
        {
            StoredFile f;
            return m_files.TryGetValue(key, out f) ? f.Data : null;
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        protected override void Serve(HttpListenerContext ctx)
        {
            try
            {
                string path = ctx.Request.Url.AbsolutePath;
                if (path == "/sign")
                {
                    Reply(ctx, 200, "text/plain", Encoding.UTF8.GetBytes(SignFor(ctx.Request.QueryString)));
                }
                else if (path.StartsWith("/files/v2/"))
                {
                    ServeFiles(ctx, path.Substring("/files/v2".Length));
                }
                else
                {
                    Answer(ctx, 404, -1, "not found", null);
                }
            }
            catch (Exception e)
            {
                try { Answer(ctx, 500, -1, e.Message, null); } catch (Exception) { }
            }
        }

        private string SignFor(System.Collections.Specialized.NameValueCollection q)
        {
            string appid = q["appid"] ?? "";
            string bucket = q["bucket"] ?? "";
            string path = q["path"] ?? "";
            if (q["once"] == "1")
            {
                return MakeSign(appid, bucket, 0, "/" + appid + "/" + bucket + "/" + path.TrimStart('/'));
            }
            long expired;
            if (!long.TryParse(q["expired"], out expired) || expired <= 0)
                expired = Now() + 180;
            return MakeSign(appid, bucket, expired, "");
        }

        private string MakeSign(string appid, string bucket, long expired, string fileId)
        {
            string plain = "a=" + appid + "&b=" + bucket + "&k=" + SecretId + "&e=" + expired + "&t=" + Now()
                + "&r=" + new Random().Next(100000000, int.MaxValue) + "&f=" + fileId;
            byte[] p = Encoding.UTF8.GetBytes(plain);
            byte[] mac;
            using (HMACSHA1 h = new HMACSHA1(Encoding.UTF8.GetBytes(SecretKey)))
                mac = h.ComputeHash(p);
            return Convert.ToBase64String(mac.Concat(p).ToArray());
        }

        /// <summary>True when sign is this server's for appid/bucket, unexpired, or one-time for key.</summary>
        private bool CheckSign(string sign, string appid, string bucket, string key)
        {
            if (string.IsNullOrEmpty(sign))
                return false;
            byte[] all;
            try { all = Convert.FromBase64String(sign); }
            catch (FormatException) { return false; }
            if (all.Length <= 20)
                return false;
            byte[] plain = all.Skip(20).ToArray();
            byte[] mac;
            using (HMACSHA1 h = new HMACSHA1(Encoding.UTF8.GetBytes(SecretKey)))
                mac = h.ComputeHash(plain);
            if (!CryptographicOperations.FixedTimeEquals(mac, all.Take(20).ToArray()))
                return false;
            Dictionary<string, string> f = new Dictionary<string, string>();
            foreach (string part in Encoding.UTF8.GetString(plain).Split('&'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    f[part.Substring(0, eq)] = part.Substring(eq + 1);
            }
            string v;
            if (!f.TryGetValue("k", out v) || v != SecretId) return false;
            if (!f.TryGetValue("a", out v) || v != appid) return false;
            if (!f.TryGetValue("b", out v) || v != bucket) return false;
            long e;
            if (!f.TryGetValue("e", out v) || !long.TryParse(v, out e)) return false;
            if (e == 0)
                return f.TryGetValue("f", out v) && v == key;
            return e >= Now();
        }

        private void ServeFiles(HttpListenerContext ctx, string rest)
        {
            // rest: /<appid>/<bucket>/<path>
            string[] parts = rest.Split('/');
            if (parts.Length < 3 || parts[1] == "" || parts[2] == "")
            {
                Answer(ctx, 400, -1, "bad resource path", null);
                return;
            }
            string appid = parts[1];
            string bucket = parts[2];
            string remote = "/" + string.Join("/", parts.Skip(3).Select(Uri.UnescapeDataString));
            string key = "/" + appid + "/" + bucket + remote;
            string op = ctx.Request.QueryString["op"];

            if (ctx.Request.HttpMethod == "GET" && op == null)
            {
                StoredFile got;
                if (m_files.TryGetValue(key, out got))
                    Reply(ctx, 200, "application/octet-stream", got.Data);
                else
                    Answer(ctx, 404, -197, "ERROR_CMD_COS_INDEX_NOT_EXIST", null);
                return;
            }
            if (!CheckSign(ctx.Request.Headers["Authorization"], appid, bucket, key))
            {
                Answer(ctx, 403, -97, "sign check failed", null);
                return;
            }
            // Every signed POST is taken as a whole-file upload here. The COS v4 service also
            // takes other POST ops, such as create, update, delete, move and the slice-upload
            // steps, and these fail in this stub with "bad upload form".
            if (ctx.Request.HttpMethod == "POST")
            {
                Upload(ctx, appid, bucket, remote, key);
            }
            else if (op == "stat")
            {
                Stat(ctx, appid, bucket, key);
            }
            else if (op == "list")
            {
                List(ctx, appid, bucket, key);
            }
            else
            {
                Answer(ctx, 400, -1, "unknown op", null);
            }
        }

        private string AccessUrl(string key)
        {
            return "http://127.0.0.1:" + Port + "/files/v2" + string.Join("/", key.Split('/').Select(Uri.EscapeDataString));
        }

        private void Upload(HttpListenerContext ctx, string appid, string bucket, string remote, string key)
        {
            if (remote.EndsWith("/"))
            {
                Answer(ctx, 400, -1, "file name is missing", null);
                return;
            }
            byte[] body;
            using (MemoryStream ms = new MemoryStream())
            {
                ctx.Request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            Dictionary<string, byte[]> form = ParseMultipart(ctx.Request.ContentType, body);
            byte[] data;
            if (form == null || !form.ContainsKey("op") || Encoding.UTF8.GetString(form["op"]) != "upload"
                || !(form.TryGetValue("fileContent", out data) || form.TryGetValue("filecontent", out data)))
            {
                Answer(ctx, 400, -1, "bad upload form", null);
                return;
            }
            string sha = BitConverter.ToString(SHA1.HashData(data)).Replace("-", "").ToLowerInvariant();
            if (form.ContainsKey("sha") && Encoding.UTF8.GetString(form["sha"]) != sha)
            {
                Answer(ctx, 400, -1, "sha of the file does not match", null);
                return;
            }
            bool insertOnly = !form.ContainsKey("insertOnly") || Encoding.UTF8.GetString(form["insertOnly"]) != "0";
            long now = Now();
            StoredFile old;
            if (m_files.TryGetValue(key, out old) && insertOnly)
            {
                Answer(ctx, 409, -4018, "same file already exists", null);
                return;
            }
            m_files[key] = new StoredFile
            {
                Data = data,
                Sha = sha,
                BizAttr = form.ContainsKey("biz_attr") ? Encoding.UTF8.GetString(form["biz_attr"]) : "",
                CTime = old != null ? old.CTime : now,
                MTime = now,
            };
            Dictionary<string, object> d = new Dictionary<string, object>();
            d["access_url"] = AccessUrl(key);
            d["source_url"] = AccessUrl(key);
            d["url"] = AccessUrl(key);
            d["resource_path"] = key;
            Answer(ctx, 200, 0, "SUCCESS", d);
        }

        private Dictionary<string, object> FileInfo(string key, StoredFile f)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d["name"] = key.Substring(key.LastIndexOf('/') + 1);
            d["filesize"] = f.Data.Length;
            d["sha"] = f.Sha;
            d["biz_attr"] = f.BizAttr;
            d["ctime"] = f.CTime;
            d["mtime"] = f.MTime;
            d["access_url"] = AccessUrl(key);
            return d;
        }

        private void Stat(HttpListenerContext ctx, string appid, string bucket, string key)
        {
            if (!key.EndsWith("/"))
            {
                StoredFile f;
                if (m_files.TryGetValue(key, out f))
                    Answer(ctx, 200, 0, "SUCCESS", FileInfo(key, f));
                else
                    Answer(ctx, 404, -197, "ERROR_CMD_COS_INDEX_NOT_EXIST", null);
                return;
            }
            // a folder exists when it is the bucket's root or holds a file
            List<StoredFile> inside = m_files.Where(kv => kv.Key.StartsWith(key)).Select(kv => kv.Value).ToList();
            bool root = key == "/" + appid + "/" + bucket + "/";
            if (!root && inside.Count == 0)
            {
                Answer(ctx, 404, -197, "ERROR_CMD_COS_INDEX_NOT_EXIST", null);
                return;
            }
            Dictionary<string, object> d = new Dictionary<string, object>();
            d["name"] = key.TrimEnd('/').Substring(key.TrimEnd('/').LastIndexOf('/') + 1);
            d["biz_attr"] = "";
            d["ctime"] = inside.Count > 0 ? inside.Min(f => f.CTime) : 0;
            d["mtime"] = inside.Count > 0 ? inside.Max(f => f.MTime) : 0;
            Answer(ctx, 200, 0, "SUCCESS", d);
        }

        private void List(HttpListenerContext ctx, string appid, string bucket, string key)
        {
            if (!key.EndsWith("/"))
            {
                Answer(ctx, 400, -1, "a folder path ends with /", null);
                return;
            }
            string pattern = ctx.Request.QueryString["pattern"] ?? "eListBoth";
            int num, offset;
            if (!int.TryParse(ctx.Request.QueryString["num"], out num) || num <= 0)
                num = 199;
            if (!int.TryParse(ctx.Request.QueryString["context"], out offset) || offset < 0)
                offset = 0;

            SortedDictionary<string, Dictionary<string, object>> entries = new SortedDictionary<string, Dictionary<string, object>>(StringComparer.Ordinal);
            foreach (KeyValuePair<string, StoredFile> kv in m_files)
            {
                if (!kv.Key.StartsWith(key))
                    continue;
                string below = kv.Key.Substring(key.Length);
                int slash = below.IndexOf('/');
                if (slash < 0)
                {
                    if (pattern != "eListDirOnly")
                        entries[below] = FileInfo(kv.Key, kv.Value);
                }
                else if (pattern != "eListFileOnly")
                {
                    string dir = below.Substring(0, slash + 1);
                    if (!entries.ContainsKey(dir))
                    {
                        Dictionary<string, object> d = new Dictionary<string, object>();
                        d["name"] = dir;
                        d["biz_attr"] = "";
                        d["ctime"] = kv.Value.CTime;
                        d["mtime"] = kv.Value.MTime;
                        entries[dir] = d;
                    }
                }
            }
            List<Dictionary<string, object>> page = entries.Values.Skip(offset).Take(num).ToList();
            bool over = offset + page.Count >= entries.Count;
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["context"] = over ? "" : (offset + page.Count).ToString();
            data["listover"] = over;
            data["infos"] = page;
            Answer(ctx, 200, 0, "SUCCESS", data);
        }

        /// <summary>Form fields by name (file parts by field name too); null when it is not multipart.</summary>
        private static Dictionary<string, byte[]> ParseMultipart(string contentType, byte[] body)
        {
            if (contentType == null)
                return null;
            int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0)
                return null;
            string boundary = contentType.Substring(b + "boundary=".Length).Trim().Trim('"');
            int semi = boundary.IndexOf(';');
            if (semi >= 0)
                boundary = boundary.Substring(0, semi).Trim('"');
            byte[] delim = Encoding.ASCII.GetBytes("--" + boundary);
            Dictionary<string, byte[]> form = new Dictionary<string, byte[]>();
            int pos = IndexOf(body, delim, 0);
            while (pos >= 0)
            {
                int start = pos + delim.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-')
                    break;
                start += 2; // CRLF after the delimiter
                int next = IndexOf(body, delim, start);
                if (next < 0)
                    break;
                int end = next - 2; // CRLF before the next delimiter
                int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                if (headEnd < 0 || headEnd > end)
                    break;
                string head = Encoding.UTF8.GetString(body, start, headEnd - start);
                int n = head.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
                if (n >= 0)
                {
                    n += 6;
                    string name = head.Substring(n, head.IndexOf('"', n) - n);
                    int dataStart = headEnd + 4;
                    byte[] value = new byte[Math.Max(0, end - dataStart)];
                    Array.Copy(body, dataStart, value, 0, value.Length);
                    form[name] = value;
                }
                pos = next;
            }
            return form;
        }

        private static int IndexOf(byte[] hay, byte[] needle, int from)
        {
            for (int i = Math.Max(0, from); i <= hay.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && hay[i + j] == needle[j])
                    j++;
                if (j == needle.Length)
                    return i;
            }
            return -1;
        }

        private static void Answer(HttpListenerContext ctx, int status, int code, string message, object data)
        {
            Dictionary<string, object> ret = new Dictionary<string, object>();
            ret["code"] = code;
            ret["message"] = message;
            if (data != null)
                ret["data"] = data;
            Reply(ctx, status, "application/json", Encoding.UTF8.GetBytes(JsonSerializer.Serialize(ret)));
        }

        private static void Reply(HttpListenerContext ctx, int status, string type, byte[] body)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.OutputStream.Close();
        }
    }
}
