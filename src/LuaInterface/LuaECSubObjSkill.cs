/*
 * Lets Lua read and write an ECSubObjSkill's ID and its list of ECPerform objects, converting the
 * list to and from a 1-based Lua array on every call. Register publishes the accessors as
 * mtECSubObjSkill and mtpECSubObjSkill. SetMtLink then builds the ECSubObjSkill global from them,
 * in the same order and stack layout as the other bindings.
 */
namespace LuaInterface
{
	using System;
	using System.Collections.Generic;

	
	public class LuaECSubObjSkill
	{
		
		/// <summary>
		/// Same dictionary instance as LuaStatic.objs; unused within this class.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_ID(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSubObjSkill;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.ID);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_ID(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSubObjSkill;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.ID = LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_PerformList(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSubObjSkill;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Each call builds a new table, so edits made to it in Lua leave the C# list unchanged
            // until set_PerformList is called. Null entries are still pushed, with an empty type
            // name, so every list position is visited.
            int n = 0;
            LuaDLL.lua_newtable(L);
            foreach (ECPerform i in obj.PerformList)
            {
                if (i == null)
                {
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                }
                else
                {
                    LuaStatic.addGameObject2Lua(L, i, "ECPerform");
                }
                n++;
                // The stack per element is table, value. Pushing n and inserting it at -2 gives
                // table, key, value, which lua_settable stores and pops. A two-item list yields
                // {[1]=first, [2]=second}.
                LuaDLL.lua_pushnumber(L, n);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_PerformList(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSubObjSkill;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // The old list is replaced before anything is read, so the result holds only what the
            // Lua table supplies; an empty table gives an empty list.
            obj.PerformList = new List<ECPerform>();
			// Keys 1 through lua_objlen's length are read in order. Each fetched value is popped
			// after use, so the stack height is unchanged at the end.
			int length = LuaDLL.lua_objlen(L, 2);
			for (int i=0; i<length; ++i)
			{
                ECPerform tmp = default(ECPerform);
                LuaDLL.lua_pushinteger(L, i + 1);
                LuaDLL.lua_gettable(L, 2);
                // nil becomes a null entry. Anything else goes through Funcs.GetObj and a hard
                // cast, which throws InvalidCastException for a non-null result that is not an
                // ECPerform.
                if (!LuaDLL.lua_isnoneornil(L, -1))
                {
                    tmp = (ECPerform)Funcs.GetObj(L, -1);
                }
                else
                {
                    tmp = null;
                }
                LuaDLL.lua_pop(L, 1);
                obj.PerformList.Add(tmp);
			}
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECSubObjSkill;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			var cache = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "ECSubObjSkill", 0, cache);
			return 1;
		}

        
		public static void Register(IntPtr L) {
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, get_ID);
			LuaDLL.lua_setfield(L, -2, "get_ID");
			LuaDLL.lua_pushstdcallcfunction(L, set_ID);
			LuaDLL.lua_setfield(L, -2, "set_ID");
			LuaDLL.lua_pushstdcallcfunction(L, get_PerformList);
			LuaDLL.lua_setfield(L, -2, "get_PerformList");
			LuaDLL.lua_pushstdcallcfunction(L, set_PerformList);
			LuaDLL.lua_setfield(L, -2, "set_PerformList");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtECSubObjSkill");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpECSubObjSkill");
            LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L) {
			LuaDLL.lua_getglobal(L, "mtECSubObjSkill");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "ECSubObjSkill");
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
			LuaDLL.lua_setglobal(L, "ECSubObjSkill");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
