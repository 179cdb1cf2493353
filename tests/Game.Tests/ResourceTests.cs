/*
 * Drives resource loading, the resource cache, the effect and sound pools and the task queues,
 * mostly through Lua calls into GameUtil and partly through the static managers directly. Each
 * test writes bundle files with WriteBundle, starts loads, then pumps frames with Settle until
 * ResourceManager's loading count falls back to the baseline taken in the constructor. The
 * managers keep static state across tests, so cache sizes are compared against counts taken at the
 * start, and flags such as EnablePauseFlag, the resource delay and the effect LOD limits are
 * restored in finally blocks.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using AssetUtility;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Resource loading, caches and pools, reached from Lua through GameUtil the way the game's
    // scripts reach them. Bundle files are written by the tests into the game's AssetsPath: the
    // client's header (ECAssetBundleHeader) followed by the engine stand-in's bundle content.
    [Collection("Game")]
    public class ResourceTests
    {
        /// <summary>
        /// Supplies AssetsPath, the root that WriteBundle writes under.
        /// </summary>
        readonly EntryPoint mEntry;
        /// <summary>
        /// Baseline loading count. Assertions and Settle compare against it rather than against
        /// zero, because loads counted elsewhere may still be pending.
        /// </summary>
        readonly int mLoadingBefore;

        public ResourceTests()
        {
            mEntry = GameHost.Start();
            mLoadingBefore = ResourceManager.LoadingResourceCount;
        }

        /// <summary>
        /// Writes three int fields (option, special type None, dependency count), then two strings
        /// for each dependency, then the content bytes. Callers pass 0 as the option when no flag
        /// is wanted.
        /// </summary>
        void WriteBundle(string path, ECAssetBundleHeader.BundleOption option, string content, params string[] deps)
        {
            string file = Path.Combine(mEntry.AssetsPath, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var w = new BinaryWriter(File.Create(file)))
            {
                w.Write((int)option);
                w.Write((int)ECAssetBundleHeader.BundleSpecialType.None);
                w.Write(deps.Length);
                foreach (string dep in deps)
                {
                    w.Write(dep);
                    // Each dependency record has a second string, which is always written empty
                    // here.
                    w.Write("");
                }
                // Written as raw bytes, not through Write(string), so there is no length prefix
                // and the content runs to the end of the file.
                w.Write(Encoding.UTF8.GetBytes(content));
            }
        }

        // Runs frames until the loads started have finished (files are read on FileLoader's thread).
        void Settle()
        {
            // Gives up after 500 rounds without failing, so a load that hangs shows up in the
            // assertions that follow. At 2 ms of sleep per round, that is at least about 1 s of
            // waiting.
            for (int i = 0; i < 500 && ResourceManager.LoadingResourceCount > mLoadingBefore; i++)
            {
                GameHost.Frames(1);
                Thread.Sleep(2);
            }
            // Runs one more frame, even when nothing was loading, so the work that follows the
            // final load gets a frame to run.
            GameHost.Frames(1);
        }

        [Fact]
        public void AsyncLoadLoadsTheDependencyFirstAndCachesTheAsset()
        {
            // main.txt lists dep.txt as a dependency, which lets the log check below see the order
            // in which they finish.
            WriteBundle("res/dep.txt", 0, "#standin-asset TextAsset\ndep text");
            WriteBundle("res/main.txt", 0, "#standin-asset TextAsset\nmain text", "res/dep.txt");
            // The path is requested with different letter case from the file written, and the text
            // check further down shows it still resolves.
            object counting = GameHost.Lua(@"
                GameUtil.EnableResLog(true, false)
                GameUtil.AsyncLoad('Res/Main.txt', function(a) resMain = a end)
                return GameUtil.GetLoadingResourceCount()");
            // The Lua number arrives as a double. There is exactly one more load in flight right
            // after AsyncLoad returns, even though main has a dependency.
            Assert.Equal(mLoadingBefore + 1.0, counting);
            Settle();

            Assert.Equal("main text", GameHost.Lua("return resMain.text"));
            // The log is read and logging is switched off in the same chunk, so later tests do not
            // keep logging.
            string log = (string)GameHost.Lua("local l = GameUtil.GetResLog(); GameUtil.EnableResLog(false, false); return l");
            int dep = log.IndexOf("LoadAsset finish: res/dep.txt");
            // The dep >= 0 check rules out a missing entry, which would give -1 and pass the
            // comparison. The log is passed as the failure message.
            Assert.True(dep >= 0 && dep < log.IndexOf("LoadAsset finish: res/main.txt"), log);

            // From the cache, with the files gone; ClearResourceCache empties it.
            File.Delete(Path.Combine(mEntry.AssetsPath, "res/main.txt"));
            // main.txt was deleted just above, so getting the same instance ID back proves the
            // asset came from the cache.
            Assert.Equal(true, GameHost.Lua("return GameUtil.SyncLoad('res/main.txt'):GetInstanceID() == resMain:GetInstanceID()"));
            // Once the cache is cleared and the file is gone, a sync load has nothing to return.
            Assert.Equal(true, GameHost.Lua("GameUtil.ClearResourceCache() return GameUtil.SyncLoad('res/main.txt') == nil"));
        }

        [Fact]
        public void SyncLoadAndMissingPaths()
        {
            WriteBundle("res/sync.txt", 0, "#standin-asset TextAsset\nsync text");
            Assert.Equal("sync text", GameHost.Lua("return GameUtil.SyncLoad('res/sync.txt').text"));

            // With the debug pause of async loads on, a sync load still returns its asset at once.
            WriteBundle("res/sync2.txt", 0, "#standin-asset TextAsset\nsync again");
            // EnablePauseFlag is static, so the finally block below turns it off again even when
            // the assertion fails.
            ResourceManager.EnablePauseFlag = true;
            try
            {
                Assert.Equal("sync again", GameHost.Lua("return GameUtil.SyncLoad('res/sync2.txt').text"));
            }
            finally
            {
                ResourceManager.EnablePauseFlag = false;
            }

            // Setting resMissing to 'pending' first means the nil seen after Settle shows that the
            // callback ran with nil, not that it never ran.
            GameHost.Lua("resMissing = 'pending' GameUtil.AsyncLoad('res/none.txt', function(a) resMissing = a end)");
            Settle();
            Assert.Equal(true, GameHost.Lua("return resMissing == nil"));

            // A missing Lua buffer answers -1, leaves the Lua stack as it was, and the loads after
            // it still call back.
            WriteBundle("res/after.txt", 0, "#standin-asset TextAsset\nafter");
            // The Lua stack height is taken from C#, so the load of a missing buffer can be
            // checked for leaving it unchanged.
            int top = LuaInterface.LuaDLL.lua_gettop(GameHost.L);
            GameHost.Lua("GameUtil.AsyncLoadLuaBuffer('lua/none.lua', function(code) luaMissing = code end)");
            // Polls for up to 200 frames until the callback assigns luaMissing. A Lua nil comes
            // back as a C# null.
            for (int i = 0; i < 200 && GameHost.Lua("return luaMissing") == null; i++)
            {
                GameHost.Frames(1);
                Thread.Sleep(2);
            }
            Assert.Equal(-1.0, GameHost.Lua("return luaMissing"));
            Assert.Equal(top, LuaInterface.LuaDLL.lua_gettop(GameHost.L));
            GameHost.Lua("GameUtil.AsyncLoad('res/after.txt', function(a) resAfter = a end)");
            Settle();
            Assert.Equal("after", GameHost.Lua("return resAfter.text"));
        }

        [Fact]
        public void SetResDelayHoldsBackTheCallback()
        {
            WriteBundle("res/late.txt", 0, "#standin-asset TextAsset\nlate");
            try
            {
                // Sets a 2 s delay, with false as the second argument. The comment at the
                // cached-load check below ties this to whether cached assets are delayed as well.
                GameHost.Lua("GameUtil.SetResDelay(2, false) GameUtil.AsyncLoad('res/late.txt', function(a) resLate = a end)");
                Settle();   // loaded; the callback waits 1 to 2 s
                Assert.Null(GameHost.Lua("return resLate"));
                // These 62 frames must get past the delayed callback, which comes 1 to 2 s after
                // loading.
                GameHost.Frames(62);
                Assert.Equal("late", GameHost.Lua("return resLate.text"));

                // A cached asset comes back at once unless the delay is asked for cached ones too.
                Assert.Equal(true, GameHost.Lua("local r GameUtil.AsyncLoad('res/late.txt', function(a) r = a end) return r ~= nil"));
                // With true, even the cached asset is held back, so r is still nil when the chunk
                // returns.
                Assert.Equal(true, GameHost.Lua("GameUtil.SetResDelay(2, true) local r GameUtil.AsyncLoad('res/late.txt', function(a) r = a end) return r == nil"));
            }
            finally
            {
                // Resets the delay so that later loads call back at once.
                GameHost.Lua("GameUtil.SetResDelay(0, false)");
            }
        }

        [Fact]
        public void DonotReleasePathsKeepTheirBundleOpen()
        {
            WriteBundle("res/keep.txt", 0, "#standin-asset TextAsset\nkeep");
            // The DonotRelease flag in the header should keep this bundle open without registering
            // its path.
            WriteBundle("res/flagged.txt", ECAssetBundleHeader.BundleOption.DonotRelease, "#standin-asset TextAsset\nflagged");
            WriteBundle("res/free.txt", 0, "#standin-asset TextAsset\nfree");
            // The path is registered with mixed case, while the load below uses lower case.
            ResourceManager.AddDonotReleaseOrResolveDepResPath("Res/Keep.txt");
            // These caches persist across tests, so the sizes are taken as a baseline first.
            int bundles = ResourceManager.AssetBundleCacheSize;
            int held = ResourceManager.DonotReleaseCacheSize;

            GameHost.Lua(@"for _, p in ipairs({'res/keep.txt', 'res/flagged.txt', 'res/free.txt'}) do
                GameUtil.AsyncLoad(p, function(a) end) end");
            Settle();
            // AsyncLoad cleans up after loading: only the two kept bundles stay open, their assets held.
            Assert.Equal(bundles + 2, ResourceManager.AssetBundleCacheSize);
            // keep.txt (by registered path) and flagged.txt (by header flag) are counted, and
            // free.txt is not.
            Assert.Equal(held + 2, ResourceManager.DonotReleaseCacheSize);
        }

        [Fact]
        public void SepFileBundleIsSplitIntoTheCache()
        {
            // The split-out copy lives at this cache path. Files left by earlier runs are deleted,
            // so the checks reflect this load only.
            string sep = ResourceLoader.GetCacheFileAbsPath("res/sep.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(sep));
            File.Delete(sep);
            File.Delete(sep + ".dep");
            // A longer .tmp left by an interrupted run must not leave its tail in the cache file.
            File.WriteAllText(sep + ".tmp", new string('x', 500));
            // The SepFile option makes the loader write the content out to the cache path.
            WriteBundle("res/sep.txt", ECAssetBundleHeader.BundleOption.SepFile, "#standin-asset TextAsset\nsep text");

            GameHost.Lua("GameUtil.AsyncLoad('res/sep.txt', function(a) resSep = a end)");
            Settle();
            Assert.Equal("sep text", GameHost.Lua("return resSep.text"));
            // The cache file holds exactly the content, without the header, and none of the
            // 500-character .tmp remains past its end.
            Assert.Equal("#standin-asset TextAsset\nsep text", File.ReadAllText(sep));
            Assert.True(File.Exists(sep + ".dep"));
        }

        [Fact]
        public void ResourceCacheHandsOutTheOldestAndExpires()
        {
            // Created from C# so the Lua chunk can find them by name.
            new GameObject("resCacheA");
            new GameObject("resCacheB");
            object r = GameHost.Lua(@"
                GameUtil.RemoveAllResCache()
                GameUtil.AddResCache('p', GameObject.Find('resCacheA'), nil)
                GameUtil.AddResCache('p', GameObject.Find('resCacheB'), nil)
                local n = GameUtil.GetResCacheCount()
                local res, asset = GameUtil.FindResCache('p')
                return table.concat({n, res.name, tostring(asset), tostring(GameUtil.IsContainRes('p')),
                    GameUtil.GetResCacheCount(), GameUtil.UpdateResCache(0)}, '|')");
            // Trace: two entries, so n is 2. FindResCache hands out A, the first added, with a nil
            // asset. B is still cached, so IsContainRes is true and the count is 1.
            // UpdateResCache(0) expires nothing and returns 0.
            Assert.Equal("2|resCacheA|nil|true|1|0", r);
            // The cached B is hidden, so Find does not see it.
            Assert.Null(GameObject.Find("resCacheB"));   // kept hidden while cached

            // After expiry, UpdateResCache reports 1 entry removed, and the path is no longer
            // contained.
            GameHost.Frames(320);   // past max_cache_time (10 s)
            Assert.Equal("1|false|0", GameHost.Lua(@"return table.concat({GameUtil.UpdateResCache(0),
                tostring(GameUtil.IsContainRes('p')), GameUtil.GetResCacheCount()}, '|')"));
        }

        [Fact]
        public void RequestFxPlaysStopsAndPoolsWithLodLimits()
        {
            WriteBundle("fx/lod.prefab", 0, "#standin-asset FxDuration\n");
            // The loaded prefab is changed in place. FxLOD with cost level 1, and a child named
            // detail, give the LOD limit something to switch off.
            GameObject prefab = (GameObject)ResourceManager.LoadResource("fx/lod.prefab");
            prefab.AddComponent<FxLOD>().costLevel = 1;
            GameObject detail = new GameObject("detail");
            detail.transform.parent = prefab.transform;
            try
            {
                // Allows at most one full-detail effect of cost level 1 and resets the current
                // count to 0, so both requests below compete for one slot.
                object r = GameHost.Lua(@"
                    FxCacheMan.SetMaxLodCostLevelCount(1, 0, 1)
                    FxCacheMan.SetCurLodCostLevelCount(1, 0, 0)
                    fxA = GameUtil.RequestFx('fx/lod.prefab', 1):GetComponent('FxOne')
                    fxB = GameUtil.RequestFx('fx/lod.prefab', 1):GetComponent('FxOne')
                    fxA:Play(-1)
                    fxB:Play(-1)
                    return tostring(fxA:IsPlaying())");
                Assert.Equal("true", r);
                GameHost.Frames(5);
                // One full-detail effect of cost level 1 is allowed: the second plays without its detail.
                Assert.Equal(1.0, GameHost.Lua("return FxCacheMan.GetCurLodCostLevelCount(1, 0)"));
                FxOne[] fx = FxCacheMan.Instance.GetComponentsInChildren<FxOne>();
                Assert.Equal(2, fx.Length);
                // Only the first effect's detail child is active. The second was denied the slot.
                Assert.True(fx[0].mFx.transform.GetChild(0).gameObject.activeSelf);
                Assert.False(fx[1].mFx.transform.GetChild(0).gameObject.activeSelf);

                // Both effects stop after their duration, the slot count returns to 0, and both
                // objects move under "unused FxOne".
                GameHost.Frames(35);   // FxDuration 1 s
                Assert.Equal("false|false|0", GameHost.Lua(@"return table.concat({tostring(fxA:IsPlaying()),
                    tostring(fxB:IsPlaying()), FxCacheMan.GetCurLodCostLevelCount(1, 0)}, '|')"));
                Assert.Equal(2, FxCacheMan.Instance.transform.Find("unused FxOne").childCount);
                // The next request is served from that pool, so its object is one of the two used
                // before.
                Assert.Equal(true, GameHost.Lua(@"local go = GameUtil.RequestFx('fx/lod.prefab', 1)
                    local id = go:GetInstanceID()
                    return id == fxA.gameObject:GetInstanceID() or id == fxB.gameObject:GetInstanceID()"));
            }
            finally
            {
                // Raises the cost-level limit again so later effect tests are not limited to one.
                FxCacheMan.SetMaxLodCostLevelCount(1, 0, 5);
            }
        }

        [Fact]
        public void RequestSoundPlaysAndAFullTypeRefusesALowerPriority()
        {
            WriteBundle("sound/a.mp3", 0, "#standin-asset AudioClip\n");
            WriteBundle("sound/b.mp3", 0, "#standin-asset AudioClip\n");
            WriteBundle("sound/c.mp3", 0, "#standin-asset AudioClip\n");
            // sndA plays looped with priority 5. Settle lets its load finish and its callback
            // fire.
            GameHost.Lua(@"
                sndRes = {}
                sndA = GameUtil.RequestSound('sound/a.mp3', 'res1', 5, function(ok) sndRes.a = ok end)
                sndA:Play(0, true)");
            Settle();
            // b asks for priority 9, higher than every playing sound, so it gets nil and a false
            // callback. c asks for 1, which stops a (the highest, at 5), so sndA is no longer
            // playing.
            object r = GameHost.Lua(@"
                local b = GameUtil.RequestSound('sound/b.mp3', 'res1', 9, function(ok) sndRes.b = ok end)
                local c = GameUtil.RequestSound('sound/c.mp3', 'res1', 1, function(ok) sndRes.c = ok end)
                c:Play(0, true)
                return table.concat({tostring(sndRes.a), tostring(b), tostring(sndRes.b), tostring(sndA.IsPlaying)}, '|')");
            // A higher priority value than every playing sound is refused; a lower one stops the highest.
            Assert.Equal("true|nil|false|false", r);
            Settle();
            // c's callback reports true only after its clip has loaded.
            Assert.Equal(true, GameHost.Lua("return sndRes.c"));
        }

        [Fact]
        public void SoundMuteMaxCountAndPooling()
        {
            WriteBundle("sound/d.mp3", 0, "#standin-asset AudioClip\n");
            WriteBundle("sound/e.mp3", 0, "#standin-asset AudioClip\n");
            // The type is muted before the requests, and the sounds requested afterwards come back
            // muted.
            object r = GameHost.Lua(@"
                GameUtil.SetSoundMute('res2', true)
                GameUtil.SetSoundMaxCount('res2', 2)
                sndD = GameUtil.RequestSound('sound/d.mp3', 'res2', 5)
                sndD:Play(0, true)
                local e = GameUtil.RequestSound('sound/e.mp3', 'res2', 5)
                e:Play(0, false)
                return table.concat({tostring(GameUtil.GetSoundMute('res2')), tostring(sndD.mute), tostring(e ~= nil)}, '|')");
            Assert.Equal("true|true|true", r);
            Settle();
            GameHost.Frames(2);
            // e (a clip of no length) has ended and its player waits in the pool.
            Transform man = SoundCacheMan.Instance.transform;
            // e's clip has no length, so it ended at once. Its player sits in the pool while the
            // clip stays under "clips".
            Assert.Equal(1, man.Find("unused SoundOne").childCount);
            Assert.True(HasChild(man.Find("clips"), "sound/e.mp3"));

            // These 360 frames must pass the 10 s idle time of e's clip. d keeps playing, so its
            // clip stays.
            GameHost.Frames(360);   // the idle clip is unloaded 10 s after its last use; d still plays
            Assert.False(HasChild(man.Find("clips"), "sound/e.mp3"));
            Assert.True(HasChild(man.Find("clips"), "sound/d.mp3"));
            // Unmuting the type also unmutes the sound that is already playing.
            GameHost.Lua("GameUtil.SetSoundMute('res2', false, true)");
            Assert.Equal(false, GameHost.Lua("return sndD.mute"));
        }

        [Fact]
        public void TaskQueuesKeepTheirFrameBudgets()
        {
            var order = new List<string>();
            var queue = new PriorityTaskQueue("ResTestQueue");
            queue.ActionCountLimit = 2;
            // These limits cap each frame at two actions and one coroutine step.
            queue.CoroutineCountLimit = 1;   // set before the queue's first use
            queue.CheckInit();
            GameHost.Frames(2);
            for (int i = 0; i < 3; i++)
            {
                int n = i;
                queue.AddActionInSubThread(() => order.Add("low" + n), 2);
            }
            queue.AddActionInSubThread(() => order.Add("high"), 0);
            queue.AddCoroutineInSubThread(Steps("c1", order), 1);
            queue.AddCoroutineInSubThread(Steps("c2", order), 1);
            GameHost.Frames(1);
            // Frame 1: high (priority 0) comes before the priority-2 actions, the action limit
            // stops after low0, and c1 runs its first step.
            Assert.Equal("high,low0,c1:0", string.Join(",", order));
            GameHost.Frames(1);
            // Frame 2: the remaining two actions run, and c1 uses the single coroutine step, so c2
            // has not started.
            Assert.Equal("high,low0,c1:0,low1,low2,c1:1", string.Join(",", order));

            order = new List<string>();
            var timed = new TaskQueue("ResTestTimedQueue");
            // Each action sleeps 10 ms, more than the 5 ms budget, so only one action runs per
            // frame.
            timed.ActionTimeLimit = 0.005f;
            timed.CheckInit();
            GameHost.Frames(2);
            for (int i = 0; i < 3; i++)
            {
                int n = i;
                timed.AddActionInSubThread(() => { order.Add("t" + n); Thread.Sleep(10); });
            }
            GameHost.Frames(1);
            Assert.Equal("t0", string.Join(",", order));
            GameHost.Frames(2);
            Assert.Equal("t0,t1,t2", string.Join(",", order));

            // An action or a coroutine that throws is logged and dropped; the work after it runs.
            order = new List<string>();
            // The throwing action and the Fails coroutine have priority 0, so they run first. The
            // work queued after them still runs.
            queue.AddActionInSubThread(() => { throw new System.InvalidOperationException("action fails"); }, 0);
            queue.AddActionInSubThread(() => order.Add("after"), 0);
            queue.AddCoroutineInSubThread(Fails(), 0);
            queue.AddCoroutineInSubThread(Steps("c3", order), 2);
            GameHost.Frames(2);
            Assert.Equal("after,c3:0,c3:1", string.Join(",", order));

            order = new List<string>();
            timed.AddActionInSubThread(() => { throw new System.InvalidOperationException("action fails"); });
            timed.AddActionInSubThread(() => order.Add("after"));
            timed.AddCoroutineInSubThread(Fails());
            timed.AddCoroutineInSubThread(Steps("c4", order));
            GameHost.Frames(2);
            Assert.Equal("after,c4:0,c4:1", string.Join(",", order));
        }

        /// <summary>
        /// Checks direct children only, by enumerating the Transform.
        /// </summary>
        static bool HasChild(Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                if (child.name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Yields once, so its two entries land in separate steps.
        /// </summary>
        static IEnumerator Steps(string name, List<string> order)
        {
            order.Add(name + ":0");
            yield return null;
            order.Add(name + ":1");
        }

        /// <summary>
        /// Yields before throwing, so the exception happens when the coroutine resumes, not on its
        /// first step.
        /// </summary>
        static IEnumerator Fails()
        {
            yield return null;
            throw new System.InvalidOperationException("coroutine fails");
        }
    }
}
