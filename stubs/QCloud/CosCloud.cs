// Stand-in for QCloud.CosApi.Api.CosCloud (Tencent Cloud COS v4 .NET SDK): the members the Lua
// binding LuaCosCloud calls, written on the project's own Request, SHA1 and HttpUtils (src/QCloud).
// The COS v4 HTTP API: a file is addressed as <COSAPI_CGI_URL><appId>/<bucket><remote path>, every
// request carries its signature in the Authorization header, answers are JSON {code, message, data}.
// Upload is a multipart POST (op=upload, sha, insertOnly, biz_attr and the file), stat a GET with
// op=stat, list a GET of the folder (ending in "/") with op=list, num and the caller's options.
// Signatures are base64(HMAC-SHA1(secretKey, plain) + plain) with plain
// "a=<appId>&b=<bucket>&k=<secretId>&e=<expiry>&t=<now>&r=<random>&f=<file id>": UploadFile signs
// with the instance's secret; the static Get*Signature helpers have no secret and ask the signing
// service at their url (GET url?appid=&bucket=&path=&expired= or &bizattr=&once=1, or &detection=1),
// whose answer text is the signature. As in the binding's names, the upload calls take
// (remoteSrcFile = remote path of the file, dstPath = bucket, localFilePath): the bucket comes second
// as in the stat and list calls. Files are sent whole (no slice upload).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using QCloud.CosApi.Common;
using QCloud.CosApi.Util;

namespace QCloud.CosApi.Api
{
    public class CosCloud
    {
        // ms, for the static signature requests, which have no instance settings
        const int SIGN_REQUEST_TIMEOUT = 10000;

        public string COSAPI_CGI_URL { get; set; }
        public string PICAPI_CGI_URL { get; set; }
        public string DETECTIONAPI_CGI_URL { get; set; }
        public int SLICE_UPLOAD_FILE_SIZE { get; set; }
        /// <summary>Lifetime of the signatures UploadFile makes, in seconds.</summary>
        public int SIGN_EXPIRED_TIME { get; set; }
        /// <summary>Request timeout in milliseconds.</summary>
        public int HTTP_TIMEOUT_TIME { get; set; }
        public int appId { get; set; }
        public string secretId { get; set; }
        public string secretKey { get; set; }
        /// <summary>Request timeout in seconds, as given to the constructor.</summary>
        public int timeOut { get; set; }

        public CosCloud(int appId, string secretId, string secretKey, int timeOut)
        {
            this.appId = appId;
            this.secretId = secretId;
            this.secretKey = secretKey;
            this.timeOut = timeOut;
            this.HTTP_TIMEOUT_TIME = timeOut * 1000;
            this.COSAPI_CGI_URL = "http://sh.file.myqcloud.com/files/v2/";
            this.PICAPI_CGI_URL = "http://web.image.myqcloud.com/photos/v2/";
            this.DETECTIONAPI_CGI_URL = "http://service.image.myqcloud.com/detection/porn_detect";
            this.SLICE_UPLOAD_FILE_SIZE = SLICE_SIZE.SLIZE_SIZE_512K;
            this.SIGN_EXPIRED_TIME = 180;
        }

