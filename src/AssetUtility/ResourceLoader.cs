/*
 * Loads asset bundles from files through a priority task queue, calling back with the bundle, its
 * ECAssetBundleHeader and a flag that is true only when the bundle came from the split cache
 * files. AsyncLoadAssetBundle first looks for a cached pair of files under CachePath: a ".dep"
 * file holding the header and a sep file holding the rest. If either file is missing, it reads the
 * source file, either on the calling thread or through FileLoader, and parses the header. When the
 * header carries the SepFile option, SaveSepFileToCache writes that pair and the bundle is loaded
 * from it. Otherwise the bundle is created from memory, either synchronously or by a coroutine
 * that polls each frame, depending on createImmediate and CreateImmidiateThreshold.
 * AsyncLoadUnityAssetBundle reads header-less bundles through its own coroutine.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Collections;
using UnityEngine;

namespace AssetUtility
{
    public static class ResourceLoader
    {
        /// <summary>
        /// Built lazily on the first CachePath read from EntryPoint.Instance.AssetsPath, so
        /// EntryPoint.Instance must exist by then; the result is then reused for every later call.
        /// </summary>
        private static string m_CachePath;
        public static string CachePath
        {
            get
            {
                if (m_CachePath == null)
                {
                    m_CachePath = EntryPoint.Instance.AssetsPath + "/cache/";
                }
                return m_CachePath;
            }
        }

        private static int m_LoadTimeLimit = 0;
        /// <summary>
        /// Forwards to m_taskQueue's ActionTimeLimit, which is the non-priority queue, not the
        /// priority queue that the loaders in this class use.
        /// </summary>
        public static float LoadTimeLimit
        {
            get
            {
                return m_taskQueue.ActionTimeLimit;
            }
            set
            {
                m_taskQueue.ActionTimeLimit = value;
            }
        }

        private static int m_CreateImmidiateThreshold = 0;

        /// <summary>
        /// A stream shorter than this many bytes is created synchronously even when createImmediate
        /// is false. With the default of 0, no length is below it, so only createImmediate selects
        /// that path; with 65536, a 40000-byte bundle takes the immediate path.
        /// </summary>
        public static int CreateImmidiateThreshold
        {
            get
            {
                return m_CreateImmidiateThreshold;
            }
            set
            {
                m_CreateImmidiateThreshold = value;
            }
        }

        private static TaskQueue m_taskQueue = new TaskQueue("ResourceLoader");

        /// <summary>
        /// CheckInit runs on every call before the queue is handed out, so callers should go
        /// through this method rather than the field.
        /// </summary>
        public static TaskQueue GetTaskQueue()
        {
            m_taskQueue.CheckInit();
            return m_taskQueue;
        }

        /// <summary>
        /// Every loader method in this class queues its work here, passing its priority argument
        /// through.
        /// </summary>
        private static PriorityTaskQueue m_priorityTaskQueue = new PriorityTaskQueue("PriorityResourceLoader");
        public static PriorityTaskQueue  GetPriorityTaskQueue()
        {
            m_priorityTaskQueue.CheckInit();
            return m_priorityTaskQueue;
        }

        // Tool methods

        private static IEnumerator LoadMainAssetCoroutine(byte[] fileData, Action<AssetBundle> onFinish)
        {
            // The request is created asynchronously and polled once per frame. A null request and
            // a null bundle both report null. onFinish is optional throughout this class.
            var request = AssetBundle.CreateFromMemory(fileData);
            fileData = null;
            if (request == null)
            {
                if (onFinish != null)
                {
                    onFinish(null);
                }
                yield break;
            }
            while (!request.isDone)
            {
                yield return null;
            }
            if (request.assetBundle == null)
            {
                if (onFinish != null)
                {
                    onFinish(null);
                }
                yield break;
            }

            if (onFinish != null)
            {
                onFinish(request.assetBundle);
            }
        }

        /// <summary>
        /// Copies exactly length bytes in 1024-byte chunks; for example, 2500 bytes are read as
        /// 1024, 1024 and 452. FileMode.Create truncates any existing file. Any Read that returns
        /// fewer bytes than requested throws, leaving a partial file behind.
        /// </summary>
        private static void WriteStreamToFile(string filePath, Stream stream, int length)
        {
            using (var outStream = File.Open(filePath, FileMode.Create, FileAccess.Write))
            {
                byte[] buf = new byte[1024];
                int sizeLeft = length;
                while (sizeLeft > 0)
                {
                    int count = Math.Min(sizeLeft, buf.Length);
                    int actualCount = stream.Read(buf, 0, count);
                    if (count != actualCount)
                    {
                        throw new Exception("some thing is wrong");
                    }
                    sizeLeft -= count;
                    outStream.Write(buf, 0, count);
                }
            }
        }

        /// <summary>
        /// The stream must already be positioned past the header that bh was loaded from, because
        /// only the remaining bytes are read. On success the header is passed on; every failure
        /// reports null for both the bundle and the header.
        /// </summary>
        private static IEnumerator AsyncLoadAssetBundleCoroutine(Stream stream, ECAssetBundleHeader bh, Action<AssetBundle, ECAssetBundleHeader, bool> onFinish, string path)
        {
            if (stream == null)
            {
                if (onFinish != null)
                {
                    onFinish(null, null, false);
                }
                yield break;
            }

            byte[] fileData;
            using (stream)
            {
                // Sized from Position to Length, so the header bytes already consumed are excluded
                // from the bundle data.
                fileData = new byte[stream.Length - stream.Position];
                stream.Read(fileData, 0, fileData.Length);
                stream.Dispose();
            }

            var request = AssetBundle.CreateFromMemory(fileData);
            fileData = null;
            if (request == null)
            {
                if (onFinish != null)
                {
                    onFinish(null, null, false);
                }
                yield break;
            }
            while (!request.isDone)
            {
                yield return null;
            }

            if (request.assetBundle == null)
            {
                if (onFinish != null)
                {
                    onFinish(null, null, false);
                }
                yield break;
            }

            if (onFinish != null)
            {
                onFinish(request.assetBundle, bh, false);
            }
        }

        /// <summary>
        /// Never actually yields. The header is parsed and the bundle created synchronously within
        /// the first MoveNext; yield break only makes the method usable as a coroutine.
        /// </summary>
        private static IEnumerator LoadAssetBundleCoroutine(Stream stream, Action<AssetBundle, ECAssetBundleHeader, bool> onFinish
            , string path)
        {
            ECAssetBundleHeader bh = new ECAssetBundleHeader();
            bh.Load(stream);
            CreateBundleImmediate(stream, bh, onFinish, path);
            yield break;
        }

        /// <summary>
        /// Synchronous counterpart of AsyncLoadAssetBundleCoroutine with the same stream-position
        /// rule. Unlike the coroutine, a null bundle is only logged and still reaches onFinish
        /// together with the header.
        /// </summary>
        private static void CreateBundleImmediate(Stream stream, ECAssetBundleHeader bh, Action<AssetBundle, ECAssetBundleHeader, bool> onFinish
            , string path)
        {
            if (stream == null)
            {
                if (onFinish != null)
                {
                    onFinish(null, null, false);
                }
                return;
            }

            byte[] fileData;
            using (stream)
            {
                fileData = new byte[stream.Length - stream.Position];
                stream.Read(fileData, 0, fileData.Length);
                stream.Dispose();
            }

            // The ResourceManager begin/end calls bracket the blocking creation; the end call runs
            // even when the result is null.
            ResourceManager.LogCreateFromMemoryImmediateBegin();
            var assetBundle = AssetBundle.CreateFromMemoryImmediate(fileData);

            if (assetBundle == null)
            {
                Debug.LogWarning("AssetBundle.CreateFromMemoryImmediate return null: " + path);
            }
            ResourceManager.LogCreateFromMemoryImmediateEnd(path);            
            fileData = null;
            if (onFinish != null)
            {
                onFinish(assetBundle, bh, false);
            }
        }

        /// <summary>
        /// Returns true only when the header has the SepFile option and both cache files have been
        /// written. A null stream yields false with bh null. A failed header load yields false with
        /// bh set. A non-SepFile header yields false and leaves the stream just past the header,
        /// which the callers rely on to create the bundle from memory.
        /// </summary>
        private static bool SaveSepFileToCache(Stream stream, string sepFilePath, string depFilePath, out ECAssetBundleHeader bh)
        {
            if (stream == null)
            {
                bh = null;
                return false;
            }
            bh = new ECAssetBundleHeader();
 
            if (!bh.Load(stream))
            {
                Debug.LogError("SaveSepFileToCache:loadFailed! " + sepFilePath);
                return false;
            }

            if ((bh.option & ECAssetBundleHeader.BundleOption.SepFile) != 0)
            {
                // The position after the header load is the number of bytes read so far. Seeking
                // back by that amount from Current returns to position zero, so the dep file
                // receives those leading bytes and the sep file the rest. For example, with a
                // 300-byte header in a 10000-byte stream, the dep file gets 300 bytes and the sep
                // file 9700.
                int sizeBeforeSeg4 = (int)stream.Position;
                string dirName = Path.GetDirectoryName(sepFilePath);

                Directory.CreateDirectory(dirName);
                // Both final files are deleted first so that File.Move can succeed. Each file is
                // written under a .tmp name and then moved, so a final path appears only after its
                // write completes. Because the dep file is finished before the sep file, the cache
                // check in AsyncLoadAssetBundle, which needs both files, cannot match a
                // half-written pair.
                File.Delete(sepFilePath);
                File.Delete(depFilePath);

                stream.Seek(-sizeBeforeSeg4, SeekOrigin.Current);
                string tmpFile = depFilePath + ".tmp";
                WriteStreamToFile(tmpFile, stream, sizeBeforeSeg4);
                File.Move(tmpFile, depFilePath);

                tmpFile = sepFilePath + ".tmp";
                WriteStreamToFile(tmpFile, stream, (int)(stream.Length - stream.Position));
                File.Move(tmpFile, sepFilePath);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Every outcome, including failure, reaches onFinish through the priority queue at the
        /// given priority. With syncIO, the read and the cache split run on the calling thread and
        /// the callbacks are queued with the main-thread methods. Otherwise FileLoader delivers the
        /// stream and the callbacks are queued with the sub-thread methods.
        /// </summary>
        public static void AsyncLoadAssetBundle(string path, bool syncIO, bool createImmediate, Action<AssetBundle, ECAssetBundleHeader, bool> onFinish, int priority)
        {
            var taskQueue = GetPriorityTaskQueue();
            string sepFilePath = GetCacheFileAbsPath(path);
            string depFilePath = sepFilePath + ".dep";

            // A cache hit skips reading the source file entirely.
            if (File.Exists(sepFilePath) && File.Exists(depFilePath))
            {
                taskQueue.AddActionInMainThread
                    (
                        () =>
                        {
                            LoadAssetBundleFromSepFile(path, sepFilePath, depFilePath, onFinish);
                        }
                    , priority
                    );
                return;
            }
            if (syncIO)
            {
                // A synchronous read on the calling thread.
                var stream = LoadFile(path);
                if (stream == null)
                {
                    Debug.LogWarning("Failed to AsyncLoadFile: " + path);
                    taskQueue.AddActionInMainThread(
                        () =>
                        {
                            if (onFinish != null)
                            {
                                onFinish(null, null, false);
                            }
                        },
                        priority
                        );
                    return;
                }

                ECAssetBundleHeader bh;
                if (SaveSepFileToCache(stream, sepFilePath, depFilePath, out bh))
                {
                    // The stream is no longer needed, because the sep-file load reopens the data
                    // from the cache files.
                    stream.Dispose();
                    taskQueue.AddActionInMainThread(
                        () =>
                        {
                            LoadAssetBundleFromSepFile(path, sepFilePath, depFilePath, onFinish);
                        },
                        priority
                        );
                    return;
                }

                bool processActionInMainThread = false;
                // The stream here is positioned past the header, but Length is the full file size,
                // so the header bytes count toward the threshold.
                processActionInMainThread = stream.Length < CreateImmidiateThreshold;
                if (createImmediate || processActionInMainThread)
                {
                    taskQueue.AddActionInMainThread(
                        () =>
                        {
                            CreateBundleImmediate(stream, bh, onFinish, path);
                        },
                        priority
                        );
                }
                else
                {
                    // The stream stays open until the queued coroutine reads and disposes it.
                    taskQueue.AddCoroutineInMainThread(AsyncLoadAssetBundleCoroutine(stream, bh, onFinish, path), priority);
                }
            }
            else
            {
                // The same decisions as the synchronous branch, made inside FileLoader's callback.
                FileLoader.PriorityAsyncLoadFile(path, stream =>
                {
                    if (stream == null)
                    {
                        Debug.LogWarning("Failed to AsyncLoadFile: " + path);
                        // Unlike the synchronous branch, the failure report is queued with
                        // AddActionInSubThread.
                        taskQueue.AddActionInSubThread(
                            () =>
                            {
                                if (onFinish != null)
                                {
                                    onFinish(null, null, false);
                                }
                            },
                            priority
                            );
                        return;
                    }

                    ECAssetBundleHeader bh;
                    if (SaveSepFileToCache(stream, sepFilePath, depFilePath, out bh))
                    {
                        stream.Dispose();
                        taskQueue.AddActionInSubThread(
                            () =>
                            {
                                LoadAssetBundleFromSepFile(path, sepFilePath, depFilePath, onFinish);
                            },
                            priority
                            );
                        return;
                    }

                    bool processActionInSubThread = false;
                    processActionInSubThread = stream.Length < CreateImmidiateThreshold;

                    if (createImmediate || processActionInSubThread)
                    {
                        taskQueue.AddActionInSubThread(
                            () =>
                            {
                                CreateBundleImmediate(stream, bh, onFinish, path);
                            },
                            priority
                            );
                    }
                    else
                    {
                        taskQueue.AddCoroutineInSubThread(AsyncLoadAssetBundleCoroutine(stream, bh, onFinish, path), priority);
                    }
                },  priority);
            }
        }
        /// <summary>
        /// Plain concatenation with no separator added. With an AssetsPath of "/data",
        /// "ui/main.bundle" becomes "/data/cache/ui/main.bundle".
        /// </summary>
        public static string GetCacheFileAbsPath(string srcpath)
        {
            return CachePath + srcpath;
        }

        /// <summary>
        /// Only IOException and IsolatedStorageException while reading the dep header are caught,
        /// and they report null. Any other exception propagates. The sep file is opened with
        /// CreateFromFile, and its result is passed on even if it is null, always with the flag set
        /// to true.
        /// </summary>
        public static void LoadAssetBundleFromSepFile(string path, string sepFilePath, string depFilePath, Action<AssetBundle, ECAssetBundleHeader, bool> onFinish)
        {
            ECAssetBundleHeader bh = null;
            try
            {
                using (var pStream = File.OpenRead(depFilePath))
                {
                    bh = new ECAssetBundleHeader();
                    bh.Load(pStream);
                }
            }
            catch (IOException e)
            {
                Debug.LogWarning("LoadAssetBundleFromSepFile failed to read header from " + depFilePath + ": " + e);
                if (onFinish != null)
                {
                    onFinish(null, null, false);
                }
                return;
            }
            catch (IsolatedStorageException e)
            {
                Debug.LogWarning("LoadAssetBundleFromSepFile failed to read header from " + depFilePath + ": " + e);
                if (onFinish != null)
                {
                    onFinish(null, null, false);
                }
                return;
            }
 
            AssetBundle pReturn = AssetBundle.CreateFromFile(sepFilePath);
            if (onFinish != null)
            {
                onFinish(pReturn, bh, true);
            }
    }

        /// <summary>
        /// Fully synchronous: it bypasses both the split cache and the task queue. The header is
        /// parsed before CreateBundleImmediate so that the stream is positioned past it.
        /// </summary>
        public static void LoadAssetBundleImmediate(string path, Action<AssetBundle, ECAssetBundleHeader, bool> onFinish)
        {
            var stream = LoadFile(path);
            if (stream == null)
            {
                if (onFinish != null)
                {
                    onFinish(null, null, false);
                }
                return;
            }

            ECAssetBundleHeader bh = new ECAssetBundleHeader();
            bh.Load(stream);
            CreateBundleImmediate(stream, bh, onFinish, path);
        }

        /// <summary>
        /// The buffer is sized to the whole stream length, so these streams carry no
        /// ECAssetBundleHeader, and the callback receives only the bundle.
        /// </summary>
        private static IEnumerator LoadUnityAssetBundleCoroutine(Stream stream, Action<AssetBundle> onFinish, string path)
        {
            if (stream == null)
            {
                if (onFinish != null)
                {
                    onFinish(null);
                }
                yield break;
            }
            byte[] fileData;
            using (stream)
            {
                fileData = new byte[stream.Length];
                stream.Read(fileData, 0, fileData.Length);
                stream.Dispose();
            }
            var request = AssetBundle.CreateFromMemory(fileData);
            fileData = null;
            if (request == null)
            {
                Debug.LogWarning("Failed to call AssetBundle.CreateFromMemory: " + path);
                if (onFinish != null)
                {
                    onFinish(null);
                }
                yield break;
            }
            while (!request.isDone)
            {
                yield return null;
            }
            if (request.assetBundle == null)
            {
                Debug.LogWarning("AssetBundle.CreateFromMemory return null: " + path);
                if (onFinish != null)
                {
                    onFinish(null);
                }
                yield break;
            }

            if (onFinish != null)
            {
                onFinish(request.assetBundle);
            }
        }

        public static void AsyncLoadUnityAssetBundle(string path, Action<AssetBundle> onFinish, int priority)
        {
            var taskQueue = GetPriorityTaskQueue();
            FileLoader.PriorityAsyncLoadFile(path, stream =>
            {
                if (stream == null)
                {
                    Debug.LogWarning("Failed to AsyncLoadFile: " + path);
                }
                // A null stream is still queued, so the coroutine's null check delivers the
                // failure to onFinish.
                taskQueue.AddCoroutineInSubThread(LoadUnityAssetBundleCoroutine(stream, onFinish, path), priority);
            }, priority);
        }

        /// <summary>
        /// Adds only a warning on failure and returns null unchanged, so callers must handle a null
        /// stream.
        /// </summary>
        private static Stream LoadFile(string path)
        {
            var stream = FileLoader.LoadFile(path);
            if (stream == null)
            {
                Debug.LogWarning("Failed to LoadFile: " + path);
            }
            return stream;
        }
    }
}
