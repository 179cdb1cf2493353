/*
 * Exposes a UI2DSpriteAnimation component to Lua with no properties of its own. Register publishes
 * a method table holding only get_isnil and unbind, plus its proxy. SetMtLink runs after Register
 * and after MonoBehaviour's registration. It chains the table to mtpMonoBehaviour and publishes
 * the UI2DSpriteAnimation global through createcstable, using the same stack sequence as
 * LuaUI2DSprite.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
using System;

namespace LuaInterface
{
    public class LuaUI2DSpriteAnimation
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;


        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(System.IntPtr L)
        {
            // The as-cast combined with Unity's null comparison sends a missing, wrong-typed or
            // destroyed component to the error path.
            UI2DSpriteAnimation obj = Funcs.GetObj(L, 1) as UI2DSpriteAnimation;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            Dictionary<object, bool> watchedTable = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UI2DSpriteAnimation", 0, watchedTable);
            return 1;;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(System.IntPtr L)
		{
            System.IntPtr self = LuaDLL.lua_touserdata(L, 1);
            UI2DSpriteAnimation temp = null;
            object objTemp = null;
            // Pushes true when the userdata address is absent from the shared objs map, or when
            // the stored component is null or destroyed. No error is raised.
            if ( objs.TryGetValue(self.ToInt64(), out objTemp))
            {
                temp = (UI2DSpriteAnimation)objTemp;
                LuaDLL.lua_pushboolean(L, temp == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
		}
		
		public static void Register(System.IntPtr L)
		{
		    // With no accessors to add, the method table holds only get_isnil and unbind before it
		    // is stored as mtUI2DSpriteAnimation with the proxy mtpUI2DSpriteAnimation.
		    LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
		    LuaDLL.lua_pushvalue(L, -1);
		    LuaDLL.lua_setglobal(L, "mtUI2DSpriteAnimation");
		    LuaDLL.lua_newtable(L);
		    LuaDLL.lua_pushvalue(L, -2);
		    LuaDLL.lua_setfield(L, -2, "__index");
		    LuaDLL.lua_setglobal(L, "mtpUI2DSpriteAnimation");
		    LuaDLL.lua_pop(L, 1);
		}

        public static void SetMtLink(System.IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUI2DSpriteAnimation");
            // Makes mtpMonoBehaviour the metatable of the method table, so every other key is
            // looked up through the __index of that table.
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UI2DSpriteAnimation");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UI2DSpriteAnimation");
            LuaDLL.lua_pop(L, 1);
        }

	} // class LuaUI2DSpriteAnimation

} // namespace
