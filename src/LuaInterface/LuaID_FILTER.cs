/*
 * Exposes the static ID_FILTER predicates to Lua. Each callback reads slot 1 as a number, passes
 * it as a double to the matching ID_FILTER method and pushes the boolean result. Register
 * publishes the callbacks as mtID_FILTER and mtpID_FILTER, and SetMtLink, which must run after it,
 * builds the global ID_FILTER table.
 */
namespace LuaInterface
{

	using System;
	using System.Collections.Generic;

	public class LuaID_FILTER
	{
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		/// <summary>
		/// There is no self argument, so the id sits in slot 1 and is passed on as a double without
		/// narrowing. Ids above 2^53 already arrive rounded, so 2^53+1 reads as 2^53.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int ISPLAYERID(IntPtr L)
		{
			double o0 = 0;
			o0 = (double)LuaDLL.lua_tonumber(L, 1);
			bool o = ID_FILTER.ISPLAYERID(o0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int ISNPCID(IntPtr L)
		{
			double o0 = 0;
			o0 = (double)LuaDLL.lua_tonumber(L, 1);
			bool o = ID_FILTER.ISNPCID(o0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int ISMATTERID(IntPtr L)
		{
			double o0 = 0;
			o0 = (double)LuaDLL.lua_tonumber(L, 1);
			bool o = ID_FILTER.ISMATTERID(o0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int ISSUBOBJECTID(IntPtr L)
		{
			double o0 = 0;
			o0 = (double)LuaDLL.lua_tonumber(L, 1);
			bool o = ID_FILTER.ISSUBOBJECTID(o0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int ISDYNBLDID(IntPtr L)
		{
			double o0 = 0;
			o0 = (double)LuaDLL.lua_tonumber(L, 1);
			bool o = ID_FILTER.ISDYNBLDID(o0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int ISMODELPROXYRENDERMODEL(IntPtr L)
		{
			double o0 = 0;
			o0 = (double)LuaDLL.lua_tonumber(L, 1);
			bool o = ID_FILTER.ISMODELPROXYRENDERMODEL(o0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}

		/// <summary>
		/// Needs an ID_FILTER instance in slot 1; without one it raises a Lua error with a
		/// traceback.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			ID_FILTER obj = Funcs.GetObj(L, 1) as ID_FILTER;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			Dictionary<object, bool> recurTable = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "ID_FILTER", 0, recurTable);
			return 1;
		}

		/// <summary>
		/// Leaves the stack as it found it. mtpID_FILTER gets __index pointing at the method table,
		/// so any value given it as a metatable resolves these names.
		/// </summary>
		public static void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);

			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ISPLAYERID));
			LuaDLL.lua_setfield(L, -2, "ISPLAYERID");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ISNPCID));
			LuaDLL.lua_setfield(L, -2, "ISNPCID");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ISMATTERID));
			LuaDLL.lua_setfield(L, -2, "ISMATTERID");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ISSUBOBJECTID));
			LuaDLL.lua_setfield(L, -2, "ISSUBOBJECTID");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ISDYNBLDID));
			LuaDLL.lua_setfield(L, -2, "ISDYNBLDID");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ISMODELPROXYRENDERMODEL));
			LuaDLL.lua_setfield(L, -2, "ISMODELPROXYRENDERMODEL");
			LuaDLL.lua_pushstdcallcfunction(L,new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L,-2,"unbind");
			LuaDLL.lua_pushvalue(L,-1);
			LuaDLL.lua_setglobal(L,"mtID_FILTER");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L,-2);
			LuaDLL.lua_setfield(L,-2,"__index");
			LuaDLL.lua_setglobal(L,"mtpID_FILTER");
			LuaDLL.lua_pop(L,1);
		}

		/// <summary>
		/// Unlike the HUDFollowTarget binding, mtID_FILTER gets no parent metatable here, so
		/// lookups stop at these predicates and unbind.
		/// </summary>
		public static void SetMtLink(IntPtr L)
		{
			//set metatable
			LuaDLL.lua_getglobal(L,"mtID_FILTER");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "ID_FILTER");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L,new LuaCSFunction(__towatch));
			LuaDLL.lua_setfield(L,-2,"__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L,"createcstable");
			// Each pushvalue(-4) reaches one slot further down because of the push before it, so
			// createcstable receives (mtID_FILTER, named table, new table).
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pcall(L,3,0,0);
			// The table given to createcstable becomes the metatable of the table stored as the
			// global ID_FILTER, and the final pop drops mtID_FILTER.
			LuaDLL.lua_setmetatable(L,-2);
			LuaDLL.lua_setglobal(L,"ID_FILTER");
			LuaDLL.lua_pop(L,1);
		}
	}
}
