/*
 * Binds the effect cache manager to Lua. Instance members (RenderHide, the two count limits,
 * RequestFx, GiveBack, RemoveFx) read the manager from stack slot 1 and raise a Lua error when it
 * is missing. Static members (Instance, the lod levels, LodIndex and the lod cost counts) take
 * their arguments from slot 1 onward, with no self. Register publishes the method table as
 * mtFxCacheMan, with an __index wrapper in mtpFxCacheMan. SetMtLink then chains mtFxCacheMan to
 * mtpMonoBehaviour, so MonoBehaviour's tables must already be registered, and it publishes the
 * global FxCacheMan.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
	public class LuaFxCacheMan
	{
		public LuaFxCacheMan()
		{
		}

		/// <summary>
		/// Same dictionary instance as LuaStatic.objs, keyed by userdata address; get_isnil is its
		/// only reader here.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_Instance(IntPtr L)
		{
			// Static accessor with no self argument. A missing singleton is pushed through the
			// same null-wrapper call used elsewhere (null object, empty type name).
			if (FxCacheMan.Instance == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, FxCacheMan.Instance, "FxCacheMan");
			}
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_RenderHide(IntPtr L)
		{
			FxCacheMan obj = Funcs.GetObj(L, 1) as FxCacheMan;
			if (obj == null)
			{
				// lua_error raises the traceback message and does not return under Lua's error
				// handling, so the return only closes the branch.
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, obj.RenderHide);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_RenderHide(IntPtr L)
		{
			FxCacheMan obj = Funcs.GetObj(L, 1) as FxCacheMan;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// lua_toboolean follows Lua truthiness: only nil and false give false, so passing 0 or
			// an empty string turns RenderHide on.
			obj.RenderHide = LuaDLL.lua_toboolean(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_maxFxCount(IntPtr L)
		{
			FxCacheMan obj = Funcs.GetObj(L, 1) as FxCacheMan;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.maxFxCount);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_maxFxCount(IntPtr L)
		{
			FxCacheMan obj = Funcs.GetObj(L, 1) as FxCacheMan;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// lua_tointeger returns 0 for a missing or non-numeric second argument, so
			// set_maxFxCount(mgr) sets the limit to 0.
			obj.maxFxCount = LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_maxUnusedFxCount(IntPtr L)
		{
			FxCacheMan obj = Funcs.GetObj(L, 1) as FxCacheMan;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.maxUnusedFxCount);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_maxUnusedFxCount(IntPtr L)
		{
			FxCacheMan obj = Funcs.GetObj(L, 1) as FxCacheMan;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Same conversion as set_maxFxCount: an absent or non-numeric value stores 0.
			obj.maxUnusedFxCount = LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_lodLevel(IntPtr L)
		{
			// The lod levels are static fields. Getters ignore their arguments, and setters read
			// the new value from slot 1, not 2. mgr:set_lodLevel(2) therefore stores 0, because
			// slot 1 then holds the manager userdata; call set_lodLevel(2) instead.
			LuaDLL.lua_pushinteger(L, FxCacheMan.lodLevel);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_lodLevel(IntPtr L)
		{
			FxCacheMan.lodLevel = LuaDLL.lua_tointeger(L, 1);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_HighLodLevel(IntPtr L)
		{
			LuaDLL.lua_pushinteger(L, FxCacheMan.HighLodLevel);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_HighLodLevel(IntPtr L)
		{
			FxCacheMan.HighLodLevel = LuaDLL.lua_tointeger(L, 1);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_MidLodLevel(IntPtr L)
		{
			LuaDLL.lua_pushinteger(L, FxCacheMan.MidLodLevel);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_MidLodLevel(IntPtr L)
		{
			FxCacheMan.MidLodLevel = LuaDLL.lua_tointeger(L, 1);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_LodIndex(IntPtr L)
		{
			// LodIndex can only be read; Register adds no setter for it.
			LuaDLL.lua_pushinteger(L, FxCacheMan.LodIndex);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetMaxLodCostLevelCount(IntPtr L)
		{
			// lodIndex comes from slot 1 and costIndex from slot 2, with no self. Absent or
			// non-numeric values read as 0, so GetMaxLodCostLevelCount(1) queries lod 1, cost 0.
			int lodIndex = 0;
			lodIndex = LuaDLL.lua_tointeger(L, 1);
			int costIndex = 0;
			costIndex = LuaDLL.lua_tointeger(L, 2);
			int count = FxCacheMan.GetMaxLodCostLevelCount(lodIndex, costIndex);
			LuaDLL.lua_pushinteger(L, count);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SetMaxLodCostLevelCount(IntPtr L)
		{
			int lodIndex = 0;
			lodIndex = LuaDLL.lua_tointeger(L, 1);
			int costIndex = 0;
			costIndex = LuaDLL.lua_tointeger(L, 2);
			int count = 0;
			// count comes from slot 3, so a missing count stores 0. The setter pushes nothing and
			// returns 0 results.
			count = LuaDLL.lua_tointeger(L, 3);
			FxCacheMan.SetMaxLodCostLevelCount(lodIndex, costIndex, count);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetCurLodCostLevelCount(IntPtr L)
		{
			// Same argument layout as GetMaxLodCostLevelCount, delegated to
			// FxCacheMan.GetCurLodCostLevelCount.
			int lodIndex = 0;
			lodIndex = LuaDLL.lua_tointeger(L, 1);
			int costIndex = 0;
			costIndex = LuaDLL.lua_tointeger(L, 2);
			int count = FxCacheMan.GetCurLodCostLevelCount(lodIndex, costIndex);
			LuaDLL.lua_pushinteger(L, count);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SetCurLodCostLevelCount(IntPtr L)
		{
			// Same three-slot layout as SetMaxLodCostLevelCount, delegated to
			// FxCacheMan.SetCurLodCostLevelCount.
			int lodIndex = 0;
			lodIndex = LuaDLL.lua_tointeger(L, 1);
			int costIndex = 0;
			costIndex = LuaDLL.lua_tointeger(L, 2);
			int count = 0;
			count = LuaDLL.lua_tointeger(L, 3);
			FxCacheMan.SetCurLodCostLevelCount(lodIndex, costIndex, count);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int RequestFx(IntPtr L)
		{
			FxCacheMan obj = Funcs.GetObj(L, 1) as FxCacheMan;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			string fxPath = null;
			// Arguments: self, effect path in slot 2, layer in slot 3, which reads as 0 when
			// absent.
			fxPath = LuaDLL.lua_tostring(L, 2);
			int layer = 0;
			layer = LuaDLL.lua_tointeger(L, 3);
			FxOne fxOne = obj.RequestFx(fxPath, layer);
			// The type name defaults to the runtime class of the returned effect, so a subclass of
			// FxOne is wrapped under its own name. A string in slot 4 overrides it. lua_isstring
			// is also true for numbers, so a numeric fourth argument is used in its string form.
			string typeName = ((!(fxOne != null)) ? string.Empty : fxOne.GetType().Name);
			if (LuaDLL.lua_isstring(L, 4))
			{
				typeName = LuaDLL.lua_tostring(L, 4);
			}
			// A null result always gets the null wrapper with an empty name, even when slot 4
			// supplied a name.
			if (fxOne == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, fxOne, typeName);
			}
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GiveBack(IntPtr L)
		{
			FxCacheMan obj = Funcs.GetObj(L, 1) as FxCacheMan;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			FxOne onefx = null;
			// Nil or an absent slot 2 passes null on to GiveBack; any other value must cast to
			// FxOne or InvalidCastException is thrown.
			if (!LuaDLL.lua_isnoneornil(L, 2))
			{
				onefx = (FxOne)Funcs.GetObj(L, 2);
			}
			else
			{
				onefx = null;
			}
			obj.GiveBack(onefx);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int RemoveFx(IntPtr L)
		{
			FxCacheMan obj = Funcs.GetObj(L, 1) as FxCacheMan;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			FxOne fx = null;
			// Same nil-to-null handling as GiveBack before delegating to RemoveFx.
			if (!LuaDLL.lua_isnoneornil(L, 2))
			{
				fx = (FxOne)Funcs.GetObj(L, 2);
			}
			else
			{
				fx = null;
			}
			obj.RemoveFx(fx);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			FxCacheMan obj = Funcs.GetObj(L, 1) as FxCacheMan;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Pushes an empty table for LuaDump.DumpValue to fill from the manager, with a fresh
			// collect_objs dictionary for each call.
			Dictionary<object, bool> collect_objs = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "FxCacheMan", 0, collect_objs);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			IntPtr userdataAddr = LuaDLL.lua_touserdata(L, 1);
			FxCacheMan fxCacheMan = null;
			object obj = null;
			// Pushes true when the userdata address is absent from objs or its stored entry
			// compares equal to null.
			if (objs.TryGetValue(userdataAddr.ToInt64(), out obj))
			{
				fxCacheMan = (FxCacheMan)obj;
				LuaDLL.lua_pushboolean(L, fxCacheMan == null);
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
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.get_Instance));
			LuaDLL.lua_setfield(L, -2, "get_Instance");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.get_RenderHide));
			LuaDLL.lua_setfield(L, -2, "get_RenderHide");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.set_RenderHide));
			LuaDLL.lua_setfield(L, -2, "set_RenderHide");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.get_maxFxCount));
			LuaDLL.lua_setfield(L, -2, "get_maxFxCount");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.set_maxFxCount));
			LuaDLL.lua_setfield(L, -2, "set_maxFxCount");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.get_maxUnusedFxCount));
			LuaDLL.lua_setfield(L, -2, "get_maxUnusedFxCount");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.set_maxUnusedFxCount));
			LuaDLL.lua_setfield(L, -2, "set_maxUnusedFxCount");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.get_lodLevel));
			LuaDLL.lua_setfield(L, -2, "get_lodLevel");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.set_lodLevel));
			LuaDLL.lua_setfield(L, -2, "set_lodLevel");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.get_HighLodLevel));
			LuaDLL.lua_setfield(L, -2, "get_HighLodLevel");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.set_HighLodLevel));
			LuaDLL.lua_setfield(L, -2, "set_HighLodLevel");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.get_MidLodLevel));
			LuaDLL.lua_setfield(L, -2, "get_MidLodLevel");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.set_MidLodLevel));
			LuaDLL.lua_setfield(L, -2, "set_MidLodLevel");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.get_LodIndex));
			LuaDLL.lua_setfield(L, -2, "get_LodIndex");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.GetMaxLodCostLevelCount));
			LuaDLL.lua_setfield(L, -2, "GetMaxLodCostLevelCount");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.SetMaxLodCostLevelCount));
			LuaDLL.lua_setfield(L, -2, "SetMaxLodCostLevelCount");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.GetCurLodCostLevelCount));
			LuaDLL.lua_setfield(L, -2, "GetCurLodCostLevelCount");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.SetCurLodCostLevelCount));
			LuaDLL.lua_setfield(L, -2, "SetCurLodCostLevelCount");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.RequestFx));
			LuaDLL.lua_setfield(L, -2, "RequestFx");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.GiveBack));
			LuaDLL.lua_setfield(L, -2, "GiveBack");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.RemoveFx));
			LuaDLL.lua_setfield(L, -2, "RemoveFx");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			// unbind maps to LuaStatic.removeGameObjectFrameCache, the same callback the Font
			// binding registers under that name.
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			// setglobal consumes the copy, and the method table left on the stack becomes __index
			// of mtpFxCacheMan; the final pop restores the entry stack height.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtFxCacheMan");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpFxCacheMan");
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtFxCacheMan");
			// With mtpMonoBehaviour as metatable, lookups not found in mtFxCacheMan fall through
			// to MonoBehaviour's method table.
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "FxCacheMan");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFxCacheMan.__towatch));
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// Each pushvalue(-4) copies the next of mtFxCacheMan, the name/__gc/__towatch table
			// and the newest table, so createcstable receives them in that order and returns no
			// results.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// Pops the newest table and makes it the metatable of the name/__gc table, which
			// becomes global FxCacheMan; the last pop drops mtFxCacheMan.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "FxCacheMan");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
