/*
 * Gives Lua read-only access to Unity's SystemInfo. Each get_ function ignores its Lua arguments,
 * reads one SystemInfo property at call time and pushes it as a Lua string, integer or boolean,
 * returning 1 so Lua receives that single value. SupportsRenderTextureFormat is the only function
 * that reads an argument. Register collects every function under a field of the same name in a
 * table published as global mtSystemInfo, with a proxy global mtpSystemInfo whose __index falls
 * back to it. SetMtLink reads mtSystemInfo back to build the global SystemInfo, so it must run
 * after Register.
 */
using System;
using System.Collections.Generic;
namespace LuaInterface
{
	public class LuaSystemInfo
	{
		public LuaSystemInfo() {}
		/// <summary>
		/// Holds the same dictionary reference as LuaStatic.objs, not a copy.
		/// </summary>
		public static readonly Dictionary<long,object> objs=LuaStatic.objs;
		/// <summary>
		/// Nothing is cached on the C# side, so each call reflects whatever SystemInfo reports at
		/// that moment.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_operatingSystem(IntPtr L)
		{
			{LuaDLL.lua_pushstring(L,UnityEngine.SystemInfo.operatingSystem);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_processorType(IntPtr L)
		{
			{LuaDLL.lua_pushstring(L,UnityEngine.SystemInfo.processorType);}
			return 1;
		}
		/// <summary>
		/// pushinteger hands the C# int to Lua as a number, so Lua arithmetic and comparisons on
		/// the count work directly.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_processorCount(IntPtr L)
		{
			{LuaDLL.lua_pushinteger(L,UnityEngine.SystemInfo.processorCount);}
			return 1;
		}
		/// <summary>
		/// As with the other integer getters, no scaling or unit conversion happens here; Lua sees
		/// exactly the int SystemInfo returns.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_systemMemorySize(IntPtr L)
		{
			{LuaDLL.lua_pushinteger(L,UnityEngine.SystemInfo.systemMemorySize);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_graphicsMemorySize(IntPtr L)
		{
			{LuaDLL.lua_pushinteger(L,UnityEngine.SystemInfo.graphicsMemorySize);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_graphicsDeviceName(IntPtr L)
		{
			{LuaDLL.lua_pushstring(L,UnityEngine.SystemInfo.graphicsDeviceName);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_graphicsDeviceVendor(IntPtr L)
		{
			{LuaDLL.lua_pushstring(L,UnityEngine.SystemInfo.graphicsDeviceVendor);}
			return 1;
		}
		/// <summary>
		/// Device and vendor IDs arrive in Lua as plain numbers, so Lua code must format them
		/// itself if it needs text such as hex.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_graphicsDeviceID(IntPtr L)
		{
			{LuaDLL.lua_pushinteger(L,UnityEngine.SystemInfo.graphicsDeviceID);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_graphicsDeviceVendorID(IntPtr L)
		{
			{LuaDLL.lua_pushinteger(L,UnityEngine.SystemInfo.graphicsDeviceVendorID);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_graphicsDeviceVersion(IntPtr L)
		{
			{LuaDLL.lua_pushstring(L,UnityEngine.SystemInfo.graphicsDeviceVersion);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_graphicsShaderLevel(IntPtr L)
		{
			{LuaDLL.lua_pushinteger(L,UnityEngine.SystemInfo.graphicsShaderLevel);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_graphicsPixelFillrate(IntPtr L)
		{
			{LuaDLL.lua_pushinteger(L,UnityEngine.SystemInfo.graphicsPixelFillrate);}
			return 1;
		}
		/// <summary>
		/// pushboolean yields Lua true or false, so scripts test the result with a plain if;
		/// comparing it to 1 or 0 never matches, because Lua does not equate booleans with numbers.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsShadows(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supportsShadows);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsRenderTextures(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supportsRenderTextures);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsRenderToCubemap(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supportsRenderToCubemap);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsImageEffects(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supportsImageEffects);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supports3DTextures(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supports3DTextures);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsComputeShaders(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supportsComputeShaders);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsInstancing(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supportsInstancing);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsSparseTextures(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supportsSparseTextures);}
			return 1;
		}
		/// <summary>
		/// Pushed as a number, unlike the boolean supports getters around it.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportedRenderTargetCount(IntPtr L)
		{
			{LuaDLL.lua_pushinteger(L,UnityEngine.SystemInfo.supportedRenderTargetCount);}
			return 1;
		}
		/// <summary>
		/// Despite the supports prefix, this value is pushed with pushinteger, and every number,
		/// including 0, counts as true in Lua. Scripts must compare it, for example with &gt; 0,
		/// rather than test it directly in an if.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsStencil(IntPtr L)
		{
			{LuaDLL.lua_pushinteger(L,UnityEngine.SystemInfo.supportsStencil);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsVertexPrograms(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supportsVertexPrograms);}
			return 1;
		}
		/// <summary>
		/// The enum is cast to its underlying int before pushing, so Lua receives a number rather
		/// than a name and must compare against the numeric enum values.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_npotSupport(IntPtr L)
		{
			{LuaDLL.lua_pushinteger(L,(int)UnityEngine.SystemInfo.npotSupport);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_deviceUniqueIdentifier(IntPtr L)
		{
			{LuaDLL.lua_pushstring(L,UnityEngine.SystemInfo.deviceUniqueIdentifier);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_deviceName(IntPtr L)
		{
			{LuaDLL.lua_pushstring(L,UnityEngine.SystemInfo.deviceName);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_deviceModel(IntPtr L)
		{
			{LuaDLL.lua_pushstring(L,UnityEngine.SystemInfo.deviceModel);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsAccelerometer(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supportsAccelerometer);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsGyroscope(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supportsGyroscope);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsLocationService(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supportsLocationService);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_supportsVibration(IntPtr L)
		{
			{LuaDLL.lua_pushboolean(L,UnityEngine.SystemInfo.supportsVibration);}
			return 1;
		}
		/// <summary>
		/// Same enum-to-int conversion as get_npotSupport.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_deviceType(IntPtr L)
		{
			{LuaDLL.lua_pushinteger(L,(int)UnityEngine.SystemInfo.deviceType);}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_maxTextureSize(IntPtr L)
		{
			{LuaDLL.lua_pushinteger(L,UnityEngine.SystemInfo.maxTextureSize);}
			return 1;
		}
		/// <summary>
		/// Argument 1 is taken as an integer and cast to RenderTextureFormat, and Unity's answer
		/// comes back to Lua as a boolean.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SupportsRenderTextureFormat(IntPtr L)
		{
			// This zero default is overwritten on the next line.
			UnityEngine.RenderTextureFormat arg0=(UnityEngine.RenderTextureFormat)0;
			// lua_tointeger yields 0 for nil or a value not convertible to a number, so a missing
			// argument queries format 0. Any integer is cast without a range check, since C#
			// allows enum values outside the declared members.
			arg0=(UnityEngine.RenderTextureFormat)LuaDLL.lua_tointeger(L,1);
			{bool __cl_gen_ret = UnityEngine.SystemInfo.SupportsRenderTextureFormat(arg0);
				LuaDLL.lua_pushboolean(L, __cl_gen_ret);}
			return 1;
		}
		/// <summary>
		/// Fetches argument 1 through Funcs.GetObj and requires a SystemInfo. A null or wrongly
		/// typed value traces "nullobj call" and raises a Lua error. Otherwise an empty table is
		/// pushed before LuaDump.DumpValue is called with the name SystemInfo and depth 0, and the
		/// top stack value is returned.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			UnityEngine.SystemInfo metamodel=Funcs.GetObj(L, 1) as UnityEngine.SystemInfo;
			if(metamodel==null){
				LuaStatic.traceback(L,"nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh dictionary for each call, so nothing from an earlier dump carries into this
			// one.
			Dictionary<object,bool> look=new Dictionary<object,bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L,metamodel,"SystemInfo",0,look);
			return 1;
		}
		
		/// <summary>
		/// Builds the method table on the stack, stores it as mtSystemInfo, wraps it in the proxy,
		/// then pops it.
		/// </summary>
		public static void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L,get_operatingSystem);LuaDLL.lua_setfield(L, -2, "get_operatingSystem");
			LuaDLL.lua_pushstdcallcfunction(L,get_processorType);LuaDLL.lua_setfield(L, -2, "get_processorType");
			LuaDLL.lua_pushstdcallcfunction(L,get_processorCount);LuaDLL.lua_setfield(L, -2, "get_processorCount");
			LuaDLL.lua_pushstdcallcfunction(L,get_systemMemorySize);LuaDLL.lua_setfield(L, -2, "get_systemMemorySize");
			LuaDLL.lua_pushstdcallcfunction(L,get_graphicsMemorySize);LuaDLL.lua_setfield(L, -2, "get_graphicsMemorySize");
			LuaDLL.lua_pushstdcallcfunction(L,get_graphicsDeviceName);LuaDLL.lua_setfield(L, -2, "get_graphicsDeviceName");
			LuaDLL.lua_pushstdcallcfunction(L,get_graphicsDeviceVendor);LuaDLL.lua_setfield(L, -2, "get_graphicsDeviceVendor");
			LuaDLL.lua_pushstdcallcfunction(L,get_graphicsDeviceID);LuaDLL.lua_setfield(L, -2, "get_graphicsDeviceID");
			LuaDLL.lua_pushstdcallcfunction(L,get_graphicsDeviceVendorID);LuaDLL.lua_setfield(L, -2, "get_graphicsDeviceVendorID");
			LuaDLL.lua_pushstdcallcfunction(L,get_graphicsDeviceVersion);LuaDLL.lua_setfield(L, -2, "get_graphicsDeviceVersion");
			LuaDLL.lua_pushstdcallcfunction(L,get_graphicsShaderLevel);LuaDLL.lua_setfield(L, -2, "get_graphicsShaderLevel");
			LuaDLL.lua_pushstdcallcfunction(L,get_graphicsPixelFillrate);LuaDLL.lua_setfield(L, -2, "get_graphicsPixelFillrate");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsShadows);LuaDLL.lua_setfield(L, -2, "get_supportsShadows");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsRenderTextures);LuaDLL.lua_setfield(L, -2, "get_supportsRenderTextures");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsRenderToCubemap);LuaDLL.lua_setfield(L, -2, "get_supportsRenderToCubemap");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsImageEffects);LuaDLL.lua_setfield(L, -2, "get_supportsImageEffects");
			LuaDLL.lua_pushstdcallcfunction(L,get_supports3DTextures);LuaDLL.lua_setfield(L, -2, "get_supports3DTextures");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsComputeShaders);LuaDLL.lua_setfield(L, -2, "get_supportsComputeShaders");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsInstancing);LuaDLL.lua_setfield(L, -2, "get_supportsInstancing");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsSparseTextures);LuaDLL.lua_setfield(L, -2, "get_supportsSparseTextures");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportedRenderTargetCount);LuaDLL.lua_setfield(L, -2, "get_supportedRenderTargetCount");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsStencil);LuaDLL.lua_setfield(L, -2, "get_supportsStencil");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsVertexPrograms);LuaDLL.lua_setfield(L, -2, "get_supportsVertexPrograms");
			LuaDLL.lua_pushstdcallcfunction(L,get_npotSupport);LuaDLL.lua_setfield(L, -2, "get_npotSupport");
			LuaDLL.lua_pushstdcallcfunction(L,get_deviceUniqueIdentifier);LuaDLL.lua_setfield(L, -2, "get_deviceUniqueIdentifier");
			LuaDLL.lua_pushstdcallcfunction(L,get_deviceName);LuaDLL.lua_setfield(L, -2, "get_deviceName");
			LuaDLL.lua_pushstdcallcfunction(L,get_deviceModel);LuaDLL.lua_setfield(L, -2, "get_deviceModel");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsAccelerometer);LuaDLL.lua_setfield(L, -2, "get_supportsAccelerometer");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsGyroscope);LuaDLL.lua_setfield(L, -2, "get_supportsGyroscope");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsLocationService);LuaDLL.lua_setfield(L, -2, "get_supportsLocationService");
			LuaDLL.lua_pushstdcallcfunction(L,get_supportsVibration);LuaDLL.lua_setfield(L, -2, "get_supportsVibration");
			LuaDLL.lua_pushstdcallcfunction(L,get_deviceType);LuaDLL.lua_setfield(L, -2, "get_deviceType");
			LuaDLL.lua_pushstdcallcfunction(L,get_maxTextureSize);LuaDLL.lua_setfield(L, -2, "get_maxTextureSize");
			LuaDLL.lua_pushstdcallcfunction(L,SupportsRenderTextureFormat);LuaDLL.lua_setfield(L, -2, "SupportsRenderTextureFormat");
			// unbind is bound to LuaStatic.removeGameObjectFrameCache, the same entry the other
			// bindings register.
			LuaDLL.lua_pushstdcallcfunction(L,LuaStatic.removeGameObjectFrameCache);LuaDLL.lua_setfield(L, -2, "unbind");
			// lua_setglobal consumes only the copy, so the method table stays on top for the proxy
			// step.
			LuaDLL.lua_pushvalue(L, -1);LuaDLL.lua_setglobal(L, "mtSystemInfo");
			LuaDLL.lua_newtable(L);
			// The proxy itself stays empty; every lookup on mtpSystemInfo falls through __index to
			// the method table.
			LuaDLL.lua_pushvalue(L, -2);LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpSystemInfo");
			LuaDLL.lua_pop(L, 1);
		}
		
		/// <summary>
		/// Depends on global mtSystemInfo from Register and on a global Lua function createcstable.
		/// </summary>
		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtSystemInfo");
			// This table receives the name, __gc and __towatch fields and ends up as global
			// SystemInfo.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "SystemInfo");LuaDLL.lua_setfield(L, -2, "name");
			// __gc goes to LuaStatic.GameObjectGC, the same handler the other bindings install.
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			// Each pushvalue(-4) reaches past the values pushed so far, so createcstable is called
			// with mtSystemInfo, the named table and the fresh empty table, in that order. pcall
			// consumes the function and its three arguments and keeps no results.
			LuaDLL.lua_getglobal(L, "createcstable");LuaDLL.lua_pushvalue(L, -4);LuaDLL.lua_pushvalue(L, -4);LuaDLL.lua_pushvalue(L, -4);LuaDLL.lua_pcall(L, 3, 0, 0);
			// Pops the fresh table and makes it the metatable of the named table beneath it.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "SystemInfo");
			// Removes mtSystemInfo, fetched at the start, from the stack.
			LuaDLL.lua_pop(L, 1);
		}
	}
}
