/*
 * Signatures for native functions and chunk readers that take a Lua state pointer, thread status
 * codes, and the record a chunk reader fills.
 */
using System;

namespace LuaInterface
{
	public delegate int LuaCSFunction(IntPtr luaState);

	public delegate string LuaChunkReader(IntPtr luaState, ref ReaderInfo data, ref uint size);

	public enum LuaThreadStatus
	{
		LUA_YIELD = 1,
		LUA_ERRRUN = 2,
		LUA_ERRSYNTAX = 3,
		LUA_ERRMEM = 4,
		LUA_ERRERR = 5
	}

	public struct ReaderInfo
	{
		public string chunkData;
		public bool finished;
	}
}
