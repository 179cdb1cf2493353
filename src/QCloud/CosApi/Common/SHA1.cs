/*
 * Computes a file's SHA-1 as 40 lowercase hex characters, or logs a warning and returns an empty
 * string if opening or reading the file fails.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;

namespace QCloud.CosApi.Common
{
    class SHA1
    {
        public SHA1() { }

        public static string GetFileSHA1(string filePath)
        {
            string result = string.Empty;
            string sha1 = string.Empty;
            byte[] HashResult;
            FileStream fs = null;
            SHA1CryptoServiceProvider SHA1CSP = new SHA1CryptoServiceProvider();

            try
            {
                // Quotes are removed from the path, and FileShare.ReadWrite lets the file be
                // hashed while other handles have it open for writing.
                fs = new FileStream(filePath.Replace("\"", string.Empty), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                HashResult = SHA1CSP.ComputeHash(fs);
                fs.Close();
                // BitConverter gives uppercase pairs split by dashes, such as "AB-CD", which
                // become "abcd".
                sha1 = BitConverter.ToString(HashResult);
                sha1 = sha1.Replace("-", string.Empty);

                result = sha1.ToLower();
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex.Message);
                return string.Empty;
            }

            return result;
        }
    }
}
