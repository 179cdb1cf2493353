/*
 * Exposes UnityEngine.AnimationEvent to Lua as C# callbacks. Lua calls each one with the event in
 * stack slot 1 and, for setters, the new value in slot 2. Each accessor resolves slot 1 through
 * Funcs.GetObj and raises a Lua error with a traceback when it is not an AnimationEvent; otherwise
 * it reads or writes one property. Register collects the callbacks into the global table
 * mtAnimationEvent, plus a proxy mtpAnimationEvent whose __index points at it. SetMtLink must run
 * after Register, because it reads that global back to build the AnimationEvent class table.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaAnimationEvent
    {
        /// <summary>
        /// Alias of LuaStatic.objs: both names refer to the same dictionary instance, since only
        /// the reference is copied.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /*基本方法和料属消息处理*/
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_animationState(IntPtr L)
        {
            // The as-cast gives null both when slot 1 holds nil and when it resolves to an object
            // of another type, so one test covers both cases.
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            // Casting to object makes this a plain reference comparison, so no overloaded ==
            // operator takes part in the null test.
            if ((object)dt == null)
            {
                // traceback gets the message "nullobj call" and lua_error then raises it in the
                // calling script; this same guard opens every accessor in this class.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A null state is still passed to addGameObject2Lua, with an empty type name instead
            // of "AnimationState", so the getter always leaves one value for Lua.
            if (dt.animationState == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, dt.animationState, "AnimationState");
            }
            // Each callback returns how many values it left on the Lua stack: getters push one,
            // setters push none.
            return 1;
        }
        /// <summary>
        /// Float properties cross as Lua numbers. The getter widens the float to double, and the
        /// setter narrows lua_tonumber's double back with a cast, so 0.1 from Lua is stored as the
        /// nearest float, about 0.100000001.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_floatParameter(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushnumber(L, dt.floatParameter);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_floatParameter(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Slot 2 is read without a type check: a numeric string is converted by Lua's rules,
            // and a value that cannot be converted reads as 0.
            dt.floatParameter = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_functionName(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // functionName is the name of the method Unity invokes when the event fires; it is
            // pushed as a Lua string.
            LuaDLL.lua_pushstring(L, dt.functionName);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_functionName(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Slot 2 is taken through lua_tostring with no type check, so a Lua number arrives as
            // its string form.
            dt.functionName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_intParameter(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushinteger(L, dt.intParameter);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_intParameter(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // The value comes from lua_tointeger, so any fractional Lua number is converted by
            // that call and not rounded here.
            dt.intParameter = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_messageOptions(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // The SendMessageOptions enum crosses as its underlying integer, so Lua compares
            // against numbers, not names.
            LuaDLL.lua_pushinteger(L, (int)dt.messageOptions);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_messageOptions(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // The enum cast does no range check: any integer from Lua is stored as a
            // SendMessageOptions value, defined or not.
            dt.messageOptions = (UnityEngine.SendMessageOptions)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_objectReferenceParameter(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // This comparison goes through UnityEngine.Object's equality operator, so a destroyed
            // object also takes the null branch. A live one is pushed under the type name
            // "Object", not its runtime type.
            if (dt.objectReferenceParameter == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, dt.objectReferenceParameter, "Object");
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_objectReferenceParameter(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A nil or missing slot 2 clears the reference. Any other value must resolve through
            // Funcs.GetObj to a UnityEngine.Object, or the explicit cast throws
            // InvalidCastException.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                dt.objectReferenceParameter = (UnityEngine.Object)Funcs.GetObj(L, 2);
            }
            else
            {
                dt.objectReferenceParameter = null;
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_stringParameter(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushstring(L, dt.stringParameter);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_stringParameter(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            dt.stringParameter = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_time(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // time is the point, in seconds into the clip, at which the event fires; it crosses
            // with the same float/double conversion as floatParameter.
            LuaDLL.lua_pushnumber(L, dt.time);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_time(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            dt.time = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        /*基本方法和料属消息处理*/

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AnimationEvent(IntPtr L)
        {
            // Constructor exposed to Lua: it ignores any arguments, creates a default
            // AnimationEvent and pushes it under the type name "AnimationEvent".
            var dt = new UnityEngine.AnimationEvent();
            LuaStatic.addGameObject2Lua(L, dt, "AnimationEvent");
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            var ndt = Funcs.GetObj(L, 1);
            var dt = ndt as UnityEngine.AnimationEvent;
            if ((object)dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A fresh dictionary is created on each call and passed, with depth 0 and the new
            // table pushed next, to LuaDump.DumpValue, so nothing carries over between dumps.
            Dictionary<object, bool> set = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, dt, "AnimationEvent", 0, set);
            return 1;
        }

        public static void Register(IntPtr L)
        {
            // Stack: new table T. Each pair below pushes a callback and stores it in T under the
            // method's own name, leaving T on top.
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_animationState));
            LuaDLL.lua_setfield(L, -2, "get_animationState");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_floatParameter));
            LuaDLL.lua_setfield(L, -2, "get_floatParameter");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_floatParameter));
            LuaDLL.lua_setfield(L, -2, "set_floatParameter");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_functionName));
            LuaDLL.lua_setfield(L, -2, "get_functionName");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_functionName));
            LuaDLL.lua_setfield(L, -2, "set_functionName");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_intParameter));
            LuaDLL.lua_setfield(L, -2, "get_intParameter");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_intParameter));
            LuaDLL.lua_setfield(L, -2, "set_intParameter");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_messageOptions));
            LuaDLL.lua_setfield(L, -2, "get_messageOptions");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_messageOptions));
            LuaDLL.lua_setfield(L, -2, "set_messageOptions");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_objectReferenceParameter));
            LuaDLL.lua_setfield(L, -2, "get_objectReferenceParameter");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_objectReferenceParameter));
            LuaDLL.lua_setfield(L, -2, "set_objectReferenceParameter");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_stringParameter));
            LuaDLL.lua_setfield(L, -2, "get_stringParameter");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_stringParameter));
            LuaDLL.lua_setfield(L, -2, "set_stringParameter");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_time));
            LuaDLL.lua_setfield(L, -2, "get_time");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_time));
            LuaDLL.lua_setfield(L, -2, "set_time");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AnimationEvent));
            LuaDLL.lua_setfield(L, -2, "AnimationEvent");

            // unbind is bound to LuaStatic.removeGameObjectFrameCache, not to a method of this
            // class.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");

            // T is duplicated so that setglobal pops only the copy and T stays on the stack.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtAnimationEvent");

            // The second table P gets __index = T and becomes global mtpAnimationEvent, so a table
            // whose metatable is P finds these callbacks. The final pop removes T, leaving the
            // stack as it began.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpAnimationEvent");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Stack: T read back from the global, then a new metatable M holding name, __gc
            // (LuaStatic.GameObjectGC) and __towatch.
            LuaDLL.lua_getglobal(L, "mtAnimationEvent");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "AnimationEvent");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // After class table C and createcstable are pushed, each pushvalue(-4) copies T, then
            // M, then C. That gives createcstable(T, M, C), run under pcall with no results.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // C becomes M's metatable and M is published as the global AnimationEvent. The pop
            // then drops T, so the stack returns to its starting height.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "AnimationEvent");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
