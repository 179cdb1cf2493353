/*
 * Creates one Lua state, replaces several Lua built-ins with C# callbacks, keeps a traceback
 * handler in the registry, and runs Lua code through that handler. The constructor works in a
 * fixed order: base libraries, a registry flag, the panic handler, the overridden globals, the
 * traceback reference, the createcstable helper, the Debug table, and finally the C# module loader
 * placed first in package.loaders. Preload requires modules through that loader, so it depends on
 * the constructor having finished. PCall and Call wrap each call with the handler stored at
 * errorFuncRef. The GetFunctionInfo and PCallWithFunctionInfo methods add a description of the
 * called value to error messages, using the Lua global FormatFunctionInfo.
 */
using UnityEngine;
using System;
using AOT;

namespace LuaInterface
{
	#region Base lua wrap
	/// <summary>
	/// Pairs a Lua field name with a callback so that LuaL_SetFuncs can install it.
	/// </summary>
	public struct LuaL_Reg
	{
		//Attention!!! We can not use string[] name 
		string name;
		LuaCSFunction func;

		public LuaL_Reg(string _name, LuaCSFunction _func)
		{
			name = _name;
			func = _func;
		}

		/// <summary>
		/// Adds each callback as a field of the global table named package, creating that table and
		/// publishing it when the global is nil. The stack ends balanced either way: a new table is
		/// consumed by lua_setglobal, and an existing one is popped. For example, when "Debug" is
		/// absent, a new table holding four functions becomes the global Debug.
		/// </summary>
		public static void LuaL_SetFuncs(IntPtr L, string package, LuaL_Reg[] funcs)
		{
			bool preload = true;
			LuaDLL.lua_getglobal(L, package);
			if (LuaDLL.lua_isnil(L, -1))
			{
				preload = false;
				LuaDLL.lua_newtable(L);
			}
			for (int i = 0; i < funcs.Length; ++i)
			{
				LuaDLL.lua_pushstdcallcfunction(L, funcs[i].func);
				LuaDLL.lua_setfield(L, -2, funcs[i].name);
			}
			if (!preload)
			{
				LuaDLL.lua_setglobal(L, package);
			}
			else
			{
				LuaDLL.lua_pop(L, 1);
			}
		}
	}
  
	public class LuaState : IDisposable
	{
		public IntPtr L;

		/// <summary>
		/// These delegates are kept in fields so they stay reachable for as long as this object
		/// does. Lua holds only a native function pointer, and a collected delegate would leave
		/// that pointer dangling.
		/// </summary>
		internal LuaCSFunction panicCallback;
		internal LuaCSFunction printFunction;
		internal LuaCSFunction pcallFunction;
		internal LuaCSFunction warnFunction;
		internal LuaCSFunction loadfileFunction;
		internal LuaCSFunction loaderFunction;
		internal LuaCSFunction dofileFunction;
		internal LuaCSFunction createuserdataFunction;
		internal LuaCSFunction userdataToNumberFunction;
		internal LuaCSFunction tracebackFunction;

		/// <summary>
		/// Registry reference to the traceback function; PCall and Call fetch the function by this
		/// number on every call.
		/// </summary>
		internal int errorFuncRef;

		internal LuaL_Reg[] GData_funcs;
		internal LuaL_Reg[] Debug_funcs;
		
		internal LuaL_Reg[] Animation_funcs;

		internal LuaL_Reg[] GameObject_funcs;

		internal LuaL_Reg[] Vector3_funcs;

		/// <summary>
		/// Lua source run once by the constructor. It defines the global createcstable, which the
		/// SetMtLink methods call to fill a class table and its metatable with indexers built from
		/// mt.
		/// </summary>
		string mtindex2 = @"
function createcstable(mt,cst,csmt)
	cst.__index  =   cs_index(mt)
	cst.__newindex = cs_newindex(mt)
	csmt.__index = csmt_index(mt)
	csmt.__newindex = csmt_newindex(mt);
end
";

