// Stand-in for QCloud.CosApi.Api.CosCloud (Tencent Cloud COS v4 .NET SDK): the members the Lua
// binding LuaCosCloud calls; settings are kept, requests are not written yet.
using System.Collections.Generic;
using QCloud.CosApi.Common;

namespace QCloud.CosApi.Api
{
    public class CosCloud
    {
        public string COSAPI_CGI_URL { get; set; }
        public string PICAPI_CGI_URL { get; set; }
        public string DETECTIONAPI_CGI_URL { get; set; }
        public int SLICE_UPLOAD_FILE_SIZE { get; set; }
        public int SIGN_EXPIRED_TIME { get; set; }
        public int HTTP_TIMEOUT_TIME { get; set; }
        public int appId { get; set; }
        public string secretId { get; set; }
        public string secretKey { get; set; }
        public int timeOut { get; set; }

        public CosCloud(int appId, string secretId, string secretKey, int timeOut)
        {
            this.appId = appId;
            this.secretId = secretId;
            this.secretKey = secretKey;
            this.timeOut = timeOut;
            this.HTTP_TIMEOUT_TIME = timeOut;
        }

        public static string GetSignature(int appId, string bucketName, string uploadPath, long expiredTime, string url)
        {
            throw new System.NotImplementedException("pending: [N]");
        }

        public static string GetSignatureOnce(int appId, string bucketName, string uploadPath, string bizAttr, string url)
        {
            throw new System.NotImplementedException("pending: [N]");
        }

        public static string GetDetectionSignature(int appId, string bucketName, string uploadPath, long expiredTime, string url)
        {
            throw new System.NotImplementedException("pending: [N]");
        }

        public string UploadFile(string remoteSrcFile, string dstPath, string localFilePath, Dictionary<string, string> optParams)
        {
            throw new System.NotImplementedException("pending: [N]");
        }

        public void UploadFile_WithSign(string remoteSrcFile, string dstPath, string localFilePath, string sign, PostHandler callback, Dictionary<string, string> optParams)
        {
            throw new System.NotImplementedException("pending: [N]");
        }

        public string GetFolderStat_WithSign(string getStatPath, string bucketName, string sign)
        {
            throw new System.NotImplementedException("pending: [N]");
        }

        public string GetFileStat_WithSign(string getStatPath, string bucketName, string sign)
        {
            throw new System.NotImplementedException("pending: [N]");
        }

        public string GetFolderList_WithSign(string folderPath, string bucketName, string sign, Dictionary<string, string> optParams)
        {
            throw new System.NotImplementedException("pending: [N]");
        }

        public string Detection_WithDetectSign(string localFilePath, string bucketName, string detectSign)
        {
            throw new System.NotImplementedException("pending: [N]");
        }

        public string DetectionUrl_WithDetectSign(string bucketName, string[] fileUrls, string detectSign)
        {
            throw new System.NotImplementedException("pending: [N]");
        }
    }
}
