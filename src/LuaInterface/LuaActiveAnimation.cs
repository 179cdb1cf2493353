/*
 * Exposes ActiveAnimation to Lua as static C functions. Each one reads its arguments from the Lua
 * stack, resolves the wrapped object through Funcs.GetObj or the shared objs map, and pushes its
 * result back. Instance functions take the wrapped object as argument 1, while the Play variants
 * build a new ActiveAnimation and push it, or push null with an empty type name when none comes
 * back. Register builds the method table and the globals mtActiveAnimation and mtpActiveAnimation.
 * SetMtLink must run after Register and after mtpMonoBehaviour exists, because it reads both
 * globals to chain the table under MonoBehaviour and to create the global ActiveAnimation through
 * createcstable.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class LuaActiveAnimation
    {
        /// <summary>
        /// Alias of LuaStatic.objs, keyed by the address of a Lua userdata as returned by
        /// lua_touserdata. Readonly only fixes the reference; the dictionary itself is shared and
        /// mutable. get_isnil reads it directly instead of going through Funcs.GetObj.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// Always pushes exactly one value. When no animation is current, it pushes a null object
        /// with an empty type name instead of the "ActiveAnimation" tag.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            if (ActiveAnimation.current == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, ActiveAnimation.current, "ActiveAnimation");
            return 1;
        }

        /// <summary>
        /// A nil or absent argument 1 clears ActiveAnimation.current. Anything else is resolved by
        /// Funcs.GetObj and cast directly, so an object of another type throws InvalidCastException
        /// rather than becoming null as with the as casts elsewhere.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_current(IntPtr L)
        {
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                ActiveAnimation.current = (ActiveAnimation) Funcs.GetObj(L, 1);
            }
            else
            {
                ActiveAnimation.current = null;
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isPlaying(IntPtr L)
        {
            // An absent or wrongly typed argument 1 makes the as cast yield null, which is
            // reported as a "nullobj call" Lua error instead of a managed exception.
            ActiveAnimation returnValue = Funcs.GetObj(L, 1) as ActiveAnimation;
            if (returnValue == null)
            {
                // LuaStatic.traceback prepares the message and lua_error raises it in Lua. The
                // return after it exists because C# needs one on every path.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, returnValue.isPlaying);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Finish(IntPtr L)
        {
            ActiveAnimation animation = Funcs.GetObj(L, 1) as ActiveAnimation;
            if (animation == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            animation.Finish();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Reset(IntPtr L)
        {
            ActiveAnimation animation = Funcs.GetObj(L, 1) as ActiveAnimation;
            if (animation == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            animation.Reset();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play2(IntPtr L)
        {
            Animation comp = null;
            if (LuaDLL.lua_isnoneornil(L, 1) == false)
            {
                comp = (Animation) Funcs.GetObj(L, 1);
            }
            else
            {
                comp = null;
            }
            string clipName = null;
            clipName = LuaDLL.lua_tostring(L, 2);
            // Each enum initializer here is replaced on the next line. lua_tointeger gives 0 for
            // an absent or non-numeric argument, so an omitted direction or condition becomes the
            // member whose value is 0, whichever that is.
            AnimationOrTween.Direction direction = AnimationOrTween.Direction.Toggle;
            direction = (AnimationOrTween.Direction) LuaDLL.lua_tointeger(L, 3);
            AnimationOrTween.EnableCondition enableBeforePlay = AnimationOrTween.EnableCondition.DoNothing;
            enableBeforePlay = (AnimationOrTween.EnableCondition) LuaDLL.lua_tointeger(L, 4);
            AnimationOrTween.DisableCondition disableCondition = AnimationOrTween.DisableCondition.DoNotDisable;
            disableCondition = (AnimationOrTween.DisableCondition) LuaDLL.lua_tointeger(L, 5);
            ActiveAnimation returnValue = ActiveAnimation.Play(comp, clipName, direction, enableBeforePlay, disableCondition);
            // The type name defaults to the runtime type, so a subclass instance is tagged with
            // its own class name. A string at argument 6 replaces it; lua_isstring also accepts
            // numbers, so passing 3 there tags the result as "3".
            string luaType = ((returnValue != null) ? returnValue.GetType().Name : string.Empty);
            if (LuaDLL.lua_isstring(L, 6))
            {
                luaType = LuaDLL.lua_tostring(L, 6);
            }
            // A null result is pushed with an empty type name, ignoring any name given at argument
            // 6.
            if (returnValue == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, returnValue, luaType);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play(IntPtr L)
        {
            Animation comp = null;
            if (LuaDLL.lua_isnoneornil(L, 1) == false)
            {
                comp = (Animation) Funcs.GetObj(L, 1);
            }
            else
            {
                comp = null;
            }
            string clipName = null;
            clipName = LuaDLL.lua_tostring(L, 2);
            AnimationOrTween.Direction direction = AnimationOrTween.Direction.Toggle;
            direction = (AnimationOrTween.Direction) LuaDLL.lua_tointeger(L, 3);
            ActiveAnimation returnValue = ActiveAnimation.Play(comp, clipName, direction);
            string luaType = ((returnValue != null) ? returnValue.GetType().Name : string.Empty);
            if (LuaDLL.lua_isstring(L, 4))
            {
                luaType = LuaDLL.lua_tostring(L, 4);
            }
            if (returnValue == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, returnValue, luaType);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play3(IntPtr L)
        {
            Animation comp = null;
            if (LuaDLL.lua_isnoneornil(L, 1) == false)
            {
                comp = (Animation) Funcs.GetObj(L, 1);
            }
            else
            {
                comp = null;
            }
            AnimationOrTween.Direction direction = AnimationOrTween.Direction.Toggle;
            direction = (AnimationOrTween.Direction) LuaDLL.lua_tointeger(L, 2);
            ActiveAnimation returnValue = ActiveAnimation.Play(comp, direction);
            string luaType = ((returnValue != null) ? returnValue.GetType().Name : string.Empty);
            if (LuaDLL.lua_isstring(L, 3))
            {
                luaType = LuaDLL.lua_tostring(L, 3);
            }
            if (returnValue == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, returnValue, luaType);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play4(IntPtr L)
        {
            Animator comp = null;
            if (LuaDLL.lua_isnoneornil(L, 1) == false)
            {
                comp = (Animator) Funcs.GetObj(L, 1);
            }
            else
            {
                comp = null;
            }
            string clipName = null;
            clipName = LuaDLL.lua_tostring(L, 2);
            AnimationOrTween.Direction direction = AnimationOrTween.Direction.Toggle;
            direction = (AnimationOrTween.Direction) LuaDLL.lua_tointeger(L, 3);
            AnimationOrTween.EnableCondition enableBeforePlay = AnimationOrTween.EnableCondition.DoNothing;
            enableBeforePlay = (AnimationOrTween.EnableCondition) LuaDLL.lua_tointeger(L, 4);
            AnimationOrTween.DisableCondition disableCondition = AnimationOrTween.DisableCondition.DoNotDisable;
            disableCondition = (AnimationOrTween.DisableCondition) LuaDLL.lua_tointeger(L, 5);
            ActiveAnimation returnValue = ActiveAnimation.Play(comp, clipName, direction, enableBeforePlay, disableCondition);
            string luaType = ((returnValue != null) ? returnValue.GetType().Name : string.Empty);
            if (LuaDLL.lua_isstring(L, 6))
            {
                luaType = LuaDLL.lua_tostring(L, 6);
            }
            if (returnValue == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, returnValue, luaType);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            ActiveAnimation obj = Funcs.GetObj(L, 1) as ActiveAnimation;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Dictionary<object, bool> memo = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "ActiveAnimation", 0, memo);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr intPtr = LuaDLL.lua_touserdata(L, 1);
            ActiveAnimation returnValue = null;
            object obj2 = null;
            if (objs.TryGetValue(intPtr.ToInt64(), out obj2))
            {
                returnValue = (ActiveAnimation) obj2;
                LuaDLL.lua_pushboolean(L, returnValue == null);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, true);
            return 1;
        }

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_current);
            LuaDLL.lua_setfield(L, -2, "get_current");

            LuaDLL.lua_pushstdcallcfunction(L, set_current);
            LuaDLL.lua_setfield(L, -2, "set_current");

            LuaDLL.lua_pushstdcallcfunction(L, get_isPlaying);
            LuaDLL.lua_setfield(L, -2, "get_isPlaying");

            LuaDLL.lua_pushstdcallcfunction(L, Finish);
            LuaDLL.lua_setfield(L, -2, "Finish");

            LuaDLL.lua_pushstdcallcfunction(L, Reset);
            LuaDLL.lua_setfield(L, -2, "Reset");

            LuaDLL.lua_pushstdcallcfunction(L, Play2);
            LuaDLL.lua_setfield(L, -2, "Play2");

            LuaDLL.lua_pushstdcallcfunction(L, Play);
            LuaDLL.lua_setfield(L, -2, "Play");

            LuaDLL.lua_pushstdcallcfunction(L, Play3);
            LuaDLL.lua_setfield(L, -2, "Play3");

            LuaDLL.lua_pushstdcallcfunction(L, Play4);
            LuaDLL.lua_setfield(L, -2, "Play4");

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The table is duplicated because lua_setglobal pops its value, and the original is
            // still needed for the __index step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtActiveAnimation");

            // mtpActiveAnimation is a table whose only field, __index, is the method table.
            // Setting such a table as a metatable, as SetMtLink does with mtpMonoBehaviour, sends
            // failed lookups to these functions. The final pop removes the method table.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpActiveAnimation");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtActiveAnimation");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // Pops mtpMonoBehaviour and makes it the metatable of the method table, so names
            // missing here are resolved through whatever __index it provides.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ActiveAnimation");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The stack is method table, named table, empty table, createcstable. Each push shifts
            // the others down, so three pushvalue(-4) calls copy those three tables in their
            // original order as createcstable's arguments.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // createcstable runs with 3 arguments and no results. The empty table then becomes the
            // metatable of the named table, which is published as the global ActiveAnimation, and
            // the final pop drops the method table.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "ActiveAnimation");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
