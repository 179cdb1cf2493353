/*
 * Exposes a Caustic object's unitPeriod, scale, speed, color and causticTexs to Lua through static
 * callbacks. Each callback takes its target from stack slot 1 and raises a Lua error with a
 * traceback when that slot holds nothing or something other than a Caustic. Getters push one
 * result; setters read the new value from slot 2 and push none. Register builds the callback table
 * and publishes it as mtCaustic, plus a proxy mtpCaustic whose __index points back to it.
 * SetMtLink must run afterwards, since it reads mtCaustic, chains it to mtpMonoBehaviour and
 * creates the global Caustic table.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
public class LuaCaustic
{
	public LuaCaustic(){
	}

	/// <summary>
	/// The same dictionary instance as LuaStatic.objs, keyed by a userdata's address as a long;
	/// here only get_isnil reads it.
	/// </summary>
	public static readonly Dictionary<long, object> objs = LuaStatic.objs;

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_unitPeriod(IntPtr L)
	{
		// The as-cast yields null both when slot 1 resolves to nothing and when it resolves to a
		// non-Caustic object, so both cases take the error path.
		Caustic o = Funcs.GetObj(L, 1) as Caustic;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushnumber(L, o.unitPeriod);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int set_unitPeriod(IntPtr L)
	{
		Caustic o = Funcs.GetObj(L, 1) as Caustic;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		// lua_tonumber converts numeric strings such as "2.5" and gives 0 for anything else, so a
		// nil or table argument sets unitPeriod to 0; the double is narrowed to Single.
		o.unitPeriod = (Single)LuaDLL.lua_tonumber(L, 2);
		return 0;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_scale(IntPtr L)
	{
		Caustic o = Funcs.GetObj(L, 1) as Caustic;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaStatic.WriteVector3ToLua(L, o.scale);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int set_scale(IntPtr L)
	{
		Caustic o = Funcs.GetObj(L, 1) as Caustic;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		UnityEngine.Vector3 v = default(Vector3);
		v = LuaStatic.ReadVector3FromLua(L, 2);
		o.scale = v;
		return 0;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_speed(IntPtr L)
	{
		Caustic o = Funcs.GetObj(L, 1) as Caustic;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaStatic.WriteVector3ToLua(L, o.speed);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int set_speed(IntPtr L)
	{
		Caustic o = Funcs.GetObj(L, 1) as Caustic;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		UnityEngine.Vector3 v = default(Vector3);
		v = LuaStatic.ReadVector3FromLua(L, 2);
		o.speed = v;
		return 0;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_color(IntPtr L)
	{
		Caustic o = Funcs.GetObj(L, 1) as Caustic;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaStatic.addGameObject2Lua(L, o.color, "Color");
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int set_color(IntPtr L)
	{
		Caustic o = Funcs.GetObj(L, 1) as Caustic;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		// A nil or missing argument resets color to default(Color), with all four channels 0; any
		// other value must be a boxed Color, or the unboxing cast throws.
		if (!LuaDLL.lua_isnoneornil(L, 2))
		{
			o.color = (UnityEngine.Color)Funcs.GetObj(L, 2);
		}
		else
		{
			UnityEngine.Color v = default(Color);
			o.color = v;
		}
		return 0;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_causticTexs(IntPtr L)
	{
		Caustic o = Funcs.GetObj(L, 1) as Caustic;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		int count = 0;
		// Builds a 1-based Lua array. For each element the value is pushed, then its key;
		// lua_insert puts the key under the value, and lua_settable stores the pair into the table
		// at -3 and pops both. Two textures give {[1]=tex1, [2]=tex2}; a null slot is still pushed
		// and still advances count, so later textures keep their indices.
		LuaDLL.lua_newtable(L);
		foreach (UnityEngine.Texture2D item in o.causticTexs)
		{
			if (item == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, item, "Texture2D");
			}
			count++;
			LuaDLL.lua_pushnumber(L, count);
			LuaDLL.lua_insert(L, -2);
			LuaDLL.lua_settable(L, -3);
		}
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int set_causticTexs(IntPtr L)
	{
		Caustic o = Funcs.GetObj(L, 1) as Caustic;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

     	// The whole array is replaced. Entries t[1]..t[count] are read, where count is lua_objlen
     	// of the table in slot 2, so {texA, texB} yields a new two-element array.
     	List<UnityEngine.Texture2D> a = new List<UnityEngine.Texture2D>();
		int count = LuaDLL.lua_objlen(L, 2);
		for (int i = 0; i < count; i++)
		{
			UnityEngine.Texture2D item = null;
			LuaDLL.lua_pushinteger(L, i + 1);
			// Index 2 is absolute, so the pushed key does not shift it; the value lands at -1 and
			// is popped after conversion, which keeps the stack balanced on each pass.
			LuaDLL.lua_gettable(L, 2);
			if (!LuaDLL.lua_isnoneornil(L, -1))
			{
				item = (UnityEngine.Texture2D)Funcs.GetObj(L, -1);
			}
			else
			{
				item = null;
			}
			LuaDLL.lua_pop(L, 1);
			a.Add(item);
		}
		o.causticTexs = a.ToArray();
		return 0;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int __towatch(IntPtr L)
	{
		Caustic o = Funcs.GetObj(L, 1) as Caustic;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		Dictionary<object, bool> visited = new Dictionary<object, bool>();
		LuaDLL.lua_newtable(L);
		LuaDump.DumpValue(L, o, "Caustic", 0, visited);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_isnil(IntPtr L)
	{
		// Unlike the accessors, this never raises an error: a userdata that is not in objs reports
		// true, and a found entry reports whether it compares equal to null.
		IntPtr p = LuaDLL.lua_touserdata(L, 1);
		Caustic o = null;
		object obj = null;
		if (objs.TryGetValue(p.ToInt64(), out obj))
		{
			o = (Caustic)obj;
			LuaDLL.lua_pushboolean(L, o == null);
		}
		else
		{
			LuaDLL.lua_pushboolean(L, true);
		}
		return 1;
	}

	public static void Register(IntPtr L) {
		// Stack use is balanced. The method table is published as mtCaustic, and a proxy with
		// __index = mtCaustic is published as mtpCaustic, so a value with mtpCaustic as its
		// metatable resolves these names; the last pop drops the remaining copy.
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_unitPeriod));
		LuaDLL.lua_setfield(L, -2, "get_unitPeriod");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_unitPeriod));
		LuaDLL.lua_setfield(L, -2, "set_unitPeriod");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_scale));
		LuaDLL.lua_setfield(L, -2, "get_scale");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_scale));
		LuaDLL.lua_setfield(L, -2, "set_scale");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_speed));
		LuaDLL.lua_setfield(L, -2, "get_speed");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_speed));
		LuaDLL.lua_setfield(L, -2, "set_speed");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_color));
		LuaDLL.lua_setfield(L, -2, "get_color");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_color));
		LuaDLL.lua_setfield(L, -2, "set_color");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_causticTexs));
		LuaDLL.lua_setfield(L, -2, "get_causticTexs");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_causticTexs));
		LuaDLL.lua_setfield(L, -2, "set_causticTexs");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
		LuaDLL.lua_setfield(L, -2, "get_isnil");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
		LuaDLL.lua_setfield(L, -2, "unbind");

		LuaDLL.lua_pushvalue(L, -1);
		LuaDLL.lua_setglobal(L, "mtCaustic");

		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushvalue(L, -2);
		LuaDLL.lua_setfield(L, -2, "__index");
		LuaDLL.lua_setglobal(L, "mtpCaustic");

		LuaDLL.lua_pop(L, 1);
	}

public static void SetMtLink(IntPtr L)
	{
		// Needs mtCaustic from Register and an existing mtpMonoBehaviour; names missing from
		// mtCaustic then fall through to mtpMonoBehaviour's __index.
		LuaDLL.lua_getglobal(L, "mtCaustic");
		LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
		LuaDLL.lua_setmetatable(L, -2);

		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstring(L, "Caustic");
		LuaDLL.lua_setfield(L, -2, "name");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
		LuaDLL.lua_setfield(L, -2, "__gc");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
		LuaDLL.lua_setfield(L, -2, "__towatch");

		LuaDLL.lua_newtable(L);
		// Each pushvalue(-4) copies one earlier slot as the stack grows. As a result,
		// createcstable receives the method table, the metatable with name/__gc/__towatch, and the
		// new global table, in that order, and returns nothing.
		LuaDLL.lua_getglobal(L, "createcstable");
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pcall(L, 3, 0, 0);
		// Makes the metatable that of the new table, and setglobal then takes that table as
		// Caustic; the final pop removes mtCaustic, restoring the stack.
		LuaDLL.lua_setmetatable(L, -2);
		LuaDLL.lua_setglobal(L, "Caustic");

		LuaDLL.lua_pop(L, 1);
	}

	
	
}

}
