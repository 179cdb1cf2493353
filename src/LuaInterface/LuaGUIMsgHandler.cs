/*
 * Lets Lua drive GUIMsgHandler components: Touch and UnTouch pass a GameObject to the handler, and
 * SetMsgTable stores registry references to two Lua tables on it. Register builds the method table
 * mtGUIMsgHandler and its proxy mtpGUIMsgHandler. SetMtLink, which needs mtpMonoBehaviour defined
 * first, chains the method table to that proxy and publishes the global GUIMsgHandler table
 * through createcstable. UnTouch resolves its receiver with Funcs.GetObj. SetMsgTable and Touch
 * look userdata addresses up directly in the shared objs map and turn any C# exception into a Lua
 * error.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
	public class LuaGUIMsgHandler
	{
		/// <summary>
		/// This aliases LuaStatic.objs, which maps a userdata address to the bound C# object.
		/// </summary>
		static public readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int UnTouch(IntPtr L)
		{
            // The receiver must resolve to a GUIMsgHandler; otherwise a Lua error with a traceback
            // is raised.
            GUIMsgHandler ud = Funcs.GetObj(L, 1) as GUIMsgHandler; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            UnityEngine.GameObject go = null;
            // Argument 2 is optional: none or nil passes null to UnTouch, and any other value is
            // cast straight to GameObject, so an object of another type throws
            // InvalidCastException.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                go = (UnityEngine.GameObject)Funcs.GetObj(L, 2);
            }
            else
            {
                go = null;
            }
            ud.UnTouch(go);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static public int __towatch(IntPtr L)
        {
            GUIMsgHandler ud = Funcs.GetObj(L, 1) as GUIMsgHandler; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            Dictionary<object, bool> memo = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, ud, "GUIMsgHandler", 0, memo);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static public int get_isnil(IntPtr L)
        {
            // A userdata address with no entry in objs counts as nil, and otherwise the result is
            // whether the stored entry is null.
            IntPtr ud = LuaDLL.lua_touserdata(L, 1);
            GUIMsgHandler target = null;
            object v;
            if (objs.TryGetValue(ud.ToInt64(), out v))
            {
                target = (GUIMsgHandler)v;
                LuaDLL.lua_pushboolean(L, target == null);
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
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(UnTouch));
            LuaDLL.lua_setfield(L, -2, "UnTouch");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetMsgTable));
            LuaDLL.lua_setfield(L, -2, "SetMsgTable");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Touch));
            LuaDLL.lua_setfield(L, -2, "Touch");
            // One copy of the method table becomes mtGUIMsgHandler. The proxy built next gets
            // __index pointing at the other copy before both are popped.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtGUIMsgHandler");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpGUIMsgHandler");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Keys missing from mtGUIMsgHandler are resolved through mtpMonoBehaviour's __index.
            LuaDLL.lua_getglobal(L, "mtGUIMsgHandler");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "GUIMsgHandler");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);

            // This calls createcstable(mtGUIMsgHandler, class table, empty table). Each
            // pushvalue(-4) lands on the next table because the previous push shifted the indices
            // by one.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);

            // The empty table becomes the class table's metatable, the class table becomes global
            // GUIMsgHandler, and the final pop drops the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "GUIMsgHandler");
            LuaDLL.lua_pop(L, 1);
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int SetMsgTable(IntPtr L)
		{
            string error;
            try
            {
                // The receiver is found by its userdata address in objs rather than through
                // Funcs.GetObj. When there is no entry, the Lua error carries only a generic
                // traceback message.
                IntPtr udnoValue = LuaDLL.lua_touserdata(L, 1);
                GUIMsgHandler self = null;
                object v;
                if (objs.TryGetValue(udnoValue.ToInt64(), out v))
                {
                    self = (GUIMsgHandler)v;
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                // Both tables are checked before any reference is taken, so a bad third argument
                // leaves no registry reference behind.
                if (!LuaDLL.lua_istable(L, 2))
                {
                    LuaStatic.traceback(L, "SetMsgTable #2 must be a table");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                if (!LuaDLL.lua_istable(L, 3))
                {
                    LuaStatic.traceback(L, "SetMsgTable #3 must be a table");
                    LuaDLL.lua_error(L);
                    return 1;
                }

                // Each table is pushed again and handed to LuaStatic.lua_ref against the registry.
                // Argument 2 yields OnDownRef and argument 3 yields OnClickRef, which are passed
                // to SetMsgTable in that order.
                LuaDLL.lua_pushvalue(L, 2);
                int OnDownRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
                LuaDLL.lua_pushvalue(L, 3);
                int OnClickRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
                self.SetMsgTable(OnDownRef, OnClickRef);
                return 0;
            }
            catch (Exception e)
            {
                // Any exception, including a failed cast of an objs entry, is turned into its
                // string and raised as a Lua error once the try/catch has exited.
                error = e.ToString();
            }
            LuaStatic.traceback(L, error);
            LuaDLL.lua_error(L);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static public int Touch(IntPtr L)
        {
            string error;
            try
            {
                // Both arguments must be userdata registered in objs, slot 1 for the handler and
                // slot 2 for the GameObject, and each failure has its own error message.
                IntPtr msgh_udnoValue = LuaDLL.lua_touserdata(L, 1);
                GUIMsgHandler msgh = null;
                object msgh_v;
                if (objs.TryGetValue(msgh_udnoValue.ToInt64(), out msgh_v))
                {
                    msgh = (GUIMsgHandler)msgh_v;
                }
                else
                {
                    LuaStatic.traceback(L, "Touch #1 must be GUIMsgHandler obj");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                IntPtr go_udnoValue = LuaDLL.lua_touserdata(L, 2);
                UnityEngine.GameObject go = null;
                object go_v;
                if (objs.TryGetValue(go_udnoValue.ToInt64(), out go_v))
                {
                    // An entry of another type makes this cast throw, and the catch below reports
                    // that as a Lua error.
                    go = (UnityEngine.GameObject)go_v;
                }
                else
                {
                    LuaStatic.traceback(L, "Touch #2 must be GameObject");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                msgh.Touch(go);
                return 0;
            }
            catch (Exception e)
            {
                error = e.ToString();
            }
            LuaStatic.traceback(L, error);
            LuaDLL.lua_error(L);
            return 1;
        }
    }

}
