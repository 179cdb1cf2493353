using System.IO;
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
    /// Saves text encrypted with key at path (GameUtil.WriteEncryptFileText).
    /// </summary>
    public static void WriteEncryptFileText(string path, string text, string key)
    {
        throw new System.NotImplementedException("pending: [D]");
    }

    /// <summary>
    /// The text that WriteEncryptFileText saved at path with key.
    /// </summary>
    public static string ReadEncryptFileText(string path, string key)
    {
        throw new System.NotImplementedException("pending: [D]");
    }
}
