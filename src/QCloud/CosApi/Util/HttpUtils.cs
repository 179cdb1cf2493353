/*
 * Prepares remote paths. One method escapes each path segment for use in a URL; the other
 * normalizes a directory path and rejects bad names by returning an empty string.
 */
using System;

namespace QCloud.CosApi.Util
{
    public static class HttpUtils
    {
        /// <summary>
        /// Splits on '/', drops empty segments, escapes each remaining segment with spaces as %20,
        /// and rejoins them with a leading '/'. A trailing '/' is kept if the input had one, e.g.
        /// "a//b c/" becomes "/a/b%20c/".
        /// </summary>
        public static string EncodeRemotePath(string remotePath)
        {
            if (remotePath == "/")
            {
                return remotePath;
            }
            bool isLastIsDiv = remotePath.EndsWith("/");
            string[] arrys = remotePath.Split('/');
            remotePath = string.Empty;
            foreach (string item in arrys)
            {
                if (item != string.Empty)
                {
                    if (remotePath != string.Empty)
                    { 
                        remotePath += "/";
                    }
                    remotePath += UnityEngine.WWW.EscapeURL(item).Replace("+", "%20");
                }
            }
            remotePath = (remotePath.StartsWith("/") ? string.Empty : "/") + remotePath + (isLastIsDiv ? "/" : string.Empty);
            return remotePath;
        }

        private static char[] reserveChar = new char[] {'/', '?', '*', ':', '|', '\\', '<', '>', '"'};
        /// <summary>
        /// Returns the path with a leading and a trailing '/', e.g. "a/b" becomes "/a/b/". It
        /// returns an empty string for null or empty input, for "//", or for a segment containing a
        /// reserved character.
        /// </summary>
        public static string StandardizationRemotePath(string remotePath)
        {
            if (string.IsNullOrEmpty(remotePath))
            {
                return string.Empty;
            }
            if (!remotePath.StartsWith("/"))
            {
                remotePath = "/" + remotePath;
            }
            if (!remotePath.EndsWith("/"))
            {
                remotePath += "/";
            }
            int startIndex = 1;
            int index = 0;
            // Because the path now ends in '/', IndexOf always finds a slash and each segment lies
            // between two slashes.
            while (startIndex < remotePath.Length)
            {
                index = remotePath.IndexOf('/', startIndex);
                if (index == startIndex)
                {
                    // 不能为连续的斜杠
                    return string.Empty;
                }
                string dirName = remotePath.Substring(startIndex, index - startIndex);
                // 检验文件夹命名
                if (dirName.IndexOfAny(HttpUtils.reserveChar) != -1)
                {
                    return string.Empty;
                }
                startIndex = index + 1;
            }

            return remotePath;
        }
    }
}
