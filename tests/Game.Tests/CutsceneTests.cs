/*
 * Builds drama hierarchies in code and plays them with GameHost.Frames: a CGLuaDrama root, step
 * components on child objects, and WPath paths of WPathPoint children. ProbeStep is a C# step that
 * writes start, finish and release into a static Log, with frame numbers. The constructor restarts
 * the game and clears that log. Lua-backed steps report through the global hooks DramaEvent_Start,
 * DramaEvent_Update and DramaEvent_Release, which each test defines. The tests check start and
 * release order, the lifetime of the Lua tables steps push, step methods called from Lua, Stop,
 * the rejection of malformed dramas, and CGCameraMove.
 */
using System.Collections.Generic;
using UnityEngine;
using WDE;
using Xunit;

namespace Game.Tests
{
    // Dramas: a CGLuaDrama root, WEvent steps below it and WPath paths, built here as a prefab
    // would be, played by the engine's frame loop; the CGLuaEvent steps talk to the test's Lua.
    [Collection("Game")]
    public class CutsceneTests
    {
        // A plain step for the tests: finishes `duration` seconds after it starts and notes its
        // start, finish and release.
        public class ProbeStep : WEvent
        {
            /// <summary>
            /// Static, so it is shared by every ProbeStep in every test; the constructor and the
            /// release check clear it.
            /// </summary>
            public static readonly List<string> Log = new List<string>();
            /// <summary>
            /// In seconds. With the default 0, the first update already finishes the step, because
            /// mLeft is checked only after the decrement.
            /// </summary>
            public float duration;
            float mLeft;

            protected override void OnStart()
            {
                base.OnStart();
                mLeft = duration;
                // The frame number is the third space-separated field; the first test parses it to
                // compare when Child started.
                Log.Add("start " + name + " " + Time.frameCount);
            }

            protected override void OnUpdate()
            {
                mLeft -= Time.deltaTime;
                // The IsFinish check keeps OnFinish and the finish entry to one each, even if
                // OnUpdate is called again.
                if (mLeft <= 0 && !IsFinish())
                {
                    OnFinish();
                    Log.Add("finish " + name + " " + Time.frameCount);
                }
            }

            public override void ReleaseResource()
            {
                // Logged before base.ReleaseResource, so the entry is written even if the base
                // call fails.
                Log.Add("release " + name);
                base.ReleaseResource();
            }

            public override string GetEventType()
            {
                return "Probe";
            }
        }

        public CutsceneTests()
        {
            GameHost.Start();
            ProbeStep.Log.Clear();
        }

