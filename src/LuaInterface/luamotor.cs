/*
 * Binds a Motor component to Lua with UnrefCallback, Fly, get_isnil, unbind and a __towatch dump.
 * Fly converts Lua arguments (start position, a target that is either a vector table or a wrapped
 * GameObject, three numbers and a callback) and forwards them to Motor.Fly together with a
 * registry handle for the callback. SetMtLink chains mtMotor under mtpMonoBehaviour, so the
 * MonoBehaviour Register must already have run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{

    public class LuaMotor
    {
        /// <summary>
        /// Alias of LuaStatic.objs; Fly resolves both argument 1 and a GameObject argument 3
        /// through it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UnrefCallback(IntPtr L)
        {
// Argument 1 must resolve to a Motor; the call then just forwards to Motor.UnrefCallback and
// returns no values.
Motor obj = Funcs.GetObj(L, 1) as Motor;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            obj.UnrefCallback();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
Motor obj = Funcs.GetObj(L, 1) as Motor;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            
                // Fresh cache and result table per call, as in the other bindings.
                Dictionary<object, bool> cache = new Dictionary<object, bool>();
                LuaDLL.lua_newtable(L);
                LuaDump.DumpValue(L, obj, "Motor", 0, cache);
                return 1;
            
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Unknown addresses report true; known ones use Unity equality, so destroyed motors
            // also report true.
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            Motor obj = null;
            object o = null;
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                obj = (Motor)o;

                LuaDLL.lua_pushboolean(L, obj == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, UnrefCallback);
            LuaDLL.lua_setfield(L, -2, "UnrefCallback");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            // Fly is registered here even though its body follows SetMtLink.
            LuaDLL.lua_pushstdcallcfunction(L, Fly);
            LuaDLL.lua_setfield(L, -2, "Fly");

            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtMotor");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpMotor");

            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtMotor");
            // Needs mtpMonoBehaviour from the MonoBehaviour Register; misses on mtMotor then fall
            // through to the MonoBehaviour methods.
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Motor");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Copies the method table, M and T for createcstable; T then becomes the metatable of
            // the global Motor.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Motor");

            LuaDLL.lua_pop(L, 1);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Fly(IntPtr L)
        {
            // Unlike the other callbacks, argument 1 is looked up directly in objs; a userdata
            // with no entry raises a Lua error.
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            Motor obj = null;
            object self = null;
            if (objs.TryGetValue(p.ToInt64(), out self))
            {
                obj = (Motor)self;
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }

            Vector3 _Pos = LuaStatic.ReadVector3FromLua(L, 2);

            GameObject _TargetTrans = null;
            Vector3 _TargetPos = default(Vector3);

            bool isVector3Pos = false;
            // A table at argument 3 is read as a Vector3 target; a userdata is taken as a
            // GameObject from objs through the indexer, which throws KeyNotFoundException if the
            // address is not registered. Any other type is a Lua error.
            if (LuaDLL.lua_istable(L, 3))
            {
                isVector3Pos = true;
                _TargetPos = LuaStatic.ReadVector3FromLua(L, 3);
            }
            else if (LuaDLL.lua_isuserdata(L, 3))
            {
                IntPtr p3 = LuaDLL.lua_touserdata(L, 3);
                _TargetTrans = (GameObject)objs[p3.ToInt64()];
            }
            else
            {
                LuaStatic.traceback(L, "Motor.Fly #3 must be EC.Vector3 or GameObject");
                LuaDLL.lua_error(L);
                return 1;
            }
            double _Height = 0;
            // lua_tonumber returns 0 for values that are not numbers, so a missing height, minimum
            // height or speed becomes 0; each double is narrowed to float at the Fly call.
            _Height = (double)LuaDLL.lua_tonumber(L, 4);
            double _MinHeight = 0;
            _MinHeight = (double)LuaDLL.lua_tonumber(L, 5);
            double _Speed = 0;
            _Speed = (double)LuaDLL.lua_tonumber(L, 6);
            if (!LuaDLL.lua_isfunction(L, 7))
            {
                LuaStatic.traceback(L, "Motor.Fly #7 must be function");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The callback is copied to the top so lua_ref can take it, leaving argument 7 in
            // place; the returned integer is the handle Motor.Fly receives instead of the function
            // itself.
            LuaDLL.lua_pushvalue(L, 7);
            int _finishedFunc = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);

            // isVector3Pos selects the overload: a GameObject target passes its transform, a table
            // target passes the read Vector3.
            if (!isVector3Pos)
            {
                obj.Fly(_Pos, _TargetTrans.transform, (float)_Height, (float)_MinHeight, (float)_Speed, _finishedFunc);
            }
            else
            {
                obj.Fly(_Pos, _TargetPos, (float)_Height, (float)_MinHeight, (float)_Speed, _finishedFunc);
            }
            return 0;
        }
    }
}
