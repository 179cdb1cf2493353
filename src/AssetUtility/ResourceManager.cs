/*
 * Caches assets loaded from asset bundles by unified path, opening each bundle, loading its
 * dependencies first and resolving them into the bundle's main asset, which is always named "1",
 * before answering through callbacks. Public load calls pass through LoadOrResolveResource. For a
 * root request it wraps the callback so that the per-entry dependedLoadingCount values raised
 * while walking the dependency tree are lowered again when the root finishes.
 * LoadOrResolveResourceInternal answers from the cache, joins a load already in flight, or opens
 * the bundle, recurses into its dependencies and loads the asset synchronously or as a coroutine.
 * Assets are referenced weakly, with a strong reference kept for do-not-release entries. Bundles
 * are closed by the cleanup variants, by UnloadUsedResources, or by a coroutine that scans an
 * access-ordered LRU list, and all state sits in one lazily created instance plus static counters
 * and log buffers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;


namespace AssetUtility
{
    public sealed class ResourceManager
    {
        /// <summary>
        /// Links the two sentinel nodes so the LRU list starts empty, then starts the release
        /// coroutine on the priority task queue; since the constructor is private, this runs once,
        /// on the first access to Instance.
        /// </summary>
        private ResourceManager()
        {
            m_assetLRUCacheHead.nextLRUCache = m_assetLRUCacheRear;
            m_assetLRUCacheRear.prevLRUCache = m_assetLRUCacheHead;

            ResourceLoader.GetPriorityTaskQueue().StartCoroutine(ReleaseLRUCacheCoroutine());
        }
        /// <summary>
        /// One-shot gate used by AsyncLoadAsset when EnablePauseFlag is set: other code sets this
        /// to false to let one waiting asset load through, and GetPauseFlag sets it back to true.
        /// </summary>
        public static bool PauseFlag = true;
        public static bool EnablePauseFlag = false;
        /// <summary>
        /// Returns true while the gate is closed; when PauseFlag has been cleared it consumes that
        /// release by restoring PauseFlag to true and returns false once.
        /// </summary>
        private static bool GetPauseFlag()
        {
            if (!PauseFlag)
            {
                PauseFlag = true;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Creates the instance on first access, which also starts the LRU release coroutine.
        /// </summary>
        public static ResourceManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new ResourceManager();
                }
                return m_instance;
            }
        }

        private void IncDependedLoadingCount(AssetCache cache)
        {
            cache.IncDependedLoadingCount();
        }

        /// <summary>
        /// Raises the count on every entry below this one, not on the entry itself, following the
        /// header's dependency list; each dependency path must already have an entry in
        /// m_assetCacheMap or the indexer throws. A dependency reached through two parents is
        /// raised twice, which DecDependedLoadingCountRecursively mirrors.
        /// </summary>
        private void IncChildrenDependedLoadingCount(AssetCache cache)
        {
            if (cache.assetDepends != null)
            {
                foreach (ECAssetBundleHeader.DepInfo depend in cache.assetDepends.deps)
                {
                    AssetCache dependsCache = m_assetCacheMap[depend.path];
                    IncDependedLoadingCount(dependsCache);
                    IncChildrenDependedLoadingCount(dependsCache);
                }
            }
        }

        /// <summary>
        /// Lowers the count on this entry and recursively on each dependency, undoing the
        /// increments made while a root request walked its tree; an entry with no header stops the
        /// descent.
        /// </summary>
        private void DecDependedLoadingCountRecursively(AssetCache cache)
        {
            cache.DecDependedLoadingCount();
            if (cache.assetDepends != null)
            {
                foreach (ECAssetBundleHeader.DepInfo depend in cache.assetDepends.deps)
                {
                    AssetCache dependsCache = m_assetCacheMap[depend.path];
                    DecDependedLoadingCountRecursively(dependsCache);
                }
            }
        }
        // -------------------------------------------------
        // LRU Algorithm
        private int GetTime()
        {
            return UnityEngine.Time.frameCount;
        }


        /// <summary>
        /// The head and rear sentinels each have one null link, so they never count as members; a
        /// detached entry has both links null.
        /// </summary>
        private bool IsCacheInLRU(AssetCache cache)
        {
            return cache.prevLRUCache != null && cache.nextLRUCache != null;
        }

        /// <summary>
        /// Precondition: the entry is in the list; its links are cleared afterwards so IsCacheInLRU
        /// reports false.
        /// </summary>
        private void RemoveCacheFromLRU(AssetCache cache)
        {
            AssetCache prev = cache.prevLRUCache;
            AssetCache next = cache.nextLRUCache;

            prev.nextLRUCache = next;
            next.prevLRUCache = prev;

            cache.prevLRUCache = null;
            cache.nextLRUCache = null;
            m_assetLRUCacheCount -= 1;
        }

        /// <summary>
        /// Inserts just before the rear sentinel, so the list runs from least recently used after
        /// the head to most recent before the rear; calling this on an entry that is already linked
        /// would corrupt the links and the count.
        /// </summary>
        private void PushBackCacheToLRU(AssetCache cache)
        {
            AssetCache last = m_assetLRUCacheRear.prevLRUCache;
            AssetCache next = m_assetLRUCacheRear;

            last.nextLRUCache = cache;
            next.prevLRUCache = cache;

            cache.prevLRUCache = last;
            cache.nextLRUCache = next;
            m_assetLRUCacheCount += 1;
        }

        private void MoveLRUCacheToRear(AssetCache cache)
        {
            RemoveCacheFromLRU(cache);
            PushBackCacheToLRU(cache);
        }

        /// <summary>
        /// Stamps the current frame on each listed entry in the tree and moves it to the rear,
        /// keeping the list ordered by access time; entries not in the list stay unlinked, but
        /// their dependencies are still visited.
        /// </summary>
        private void RefreshLRUAccessTimeRecursively(AssetCache cache)
        {
            if (IsCacheInLRU(cache))
            {
                cache.LRUAccessTime = GetTime();
                MoveLRUCacheToRear(cache);
            }
            if (cache.assetDepends != null)
            {
                foreach (ECAssetBundleHeader.DepInfo depend in cache.assetDepends.deps)
                {
                    AssetCache dependsCache = m_assetCacheMap[depend.path];
                    RefreshLRUAccessTimeRecursively(dependsCache);
                }
            }
        }

        /// <summary>
        /// Closes the bundle of this entry, then of each dependency, skipping any entry that has no
        /// header yet, that a loading request still depends on, or that must be kept. Assets
        /// already loaded from a closed bundle stay alive because the bundle is unloaded with
        /// false. The path must be present in the map.
        /// </summary>
        private void UnloadCachedBundleRecursively(string path)
        {
            AssetCache cache = m_assetCacheMap[path];
            if (cache != null && cache.assetDepends != null && cache.dependedLoadingCount == 0 && !ShouldKeepBundle(cache))
            {
                if (m_bEnableLog && cache.AssetBundle != null)
                {
                    Log("UnloadAssetBundle: " + path + "@ " + UnityEngine.Time.realtimeSinceStartup);
                }
                cache.UnloadAssetBundle();
            }
            // Dependencies are visited even when this entry was kept, so a kept parent does not
            // protect its children.
            if (cache.assetDepends != null)
            {
                foreach (ECAssetBundleHeader.DepInfo depend in cache.assetDepends.deps)
                {
                    UnloadCachedBundleRecursively(depend.path);
                }
            }
        }

        /// <summary>
        /// An entry is kept when its header carries the DonotRelease option or its path is in
        /// m_donotReleaseOrResolveDepResPathSet, either from AddDonotReleaseOrResolveDepResPath or
        /// because a DonotRelease header was read.
        /// </summary>
        private bool ShouldKeepCache(AssetCache cache)
        {
            if (cache.assetDepends != null && (cache.assetDepends.option & ECAssetBundleHeader.BundleOption.DonotRelease) == ECAssetBundleHeader.BundleOption.DonotRelease)
            {
                return true;
            }
            if (m_donotReleaseOrResolveDepResPathSet.Contains(cache.path))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used by UnloadCachedBundleRecursively to decide whether a bundle may be closed.
        /// </summary>
        private bool ShouldKeepBundle(AssetCache cache)
        {
            return ShouldKeepInLRU(cache.Asset) || ShouldKeepCache(cache);
        }

        static private bool ShouldKeepInLRU(UnityEngine.Object asset)
        {
            return false;
        }

        // -------------------------------------------------
        // Public Interface
        public static void AsyncLoadResource(string path, bool syncIO, bool createImmediate, System.Action<UnityEngine.Object> onLoadFinish, int priority)
        {
            // Answers from the cache at once when the asset is ready, otherwise queues a root
            // asynchronous load; the callback may therefore run before this call returns.
            AsyncLoadOrResolveResourceInternal(path, syncIO, createImmediate, ResolveLevel.None, onLoadFinish, priority);
        }
        

        /// <summary>
        /// Runs the request with bAsync false, so ret is set only if the callback runs before
        /// LoadOrResolveResource returns. If an asynchronous load of the same path is already in
        /// flight, the callback is only queued on that entry and this returns null.
        /// </summary>
        public static UnityEngine.Object LoadResource(string path, int priority = 0)
        {
            UnityEngine.Object ret = null;
            Action<UnityEngine.Object> syncOnLoadFinish = asset => { ret = asset; };

            if (m_bEnableLog)
            {
                m_lastLoadBeginTime = UnityEngine.Time.realtimeSinceStartup;
            }
            LoadOrResolveResource(false, path, true, true, ResolveLevel.None, syncOnLoadFinish, 0, string.Empty,priority);
            // Elapsed time is added to m_totalLoadTime, which EnableLog reports when logging is
            // switched off.
            if (m_bEnableLog)
            {
                float t = UnityEngine.Time.realtimeSinceStartup - m_lastLoadBeginTime;
                m_totalLoadTime += t;

                Log(string.Format("LoadRes: {0} @ {1} ms", path, t * 1000f));

            }
            return ret;
        }


        /// <summary>
        /// The cleanup runs inside the root callback after this request's dependency counts have
        /// been lowered, so bundles in the tree are closed unless another in-flight load still
        /// depends on them or they are kept; on a cache hit it runs immediately.
        /// </summary>
        public static void AsyncLoadResourceAndCleanUp(string path, bool syncIO, bool createImmediate, System.Action<UnityEngine.Object> onLoadFinish, int priority = 0)
        {
            // Unified here because the cleanup looks the path up directly in m_assetCacheMap.
            path = UnifyPath(path);
            AsyncLoadOrResolveResourceInternal(path, syncIO, createImmediate, ResolveLevel.None, asset => {
                
                Instance.UnloadCachedBundleRecursively(path);
                onLoadFinish(asset);
            },priority);
        }

        /// <summary>
        /// Synchronous counterpart: after the load returns, closes the bundles in the tree that no
        /// in-flight load depends on. If the request only joined a load in progress, the join
        /// raised the entry's count, so that entry is skipped.
        /// </summary>
        public static UnityEngine.Object LoadResourceAndCleanUp(string path, int priority = 0)
        {
            UnityEngine.Object ret = null;
            Action<UnityEngine.Object> syncOnLoadFinish = asset => { ret = asset; };

            path = UnifyPath(path);
            if (m_bEnableLog)
            {
                m_lastLoadBeginTime = UnityEngine.Time.realtimeSinceStartup;
            }
            LoadOrResolveResource(false, path, true, true, ResolveLevel.None, syncOnLoadFinish, 0,string.Empty,priority);
            if (m_bEnableLog)
            {
                float t = UnityEngine.Time.realtimeSinceStartup - m_lastLoadBeginTime;
                m_totalLoadTime += t;
                Log(string.Format("LoadRes: {0} @ {1} ms", path, t * 1000f));
            }
            Instance.UnloadCachedBundleRecursively(path);

            return ret;
        }
        /// <summary>
        /// How far a request re-walks the dependencies of an asset that is already cached: None
        /// accepts a cached asset, while a higher level makes the fast paths in GetResourceInCache
        /// and LoadOrResolveResourceInternal fall through to the resolve branch.
        /// </summary>
        private enum ResolveLevel
        {
            None,
            Children,
            All
        }

        /// <summary>
        /// Every dependency that is not a named texture or a custom asset is requested at All,
        /// whatever level its parent used.
        /// </summary>
        private static ResolveLevel IncreaseResolveLevel(ResolveLevel level)
        {
            return ResolveLevel.All;
        }
        /// <summary>
        /// True only for an entry whose header marks it as a Material and whose asset is a Material
        /// with every named dependency bound as a texture under that name. Any other entry gives
        /// false, including a Material whose header has another type. Example: with two named
        /// dependencies and the second property unset, the loop breaks and false is returned.
        /// </summary>
        private static bool IsMaterialHasAllTexture(AssetCache cache)
        {

            if (cache.assetDepends != null && cache.assetDepends.specialType == ECAssetBundleHeader.BundleSpecialType.Material)
            {
                Material m = cache.Asset as Material;
                if (m != null)
                {
                    bool miss = false;
                    foreach (ECAssetBundleHeader.DepInfo depend in cache.assetDepends.deps)
                    {
                        if (!string.IsNullOrEmpty(depend.name))
                        {
                            if (m.GetTexture(depend.name) == null)
                            {
                                miss = true;
                                break;
                            }
                        }
                    }
                    if (m_bEnableLog)
                    {
                        Log("Check Material HasAllTexture: " + cache.path + ": " + !miss);
                    }
                    return !miss;
                }
            }
            return false;
        }
        /// <summary>
        /// Used on cache hits, so a cached material is returned only when complete, and then has
        /// its properties reapplied through ReloadProperty.
        /// </summary>
        private static bool MakeSureIsMaterialAndHasAllTexture(AssetCache cache)
        {
            if (!IsMaterialHasAllTexture(cache))
            {
                return false;
            }
            ReloadProperty(cache.Asset);
            return true;
        }
        /// <summary>
        /// Cache keys are lower case with forward slashes, e.g. UI\Icon.PNG becomes ui/icon.png; a
        /// null path throws.
        /// </summary>
        public static string UnifyPath(string path)
        {
            return path.ToLower().Replace('\\', '/');
        }


        /// <summary>
        /// Only warns; the missing dependency still counts as answered, so the parent completes.
        /// </summary>
        private static void PromptIfLoadDependFailed(string path, UnityEngine.Object dependAsset)
        {
            if (dependAsset == null)
            {
                UnityEngine.Debug.LogWarning("Failed to resolve dependency when loading " + path);
            }
        }

        /// <summary>
        /// Exceptions thrown by a callback are logged instead of propagating, so they cannot unwind
        /// into the loader's recursion or into the task queue that invoked it.
        /// </summary>
        private static void ProtectedOnLoadFinish(string path, System.Action<UnityEngine.Object> onLoadFinish, UnityEngine.Object asset, bool noCache = false)
        {
            try
            {
                onLoadFinish(asset);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("Failed to invoke callback when loading: " + path);
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// Returns null without loading when the path is null, a re-resolve is requested, there is
        /// no entry, the entry is still loading, its asset has been collected, or it is an
        /// incomplete material. cache is set whenever an entry exists, even if null is returned.
        /// </summary>
        private static UnityEngine.Object GetResourceInCache(string path, ResolveLevel resolveLevel, out AssetCache cache)
        {
            cache = null;
            if (path == null)
            {
                return null;
            }
            if (resolveLevel > ResolveLevel.None)
            {
                return null;
            }
            path = UnifyPath(path);
            if (!Instance.m_assetCacheMap.TryGetValue(path, out cache))
            {
                return null;
            }

            UnityEngine.Object asset = cache.GetAssetIfReady();
            if (asset is UnityEngine.Material && !MakeSureIsMaterialAndHasAllTexture(cache))
            {
                return null;
            }
            return asset;
        }

        /// <summary>
        /// Looks up the key as given, without UnifyPath.
        /// </summary>
        internal bool TryGetCache(string path, out AssetCache cache)
        {
            return m_assetCacheMap.TryGetValue(path, out cache);
        }

        private bool ShouldReleaseLRUCache(AssetCache cache, int curTime)
        {
            // --------------------------
            // tunable parameters
            int minTime = 20;
            int maxTime = 2400;
            int minCount = 50;
            int maxCount = 100;
            double factorLimit = 0.618;
            // --------------------------

            int costTime = curTime - cache.LRUAccessTime;
            // Entries touched within the last 20 frames are never released.
            if (costTime < minTime)
            {
                return false;
            }

            // Below 50 listed entries nothing is released.
            if (m_assetLRUCacheCount < minCount)
            {
                return false;
            }

            // Neither factor is capped at 1; maxTime and maxCount only scale them. Example: with
            // 100 listed entries countFactor is 1, so release needs (cost - 20) / 2380 > 0.618,
            // which means at least 1491 idle frames; with 150 entries countFactor is 2 and 756
            // frames suffice; with 75 entries it takes 2962.
            double timeFactor = (costTime - minTime) / (double)(maxTime - minTime);
            double countFactor = (m_assetLRUCacheCount - minCount) / (double)(maxCount - minCount);

            return timeFactor * countFactor > factorLimit;
        }

        /// <summary>
        /// Enumerates all entries, including ones whose asset has been collected; adding or
        /// removing entries while enumerating invalidates it.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, AssetCache>.ValueCollection.Enumerator GetCacheEnumator()
        {
            return Instance.m_assetCacheMap.Values.GetEnumerator();
        }

        /// <summary>
        /// Every 1.359 seconds walks the LRU list from the oldest entry. Entries that a loading
        /// request still depends on are passed over, and entries whose bundle is already closed are
        /// unlinked. Open bundles are closed and unlinked while ShouldReleaseLRUCache agrees. The
        /// live count drops with each removal, so later entries face a lower countFactor.
        /// </summary>
        private IEnumerator ReleaseLRUCacheCoroutine()
        {
            while (true)
            {
                int curTime = GetTime();
                AssetCache cache = m_assetLRUCacheHead.nextLRUCache;
                while (cache != m_assetLRUCacheRear)
                {
                    AssetCache curCache = cache;
                    // The next link is read before curCache may be unlinked, because
                    // RemoveCacheFromLRU clears its links.
                    cache = cache.nextLRUCache;

                    if (curCache.dependedLoadingCount == 0)
                    {
                        if (curCache.AssetBundle != null)
                        {
                            if (ShouldReleaseLRUCache(curCache, curTime))
                            {
                                curCache.UnloadAssetBundle();
                                RemoveCacheFromLRU(curCache);
                            }
                            else
                            {
                                // we can stop searching because the queue is sorted by access time
                                break;

                            }
                        }
                        else
                        {
                            RemoveCacheFromLRU(curCache);
                        }
                    }
                }
                yield return new WaitForSeconds(1.359f);

            }
        }

        // -------------------------------------------------
        // Helper Functions

        private static IEnumerator WaitForUnloadUnusedAssets(System.Action onFinish)
        {
            // Yields one frame at a time until the unloading counter is back to zero, then runs
            // onFinish.
            while (IsUnloadingUnusedAssets)
            {
                yield return null;
            }
            onFinish();
        }

        /// <summary>
        /// Dispatches one request: dependLevel 0 marks a root request from a public entry point,
        /// and higher levels are dependencies reached by recursion. For a root, the callback is
        /// wrapped so that the global loading count and the tree's dependedLoadingCount values
        /// raised during the walk are lowered before the caller's callback runs.
        /// </summary>
        private static void LoadOrResolveResource(bool bAsync, string path, bool syncIO, bool createImmediate, ResolveLevel resolveLevel, System.Action<UnityEngine.Object> onLoadFinish, int dependLevel, string parentPath, int priority)
        {
            Action<UnityEngine.Object> onLoadFinishEx;

            path = UnifyPath(path);


            if (dependLevel == 0)
            {
                // take care of the root resource
                IncLoadingResourceCount();
                onLoadFinishEx = asset =>
                {
                    // lock AssetCache manager to prevent loading depends being unloaded
                    AssetCache cache = Instance.m_assetCacheMap[path];
                    // The walk raised the count on every entry it reached, so lowering the whole
                    // tree here frees those bundles for the LRU coroutine and the cleanup
                    // variants; the lookup relies on the entry that LoadOrResolveResourceInternal
                    // created for this path.
                    Instance.DecDependedLoadingCountRecursively(cache);
                    Instance.RefreshLRUAccessTimeRecursively(cache);
                    DecLoadingResourceCount();    

                    onLoadFinish(asset);

                };
            }
            else
            {
                onLoadFinishEx = onLoadFinish;
            }
            // Asynchronous requests, each dependency included, run later on the main thread
            // through the priority task queue, and while unused assets are being unloaded they
            // first wait for that to end; synchronous requests run inline.
            if (bAsync)
            {
                if (IsUnloadingUnusedAssets)
                {
                    ResourceLoader.GetPriorityTaskQueue().AddCoroutineInMainThread(WaitForUnloadUnusedAssets(() =>
                    {
                        LoadOrResolveResourceInternal(bAsync, path, syncIO, createImmediate, resolveLevel,
                            onLoadFinishEx, dependLevel, parentPath, priority);
                    }), priority);
                }
                else
                {
                    ResourceLoader.GetPriorityTaskQueue().AddActionInMainThread(() =>
                    {
                        LoadOrResolveResourceInternal(bAsync, path, syncIO, createImmediate, resolveLevel,
                            onLoadFinishEx, dependLevel, parentPath,priority);
                    }, priority);
                }
            }
            else
            {
                LoadOrResolveResourceInternal(bAsync, path, syncIO, createImmediate, resolveLevel,
                            onLoadFinishEx, dependLevel, parentPath, priority);
            }

        }

        /// <summary>
        /// Logs an error when the cached asset for path has exactly type t, with the depend level
        /// appended to the message.
        /// </summary>
        private static void checkres(string path, Type t, int dependLevel)
        {
            AssetCache cache;
            if (!Instance.m_assetCacheMap.TryGetValue(path, out cache))
            {
                return;
            }
            UnityEngine.Object oldasset = cache.Asset;
            if (oldasset != null && oldasset.GetType() == t)
            {

                UnityEngine.Debug.LogError(path + oldasset.GetType().ToString() + dependLevel);
            }

        }

        /// <summary>
        /// Loads the main asset "1" from the bundle as a coroutine and hands it, possibly null, to
        /// onFinish. When EnablePauseFlag is set, paths ending in one of the listed extensions wait
        /// at the PauseFlag gate until released one at a time, then log the path and store it in
        /// EntryPoint.DebugString.
        /// </summary>
        private static IEnumerator AsyncLoadAsset(AssetBundle bundle, System.Action<UnityEngine.Object> onFinish, string path)
        {
            if (EnablePauseFlag)
            {
                if (path.EndsWith(".png.u3dext")
                    || path.EndsWith(".tga.u3dext")
                    || path.EndsWith(".bytes.u3dext")
                    || path.EndsWith(".mp3.u3dext"))
                {
                    while (ResourceManager.GetPauseFlag()) yield return null;
                    Debug.LogWarning(path);
                    EntryPoint.DebugString = path;
                }
            }
            CheckDependBundlesInCache(path);
            AssetBundleRequest request = bundle.LoadAsync("1", typeof(UnityEngine.Object));
            // A failed request is answered with null at once, so the waiting entry still finishes.
            if (request == null)
            {
                UnityEngine.Debug.LogWarning("Failed to LoadAsync with name '1' from: " + path);
                if (onFinish != null)
                {
                    onFinish(null);
                }
                yield break;
            }

            // must poll
            while (!request.isDone)
            {
                yield return null;
            }

            // A null asset is only warned about and is still passed on.
            UnityEngine.Object asset = request.asset;
            if (asset == null)
            {
                UnityEngine.Debug.LogWarning("LoadAsync with name '1' return null:" + path);

            }

            if (m_bEnableLog)
            {
                Log("AsyncLoadAsset finish: " + path + "@ " + UnityEngine.Time.realtimeSinceStartup);
            }
            if (onFinish != null)
            {
                onFinish(asset);

            }


        }

        /// <summary>
        /// Acts only on materials, copying the material's properties onto itself; other objects and
        /// null pass through untouched.
        /// </summary>
        private static void ReloadProperty(UnityEngine.Object asset)
        {
            Material m = asset as Material;
            if (m != null)
            {
                m.CopyPropertiesFromMaterial(m);
            }
        }

        /// <summary>
        /// Ends a load for an entry and answers every waiting request. Each request that joined
        /// while the load was in flight raised only this entry's count, so the children's counts
        /// are raised once per join here to balance the recursive decrement that each root later
        /// applies. Example: two roots request A while it loads; the second joins, and this loop
        /// raises A's dependencies once, so both root decrements find matching counts.
        /// </summary>
        private static void CacheFinishLoading(AssetCache cache, UnityEngine.Object asset)
        {
            cache.bLoading = false;

            for (int i = 0; i < cache.concurrentLoadingCount; i++)
            {
                Instance.IncChildrenDependedLoadingCount(cache);
            }
            cache.concurrentLoadingCount = 0;

            // The entry is linked into the LRU list only when it still has an open bundle and
            // ShouldKeepInLRU accepts the asset.
            if (cache.AssetBundle != null && ShouldKeepInLRU(asset))
            {
                if (!Instance.IsCacheInLRU(cache))
                {
                    Instance.PushBackCacheToLRU(cache);
                }
            }

            // The handler is detached before it is invoked, so a callback that starts a new load
            // of the same path finds onLoadFinish null instead of tripping the check in
            // LoadOrResolveResourceInternal.
            System.Action<UnityEngine.Object> onLoadFinish = cache.onLoadFinish;
            cache.onLoadFinish = null;
            if (onLoadFinish != null)
            {
                ProtectedOnLoadFinish(cache.path, onLoadFinish, asset, true);
            }
        }

        /// <summary>
        /// Core of every request: finds or creates the entry, counts the request on it, then joins
        /// a load in progress, answers from the cached asset, or loads. Loading opens the bundle
        /// unless one is already open, reads its header, and recurses into each dependency with
        /// dependLevel + 1. Once all dependencies have answered, it takes the main asset, assembled
        /// by a special-type handler, reused, loaded as a coroutine or loaded synchronously, and
        /// CacheFinishLoading notifies the waiters.
        /// </summary>
        private static void LoadOrResolveResourceInternal(bool bAsync, string path, bool syncIO, bool createImmediate, ResolveLevel resolveLevel, System.Action<UnityEngine.Object> onLoadFinish, int dependLevel, string parentPath, int priority)
        {



            if (path == null)
            {
                throw new System.ArgumentNullException("AsyncLoadOrResolveResource, path is null");
            }
            bool pathIsEmpty = false;
            // An empty path still gets an entry, and it reaches onAssetBundleOK with no bundle, so
            // it completes with a null asset without calling the loader.
            if (path == string.Empty)
            {
                pathIsEmpty = true;
                UnityEngine.Debug.LogWarning("AsyncLoadOrResolveResource, path is \"\"!");
            }


            AssetCache cache;
            // Keys arrive already unified by LoadOrResolveResource; a new entry starts with an
            // empty weak reference and no bundle.
            if (!Instance.m_assetCacheMap.TryGetValue(path, out cache))
            {
                cache = new AssetCache() { path = path, asset = new WeakReference(null) };
                Instance.m_assetCacheMap.Add(path, cache);
            }

            // Every request raises this entry's count once, whether it joins, hits the cache or
            // loads; the root's recursive decrement removes it.
            Instance.IncDependedLoadingCount(cache);
            // A load is in flight: this request waits on the entry's callback chain, and
            // concurrentLoadingCount records it so CacheFinishLoading can raise the children's
            // counts for it.
            if (cache.bLoading)
            {
                cache.concurrentLoadingCount++;
                cache.onLoadFinish += asset =>
                {
                    onLoadFinish(asset);
                }; // wait to be finished
            }
            else
            {
                // The weak reference may have been collected, in which case the entry is loaded
                // again.
                UnityEngine.Object asset = cache.Asset;
                if (asset != null)
                {
                    // Fast path for a plain request with a non-material asset or a material whose
                    // textures are all bound. No recursion follows, so the children's counts are
                    // raised here to match the root's recursive decrement.
                    if (resolveLevel <= ResolveLevel.None && (!(asset is Material) || MakeSureIsMaterialAndHasAllTexture(cache)))
                    {
                        Instance.IncChildrenDependedLoadingCount(cache);
                        ProtectedOnLoadFinish(path, onLoadFinish, asset);
                        return;
                    }
                    // For a higher ResolveLevel, the cached asset is still accepted without
                    // walking dependencies when the bundle is open and the asset is a complete
                    // material or the path is registered as do-not-release. Otherwise, for example
                    // with a cached non-material asset requested at All and its bundle open, the
                    // code below re-walks the dependencies and then reuses the asset, because the
                    // bundle is not new.
                    if (cache.AssetBundle != null && (MakeSureIsMaterialAndHasAllTexture(cache) || Instance.m_donotReleaseOrResolveDepResPathSet.Contains(path)))
                    {
                        Instance.IncChildrenDependedLoadingCount(cache);
                        ProtectedOnLoadFinish(path, onLoadFinish, asset);
                        return;
                    }

                }

                if (m_bEnableLog && dependLevel == 0)
                {
                    Log("------------ no cache: " + path);
                }
                


                // Until CacheFinishLoading the entry is marked as loading, so GetAssetIfReady
                // returns null and new requests join instead of starting a second load.
                cache.bLoading = true;
                cache.concurrentLoadingCount = 0;
                // Invariant: an entry that is not loading has no pending callbacks, because
                // CacheFinishLoading detaches them.
                if (cache.onLoadFinish != null)
                {
                    throw new Exception("cache.onLoadFinish should be null, got " + cache.onLoadFinish.ToString());
                }
                {
                    cache.onLoadFinish += onLoadFinish;
                }



                // bLoadNew is true when the loader has just opened the bundle and false when an
                // open bundle is reused. The last parameter carries the entry's createFromFile
                // flag and, for asynchronous requests, selects the coroutine load of the main
                // asset.
                Action<bool, AssetBundle, ECAssetBundleHeader, bool> onAssetBundleOK = delegate(bool bLoadNew, AssetBundle assetBundle, ECAssetBundleHeader assetDepends, bool async)
                {
                    // A missing bundle finishes the entry with null, and every waiting request
                    // receives null.
                    if (assetBundle == null)
                    {
                        UnityEngine.Debug.LogWarning("Failed to load assetbundle file: " + path);
                        cache.asset.Target = null;
                        CacheFinishLoading(cache, null);
                        return;
                    }
                    else
                    {
                        // SetAssetBundle closes a different bundle previously held by the entry
                        // before storing this one.
                        cache.SetAssetBundle(assetBundle);
                        cache.assetDepends = assetDepends;
                        // A DonotRelease header registers the path, which later lets cache hits at
                        // any ResolveLevel skip re-resolving and stops
                        // CheckDependBundlesInCache_inner from descending past it.
                        if ((assetDepends.option & ECAssetBundleHeader.BundleOption.DonotRelease) == ECAssetBundleHeader.BundleOption.DonotRelease)
                        {
                            Instance.m_donotReleaseOrResolveDepResPathSet.Add(path);
                        }
                        // Runs once every dependency has answered; manuallyLoadedAsset is non-null
                        // only when a Material or CustomAssetHolder handler has already loaded and
                        // assembled the main asset.
                        Action<UnityEngine.Object> onDependsOK = delegate(UnityEngine.Object manuallyLoadedAsset)
                        {
                            if (cache.AssetBundle == null)
                            {
                                UnityEngine.Debug.LogWarning("asset bundle is null when loading asset: " + path);
                            }
                            Action<UnityEngine.Object> onAssetOK = delegate(UnityEngine.Object mainAsset)
                            {
                                if (mainAsset == null)
                                {
                                    UnityEngine.Debug.LogError("Failed to load main asset of: " + path);
                                }
                                // The entry keeps the asset only through its weak reference, so a
                                // do-not-release asset is also added to m_donotReleaseAssetHolder,
                                // whose strong reference stops it being collected. This is done
                                // only when the entry held no asset before, so a re-resolve that
                                // replaces a live asset adds nothing.
                                bool hasAssetBefore = cache.Asset != null;
                                UnityEngine.Object asset2 = mainAsset;
                                cache.asset.Target = asset2;
                                if (asset2 != null && !hasAssetBefore && Instance.ShouldKeepCache(cache))
                                {
                                    Instance.m_donotReleaseAssetHolder.Add(asset2);
                                }
                                if (m_bEnableLog)
                                {
                                    Log("LoadAsset finish: " + path + "@ " + UnityEngine.Time.realtimeSinceStartup);

                                }

                                CacheFinishLoading(cache, asset2);

                            };
                            // Order of choice for the main asset: an assembled one; else the
                            // cached non-material asset when the bundle was reused; else an
                            // asynchronous load, when requested and the bundle was created from
                            // file or the pause gate is on; else a synchronous Load of "1".
                            if (manuallyLoadedAsset != null)
                            {
                                onAssetOK(manuallyLoadedAsset);
                            }
                            else if (!bLoadNew && cache.Asset != null && (!(cache.Asset is Material)))
                            {
                                onAssetOK(cache.Asset);
                            }
                            else if (bAsync && (async || ResourceManager.EnablePauseFlag))
                            {
                                ResourceLoader.GetPriorityTaskQueue().AddCoroutineInMainThread(ResourceManager.AsyncLoadAsset(assetBundle, onAssetOK, path), priority);
                            }
                            else
                            {
                                // bundle can be unloaded when we resolve dependencies, so we check agagin to prevent from exception
                                CheckDependBundlesInCache(path);
                                if (m_bEnableLog)
                                {
                                    Log("AssetBundle.Load begin: " + path + "@ " + UnityEngine.Time.realtimeSinceStartup);
                                }
                                UnityEngine.Object mainAsset = assetBundle.Load("1");
                                if (m_bEnableLog)
                                {
                                    Log("AssetBundle.Load finish: " + path + "@ " + UnityEngine.Time.realtimeSinceStartup);
                                }

                                if (mainAsset == null)
                                {
                                    UnityEngine.Debug.LogWarning("Failed to Load asset with name '1' from: " + path);

                                }
                                // Materials have their properties reapplied before being stored.
                                ReloadProperty(mainAsset);
                                onAssetOK(mainAsset);
                            }

                        };
                        // Without dependencies the main asset is obtained at once, inside this
                        // call.
                        if (assetDepends == null || assetDepends.deps.Length == 0)
                        {
                            onDependsOK(null);
                        }
                        else
                        {
                            // A shared countdown captured by every dependency callback; whichever
                            // callback brings it to zero continues the load, whether dependencies
                            // answer inline or on later frames.
                            int leftDependsCount = assetDepends.deps.Length;
                            Action<UnityEngine.Object> onDepOK = delegate(UnityEngine.Object dependAsset)
                            {
                                PromptIfLoadDependFailed(path, dependAsset);

                                leftDependsCount--;
                                if (leftDependsCount == 0)
                                {
                                    onDependsOK(null);
                                }
                            };
                            // Material and CustomAssetHolder bundles need their dependency results
                            // bound into the main asset after loading; other types only wait for
                            // them.
                            switch (assetDepends.specialType)
                            {
                                case ECAssetBundleHeader.BundleSpecialType.Material:
                                    {
                                        // Results are stored by dependency index so the binding
                                        // step can pair each one with its DepInfo.
                                        UnityEngine.Object[] dependAssets = new UnityEngine.Object[assetDepends.deps.Length];
                                        // Runs after the last dependency: loads the material
                                        // synchronously from this bundle, sets each named
                                        // dependency as the texture property of that name, with a
                                        // non-texture result set as null, then passes the material
                                        // on as the assembled asset.
                                        Action onMaterialDependsOK = delegate
                                        {
                                            Material mat = assetBundle.Load("1") as Material;
                                            for (int i = 0; i < assetDepends.deps.Length; i++)
                                            {
                                                ECAssetBundleHeader.DepInfo depend = assetDepends.deps[i];
                                                if (!string.IsNullOrEmpty(depend.name))
                                                {
                                                    Texture dependTex = dependAssets[i] as Texture;
                                                    mat.SetTexture(depend.name, dependTex);
                                                }
                                            }
                                            ReloadProperty(mat);
                                            onDependsOK(mat);
                                        };

                                        for (int dependIndex = 0; dependIndex < (int)assetDepends.deps.Length; dependIndex++)
                                        {
                                            // A per-iteration copy, because a lambda capturing the
                                            // for-loop variable would see its final value.
                                            int iDependIndex = dependIndex;
                                            ECAssetBundleHeader.DepInfo depend = assetDepends.deps[dependIndex];

                                            Action<UnityEngine.Object> onDependOk = delegate(UnityEngine.Object dependAsset)
                                            {
                                                PromptIfLoadDependFailed(path, dependAsset);

                                                dependAssets[iDependIndex] = dependAsset;

                                                leftDependsCount--;

                                                // Named dependencies are expected to be textures;
                                                // anything else is logged and then bound as null.
                                                if (dependAsset as Texture == null)
                                                {
                                                    UnityEngine.Debug.LogError("Failed to load texture bundle: " + depend.path + " for material: " + path);
                                                }

                                                if (leftDependsCount == 0)
                                                {
                                                    onMaterialDependsOK();
                                                }
                                            };

                                            Action<UnityEngine.Object> onOtherDependOk = delegate(UnityEngine.Object dependAsset)
                                            {
                                                PromptIfLoadDependFailed(path, dependAsset);

                                                leftDependsCount--;
                                                if (leftDependsCount == 0)
                                                {
                                                    onMaterialDependsOK();
                                                }
                                            };

                                            // Named dependencies are textures loaded at
                                            // ResolveLevel.None; unnamed ones are only waited for
                                            // and are re-resolved at All.
                                            if (!string.IsNullOrEmpty(depend.name))
                                            {
                                                LoadOrResolveResource(bAsync, depend.path, syncIO, createImmediate, ResolveLevel.None,
                                                    onDependOk, dependLevel + 1, path,priority);


                                            }
                                            else
                                            {
                                                LoadOrResolveResource(bAsync, depend.path, syncIO, createImmediate, IncreaseResolveLevel(resolveLevel),
                                                    onOtherDependOk, dependLevel + 1,path ,priority);
                                            }

                                        }
                                    }
                                    break;
                                case ECAssetBundleHeader.BundleSpecialType.CustomAssetHolder:
                                    {
                                        UnityEngine.Object[] dependAssets = new UnityEngine.Object[assetDepends.deps.Length];
                                        // After the last dependency: loads the holder GameObject,
                                        // passes each dependency marked with the custom-asset
                                        // name, with its path, to ProcessAsset on every
                                        // CustomAssetBase component, calls OnProcessAssetEnd on
                                        // each component, then passes the holder on as the
                                        // assembled asset.
                                        Action onCusAssetDependsOK = delegate
                                        {
                                            GameObject holder = assetBundle.Load("1") as GameObject;
                                            CustomAssetBase[] customAssets = holder.GetComponents<CustomAssetBase>();
                                            for (int i = 0; i < assetDepends.deps.Length; i++)
                                            {
                                                ECAssetBundleHeader.DepInfo depend = assetDepends.deps[i];
                                                if (depend.name == "#CUSASSET$")
                                                {
                                                    UnityEngine.Object dependAsset = dependAssets[i];

                                                    for (int j = 0; j < customAssets.Length; j++)
                                                    {
                                                        customAssets[j].ProcessAsset(dependAsset, depend.path);
                                                    }
                                                }
                                            }
                                            for (int i = 0; i < customAssets.Length; i++)
                                            {
                                                customAssets[i].OnProcessAssetEnd();
                                            }
                                            onDependsOK(holder);
                                        };
                                        for (int dependIndex = 0; dependIndex < (int)assetDepends.deps.Length; dependIndex++)
                                        {
                                            int iDependIndex = dependIndex;
                                            ECAssetBundleHeader.DepInfo depend = assetDepends.deps[dependIndex];

                                            Action<UnityEngine.Object> onDependOk = delegate(UnityEngine.Object dependAsset)
                                            {
                                                PromptIfLoadDependFailed(path, dependAsset);

                                                dependAssets[iDependIndex] = dependAsset;

                                                leftDependsCount--;
                                                if (leftDependsCount == 0)
                                                {
                                                    onCusAssetDependsOK();
                                                }
                                            };

                                            // Custom-asset dependencies load at ResolveLevel.None
                                            // and the others are re-resolved at All; both store
                                            // their result, but only the marked ones are
                                            // processed.
                                            if (depend.name == "#CUSASSET$")
                                            {
                                                LoadOrResolveResource(bAsync, depend.path, syncIO, createImmediate, ResolveLevel.None,
                                                    onDependOk, dependLevel + 1, path, priority);


                                            }
                                            else
                                            {
                                                LoadOrResolveResource(bAsync, depend.path, syncIO, createImmediate, IncreaseResolveLevel(resolveLevel),
                                                    onDependOk, dependLevel + 1,path, priority);
                                            }

                                        }
                                    }
                                    break;
                                default:
                                    // Other bundle types load every dependency at All and only
                                    // count the answers.
                                    foreach (ECAssetBundleHeader.DepInfo depend2 in assetDepends.deps)
                                    {
                                        ECAssetBundleHeader.DepInfo depend = depend2;

                                        LoadOrResolveResource(bAsync, depend.path, syncIO, createImmediate, IncreaseResolveLevel(resolveLevel),
                                            onDepOK, dependLevel + 1,path, priority);
                                    }
                                    break;
                            }
                        }
                    }
                };

                // An open bundle is reused with bLoadNew false, so a cached non-material asset can
                // be returned after its dependencies are re-walked; an empty path also takes this
                // branch, with a null bundle.
                if (cache.AssetBundle != null || pathIsEmpty)
                {

                    onAssetBundleOK(false, cache.AssetBundle, cache.assetDepends, cache.createFromFile);
                }
                else
                {
                    // Records how the loader created the bundle, which later decides whether the
                    // main asset loads as a coroutine.
                    Action<AssetBundle, ECAssetBundleHeader, bool> onBundleLoaded = (assetBundle, assetDepends, createfromfile) =>
                    {
                        cache.createFromFile = createfromfile;
                        if (m_bEnableLog)
                        {
                            Log("LoadAssetBundle finish: " + path + "@ " + UnityEngine.Time.realtimeSinceStartup);
                        }
                        onAssetBundleOK(true, assetBundle, assetDepends, createfromfile);
                    };

                    if (m_bEnableLog)
                    {
                        Log("LoadAssetBundle begin: " + path + "@ " + UnityEngine.Time.realtimeSinceStartup);
                    }

                    // Asynchronous requests use the queued loader with syncIO, createImmediate and
                    // priority; synchronous ones open the bundle immediately.
                    if (bAsync)
                    {
                        ResourceLoader.AsyncLoadAssetBundle(path, syncIO, createImmediate, onBundleLoaded, priority);
                    }
                    else
                    {
                        ResourceLoader.LoadAssetBundleImmediate(path, onBundleLoaded);

                    }
                }
            }
        }


        /// <summary>
        /// A negative start time marks a request answered from the cache and is logged as cached.
        /// Otherwise the time since m_lastAsyncLoadBeginTime is added to the async total, and a
        /// negative difference is logged as unknown.
        /// </summary>
        private static void LogAsyncLoadFinish(string path)
        {
            if (m_bEnableLog)
            {
                if (m_lastAsyncLoadBeginTime >= 0f)
                {
                    float t = UnityEngine.Time.realtimeSinceStartup - m_lastAsyncLoadBeginTime;
                    if (t >= 0)
                    {
                        m_totalAsyncLoadTime += t;
                        Log(string.Format("AsyncLoad: {0} @ {1} ms", path, t * 1000f));
                    }
                    else
                    {
                        Log(string.Format("AsyncLoad: {0} @ ??? ms", path));
                    }
                }
                else
                {
                    Log(string.Format("AsyncLoad: {0} (cached)", path));
                }
            }

        }

        /// <summary>
        /// Entry point for asynchronous root requests. A ready cached asset is returned inside this
        /// call, after the tree's LRU times are refreshed and without touching any loading count;
        /// anything else becomes a root request through LoadOrResolveResource.
        /// </summary>
        private static void AsyncLoadOrResolveResourceInternal(string path, bool syncIO, bool createImmediate, ResolveLevel resolveLevel, System.Action<UnityEngine.Object> onLoadFinish,int priority)
        {


            AssetCache cache;
            UnityEngine.Object asset = GetResourceInCache(path, resolveLevel, out cache);
            if (asset != null)
            {
                if (m_bEnableLog)
                {
                    m_lastAsyncLoadBeginTime = -1f;
                }
                Instance.RefreshLRUAccessTimeRecursively(cache);
                LogAsyncLoadFinish(path);
                ProtectedOnLoadFinish(path, onLoadFinish, asset);
                return;
            }
            LoadOrResolveResource(true, path, syncIO, createImmediate, resolveLevel, onLoadFinish, 0, string.Empty,priority);
        }

        private static TaskQueue m_finishLoadingTaskQueue;
        /// <summary>
        /// Runs onFinish on the main thread through a dedicated queue that is created on first use
        /// with ActionCountLimit 2.
        /// </summary>
        private static void AsyncFinishLoading(System.Action onFinish)
        {
            if (m_finishLoadingTaskQueue == null)
            {
                m_finishLoadingTaskQueue = new TaskQueue("AsyncFinishLoading");
                m_finishLoadingTaskQueue.ActionCountLimit = 2;
            }
            m_finishLoadingTaskQueue.AddActionInMainThread(onFinish);
        }

        /// <summary>
        /// Loads each path as its own asynchronous request and calls onLoadFinish once, with
        /// results in input order, after the last one answers. Example: for paths {a, b} where b
        /// answers first, resultArr[1] is filled, then resultArr[0], and the callback fires on the
        /// second answer. An empty array never triggers the callback.
        /// </summary>
        public static void AsyncLoadResource(string[] pathArr, bool syncIO, bool createImmediate, System.Action<UnityEngine.Object[]> onLoadFinish,int priority)
        {
            int leftResourceCount = pathArr.Length;
            UnityEngine.Object[] resultArr = new UnityEngine.Object[pathArr.Length];
            for (int i = 0; i < pathArr.Length; i++)
            {
                // Copies of the loop index and path for the closure, because the for variable is
                // shared across iterations.
                int resIndex = i;
                string path = pathArr[resIndex];
                AsyncLoadResource(path, syncIO, createImmediate, delegate(UnityEngine.Object asset)
                {
                    leftResourceCount--;
                    resultArr[resIndex] = asset;
                    if (leftResourceCount == 0 && onLoadFinish != null)
                    {
                        onLoadFinish(resultArr);
                    }
                },priority);
            }
        }

        public static bool CheckDependBundlesInCache(string path)
        {
            return true;
        }

        /// <summary>
        /// Recursively confirms that path has an entry, an open bundle and an asset named "1", then
        /// does the same for each dependency unless the path is registered as do-not-release; the
        /// first failure is logged against rootPath and returns false.
        /// </summary>
        public static bool CheckDependBundlesInCache_inner(string path, string rootPath)
        {
            ResourceManager res = Instance;
            AssetCache cache;
            if (!res.m_assetCacheMap.TryGetValue(path, out cache))
            {
                UnityEngine.Debug.LogError("CheckDependBundlesInCache failed when loading: " + rootPath + ", resource not in cache: " + path);
                return false;
            }

            if (cache.AssetBundle == null)
            {
                UnityEngine.Debug.LogError("CheckDependBundlesInCache failed when loading: " + rootPath + ", asset bundle not open: " + path);
                return false;
            }

            if (!cache.AssetBundle.Contains("1"))
            {
                UnityEngine.Debug.LogError("CheckDependBundlesInCache failed when loading: " + rootPath + ", missing asset with name '1': " + path);
                return false;

            }

            if (!res.m_donotReleaseOrResolveDepResPathSet.Contains(path))
            {
                foreach (ECAssetBundleHeader.DepInfo depend in cache.assetDepends.deps)
                {
                    bool bRet = CheckDependBundlesInCache_inner(depend.path, rootPath);
                    if (!bRet)
                    {
                        return false;
                    }
                }
            }
            return true;
        }


        // AssetCacheSize returns alive assets in asset cache
        // may be more than objects actually in memory.
        public static int AssetCacheSize
        {
            get
            {
                int count = 0;
                foreach (var item in Instance.m_assetCacheMap)
                {
                    AssetCache cache = item.Value;
                    if (cache.Asset != null)
                    {
                        ++count;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Counts entries whose bundle is still open, whether or not their asset is alive.
        /// </summary>
        public static int AssetBundleCacheSize
        {
            get
            {
                int count = 0;
                foreach (var item in Instance.m_assetCacheMap)
                {
                    AssetCache cache = item.Value;
                    if (cache.AssetBundle != null)
                    {
                        ++count;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Number of assets pinned in m_donotReleaseAssetHolder.
        /// </summary>
        public static int DonotReleaseCacheSize
        {
            get
            {
                return Instance.m_donotReleaseAssetHolder.Count;
            }
        }

        //Can't be released
        public static void AddDonotReleaseOrResolveDepResPath(string path)
        {
            // Only lower-cases the path; backslashes are not converted as UnifyPath does, so an
            // entry matches cache keys only when given with forward slashes. Registered paths are
            // kept by the cleanup variants, and while their bundle is open their cached asset is
            // accepted at any ResolveLevel.
            Instance.m_donotReleaseOrResolveDepResPathSet.Add(path.ToLower());
        }

        /// <summary>
        /// Closes the bundle of each entry whose asset has been collected; entries with a live
        /// asset keep their bundle, and no entry is removed from the map.
        /// </summary>
        public static void UnloadUsedResources()
        {
            foreach (var item in Instance.m_assetCacheMap)
            {
                AssetCache cache = item.Value;
                cache.UnloadUnusedAssetBundle();
            }
        }

        /// <summary>
        /// While this counter is above zero, asynchronous requests wait in
        /// WaitForUnloadUnusedAssets before they start, so Inc and Dec calls must be paired or
        /// those loads stay blocked.
        /// </summary>
        private static int m_UnloadingUnusedAssetsCount;
        public static bool IsUnloadingUnusedAssets { get { return m_UnloadingUnusedAssetsCount > 0; } }
        public static void IncUnloadingUnusedAssetsCount() { m_UnloadingUnusedAssetsCount++; }
        public static void DecUnloadingUnusedAssetsCount() { m_UnloadingUnusedAssetsCount--; }

        /// <summary>
        /// Counts root requests that entered LoadOrResolveResource and have not yet reached their
        /// callback; cache hits answered by AsyncLoadOrResolveResourceInternal are not counted.
        /// </summary>
        private static int m_LoadingResourceCount;
        public static bool IsLoadingResource { get { return m_LoadingResourceCount > 0; } }
        public static int LoadingResourceCount { get { return m_LoadingResourceCount; } }
        public static void IncLoadingResourceCount() { m_LoadingResourceCount++; }
        public static void DecLoadingResourceCount() { m_LoadingResourceCount--; }

        /// <summary>
        /// Writes the keys of all entries with an open bundle as a single warning.
        /// </summary>
        public static void PrintAllResources()
        {
            StringBuilder resourceList = new StringBuilder();
            foreach (var item in Instance.m_assetCacheMap)
            {
                AssetCache cache = item.Value;
                if (cache.AssetBundle != null)
                {
                    resourceList.AppendLine(string.Format("{0}", item.Key));
                }

            }
            Debug.LogWarning("Cached Bundle: \n" + resourceList);
        }

        /// <summary>
        /// Counts entries whose asset is alive and satisfies pred; pred is not called for collected
        /// assets.
        /// </summary>
        public static int GetResourceCacheCount(System.Func<UnityEngine.Object, bool> pred)
        {
            int count = 0;
            foreach (var item in Instance.m_assetCacheMap)
            {
                AssetCache cache = item.Value;
                UnityEngine.Object asset = cache.Asset;
                if (asset != null && pred(asset))
                {
                    ++count;
                }
            }
            return count;
        }




        /// <summary>
        /// Drops the pinned assets, closes every bundle, clears every weak reference and empties
        /// the map, so later requests start from new entries.
        /// </summary>
        public static void UnloadAllResources()
        {
            Instance.m_donotReleaseAssetHolder.Clear();


            foreach (var item in Instance.m_assetCacheMap)
            {
                AssetCache cache = item.Value;
                cache.Unload();
            }
            Instance.m_assetCacheMap.Clear();


        }
        /// <summary>
        /// When enabled, Log lines go to the Unity console if m_bPrintLog is set, and otherwise
        /// into m_logs for GetLog.
        /// </summary>
        private static bool m_bEnableLog = false;
        private static bool m_bPrintLog = false;
        private static StringBuilder m_logs = new StringBuilder();
        /// <summary>
        /// bPrint is applied on every call, and the rest runs only when the enabled state changes.
        /// Enabling clears the buffer and the timing totals; disabling appends the totals to the
        /// buffer in milliseconds.
        /// </summary>
        public static void EnableLog(bool bEnable, bool bPrint)
        {
            m_bPrintLog = bPrint;
            if (bEnable == m_bEnableLog)
            {
                return;
            }
            m_bEnableLog = bEnable;
            if (bEnable)
            {
                m_logs.Remove(0, m_logs.Length);
                m_logs.AppendLine("===========Reslog==========");
                m_totalAsyncLoadTime = 0f;
                m_lastAsyncLoadBeginTime = -1f;
                m_totalLoadTime = 0f;
                m_totalCreateFromMemoryImmediateEndTime = 0f;
                UnityEngine.Debug.LogWarning("ResourceManager Enable Log!");
            }
            else
            {
                m_logs.AppendFormat("total load time: {0} ms", m_totalLoadTime * 1000f);
                m_logs.AppendLine();
                m_logs.AppendFormat("total async load time: {0} ms", m_totalAsyncLoadTime * 1000f);
                m_logs.AppendLine();
                m_logs.AppendFormat("total CreateFromMemoryImmediate time: {0} ms", m_totalCreateFromMemoryImmediateEndTime * 1000f);
                m_logs.AppendLine();
                UnityEngine.Debug.LogWarning("ResourceManager Disable Log!");
            }
        }

        /// <summary>
        /// Prefixes each line with the current frame number, e.g. F120: followed by the message.
        /// </summary>
        private static void Log(string str)
        {
            string s = string.Format("F{0}: {1}", UnityEngine.Time.frameCount, str);
            if (m_bPrintLog)
            {
                UnityEngine.Debug.LogWarning(s);
            }
            else
            {
                m_logs.AppendLine(s);
            }

        }
        public static string GetLog()
        {
            return m_logs.ToString();
        }

        /// <summary>
        /// Stores the start time that LogCreateFromMemoryImmediateEnd subtracts, so the two calls
        /// must bracket the measured work, one pair at a time.
        /// </summary>
        public static void LogCreateFromMemoryImmediateBegin()
        {
            if (m_bEnableLog)
            {
                m_lastCreateFromMemoryImmediateEndTime = UnityEngine.Time.realtimeSinceStartup;
            }
        }

        public static void LogCreateFromMemoryImmediateEnd(string path)
        {
            if (m_bEnableLog)
            {
                float t = UnityEngine.Time.realtimeSinceStartup - m_lastCreateFromMemoryImmediateEndTime;
                m_totalCreateFromMemoryImmediateEndTime += t;

                Log(string.Format("CreateFromMemoryImmediate: {0} @ {1} ms", path, t * 1000f));
            }
        }

        /// <summary>
        /// Timing state for the log: start times of the last measured operation and running totals
        /// in seconds, reported in milliseconds.
        /// </summary>
        private static float m_lastAsyncLoadBeginTime;
        private static float m_totalAsyncLoadTime;
        private static float m_lastLoadBeginTime;
        private static float m_totalLoadTime;

        private static float m_lastCreateFromMemoryImmediateEndTime;
        private static float m_totalCreateFromMemoryImmediateEndTime;


        // here cache is for the resource, not for the AssetMananger

        // all assets cache
        private Dictionary<string, AssetCache> m_assetCacheMap = new Dictionary<string, AssetCache>();


        // LRU cache
        private int m_assetLRUCacheCount;
        /// <summary>
        /// Sentinel nodes: the LRU list lies between them, with the oldest entry next to the head;
        /// they carry no path or asset.
        /// </summary>
        private AssetCache m_assetLRUCacheHead = new AssetCache();
        private AssetCache m_assetLRUCacheRear = new AssetCache();


        // donotRelease
        private HashSet<string> m_donotReleaseOrResolveDepResPathSet = new HashSet<string>();
        /// <summary>
        /// Strong references that keep do-not-release assets from being collected, since entries
        /// hold assets only weakly; cleared by UnloadAllResources.
        /// </summary>
        private List<UnityEngine.Object> m_donotReleaseAssetHolder = new List<UnityEngine.Object>();

        private static ResourceManager m_instance;



        /// <summary>
        /// Per-path state: the weakly referenced main asset, the open bundle and its header, the
        /// loading flag with its waiting callbacks, the count of loading requests that depend on
        /// the entry, and its LRU links.
        /// </summary>
        public class AssetCache
        {
            public string path;
            /// <summary>
            /// Weak, so an unpinned asset can be collected once nothing else holds it, after which
            /// Asset returns null and the next request loads it again.
            /// </summary>
            public System.WeakReference asset;
            private AssetBundle assetBundle;
            public ECAssetBundleHeader assetDepends; // bundle depends

            /// <summary>
            /// Set from the loader's result; with an asynchronous request it makes the main asset
            /// load as a coroutine.
            /// </summary>
            public bool createFromFile;

            public bool bLoading; // loading depends or its self
            /// <summary>
            /// Requests that joined during the current load; reset to zero when a load starts and
            /// when it finishes.
            /// </summary>
            public int concurrentLoadingCount;
            /// <summary>
            /// Multicast chain of waiting callbacks, detached and invoked once by
            /// CacheFinishLoading.
            /// </summary>
            public System.Action<UnityEngine.Object> onLoadFinish;


            public void IncDependedLoadingCount()
            {
                dependedLoadingCount++;
            }

            /// <summary>
            /// Clamps at zero and logs an error if the count would go negative.
            /// </summary>
            public void DecDependedLoadingCount()
            {
                dependedLoadingCount--;
                if (dependedLoadingCount < 0)
                {
                    UnityEngine.Debug.LogError("bad dependedLoadingCount, something is wrong:" + path);
                    dependedLoadingCount = 0;
                }
            }

            // loading depends protect
            public int dependedLoadingCount; // depends on this


            public UnityEngine.Object Asset
            {
                get
                 {
                     return asset.Target as UnityEngine.Object;

                 }
            }
            /// <summary>
            /// Returns null while bLoading is set, so GetResourceInCache never answers from an
            /// entry in the middle of a load.
            /// </summary>
            public UnityEngine.Object GetAssetIfReady()
            {
                if (bLoading)
                {
                    return null;
                }
                return Asset;
            }
            public AssetBundle AssetBundle
            {
                get { return assetBundle; }
            }
            /// <summary>
            /// The old bundle is closed only when it differs, so assigning the same bundle again
            /// keeps it open.
            /// </summary>
            public void SetAssetBundle(AssetBundle value)
            {
                if (assetBundle != value)
                {
                    UnloadAssetBundle();
                    assetBundle = value;
                }
            }

            /// <summary>
            /// Unload(false) releases the bundle but leaves objects already loaded from it in
            /// memory.
            /// </summary>
            public void UnloadAssetBundle()
            {
                if (assetBundle != null)
                {
                    assetBundle.Unload(false);
                    assetBundle = null;
                }
            }

            /// <summary>
            /// Keeps the bundle while the asset is alive.
            /// </summary>
            public void UnloadUnusedAssetBundle()
            {
                if (Asset == null)
                {
                    UnloadAssetBundle();
                }
            }

            /// <summary>
            /// Closes the bundle and clears the weak target; the entry itself stays in the map and
            /// can be loaded again.
            /// </summary>
            public void Unload()
            {
                UnloadAssetBundle();
                if (asset != null)
                {
                    asset.Target = null;
                }
            }

            // LRU cache
            public AssetCache prevLRUCache;
            /// <summary>
            /// Both links are null while the entry is outside the list; LRUAccessTime holds the
            /// frame of the last refresh.
            /// </summary>
            public AssetCache nextLRUCache;
            public int LRUAccessTime;
        }
    }






}
