/*
 * Exposes a BuffState object to Lua through static C callbacks that read and write its duringTime,
 * buffMat and buffLocScale fields and call its GetRds, GetOriMats and DisableState methods. Each
 * instance callback takes the BuffState from stack slot 1 via Funcs.GetObj. When that gives no
 * BuffState, it raises a Lua error with a "nullobj call" traceback. Register gathers the callbacks
 * into a method table kept in the global mtBuffState, plus a proxy table mtpBuffState whose
 * __index is that method table. SetMtLink reads mtBuffState back, so it has to run after Register,
 * and it chains that table to mtpMatChanging before publishing the global BuffState.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaBuffState
    {
        /// <summary>
        /// The same dictionary instance as LuaStatic.objs, keyed by a Lua userdata address
        /// converted to long; get_isnil reads it directly.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_duringTime(IntPtr L)
        {
            BuffState obj = Funcs.GetObj(L, 1) as BuffState;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushnumber(L, obj.duringTime);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_duringTime(IntPtr L)
        {
            BuffState obj = Funcs.GetObj(L, 1) as BuffState;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Following lua_tonumber, an argument that is neither a number nor a numeric string
            // becomes 0, which is then narrowed to float.
            obj.duringTime = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_buffMat(IntPtr L)
        {
            BuffState obj = Funcs.GetObj(L, 1) as BuffState;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            if (null == obj.buffMat)
            {
                // A null material still goes through addGameObject2Lua, with an empty type name,
                // so the null case uses the same push path as a real material.
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, obj.buffMat, "Material");
            }

            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_buffMat(IntPtr L)
        {
            BuffState obj = Funcs.GetObj(L, 1) as BuffState;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // A missing or nil second argument clears the material; anything else is cast to
            // Material, and a non-Material object makes that cast throw InvalidCastException.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                obj.buffMat = (UnityEngine.Material)Funcs.GetObj(L, 2);
            }
            else
            {
                obj.buffMat = null;
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_buffLocScale(IntPtr L)
        {
            BuffState obj = Funcs.GetObj(L, 1) as BuffState;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushnumber(L, obj.buffLocScale);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_buffLocScale(IntPtr L)
        {
            BuffState obj = Funcs.GetObj(L, 1) as BuffState;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            obj.buffLocScale = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetRds(IntPtr L)
        {
            BuffState obj = Funcs.GetObj(L, 1) as BuffState;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            UnityEngine.Renderer[] objReturn = obj.GetRds();
            // The result is a 1-based Lua array, so three renderers give {[1]=r0, [2]=r1, [3]=r2};
            // i_table advances for null entries too, so later renderers keep their positions.
            int i_table = 0;
            LuaDLL.lua_newtable(L);
            foreach (UnityEngine.Renderer value in objReturn)
            {
                if (null == value)
                {
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                }
                else
                {
                    LuaStatic.addGameObject2Lua(L, value, "Renderer");
                }
                i_table += 1;
                // The stack holds table, value; pushing the key and inserting it below the value
                // gives table, key, value, which lua_settable at -3 stores as table[key] = value
                // and pops, leaving the table on top for the next round.
                LuaDLL.lua_pushnumber(L, i_table);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetOriMats(IntPtr L)
        {
            BuffState obj = Funcs.GetObj(L, 1) as BuffState;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // The jagged array becomes a 1-based Lua table of 1-based tables, e.g. {{m1, m2},
            // {m3}} for one array of two materials and one of one.
            UnityEngine.Material[][] objReturn = obj.GetOriMats();
            int i_table = 0;
            LuaDLL.lua_newtable(L);
            foreach (UnityEngine.Material[] i in objReturn)
            {
                int i_tb = 0;
                // Each inner table sits on top of the outer one, so the inner lua_settable at -3
                // targets the inner table while the outer table waits one slot lower.
                LuaDLL.lua_newtable(L);
                foreach (UnityEngine.Material j in i)
                {
                    if (null == j)
                    {
                        LuaStatic.addGameObject2Lua(L, null, string.Empty);
                    }
                    else
                    {
                        LuaStatic.addGameObject2Lua(L, j, "Material");
                    }
                    i_tb += 1;
                    LuaDLL.lua_pushnumber(L, i_tb);
                    LuaDLL.lua_insert(L, -2);
                    LuaDLL.lua_settable(L, -3);
                }
                // With the finished inner table on top, the same key-insert-settable step stores
                // it in the outer table at index i_table.
                i_table += 1;
                LuaDLL.lua_pushnumber(L, i_table);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int DisableState(IntPtr L)
        {
            BuffState obj = Funcs.GetObj(L, 1) as BuffState;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            obj.DisableState();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            BuffState obj = Funcs.GetObj(L, 1) as BuffState;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // A fresh dictionary per call, so nothing recorded during an earlier dump carries over
            // into this one.
            Dictionary<object, bool> t = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "BuffState", 0, t);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Unlike the other callbacks, this one skips Funcs.GetObj and never raises an error.
            // It looks the userdata address up in objs and pushes true when there is no entry or
            // when the stored object compares equal to null.
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            BuffState obj = null;
            object o = null;
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                obj = (BuffState)o;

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
            // The method table T is pushed and duplicated so setglobal can store mtBuffState while
            // T stays on the stack. A second table P then gets P.__index = T and is stored as
            // mtpBuffState, and the final pop removes T, leaving the stack as it was.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_duringTime));
            LuaDLL.lua_setfield(L, -2, "get_duringTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_duringTime));
            LuaDLL.lua_setfield(L, -2, "set_duringTime");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_buffMat));
            LuaDLL.lua_setfield(L, -2, "get_buffMat");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_buffMat));
            LuaDLL.lua_setfield(L, -2, "set_buffMat");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_buffLocScale));
            LuaDLL.lua_setfield(L, -2, "get_buffLocScale");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_buffLocScale));
            LuaDLL.lua_setfield(L, -2, "set_buffLocScale");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetRds));
            LuaDLL.lua_setfield(L, -2, "GetRds");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetOriMats));
            LuaDLL.lua_setfield(L, -2, "GetOriMats");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(DisableState));
            LuaDLL.lua_setfield(L, -2, "DisableState");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // The unbind entry is LuaStatic.removeGameObjectFrameCache, shared with the other
            // bindings rather than defined in this class.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtBuffState");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpBuffState");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Needs the global mtBuffState written by Register. Its metatable becomes whatever
            // mtpMatChanging holds at call time, so names missing from the method table are looked
            // up through that table's __index.
            LuaDLL.lua_getglobal(L, "mtBuffState");
            LuaDLL.lua_getglobal(L, "mtpMatChanging"); 
            LuaDLL.lua_setmetatable(L, -2);
            // This new table, Meta, receives the name, __gc and __towatch entries; after it a
            // third table, S, is pushed.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "BuffState");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // With the stack at T, Meta, S, createcstable, each pushvalue(-4) copies the next of
            // T, Meta and S, because every push moves the earlier values one slot deeper. pcall
            // then passes them as three arguments and keeps no results.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // S is popped and becomes Meta's metatable, Meta itself is published as the global
            // BuffState, and the final pop removes T.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "BuffState");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
