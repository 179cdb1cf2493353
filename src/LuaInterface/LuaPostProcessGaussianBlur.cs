/*
 * Exposes PostProcessGaussianBlur to Lua. Callbacks read and write blurSize, blurLev and
 * postProcessShader on the object in stack slot 1, and get_isnil checks the shared objs registry.
 * Register publishes the method table as mtPostProcessGaussianBlur with proxy
 * mtpPostProcessGaussianBlur. SetMtLink chains that table to mtpPostProcessBase instead of the
 * MonoBehaviour proxy, so LuaPostProcessBase.Register must have run first. Names missing here,
 * such as CheckCapacity, then resolve through the PostProcessBase table.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

namespace LuaInterface
{
	public class LuaPostProcessGaussianBlur
	{
		public LuaPostProcessGaussianBlur()
		{
		}

		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_blurSize(IntPtr L)
		{
			PostProcessGaussianBlur obj = Funcs.GetObj(L, 1) as PostProcessGaussianBlur;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The float widens to a Lua number without loss; blurLev is returned the same way.
			LuaDLL.lua_pushnumber(L, obj.blurSize);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_blurSize(IntPtr L)
		{
			PostProcessGaussianBlur obj = Funcs.GetObj(L, 1) as PostProcessGaussianBlur;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// lua_tonumber gives 0 for a non-numeric argument, and the double is narrowed to
			// float, so 0.1 is stored as the nearest float, about 0.100000001; set_blurLev behaves
			// alike.
			obj.blurSize = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_blurLev(IntPtr L)
		{
			PostProcessGaussianBlur obj = Funcs.GetObj(L, 1) as PostProcessGaussianBlur;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushnumber(L, obj.blurLev);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_blurLev(IntPtr L)
		{
			PostProcessGaussianBlur obj = Funcs.GetObj(L, 1) as PostProcessGaussianBlur;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.blurLev = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_postProcessShader(IntPtr L)
		{
			PostProcessGaussianBlur obj = Funcs.GetObj(L, 1) as PostProcessGaussianBlur;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A null shader is handed on without the "Shader" type name; otherwise the Shader is
			// pushed under that name. Either way one value is returned.
			if (null == obj.postProcessShader)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.postProcessShader, "Shader");
			}
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_postProcessShader(IntPtr L)
		{
			PostProcessGaussianBlur obj = Funcs.GetObj(L, 1) as PostProcessGaussianBlur;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// nil or no argument clears the shader; any other value must be a Shader, or the
			// reference cast throws InvalidCastException.
			if (LuaDLL.lua_isnoneornil(L, 2))
			{
				obj.postProcessShader = null;
			}
			else
			{
				obj.postProcessShader = (Shader)Funcs.GetObj(L, 2);
			}
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			PostProcessGaussianBlur obj = Funcs.GetObj(L, 1) as PostProcessGaussianBlur;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh cache per call; the new table sits on the stack while DumpValue runs under
			// the name PostProcessGaussianBlur.
			Dictionary<object, bool> cache = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "PostProcessGaussianBlur", 0, cache);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			long id = LuaDLL.lua_touserdata(L, 1).ToInt64();
			PostProcessGaussianBlur obj = null;
			object o = null;
			// The userdata address is the key; an absent key or a null entry both push true.
			if (objs.TryGetValue(id, out o))
			{
				obj = (PostProcessGaussianBlur)o;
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
			LuaDLL.lua_pushstdcallcfunction(L, get_blurSize);
			LuaDLL.lua_setfield(L, -2, "get_blurSize");
			LuaDLL.lua_pushstdcallcfunction(L, set_blurSize);
			LuaDLL.lua_setfield(L, -2, "set_blurSize");
			LuaDLL.lua_pushstdcallcfunction(L, get_blurLev);
			LuaDLL.lua_setfield(L, -2, "get_blurLev");
			LuaDLL.lua_pushstdcallcfunction(L, set_blurLev);
			LuaDLL.lua_setfield(L, -2, "set_blurLev");
			LuaDLL.lua_pushstdcallcfunction(L, get_postProcessShader);
			LuaDLL.lua_setfield(L, -2, "get_postProcessShader");
			LuaDLL.lua_pushstdcallcfunction(L, set_postProcessShader);
			LuaDLL.lua_setfield(L, -2, "set_postProcessShader");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");

			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");

			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtPostProcessGaussianBlur");

			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpPostProcessGaussianBlur");

			LuaDLL.lua_pop(L, 1);
		}

		static public void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtPostProcessGaussianBlur");
			// The base link: T's metatable is the PostProcessBase proxy, so lookups that miss here
			// go to the PostProcessBase table, which its own SetMtLink chains on to MonoBehaviour.
			LuaDLL.lua_getglobal(L, "mtpPostProcessBase");
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);

			LuaDLL.lua_pushstring(L, "PostProcessGaussianBlur");
			LuaDLL.lua_setfield(L, -2, "name");

			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");

			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");

			// The three pushvalue(-4) calls each copy the entry four from the top, giving
			// createcstable(T, M, C); C then becomes M's metatable and M the global
			// PostProcessGaussianBlur.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "PostProcessGaussianBlur");

			// Removes T, leaving the stack as it was on entry.
			LuaDLL.lua_pop(L, 1);
		}
	}
}
