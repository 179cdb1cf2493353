/*
 * Defines the Lua pseudo-indices, the no-reference value, a callback marker attribute, and a
 * holder whose function reference defaults to -2, the same value as LUA_NOREF.
 */
using UnityEngine;
using System;

using Debug = UnityEngine.Debug; //其实没用，只是为了在编辑器里能跳转回来……

namespace LuaInterface
{
	public class MonoPInvokeCallbackAttribute : System.Attribute
	{
		private Type type;
		public MonoPInvokeCallbackAttribute(Type t) { type = t; }
	}

	public sealed class LuaIndexes
	{
		public static int LUA_REGISTRYINDEX = -10000;
		public static int LUA_ENVIRONINDEX = -10001;
		public static int LUA_GLOBALSINDEX = -10002;
	}
	
	public sealed class LUAREF
	{
		public static int LUA_NOREF = -2;
	}

	public class LUACALLBACKFUNC
	{
		public int funcRef;
		public LUACALLBACKFUNC(int func = -2)
		{
			funcRef = func;
		}
	}
}
