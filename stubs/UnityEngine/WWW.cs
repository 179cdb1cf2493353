// Stand-in for UnityEngine (Unity engine): WWW and WWWForm. Requests really run (http/https through
// HttpClient, file:// through the file system) on a background task; the frame loop keeps going and a
// coroutine that yields the WWW resumes once isDone is true.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();

        readonly string m_Url;
        volatile bool m_IsDone;
        string m_Error;
        byte[] m_Bytes = new byte[0];
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        bool m_Disposed;
        Texture2D m_Texture;
        AssetBundle m_AssetBundle;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            Dictionary<string, string> h = headers == null ? null : new Dictionary<string, string>(headers);
            Task.Run(() => Fetch(url, postData, h));
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url == null) throw new ArgumentNullException("url");
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = FilePath(url);
                    if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                    else m_Error = "Couldn't open file " + path;
                }
                else
                {
                    using (HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url))
                    {
                        string contentType = null;
                        if (headers != null)
                        {
                            foreach (KeyValuePair<string, string> kv in headers)
                            {
                                if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = kv.Value; continue; }
                                req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                            }
                        }
                        if (postData != null)
                        {
                            ByteArrayContent content = new ByteArrayContent(postData);
                            content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                            req.Content = content;
                        }
                        using (HttpResponseMessage resp = await s_Client.SendAsync(req).ConfigureAwait(false))
                        {
                            Dictionary<string, string> rh = new Dictionary<string, string>();
                            rh["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                            foreach (KeyValuePair<string, IEnumerable<string>> kv in resp.Headers) rh[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                            foreach (KeyValuePair<string, IEnumerable<string>> kv in resp.Content.Headers) rh[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                            m_ResponseHeaders = rh;
                            m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                            if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception inner = e;
                while (inner.InnerException != null) inner = inner.InnerException;
                m_Error = inner.Message;
            }
            finally
            {
                m_IsDone = true;
            }
        }

        static string FilePath(string url)
        {
            string p = url.Substring(5);
            if (p.StartsWith("//")) p = p.Substring(2);
            // file:///abs/path -> /abs/path ; file:////abs (an extra slash) -> /abs
            while (p.StartsWith("//")) p = p.Substring(1);
            if (!p.StartsWith("/")) p = "/" + p;
            return Uri.UnescapeDataString(p);
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// These values jump from 0 straight to their final value when the task ends; Unity reports
        /// progress and bytes as the transfer runs.
        /// </summary>
        public float progress { get { return m_IsDone ? 1f : 0f; } }
        public float uploadProgress { get { return m_IsDone ? 1f : 0f; } }
        public int bytesDownloaded { get { return m_IsDone ? m_Bytes.Length : 0; } }
        public string error { get { return m_IsDone ? m_Error : null; } }
        public Dictionary<string, string> responseHeaders { get { return m_IsDone ? m_ResponseHeaders : new Dictionary<string, string>(); } }

        public byte[] bytes { get { return m_IsDone ? m_Bytes : new byte[0]; } }

        public string text
        {
            get
            {
                if (!m_IsDone) return "";
                byte[] b = m_Bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        // The downloaded image (PNG, as Texture2D.LoadImage reads it); a blank texture when it is not one.
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = (Texture2D)Placeholders.Make(typeof(Texture2D), Path.GetFileName(m_Url ?? ""), null);
                    if (m_IsDone && m_Error == null) m_Texture.LoadImage(m_Bytes);
                }
                return m_Texture;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_IsDone || m_Error != null) return null;
                if (m_AssetBundle == null) m_AssetBundle = AssetBundle.LoadFromMemory(m_Bytes);
                return m_AssetBundle;
            }
        }

        /// <summary>
        /// Only sets a flag: the background request keeps running and still fills the fields.
        /// Unity's Dispose aborts a download that is still in progress.
        /// </summary>
        public void Dispose() { m_Disposed = true; }

        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            if (s == null) return null;
            return WebUtility.UrlDecode(s);
        }
    }

    public sealed class WWWForm
    {
        readonly List<string> m_Names = new List<string>();
        readonly List<byte[]> m_Values = new List<byte[]>();
        readonly List<string> m_FileNames = new List<string>();
        readonly List<string> m_Types = new List<string>();
        readonly string m_Boundary = "standin-" + Guid.NewGuid().ToString("N");
        bool m_Multipart;

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            m_Names.Add(fieldName);
            m_Values.Add(e.GetBytes(value ?? ""));
            m_FileNames.Add(null);
            m_Types.Add("text/plain; charset=\"" + e.WebName + "\"");
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            m_Names.Add(fieldName);
            m_Values.Add(contents ?? new byte[0]);
            m_FileNames.Add(fileName ?? fieldName + ".dat");
            m_Types.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                if (!m_Multipart)
                {
                    for (int i = 0; i < m_Names.Count; i++)
                    {
                        if (i > 0) ms.WriteByte((byte)'&');
                        byte[] k = Encoding.UTF8.GetBytes(WebUtility.UrlEncode(m_Names[i]) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(m_Values[i])));
                        ms.Write(k, 0, k.Length);
                    }
                    return ms.ToArray();
                }
                for (int i = 0; i < m_Names.Count; i++)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("--").Append(m_Boundary).Append("\r\n");
                    sb.Append("Content-Type: ").Append(m_Types[i]).Append("\r\n");
                    sb.Append("Content-disposition: form-data; name=\"").Append(m_Names[i]).Append('"');
                    if (m_FileNames[i] != null) sb.Append("; filename=\"").Append(m_FileNames[i]).Append('"');
                    sb.Append("\r\n\r\n");
                    byte[] head = Encoding.UTF8.GetBytes(sb.ToString());
                    ms.Write(head, 0, head.Length);
                    ms.Write(m_Values[i], 0, m_Values[i].Length);
                    ms.WriteByte((byte)'\r');
                    ms.WriteByte((byte)'\n');
                }
                byte[] tail = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
                ms.Write(tail, 0, tail.Length);
                return ms.ToArray();
            }
        }
    }
}