		/// <summary>
		/// Modules loaded by Preload, which resolves them through the C# loader installed at the
		/// front of package.loaders.
		/// </summary>
		string preload = @"
require 'Types.Vector2'
require 'Types.Vector3'
require 'Types.Rect'
";

		public LuaState()
		{
			L = LuaDLL.luaL_newstate();
			LuaDLL.luaL_openlibs(L);

			LuaDLL.lua_pushstring(L, "LUAINTERFACE LOADED");
			LuaDLL.lua_pushboolean(L, true);
			// Sets registry["LUAINTERFACE LOADED"] = true, marking this state as initialised.
			LuaDLL.lua_settable(L, LuaIndexes.LUA_REGISTRYINDEX);

			panicCallback = new LuaCSFunction(LuaStatic.panic);
			// Unprotected errors go to LuaStatic.panic, which turns the message on top of the
			// stack into a LuaException.
			LuaDLL.lua_atpanic(L, panicCallback);

			warnFunction = new LuaCSFunction(LuaStatic.warn);
			LuaDLL.lua_pushstdcallcfunction(L, warnFunction);
			LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "warn");

			printFunction = new LuaCSFunction(LuaStatic.print);
			LuaDLL.lua_pushstdcallcfunction(L, printFunction);
			LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "print");

			pcallFunction = new LuaCSFunction(LuaStatic.pcall);
			LuaDLL.lua_pushstdcallcfunction(L, pcallFunction);
			LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "pcall");

			loadfileFunction = new LuaCSFunction(LuaStatic.loadfile);
			LuaDLL.lua_pushstdcallcfunction(L, loadfileFunction);
			LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "loadfile");

			dofileFunction = new LuaCSFunction(LuaStatic.dofile);
			LuaDLL.lua_pushstdcallcfunction(L, dofileFunction);
			LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "dofile");

			createuserdataFunction = new LuaCSFunction(LuaStatic.MakeLuaUserdata);
			LuaDLL.lua_pushstdcallcfunction(L, createuserdataFunction);
			LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "createuserdata");

			userdataToNumberFunction = new LuaCSFunction(LuaStatic.LuaUserdataToNumber);
			LuaDLL.lua_pushstdcallcfunction(L, userdataToNumberFunction);
			LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "userdataToNumber");

			tracebackFunction = new LuaCSFunction(LuaStatic.errorFunc_traceback);
			LuaDLL.lua_pushstdcallcfunction(L, tracebackFunction);
			// luaL_ref pops the traceback function and stores it in the registry, so it no longer
			// occupies the stack.
			errorFuncRef = LuaDLL.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
			
			// The helper chunk must load and run before any SetMtLink call. On failure the
			// constructor logs the error and returns early, which skips the Debug table and the
			// loader.
			if (LuaStatic.loadbuffer(L, mtindex2, "mtindex2") != 0 ||
				LuaDLL.lua_pcall(L, 0, -1, 0) != 0)
			{
				UnityEngine.Debug.Log("Init mtindex error");
				return;
			}
			
			Debug_funcs = new LuaL_Reg[]
			{
				new LuaL_Reg("GetObjectCount", LuaStatic.Debug_GetObjectCount),
				new LuaL_Reg("LogError", LuaStatic.Debug_LogError),
				new LuaL_Reg("LogWarning", LuaStatic.Debug_LogWarning),
				new LuaL_Reg("LogInfo", LuaStatic.Debug_LogInfo),
			};
			LuaL_Reg.LuaL_SetFuncs(L, "Debug", Debug_funcs);
			
			
			//Set Lua loader to load lua
			loaderFunction = new LuaCSFunction(LuaStatic.loader);
			LuaDLL.lua_pushstdcallcfunction(L, loaderFunction);
			//Move function to package.loaders[1]
			int oldTop = LuaDLL.lua_gettop(L);
			LuaDLL.lua_getfield(L, LuaIndexes.LUA_GLOBALSINDEX, "package");
			LuaDLL.lua_getfield(L, -1, "loaders");
			int loadersTable = LuaDLL.lua_gettop(L);
			// Moves every entry up one slot, starting from the end so nothing is overwritten
			// before it is copied. With 4 loaders, slots 5 to 2 receive slots 4 to 1, and slot 1
			// then gets the C# loader, so require tries BaseDir files first.
			for(int i = LuaDLL.luaL_getn(L, loadersTable) + 1; i > 1; --i)
			{
				LuaDLL.lua_rawgeti(L, loadersTable, i - 1);
				LuaDLL.lua_rawseti(L, loadersTable, i);
			}
			LuaDLL.lua_pushvalue(L, oldTop);
			LuaDLL.lua_rawseti(L, loadersTable, 1);
			//Remove cache stuff
			LuaDLL.lua_settop(L, 0);
		}

		/// <summary>
		/// Lua_Register.Register runs before Lua_Register.SetMtLink. In Luar_mover, SetMtLink reads
		/// globals such as mtr_mover and mtpMonoBehaviour, which a Register step must have created
		/// first.
		/// </summary>
		public void RegisterCSFuncs()
		{
			Lua_Register.Register(L);
			Lua_Register.SetMtLink(L);
			GUIScrollList.Register(L);
			ZENROVANInterface.Register(L);
			NativeLuaBridge.Init(L);
			UGCSDKInterface.Register(L);
			LuaProfilerHelper.Register(L);
		}

		public bool Preload()
		{
			return DoString(preload);
		}
		
		/// <summary>
		/// Setting L to zero after lua_close makes a second Close do nothing.
		/// </summary>
		public void Close()
		{
			if (L != IntPtr.Zero)
			{
				LuaDLL.lua_close(L);
				L = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Runs the overridable Dispose(bool), which is empty in this class, then forces a full
		/// collection and waits for finalizers. It does not close the Lua state; Close does that.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		public virtual void Dispose(bool dispose)
		{
		}

		public bool DoString(string chunk, bool popResult = true)
		{
			return DoString(chunk, "chunk", popResult);
		}

		/// <summary>
		/// Loads the chunk and runs it through PCall, keeping all results. On success the stack is
		/// reset to oldTop, which drops the results. A load failure also resets to oldTop, dropping
		/// the message. A runtime error is logged by PCall and its message is popped here, so the
		/// stack ends at oldTop in every case.
		/// </summary>
		public bool DoString(string chunk, string chunkName, bool popResult)
		{
			int oldTop = LuaDLL.lua_gettop(L);
			if (LuaStatic.loadbuffer(L, chunk, chunkName) == 0)
			{
				bool ok = PCall(0, -1);
				if (!ok)
				{
					LuaDLL.lua_pop(L, 1);
					return false;
				}

				LuaDLL.lua_settop(L, oldTop);
				return true;
			}

			LuaDLL.lua_settop(L, oldTop);
			return false;
		}

		/// <summary>
		/// Works like PCall but requests no results. On error it logs the message and pops it, so
		/// the stack shrinks by nArgs + 1 in every case.
		/// </summary>
		public void Call(int nArgs)
		{
			int top = LuaDLL.lua_gettop(L) - nArgs - 1;
			LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, errorFuncRef);

			LuaDLL.lua_insert(L, top + 1);
			int error = LuaDLL.lua_pcall(L, nArgs, 0, top + 1);
			LuaDLL.lua_remove(L, top + 1);

			if (error == 0)
				return;

			UnityEngine.Debug.LogError(LuaDLL.lua_tostring(L, -1));

			LuaDLL.lua_pop(L, 1);
		}

		/// <summary>
		/// Puts the handler under the function before calling. For example, [f, a, b] with nArgs 2
		/// gives top 0, and the handler goes to slot 1: [h, f, a, b]. After lua_pcall, removing
		/// slot 1 leaves either the results or the error message. On failure the message stays on
		/// the stack for the caller to pop.
		/// </summary>
		public bool PCall(int nArgs, int nResults)
		{
			int top = LuaDLL.lua_gettop(L) - nArgs - 1;
			LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, errorFuncRef);

			LuaDLL.lua_insert(L, top + 1);
			int error = LuaDLL.lua_pcall(L, nArgs, nResults, top + 1);
			LuaDLL.lua_remove(L, top + 1);

			if (error == 0)
				return true;

			UnityEngine.Debug.LogError(LuaDLL.lua_tostring(L, -1));

			return false;
		}

		/// <summary>
		/// Expects the value to describe on top of the stack. It calls FormatFunctionInfo with a
		/// copy of that value, then pops both the result (or the error message) and the value
		/// itself, so the value is consumed. If the global is not a function, the global and the
		/// value are popped.
		/// </summary>
		public string GetFunctionInfo()
		{
			LuaDLL.lua_getglobal(L, "FormatFunctionInfo");
			if (LuaDLL.lua_isfunction(L, -1))
			{
				LuaDLL.lua_pushvalue(L, -2);
				if (PCall(1, 1))
				{
					string info = LuaDLL.lua_tostring(L, -1);
					LuaDLL.lua_pop(L, 2);
					return info;
				}
				else
				{
					string err = LuaDLL.lua_tostring(L, -1);
					LuaDLL.lua_pop(L, 2);
					return err;
				}
			}
			else
			{
				LuaDLL.lua_pop(L, 2);
				return "failed to call FormatFunctionInfo";
			}
		}

		/// <summary>
		/// Passes callIdx as the argument instead of a stack value and pops only the result, so the
		/// stack is left as it was.
		/// </summary>
		public string GetFunctionInfo(int callIdx)
		{
			LuaDLL.lua_getglobal(L, "FormatFunctionInfo");
			if (LuaDLL.lua_isfunction(L, -1))
			{
				LuaDLL.lua_pushinteger(L, callIdx);
				if (PCall(1, 1))
				{
					string info = LuaDLL.lua_tostring(L, -1);
					LuaDLL.lua_pop(L, 1);
					return info;
				}
				else
				{
					string err = LuaDLL.lua_tostring(L, -1);
					LuaDLL.lua_pop(L, 1);
					return err;
				}
			}
			else
			{
				LuaDLL.lua_pop(L, 1);
				return "failed to call FormatFunctionInfo";
			}
		}

		/// <summary>
		/// Pushes the registry entry at index and hands it to GetFunctionInfo, which consumes it.
		/// </summary>
		public string GetRegistryFunctionInfo(int index)
		{
			LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, index);
			return GetFunctionInfo();
		}

		/// <summary>
		/// On failure, the error message is replaced by one that appends a description of the value
		/// then on top. Exactly one string remains where the message was.
		/// </summary>
		public bool PCallWithFunctionInfo(int nArgs, int nResults)
		{
		    bool ret = PCall(nArgs, nResults);
		    if(ret)
                return true;


			string origStack = LuaDLL.lua_tostring(L, -1);
			LuaDLL.lua_pop(L, 1);
			LuaDLL.lua_pushvalue(L, -1); // call string is at -1
			string funcInfo = GetFunctionInfo();
			origStack = string.Format("{0}\ncallback: {1}", origStack, funcInfo);
			LuaDLL.lua_pushstring(L, origStack);
			return false;
		}

		/// <summary>
		/// The description is gathered before PCall runs, because the call consumes the function
		/// and its arguments. On failure, the message is replaced by one with "callback:" and that
		/// description appended.
		/// </summary>
		public bool PCallWithFunctionInfoAndProfile(int nArgs, int nResults)
		{
			int oldTop = LuaDLL.lua_gettop(L);
			LuaDLL.lua_pushvalue(L, oldTop - nArgs - 1);// call function is at oldTop - nArgs - 1
			string funcInfo = GetFunctionInfo();
			bool ret = PCall(nArgs, nResults);
			if(ret)
				return true;

			string origStack = LuaDLL.lua_tostring(L, -1);
			LuaDLL.lua_pop(L, 1);
			origStack = string.Format("{0}\ncallback: {1}", origStack, funcInfo);
			LuaDLL.lua_pushstring(L, origStack);
			return false;
		}
	}
	#endregion lua wrap
}
