/*
 * Exposes the fields of an ECSkillMoveJumpInfo object to Lua through static C functions, each
 * reading or writing one field, with the object taken from Lua stack slot 1 and a setter's new
 * value from slot 2. Register publishes the accessor table as the global mtECSkillMoveJumpInfo.
 * SetMtLink reads that global back to build the ECSkillMoveJumpInfo global, so Register must run
 * first on the same Lua state. Getters push a copy of the value, so changes made in Lua only reach
 * the object through the matching setter.
 */
namespace LuaInterface
{
	using System;
	using System.Collections.Generic;

	
	public class LuaECSkillMoveJumpInfo
	{
		
		/// <summary>
		/// Holds the same dictionary instance as LuaStatic.objs, so entries added or removed there
		/// show up here; nothing in this class reads it.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		/// <summary>
		/// Every accessor starts with the same guard: when slot 1 does not come back as an
		/// ECSkillMoveJumpInfo (the as cast yields null for any other type), it writes a traceback
		/// with "nullobj call" and raises a Lua error without touching the field. The returned int
		/// is the number of results left on the Lua stack.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_Type(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, (int)obj.Type);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_Type(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The integer is cast straight to the enum with no range check, so a value that
			// matches no declared member is stored as is.
			obj.Type = (e_SkillMoveJumpInfo_Type)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_PerformIdx(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.PerformIdx);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_PerformIdx(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.PerformIdx = LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_BeginTime(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushnumber(L, obj.BeginTime);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_BeginTime(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Lua numbers are doubles, so this cast narrows to float: setting 0.1 stores
			// 0.100000001490116, which get_BeginTime then returns. EndTime, UpTimeRatio and
			// UpDisplace behave the same way.
			obj.BeginTime = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_EndTime(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushnumber(L, obj.EndTime);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_EndTime(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.EndTime = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_UpTimeRatio(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushnumber(L, obj.UpTimeRatio);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_UpTimeRatio(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.UpTimeRatio = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_UpDisplace(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushnumber(L, obj.UpDisplace);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_UpDisplace(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.UpDisplace = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSkillMoveJumpInfo;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh cache on each call keeps an earlier dump from affecting this one. The empty
			// table is pushed before LuaDump.DumpValue, which receives the object, its type name
			// and a starting depth of 0.
			var cache = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "ECSkillMoveJumpInfo", 0, cache);
			return 1;
		}

        
		/// <summary>
		/// Leaves the Lua stack as it found it. The method table is pushed, filled, copied once
		/// into mtECSkillMoveJumpInfo and finally popped. "unbind" maps to
		/// LuaStatic.removeGameObjectFrameCache, not to a member of this class.
		/// </summary>
		public static void Register(IntPtr L) {
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, get_Type);
			LuaDLL.lua_setfield(L, -2, "get_Type");
			LuaDLL.lua_pushstdcallcfunction(L, set_Type);
			LuaDLL.lua_setfield(L, -2, "set_Type");
			LuaDLL.lua_pushstdcallcfunction(L, get_PerformIdx);
			LuaDLL.lua_setfield(L, -2, "get_PerformIdx");
			LuaDLL.lua_pushstdcallcfunction(L, set_PerformIdx);
			LuaDLL.lua_setfield(L, -2, "set_PerformIdx");
			LuaDLL.lua_pushstdcallcfunction(L, get_BeginTime);
			LuaDLL.lua_setfield(L, -2, "get_BeginTime");
			LuaDLL.lua_pushstdcallcfunction(L, set_BeginTime);
			LuaDLL.lua_setfield(L, -2, "set_BeginTime");
			LuaDLL.lua_pushstdcallcfunction(L, get_EndTime);
			LuaDLL.lua_setfield(L, -2, "get_EndTime");
			LuaDLL.lua_pushstdcallcfunction(L, set_EndTime);
			LuaDLL.lua_setfield(L, -2, "set_EndTime");
			LuaDLL.lua_pushstdcallcfunction(L, get_UpTimeRatio);
			LuaDLL.lua_setfield(L, -2, "get_UpTimeRatio");
			LuaDLL.lua_pushstdcallcfunction(L, set_UpTimeRatio);
			LuaDLL.lua_setfield(L, -2, "set_UpTimeRatio");
			LuaDLL.lua_pushstdcallcfunction(L, get_UpDisplace);
			LuaDLL.lua_setfield(L, -2, "get_UpDisplace");
			LuaDLL.lua_pushstdcallcfunction(L, set_UpDisplace);
			LuaDLL.lua_setfield(L, -2, "set_UpDisplace");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtECSkillMoveJumpInfo");
			// mtpECSkillMoveJumpInfo holds only an __index that points at the method table, so it
			// can act as a metatable through which lookups find the get_/set_ functions and
			// unbind.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpECSkillMoveJumpInfo");
            LuaDLL.lua_pop(L, 1);
		}

		/// <summary>
		/// Builds the global class table ECSkillMoveJumpInfo with name, __gc
		/// (LuaStatic.GameObjectGC) and __towatch.
		/// </summary>
		public static void SetMtLink(IntPtr L) {
			LuaDLL.lua_getglobal(L, "mtECSkillMoveJumpInfo");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "ECSkillMoveJumpInfo");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// The stack here is method table, class table, empty table, createcstable. Each
			// pushvalue(-4) reaches one slot deeper as the stack grows, so the three arguments go
			// in as method table, class table, empty table.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// The empty table, as createcstable left it, becomes the class table's metatable. The
			// class table is then stored as the global, and the final pop removes the method
			// table.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "ECSkillMoveJumpInfo");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
