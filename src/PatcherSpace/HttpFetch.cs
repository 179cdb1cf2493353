using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using Downloader;

namespace PatcherSpace
{
    /// <summary>
    /// Blocking HTTP downloads for the patcher, the launcher and the expansion packs (run on their
    /// worker threads).
    /// </summary>
    internal static class HttpFetch
    {
        private static readonly HttpClient s_client = CreateClient();

        private static HttpClient CreateClient()
        {
            HttpClient client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(30);
            return client;
        }

        /// <summary>
        /// The body of url as UTF-8 text; throws on a network error or an HTTP error status.
        /// </summary>
        public static string GetText(string url)
        {
            using (HttpResponseMessage response = s_client.GetAsync(Utility.AddRandomParamToUrl(url)).GetAwaiter().GetResult())
            {
                response.EnsureSuccessStatusCode();
                return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Downloads url into path (through path.tmp, so a broken download leaves no file at path)
        /// and checks its MD5 when md5 is not empty (a bad file is deleted). onBytes gets the bytes
        /// read so far and the length (-1 when the server does not tell). IOError means the file could not be written (disk full, no access);
        /// error tells what failed.
        /// </summary>
        public static DownloadTaskErrorCode GetFile(string url, string path, string md5, Action<long, long> onBytes, out string error)
        {
            error = string.Empty;
            string tmp = path + ".tmp";
            try
            {
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                using (HttpResponseMessage response = s_client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        error = url + ": HTTP " + (int)response.StatusCode;
                        return DownloadTaskErrorCode.NetworkError;
                    }
                    using (Stream input = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                    using (FileStream output = File.Create(tmp))
                    {
                        long length = response.Content.Headers.ContentLength ?? -1;
                        byte[] buffer = new byte[64 * 1024];
                        long total = 0;
                        int n;
                        while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, n);
                            total += n;
                            if (onBytes != null)
                            {
                                onBytes(total, length);
                            }
                        }
                    }
                }
            }
            catch (IOException e) when (IsDiskFull(e))
            {
                error = e.Message;
                TryDelete(tmp);
                return DownloadTaskErrorCode.IOError;
            }
            catch (UnauthorizedAccessException e)
            {
                error = e.Message;
                TryDelete(tmp);
                return DownloadTaskErrorCode.IOError;
            }
            catch (Exception e)
            {
                error = url + ": " + e.Message;
                TryDelete(tmp);
                return DownloadTaskErrorCode.NetworkError;
            }

            if (!string.IsNullOrEmpty(md5) && !string.Equals(FileMd5(tmp), md5.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                error = url + ": md5 mismatch";
                TryDelete(tmp);
                return DownloadTaskErrorCode.Md5Dismatch;
            }
            try
            {
                TryDelete(path);
                File.Move(tmp, path);
            }
            catch (IOException e)
            {
                error = e.Message;
                TryDelete(tmp);
                return DownloadTaskErrorCode.IOError;
            }
            return DownloadTaskErrorCode.Success;
        }

        /// <summary>
        /// True when the error is a full disk (ENOSPC, or ERROR_DISK_FULL / ERROR_HANDLE_DISK_FULL).
        /// </summary>
        public static bool IsDiskFull(Exception e)
        {
            IOException io = e as IOException;
            if (io == null)
            {
                return false;
            }
            int code = io.HResult & 0xFFFF;
            return code == 28 || code == 112 || code == 39;
        }

        public static string FileMd5(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToLowerInvariant();
            }
        }

        public static void TryDelete(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
