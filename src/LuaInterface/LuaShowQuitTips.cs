/*
 * Exposes a ShowQuitTips component's ShowQuitHint method to Lua, along with a nil check and a
 * debug dump. Register publishes the method table as mtShowQuitTips and a proxy mtpShowQuitTips
 * whose __index points to it. SetMtLink, called later, chains that table to mtpMonoBehaviour and
 * publishes the global ShowQuitTips.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace LuaInterface
{
	public class LuaShowQuitTips
	{
        /// <summary>
        /// This aliases LuaStatic's dictionary of wrapped objects, keyed by userdata address.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ShowQuitHint(IntPtr L)
        {
            // Argument 1 must resolve to a live ShowQuitTips; anything else raises a Lua error
            // with a traceback instead of calling the method.
            ShowQuitTips o = Funcs.GetObj( L, 1 ) as ShowQuitTips;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            
            o.ShowQuitHint(  );
            
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            ShowQuitTips o = Funcs.GetObj( L, 1 ) as ShowQuitTips;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            Dictionary<object, bool> record = new Dictionary<object, bool>();
            LuaDLL.lua_newtable( L );
            LuaDump.DumpValue(L, o, "ShowQuitTips", 0, record);
            return 1;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr hPtr = LuaDLL.lua_touserdata(L, 1);
            ShowQuitTips o = null;
            object theObj = null;
            // An unknown address counts as nil, and Unity's == overload makes a destroyed
            // component read as nil too.
            if (objs.TryGetValue(hPtr.ToInt64(),out theObj)) {
                o = (ShowQuitTips)theObj;
                LuaDLL.lua_pushboolean(L, (o == null) ? true : false);
            } else {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

		public static void Register(System.IntPtr L)
		{
			
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ShowQuitHint));
			LuaDLL.lua_setfield(L, -2, "ShowQuitHint");

			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			
			// The copy is consumed by lua_setglobal, so the proxy's __index at 296 still finds the
			// method table at -2.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtShowQuitTips");
			
			LuaDLL.lua_newtable(L);
			
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpShowQuitTips");
			
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(System.IntPtr L) {
			LuaDLL.lua_getglobal(L, "mtShowQuitTips");
			
			// Lookups that miss on this table fall through to the metatable's __index, so
			// MonoBehaviour methods are reached from here.
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "ShowQuitTips");
			LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( __towatch ) );
            LuaDLL.lua_setfield( L, -2, "__towatch" );

			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
		    // Each copy from -4 takes the next of the method table, meta table and new table, and
		    // passes them to createcstable in that order.
		    LuaDLL.lua_pushvalue (L, -4);
            LuaDLL.lua_pushvalue (L, -4);
            LuaDLL.lua_pushvalue (L, -4);
            LuaDLL.lua_pcall (L, 3, 0, 0);
            
            // The new table becomes the meta table's metatable, the meta table is stored as the
            // global, and the final pop removes the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "ShowQuitTips");

			LuaDLL.lua_pop(L, 1);
		}
	}
}
