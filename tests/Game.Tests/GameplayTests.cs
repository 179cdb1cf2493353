/*
 * Tests the Lua-facing gameplay API by running Lua chunks through GameHost, advancing simulated
 * frames, and reading results back as strings. The constructor runs before every test. It starts
 * the host and defines shared Lua helpers: NewObj pairs a table with a GameObject and an object
 * component whose OnClick and OnChangeRegion append to the table's log, Fmt joins values with '|',
 * and Log and Calls collect callback names and drain them. Each test sets engine state from C#
 * (touches, keys, colliders, cameras) or from Lua, then compares Calls(), Pos() or component
 * fields. The tests share engine and NGUI statics, so the class sits in an xUnit collection, which
 * keeps its tests from running in parallel, and Dispose puts the captured statics back.
 */
using System;
using System.Globalization;
using System.Threading;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Game objects driven from Lua through GameUtil: behaviors, per-object timers and regions,
    // ground queries, the main camera, touch and keyboard input, the joystick, HUD text,
    // cooldowns and the clock. The stand-in terrain is flat walkable ground at height 0.
    [Collection("Game")]
    public class GameplayTests : IDisposable
    {
        // Engine and NGUI statics some tests set; Dispose puts them back.
        readonly Camera m_uiCamera = UICamera.currentCamera;
        /// <summary>
        /// Captured when the test instance is built, before the test body can change it, so Dispose
        /// can restore the value the previous state had.
        /// </summary>
        readonly Vector2 m_lastTouch = UICamera.lastTouchPosition;
        readonly Transform m_hudRoot = ECPateTextComponent.hudRoot;
        readonly Camera m_hudCamera = ECPateTextComponent.gameCamera;

        /// <summary>
        /// xUnit builds a new instance for every test, so the host start and the Lua helpers run
        /// again before each one; Calls() starts empty because the chunk resets calls.
        /// </summary>
        public GameplayTests()
        {
            GameHost.Start();
            // Fmt rounds half up to two decimals, so 4/3 becomes floor(133.83) / 100 = 1.33 and is
            // written "1.33"; the v == 0 check writes every zero, negative zero included, as
            // "0.00"; non-numbers go through tostring, so booleans appear as "true" or "false".
            GameHost.Lua(@"
                function NewObj(name, host)
                    local o = { name = name, log = {} }
                    function o:OnClick() self.log[#self.log + 1] = 'click' end
                    function o:OnChangeRegion(id) self.log[#self.log + 1] = 'region' .. id end
                    o.go = GameObject.GameObject(name)
                    GameUtil.AddECObjectComponent(o, o.go, host or false)
                    return o
                end
                function Fmt(...)
                    local t = {}
                    for i = 1, select('#', ...) do
                        local v = select(i, ...)
                        if type(v) == 'number' then
                            v = math.floor(v * 100 + 0.5) / 100
                            t[i] = string.format('%.2f', v == 0 and 0 or v)
                        else
                            t[i] = tostring(v)
                        end
                    end
                    return table.concat(t, '|')
                end
                function Pos(o) local p = o.go.transform.position return Fmt(p.x, p.y, p.z) end
                calls = {}
                function Log(s) calls[#calls + 1] = s end
                function Calls() local s = table.concat(calls, ',') calls = {} return s end");
        }

        /// <summary>
        /// Undoes what individual tests set: pending touches, the WindowsPlayer platform from the
        /// keyboard test, the UI camera and last touch from the joystick test, and the HUD root and
        /// camera from the HUD test.
        /// </summary>
        public void Dispose()
        {
            Input.SetTouches(null);
            Application.platform = RuntimePlatform.Android;
            UICamera.currentCamera = m_uiCamera;
            UICamera.lastTouchPosition = m_lastTouch;
            ECPateTextComponent.hudRoot = m_hudRoot;
            ECPateTextComponent.gameCamera = m_hudCamera;
        }

        /// <summary>
        /// Returns null when the chunk returns nothing; otherwise it converts the first result with
        /// the invariant culture, so a Lua number 2 comes back as "2" whatever the machine's
        /// locale.
        /// </summary>
        static string Lua(string chunk)
        {
            object r = GameHost.Lua(chunk);
            // Tests that need several values return them through Fmt or string concatenation,
            // since only one result is read here.
            return r == null ? null : Convert.ToString(r, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Static, so it keeps counting across test instances; each HUD test run takes the next id
        /// at registration and never reuses a curve id registered earlier in the process.
        /// </summary>
        static int s_curveId = 3;

        // The scene's camera: "Main Camera" under "Main Camera Root", as the host behaviors find it.
        static Camera MakeMainCamera()
        {
            GameObject root = new GameObject("Main Camera Root");
            GameObject go = new GameObject("Main Camera");
            go.transform.parent = root.transform;
            go.tag = "MainCamera";
            Camera cam = go.AddComponent<Camera>();
            // Placed 10 m up and 10 m back and turned to look at the origin, 45 degrees down,
            // until a host behavior or MainCamera call moves it.
            go.transform.position = new Vector3(0f, 10f, -10f);
            go.transform.rotation = Quaternion.LookRotation(new Vector3(0f, -10f, 10f));
            return cam;
        }

        /// <summary>
        /// Every touch uses finger 0, so a Began followed by Moved or Ended in later frames reads
        /// as one continuing gesture.
        /// </summary>
        static Touch MakeTouch(TouchPhase phase, Vector2 pos)
        {
            Touch t = new Touch();
            t.fingerId = 0;
            t.phase = phase;
            t.position = pos;
            return t;
        }

        /// <summary>
        /// Each phase gets its own frame so the input code sees the touch begin and end separately;
        /// the last frame with no touches leaves input idle, so two Tap calls in a row form two
        /// separate taps.
        /// </summary>
        static void Tap(Vector2 pos)
        {
            Input.SetTouches(new[] { MakeTouch(TouchPhase.Began, pos) });
            GameHost.Frames(1);
            Input.SetTouches(new[] { MakeTouch(TouchPhase.Ended, pos) });
            GameHost.Frames(1);
            Input.SetTouches(null);
            GameHost.Frames(1);
        }

        [Fact]
        public void MoveAndTurnBehaviorsReachTheirTargetAndCallBackWithTheFinishState()
        {
            Lua(@"
                a = NewObj('walker')
                GameUtil.AddMoveBehavior(a.go, 0, Vector3.New(3, 0, 4), 10, false, false, true, function(s) Log('move' .. s) end)
                b = NewObj('turner')
                GameUtil.AddTurnBehavior(b.go, Vector3.New(1, 0, 0), 90, function(s) Log('turn' .. s) end)");
            // The walk is 5 m at 10 m/s, 0.5 s or 15 frames.
            GameHost.Frames(5);
            // 5 of 15 frames at 10 m/s over 5 m (1/30 s each): a third of the way, still moving.
            Assert.Equal("1.00|0.00|1.33", Lua("return Pos(a)"));
            Assert.Equal("", Lua("return Calls()"));
            // After 35 frames (1.17 s) both behaviors are done: the walk ended at 0.5 s, and the
            // turn from the default +z forward to +x is 90 degrees at 90 degrees per second, 1 s;
            // each callback receives 1 and the walk's came first.
            GameHost.Frames(30);
            Assert.Equal("3.00|0.00|4.00", Lua("return Pos(a)"));
            Assert.Equal("1.00|0.00|0.00", Lua("local f = b.go.transform.forward return Fmt(f.x, f.y, f.z)"));
            Assert.Equal("move1,turn1", Lua("return Calls()"));
        }

        [Fact]
        public void HostMoveBehaviorsWalkOnTheGroundAndARemovedOneIsCleared()
        {
            Lua(@"
                h = NewObj('HostPlayer', true)
                GameUtil.AddHPMoveBehavior(h.go, false, 0, 0, 0, Vector3.New(0, 0, 6), 6, false, 0, 0, 0, 0, false, 0, 0,
                    function(s) Log('hp' .. s) end)");
            // 6 m at 6 m/s takes 30 frames, so after 10 frames the host is still walking.
            GameHost.Frames(10);
            Assert.Equal("true", Lua("return tostring(GameUtil.IsMovingHorizontal(h.go))"));
            // 50 frames in all is past the 30-frame walk: the host stands at z = 6, no longer
            // moves horizontally, and the callback has reported 1 once.
            GameHost.Frames(40);
            Assert.Equal("0.00|0.00|6.00|false|hp1", Lua("return Pos(h) .. '|' .. tostring(GameUtil.IsMovingHorizontal(h.go)) .. '|' .. Calls()"));

            // A running move turns to a new target; a removed one releases its callback without
            // calling it (Clear).
            Lua(@"GameUtil.AddHPMoveBehavior(h.go, false, 0, 0, 0, Vector3.New(0, 0, 20), 6, false, 0, 0, 0, 0, false, 0, 0,
                    function(s) Log('hp' .. s) end)");
            // Five frames at 6 m/s take the host from z = 6 to z = 7 before the target changes.
            GameHost.Frames(5);
            // The change keeps the running behavior and its callback; from z = 7 the 2 m to z = 9
            // take 10 of the 20 frames, and the single hp1 below comes from the callback given
            // when the move was added.
            Lua("GameUtil.ChangeHPMoveBehParam(h.go, 0, 0, 0, Vector3.New(0, 0, 9), 6, false, false, 0, 0)");
            GameHost.Frames(20);
            Assert.Equal("0.00|0.00|9.00|hp1", Lua("return Pos(h) .. '|' .. Calls()"));
            Lua(@"GameUtil.AddHPMoveBehavior(h.go, false, 0, 0, 0, Vector3.New(0, 0, 20), 6, false, 0, 0, 0, 0, false, 0, 0,
                    function(s) Log('hp' .. s) end)");
            // Again 5 frames, 1 m from z = 9 to z = 10, before the removal.
            GameHost.Frames(5);
            Lua("GameUtil.RemoveBehavior(h.go, 1)");
            // Ten more frames with the behavior removed leave the host at z = 10 and the Calls()
            // string empty.
            GameHost.Frames(10);
            Assert.Equal("0.00|0.00|10.00|", Lua("return Pos(h) .. '|' .. Calls()"));
        }

        [Fact]
        public void AGlideThatLandsBeforeItsTargetFinishesTooCloseToDest()
        {
            // The host behaviors look up the main camera, so it is created before the auto move
            // starts.
            MakeMainCamera();
            Lua(@"
                h = NewObj('HostPlayer', true)
                GameUtil.AddHPAutoMoveBehavior(h.go, false, 6, 0, 0, Vector3.New(0, 0, 50), 8, 0, 0, 0, 0, 0, 0, false,
                    function(s) Log('auto' .. s) end)");
            // At 8 m/s a 50 m target is about 6 s away, yet within 5 frames the callback has
            // already reported finish state 4 instead of 1.
            GameHost.Frames(5);
            Assert.Equal("auto4", Lua("return Calls()"));
        }

        [Fact]
        public void JumpChargeAndArcMovesLandOnTheirTargets()
        {
            // MaxFlyHei is raised to 100 ahead of the 2 m jump.
            Lua(@"
                ECGameInst.MaxFlyHei = 100
                j = NewObj('jumper')
                GameUtil.AddSpecJumpBehavior(j.go, Vector3.New(4, 0, 0), true, 2, 1, 0.5, 11, function(s) Log('jump' .. s) end)");
            // 15 frames is 0.5 s, half of the jump: halfway along the 4 m in x and at the 2 m
            // peak.
            GameHost.Frames(15);
            Assert.Equal("2.00|2.00|0.00", Lua("return Pos(j)"));
            // 35 frames in all: the jump has landed on (4, 0, 0) and reported 1.
            GameHost.Frames(20);
            Assert.Equal("4.00|0.00|0.00|jump1", Lua("return Pos(j) .. '|' .. Calls()"));

            Lua(@"
                h = NewObj('HostPlayer', true)
                GameUtil.AddChargeBehavior(h.go, true, 12, 0, Vector3.New(0, 0, 5), 0.5, function(s) Log('charge' .. s) end)");
            // 5 m at 12 m/s is about 0.42 s, under the 30 frames (1 s) given.
            GameHost.Frames(30);
            Assert.Equal("0.00|0.00|5.00|charge1", Lua("return Pos(h) .. '|' .. Calls()"));

            Lua(@"GameUtil.AddHPArcMoveBehavior(h.go, false, 0, Vector3.New(4, 0, 5), Vector3.New(2, 0, 7), 6,
                    function(s) Log('arc' .. s) end)");
            GameHost.Frames(60);
            // The arc ends when its time is up, within one step (6 m/s * 1/30 s) of the target.
            Assert.Equal("true|arc1", Lua("return tostring(GameUtil.Distance(h.go.transform.position, Vector3.New(4, 0, 5)) < 0.2) .. '|' .. Calls()"));
        }

        [Fact]
        public void BehaviorsNeedAnObjectComponentAndAFunctionAsCallback()
        {
            Lua("plain = GameObject.GameObject('plain') w = NewObj('w')");
            // An object without the component added by NewObj is refused, even with the callback
            // left out.
            Assert.Throws<LuaException>(() => Lua("GameUtil.AddMoveBehavior(plain, 0, Vector3.New(1, 0, 0), 1, false, false, true)"));
            LuaException e = Assert.Throws<LuaException>(() => Lua("GameUtil.AddMoveBehavior(w.go, 0, Vector3.New(1, 0, 0), 1, false, false, true, nil)"));
            Assert.Contains("param 8 must be function(callback)", e.Message);
            // A number where the direction vector belongs is rejected by name, as parameter 2.
            e = Assert.Throws<LuaException>(() => Lua("GameUtil.AddTurnBehavior(w.go, 5, 90)"));
            Assert.Contains("param 2 must be vector3", e.Message);
        }

        [Fact]
        public void ObjectTimersFireDelayResetAndRegionsReportChanges()
        {
            Lua(@"
                o = NewObj('timed')
                t1 = GameUtil.AddTimer(o.go, 0.5, false, function(self) Log('t1' .. self.name) end, o, false)
                t2 = GameUtil.AddTimer(o.go, 0.2, true, function() Log('t2') end, nil, false)
                GameUtil.AddRegion(o.go, 7, 1, -1, 3, 1)");
            // A timer's description contains its 0.5 s interval; an id that does not exist
            // describes as the empty string.
            Assert.Contains("0.5", Lua("return GameUtil.PrintTimer(o.go, t1)"));
            Assert.Equal("", Lua("return GameUtil.PrintTimer(o.go, 999999)"));
            GameHost.Frames(9);      // 0.3 s: the once timer t2 fired
            // Called at 0.3 s, the delay moves t1's 0.5 s deadline to 1.3 s.
            Lua("GameUtil.DelayTimer(o.go, t1, 1)");
            GameHost.Frames(12);     // 0.7 s: t1 delayed to 1.3 s
            Assert.Equal("t2", Lua("return Calls()"));
            // 41 frames in all (1.37 s), just past t1's delayed 1.3 s deadline: it fires once.
            GameHost.Frames(20);
            Assert.Equal("t1timed", Lua("return Calls()"));
            // Reset and then removed, t1 stays silent through 70 frames (2.3 s) that would cover a
            // 2 s reset interval.
            Lua("GameUtil.ResetTimer(o.go, t1, 2) GameUtil.RemoveTimer(o.go, t1)");
            GameHost.Frames(70);
            Assert.Equal("", Lua("return Calls()"));
            // After removal t1's id no longer appears in the list of the object's timers.
            Assert.DoesNotContain(Lua("return t1 .. ''"), Lua("return GameUtil.PrintAllTimers(o.go)"));

            // Moving the object into the region reports id 7 through OnChangeRegion on the table.
            Lua("o.go.transform.position = Vector3.New(2, 0, 0)");
            GameHost.Frames(2);
            // Moving out to x = 9 reports -1.
            Lua("o.go.transform.position = Vector3.New(9, 0, 0)");
            GameHost.Frames(2);
            // With the regions cleared, going back to x = 2 reports nothing, so the log holds
            // exactly two entries.
            Lua("GameUtil.ClearRegions(o.go) o.go.transform.position = Vector3.New(2, 0, 0)");
            GameHost.Frames(2);
            Assert.Equal("region7|region-1", Lua("return table.concat(o.log, '|')"));
            // Timers also need the object component, so a bare GameObject is refused.
            Assert.Throws<LuaException>(() => Lua("GameUtil.AddTimer(GameObject.GameObject('bare'), 1, false, function() end)"));
        }

        [Fact]
        public void GroundAndGeometryQueriesSeeTheFlatGround()
        {
            // Every height query, from any start height and with any extra parameters, finds the
            // flat ground at 0.
            Assert.Equal("0.00|0.00|0.00", Lua(@"return Fmt(GameUtil.GetSupportPlaneHeight(Vector3.New(5, 3, 5), 0, 0),
                GameUtil.GetPreciseSupportHeiByPos(Vector3.New(1, 2, 1), 0, 0, 0, 0),
                GameUtil.GetPreciseSupportHeiByPos(Vector3.New(-8, 1, 3), 0.5, 1, 1, 1))"));
            // A free line stops nowhere (0); a wall on the collider layers stops it short of the wall (2).
            Assert.Equal("0", Lua("return GameUtil.CheckLinePointAvailable(true, Vector3.New(0, 0, 0), Vector3.New(3, 0, 4), true) .. ''"));
            // Layer 21 is one of the layers the line check tests; the wall is 0.2 m thick at z =
            // 2, so its near face is at z = 1.9.
            GameObject wall = new GameObject("Wall");
            wall.layer = 21;
            wall.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.2f);
            wall.transform.position = new Vector3(0f, 0f, 2f);
            string[] stop = Lua("return Fmt(GameUtil.CheckLinePointAvailable(true, Vector3.New(0, 0, 0), Vector3.New(0, 0, 5), true))").Split('|');
            // Fmt writes the code 2 as "2.00", so only its first character is compared.
            Assert.Equal("2", stop[0].Substring(0, 1));
            // The third returned value has to lie between 0.5 and 1.89, short of the wall's near
            // face at z = 1.9.
            Assert.InRange(float.Parse(stop[2], CultureInfo.InvariantCulture), 0.5f, 1.89f);
            // A jump of 1 s at 2 m/s, 2 m up and 2 m down, lands about 2 m ahead; a rise longer
            // than the jump gives back the start.
            Lua("ECGameInst.MaxFlyHei = 100");
            string[] land = Lua("return Fmt(GameUtil.GetDestSpecJumpPos(Vector3.New(0, 0, 0), Vector3.New(2, 0, 0), 1, 0.5, 2, 2, 0.1))").Split('|');
            Assert.InRange(float.Parse(land[0], CultureInfo.InvariantCulture), 1.8f, 2.0f);
            Assert.InRange(float.Parse(land[1], CultureInfo.InvariantCulture), 0f, 1f);
            // With a rise of 2 s against a 1 s jump, the first three values are the start (1, 2,
            // 3) unchanged.
            Assert.Equal("1.00|2.00|3.00|2.00|2.00|1.00", Lua("return Fmt(GameUtil.GetDestSpecJumpPos(Vector3.New(1, 2, 3), Vector3.New(2, 0, 0), 1, 2, 2, 2, 0.1))"));
            // Parameter checks name the position argument when it is given a string.
            LuaException e = Assert.Throws<LuaException>(() => Lua("GameUtil.GetSupportPlaneHeight('here', 0, 0)"));
            Assert.Contains("param 1 must be vector3(pos)", e.Message);
            Assert.Equal("true", Lua("return tostring(GameUtil.CheckArcPointAvailable(true, Vector3.New(5, 0, 0), Vector3.New(0, 0, 5), Vector3.New(0, 0, 0)))"));
            // Distance is the full 3-4-5 length, 5; DistanceH drops y and leaves 3; Lerp at 0.5
            // gives (1.5, 2, 2).
            Assert.Equal("5.00|3.00|1.50|2.00|2.00", Lua(@"local l = GameUtil.Lerp(Vector3.New(1, 0, 0), Vector3.New(2, 4, 4), 0.5)
                return Fmt(GameUtil.Distance(Vector3.New(0, 0, 0), Vector3.New(0, 3, 4)), GameUtil.DistanceH(Vector3.New(0, 9, 0), Vector3.New(0, 0, 3)), l.x, l.y, l.z)"));
            // UTF-16LE bytes and back; the GB2312 conversions keep what GB2312 holds and turn the rest to '?'.
            Assert.Equal("65 0 45 78|A\u4e2d|\u4e2dA|\u4e2d?", Lua(@"local u = GameUtil.Utf8ToUnicode('A\228\184\173')
                return table.concat({ u:byte(1, -1) }, ' ') .. '|' .. GameUtil.UnicodeToUtf8(u) .. '|' ..
                    GameUtil.Utf8ToGB2312('\228\184\173A') .. '|' .. GameUtil.GB2312ToUtf8('\228\184\173\237\149\156')"));
        }

        [Fact]
        public void CameraFollowsTheHostGlidesAndTurnsWithinItsLimits()
        {
            Camera cam = MakeMainCamera();
            Lua(@"
                h = NewObj('HostPlayer', true)
                h.go.transform.position = Vector3.New(0, 0, 0)
                MainCamera.SetMinMaxDist(2, 10)
                MainCamera.SetCameraParam(20, 0, 6)");
            // Two frames let the camera place itself behind the host before it is read back.
            GameHost.Frames(2);
            // Looking along +z, pitched 20 degrees down, 6 m from the look-at point above the host.
            Assert.Equal("20.00|0.00|6.00", Lua("return Fmt(MainCamera.GetCameraParam())"));
            Assert.True(cam.transform.position.z < -5f && cam.transform.forward.z > 0.9f);

            Lua("h.go.transform.position = Vector3.New(3, 0, 0)");
            // Twenty frames for the camera to follow the host to x = 3; the check allows one
            // decimal of slack.
            GameHost.Frames(20);
            Assert.Equal(3f, cam.transform.position.x, 1);

            // Gestures: yaw/pitch at 0.2 degrees per pixel, pitch clamped at maxpitch; zoom within min/max.
            MainCamera.maxpitch = 30f;
            // 50 px of yaw at 0.2 degrees per pixel is 10 degrees; 100 px of pitch is 20 degrees,
            // which would take pitch from 20 to 40 but stops at maxpitch 30.
            ECGameInst.Instance.MainCamera.OnGestureYawPitch(GESTURE_STATE.CHANGE, 50f, 100f);
            // The zoom would take the distance past the maximum, so it ends at the max of 10 set
            // by SetMinMaxDist.
            MainCamera.s_OnGestureZoom(GESTURE_STATE.CHANGE, 5f);
            GameHost.Frames(60);
            Assert.Equal("30.00|10.00|10.00", Lua("return Fmt(MainCamera.GetCameraParam())"));

            // Glides: position and rotation get there over time, then call back.
            Lua("MainCamera.host = nil GameObject.Destroy(h.go)");
            GameHost.Frames(2);
            Vector3 p0 = cam.transform.position;
            Vector3 dest = new Vector3(0f, 5f, 0f);
            Lua(@"MainCamera.SetDestPos(Vector3.New(0, 5, 0), 1, false, function() Log('pos') end)
                MainCamera.SetDestRot(Vector3.New(0, 90, 0), 0.5, function() Log('rot') end)");
            // 16 frames is 0.53 s, past the 0.5 s rotation but short of the 1 s move.
            GameHost.Frames(16);
            Assert.Equal("rot", Lua("return Calls()"));
            Assert.Equal(90f, cam.transform.eulerAngles.y, 1);
            // The move is linear in time: after 16 of its 30 frames, 14/30 of the starting
            // distance is left.
            Assert.Equal((p0 - dest).magnitude * 14f / 30f, (cam.transform.position - dest).magnitude, 1);
            // 32 frames in all (1.07 s): the move has ended exactly on its destination and called
            // back.
            GameHost.Frames(16);
            Assert.Equal("pos", Lua("return Calls()"));
            Assert.Equal(dest, cam.transform.position);
            LuaException e = Assert.Throws<LuaException>(() => Lua("MainCamera.PlayAnimation('intro', 'x', 1)"));
            Assert.Contains("third param must be boolean", e.Message);
        }

        [Fact]
        public void TapsOnGroundAndObjectsAndDragsReachLuaAndTheCamera()
        {
            Camera cam = MakeMainCamera();
            GameObject ground = new GameObject("Ground");
            ground.layer = 9;
            BoxCollider box = ground.AddComponent<BoxCollider>();
            // Layer 9 is the layer read as ground; the box covers 100 m by 100 m around the
            // origin.
            box.size = new Vector3(100f, 0.1f, 100f);
            Lua(@"
                function OnClickGround(p) Log(string.format('ground %.0f %.0f', p.x, p.z)) end
                function OnDblClkGround(p) Log('dbl') end
                function OnClickSky() Log('sky') end
                function OnClickUserObject(go, layer, p) Log('user ' .. go.name) end
                o = NewObj('target')
                o.go:AddComponent('BoxCollider')
                o.go.transform.position = Vector3.New(4, 0.5, 0)
                h = NewObj('HostPlayer', true)
                MainCamera.SetCameraParam(45, 0, 10)");
            // 15 frames let the camera settle on the 45 degree, 10 m view before screen points are
            // worked out from it.
            GameHost.Frames(15);

            Vector3 groundPt = cam.WorldToScreenPoint(new Vector3(-2f, 0f, 3f));
            Tap(groundPt);
            // A second tap at once on the same spot reports a double click instead of a second
            // ground click.
            Tap(groundPt);
            // A pause of 15 frames (0.5 s) so the next tap starts a new click rather than joining
            // the previous two.
            GameHost.Frames(15);
            // A tap on the target's collider reaches the object's own OnClick; neither the ground
            // handler nor OnClickUserObject logs anything.
            Tap(cam.WorldToScreenPoint(new Vector3(4f, 0.5f, 0f)));
            Assert.Equal("ground -2 3,dbl|click", Lua("return Calls() .. '|' .. table.concat(o.log, ',')"));

            // A tap that hits no collider is a tap on the sky.
            ground.SetActive(false);
            // With the ground inactive the ray meets nothing and OnClickSky is called.
            Tap(groundPt);
            ground.SetActive(true);
            Assert.Equal("sky", Lua("return Calls()"));

            // A drag of 50 px to the right turns the camera 10 degrees.
            float yaw = ECGameInst.Instance.MainCamera.Ctrl.GetCurYawDeg();
            Input.SetTouches(new[] { MakeTouch(TouchPhase.Began, new Vector2(100f, 100f)) });
            GameHost.Frames(1);
            Input.SetTouches(new[] { MakeTouch(TouchPhase.Moved, new Vector2(150f, 100f)) });
            GameHost.Frames(1);
            Input.SetTouches(null);
            GameHost.Frames(1);
            // 50 px at 0.2 degrees per pixel is 10 degrees; the yaw wraps at 360, and a drag calls
            // no Lua handler.
            Assert.Equal((yaw + 10f) % 360f, ECGameInst.Instance.MainCamera.Ctrl.GetCurYawDeg(), 3);
            Assert.Equal("", Lua("return Calls()"));

            // A forced end finishes the drag under way: the 100 px after it, and the next touch
            // under the flag, turn nothing.
            Input.SetTouches(new[] { MakeTouch(TouchPhase.Began, new Vector2(100f, 100f)) });
            GameHost.Frames(1);
            Input.SetTouches(new[] { MakeTouch(TouchPhase.Moved, new Vector2(150f, 100f)) });
            GameHost.Frames(1);
            // Set mid-drag, after the first 50 px have already turned the camera 10 degrees, so
            // the total becomes 20.
            Lua("ECInputCtrl.set_ForceEndState(true)");
            Input.SetTouches(new[] { MakeTouch(TouchPhase.Moved, new Vector2(250f, 100f)) });
            GameHost.Frames(1);
            Input.SetTouches(null);
            GameHost.Frames(1);
            Input.SetTouches(new[] { MakeTouch(TouchPhase.Began, new Vector2(400f, 100f)) });
            GameHost.Frames(1);
            Input.SetTouches(new[] { MakeTouch(TouchPhase.Moved, new Vector2(450f, 100f)) });
            GameHost.Frames(1);
            Input.SetTouches(null);
            // Cleared only after the touches ended, so the whole touch from x = 400 to 450 ran
            // under the flag and turned nothing.
            Lua("ECInputCtrl.set_ForceEndState(false)");
            GameHost.Frames(1);
            Assert.Equal((yaw + 20f) % 360f, ECGameInst.Instance.MainCamera.Ctrl.GetCurYawDeg(), 3);
            Assert.Equal("", Lua("return Calls()"));

            // While DisableCurFilter is set, taps do nothing.
            ECGameInst.Instance.InputCtrl.DisableCurFilter = true;
            Tap(groundPt);
            // Cleared after Tap's three frames, which all ran with the filter disabled.
            ECGameInst.Instance.InputCtrl.DisableCurFilter = false;
            Assert.Equal("", Lua("return Calls()"));
        }

        [Fact]
        public void RegisteredKeysCallOnKeyboardOnWindows()
        {
            // Keyboard checks run on Windows, so the platform is switched; Dispose sets it back.
            Application.platform = RuntimePlatform.WindowsPlayer;
            Lua(@"
                function OnKeyboard(k, pressed, alt, shift, ctrl) Log(Fmt(k, pressed, alt, shift, ctrl)) end
                GameUtil.RegisterKeyboardCheck(97)");
            Input.PressKey(KeyCode.LeftShift);
            Input.PressKey(KeyCode.A);
            Input.PressKey(KeyCode.B);
            GameHost.Frames(1);
            Input.ReleaseKey(KeyCode.A);
            Input.ReleaseKey(KeyCode.B);
            Input.ReleaseKey(KeyCode.LeftShift);
            // The press is reported with shift held; the release comes in the frame where shift
            // was released too, so all modifiers read false.
            GameHost.Frames(1);
            Assert.Equal("97.00|true|false|true|false,97.00|false|false|false|false", Lua("return Calls()"));
        }

        [Fact]
        public void JoystickPressAndDragCallLuaAndMoveTheHost()
        {
            MakeMainCamera();
            GameObject uiCamObj = new GameObject("UI Camera");
            Camera uiCam = uiCamObj.AddComponent<Camera>();
            uiCam.orthographic = true;
            // With the orthographic size at half the screen height, one world unit is one pixel,
            // so the 30 px drag is 30 units at the widget.
            uiCam.orthographicSize = Screen.height * 0.5f;   // one unit per pixel
            uiCamObj.transform.position = new Vector3(0f, 0f, -10f);
            UICamera.currentCamera = uiCam;

            // The joystick: a base widget (re-centred under the finger) holding the handle and the
            // arrow, and an inactive ride button.
            GameObject stick = new GameObject("Joystick");
            GameObject baseObj = new GameObject("Base");
            baseObj.transform.parent = stick.transform;
            UIWidget baseWidget = baseObj.AddComponent<UIWidget>();
            GameObject handle = new GameObject("Handle");
            handle.transform.parent = baseObj.transform;
            GameObject arrow = new GameObject("Dir");
            arrow.transform.parent = baseObj.transform;
            GameObject ride = new GameObject("Btn_Ride");
            ride.transform.parent = stick.transform;
            ride.AddComponent<UIButton>();
            ride.SetActive(false);
            UIJoystick joy = stick.AddComponent<UIJoystick>();
            joy.handle = handle.transform;
            joy.dir = arrow.transform;
            joy.widgetsToFade = new UIWidget[] { baseWidget };

            Lua(@"
                function OnJoystickPress(pressed, ride) Log('joy ' .. tostring(pressed)) end
                h = NewObj('HostPlayer', true)
                GameUtil.AddHPJoystickMoveBehavior(h.go, false, 0, 0, 0, 6, false, 0, 0, 0, 0, 0, 0, function(s) Log('end' .. s) end)");
            GameHost.Frames(2);
            Assert.Equal("0.00|0.00|0.00", Lua("return Pos(h)"));

            Vector2 centre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            // The press reads the finger position from UICamera.lastTouchPosition, so it is set
            // before each message.
            UICamera.lastTouchPosition = centre;
            stick.SendMessage("OnPress", true);
            UICamera.lastTouchPosition = centre + new Vector2(30f, 0f);
            stick.SendMessage("OnDrag", new Vector2(30f, 0f));
            // The 30 px offset comes back as the unit direction +x.
            Assert.Equal(new Vector3(1f, 0f, 0f), joy.JoyStickValue);
            // After the press and the first drag, Lua has seen OnJoystickPress(true) twice.
            Assert.Equal("joy true,joy true", Lua("return Calls()"));

            // The camera looks along +z behind the host, so right on the stick walks toward +x; the
            // press is sent again every 0.5 s while the stick is held.
            GameHost.Frames(15);
            // 15 frames (0.5 s) at 6 m/s is 3 m toward +x.
            Assert.Equal("3.00|0.00|0.00", Lua("return Pos(h)"));
            GameHost.Frames(1);     // past the 0.5 s resend boundary whatever the float rounding

            // Releasing zeroes the stick and sends the release to Lua.
            stick.SendMessage("OnPress", false);
            Assert.Equal(Vector3.zero, joy.JoyStickValue);
            GameHost.Frames(5);
            // The one extra frame held adds 0.2 m and the resent press; after release the host
            // stops at x = 3.2.
            Assert.Equal("joy true,joy false|3.20", Lua("return Calls() .. '|' .. Fmt(h.go.transform.position.x)"));
        }

        [Fact]
        public void HudTextIsShownAndExpiresAndCooldownsCountDown()
        {
            Camera cam = MakeMainCamera();
            GameObject hudRoot = new GameObject("HudRoot");
            ECPateTextComponent.hudRoot = hudRoot.transform;
            ECPateTextComponent.gameCamera = cam;
            // A fresh curve id per run, taken from the shared counter.
            int curve = s_curveId++;
            Lua(@"
                GameUtil.RegisterCustomHUDTextCurve(1, " + curve + @", { [0] = 1, [0.1] = 0 })
                o = NewObj('hurt')
                o.go.transform.position = Vector3.New(0, 0, 0)
                GameUtil.SetHudText(o.go, '-120', 'f', 20, 0.2, Vector3.New(0, 1, 0), 0, true, 0, 0, " + curve + ")");
            // The curve runs from 1 at time 0 to 0 at 0.1; the text lives 0.2 s and is parented
            // under hudRoot.
            GameHost.Frames(2);
            Assert.Equal(1, hudRoot.transform.childCount);
            Assert.True(hudRoot.transform.GetChild(0).gameObject.activeSelf);
            // Five frames are only 0.17 s of frame time, short of the 0.2 s life, so the 300 ms
            // sleep is what lets the text expire.
            Thread.Sleep(300);
            GameHost.Frames(3);
            Assert.Equal(0, hudRoot.transform.childCount);

            LuaException e = Assert.Throws<LuaException>(() => Lua("GameUtil.SetHudText(o.go, '-5', 'f', 20, 1, 0, 0, true)"));
            Assert.Contains("param 6 must be Vector3", e.Message);
            // With HUD text disabled, a well-formed call creates nothing.
            Lua("GameUtil.EnableHudText(false) GameUtil.SetHudText(o.go, '-5', 'f', 20, 1, Vector3.New(0, 1, 0), 0, true)");
            GameHost.Frames(2);
            Assert.Equal(0, hudRoot.transform.childCount);
            // Turned back on so later code sees HUD text enabled.
            Lua("GameUtil.EnableHudText(true)");

            // Cooldown 7: 2 s, counted down by the frames (1/30 s each).
            Lua(@"GameUtil.AddCoolDownData(7, 2000, 2000)
                  icon = GameObject.GameObject('icon') icon:AddComponent('UISprite')
                  GameUtil.AddCoolDownComponent(icon, 7, false)");
            // 30 frames is 1 s of the 2 s cooldown: 1 s left of 2, and the sprite fill is 0.5.
            GameHost.Frames(30);
            Assert.Equal("1.00|2.00", Lua("return Fmt(GameUtil.GetCoolDownData(7))"));
            Assert.Equal(0.5f, GameObject.Find("icon").GetComponent<UISprite>().fillAmount, 1);
            // The cooldown component needs a UISprite on the object, which o.go lacks.
            Assert.Throws<LuaException>(() => Lua("GameUtil.AddCoolDownComponent(o.go, 7, false)"));
        }

        [Fact]
        public void AScratchCardLosesItsMaskWhereItIsPainted()
        {
            // No camera: the point is local to the card, whose 256 x 256 mask is centred on it.
            Assert.Equal("0.00|0.50|0.50|1.00|0.00", Lua(@"
                local card = GameObject.GameObject('card'):AddComponent('GuaGuaLe')
                local r = {}
                card:PaintAt(Vector3.New(-64, 0, 0), Vector2.New(128, 256), false)
                r[1] = card.removedRate
                card:PaintAt(Vector3.New(-64, 0, 0), Vector2.New(128, 256), true)
                r[2] = card.removedRate
                card:PaintAt(Vector3.New(-64, 0, 0), Vector2.New(64, 64), true)
                r[3] = card.removedRate
                card:ShowAll() r[4] = card.removedRate
                card:MaskAll() r[5] = card.removedRate
                return Fmt(unpack(r))"));
        }

        [Fact]
        public void DieFlySlidesTheObjectAndTheServerClockRuns()
        {
            // The animation named 'die' is added from C# before the effect asks for it by name.
            Lua("d = NewObj('dead')");
            GameObject dead = GameObject.Find("dead");
            Animation anim = dead.AddComponent<Animation>();
            anim.AddClip(new AnimationClip(), "die");
            Lua("GameUtil.AddDieFlyEffect(d.go, Vector3.New(4, 0, 0), 'die')");
            // 60 frames (2 s) take the object 4 m in x and leave it 0.1 m up.
            GameHost.Frames(60);
            Assert.Equal("4.00|0.10|0.00", Lua("return Pos(d)"));
            // The offset has to be a Vector3; a number is refused.
            Assert.Throws<LuaException>(() => Lua("GameUtil.AddDieFlyEffect(d.go, 4, 'die')"));

            // 1000000000 as the 8 little-endian bytes the server sends.
            Lua("GameUtil.SetServerTime(string.char(0, 202, 154, 59, 0, 0, 0, 0))");
            // The value comes back as a Lua number, a double in C#, and is truncated to whole
            // seconds.
            int t0 = (int)(double)GameHost.Lua("return GameUtil.GetServerGMTTime()");
            Assert.InRange(t0, 1000000000, 1000000001);   // the server time plus the wall-clock time since
            // A missing time string is refused.
            Assert.Throws<LuaException>(() => Lua("GameUtil.SetServerTime(nil)"));
        }
    }
}
