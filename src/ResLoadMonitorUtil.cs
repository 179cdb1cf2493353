/*
 * Tracks resource loads while Start is true. Each requested path gets a pooled ResLoadRecord in
 * AllResLoadRecord, status updates stamp stage times, and reaching LS_FinishLoadAsset moves the
 * record into a per-frame finished list. Snapshot clones every in-flight record, counts them by
 * stage and takes over that finished list; ReleaseSnapshot returns all of those records to the
 * pools before the snapshot object is reused. Separately, CaptureAssetCacheSnapshot records which
 * ResourceManager cache entries hold live assets, and DiffAssetCacheSnapshot writes to a text file
 * the paths that vanished or appeared between two captures.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using AssetUtility;

/// <summary>
/// Pooled record of one path's load. Active resets the path, status, topLv, priority (to 2) and
/// stage times when the pool hands the record out. Clear drops the weak cache link and empties the
/// dependency collections when the record goes back.
/// </summary>
public class ResLoadRecord : IJustCacheNode
{
    public string path = string.Empty;
    public float submitLoadTime = 0;
    /// <summary>
    /// Weak, so the record does not keep alive the ResourceManager.AssetCache it observes; LoadRes
    /// sets the target.
    /// </summary>
    public WeakReference cache = new WeakReference(null);
    /// <summary>
    /// Stage times from Time.realtimeSinceStartup, filled by SetLoadRecordStatus: 0 start, 1 file
    /// loaded, 2 asset bundle loaded, 3 children loaded, 4 asset loaded.
    /// </summary>
    public float[] loadKeyTime = new float[5];

    public LoadStatus status = LoadStatus.LS_Invalid;
    public bool async = false;
    public bool syncio = false;
    public bool createABImm = false;
    public bool topLv = false;
    public int priority = 0;
    /// <summary>
    /// Live records of dependencies, added by AddResDepend; Clone turns them into plain paths in
    /// dependPaths.
    /// </summary>
    public Dictionary<string, ResLoadRecord> dependCaches = null;
    public List<string> dependPaths = null;
    public bool isInUse = false;

    public void Active()
    {
        isInUse = true;
        status = LoadStatus.LS_Invalid;
        path = string.Empty;
        topLv = false;
        priority = 2;
        for (int i = 0; i < loadKeyTime.Length; i++)
            loadKeyTime[i] = 0.0f;
    }

    public void Clear()
    {
        if (!isInUse)
            return;
        isInUse = false;
        cache.Target = null;
        if (dependCaches != null)
            dependCaches.Clear();
        if (dependPaths != null)
            dependPaths.Clear();
    }

    /// <summary>
    /// Copies this record's fields into the given pooled record and returns it. Dependencies are
    /// appended to record.dependPaths as keys only, so the copy holds no references to other live
    /// records.
    /// </summary>
    public ResLoadRecord Clone(ResLoadRecord record)
    {
        record.submitLoadTime = submitLoadTime;
        for (int i = 0; i < loadKeyTime.Length; i++)
            record.loadKeyTime[i] = loadKeyTime[i];
        record.status = status;
        record.path = path;
        record.topLv = topLv; record.priority = priority; record.async = async; record.syncio = syncio; record.createABImm = createABImm;
        if (dependCaches != null && dependCaches.Count > 0)
        {
            if (record.dependPaths == null)
                record.dependPaths = new List<string>();
            foreach (KeyValuePair<string, ResLoadRecord> pk in dependCaches)
            {
                record.dependPaths.Add(pk.Key);
            }
        }
        return record;
    }
}

public class ResLoadMonitorUtil
{
    /// <summary>
    /// Display names for the snapshot counters, indexed by casting TOTAL_RESLOAD_RECORD values.
    /// Snapshot also uses a literal that matches the last name.
    /// </summary>
    public static string[] statisticsRecordNames = { "TotalResLoadCnt", "LoadFileCnt", "LoadABCnt", "WaitChildrenResCnt", "LoadAssetCnt", "FinishLoadCnt"};
    /// <summary>
    /// Named counter kept in a snapshot. It is pooled, so Clear zeroes cnt for the next use.
    /// </summary>
    public class ResLoadSSRecord : IJustCacheNode
    {
        public string name;
        public int cnt;
        public void Clear()
        {
            cnt = 0;
        }

        public void Active()
        {
        }
    }
    public class ResLoadSnapshot
    {
        public Dictionary<string, ResLoadSSRecord> records = new Dictionary<string, ResLoadSSRecord>();
        public int maxCount = 0;
        public float curTime = Time.realtimeSinceStartup;

        /// <summary>
        /// Records that finished loading since the previous Snapshot. The snapshot owns them until
        /// ReleaseSnapshot returns them to the pool.
        /// </summary>
        public List<ResLoadRecord> frameFinishedResLoadRecord = null;
        /// <summary>
        /// Pooled clones of every in-flight record at capture time, keyed by path.
        /// </summary>
        public Dictionary<string, ResLoadRecord> frameResLoadRecordSnapshot = null;
        public int unloadUnusedAssetCnt = 0;
        public float firstUnloadUnusedAssetTime = 0.0f;
        public int firstUnloadUnusedFrameCnt = 0;
        public void AddSSRecord(ResLoadSSRecord record)
        {
            records[record.name] = record;
        }

        public ResLoadSSRecord GetRecord(string name)
        {
            try
            {
                return records[name];
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }

    public class AssetCacheRecord
    {
        public string path;
        public bool assetValid;
        public bool assetBundleValid;
        public int LRUAccessTime;
    }

    public class AssetCacheSnapShot
    {
        public Dictionary<string, AssetCacheRecord> allRecords = new Dictionary<string, AssetCacheRecord>();

        public float beginCaptureTime;
        public int frameIdx;
        public float endCaptureTime;
    }
    /// <summary>
    /// In-flight loads keyed by path. A record leaves this table when its status reaches
    /// LS_FinishLoadAsset.
    /// </summary>
    public Dictionary<string, ResLoadRecord> AllResLoadRecord = new Dictionary<string, ResLoadRecord>();

    public static ResLoadMonitorUtil Instance
    {
        get
        {
            if (inst == null)
                inst = new ResLoadMonitorUtil();
            return inst;
        }
    }
    static ResLoadMonitorUtil inst = null;
    /// <summary>
    /// The loading, dependency, unload and asset-cache methods return early while this is false.
    /// Snapshot and ReleaseSnapshot do not check it.
    /// </summary>
    bool _Start = false;
    public bool Start
    {
        get { return _Start; }
        set
        {
            _Start = value;
        }
    }
    Dictionary<string, ResLoadRecord> AllFinishedResLoadRecord = new Dictionary<string,ResLoadRecord>();
    /// <summary>
    /// Snapshot hands this list to a snapshot and sets the field to null; FinishLoadRes creates a
    /// fresh list on the next finish.
    /// </summary>
    List<ResLoadRecord> FrameFinishedResLoadRecord = new List<ResLoadRecord>();
    /// <summary>
    /// The pools start with 500 load records and 200 counters, and each grows by half its created
    /// total when empty.
    /// </summary>
    JustCache<ResLoadRecord> resLoadRecordCache = new JustCache<ResLoadRecord>(500);
    JustCache<ResLoadSSRecord> resLoadSSRecordCache = new JustCache<ResLoadSSRecord>(200);

    /// <summary>
    /// Only the first submission of a path is recorded while it is in flight; later calls for the
    /// same path change nothing. The record starts in LS_WaitUnloadUnuseAsset with topLv true.
    /// </summary>
    internal void SubmitLoad(string path, int priority, bool bAsync, bool syncIO, bool createABImm)
    {
        if (!_Start)
            return;
        ResLoadRecord record;
        if (AllResLoadRecord.TryGetValue(path, out record))
            return ;
        record = resLoadRecordCache.FetchOne();
        record.path = path;
        record.topLv = true;
        record.priority = priority;
        record.async = bAsync;
        record.syncio = syncIO;
        record.createABImm = createABImm;
        record.submitLoadTime = Time.realtimeSinceStartup;
        record.status = LoadStatus.LS_WaitUnloadUnuseAsset;
        AllResLoadRecord.Add(path, record);
    }

    internal void LoadRes(ResourceManager.AssetCache aseetCache ,bool topLv, int priority, bool bAsync, bool syncIO, bool createABImm)
    {
        if (!_Start)
            return;
        // Makes sure a record exists, then overwrites topLv and priority with this call's values
        // and stamps the start time through SetLoadRecordStatus.
        SubmitLoad(aseetCache.path, priority, bAsync, syncIO, createABImm);
        ResLoadRecord record;
        if (AllResLoadRecord.TryGetValue(aseetCache.path, out record))
        {
            record.cache.Target = aseetCache;
            record.topLv = topLv;
            record.priority = priority;
            SetLoadRecordStatus(aseetCache.path, LoadStatus.LS_StartLoadRes);
        }

    }
    public void SetLoadRecordStatus(string path, LoadStatus status)
    {
        if (!_Start)
            return;
        ResLoadRecord record;
        if (AllResLoadRecord.TryGetValue(path, out record))
        {
            record.status = status;
            if (status == LoadStatus.LS_StartLoadRes)
                record.loadKeyTime[0] = Time.realtimeSinceStartup;
            else if (status == LoadStatus.LS_FinishLoadFile)
                record.loadKeyTime[1] = Time.realtimeSinceStartup;
            else if (status == LoadStatus.LS_FinishLoadAssetBundle)
                record.loadKeyTime[2] = Time.realtimeSinceStartup;
            else if (status == LoadStatus.LS_ChildrenFinishLoad)
                record.loadKeyTime[3] = Time.realtimeSinceStartup;
            else if (status == LoadStatus.LS_FinishLoadAsset)
            {
                record.loadKeyTime[4] = Time.realtimeSinceStartup;
                // Stages that were never reported get the finish time. Example: with only start
                // 3.0 and finish 3.5 recorded, slots 1 to 3 become 3.5, so the whole 0.5 falls
                // before slot 1 and the later gaps are zero.
                for (int i = 0; i < 4; i++)
                {
                    if (record.loadKeyTime[i] == 0)
                        record.loadKeyTime[i] = record.loadKeyTime[4];
                }
                FinishLoadRes(path);
            }
        }
        else
        {
            Debug.Log("Untrack res SetLoadRecordStatus:" + path + "-> status:" + status.ToString());
        }
    }

    /// <summary>
    /// Links two in-flight records. Both paths must already be tracked, a path depending on itself
    /// is ignored, and each rejected case only logs.
    /// </summary>
    public void AddResDepend(string path, string depend)
    {
        if (!_Start)
            return ;
        if (path == depend)
            return;
        ResLoadRecord record;
        if (AllResLoadRecord.TryGetValue(path, out record))
        {
            ResLoadRecord dependRecord;
            if (AllResLoadRecord.TryGetValue(depend, out dependRecord))
            {
                if (record.dependCaches == null)
                    record.dependCaches = new Dictionary<string, ResLoadRecord>();
                if (!record.dependCaches.ContainsKey(depend))
                    record.dependCaches.Add(depend, dependRecord);
                else
                    Debug.Log("Dumplicate res depend:" + path + "-> depend:" + depend);
            }
            else
            {
                Debug.Log("Untrack res depend:" + path + "-> depend:" + depend);
            }
        }
        else
        {
            Debug.Log("Untrack res load: " + path + "! try add res depend-> depend:" + depend);
        }
    }

    public void TryGetFinishRecord(string path, out ResLoadRecord record)
    {
        AllFinishedResLoadRecord.TryGetValue(path, out record);
        return;
    }

    /// <summary>
    /// Moves a finished record from AllResLoadRecord to the per-frame list. The list is recreated
    /// here because Snapshot sets it to null after taking it.
    /// </summary>
    void FinishLoadRes(string path)
    {
        if (FrameFinishedResLoadRecord == null)
            FrameFinishedResLoadRecord = new List<ResLoadRecord>();
        ResLoadRecord record;
        if (AllResLoadRecord.TryGetValue(path, out record))
        {
            AllResLoadRecord.Remove(path);
            FrameFinishedResLoadRecord.Add(record);
        }
        else
        {
            Debug.Log("Untrack res load: " + path + "! try finish load");
        }
    }
    float firstUnloadUnusedAssetTime = 0.0f;
    /// <summary>
    /// A call with cnt 1 marks the time and frame of the first unload. EndUnloadUnusedAsset with
    /// cnt 0 clears that time but not the frame.
    /// </summary>
    internal void BeginUnloadUnusedAsset(int cnt)
    {
        if (!_Start)
            return;
        if (cnt == 1)
        {
            firstUnloadUnusedAssetTime = Time.realtimeSinceStartup;
            firstUnloadUnusedAssetFrameCnt = Time.frameCount;
        }
        unloadUnusedAssetCnt = cnt;
    }

    int unloadUnusedAssetCnt = 0;
    int firstUnloadUnusedAssetFrameCnt = Time.frameCount;
    internal void EndUnloadUnusedAsset(int cnt)
    {
        if (!_Start)
            return;
        unloadUnusedAssetCnt = cnt;
        if (cnt == 0)
        {
            firstUnloadUnusedAssetTime = 0.0f;
        }
    }
    /// <summary>
    /// Fetches a pooled counter. Its cnt is zero only if it is newly made or came back through
    /// ReleaseSnapshot.
    /// </summary>
    ResLoadSSRecord GenSSRecord(string name)
    {
        ResLoadSSRecord record = resLoadSSRecordCache.FetchOne();
        record.name = name;
        return record;
    }

    /// <summary>
    /// Returns every counter and record the snapshot holds to its pool and empties the snapshot's
    /// collections, so the same snapshot can be passed to Snapshot again. A second release finds
    /// nothing to return.
    /// </summary>
    public void ReleaseSnapshot(ResLoadSnapshot snapshot)
    {
        foreach (KeyValuePair<string, ResLoadSSRecord> pk in snapshot.records)
            resLoadSSRecordCache.PutBack(pk.Value);
        snapshot.records.Clear();

        if (snapshot.frameFinishedResLoadRecord != null)
        {
            foreach (var pk in snapshot.frameFinishedResLoadRecord)
            {      
                // These are the live records that left AllResLoadRecord, not clones, so finished
                // records are recycled here.
                resLoadRecordCache.PutBack(pk);
            }
            snapshot.frameFinishedResLoadRecord.Clear();
        }
        if (snapshot.frameResLoadRecordSnapshot != null)
        {
            foreach (KeyValuePair<string, ResLoadRecord> pk in snapshot.frameResLoadRecordSnapshot)
            {
                resLoadRecordCache.PutBack(pk.Value);
            }
            snapshot.frameResLoadRecordSnapshot.Clear();
        }
    }
    /// <summary>
    /// Pass a new or released snapshot. Counters added under an existing name replace the old ones
    /// without returning them to the pool, and Add throws if a cloned path is already in
    /// frameResLoadRecordSnapshot.
    /// </summary>
    public void Snapshot(ref ResLoadSnapshot snapshot)
    {
        snapshot.firstUnloadUnusedAssetTime = firstUnloadUnusedAssetTime;
        snapshot.unloadUnusedAssetCnt = unloadUnusedAssetCnt;
        snapshot.firstUnloadUnusedFrameCnt = firstUnloadUnusedAssetFrameCnt;

        Dictionary<string, ResLoadRecord>.KeyCollection collect = AllResLoadRecord.Keys;
        int cnt = collect.Count;
        // This counter counts every in-flight record and becomes maxCount.
        ResLoadSSRecord record = GenSSRecord(statisticsRecordNames[(int)TOTAL_RESLOAD_RECORD.TOTAL_ACTIVE_RESLOAD_CNT]);
        snapshot.AddSSRecord(record);

        ResLoadSSRecord loadFileCntRecord;
        loadFileCntRecord = GenSSRecord(statisticsRecordNames[(int)TOTAL_RESLOAD_RECORD.LOAD_FILE_CNT]);
        snapshot.AddSSRecord(loadFileCntRecord);

        ResLoadSSRecord loadABCntRecord;
        loadABCntRecord = GenSSRecord(statisticsRecordNames[(int)TOTAL_RESLOAD_RECORD.LOAD_ASSETBUNDLE_CNT]);
        snapshot.AddSSRecord(loadABCntRecord);

        ResLoadSSRecord waitChildrenRecord;
        waitChildrenRecord = GenSSRecord(statisticsRecordNames[(int)TOTAL_RESLOAD_RECORD.WAIT_CHILDRESOURCE_CNT]);
        snapshot.AddSSRecord(waitChildrenRecord);

        ResLoadSSRecord loadAssetRecord;
        loadAssetRecord = GenSSRecord(statisticsRecordNames[(int)TOTAL_RESLOAD_RECORD.LOAD_ASSET_CNT]);
        snapshot.AddSSRecord(loadAssetRecord);

        Dictionary<string, ResLoadRecord> frameResLoadRecord = snapshot.frameResLoadRecordSnapshot;
        foreach (KeyValuePair<string, ResLoadRecord> pk in AllResLoadRecord)
        {
            ResLoadRecord loadRecord = pk.Value;
            LoadStatus status = loadRecord.status;
            // The buckets rely on the numeric order of LoadStatus. Below LS_FinishLoadFile counts
            // as loading the file, up to LS_ChildrenFinishLoad as loading the bundle, up to
            // LS_FinishLoadAsset as waiting for children, and up to LS_MaxStatus as loading the
            // asset.
            if (status < LoadStatus.LS_FinishLoadFile)
                loadFileCntRecord.cnt++;
            else if (status < LoadStatus.LS_ChildrenFinishLoad)
                loadABCntRecord.cnt++;
            else if (status < LoadStatus.LS_FinishLoadAsset)
                waitChildrenRecord.cnt++;
            else if (status < LoadStatus.LS_MaxStatus)
                loadAssetRecord.cnt++;
            record.cnt++;
            // Clones go into pooled records, so the snapshot stays fixed while the live records
            // keep changing.
            ResLoadRecord clone = loadRecord.Clone(resLoadRecordCache.FetchOne());
            if (frameResLoadRecord == null)
            {
                snapshot.frameResLoadRecordSnapshot = new Dictionary<string, ResLoadRecord>();
                frameResLoadRecord = snapshot.frameResLoadRecordSnapshot;
            }
            frameResLoadRecord.Add(clone.path, clone);
        }
        snapshot.maxCount = record.cnt;
        ResLoadSSRecord finishResCountRecord = GenSSRecord("FinishLoadCnt");
        finishResCountRecord.cnt = FrameFinishedResLoadRecord == null ? 0 : FrameFinishedResLoadRecord.Count;
        snapshot.AddSSRecord(finishResCountRecord);
        // The snapshot now owns the finished list, and nulling the field starts the next frame's
        // list empty.
        snapshot.frameFinishedResLoadRecord = FrameFinishedResLoadRecord;
        FrameFinishedResLoadRecord = null;
    }

    void SaveFinishedResLoadRecord(string filePath)
    {
    }

    public AssetCacheSnapShot CaptureAssetCacheSnapshot()
    {
        if (!_Start)
            return null;
        AssetCacheSnapShot snapshot = new AssetCacheSnapShot();

        snapshot.beginCaptureTime = Time.realtimeSinceStartup;
        snapshot.frameIdx = Time.frameCount;
        var enumerator = ResourceManager.Instance.GetCacheEnumator();
        while (enumerator.MoveNext())
        {
            // Only entries whose asset is still alive are recorded, so a path missing from a
            // capture had no live asset or no cache entry at that moment.
            if (enumerator.Current.asset.IsAlive)
            {
                var cache = enumerator.Current;
                AssetCacheRecord record = new AssetCacheRecord();
                record.path = cache.path;
                record.assetValid = cache.asset != null && cache.asset.IsAlive;
                record.assetBundleValid = cache.AssetBundle != null;
                snapshot.allRecords.Add(cache.path, record);
            }
        }
       
        snapshot.endCaptureTime = Time.realtimeSinceStartup;
        return snapshot;
    }

    private void WriteSnapshotBrief(StreamWriter n, AssetCacheSnapShot ss)
    {
        n.WriteLine("Record count:" + ss.allRecords.Count);
        n.WriteLine("Capture begintime:" + ss.beginCaptureTime + " endtime:" + ss.endCaptureTime + " frameIdx:" + ss.frameIdx);

    }

    private void WriteDiffInfo(StreamWriter n, List<AssetCacheRecord> records)
    {
        foreach (var r in records)
        {
            n.WriteLine("Path:" + r.path);
        }
    }

    /// <summary>
    /// A path counts as deleted if its asset was valid before and is absent or invalid after. It
    /// counts as added if it is new and valid, or was invalid before and is valid now. Example:
    /// before {a, b} and after {b, c} give deleted a and added c.
    /// </summary>
    public void DiffAssetCacheSnapshot(AssetCacheSnapShot before, AssetCacheSnapShot after)
    {
        if (!_Start)
            return;
        List<AssetCacheRecord> deletedRecords = new List<AssetCacheRecord>();
        foreach (var p in before.allRecords)
        {
            var record = p.Value;
            AssetCacheRecord newRecord;
            if (record.assetValid)
            {
                if (!after.allRecords.TryGetValue(record.path, out newRecord) || record.assetValid != newRecord.assetValid)
                {
                    deletedRecords.Add(record);
                }
            }
        }
        List<AssetCacheRecord> incRecords = new List<AssetCacheRecord>();
        foreach (var p in after.allRecords)
        {
            var record = p.Value;
            AssetCacheRecord oldRecord;
            if (!before.allRecords.TryGetValue(record.path, out oldRecord))
            {
                if (record.assetValid)
                    incRecords.Add(record);
            }
            else if (!oldRecord.assetValid && oldRecord.assetValid != record.assetValid)
            {
                incRecords.Add(record);
            }
        }
        // The sortable "s" timestamp contains colons, which are replaced with dashes because
        // Windows file names cannot contain colons.
        string filePath = DateTime.Now.ToString("s");
        FileStream f = new FileStream(EntryPoint.Instance.AssetsPath + "/assetcachediff" + filePath.Replace(':', '-') + ".txt", System.IO.FileMode.OpenOrCreate);
        StreamWriter n = new StreamWriter(f);
        n.WriteLine("Before:");
        WriteSnapshotBrief(n, before);
        n.WriteLine("After:");
        WriteSnapshotBrief(n, after);
        n.WriteLine(string.Empty);
        n.WriteLine("Deleted asset:");
        WriteDiffInfo(n, deletedRecords);
        n.WriteLine(string.Empty);
        n.WriteLine("Inc asset:");
        WriteDiffInfo(n, incRecords);
        n.Close();
        f.Close();
    }
}
