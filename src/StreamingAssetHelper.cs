using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads the files shipped in StreamingAssets (config/*.xml, res_base/*). A file of the same
/// relative path under DebugDir (StreamingAssets under the debug base dir that EntryPoint sets to
/// AssetsPath) is read instead, so a device can be given other data without a new package.
/// </summary>
public static class StreamingAssetHelper
{
    private static string s_debugDir = string.Empty;

    public static string DebugDir
    {
        get { return s_debugDir; }
    }

    public static void SetDebugBaseDir(string baseDir)
    {
        s_debugDir = string.IsNullOrEmpty(baseDir) ? string.Empty : Path.Combine(baseDir, "StreamingAssets");
    }

    /// <summary>
    /// The text of the file at relPath (relative to StreamingAssets). Throws the IOException of
    /// the read when the file is missing.
    /// </summary>
    public static string ReadFileText(string relPath)
    {
        return File.ReadAllText(GetReadPath(relPath));
    }

    private static string GetReadPath(string relPath)
    {
        if (s_debugDir.Length > 0)
        {
            string debugPath = Path.Combine(s_debugDir, relPath);
            if (File.Exists(debugPath))
                return debugPath;
        }
        return Path.Combine(Application.streamingAssetsPath, relPath);
    }

    /// <summary>
    /// Saves text encrypted with key at path (GameUtil.WriteEncryptFileText), creating the folder:
    /// AES-256-CBC with the SHA-256 of the key's UTF-8 bytes as the AES key; the file holds the
    /// random 16-byte IV followed by the encrypted UTF-8 text.
    /// </summary>
    public static void WriteEncryptFileText(string path, string text, string key)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);

        using (Aes aes = NewAes(key))
        {
            aes.GenerateIV();
            byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
            byte[] cipher = aes.EncryptCbc(plain, aes.IV);
            byte[] data = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(data, 0);
            cipher.CopyTo(data, aes.IV.Length);
            File.WriteAllBytes(path, data);
        }
    }

    /// <summary>
    /// The text that WriteEncryptFileText saved at path with key; null when there is no such file.
    /// A file that was not written with this key fails to decrypt (CryptographicException).
    /// </summary>
    public static string ReadEncryptFileText(string path, string key)
    {
        if (!File.Exists(path))
            return null;

        byte[] data = File.ReadAllBytes(path);
        using (Aes aes = NewAes(key))
        {
            int ivLen = aes.BlockSize / 8;
            if (data.Length < ivLen)
                throw new CryptographicException("encrypted file too short: " + path);
            byte[] iv = new byte[ivLen];
            System.Array.Copy(data, iv, ivLen);
            byte[] cipher = new byte[data.Length - ivLen];
            System.Array.Copy(data, ivLen, cipher, 0, cipher.Length);
            return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv));
        }
    }

    private static Aes NewAes(string key)
    {
        Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
        return aes;
    }
}
