/*
 * Exposes a UnityEngine Font to Lua through static callbacks that each read the wrapped Font from
 * stack slot 1 and push or store one of its properties. Register builds the method table,
 * publishes it as mtFont and wraps it as the __index of mtpFont. SetMtLink must run later, once
 * mtpObject exists: it chains mtFont to mtpObject and publishes the global Font. get_isnil
 * resolves userdata through the object map shared with LuaStatic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
	public class LuaFont
	{
		public LuaFont()
		{
		}

		/// <summary>
		/// Same dictionary instance as LuaStatic.objs, not a copy, keyed by the userdata address of
		/// each wrapped object.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_material(IntPtr L)
		{
			Font obj = Funcs.GetObj(L, 1) as Font;
			if (obj == null)
			{
				// A missing or wrong-typed self leaves a traceback message on the stack, and
				// lua_error raises it; under Lua's error handling lua_error does not return, so
				// the return only closes the branch.
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Unity's overloaded == also treats a destroyed Material as null, so Lua then gets the
			// null wrapper (null object, empty type name).
			if (obj.material == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.material, "Material");
			}
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_material(IntPtr L)
		{
			Font obj = Funcs.GetObj(L, 1) as Font;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Nil or an absent second argument clears the material; any other value must unbox as
			// Material or the cast throws InvalidCastException.
			if (!LuaDLL.lua_isnoneornil(L, 2))
			{
				obj.material = (Material)Funcs.GetObj(L, 2);
			}
			else
			{
				obj.material = null;
			}
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_fontNames(IntPtr L)
		{
			Font obj = Funcs.GetObj(L, 1) as Font;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			int num = 0;
			LuaDLL.lua_newtable(L);
			// Fills a 1-based array. The string is pushed, then its index, and lua_insert moves
			// the key under the value so settable(-3) can pop both into the table. Names
			// {"Arial","Tahoma"} give t[1]="Arial", t[2]="Tahoma"; an empty array gives an empty
			// table.
			foreach (string text in obj.fontNames)
			{
				LuaDLL.lua_pushstring(L, text);
				num++;
				LuaDLL.lua_pushnumber(L, (double)num);
				LuaDLL.lua_insert(L, -2);
				LuaDLL.lua_settable(L, -3);
			}
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_fontNames(IntPtr L)
		{
			Font obj = Funcs.GetObj(L, 1) as Font;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			List<string> list = new List<string>();
			// lua_objlen yields 0 for nil or a non-table, so such a call stores an empty array.
			// Each element is fetched by key i+1 and popped at once, keeping the stack at its
			// entry height.
			int num = LuaDLL.lua_objlen(L, 2);
			for (int i = 0; i < num; i++)
			{
				string item = null;
				LuaDLL.lua_pushinteger(L, i + 1);
				LuaDLL.lua_gettable(L, 2);
				item = LuaDLL.lua_tostring(L, -1);
				LuaDLL.lua_pop(L, 1);
				list.Add(item);
			}
			obj.fontNames = list.ToArray();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_characterInfo(IntPtr L)
		{
			Font obj = Funcs.GetObj(L, 1) as Font;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			int num = 0;
			LuaDLL.lua_newtable(L);
			// Same 1-based fill as get_fontNames, but each struct is wrapped with
			// addGameObject2Lua under the type name CharacterInfo.
			foreach (CharacterInfo characterInfo in obj.characterInfo)
			{
				LuaStatic.addGameObject2Lua(L, characterInfo, "CharacterInfo");
				num++;
				LuaDLL.lua_pushnumber(L, (double)num);
				LuaDLL.lua_insert(L, -2);
				LuaDLL.lua_settable(L, -3);
			}
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_characterInfo(IntPtr L)
		{
			Font obj = Funcs.GetObj(L, 1) as Font;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			List<CharacterInfo> list = new List<CharacterInfo>();
			int num = LuaDLL.lua_objlen(L, 2);
			for (int i = 0; i < num; i++)
			{
				CharacterInfo characterInfo = default(CharacterInfo);
				LuaDLL.lua_pushinteger(L, i + 1);
				LuaDLL.lua_gettable(L, 2);
				// Nil holes become default CharacterInfo entries so positions stay aligned; other
				// values must unbox as CharacterInfo.
				if (!LuaDLL.lua_isnoneornil(L, -1))
				{
					characterInfo = (CharacterInfo)Funcs.GetObj(L, -1);
				}
				else
				{
					characterInfo = default(CharacterInfo);
				}
				LuaDLL.lua_pop(L, 1);
				list.Add(characterInfo);
			}
			obj.characterInfo = list.ToArray();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_dynamic(IntPtr L)
		{
			Font obj = Funcs.GetObj(L, 1) as Font;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, obj.dynamic);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_fontSize(IntPtr L)
		{
			Font obj = Funcs.GetObj(L, 1) as Font;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.fontSize);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			Font obj = Funcs.GetObj(L, 1) as Font;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Pushes an empty table for LuaDump.DumpValue to fill from the Font, with a fresh
			// collect_objs dictionary for each call.
			Dictionary<object, bool> collect_objs = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "Font", 0, collect_objs);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			IntPtr userdataAddr = LuaDLL.lua_touserdata(L, 1);
			Font font = null;
			object obj = null;
			// Pushes true when the userdata address is not in objs; otherwise Unity's overloaded
			// == makes a destroyed Font report true as well.
			if (objs.TryGetValue(userdataAddr.ToInt64(), out obj))
			{
				font = (Font)obj;
				LuaDLL.lua_pushboolean(L, font == null);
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
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFont.get_material));
			LuaDLL.lua_setfield(L, -2, "get_material");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFont.set_material));
			LuaDLL.lua_setfield(L, -2, "set_material");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFont.get_fontNames));
			LuaDLL.lua_setfield(L, -2, "get_fontNames");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFont.set_fontNames));
			LuaDLL.lua_setfield(L, -2, "set_fontNames");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFont.get_characterInfo));
			LuaDLL.lua_setfield(L, -2, "get_characterInfo");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFont.set_characterInfo));
			LuaDLL.lua_setfield(L, -2, "set_characterInfo");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFont.get_dynamic));
			LuaDLL.lua_setfield(L, -2, "get_dynamic");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFont.get_fontSize));
			LuaDLL.lua_setfield(L, -2, "get_fontSize");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFont.get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			// setglobal consumes the copy, and the method table left on the stack becomes __index
			// of mtpFont; the final pop restores the entry stack height.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtFont");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpFont");
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L)
		{
			// With mtpObject as mtFont's metatable, lookups missing here fall through to Object's
			// methods.
			LuaDLL.lua_getglobal(L, "mtFont");
			LuaDLL.lua_getglobal(L, "mtpObject");
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "Font");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaFont.__towatch));
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// Each pushvalue(-4) copies the next of mtFont, the name/__gc table and the newest
			// table, so createcstable receives them in that order.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// Pops the newest table and makes it the metatable of the name/__gc table, which is
			// then stored as global Font; the last pop drops mtFont.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "Font");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
