/*
 * Exposes PostProcessBase to Lua with a static CheckCapacity callback, a nil check against the
 * shared objs registry, and a method table published as mtPostProcessBase with proxy
 * mtpPostProcessBase. SetMtLink chains that table to mtpMonoBehaviour. The Gaussian blur binding
 * chains to mtpPostProcessBase, so Register here must run before that binding's SetMtLink.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

namespace LuaInterface
{
	public class LuaPostProcessBase
	{
		public LuaPostProcessBase()
		{
		}

		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int CheckCapacity(IntPtr L)
		{
			// Needs no self: nothing is read from the stack, and only the static result is pushed
			// as the single return value.
			bool o = PostProcessBase.CheckCapacity();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			PostProcessBase obj = Funcs.GetObj(L, 1) as PostProcessBase;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			Dictionary<object, bool> cache = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "PostProcessBase", 0, cache);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			long id = LuaDLL.lua_touserdata(L, 1).ToInt64();
			PostProcessBase obj = null;
			object o = null;
			if (objs.TryGetValue(id, out o))
			{
				obj = (PostProcessBase)o;
				// true is also pushed when the address is not in the registry at all.
				LuaDLL.lua_pushboolean(L, null == obj);
			}
			else
			{
				LuaDLL.lua_pushboolean(L, true);
			}
			return 1;
		}

		static public void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, CheckCapacity);
			LuaDLL.lua_setfield(L, -2, "CheckCapacity");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");

			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");

			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtPostProcessBase");

			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpPostProcessBase");

			LuaDLL.lua_pop(L, 1);
		}

		static public void SetMtLink(IntPtr L)
		{
			// Without this link T has no metatable, so names not defined here would find no
			// MonoBehaviour fallback.
			LuaDLL.lua_getglobal(L, "mtPostProcessBase");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);

			LuaDLL.lua_pushstring(L, "PostProcessBase");
			LuaDLL.lua_setfield(L, -2, "name");

			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");

			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");

			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "PostProcessBase");

			LuaDLL.lua_pop(L, 1);
		}
	}
}
