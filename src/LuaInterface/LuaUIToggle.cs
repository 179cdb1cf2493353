/*
 * Lets Lua scripts read and write the fields of UIToggle components, along with the static list,
 * current and GetActiveToggle members. Each get_/set_ function is a native Lua callback: instance
 * accessors take the toggle userdata as argument 1 and the new value as argument 2, while static
 * ones read their value from argument 1. Objects cross the boundary through Funcs.GetObj and
 * LuaStatic.addGameObject2Lua, and lists cross as Lua arrays with keys starting at 1. Register
 * must run first: it publishes the method table as global mtUIToggle and a wrapper, mtpUIToggle,
 * whose __index points at it. SetMtLink then chains mtUIToggle to mtpUIWidgetContainer and creates
 * the global UIToggle table.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngineInternal;
using Object = UnityEngine.Object;
#pragma warning disable 219
using System.Collections.Generic;
using System;
using LuaInterface;


namespace LuaInterface
{
    /// <summary>
    /// Holds only static members; Lua reaches them through the tables Register and SetMtLink build,
    /// never through an instance of this class.
    /// </summary>
    public class LuaUIToggle
    {
        public LuaUIToggle()
        {
        }

        /// <summary>
        /// This is the same dictionary object as LuaStatic.objs, not a copy. It is keyed by a
        /// userdata's address as a long, and get_isnil uses it to tell whether a Lua handle still
        /// maps to a live object.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// The attribute lets ahead-of-time compiled platforms pass this static method to native
        /// Lua as a callback; every callback in the class carries it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_value(IntPtr L)
        {
            // The `as` cast turns a wrong-typed object into null, so a non-toggle receiver takes
            // the same error path as a missing one.
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                // Logs a traceback with the message and raises a Lua error. Every instance
                // accessor repeats this guard, so the field access below is never reached with a
                // null receiver.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Pushes exactly one boolean, and the return value 1 tells Lua how many results were
            // pushed.
            LuaDLL.lua_pushboolean(L, obj.value);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_value(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // lua_toboolean follows Lua truthiness: only nil and false give false. Passing 0 or an
            // empty string therefore sets the value to true. Setters push nothing and return 0.
            obj.value = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isChecked(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushboolean(L, obj.isChecked);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isChecked(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Uses the same truthiness conversion as set_value, so a missing argument 2 clears the
            // flag.
            obj.isChecked = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_list(IntPtr L)
        {
            // Counts the 1-based array keys as elements are appended.
            int index = 0;
            // The result table stays just below each value/key pair pushed in the loop, which is
            // why it is addressed as -3 when the pair is stored.
            LuaDLL.lua_newtable(L);
            foreach (var __o in UIToggle.list)
            {
                var __e = (UIToggle)__o;
                // Null entries still go through addGameObject2Lua with an empty type name instead
                // of being skipped, so the index still advances past them.
                if (__e == null)
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                else
                    LuaStatic.addGameObject2Lua(L, __e, "UIToggle");
                index++;
                // After the wrapped element is pushed, the key is pushed and lua_insert moves it
                // beneath the value. For the first element the stack becomes table, 1, value, and
                // settable(-3) stores table[1] = value and pops both.
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }

            // Only the new table remains above the arguments, so it is the single result.
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_list(IntPtr L)
        {
            // The static list is replaced before reading, so earlier contents are discarded even
            // if the Lua table is empty. The table is argument 1 because there is no receiver.
            UIToggle.list = new BetterList<UIToggle>();
            // lua_objlen gives the array length. For {a, b, c} count is 3 and keys 1, 2 and 3 are
            // read.
            var count = LuaDLL.lua_objlen(L, 1);
            for (int i = 0; i < count; ++i)
            {
                UIToggle item = null;
                LuaDLL.lua_pushinteger(L, i + 1);
                // gettable pops the pushed key i+1 and pushes t[i+1] in its place, so the element
                // sits at -1.
                LuaDLL.lua_gettable(L, 1);
                // A nil slot becomes a null entry rather than being skipped, which keeps later
                // elements at their original positions.
                if (!LuaDLL.lua_isnoneornil(L, -1))
                    item = (UIToggle)Funcs.GetObj(L, -1);
                else
                    item = null;
                // Popping the element returns the stack to its state at loop entry, so index 1
                // still names the table on the next pass.
                LuaDLL.lua_pop(L, 1);
                UIToggle.list.Add(item);
            }

            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            // A static member, so no receiver is checked. A null current is pushed with an empty
            // type name.
            if (UIToggle.current == null)
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            else
                LuaStatic.addGameObject2Lua(L, UIToggle.current, "UIToggle");

            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_current(IntPtr L)
        {
            // Both an absent argument and nil clear current.
            if (!LuaDLL.lua_isnoneornil(L, 1))
                UIToggle.current = (UIToggle)Funcs.GetObj(L, 1);
            else
                UIToggle.current = null;

            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_group(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Pushed as a Lua integer, so a script reads it as a whole number.
            LuaDLL.lua_pushinteger(L, obj.group);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_group(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // lua_tointeger converts the Lua value to an integer. A non-numeric argument yields 0
            // under standard Lua rules.
            obj.group = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_activeSprite(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // The sprite is wrapped with the name "UIWidget" rather than its runtime type name.
            if (obj.activeSprite == null)
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            else
                LuaStatic.addGameObject2Lua(L, obj.activeSprite, "UIWidget");

            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_activeSprite(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Passing nil or leaving out argument 2 clears the sprite reference instead of looking
            // up an object.
            if (!LuaDLL.lua_isnoneornil(L, 2))
                obj.activeSprite = (UIWidget)Funcs.GetObj(L, 2);
            else
                obj.activeSprite = null;

            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_toggleTarget(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // The target is labeled "GameObject" when wrapped.
            if (obj.toggleTarget == null)
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            else
                LuaStatic.addGameObject2Lua(L, obj.toggleTarget, "GameObject");

            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_toggleTarget(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Same nil-clears rule as the other reference setters; any other value is resolved
            // through Funcs.GetObj and cast.
            if (!LuaDLL.lua_isnoneornil(L, 2))
                obj.toggleTarget = (UnityEngine.GameObject)Funcs.GetObj(L, 2);
            else
                obj.toggleTarget = null;

            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_activeAnimation(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Wrapped with the name "Animation"; a null animation is pushed with an empty name.
            if (obj.activeAnimation == null)
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            else
                LuaStatic.addGameObject2Lua(L, obj.activeAnimation, "Animation");

            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_activeAnimation(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            if (!LuaDLL.lua_isnoneornil(L, 2))
                obj.activeAnimation = (UnityEngine.Animation)Funcs.GetObj(L, 2);
            else
                obj.activeAnimation = null;

            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_startsActive(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushboolean(L, obj.startsActive);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_startsActive(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Truthiness rules apply here, as in set_value.
            obj.startsActive = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_instantTween(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushboolean(L, obj.instantTween);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_instantTween(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            obj.instantTween = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_optionCanBeNone(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushboolean(L, obj.optionCanBeNone);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_optionCanBeNone(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Truthiness rules again: only nil and false clear the flag.
            obj.optionCanBeNone = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_disableToggle(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushboolean(L, obj.disableToggle);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_disableToggle(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Assigned as is from the Lua boolean conversion; no other state is touched here.
            obj.disableToggle = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_disableSelfToggle(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushboolean(L, obj.disableSelfToggle);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_disableSelfToggle(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Same conversion; the receiver guard above is the only check made.
            obj.disableSelfToggle = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_onChange(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Mirrors get_list but walks this toggle's onChange list, building a fresh array table
            // on each call.
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (var __o in obj.onChange)
            {
                var __e = (EventDelegate)__o;
                if (__e == null)
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                else
                    LuaStatic.addGameObject2Lua(L, __e, "EventDelegate");
                index++;
                // Same key-under-value shuffle as get_list: settable(-3) stores the element at the
                // next 1-based key.
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }

            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_onChange(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // A new list replaces onChange before reading. The array is argument 2 because
            // argument 1 is the receiver, so every index used below is 2, not 1.
            obj.onChange = new List<EventDelegate>();
            // For a two-element table, keys 1 and 2 are read and the list ends with two entries;
            // nil slots become null delegates.
            var count = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i < count; ++i)
            {
                EventDelegate item = null;
                LuaDLL.lua_pushinteger(L, i + 1);
                LuaDLL.lua_gettable(L, 2);
                if (!LuaDLL.lua_isnoneornil(L, -1))
                    item = (EventDelegate)Funcs.GetObj(L, -1);
                else
                    item = null;
                LuaDLL.lua_pop(L, 1);
                obj.onChange.Add(item);
            }

            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetActiveToggle(IntPtr L)
        {
            int arg0 = 0;
            // Argument 1 is the group number, narrowed to int before the static lookup.
            arg0 = (int)LuaDLL.lua_tointeger(L, 1);
            UIToggle CSRet = UIToggle.GetActiveToggle(arg0);
            // The type name defaults to the result's runtime type. An optional string at argument
            // 2 overrides it, and under Lua rules lua_isstring also accepts a number there.
            var clsname = CSRet == null ? string.Empty : CSRet.GetType().Name;
            if (LuaDLL.lua_isstring(L, 2))
                clsname = LuaDLL.lua_tostring(L, 2);
            // A null result is pushed with an empty name, whatever argument 2 held.
            if (CSRet == null)
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            else
                LuaStatic.addGameObject2Lua(L, CSRet, clsname);

            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIToggle obj = Funcs.GetObj(L, 1) as UIToggle;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // A fresh dictionary on each call, so nothing carries over between dumps.
            Dictionary<object, bool> table = new Dictionary<object, bool>();
            // The new table is pushed before DumpValue runs, and it is the one result returned.
            LuaDLL.lua_newtable(L);

            LuaDump.DumpValue(L, obj, "UIToggle", 0, table);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // The userdata's address is the lookup key into the shared objs dictionary.
            var p = LuaDLL.lua_touserdata(L, 1);
            UIToggle csObj = null;
            object obj = null;
            // When the address is registered, the answer is whether the stored object compares
            // equal to null.
            if (objs.TryGetValue(p.ToInt64(), out obj))
            {
                csObj = (UIToggle)obj;
                LuaDLL.lua_pushboolean(L, csObj == null);
            }
            else
            {
                // An address that was never registered, or has been removed, reports nil as true.
                LuaDLL.lua_pushboolean(L, true);
            }

            return 1;
        }

        public static void Register(IntPtr L)
        {
            // This table becomes mtUIToggle; each push/setfield pair below stores one callback in
            // it under its Lua name.
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_value);
            LuaDLL.lua_setfield(L, -2, "get_value");
            LuaDLL.lua_pushstdcallcfunction(L, set_value);
            LuaDLL.lua_setfield(L, -2, "set_value");

            LuaDLL.lua_pushstdcallcfunction(L, get_isChecked);
            LuaDLL.lua_setfield(L, -2, "get_isChecked");
            LuaDLL.lua_pushstdcallcfunction(L, set_isChecked);
            LuaDLL.lua_setfield(L, -2, "set_isChecked");

            LuaDLL.lua_pushstdcallcfunction(L, get_list);
            LuaDLL.lua_setfield(L, -2, "get_list");
            LuaDLL.lua_pushstdcallcfunction(L, set_list);
            LuaDLL.lua_setfield(L, -2, "set_list");

            LuaDLL.lua_pushstdcallcfunction(L, get_current);
            LuaDLL.lua_setfield(L, -2, "get_current");
            LuaDLL.lua_pushstdcallcfunction(L, set_current);
            LuaDLL.lua_setfield(L, -2, "set_current");

            LuaDLL.lua_pushstdcallcfunction(L, get_group);
            LuaDLL.lua_setfield(L, -2, "get_group");
            LuaDLL.lua_pushstdcallcfunction(L, set_group);
            LuaDLL.lua_setfield(L, -2, "set_group");

            LuaDLL.lua_pushstdcallcfunction(L, get_activeSprite);
            LuaDLL.lua_setfield(L, -2, "get_activeSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_activeSprite);
            LuaDLL.lua_setfield(L, -2, "set_activeSprite");

            LuaDLL.lua_pushstdcallcfunction(L, get_toggleTarget);
            LuaDLL.lua_setfield(L, -2, "get_toggleTarget");
            LuaDLL.lua_pushstdcallcfunction(L, set_toggleTarget);
            LuaDLL.lua_setfield(L, -2, "set_toggleTarget");

            LuaDLL.lua_pushstdcallcfunction(L, get_activeAnimation);
            LuaDLL.lua_setfield(L, -2, "get_activeAnimation");
            LuaDLL.lua_pushstdcallcfunction(L, set_activeAnimation);
            LuaDLL.lua_setfield(L, -2, "set_activeAnimation");

            LuaDLL.lua_pushstdcallcfunction(L, get_startsActive);
            LuaDLL.lua_setfield(L, -2, "get_startsActive");
            LuaDLL.lua_pushstdcallcfunction(L, set_startsActive);
            LuaDLL.lua_setfield(L, -2, "set_startsActive");

            LuaDLL.lua_pushstdcallcfunction(L, get_instantTween);
            LuaDLL.lua_setfield(L, -2, "get_instantTween");
            LuaDLL.lua_pushstdcallcfunction(L, set_instantTween);
            LuaDLL.lua_setfield(L, -2, "set_instantTween");

            LuaDLL.lua_pushstdcallcfunction(L, get_optionCanBeNone);
            LuaDLL.lua_setfield(L, -2, "get_optionCanBeNone");
            LuaDLL.lua_pushstdcallcfunction(L, set_optionCanBeNone);
            LuaDLL.lua_setfield(L, -2, "set_optionCanBeNone");

            LuaDLL.lua_pushstdcallcfunction(L, get_disableToggle);
            LuaDLL.lua_setfield(L, -2, "get_disableToggle");
            LuaDLL.lua_pushstdcallcfunction(L, set_disableToggle);
            LuaDLL.lua_setfield(L, -2, "set_disableToggle");

            LuaDLL.lua_pushstdcallcfunction(L, get_disableSelfToggle);
            LuaDLL.lua_setfield(L, -2, "get_disableSelfToggle");
            LuaDLL.lua_pushstdcallcfunction(L, set_disableSelfToggle);
            LuaDLL.lua_setfield(L, -2, "set_disableSelfToggle");

            LuaDLL.lua_pushstdcallcfunction(L, get_onChange);
            LuaDLL.lua_setfield(L, -2, "get_onChange");
            LuaDLL.lua_pushstdcallcfunction(L, set_onChange);
            LuaDLL.lua_setfield(L, -2, "set_onChange");

            LuaDLL.lua_pushstdcallcfunction(L, GetActiveToggle);
            LuaDLL.lua_setfield(L, -2, "GetActiveToggle");

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // "unbind" maps to LuaStatic.removeGameObjectFrameCache rather than to a callback
            // defined in this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy lets setglobal consume it while the method table stays on the stack for the
            // wrapper built next.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIToggle");

            // Builds mtpUIToggle = { __index = mtUIToggle }, so tables that use it as their
            // metatable look up missing keys in the method table.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIToggle");
            // Pops the method table, leaving the stack as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Requires Register to have run and mtpUIWidgetContainer to exist. Setting it as
            // mtUIToggle's metatable makes lookups that miss here fall through to its __index.
            LuaDLL.lua_getglobal(L, "mtUIToggle");
            LuaDLL.lua_getglobal(L, "mtpUIWidgetContainer");
            LuaDLL.lua_setmetatable(L, -2);

            // This table becomes the global UIToggle and carries the name, __gc and __towatch
            // entries.
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstring(L, "UIToggle");
            LuaDLL.lua_setfield(L, -2, "name");
            // Garbage collection of this table goes through LuaStatic.GameObjectGC.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");

            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            // An empty table that ends up as the metatable of the UIToggle table.
            LuaDLL.lua_newtable(L);

            // The stack is mt, t1, t2, createcstable. Each pushvalue(-4) copies the next of mt, t1
            // and t2 in turn, so createcstable runs with those three arguments and leaves no
            // results.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Makes the empty table the metatable of the name table and pops it. The name table is
            // then consumed by setglobal.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIToggle");

            // Pops the mtUIToggle pushed at the start, leaving the stack balanced.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