        static long NowSeconds()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>The signature of the COS v4 API, made with a secret.</summary>
        static string Sign(int appId, string secretId, string secretKey, string bucketName, long expired, string fileId)
        {
            string plain = string.Format("a={0}&b={1}&k={2}&e={3}&t={4}&r={5}&f={6}",
                appId, bucketName, secretId, expired, NowSeconds(), new Random().Next(100000000, int.MaxValue), fileId ?? "");
            byte[] plainBytes = Encoding.UTF8.GetBytes(plain);
            byte[] mac;
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(secretKey ?? "")))
            {
                mac = hmac.ComputeHash(plainBytes);
            }
            byte[] all = new byte[mac.Length + plainBytes.Length];
            Buffer.BlockCopy(mac, 0, all, 0, mac.Length);
            Buffer.BlockCopy(plainBytes, 0, all, mac.Length, plainBytes.Length);
            return Convert.ToBase64String(all);
        }

        /// <summary>Asks the signing service at url; "" when it cannot be reached.</summary>
        static string RequestSignature(string url, Dictionary<string, object> data)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            Dictionary<string, string> header = new Dictionary<string, string>();
            string sign = new Request().SendRequest(url, ref data, HttpMethod.Get, ref header, SIGN_REQUEST_TIMEOUT);
            return sign.Trim();
        }

        public static string GetSignature(int appId, string bucketName, string uploadPath, long expiredTime, string url)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("appid", appId);
            data.Add("bucket", bucketName ?? "");
            data.Add("path", uploadPath ?? "");
            data.Add("expired", expiredTime);
            return RequestSignature(url, data);
        }

        public static string GetSignatureOnce(int appId, string bucketName, string uploadPath, string bizAttr, string url)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("appid", appId);
            data.Add("bucket", bucketName ?? "");
            data.Add("path", uploadPath ?? "");
            data.Add("bizattr", bizAttr ?? "");
            data.Add("once", 1);
            return RequestSignature(url, data);
        }

        public static string GetDetectionSignature(int appId, string bucketName, string uploadPath, long expiredTime, string url)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("appid", appId);
            data.Add("bucket", bucketName ?? "");
            data.Add("path", uploadPath ?? "");
            data.Add("expired", expiredTime);
            data.Add("detection", 1);
            return RequestSignature(url, data);
        }

        /// <summary>The SDK's own answer for a request it does not send.</summary>
        static string LocalError(int code, string message)
        {
            Dictionary<string, object> ret = new Dictionary<string, object>();
            ret.Add("code", code);
            ret.Add("message", message);
            return JsonMapper.ToJson(ret);
        }

        string FileUrl(string bucketName, string encodedPath)
        {
            return COSAPI_CGI_URL + appId + "/" + bucketName + encodedPath;
        }

        /// <summary>
        /// Checks the paths and builds the upload form; null with error set when the request
        /// cannot be made.
        /// </summary>
        Dictionary<string, object> UploadForm(string remotePath, string bucketName, string localFilePath, Dictionary<string, string> optParams, out string url, out string error)
        {
            url = null;
            error = null;
            if (string.IsNullOrEmpty(localFilePath) || !File.Exists(localFilePath))
            {
                error = LocalError(-1, "local file not exists");
                return null;
            }
            if (string.IsNullOrEmpty(bucketName) || string.IsNullOrEmpty(remotePath) || remotePath.EndsWith("/"))
            {
                error = LocalError(-1, "remote path or bucket is invalid");
                return null;
            }
            url = FileUrl(bucketName, HttpUtils.EncodeRemotePath(remotePath));
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("op", "upload");
            data.Add("sha", QCloud.CosApi.Common.SHA1.GetFileSHA1(localFilePath));
            string value;
            data.Add("insertOnly", optParams != null && optParams.TryGetValue("insertOnly", out value) && value != null ? value : InsertOnly.INSERTONLY_1);
            if (optParams != null && optParams.TryGetValue("biz_attr", out value) && value != null)
            {
                data.Add("biz_attr", value);
            }
            return data;
        }

        public string UploadFile(string remoteSrcFile, string dstPath, string localFilePath, Dictionary<string, string> optParams)
        {
            string url, error;
            Dictionary<string, object> data = UploadForm(remoteSrcFile, dstPath, localFilePath, optParams, out url, out error);
            if (data == null)
            {
                return error;
            }
            long expired = NowSeconds() + SIGN_EXPIRED_TIME;
            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add("Authorization", Sign(appId, secretId, secretKey, dstPath, expired, null));
            return new Request().SendRequest(url, ref data, HttpMethod.Post, ref header, HTTP_TIMEOUT_TIME, localFilePath);
        }

        /// <summary>Sends the upload in the background; callback gets the answer text (or the error).</summary>
        public void UploadFile_WithSign(string remoteSrcFile, string dstPath, string localFilePath, string sign, PostHandler callback, Dictionary<string, string> optParams)
        {
            string url, error;
            Dictionary<string, object> data = UploadForm(remoteSrcFile, dstPath, localFilePath, optParams, out url, out error);
            if (data == null)
            {
                if (callback != null)
                {
                    callback(error);
                }
                return;
            }
            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add("Authorization", sign ?? "");
            new Request().SendPostRequestAsync_WithCB(url, ref data, ref header, HTTP_TIMEOUT_TIME, localFilePath, callback);
        }

        string Stat(string encodedPath, string bucketName, string sign)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("op", "stat");
            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add("Authorization", sign ?? "");
            return new Request().SendRequest(FileUrl(bucketName, encodedPath), ref data, HttpMethod.Get, ref header, HTTP_TIMEOUT_TIME);
        }

        public string GetFolderStat_WithSign(string getStatPath, string bucketName, string sign)
        {
            string folder = HttpUtils.StandardizationRemotePath(getStatPath);
            if (folder == string.Empty)
            {
                return LocalError(-1, "folder path is invalid");
            }
            return Stat(HttpUtils.EncodeRemotePath(folder), bucketName, sign);
        }

        public string GetFileStat_WithSign(string getStatPath, string bucketName, string sign)
        {
            if (string.IsNullOrEmpty(getStatPath) || getStatPath.EndsWith("/"))
            {
                return LocalError(-1, "file path is invalid");
            }
            return Stat(HttpUtils.EncodeRemotePath(getStatPath), bucketName, sign);
        }

        /// <summary>optParams go on the query as given (num, context, pattern, order); num defaults to 199.</summary>
        public string GetFolderList_WithSign(string folderPath, string bucketName, string sign, Dictionary<string, string> optParams)
        {
            string folder = HttpUtils.StandardizationRemotePath(folderPath);
            if (folder == string.Empty)
            {
                return LocalError(-1, "folder path is invalid");
            }
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("op", "list");
            data.Add("num", 199);
            if (optParams != null)
            {
                foreach (KeyValuePair<string, string> kv in optParams)
                {
                    if (kv.Key != null && kv.Key != "op")
                    {
                        data[kv.Key] = kv.Value ?? "";
                    }
                }
            }
            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add("Authorization", sign ?? "");
            return new Request().SendRequest(FileUrl(bucketName, HttpUtils.EncodeRemotePath(folder)), ref data, HttpMethod.Get, ref header, HTTP_TIMEOUT_TIME);
        }

        /// <summary>Image check of a local file: multipart POST of appid, bucket and the image.</summary>
        public string Detection_WithDetectSign(string localFilePath, string bucketName, string detectSign)
        {
            if (string.IsNullOrEmpty(localFilePath) || !File.Exists(localFilePath))
            {
                return LocalError(-1, "local file not exists");
            }
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("appid", appId);
            data.Add("bucket", bucketName ?? "");
            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add("Authorization", detectSign ?? "");
            return new Request().SendRequest(DETECTIONAPI_CGI_URL, ref data, HttpMethod.Post, ref header, HTTP_TIMEOUT_TIME, localFilePath);
        }

        /// <summary>Image check of files by URL: JSON POST of appid, bucket and url_list.</summary>
        public string DetectionUrl_WithDetectSign(string bucketName, string[] fileUrls, string detectSign)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("appid", appId);
            data.Add("bucket", bucketName ?? "");
            data.Add("url_list", fileUrls ?? new string[0]);
            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add("Authorization", detectSign ?? "");
            header.Add("Content-Type", "application/json");
            return new Request().SendRequest(DETECTIONAPI_CGI_URL, ref data, HttpMethod.Post, ref header, HTTP_TIMEOUT_TIME);
        }
    }
}