        /// <summary>
        /// Parenting comes first, so the position given is a world position whatever the parent's
        /// transform.
        /// </summary>
        static GameObject Node(string name, GameObject parent, Vector3 position = default(Vector3))
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.parent = parent.transform;
            }
            go.transform.position = position;
            return go;
        }

        static GameObject Path(string name, GameObject parent, float segmentTime, params Vector3[] points)
        {
            GameObject path = Node(name, parent);
            for (int i = 0; i < points.Length; ++i)
            {
                // Each point is a child named P0, P1… with the same mTime. WPath is added only
                // after all of them exist.
                Node("P" + i, path, points[i]).AddComponent<WPathPoint>().mTime = segmentTime;
            }
            path.AddComponent<WPath>();
            return path;
        }

        static WEventMove Move(GameObject node, GameObject path, Transform driver)
        {
            WEventMove move = node.AddComponent<WEventMove>();
            move.mPath = path.transform;
            move.mDriverType = WEventMove.DRIVERTYPE.GAMEOBJECT;
            move.mDriver = driver;
            move.mDirType = WEventMove.DIRTIONTYPE.CURVE;
            return move;
        }

        static T Step<T>(GameObject drama, string name) where T : Component
        {
            return Node(name, drama).AddComponent<T>();
        }

        // Drama<n>: its step Move drives Driver<n> along Path<n> (segmentTime a point), and a 0.1 s
        // step Child under the move runs once the move is done.
        static CGLuaDrama MoveDrama(int n, float segmentTime, Vector3[] points, out Transform driver, out WEventMove move)
        {
            GameObject root = Node("Drama" + n, null);
            CGLuaDrama drama = root.AddComponent<CGLuaDrama>();
            GameObject path = Path("Path" + n, root, segmentTime, points);
            // The driver sits at scene root, outside the drama, so releasing the drama does not
            // touch it.
            driver = Node("Driver" + n, null).transform;
            move = Move(Node("Move", root), path, driver);
            // Child hangs under the Move node, not the root; this is what makes it wait for the
            // move.
            Node("Child", move.gameObject).AddComponent<ProbeStep>().duration = 0.1f;
            return drama;
        }

        [Fact]
        public void MoveFollowsThePathThenTheChildRunsAndReleaseIsReversed()
        {
            Transform driver;
            WEventMove move;
            // Three points, one second each: from the origin through (10,0,0) to (10,0,10).
            CGLuaDrama drama = MoveDrama(1, 1f, new[] { Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 0, 10) }, out driver, out move);
            // Sibling hangs directly under the root, so it starts at once and runs next to the
            // move.
            Step<ProbeStep>(drama.gameObject, "Sibling").duration = 0.5f;

            GameHost.Frames(1);
            int first = Time.frameCount;
            // After one frame only Sibling has logged a start: Move is not a ProbeStep, and Child
            // waits for it.
            Assert.Equal(new[] { "start Sibling " + first }, ProbeStep.Log.ToArray());
            Assert.True(Vector3.Distance(driver.position, Vector3.zero) < 0.01f);

            float nearMiddle = float.MaxValue;
            int moveDone = 0;
            // The loop stops once the drama is done or after 300 frames. It records the closest
            // approach to the middle point and the first frame the move reports done.
            for (int i = 0; i < 300 && !drama.IsFinish(); ++i)
            {
                GameHost.Frames(1);
                nearMiddle = Mathf.Min(nearMiddle, Vector3.Distance(driver.position, new Vector3(10, 0, 0)));
                if (moveDone == 0 && move.IsFinish())
                {
                    moveDone = Time.frameCount;
                }
            }
            Assert.True(drama.IsFinish());
            Assert.True(moveDone > first + 30, "the move took " + (moveDone - first) + " frames");
            Assert.True(nearMiddle < 0.5f);
            Assert.True(Vector3.Distance(driver.position, new Vector3(10, 0, 10)) < 0.01f);
            string childStart = ProbeStep.Log.Find(s => s.StartsWith("start Child"));
            // Child's start frame must not come before the frame the move finished.
            Assert.True(int.Parse(childStart.Split(' ')[2]) >= moveDone, childStart + " before " + moveDone);
            GameHost.Frames(1);
            // The loop stopped on IsFinish(); the isFinished field is checked only after one more
            // frame.
            Assert.True(drama.isFinished);

            ProbeStep.Log.Clear();
            drama.ReleaseResource();
            // Only ProbeSteps log, so Move and the root write nothing. Child, nested under Move,
            // is released before the later sibling.
            Assert.Equal(new[] { "release Child", "release Sibling" }, ProbeStep.Log.ToArray());
        }

        /// <summary>
        /// DramaTables has weak values and is keyed by step type, so it keeps one table per type
        /// for only as long as something else holds it. CountTables runs a full collection and
        /// counts what is left. The start hook gives PlayAni an end time of 0.05 s. The update hook
        /// counts every update and finishes the step on the third.
        /// </summary>
        const string RecordingHooks = @"
            DramaLog = {}
            DramaTables = setmetatable({}, { __mode = 'v' })
            TrapUpdates = 0
            function DramaEvent_Start(t, typ, ident, obj)
                DramaTables[typ] = t
                DramaLog[#DramaLog + 1] = 'start ' .. typ .. ' ' .. ident .. ' ' .. tostring(t.id or t.title or t.resourceID)
                if typ == 'CGLuaEventPlayAni' then obj:SetEndTime(0.05) end
            end
            function DramaEvent_Update(t, typ, ident, obj)
                TrapUpdates = TrapUpdates + 1
                if TrapUpdates == 3 then
                    DramaLog[#DramaLog + 1] = 'update ' .. typ .. ' ' .. ident .. ' ' .. t.id .. ' ' .. t.radius
                    obj:Finish()
                end
            end
            function DramaEvent_Release(t, typ, ident, obj)
                DramaLog[#DramaLog + 1] = 'release ' .. typ .. ' ' .. tostring(t.animation or t.title or t.resourceID)
            end
            function CountTables()
                collectgarbage()
                local n = 0
                for _ in pairs(DramaTables) do n = n + 1 end
                return n
            end";

        [Fact]
        public void LuaStepsPushTheirTablesGetUpdatedAndReleased()
        {
            GameHost.Lua(RecordingHooks);
            GameObject root = Node("Drama2", null);
            root.AddComponent<CGLuaDrama>();
            CGLuaEventTrapTrigger trap = Step<CGLuaEventTrapTrigger>(root, "trap");
            trap.id = "gate";
            trap.radius = 3;
            CGLuaEventPlayAni ani = Step<CGLuaEventPlayAni>(root, "ani");
            ani.id = "hero";
            ani.animationName = "wave";
            Step<CGLuaEventShowText>(root, "text").resourceID = 77;
            root.transform.Find("text").GetComponent<CGLuaEventShowText>().time = 0.25f;
            CGLuaEventPopText pop = Step<CGLuaEventPopText>(root, "pop");
            pop.title = "Hello";
            pop.timeout = 0.25f;

            // Thirty frames cover every step here: 0.05 s for PlayAni, three updates for the trap,
            // and 0.25 s for the text steps.
            GameHost.Frames(30);

            // All four steps start in child order before any release. PlayAni ends first and its
            // table reports the animation name as animation. Next the trap logs its third update,
            // then the two 0.25 s steps are released.
            Assert.Equal("start CGLuaEventTrapTrigger Drama2 gate|start CGLuaEventPlayAni Drama2 hero|"
                + "start CGLuaEventShowText Drama2 77|start CGLuaEventPopText Drama2 Hello|"
                + "release CGLuaEventPlayAni wave|update CGLuaEventTrapTrigger Drama2 gate 3|"
                + "release CGLuaEventShowText 77|release CGLuaEventPopText Hello",
                GameHost.Lua("return table.concat(DramaLog, '|')"));
            // Exactly three shows that the trap got no more updates once Finish was called.
            Assert.Equal(3.0, GameHost.Lua("return TrapUpdates"));
            Assert.True(trap.IsFinish());
            // Four tables survive a collection while the drama is alive, so something still holds
            // each step's table.
            Assert.Equal(4.0, GameHost.Lua("return CountTables()"));

            GameHost.Lua("GameObject.Find('Drama2'):GetComponent('CGLuaDrama'):ReleaseResource()");
            // After ReleaseResource, called from Lua, none survive.
            Assert.Equal(0.0, GameHost.Lua("return CountTables()"));
        }

        [Fact]
        public void LuaReachesTheStepsBoundMethods()
        {
            // Each type-specific branch hands the step the scene object it acts on, by calling
            // that step's bound method from Lua.
            GameHost.Lua(@"
                function DramaEvent_Start(t, typ, ident, obj)
                    if typ == 'CGLuaEventShake' then obj:Shake(GameObject.Find('ShakeMe'), t.amount, 0.5)
                    elseif typ == 'CGLuaEventScale' then obj:Scale(GameObject.Find(t.id), t.scale, 0)
                    elseif typ == 'CGLuaEventScreenTint' then obj:SetUISprite(GameObject.Find('TintSprite'):GetComponent('UISprite'))
                    elseif typ == 'CGLuaEventUITween' then obj:SetTweenTransform(GameObject.Find('TweenMe').transform)
                    elseif typ == 'CGLuaEventPostGaussianBlur' then obj:SetPostProcess(GameObject.Find('BlurCam'):GetComponent('PostProcessGaussianBlur'))
                    elseif typ == 'CGLuaEventPlayOther' then obj:SetEvent(GameObject.Find('OtherGroup'))
                    end
                end
                function DramaEvent_Update() end
                function DramaEvent_Release() end");
            GameObject shakeMe = Node("ShakeMe", null);
            GameObject scaleMe = Node("ScaleMe", null);
            UISprite sprite = Node("TintSprite", null).AddComponent<UISprite>();
            GameObject tweenMe = Node("TweenMe", null);
            GameObject blurCam = Node("BlurCam", null);
            blurCam.AddComponent<Camera>();
            PostProcessGaussianBlur blur = blurCam.AddComponent<PostProcessGaussianBlur>();
            // OtherGroup holds a 0.2 s ProbeStep, which CGLuaEventPlayOther plays once SetEvent is
            // called.
            Node("Inner", Node("OtherGroup", null)).AddComponent<ProbeStep>().duration = 0.2f;

            GameObject root = Node("Drama3", null);
            root.AddComponent<CGLuaDrama>();
            CGLuaEventShake shake = Step<CGLuaEventShake>(root, "shake");
            shake.amount = new Vector3(1, 1, 1);
            shake.time = 0.5f;
            CGLuaEventScale scale = Step<CGLuaEventScale>(root, "scale");
            scale.id = "ScaleMe";
            scale.scale = 2;
            // The tint alpha curve rises from 0 to 1 over 0.5 s.
            Step<CGLuaEventScreenTint>(root, "tint").mAlphaCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1));
            GameObject tweenNode = Node("tween", root);
            TweenPosition tween = tweenNode.AddComponent<TweenPosition>();
            // The tween and the step share one node; SetTweenTransform is expected to retarget
            // this tween's cachedTransform.
            tweenNode.AddComponent<CGLuaEventUITween>();
            // The blur curve rises from 0 to 2 over 0.5 s, yet the check after three frames
            // expects blurLev at most 1.
            Step<CGLuaEventPostGaussianBlur>(root, "blur").mAlphaCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 2));
            CGLuaEventPlayOther other = Step<CGLuaEventPlayOther>(root, "other");

            // After three frames the curves are part-way and the played group is still running.
            GameHost.Frames(3);
            Assert.NotEqual(Vector3.zero, shakeMe.transform.position);
            Assert.Equal(new Vector3(2, 2, 2), scaleMe.transform.localScale);
            Assert.InRange(sprite.alpha, 0.001f, 0.5f);
            Assert.Same(tweenMe.transform, tween.cachedTransform);
            Assert.InRange(blur.blurLev, 0.001f, 1f);
            Assert.False(other.IsFinish());

            // After 27 more frames the tint sits at its curve end of 1, the blur is turned off,
            // and the 0.2 s inner step has finished.
            GameHost.Frames(27);
            Assert.Equal(1f, sprite.alpha, 3);
            Assert.False(blur.enabled);
            Assert.True(other.IsFinish());
        }

        [Fact]
        public void StopEndsAPlayingDrama()
        {
            Transform driver;
            // Ten seconds per point keeps the move running well past five frames; the move itself
            // is discarded with out _.
            CGLuaDrama drama = MoveDrama(4, 10f, new[] { Vector3.zero, new Vector3(0, 0, 50), new Vector3(50, 0, 50) }, out driver, out _);

            GameHost.Frames(5);
            Assert.False(drama.IsFinish());
            // Stop is called from Lua, through the component found by name.
            GameHost.Lua("GameObject.Find('Drama4'):GetComponent('CGLuaDrama'):Stop()");
            Vector3 stoppedAt = driver.position;
            GameHost.Frames(5);

            Assert.True(drama.isFinished);
            Assert.True(drama.IsFinish());
            // The driver does not move after Stop.
            Assert.Equal(stoppedAt, driver.position);
            // Child, which waits for the move, never starts.
            Assert.DoesNotContain(ProbeStep.Log, s => s.StartsWith("start Child"));
        }

        [Fact]
        public void ADramaRootHoldingAStepOrAStepWithoutItsDataIsRejectedAtStart()
        {
            List<string> errors = new List<string>();
            Application.LogCallback onLog = (text, stack, type) =>
            {
                // Only errors and exceptions are kept, so the asserts below match the messages
                // themselves.
                if (type == LogType.Exception || type == LogType.Error) errors.Add(text);
            };
            Application.logMessageReceived += onLog;
            try
            {
                GameObject root = Node("DramaBad", null);
                root.AddComponent<CGLuaDrama>();
                // A step component on the drama root itself is an error when the drama starts.
                root.AddComponent<ProbeStep>();
                GameHost.Frames(1);

                // a step whose data cannot be pushed leaves the Lua stack as it was
                int top = LuaInterface.LuaDLL.lua_gettop(GameHost.L);
                GameObject noId = Node("DramaNoId", null);
                noId.AddComponent<CGLuaDrama>();
                // A scale step with no id cannot push its data; this logs the second error.
                Step<CGLuaEventScale>(noId, "scale");
                GameHost.Frames(2);
                Assert.Equal(top, LuaInterface.LuaDLL.lua_gettop(GameHost.L));
            }
            finally
            {
                // Unsubscribing in finally keeps the handler from collecting logs in later tests,
                // even after a failure.
                Application.logMessageReceived -= onLog;
            }
            Assert.Contains(errors, e => e.Contains("Drama can't have Event too:DramaBad"));
            Assert.Contains(errors, e => e.Contains("not set EventScale id,scale"));
        }

        [Fact]
        public void CameraMoveCarriesItsObjectAlongANamedPathThenCallsBack()
        {
            // A free-standing path from the origin to z = 6, with one second per point.
            Path("CamPath", null, 1f, Vector3.zero, new Vector3(0, 0, 6));
            Transform cam = Node("Cam", null).transform;
            // The rig that moves is separate from Cam; SetGameObject picks the object to carry and
            // MoveOnPath finds the path by name.
            Node("CamRig", null).AddComponent<CGCameraMove>();
            GameHost.Lua(@"
                CamArrived = 0
                local mover = GameObject.Find('CamRig'):GetComponent('CGCameraMove')
                mover:SetGameObject(GameObject.Find('Cam'))
                mover:MoveOnPath('CamPath', function() CamArrived = CamArrived + 1 end)");

            GameHost.Frames(15);
            // After 15 frames Cam is about halfway at z = 3, and the callback has not run yet.
            Assert.Equal(3f, cam.position.z, 1);
            Assert.Equal(0.0, GameHost.Lua("return CamArrived"));
            GameHost.Frames(20);
            Assert.Equal(6f, cam.position.z, 3);
            // Twenty frames later Cam is at the end, and the callback has run exactly once.
            Assert.Equal(1.0, GameHost.Lua("return CamArrived"));
        }
    }
}
