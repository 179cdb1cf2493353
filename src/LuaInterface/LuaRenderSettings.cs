/*
 * Exposes Unity's global render settings (ambient light, flares, fog, halo strength and skybox) to
 * Lua as get_ and set_ function pairs. The properties are static, so every accessor reads or
 * writes RenderSettings directly, and setters take their value from stack slot 1 instead of after
 * a self argument. Register stores the functions in a table published as mtRenderSettings and
 * creates the mtpRenderSettings proxy whose __index points at it. SetMtLink reads mtRenderSettings
 * back, so it must run after Register; it chains that table to mtpObject and publishes a global
 * RenderSettings table with name, __gc and __towatch entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;



namespace LuaInterface
{
	public class LuaRenderSettings
	{
		public LuaRenderSettings() { }
		
		/// <summary>
		/// Same dictionary instance as LuaStatic.objs; only get_isnil reads it.
		/// </summary>
		public static readonly Dictionary<Int64, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_ambientLight(IntPtr L)
		{
			LuaStatic.addGameObject2Lua(L, RenderSettings.ambientLight, "Color");
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_ambientLight(IntPtr L)
		{
			// The value is in slot 1 because there is no self argument; nil or a missing argument
			// resets the light to default(Color), which has all components zero.
			if (!LuaDLL.lua_isnoneornil(L, 1))
			{
				// Unboxing cast: the wrapped object must be exactly a Color, otherwise
				// InvalidCastException is thrown.
				RenderSettings.ambientLight = (Color)Funcs.GetObj(L, 1);
			}
			else
			{
				RenderSettings.ambientLight = default(Color);
			}
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_flareFadeSpeed(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, RenderSettings.flareFadeSpeed);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_flareFadeSpeed(IntPtr L)
		{
			// lua_tonumber gives 0 for a value that is not a number or numeric string, so a bad
			// argument sets the speed to 0; the double is narrowed to float.
			RenderSettings.flareFadeSpeed = (float)LuaDLL.lua_tonumber(L, 1);
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_flareStrength(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, RenderSettings.flareStrength);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_flareStrength(IntPtr L)
		{
			RenderSettings.flareStrength = (float)LuaDLL.lua_tonumber(L, 1);
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_fog(IntPtr L)
		{
			LuaDLL.lua_pushboolean(L, RenderSettings.fog);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_fog(IntPtr L)
		{
			// Lua truthiness applies: only nil and false turn fog off, so 0 or an empty string
			// enables it.
			RenderSettings.fog = LuaDLL.lua_toboolean(L, 1);
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_fogColor(IntPtr L)
		{
			LuaStatic.addGameObject2Lua(L, RenderSettings.fogColor, "Color");
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_fogColor(IntPtr L)
		{
			if (!LuaDLL.lua_isnoneornil(L, 1))
			{
				RenderSettings.fogColor = (Color)Funcs.GetObj(L, 1);
			}
			else
			{
				// As with ambient light, nil clears the colour to default(Color) rather than
				// leaving it unchanged.
				RenderSettings.fogColor = default(Color);
			}
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_fogDensity(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, RenderSettings.fogDensity);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_fogDensity(IntPtr L)
		{
			RenderSettings.fogDensity = (float)LuaDLL.lua_tonumber(L, 1);
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_fogEndDistance(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, RenderSettings.fogEndDistance);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_fogEndDistance(IntPtr L)
		{
			RenderSettings.fogEndDistance = (float)LuaDLL.lua_tonumber(L, 1);
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_fogMode(IntPtr L)
		{
			// FogMode is sent as its underlying integer, so Lua code compares against the enum's
			// numeric values.
			LuaDLL.lua_pushinteger(L, (int)RenderSettings.fogMode);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_fogMode(IntPtr L)
		{
			// The integer is cast to FogMode without a range check, and lua_tointeger returns 0
			// for a non-number, so a bad argument selects the enum value 0.
			RenderSettings.fogMode = (FogMode)LuaDLL.lua_tointeger(L, 1);
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_fogStartDistance(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, RenderSettings.fogStartDistance);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_fogStartDistance(IntPtr L)
		{
			// Start and end distances are set independently; nothing here keeps start below end.
			RenderSettings.fogStartDistance = (float)LuaDLL.lua_tonumber(L, 1);
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_haloStrength(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, RenderSettings.haloStrength);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_haloStrength(IntPtr L)
		{
			RenderSettings.haloStrength = (float)LuaDLL.lua_tonumber(L, 1);
			return 0;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_skybox(IntPtr L)
		{
			// A missing skybox goes through the same call with a null object and an empty type
			// name, so Lua gets the helper's null result rather than a Material wrapper.
			if (RenderSettings.skybox == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, RenderSettings.skybox, "Material");
			}
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_skybox(IntPtr L)
		{
			// nil removes the skybox; any other value must be a Material or the cast throws.
			if (!LuaDLL.lua_isnoneornil(L, 1))
			{
				RenderSettings.skybox = (Material)Funcs.GetObj(L, 1);
			}
			else
			{
				RenderSettings.skybox = null;
			}
			return 0;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			// Resolves slot 1 with an as-cast; anything that is not a RenderSettings instance
			// raises a Lua error after a traceback.
			RenderSettings obj = Funcs.GetObj(L, 1) as RenderSettings;

			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			// A fresh dictionary per call, so no dump state carries over from earlier watches.
			Dictionary<object, bool> temp = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			
			LuaDump.DumpValue(L, obj, "RenderSettings", 0, temp);
			
			return 1;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			IntPtr parameter0 = LuaDLL.lua_touserdata(L, 1);
			RenderSettings obj = null;
			object reference = null;

			// Absent addresses report true, matching a stored null.
			if (objs.TryGetValue(parameter0.ToInt64(), out reference))
			{
				obj = (RenderSettings)reference;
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

			LuaDLL.lua_newtable(L);
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_ambientLight));
			LuaDLL.lua_setfield(L, -2, "get_ambientLight");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_ambientLight));
			LuaDLL.lua_setfield(L, -2, "set_ambientLight");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_flareFadeSpeed));
			LuaDLL.lua_setfield(L, -2, "get_flareFadeSpeed");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_flareFadeSpeed));
			LuaDLL.lua_setfield(L, -2, "set_flareFadeSpeed");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_flareStrength));
			LuaDLL.lua_setfield(L, -2, "get_flareStrength");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_flareStrength));
			LuaDLL.lua_setfield(L, -2, "set_flareStrength");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_fog));
			LuaDLL.lua_setfield(L, -2, "get_fog");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_fog));
			LuaDLL.lua_setfield(L, -2, "set_fog");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_fogColor));
			LuaDLL.lua_setfield(L, -2, "get_fogColor");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_fogColor));
			LuaDLL.lua_setfield(L, -2, "set_fogColor");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_fogDensity));
			LuaDLL.lua_setfield(L, -2, "get_fogDensity");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_fogDensity));
			LuaDLL.lua_setfield(L, -2, "set_fogDensity");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_fogEndDistance));
			LuaDLL.lua_setfield(L, -2, "get_fogEndDistance");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_fogEndDistance));
			LuaDLL.lua_setfield(L, -2, "set_fogEndDistance");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_fogMode));
			LuaDLL.lua_setfield(L, -2, "get_fogMode");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_fogMode));
			LuaDLL.lua_setfield(L, -2, "set_fogMode");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_fogStartDistance));
			LuaDLL.lua_setfield(L, -2, "get_fogStartDistance");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_fogStartDistance));
			LuaDLL.lua_setfield(L, -2, "set_fogStartDistance");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_haloStrength));
			LuaDLL.lua_setfield(L, -2, "get_haloStrength");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_haloStrength));
			LuaDLL.lua_setfield(L, -2, "set_haloStrength");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_skybox));
			LuaDLL.lua_setfield(L, -2, "get_skybox");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_skybox));
			LuaDLL.lua_setfield(L, -2, "set_skybox");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			// The stack is [methods, methods], so setglobal can take one copy; the other becomes
			// the __index target of mtpRenderSettings before the final pop empties the stack
			// again.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtRenderSettings");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpRenderSettings");
			LuaDLL.lua_pop(L, 1);
		}
		
		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtRenderSettings");
			// Chained to mtpObject rather than mtpMonoBehaviour as RTT and RealTime are; names
			// missing from mtRenderSettings are looked up through that metatable's __index.
			LuaDLL.lua_getglobal(L, "mtpObject");
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "RenderSettings");
			LuaDLL.lua_setfield(L, -2, "name");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// With the stack at [mtRenderSettings, name table, new table, createcstable], each
			// pushvalue -4 copies the next of the first three, giving createcstable those three
			// arguments in order; pcall discards any results.
			LuaDLL.lua_pushvalue(L, -4);
	        LuaDLL.lua_pushvalue(L, -4);
	        LuaDLL.lua_pushvalue(L, -4);
	        LuaDLL.lua_pcall(L, 3, 0, 0);
			// The new table becomes the name table's metatable, setglobal publishes the name table
			// as RenderSettings, and the pop drops mtRenderSettings to restore the stack.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "RenderSettings");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
