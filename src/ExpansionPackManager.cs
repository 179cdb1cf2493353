using System;
using System.IO;
using Downloader;
using PatcherSpace;

/// <summary>
/// Downloads the expansion packs listed in the platform config (PlatformConfig.GetExpansionPackInfoList)
/// into GetDownloadedDir(), each as a file named after the pack, checked against its md5.
/// </summary>
public class ExpansionPackManager
{
    private static readonly ExpansionPackManager s_instance = new ExpansionPackManager();

    public static ExpansionPackManager Instance
    {
        get { return s_instance; }
    }

    /// <summary>
    /// Makes sure the instance exists.
    /// </summary>
    public void Touch()
    {
    }

    /// <summary>
    /// {AssetsPath}/expansion.
    /// </summary>
    public string GetDownloadedDir()
    {
        return Path.Combine(EntryPointParam.AssetsPath, "expansion");
    }

    public string GetPackPath(ExpansionPackInfo pack)
    {
        return Path.Combine(GetDownloadedDir(), pack.name);
    }

    /// <summary>
    /// Downloaded when the pack's file is there with the right md5 (or no md5 is given), else
    /// Missing.
    /// </summary>
    public ExpansionPackStateType GetState(ExpansionPackInfo pack)
    {
        string path = GetPackPath(pack);
        if (!File.Exists(path))
        {
            return ExpansionPackStateType.Missing;
        }
        if (!string.IsNullOrEmpty(pack.md5) && !string.Equals(HttpFetch.FileMd5(path), pack.md5.Trim(), StringComparison.OrdinalIgnoreCase))
        {
            return ExpansionPackStateType.Missing;
        }
        return ExpansionPackStateType.Downloaded;
    }

    /// <summary>
    /// Downloads every pack that is not Downloaded (blocking; run by the patcher's worker thread).
    /// progress gets the packs done and their number. False, with error, when one fails.
    /// </summary>
    public bool DownloadMissing(ExpansionPackInfo[] packs, Action<int, int> progress, out string error)
    {
        error = string.Empty;
        for (int i = 0; i < packs.Length; i++)
        {
            if (progress != null)
            {
                progress(i, packs.Length);
            }
            if (GetState(packs[i]) == ExpansionPackStateType.Downloaded)
            {
                continue;
            }
            DownloadTaskErrorCode code = HttpFetch.GetFile(packs[i].url, GetPackPath(packs[i]), packs[i].md5, null, out error);
            if (code != DownloadTaskErrorCode.Success)
            {
                error = "expansion pack " + packs[i].id + ": " + error;
                return false;
            }
        }
        if (progress != null)
        {
            progress(packs.Length, packs.Length);
        }
        return true;
    }
}
