/*
 * Builds small NGUI widget trees by hand with GameObject and AddComponent, and exposes them to Lua
 * with GameHost.Global. The tests drive them the way NGUI does: UICamera.Notify, control value
 * setters, tweens, springs and scroll-view press and drag, with GameHost.Frames for time-based
 * steps. For message tables, each Lua handler appends a line to a global log table. Log reads that
 * table and empties it, so each assertion sees only the calls made since the previous one. Tests
 * that change static state, such as resolution, language or evaluation mode, put it back in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // UI: NGUI widget events reaching a window's Lua message table through GUIMsgHandler, and the
    // project's own UI components. The widgets a prefab would bring are made here; events come the
    // way NGUI sends them (UICamera.Notify, control values, tweens, springs, scroll-view drags).
    [Collection("Game")]
    public class UiTests
    {
        /// <summary>
        /// xUnit makes one instance per test, so every test starts from its own GameHost.Start.
        /// </summary>
        public UiTests()
        {
            GameHost.Start();
        }

        /// <summary>
        /// Parents the new object under parent and then sets the local scale to one, since
        /// reparenting can leave a scale other than one.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.transform.localScale = Vector3.one;     // as NGUITools.AddChild does
            return go;
        }

        /// <summary>
        /// A child with a BoxCollider; after GUIMsgHandler.Touch, such a child (ok) carries a
        /// GUIKeyInputDeliver.
        /// </summary>
        static GameObject Button(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<BoxCollider>();
            return go;
        }

        // The Lua log of message-table calls, one line per call, emptied.
        static string Log()
        {
            // One Lua chunk both joins the entries with '|' and replaces log with an empty table,
            // so no call can slip in between the two steps.
            return (string)GameHost.Lua("local s = table.concat(log, '|') log = {} return s");
        }

        [Fact]
        public void WidgetEventsReachTheWindowsMessageTable()
        {
            GameObject win = new GameObject("win");
            GameObject ok = Button(win, "ok");
            GameObject item = Button(win, "item");
            Button(win, "toggle").AddComponent<UIToggle>();
            Button(win, "toggleEx").AddComponent<UIToggleEx>();
            Button(win, "input").AddComponent<UIInput>();
            // With items a and b, choosing b later reports index 1, so the index counts from zero.
            UIPopupList popup = Button(win, "popup").AddComponent<UIPopupList>();
            popup.items.AddRange(new[] { "a", "b" });
            Button(win, "slider").AddComponent<UISlider>();
            GameObject list = Child(win, "list");
            list.AddComponent<UIPanel>();
            UIScrollView sv = list.AddComponent<UIScrollView>();
            sv.movement = UIScrollView.Movement.Vertical;
            // Disabled so the spring does nothing until SpringPanel.Begin runs below.
            list.AddComponent<SpringPanel>().enabled = false;
            // A 0.1 s tween that starts disabled; its identity "move" is what onTweenerFinish
            // reports for fly.
            TweenPosition tween = Child(win, "fly").AddComponent<TweenPosition>();
            tween.duration = 0.1f;
            tween.enabled = false;
            tween.identity = "move";
            GameObject player = Child(win, "play");
            // This tween has no identity, so its finish shows an empty value after "play,".
            TweenScale played = player.AddComponent<TweenScale>();
            played.duration = 0.1f;
            played.enabled = false;
            UIPlayTween playTween = player.AddComponent<UIPlayTween>();
            // Exposes the window to Lua as the global win, typed as GameObject.
            GameHost.Global("win", win, "GameObject");

            // rec turns userdata into '@' plus its name and anything else into tostring. Each
            // message function logs "name:id:args", where id comes from the instance table passed
            // as the second argument of SetMsgTable. onSpringFinish ignores the instance and logs
            // only the name, object, kind and pos.y.
            GameHost.Lua(@"
                log = {}
                local function rec(...)
                    local t = {...}
                    for i = 1, #t do
                        local v = t[i]
                        t[i] = type(v) == 'userdata' and '@' .. v.name or tostring(v)
                    end
                    return table.concat(t, ',')
                end
                msg = {}
                for _, f in ipairs({'onClickObj', 'onPress', 'onLongPress', 'onDragStart', 'onDrag', 'onDragEnd', 'onKey',
                        'onToggle', 'onSubmit', 'onTextChange', 'onSelect', 'onScroll', 'ScrollViewOnDragStartedObj',
                        'ScrollViewOnDragFinished', 'onTweenerFinish', 'onPlayTweenFinish'}) do
                    msg[f] = function(inst, ...) log[#log + 1] = f .. ':' .. inst.id .. ':' .. rec(...) end
                end
                msg.onSpringFinish = function(inst, name, go, kind, pos)
                    log[#log + 1] = 'onSpringFinish:' .. rec(name, go, kind, pos.y)
                end
                handler = win:AddComponent('GUIMsgHandler')
                handler:SetMsgTable(msg, {id = 'w1'})
                handler:Touch(win)");
            // Touch(win) has already put a GUIKeyInputDeliver on the ok button.
            Assert.NotNull(ok.GetComponent<GUIKeyInputDeliver>());
            GameHost.Frames(1);     // the controls start (and report their first values)
            // Throws away what the controls reported on their first frame, so the next check
            // starts from an empty log.
            Log();

            // Click passes the object (@ok), while press, long press and key pass the name as a
            // plain string. Drag passes the delta as 3,-4, and the key arrives as 27, the integer
            // value of KeyCode.Escape.
            UICamera.Notify(ok, "OnClick", null);
            UICamera.Notify(ok, "OnPress", true);
            UICamera.Notify(ok, "OnLongPress", false);
            UICamera.Notify(item, "OnDragStart", null);
            UICamera.Notify(item, "OnDrag", new Vector2(3f, -4f));
            UICamera.Notify(item, "OnDragEnd", null);
            UICamera.Notify(ok, "OnKey", KeyCode.Escape);
            Assert.Equal("onClickObj:w1:@ok|onPress:w1:ok,true|onLongPress:w1:ok,false|onDragStart:w1:item|" +
                "onDrag:w1:item,3,-4|onDragEnd:w1:item|onKey:w1:ok,27", Log());

            // a click on a toggle flips it; the controls report their new values
            UICamera.Notify(win.transform.Find("toggle").gameObject, "OnClick", null);
            // Setting the value directly still reports onToggle.
            win.transform.Find("toggleEx").GetComponent<UIToggleEx>().value = true;
            UIInput input = win.transform.Find("input").GetComponent<UIInput>();
            input.value = "hi";
            // The text change is logged first, and then the submit, which carries the input
            // object.
            input.Submit();
            // Choosing "b" logs onSelect with the text and its zero-based index 1.
            popup.value = "b";
            win.transform.Find("slider").GetComponent<UISlider>().value = 0.5f;
            // The toggle's onToggle comes before its onClickObj, so the value change reaches Lua
            // before the click.
            Assert.Equal("onToggle:w1:toggle,true|onClickObj:w1:@toggle|onToggle:w1:toggleEx,true|onTextChange:w1:input,hi|" +
                "onSubmit:w1:input,@input|onSelect:w1:popup,b,1|onScroll:w1:slider,0.5", Log());

            // a scroll-view drag, a spring, a tween and a play-tween finishing
            UICamera.currentTouch = new UICamera.MouseOrTouch();
            // Press and Drag read UICamera.currentTouch, which is set just above; the release
            // finishes the drag.
            sv.Press(true);
            sv.Drag();
            sv.Press(false);
            // Springs the list toward y 50, the value onSpringFinish later logs as pos.y, with
            // strength 1000.
            SpringPanel.Begin(list, new Vector3(0f, 50f, 0f), 1000f);
            tween.PlayForward();
            playTween.Play(true);
            // Ten frames are a third of a second, longer than both 0.1 s tweens and the spring.
            GameHost.Frames(10);
            Assert.Equal("ScrollViewOnDragStartedObj:w1:@list,true|ScrollViewOnDragFinished:w1:list,true|" +
                "onSpringFinish:list,@list,0,50|onTweenerFinish:w1:fly,move|onTweenerFinish:w1:play,|onPlayTweenFinish:w1:play", Log());

            // a second handler touching a widget takes it over
            GameHost.Lua("other = win:AddComponent('GUIMsgHandler') other:SetMsgTable(msg, {id = 'w2'}) " +
                "other:Touch(win.transform:Find('ok').gameObject)");
            // After the second handler touches ok, its click reaches only the w2 table.
            UICamera.Notify(ok, "OnClick", null);
            Assert.Equal("onClickObj:w2:@ok", Log());

            // UnTouch stops them
            GameHost.Lua("handler:UnTouch(win)");
            // UnTouch(win) on the first handler also silences ok, which the second handler had
            // taken over, and the popup change that follows.
            UICamera.Notify(ok, "OnClick", null);
            popup.value = "a";
            Assert.Equal("", Log());
        }

        /// <summary>
        /// A handler with no message table must take events quietly, and bad arguments must raise a
        /// LuaException.
        /// </summary>
        [Fact]
        public void AWindowWithoutMessageTableIgnoresEventsAndBadArgumentsRaise()
        {
            GameObject win = new GameObject("bare");
            GameObject ok = Button(win, "ok");
            GameHost.Global("bare", win, "GameObject");
            GameHost.Lua("h = bare:AddComponent('GUIMsgHandler') h:Touch(bare)");
            // Neither event raises, even though no table is set.
            UICamera.Notify(ok, "OnClick", null);
            UICamera.Notify(ok, "OnPress", true);
            GameHost.Frames(1);
            // The messages name the argument position: #2 for Touch's object, #3 for SetMsgTable's
            // instance table.
            Assert.Contains("Touch #2 must be GameObject", Assert.Throws<LuaException>(() => GameHost.Lua("h:Touch(nil)")).Message);
            Assert.Contains("SetMsgTable #3 must be a table", Assert.Throws<LuaException>(() => GameHost.Lua("h:SetMsgTable({}, 1)")).Message);
        }

        [Fact]
        public void GuiRootBuildsTheUiRootAndUiEvaluationMovesListedObjects()
        {
            // The root camera is orthographic, with near and far planes at -2 and 2 and size 1.
            // The UICamera sits on the same object, named Camera.
            Assert.Equal("UI Root(2D) Camera true -2 2 1 true", GameHost.Lua(@"
                local root = GUIRoot.GetUIRootObj()
                local cam = GUIRoot.GetCamera()
                return root.name .. ' ' .. GUIRoot.GetCameraObj().name .. ' ' .. tostring(cam.orthographic) .. ' ' ..
                    cam.nearClipPlane .. ' ' .. cam.farClipPlane .. ' ' .. cam.orthographicSize .. ' ' ..
                    tostring(GUIRoot.GetUICamera().gameObject.name == 'Camera')"));
            int ui = LayerMask.NameToLayer("UI");
            Assert.Equal(ui, GUIRoot.GetUIRootObj().layer);
            // The root and its camera use the UI layer, and the camera renders that layer alone.
            Assert.Equal(1 << ui, GUIRoot.GetCamera().cullingMask);
            // A 4:3 screen (1.33) gets a manualHeight of 768, and a 16:9 one (1.78) gets 640.
            Assert.Equal((double)Screen.width / Screen.height < 1.49 ? 768 : 640, GUIRoot.GetUIRoot().manualHeight);

            // EvaluationMode is static, so the finally block turns it off again for later tests.
            UIEvaluation.EvaluationMode = true;
            try
            {
                GameObject hidden = new GameObject("hidden");
                GameObject lister = new GameObject("lister");
                UIEvaluation e = lister.AddComponent<UIEvaluation>();
                // A null in the objects list is accepted.
                e.objects = new[] { hidden, null };
                GameObject self = new GameObject("self");
                self.AddComponent<UIEvaluation>().show = true;
                GameHost.Frames(1);
                // The listed object is moved to layer 31 and deactivated. The object marked show
                // goes to layer 5 and stays active, and the lister keeps layer 0.
                Assert.Equal(31, hidden.layer);
                Assert.False(hidden.activeSelf);
                Assert.Equal(5, self.layer);
                Assert.True(self.activeSelf);
                Assert.Equal(0, lister.layer);
            }
            finally
            {
                UIEvaluation.EvaluationMode = false;
            }
        }

        /// <summary>
        /// A soft-clipped panel whose clip region is w by h around (0, 0), with a scroll view that
        /// moves in the given direction.
        /// </summary>
        static GameObject ScrollPanel(string name, UIScrollView.Movement movement, int w, int h)
        {
            GameObject go = new GameObject(name);
            UIPanel panel = go.AddComponent<UIPanel>();
            panel.clipping = UIDrawCall.Clipping.SoftClip;
            panel.baseClipRegion = new Vector4(0f, 0f, w, h);
            go.AddComponent<UIScrollView>().movement = movement;
            return go;
        }

        /// <summary>
        /// A widget 100 wide and height high, returned as its Transform so Lua can read
        /// localPosition.
        /// </summary>
        static Transform Item(string name, int height)
        {
            GameObject go = new GameObject(name);
            UIWidget w = go.AddComponent<UIWidget>();
            w.width = 100;
            w.height = height;
            return go.transform;
        }

        [Fact]
        public void UiBetterGridStacksItsChildrenFromLua()
        {
            GameObject panel = ScrollPanel("chat", UIScrollView.Movement.Vertical, 200, 400);
            GameObject grid = new GameObject("grid");
            grid.transform.parent = panel.transform;
            GameHost.Global("gridObj", grid, "GameObject");
            // The items are 40, 60 and 30 high.
            GameHost.Global("a", Item("a", 40), "Transform");
            GameHost.Global("b", Item("b", 60), "Transform");
            GameHost.Global("c", Item("c", 30), "Transform");
            // InsertChild(c, 1) gives the order a, c, b. Stacked down from 0, a sits at 0, c at
            // -40 and b at -(40 + 30) = -70. GetChild(3) is past the end, so nil, and a transform
            // that is not a child has index -1.
            Assert.Equal("3 -40 -70 1 nil -1", GameHost.Lua(@"
                grid = gridObj:AddComponent('UIBetterGrid')
                grid:AddChild(a, true)
                grid:AddChild(b, true)
                grid:InsertChild(c, 1, true)
                return grid:GetChildListCount() .. ' ' .. c.localPosition.y .. ' ' .. b.localPosition.y .. ' ' ..
                    grid:GetIndex(c) .. ' ' .. tostring(grid:GetChild(3)) .. ' ' .. grid:GetIndex(gridObj.transform)"));
            // chat mode: index 0 lowest, the stack (130 high, under the 400 panel) hangs from y 0
            Assert.Equal("-90 -60 0 2", GameHost.Lua(@"
                grid.ChatMode = true
                grid:Reposition()
                local r = a.localPosition.y .. ' ' .. c.localPosition.y .. ' ' .. b.localPosition.y
                grid:Remove(c)
                grid:Remove(nil)
                return r .. ' ' .. grid:GetChildListCount()"));
            // A negative index also gives null.
            Assert.Null(grid.GetComponent<UIBetterGrid>().GetChild(-1));
            GameHost.Lua("grid:AutoScrollDown()");
            GameHost.Frames(2);
            // Two frames after AutoScrollDown the scroll view is pinned to the bottom left.
            Assert.Equal(UIWidget.Pivot.BottomLeft, panel.GetComponent<UIScrollView>().contentPivot);
        }

        [Fact]
        public void UiScrollListAndUiFixedListReuseTheirItems()
        {
            GameObject panel = ScrollPanel("list", UIScrollView.Movement.Vertical, 300, 400);
            GameObject host = new GameObject("rows");
            host.transform.parent = panel.transform;
            // The row button is the template the list clones into its pooled cells.
            Button(host, "row");
            UIScrollList list = host.AddComponent<UIScrollList>();
            List<int> updated = new List<int>();
            // Records which data index each cell is filled with.
            list.onUpdateItem = (t, i) => updated.Add(i);
            list.setCount(10);
            // a 400 high view of 100 high cells pools 5 cells
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, updated.ToArray());
            Assert.NotNull(list.getItem(4));
            // Only pooled cells exist, so index 5 has no item yet.
            Assert.Null(list.getItem(5));
            updated.Clear();
            list.scrollToEnd();
            // Scrolling to the end puts the first shown index at 10 - 5 = 5 and refills the five
            // cells with 5 to 9.
            Assert.Equal(5, list.getFirstIndex());
            Assert.Equal(new[] { 5, 6, 7, 8, 9 }, updated.ToArray());
            list.setCount(3);
            // With 3 entries, fewer than the pool holds, the first index goes back to 0.
            Assert.Equal(0, list.getFirstIndex());

            GameObject grid = new GameObject("fixed");
            // The cell with its icon button is the template the fixed list copies.
            GameObject cell = Child(grid, "cell");
            Button(cell, "icon");
            UIFixedList fixedList = grid.AddComponent<UIFixedList>();
            GameObject clicked = null;
            fixedList.onClick = go => clicked = go;
            // Without setCount the fixed list already holds 12 cells.
            Assert.Equal(12, fixedList.getCount());
            Assert.Equal(new Vector3(30f, -20f, 0f), fixedList.getItem(4).localPosition);
            fixedList.setCount(2);
            // setCount(2) deactivates the extra cells but keeps them, so item 2 still exists,
            // while index 12 is past the 12 cells, 0 to 11.
            Assert.False(fixedList.getItem(2).gameObject.activeSelf);
            Assert.Null(fixedList.getItem(12));
            GameHost.Frames(1);
            // After a frame, a click on a cell's icon calls onClick with the icon object itself.
            UICamera.Notify(fixedList.getItem(1).Find("icon").gameObject, "OnClick", null);
            Assert.Equal("icon", clicked.name);
        }

        [Fact]
        public void UiProgress6DKeepsClampedValuesAndReportsChanges()
        {
            GameObject star = new GameObject("star");
            UIProgress6D p = star.AddComponent<UIProgress6D>();
            int changes = 0;
            EventDelegate.Add(p.onChange, () => changes++);
            // The first frame may raise onChange while the component starts, so the count is reset
            // before the Lua calls.
            GameHost.Frames(1);
            changes = 0;
            GameHost.Global("star", p, "UIProgress6D");
            // SetValue(1, 2) is clamped to 1. The three SetValue calls and the Is5D switch
            // together raise onChange once.
            Assert.Equal("0.25 1 true", GameHost.Lua(@"
                star:SetValue(0, 0.25)
                star:SetValue(1, 2)
                star:SetValue(2, 1)
                star.Is5D = true
                return star:GetValue(0) .. ' ' .. star:GetValue(1) .. ' ' .. tostring(star.Is5D)"));
            Assert.Equal(1, changes);
        }

        [Fact]
        public void UiFullscreenBlanksTheMainCameraWhileAnyIsEnabled()
        {
            Camera main = new GameObject("Main Camera").AddComponent<Camera>();
            main.cullingMask = 0x1234;
            GameHost.Lua("cleared = 0 restored = 0 " +
                "UIFullscreen.SetClearCallback(function() cleared = cleared + 1 end) " +
                "UIFullscreen.SetRestoreCallback(function() restored = restored + 1 end)");
            // Enabling the first UIFullscreen sets the main camera's mask to 0 and calls the clear
            // callback once.
            UIFullscreen a = new GameObject("a").AddComponent<UIFullscreen>();
            UIFullscreen b = new GameObject("b").AddComponent<UIFullscreen>();
            Assert.Equal(0, main.cullingMask);
            // While b is still enabled the mask stays 0 and the restore callback is not called.
            a.enabled = false;
            Assert.Equal(0, main.cullingMask);
            Assert.Equal("true 1 0", GameHost.Lua("return tostring(UIFullscreen.IsActive) .. ' ' .. cleared .. ' ' .. restored"));
            // Deactivating b's GameObject counts as disabling it: the old mask comes back and
            // restore is called once.
            b.gameObject.SetActive(false);
            Assert.Equal(0x1234, main.cullingMask);
            Assert.Equal("false 1 1", GameHost.Lua("return tostring(UIFullscreen.IsActive) .. ' ' .. cleared .. ' ' .. restored"));
            // Clears both callbacks so later tests do not call into this test's Lua functions.
            GameHost.Lua("UIFullscreen.SetClearCallback(nil) UIFullscreen.SetRestoreCallback(nil)");
        }

        [Fact]
        public void UiFilterCoverLetsTouchesThroughItsHoleOnly()
        {
            GameObject go = new GameObject("cover");
            UIFilterCover cover = go.AddComponent<UIFilterCover>();
            // The cover makes nine children named by index; child "4" is the one sized to the
            // hole.
            Assert.Equal(9, go.transform.childCount);
            Assert.Equal("4", go.transform.GetChild(4).name);
            cover.Size = new Vector2(Screen.width, Screen.height);
            cover.HoleRect = new UIFilterCover.RECT(-50f, 50f, 100f, 100f);
            // The hole's texture takes the hole's width of 100.
            Assert.Equal(100, go.transform.GetChild(4).GetComponent<UITexture>().width);
            // The cover registers itself as NGUI's generic event handler.
            Assert.Same(go, UICamera.genericEventHandler);
            Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
            // The hook lets a touch through at the screen centre, inside the hole, but not 80 px
            // to the right, outside it. A raycast there also fails.
            Assert.True(UICamera.raycastHook(centre));
            Assert.False(UICamera.raycastHook(centre + new Vector3(80f, 0f, 0f)));
            Assert.False(UICamera.Raycast(centre + new Vector3(80f, 0f, 0f)));
            // Deactivating the cover clears both the hook and the handler.
            go.SetActive(false);
            Assert.Null(UICamera.raycastHook);
            Assert.Null(UICamera.genericEventHandler);
        }

        [Fact]
        public void SnapsFollowTheScreenSize()
        {
            // At 600 high, a 600 pixel high screen gives one UI unit per pixel.
            GUIRoot.GetUIRoot().manualHeight = 600;
            GameObject screenPanel = Child(GUIRoot.GetUIRootObj(), "full");
            screenPanel.AddComponent<UIPanel>();
            GameObject resized = Child(screenPanel, "bg");
            resized.AddComponent<UIWidget>();
            UIResizedSnap snap = resized.AddComponent<UIResizedSnap>();
            snap.container = screenPanel;
            GameObject scaled = Child(screenPanel, "tex");
            UIWidget w = scaled.AddComponent<UIWidget>();
            w.width = 100;
            w.height = 100;
            UIScaledSnap scale = scaled.AddComponent<UIScaledSnap>();
            scale.container = screenPanel;
            int width = Screen.width, height = Screen.height;
            try
            {
                // At 800 by 600 the resized widget grows to 800 wide. The 100 wide widget is
                // scaled by 800 / 100 = 8.
                Screen.SetResolution(800, 600, true);
                GameHost.Frames(2);
                Assert.Equal(800, resized.GetComponent<UIWidget>().width);
                Assert.Equal(8f, scaled.transform.localScale.x, 3);
                // At 1200 by 600 the width follows to 1200 and the scale becomes 12; the resized
                // snap is disabled by then.
                Screen.SetResolution(1200, 600, true);
                GameHost.Frames(1);
                Assert.Equal(1200, resized.GetComponent<UIWidget>().width);
                Assert.Equal(12f, scaled.transform.localScale.x, 3);
                Assert.False(snap.enabled);
            }
            finally
            {
                // Puts back the resolution the test found.
                Screen.SetResolution(width, height, true);
            }
        }

        [Fact]
        public void SmallBehavioursActivateAnimateNotifyAndExpire()
        {
            // UIActivator: all-of, then any-of
            GameObject a = new GameObject("a"), b = new GameObject("b"), target = new GameObject("target");
            // b starts inactive, so "all of a and b" is false.
            b.SetActive(false);
            UIActivator act = new GameObject("act").AddComponent<UIActivator>();
            act.objects = new[] { a, b };
            // The null target is skipped.
            act.targets = new[] { target, null };
            GameHost.Frames(1);
            Assert.False(target.activeSelf);
            act.anyOf = true;
            // With anyOf, active a is enough to turn the target on.
            GameHost.Frames(1);
            Assert.True(target.activeSelf);

            // UIDelayNotify: each BeginInvoke runs the delegates after waitFrames frames
            UIDelayNotify delay = new GameObject("delay").AddComponent<UIDelayNotify>();
            delay.waitFrames = 2;
            int fired = 0;
            EventDelegate.Add(delay.onFinished, () => fired++);
            // Nothing fires after 2 frames, and once on the third. Later frames do not fire again
            // without another BeginInvoke.
            delay.BeginInvoke();
            GameHost.Frames(2);
            Assert.Equal(0, fired);
            GameHost.Frames(1);
            Assert.Equal(1, fired);
            GameHost.Frames(5);
            Assert.Equal(1, fired);

            // UIGameObjectAnimation: 3 frames at 10 per second
            UIGameObjectAnimation anim = new GameObject("anim").AddComponent<UIGameObjectAnimation>();
            GameObject[] frames = { Child(anim.gameObject, "0"), Child(anim.gameObject, "1"), Child(anim.gameObject, "2") };
            anim.frames = frames;
            anim.framerate = 8f;     // a step every 3.75 frames of 1/30 s
            anim.ignoreTimeScale = false;
            // Five frames are 0.167 s, past one step of 0.125 s, so frame 1 is shown and frame 0
            // hidden.
            GameHost.Frames(5);
            Assert.True(frames[1].activeSelf);
            Assert.False(frames[0].activeSelf);
            // After 13 frames (0.433 s) three steps have passed, and the animation has wrapped
            // back to frame 0.
            GameHost.Frames(8);
            Assert.True(frames[0].activeSelf);

            // lifetimes of 0.2 s
            SelfDeactive s1 = new GameObject("s1").AddComponent<SelfDeactive>();
            UISelfDeactive s2 = new GameObject("s2").AddComponent<UISelfDeactive>();
            UISelfDestory s3 = new GameObject("s3").AddComponent<UISelfDestory>();
            s1._LifeTime = s2._LifeTime = s3._LifeTime = 0.2f;
            // Three frames are 0.1 s, under the 0.2 s lifetime, so all three are still alive. The
            // "&& s3" uses UnityEngine.Object's bool test.
            GameHost.Frames(3);
            Assert.True(s1.gameObject.activeSelf && s2.gameObject.activeSelf && s3);
            // Eight more frames make 0.367 s: both deactivators have turned off, and s3 has been
            // destroyed, so it compares equal to null.
            GameHost.Frames(5);
            Assert.False(s1.gameObject.activeSelf);
            Assert.False(s2.gameObject.activeSelf);
            Assert.True(s3 == null);
            // disabling a UISelfDestory destroys it too
            UISelfDestory s4 = new GameObject("s4").AddComponent<UISelfDestory>();
            // A lifetime of 0 does not end the object; it is still alive after a frame.
            s4._LifeTime = 0f;
            GameHost.Frames(1);
            Assert.True(s4);
            // Disabling the component destroys it by the next frame.
            s4.enabled = false;
            GameHost.Frames(1);
            Assert.True(s4 == null);
        }

        [Fact]
        public void ZlMarkAndZlRightAlignFollowTheRightEdge()
        {
            GameObject root = GUIRoot.GetUIRootObj();
            // RightIndent is static, so the finally block puts it back to 0.
            UIAnchor.RightIndent = 0.1f;
            try
            {
                GameObject bar = Child(root, "bar");
                // Both objects use the root's layer, so FindCameraForLayer finds the UI camera.
                bar.layer = root.layer;
                UIWidget bw = bar.AddComponent<UIWidget>();
                bar.AddComponent<ZLRightAlign>();
                GameObject mark = Child(root, "mark");
                mark.layer = root.layer;
                mark.AddComponent<UIWidget>();
                ZLMark zl = mark.AddComponent<ZLMark>();
                // Mark 1 of 2 with an offset of 10 units.
                zl.index = 1;
                zl.maxIndex = 2;
                zl.offset = 10;
                GameHost.Frames(2);
                // the right edge, 10% in, in UI units of the root
                Camera cam = NGUITools.FindCameraForLayer(bar.layer);
                // The edge is the screen point 90% across, turned into bar-local UI units.
                float edge = bar.transform.InverseTransformPoint(cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.9f, 0f, 0f))).x;
                // The bar's width is the edge truncated to an int.
                Assert.Equal((int)edge, bw.width);
                // The mark stands at (edge - 10) / 2 + 10; an edge of 500 would give 255.
                Assert.Equal((edge - 10f) / 2f + 10f, mark.transform.localPosition.x, 2);
            }
            finally
            {
                UIAnchor.RightIndent = 0f;
            }
        }

        [Fact]
        public void PixelPainterPaintsStrokesAndSavesAPng()
        {
            GameObject pad = Child(GUIRoot.GetUIRootObj(), "pad");
            UITexture tex = pad.AddComponent<UITexture>();
            tex.width = 256;
            tex.height = 256;
            PixelPainter painter = pad.AddComponent<PixelPainter>();
            // The 64 by 64 image is drawn on a 256 by 256 widget, four UI units per image pixel.
            painter.image_width = 64;
            painter.image_height = 64;
            GameHost.Global("painter", painter, "PixelPainter");
            // One frame so the painter starts before BeginPaint is called.
            GameHost.Frames(1);
            GameHost.Lua("painter:BeginPaint()");
            Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
            Touch t = new Touch();
            t.phase = TouchPhase.Began;
            t.position = centre;
            // The touch begins at the screen centre, moves right by an eighth of the screen
            // height, then ends, one frame per phase.
            Input.SetTouches(new[] { t });
            GameHost.Frames(1);
            t.phase = TouchPhase.Moved;
            t.position = centre + new Vector2(Screen.height / 8, 0f);
            Input.SetTouches(new[] { t });
            GameHost.Frames(1);
            t.phase = TouchPhase.Ended;
            Input.SetTouches(new[] { t });
            GameHost.Frames(1);
            // Clears the fake touches so later tests see no input.
            Input.SetTouches(null);
            Texture2D image = (Texture2D)tex.mainTexture;
            Assert.Equal(painter.Pen_Color, image.GetPixel(32, 32));
            // (32, 32) and (40, 32) lie on the stroke going right from the centre, while (32, 40)
            // is off its row and keeps the background color.
            Assert.Equal(painter.Pen_Color, image.GetPixel(40, 32));
            Assert.Equal(painter.BG_Color, image.GetPixel(32, 40));
            string file = Path.Combine(Path.GetTempPath(), "pad-" + Guid.NewGuid().ToString("N") + ".png");
            try
            {
                // PaintNum comes back as a Lua number, a double, and counts the one stroke.
                Assert.Equal(1.0, GameHost.Lua("painter:Save('" + file + "') return painter.PaintNum"));
                // The saved file starts with the first four bytes of the PNG signature.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file)[0..4]);
                // Reset repaints the background and sets PaintNum back to 0.
                GameHost.Lua("painter:Reset()");
                Assert.Equal(painter.BG_Color, image.GetPixel(32, 32));
                Assert.Equal(0, painter.PaintNum);
                // a path that cannot be written is logged, not raised
                GameHost.Lua("painter:Save('" + Path.Combine(file, "no", "pad.png") + "')");
            }
            finally
            {
                // File.Delete raises no error if the file is absent.
                File.Delete(file);
            }
        }

        [Fact]
        public void UiModelGivesEachWidgetACameraAndPlacesItsModel()
        {
            GameObject panel = Child(GUIRoot.GetUIRootObj(), "models");
            panel.AddComponent<UIPanel>();
            GameObject w1 = Child(panel, "m1"), w2 = Child(panel, "m2");
            GameObject model = new GameObject("model");
            GameHost.Global("w1", w1, "GameObject");
            GameHost.Global("w2", w2, "GameObject");
            GameHost.Global("model", model, "GameObject");
            // Both components are added from Lua, which gives each widget its own model camera.
            GameHost.Lua("m1 = w1:AddComponent('UIModel') m2 = w2:AddComponent('UIModel')");
            UIModel m2 = w2.GetComponent<UIModel>();
            m2.modelGameObject = model;
            // Every model camera is parented under the UIModel Cameras object.
            Transform cams = GameObject.Find("UIModel Cameras").transform;
            Camera c2 = m2.modelCamera;
            Assert.Same(cams, c2.transform.parent);
            // The camera clears only depth and renders UIModel.s_CurModelCullMask.
            Assert.Equal(CameraClearFlags.Depth, c2.clearFlags);
            Assert.Equal(UIModel.s_CurModelCullMask, c2.cullingMask);
            // the binding passes its first argument as the duration: 0 applies at once
            GameHost.Lua("m2:TransitTo(0, 1, 2, 3, 4)");
            // The last argument, 4, sets the orthographic size at once.
            Assert.Equal(4f, c2.orthographicSize);
            GameHost.Frames(1);
            float x0 = w1.GetComponent<UIModel>().modelCamera.transform.position.x;
            // The second widget's camera sits 100 units to the right of the first.
            Assert.Equal(x0 + 100f, c2.transform.position.x);
            // The model stands at the camera's x plus 1, y -4 plus 2 and z -50 plus 3, the middle
            // TransitTo arguments.
            Assert.Equal(new Vector3(x0 + 100f + 1f, -4f + 2f, -50f + 3f), model.transform.position);
            // Destroying the widget removes its camera within two frames.
            UnityEngine.Object.Destroy(w2);
            GameHost.Frames(2);
            Assert.True(c2 == null);
        }

        [Fact]
        public void GameStatGuiDrawsTheEntryPointsStatsAndLanguageSelectionSwitchesLanguage()
        {
            EntryPoint entry = EntryPoint.Instance;
            GameStatGUI stat = entry.GetComponent<GameStatGUI>();
            // The overlay starts disabled, and GameUtil.ShowStat turns it on and off.
            Assert.False(stat.enabled);
            GameHost.Lua("GameUtil.ShowStat(true)");
            Assert.True(stat.enabled);
            entry.AddStatInfo(new Rect(0f, 0f, 100f, 40f), "fps 30");
            // the engine's GUI pass: the overlay's glyphs are made once, then EntryPoint draws the stats
            GameHost.Frames(1);
            CharacterInfo glyph;
            // During the GUI pass the overlay font has built a glyph for 'Q' at size 40.
            Assert.True(GUI.skin.font.GetCharacterInfo('Q', out glyph, 40));
            GameHost.Lua("GameUtil.ShowStat(false)");
            Assert.False(stat.enabled);

            // Both values are static, so they are saved here and restored in the finally block.
            string[] known = Localization.knownLanguages;
            string language = Localization.language;
            try
            {
                Localization.knownLanguages = new[] { "English", "Korean" };
                GameObject go = new GameObject("lang");
                UIPopupList popup = go.AddComponent<UIPopupList>();
                // The placeholder item is replaced by the known languages after the next frame.
                popup.items.Add("old");
                go.AddComponent<LanguageSelection>();
                GameHost.Frames(1);
                Assert.Equal(new[] { "English", "Korean" }, popup.items.ToArray());
                // The popup selects the current language.
                Assert.Equal("English", popup.value);
                popup.value = "Korean";
                // Choosing an entry in the popup switches Localization.language.
                Assert.Equal("Korean", Localization.language);
            }
            finally
            {
                Localization.knownLanguages = known;
                Localization.language = language;
            }
        }
    }
}
