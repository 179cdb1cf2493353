/*
 * Sends HTTP requests for the COS API in two ways. SendRequest works synchronously through
 * HttpWebRequest and returns the response body, or an empty string on any failure.
 * SendPostRequestAsync_WithCB posts through Unity's WWW inside a coroutine on EntryPoint.Instance
 * and reports the result through a callback. Both build the whole POST body in memory first. The
 * body is JSON when the Content-Type header is "application/json". Otherwise it is a multipart
 * form holding each data field and, when a local path is given, one file part with the whole file
 * or a slice of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Diagnostics;
using UnityEngine;

namespace QCloud.CosApi.Common
{
    class Request
    {
        /// <summary>
        /// Each SendRequest call assigns this field, so concurrent calls on one instance share it.
        /// </summary>
        private HttpWebRequest request;

        public Request() { }

        /// <summary>
        /// Returns the response body decoded as UTF-8, or an empty string if anything throws, so a
        /// failure looks the same as an empty body; offset -1 sends the whole file, and any other
        /// offset sends up to sliceSize bytes starting there.
        /// </summary>
        public string SendRequest(string url, ref Dictionary<string, object> data, HttpMethod requestMethod, ref Dictionary<string, string> header, int timeOut, string localPath = null, long offset = -1, int sliceSize = 0)
        {            
            try
            {
                // This is a process-wide setting; with it off, a POST body goes out without first
                // waiting for a 100 Continue reply.
                System.Net.ServicePointManager.Expect100Continue = false;

                // 针对get类型的请求，格式化url
                if (requestMethod == HttpMethod.Get)
                {
                    string paramStr = string.Empty;
                    foreach (string key in data.Keys)
                    {
                        paramStr += string.Format("{0}={1}&", key, WWW.EscapeURL(data[key].ToString()));
                    }
                    paramStr = paramStr.TrimEnd('&');
                    // The query goes after '?', or after '&' when the url already ends in '?';
                    // with empty data the url only gains that separator.
                    url = url + (url.EndsWith("?") ? "&" : "?") + paramStr;
                }
                
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Accept = "*/*";
                request.KeepAlive = true;
                request.UserAgent = "cos-dotnet-sdk-v4.2";
                request.Timeout = timeOut;
                //设置请求头 based on header
                foreach (string headerKey in header.Keys)
                {
            
                    // Content-Type is a restricted header on HttpWebRequest and Headers.Add
                    // rejects it, so it must be set through the property.
                    if (headerKey == "Content-Type")
                    {
                        request.ContentType = header[headerKey];
                    }
                    else
                    {
                        request.Headers.Add(headerKey, header[headerKey]);
                    }
                }

                // post的话  把post的数据写入到stream
                if (requestMethod == HttpMethod.Post)
                {
                    // The method is set only here, so every other HttpMethod value is sent as
                    // HttpWebRequest's default GET.
                    request.Method = requestMethod.ToString().ToUpper();
                    MemoryStream stream = new MemoryStream();
                    if (header.ContainsKey("Content-Type") && header["Content-Type"] == "application/json")
                    {
                        // The JSON branch serializes the whole data dictionary and ignores
                        // localPath.
                        string jsonStr = JsonMapper.ToJson(data);
                        byte[] sendData = Encoding.GetEncoding("utf-8").GetBytes(jsonStr);
                        stream.Write(sendData, 0, sendData.Length);

                    }
                    else
                    {
                        // The boundary is the current tick count in hex, so it changes from call
                        // to call.
                        string boundary = "---------------" + DateTime.Now.Ticks.ToString("x");
                        byte[] beginBoundary = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
                        byte[] endBoundary = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");                       

                        // This replaces any non-JSON Content-Type that the header loop set above.
                        request.ContentType = "multipart/form-data; boundary=" + boundary;
                        StringBuilder sb = new StringBuilder();

                        // Each field becomes a part: CRLF, "--boundary", CRLF, a disposition line
                        // naming the key, a blank line, then the value's ToString().
                        foreach (string key in data.Keys)
                        {
                            sb.Append("\r\n--" + boundary + "\r\n");
                            sb.Append("Content-Disposition: form-data; name=\"" + key + "\"\r\n\r\n");
                            sb.Append(data[key].ToString());
                        }
                        byte[] sendData = Encoding.GetEncoding("utf-8").GetBytes(sb.ToString());
                        stream.Write(sendData, 0, sendData.Length);
                        if (localPath != null)
                        {
                            stream.Write(beginBoundary, 0, beginBoundary.Length);

                            FileInfo fileInfo = new FileInfo(localPath);
                            FileStream fileStream = new FileStream(localPath, FileMode.Open, FileAccess.Read);
                            // The file is sent as a part named "fileContent" and carries the local
                            // file name.
                            String strheader = string.Format("Content-Disposition: form-data; name=\"fileContent\"; filename=\"{0}\"\r\nContent-Type: application/octet-stream\r\n\r\n", fileInfo.Name);
                            byte[] headerinfo = System.Text.UTF8Encoding.UTF8.GetBytes(strheader);
                            stream.Write(headerinfo, 0, headerinfo.Length);
                            // With offset -1 the file is copied in 1 KB chunks until Read returns
                            // 0. Otherwise it seeks to the offset and does one Read of up to
                            // sliceSize bytes, and only the bytes that Read returned are written,
                            // so a short last slice is not padded.
                            if (offset == -1)
                            {
                                byte[] database = new byte[1024];
                                int hasRead = 0;
                                while ((hasRead = fileStream.Read(database, 0, database.Length)) != 0)
                                {
                                    stream.Write(database, 0, hasRead);
                                }
                            }
                            else
                            {
                                byte[] body = new byte[sliceSize];
                                fileStream.Seek(offset, System.IO.SeekOrigin.Begin);
                                int hasRead = fileStream.Read(body, 0, body.Length);
                                stream.Write(body, 0, hasRead);
                            }

                            fileStream.Close();
                        }

                        // The closing delimiter ends in "--", which marks the last part of the
                        // multipart body.
                        stream.Write(endBoundary, 0, endBoundary.Length);
                    }
                           
                    // ContentLength must be set before GetRequestStream; the buffered body is then
                    // copied into an array and written in one call.
                    request.ContentLength = stream.Length;
                    Stream requestStream = request.GetRequestStream();
                    stream.Position = 0;
                    byte[] tempBuffer = new byte[stream.Length];
                    stream.Read(tempBuffer, 0, tempBuffer.Length);
                    stream.Close();
                    requestStream.Write(tempBuffer, 0, tempBuffer.Length);
                    requestStream.Close();                   
                }              

                // GetResponse throws a WebException for error status codes, so in that case the
                // server's error body is dropped and the catch returns an empty string.
                WebResponse response = request.GetResponse();

                Stream s = response.GetResponseStream();
                using (s)
                {
                    StreamReader reader = new StreamReader(s, Encoding.UTF8);
                    return reader.ReadToEnd();
                }

            }
            catch (WebException ex)
            {
                // Both branches log and return an empty string; only the logged text differs.
                if (ex.Status == WebExceptionStatus.Timeout)
                {
                    UnityEngine.Debug.Log("cos SendRequest catch 1" + ex.Message);
                    return string.Empty;
                }
                else
                {
                    UnityEngine.Debug.Log("cos SendRequest catch 2" + ex.Message);
                    return string.Empty;
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("cos SendRequest catch 3" + e.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Waits for the WWW to finish. The callback then gets the response text on success or the
        /// error message otherwise, through the same string parameter.
        /// </summary>
        private static IEnumerator uploadCoroutine(WWW www, string url, string filename, PostHandler callback)
        {
            yield return www;
            if (callback != null)
            {
                bool noerror = string.IsNullOrEmpty(www.error);
                bool success = www.isDone && noerror;
                callback(success ? www.text : www.error);
            }
        }

        /// <summary>
        /// 以异步回调的方式发送http请求，适用于上传文件请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <param name="header"></param>
        /// <param name="timeOut"></param>
        /// <param name="localPath"></param>
        /// <param name="callback"></param>
        /// <param name="offset"></param>
        /// <param name="sliceSize"></param>
        public void SendPostRequestAsync_WithCB(string url, ref Dictionary<string, object> data, ref Dictionary<string, string> header, int timeOut, string localPath = null, PostHandler callback = null, long offset = -1, int sliceSize = 0)
        {
            try
            {
                // Unlike SendRequest, this method never uses timeOut, and it returns before the
                // upload completes.
                System.Net.ServicePointManager.Expect100Continue = false;
                       
                //设置请求头
                header.Add("Accept", "*/*");
                // These Add calls, like the Accept one above, change the caller's dictionary and
                // throw if the key already exists. The last catch then passes that message to the
                // callback, so one header dictionary cannot be reused for a second call.
                header.Add("Keep-Alive", "true");
                header.Add("User-Agent", "cos-dotnet-sdk-v4.2");

                MemoryStream stream = new MemoryStream();
                                   
                // The body is built the same way as in SendRequest; offset and sliceSize have the
                // same meaning.
                if (header.ContainsKey("Content-Type") && header["Content-Type"] == "application/json")
                {
                    string jsonStr = JsonMapper.ToJson(data);
                    byte[] sendData = Encoding.GetEncoding("utf-8").GetBytes(jsonStr);
                    stream.Write(sendData, 0, sendData.Length);

                }
                else
                {
                    string boundary = "---------------" + DateTime.Now.Ticks.ToString("x");
                    // If the header already holds a Content-Type other than JSON, this Add throws
                    // and nothing is sent.
                    header.Add("Content-Type", "multipart/form-data; boundary=" + boundary);
                    byte[] beginBoundary = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
                    byte[] endBoundary = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");                       

                    StringBuilder sb = new StringBuilder();

                    foreach (string key in data.Keys)
                    {
                        sb.Append("\r\n--" + boundary + "\r\n");
                        sb.Append("Content-Disposition: form-data; name=\"" + key + "\"\r\n\r\n");
                        sb.Append(data[key].ToString());
                    }
                    byte[] sendData = Encoding.GetEncoding("utf-8").GetBytes(sb.ToString());
                    stream.Write(sendData, 0, sendData.Length);
                    if (localPath != null)
                    {
                        stream.Write(beginBoundary, 0, beginBoundary.Length);

                        FileInfo fileInfo = new FileInfo(localPath);
                        FileStream fileStream = new FileStream(localPath, FileMode.Open, FileAccess.Read);
                        String strheader = string.Format("Content-Disposition: form-data; name=\"fileContent\"; filename=\"{0}\"\r\nContent-Type: application/octet-stream\r\n\r\n", fileInfo.Name);
                        byte[] headerinfo = System.Text.UTF8Encoding.UTF8.GetBytes(strheader);
                        stream.Write(headerinfo, 0, headerinfo.Length);
                        if (offset == -1)
                        {
                            byte[] database = new byte[1024];
                            int hasRead = 0;
                            while ((hasRead = fileStream.Read(database, 0, database.Length)) != 0)
                            {
                                stream.Write(database, 0, hasRead);
                            }
                        }
                        else
                        {
                            byte[] body = new byte[sliceSize];
                            fileStream.Seek(offset, System.IO.SeekOrigin.Begin);
                            int hasRead = fileStream.Read(body, 0, body.Length);
                            stream.Write(body, 0, hasRead);
                        }

                        fileStream.Close();
                    }

                    stream.Write(endBoundary, 0, endBoundary.Length);
                }

                // WWW takes the body as a byte array, so the buffered stream is copied out.
                stream.Position = 0;
                byte[] tempBuffer = new byte[stream.Length];
                stream.Read(tempBuffer, 0, tempBuffer.Length);
                stream.Close();

                // Passing post data makes WWW send a POST with the given headers.
                WWW www = new WWW(url, tempBuffer, header);                
                // The coroutine needs a running MonoBehaviour; the callback runs later, on the
                // Unity main thread, when the WWW completes.
                EntryPoint.Instance.StartCoroutine(uploadCoroutine(www, url, localPath, callback));
            }
            catch (WebException ex)
            {
                // These branches return without calling the callback, unlike the general catch
                // below.
                if (ex.Status == WebExceptionStatus.Timeout)
                {
                    UnityEngine.Debug.Log("SendPostRequestAsync_WithCB catch 1" + ex.Message);
                    return ;
                }
                else
                {
                    UnityEngine.Debug.Log("SendPostRequestAsync_WithCB catch 2" + ex.Message);
                    return ;
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("SendPostRequestAsync_WithCB catch 3" + e.Message);
                if (callback != null)
                {
                    // The callback gets the exception message through the same parameter that
                    // carries a successful response body.
                    callback(e.Message);
                }
                return ;
            }
        }
    }
}
