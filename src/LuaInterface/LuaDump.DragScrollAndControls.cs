/*
 * Writes the fields of component objects into a Lua state as nested tables, with one DumpValue
 * overload per component type. Every overload expects the table it fills to be on top of the Lua
 * stack. It pushes a key and a new child table, lets further DumpValue calls write each field into
 * that child, then stores the child in the parent with lua_rawset at -3, so the stack ends as it
 * began. The shared dict records each object visited during one dump, which turns repeats and
 * cycles into an AlreadyExported marker. The lv argument counts nesting depth and stops descent
 * once it passes max_dump_lv.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    public partial class LuaDump
    {
        /// <summary>
        /// Sets parent[name] to a table holding reparentTarget. The caller must leave the parent
        /// table on top of the stack, and dict must be the dictionary used for the rest of the dump
        /// so that visited objects are shared. The other overloads below follow the same steps and
        /// differ only in the fields they write.
        /// </summary>
        public static void DumpValue(IntPtr L, UIDragDropContainer v, string name, int lv, Dictionary<object, bool> dict)
        {
            // A null object writes nothing and leaves the stack untouched, so in Lua the key is
            // simply absent rather than set to a marker.
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            // Only the presence of the key matters here; is_ref is not read again. After name and
            // the marker string are pushed, the parent table is third from the top, so rawset at
            // -3 stores parent[name] = "AlreadyExported" and pops both values.
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            // The object is recorded before the depth check. An object cut off by that check is
            // therefore still marked as seen, and any later reference to it in the same dump gets
            // the AlreadyExported marker instead of its fields.
            dict.Add(v, true);

            int __idx__ = 0;
            // Example: if max_dump_lv were 3, a call with lv 3 passes, because 3 > 3 is false. It
            // writes its table and hands lv 4 to its fields, so an object-typed field at lv 4
            // returns here without writing a key.
            if(lv > max_dump_lv)
            {
                return;
            }
            // Every field below receives the incremented depth, so each nested object level costs
            // one step of the limit.
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            // The child table is now on top, with name under it and the parent table at -3. Nested
            // calls write into this child because it is the table on top.
            LuaDLL.lua_newtable(L);
                           
            // The nested overload pushes its own key and table on top of this child and stores
            // them with rawset at -3, which again leaves the child on top when it returns.
            DumpValue(L, v.reparentTarget, "reparentTarget", lv, dict); 
            // Pops name and the child table and stores parent[name] = child. This must run after
            // all field writes, because it removes the child from the stack.
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the restriction mode, the clone flag and the press delay. The same object handed
        /// in twice during one dump yields a full table the first time and the marker after that.
        /// </summary>
        public static void DumpValue(IntPtr L, UIDragDropItem v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            // The enum is cast to int so the int overload is chosen. Lua receives the numeric
            // value, not the member name.
            DumpValue(L, (int)v.restriction, "restriction", lv, dict); 
            DumpValue(L, v.cloneOnDrag, "cloneOnDrag", lv, dict); 
            DumpValue(L, v.pressAndHoldDelay, "pressAndHoldDelay", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes a single field, root. It is read from the class and not from v, so every instance
        /// dumps the same object.
        /// </summary>
        public static void DumpValue(IntPtr L, UIDragDropRoot v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            // If the static root is v itself, v is already in dict by this point, so the child
            // gets root = "AlreadyExported" instead of recursing into itself.
            DumpValue(L, UIDragDropRoot.root, "root", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the camera's momentum, bounds root, scale, wheel factor, drag effect, smooth
        /// start flag and momentum amount.
        /// </summary>
        public static void DumpValue(IntPtr L, UIDraggableCamera v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.currentMomentum, "currentMomentum", lv, dict); 
            // An object-typed field passes through its own overload, so it is subject to the same
            // null, visited and depth rules and may be absent or marked.
            DumpValue(L, v.rootForBounds, "rootForBounds", lv, dict); 
            DumpValue(L, v.scale, "scale", lv, dict); 
            DumpValue(L, v.scrollWheelFactor, "scrollWheelFactor", lv, dict); 
            // The enum is converted to its integer value before being written.
            DumpValue(L, (int)v.dragEffect, "dragEffect", lv, dict); 
            DumpValue(L, v.smoothDragStart, "smoothDragStart", lv, dict); 
            DumpValue(L, v.momentumAmount, "momentumAmount", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the movement vector, target, scroll momentum, panel restriction flag, content
        /// rect, drag effect and momentum amount.
        /// </summary>
        public static void DumpValue(IntPtr L, UIDragObject v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.dragMovement, "dragMovement", lv, dict); 
            DumpValue(L, v.target, "target", lv, dict); 
            DumpValue(L, v.scrollMomentum, "scrollMomentum", lv, dict); 
            DumpValue(L, v.restrictWithinPanel, "restrictWithinPanel", lv, dict); 
            DumpValue(L, v.contentRect, "contentRect", lv, dict); 
            DumpValue(L, (int)v.dragEffect, "dragEffect", lv, dict); 
            DumpValue(L, v.momentumAmount, "momentumAmount", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the target, the pivot as an integer, and the minimum and maximum width and height
        /// exactly as stored, with no checks between them.
        /// </summary>
        public static void DumpValue(IntPtr L, UIDragResize v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.target, "target", lv, dict); 
            DumpValue(L, (int)v.pivot, "pivot", lv, dict); 
            DumpValue(L, v.minWidth, "minWidth", lv, dict); 
            DumpValue(L, v.minHeight, "minHeight", lv, dict); 
            DumpValue(L, v.maxWidth, "maxWidth", lv, dict); 
            DumpValue(L, v.maxHeight, "maxHeight", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes one field, scrollView. Which overload handles it depends on the field's declared
        /// type.
        /// </summary>
        public static void DumpValue(IntPtr L, UIDragScrollView v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.scrollView, "scrollView", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the enabled flag, the target, the four sprite fields and pixelSnap. Each is
        /// written by the overload that matches its type.
        /// </summary>
        public static void DumpValue(IntPtr L, UIImageButton v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.isEnabled, "isEnabled", lv, dict); 
            DumpValue(L, v.target, "target", lv, dict); 
            DumpValue(L, v.normalSprite, "normalSprite", lv, dict); 
            DumpValue(L, v.hoverSprite, "hoverSprite", lv, dict); 
            DumpValue(L, v.pressedSprite, "pressedSprite", lv, dict); 
            DumpValue(L, v.disabledSprite, "disabledSprite", lv, dict); 
            DumpValue(L, v.pixelSnap, "pixelSnap", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the key code, modifier and action. All three are enums, written as integers.
        /// </summary>
        public static void DumpValue(IntPtr L, UIKeyBinding v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, (int)v.keyCode, "keyCode", lv, dict); 
            DumpValue(L, (int)v.modifier, "modifier", lv, dict); 
            DumpValue(L, (int)v.action, "action", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the static current instance, the target, the animator, the clip, enum settings as
        /// integers, and the onFinished delegates as a nested list.
        /// </summary>
        public static void DumpValue(IntPtr L, UIPlayAnimation v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            // When current is v, v is already in dict, so this key gets the AlreadyExported
            // marker.
            DumpValue(L, UIPlayAnimation.current, "current", lv, dict); 
            DumpValue(L, v.target, "target", lv, dict); 
            DumpValue(L, v.animator, "animator", lv, dict); 
            DumpValue(L, v.clipName, "clipName", lv, dict); 
            DumpValue(L, (int)v.trigger, "trigger", lv, dict); 
            DumpValue(L, (int)v.playDirection, "playDirection", lv, dict); 
            DumpValue(L, v.resetOnPlay, "resetOnPlay", lv, dict); 
            DumpValue(L, v.clearSelection, "clearSelection", lv, dict); 
            DumpValue(L, (int)v.ifDisabledOnPlay, "ifDisabledOnPlay", lv, dict); 
            DumpValue(L, (int)v.disableWhenFinished, "disableWhenFinished", lv, dict); 
            // The key is the literal string "v.onFinished", including the "v." prefix, so Lua code
            // must index the table with that exact string.
            LuaDLL.lua_pushstring(L, "v.onFinished");
            LuaDLL.lua_newtable(L);
            __idx__ = 0;
            // Entries get the string keys "0", "1" and so on, made by string concatenation, not
            // Lua integer keys. Three delegates give t["0"], t["1"] and t["2"], so t[1] is nil.
            // The collection must not be null, because foreach over null throws and leaves the
            // pushed key and table on the stack.
            foreach(var __val__ in v.onFinished)
            {
                // The explicit type argument selects the generic DumpValue<EventDelegate> overload
                // instead of a type-specific one.
                DumpValue<EventDelegate>(L, __val__, string.Empty + __idx__, lv, dict);
                __idx__ = __idx__ + 1;
            }
            // The first rawset stores the list table into the object's table. The second stores
            // the object's table into the parent. Swapping them would attach the tables at the
            // wrong levels.
            LuaDLL.lua_rawset(L, -3);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the clip, the trigger as an integer, and volume and pitch as stored.
        /// </summary>
        public static void DumpValue(IntPtr L, UIPlaySound v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.audioClip, "audioClip", lv, dict); 
            DumpValue(L, (int)v.trigger, "trigger", lv, dict); 
            DumpValue(L, v.volume, "volume", lv, dict); 
            DumpValue(L, v.pitch, "pitch", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the static current instance, the tween target and group, integer-cast enums, the
        /// flags, and the onFinished delegates. The list follows the same string-keyed layout as in
        /// the animation overload.
        /// </summary>
        public static void DumpValue(IntPtr L, UIPlayTween v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, UIPlayTween.current, "current", lv, dict); 
            DumpValue(L, v.tweenTarget, "tweenTarget", lv, dict); 
            DumpValue(L, v.tweenGroup, "tweenGroup", lv, dict); 
            DumpValue(L, (int)v.trigger, "trigger", lv, dict); 
            DumpValue(L, (int)v.playDirection, "playDirection", lv, dict); 
            DumpValue(L, v.resetOnPlay, "resetOnPlay", lv, dict); 
            DumpValue(L, v.resetIfDisabled, "resetIfDisabled", lv, dict); 
            DumpValue(L, (int)v.ifDisabledOnPlay, "ifDisabledOnPlay", lv, dict); 
            DumpValue(L, (int)v.disableWhenFinished, "disableWhenFinished", lv, dict); 
            DumpValue(L, v.includeChildren, "includeChildren", lv, dict); 
            // This key also carries the "v." prefix, so it is not the bare member name.
            LuaDLL.lua_pushstring(L, "v.onFinished");
            LuaDLL.lua_newtable(L);
            __idx__ = 0;
            foreach(var __val__ in v.onFinished)
            {
                DumpValue<EventDelegate>(L, __val__, string.Empty + __idx__, lv, dict);
                __idx__ = __idx__ + 1;
            }
            LuaDLL.lua_rawset(L, -3);
            // Closes the list table first and then the object's table. The stack order requires
            // this sequence.
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the popup's fonts, open state, value, selection, the static current instance,
        /// styling fields, and two nested lists: items and onChange.
        /// </summary>
        public static void DumpValue(IntPtr L, UIPopupList v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            // The Lua key is spelled exactly as the member name, so Lua code must use this
            // spelling.
            DumpValue(L, v.ambigiousFont, "ambigiousFont", lv, dict); 
            DumpValue(L, v.isOpen, "isOpen", lv, dict); 
            DumpValue(L, v.value, "value", lv, dict); 
            DumpValue(L, v.selectIndex, "selectIndex", lv, dict); 
            DumpValue(L, v.selection, "selection", lv, dict); 
            DumpValue(L, UIPopupList.current, "current", lv, dict); 
            DumpValue(L, v.atlas, "atlas", lv, dict); 
            DumpValue(L, v.bitmapFont, "bitmapFont", lv, dict); 
            DumpValue(L, v.trueTypeFont, "trueTypeFont", lv, dict); 
            DumpValue(L, v.fontSize, "fontSize", lv, dict); 
            DumpValue(L, (int)v.fontStyle, "fontStyle", lv, dict); 
            DumpValue(L, v.backgroundSprite, "backgroundSprite", lv, dict); 
            DumpValue(L, v.highlightSprite, "highlightSprite", lv, dict); 
            DumpValue(L, (int)v.position, "position", lv, dict); 
            DumpValue(L, (int)v.alignment, "alignment", lv, dict); 
            // Each item is written under "0", "1" and so on through the overload that matches the
            // element type. No generic type argument is used here, unlike for the delegate lists.
            LuaDLL.lua_pushstring(L, "v.items");
            LuaDLL.lua_newtable(L);
            __idx__ = 0;
            foreach(var __val__ in v.items)
            {
                DumpValue(L, __val__, string.Empty + __idx__, lv, dict);
                __idx__ = __idx__ + 1;
            }
            LuaDLL.lua_rawset(L, -3);
            // Fields after the items list still go into the popup's table, because the rawset just
            // above removed the list table from the top.
            DumpValue(L, v.padding, "padding", lv, dict); 
            DumpValue(L, v.textColor, "textColor", lv, dict); 
            DumpValue(L, v.backgroundColor, "backgroundColor", lv, dict); 
            DumpValue(L, v.highlightColor, "highlightColor", lv, dict); 
            DumpValue(L, v.isAnimated, "isAnimated", lv, dict); 
            DumpValue(L, v.isLocalized, "isLocalized", lv, dict); 
            // The onChange delegates become a second string-keyed list, stored under "v.onChange".
            LuaDLL.lua_pushstring(L, "v.onChange");
            LuaDLL.lua_newtable(L);
            __idx__ = 0;
            foreach(var __val__ in v.onChange)
            {
                DumpValue<EventDelegate>(L, __val__, string.Empty + __idx__, lv, dict);
                __idx__ = __idx__ + 1;
            }
            LuaDLL.lua_rawset(L, -3);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the range, cached transform and camera, the widgets, the fill direction, the raw
        /// and normalized values, alpha, the static current instance, the thumb, step settings and
        /// the onChange delegates.
        /// </summary>
        public static void DumpValue(IntPtr L, UIProgressBar v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.MinValue, "MinValue", lv, dict); 
            DumpValue(L, v.MaxValue, "MaxValue", lv, dict); 
            DumpValue(L, v.cachedTransform, "cachedTransform", lv, dict); 
            DumpValue(L, v.cachedCamera, "cachedCamera", lv, dict); 
            DumpValue(L, v.foregroundWidget, "foregroundWidget", lv, dict); 
            DumpValue(L, v.backgroundWidget, "backgroundWidget", lv, dict); 
            DumpValue(L, (int)v.fillDirection, "fillDirection", lv, dict); 
            DumpValue(L, v.value, "value", lv, dict); 
            DumpValue(L, v.normalizedValue, "normalizedValue", lv, dict); 
            DumpValue(L, v.alpha, "alpha", lv, dict); 
            // The static current instance is shared by all progress bars. Only the first place it
            // is reached in a dump gets its full table.
            DumpValue(L, UIProgressBar.current, "current", lv, dict); 
            DumpValue(L, v.thumb, "thumb", lv, dict); 
            DumpValue(L, v.mListenProgressEvent, "mListenProgressEvent", lv, dict); 
            DumpValue(L, v.numberOfSteps, "numberOfSteps", lv, dict); 
            DumpValue(L, v.autoprogress, "autoprogress", lv, dict); 
            // Same layout as the other delegate lists: the key has a "v." prefix, and the entries
            // are keyed "0", "1" and so on.
            LuaDLL.lua_pushstring(L, "v.onChange");
            LuaDLL.lua_newtable(L);
            __idx__ = 0;
            foreach(var __val__ in v.onChange)
            {
                DumpValue<EventDelegate>(L, __val__, string.Empty + __idx__, lv, dict);
                __idx__ = __idx__ + 1;
            }
            LuaDLL.lua_rawset(L, -3);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes only scrollValue and barSize into the child table.
        /// </summary>
        public static void DumpValue(IntPtr L, UIScrollBar v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.scrollValue, "scrollValue", lv, dict); 
            DumpValue(L, v.barSize, "barSize", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes a single boolean, Is5D.
        /// </summary>
        public static void DumpValue(IntPtr L, UIProgress6D v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.Is5D, "Is5D", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the panel, drag state, bounds, movement flags, the static list of all scroll
        /// views, the enum settings as integers, the scroll bars and the four tip objects.
        /// </summary>
        public static void DumpValue(IntPtr L, UIScrollView v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.panel, "panel", lv, dict); 
            DumpValue(L, v.isDragging, "isDragging", lv, dict); 
            DumpValue(L, v.bounds, "bounds", lv, dict); 
            DumpValue(L, v.canMoveHorizontally, "canMoveHorizontally", lv, dict); 
            DumpValue(L, v.canMoveVertically, "canMoveVertically", lv, dict); 
            DumpValue(L, v.shouldMoveHorizontally, "shouldMoveHorizontally", lv, dict); 
            DumpValue(L, v.shouldMoveVertically, "shouldMoveVertically", lv, dict); 
            DumpValue(L, v.currentMomentum, "currentMomentum", lv, dict); 
            // The static list is dumped inside every scroll view's table. v is already in dict, so
            // v's own entry in the list gets the AlreadyExported marker. Each other view in the
            // list gets its full table only if it has not been seen earlier in the dump.
            LuaDLL.lua_pushstring(L, "UIScrollView.list");
            LuaDLL.lua_newtable(L);
            __idx__ = 0;
            foreach(var __val__ in UIScrollView.list)
            {
                DumpValue(L, __val__, string.Empty + __idx__, lv, dict);
                __idx__ = __idx__ + 1;
            }
            LuaDLL.lua_rawset(L, -3);
            // The remaining fields go into the scroll view's table, which is back on top after the
            // list table was stored.
            DumpValue(L, (int)v.movement, "movement", lv, dict); 
            DumpValue(L, (int)v.dragEffect, "dragEffect", lv, dict); 
            DumpValue(L, v.restrictWithinPanel, "restrictWithinPanel", lv, dict); 
            DumpValue(L, v.disableDragIfFits, "disableDragIfFits", lv, dict); 
            DumpValue(L, v.smoothDragStart, "smoothDragStart", lv, dict); 
            DumpValue(L, v.iOSDragEmulation, "iOSDragEmulation", lv, dict); 
            DumpValue(L, v.scrollWheelFactor, "scrollWheelFactor", lv, dict); 
            DumpValue(L, v.momentumAmount, "momentumAmount", lv, dict); 
            // The scroll bar fields use their own overloads, so a scroll bar reached earlier in
            // the dump appears here only as the marker.
            DumpValue(L, v.horizontalScrollBar, "horizontalScrollBar", lv, dict); 
            DumpValue(L, v.verticalScrollBar, "verticalScrollBar", lv, dict); 
            DumpValue(L, (int)v.showScrollBars, "showScrollBars", lv, dict); 
            DumpValue(L, v.customMovement, "customMovement", lv, dict); 
            DumpValue(L, (int)v.contentPivot, "contentPivot", lv, dict); 
            DumpValue(L, v.verticalTipTop, "verticalTipTop", lv, dict); 
            DumpValue(L, v.verticalTipBottom, "verticalTipBottom", lv, dict); 
            DumpValue(L, v.horizontalTipLeft, "horizontalTipLeft", lv, dict); 
            DumpValue(L, v.horizontalTipRight, "horizontalTipRight", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        public static void DumpValue(IntPtr L, UISlider v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.sliderValue, "sliderValue", lv, dict); 
            DumpValue(L, v.inverted, "inverted", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// No fields are written, so parent[name] becomes an empty table. The object is still
        /// recorded in dict, and later references to it get the marker.
        /// </summary>
        public static void DumpValue(IntPtr L, UISoundVolume v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the sort prefix, the children list keyed "0", "1" and so on, then the column
        /// count, integer-cast direction and sorting, the flags, and the padding and center values.
        /// </summary>
        public static void DumpValue(IntPtr L, UITable v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.sortNamePrefix, "sortNamePrefix", lv, dict); 
            // The key is "v.children" with the prefix, following the same convention as the other
            // lists.
            LuaDLL.lua_pushstring(L, "v.children");
            LuaDLL.lua_newtable(L);
            __idx__ = 0;
            foreach(var __val__ in v.children)
            {
                DumpValue(L, __val__, string.Empty + __idx__, lv, dict);
                __idx__ = __idx__ + 1;
            }
            LuaDLL.lua_rawset(L, -3);
            DumpValue(L, v.columns, "columns", lv, dict); 
            DumpValue(L, (int)v.direction, "direction", lv, dict); 
            DumpValue(L, (int)v.sorting, "sorting", lv, dict); 
            DumpValue(L, v.hideInactive, "hideInactive", lv, dict); 
            DumpValue(L, v.keepWithinPanel, "keepWithinPanel", lv, dict); 
            DumpValue(L, v.padding, "padding", lv, dict); 
            DumpValue(L, v.center, "center", lv, dict); 
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the value and check state, the static list of all toggles, the static current
        /// instance, the group, the linked sprite, target and animation, the option flags, and the
        /// onChange delegates.
        /// </summary>
        public static void DumpValue(IntPtr L, UIToggle v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null)
            {
                return;
            }

            bool is_ref = false;
            if(dict.TryGetValue(v, out is_ref))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int __idx__ = 0;
            if(lv > max_dump_lv)
            {
                return;
            }
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
                           
            DumpValue(L, v.value, "value", lv, dict); 
            DumpValue(L, v.isChecked, "isChecked", lv, dict); 
            // v appears in this static list with the AlreadyExported marker, because v was added
            // to dict before the list is walked. Other toggles in the list are dumped in full the
            // first time they are reached.
            LuaDLL.lua_pushstring(L, "UIToggle.list");
            LuaDLL.lua_newtable(L);
            __idx__ = 0;
            foreach(var __val__ in UIToggle.list)
            {
                DumpValue(L, __val__, string.Empty + __idx__, lv, dict);
                __idx__ = __idx__ + 1;
            }
            LuaDLL.lua_rawset(L, -3);
            // If current is v, or is a toggle already written from the list above, this key gets
            // only the marker.
            DumpValue(L, UIToggle.current, "current", lv, dict); 
            DumpValue(L, v.group, "group", lv, dict); 
            DumpValue(L, v.activeSprite, "activeSprite", lv, dict); 
            DumpValue(L, v.toggleTarget, "toggleTarget", lv, dict); 
            DumpValue(L, v.activeAnimation, "activeAnimation", lv, dict); 
            DumpValue(L, v.startsActive, "startsActive", lv, dict); 
            DumpValue(L, v.instantTween, "instantTween", lv, dict); 
            DumpValue(L, v.optionCanBeNone, "optionCanBeNone", lv, dict); 
            DumpValue(L, v.disableToggle, "disableToggle", lv, dict); 
            DumpValue(L, v.disableSelfToggle, "disableSelfToggle", lv, dict); 
            // Delegates are stored under the prefixed key "v.onChange" as a string-keyed list.
            LuaDLL.lua_pushstring(L, "v.onChange");
            LuaDLL.lua_newtable(L);
            __idx__ = 0;
            foreach(var __val__ in v.onChange)
            {
                DumpValue<EventDelegate>(L, __val__, string.Empty + __idx__, lv, dict);
                __idx__ = __idx__ + 1;
            }
            LuaDLL.lua_rawset(L, -3);
            // Stores the toggle's table into the parent, returning the stack to the state the
            // caller left it in.
            LuaDLL.lua_rawset(L, -3);
        }
    }
}
