/*
 * Binds a Unity Collider's enabled, isTrigger, material, sharedMaterial, attachedRigidbody and
 * bounds, plus ClosestPointOnBounds, to Lua callbacks that share one contract. Slot 1 must resolve
 * to a Collider, or a traceback and a Lua error follow; getters return one value and setters
 * return none. Register assembles the method table as the global mtCollider with the proxy
 * mtpCollider. SetMtLink, run afterward, gives mtCollider the mtpComponent metatable and sets up
 * the global Collider table. Unity objects and structs cross to Lua as wrappers made by
 * LuaStatic.addGameObject2Lua with a type-name string.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
public class LuaCollider
{
	public LuaCollider(){
	}

	/// <summary>
	/// Shares LuaStatic's userdata-address-to-object map; get_isnil is the only reader here.
	/// </summary>
	public static readonly Dictionary<long, object> objs = LuaStatic.objs;

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_enabled(IntPtr L)
	{
		// Collider is a UnityEngine.Object, so this == null check uses Unity's overloaded equality
		// and also catches a collider that has been destroyed but is still referenced.
		Collider o = Funcs.GetObj(L, 1) as Collider;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushboolean(L, o.enabled);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int set_enabled(IntPtr L)
	{
		Collider o = Funcs.GetObj(L, 1) as Collider;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		// lua_toboolean follows Lua truthiness: only nil and false give false, so passing 0 or an
		// empty string enables the collider.
		o.enabled = LuaDLL.lua_toboolean(L, 2);
		return 0;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_attachedRigidbody(IntPtr L)
	{
		Collider o = Funcs.GetObj(L, 1) as Collider;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// A missing rigidbody is still pushed, with an empty type name, so Lua always receives
		// exactly one return value.
		if (o.attachedRigidbody == null)
		{
			LuaStatic.addGameObject2Lua(L, null, string.Empty);
		}
		else
		{
			LuaStatic.addGameObject2Lua(L, o.attachedRigidbody, "Rigidbody");
		}
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_isTrigger(IntPtr L)
	{
		Collider o = Funcs.GetObj(L, 1) as Collider;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushboolean(L, o.isTrigger);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int set_isTrigger(IntPtr L)
	{
		Collider o = Funcs.GetObj(L, 1) as Collider;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		o.isTrigger = LuaDLL.lua_toboolean(L, 2);
		return 0;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_material(IntPtr L)
	{
		Collider o = Funcs.GetObj(L, 1) as Collider;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		if (o.material == null)
		{
			LuaStatic.addGameObject2Lua(L, null, string.Empty);
		}
		else
		{
			LuaStatic.addGameObject2Lua(L, o.material, "PhysicMaterial");
		}
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int set_material(IntPtr L)
	{
		Collider o = Funcs.GetObj(L, 1) as Collider;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		// nil clears the material; any other argument must be a PhysicMaterial, or the explicit
		// cast throws.
		if (!LuaDLL.lua_isnoneornil(L, 2))
		{
			o.material = (UnityEngine.PhysicMaterial)Funcs.GetObj(L, 2);
		}
		else
		{
			o.material = null;
		}
		return 0;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_sharedMaterial(IntPtr L)
	{
		Collider o = Funcs.GetObj(L, 1) as Collider;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		if (o.sharedMaterial == null)
		{
			LuaStatic.addGameObject2Lua(L, null, string.Empty);
		}
		else
		{
			LuaStatic.addGameObject2Lua(L, o.sharedMaterial, "PhysicMaterial");
		}
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int set_sharedMaterial(IntPtr L)
	{
		Collider o = Funcs.GetObj(L, 1) as Collider;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		if (!LuaDLL.lua_isnoneornil(L, 2))
		{
			o.sharedMaterial = (UnityEngine.PhysicMaterial)Funcs.GetObj(L, 2);
		}
		else
		{
			o.sharedMaterial = null;
		}
		return 0;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_bounds(IntPtr L)
	{
		Collider o = Funcs.GetObj(L, 1) as Collider;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// Bounds is a struct, so Lua receives a wrapped value tagged "Bounds" rather than a
		// Vector3 pair.
		LuaStatic.addGameObject2Lua(L, o.bounds, "Bounds");
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int ClosestPointOnBounds(IntPtr L)
	{
		Collider o = Funcs.GetObj(L, 1) as Collider;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		// Slot 2 is read as a Vector3 and the nearest point on the collider's axis-aligned bounds
		// is written back, so a point already inside comes back as given.
		UnityEngine.Vector3 p = LuaStatic.ReadVector3FromLua(L, 2);
		UnityEngine.Vector3 r = o.ClosestPointOnBounds(p);
		LuaStatic.WriteVector3ToLua(L, r);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int __towatch(IntPtr L)
	{
		Collider o = Funcs.GetObj(L, 1) as Collider;
		if (o == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}

		// Each call starts a new visited map, so no state carries between dumps; the freshly
		// pushed table is what LuaDump.DumpValue works on.
		Dictionary<object, bool> visited = new Dictionary<object, bool>();
		LuaDLL.lua_newtable(L);
		LuaDump.DumpValue(L, o, "Collider", 0, visited);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_isnil(IntPtr L)
	{
		IntPtr p = LuaDLL.lua_touserdata(L, 1);
		Collider o = null;
		object obj = null;
		// A userdata unknown to objs reports true. For a known one, Unity's equality makes a
		// destroyed collider report true as well, and this path never raises an error.
		if (objs.TryGetValue(p.ToInt64(), out obj))
		{
			o = (Collider)obj;
			LuaDLL.lua_pushboolean(L, o == null);
		}
		else
		{
			LuaDLL.lua_pushboolean(L, true);
		}
		return 1;
	}

	public static void Register(IntPtr L) {
		// Leaves the stack as it found it. The method table becomes the global mtCollider, and a
		// proxy whose __index points at it becomes mtpCollider; the trailing pop removes the extra
		// copy.
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_enabled));
		LuaDLL.lua_setfield(L, -2, "get_enabled");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_enabled));
		LuaDLL.lua_setfield(L, -2, "set_enabled");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_attachedRigidbody));
		LuaDLL.lua_setfield(L, -2, "get_attachedRigidbody");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isTrigger));
		LuaDLL.lua_setfield(L, -2, "get_isTrigger");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_isTrigger));
		LuaDLL.lua_setfield(L, -2, "set_isTrigger");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_material));
		LuaDLL.lua_setfield(L, -2, "get_material");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_material));
		LuaDLL.lua_setfield(L, -2, "set_material");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_sharedMaterial));
		LuaDLL.lua_setfield(L, -2, "get_sharedMaterial");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_sharedMaterial));
		LuaDLL.lua_setfield(L, -2, "set_sharedMaterial");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_bounds));
		LuaDLL.lua_setfield(L, -2, "get_bounds");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ClosestPointOnBounds));
		LuaDLL.lua_setfield(L, -2, "ClosestPointOnBounds");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
		LuaDLL.lua_setfield(L, -2, "get_isnil");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
		LuaDLL.lua_setfield(L, -2, "unbind");

		LuaDLL.lua_pushvalue(L, -1);
		LuaDLL.lua_setglobal(L, "mtCollider");

		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushvalue(L, -2);
		LuaDLL.lua_setfield(L, -2, "__index");
		LuaDLL.lua_setglobal(L, "mtpCollider");

		LuaDLL.lua_pop(L, 1);
	}

public static void SetMtLink(IntPtr L)
	{
		// Register must have run first; names missing from mtCollider fall through to
		// mtpComponent's __index.
		LuaDLL.lua_getglobal(L, "mtCollider");
		LuaDLL.lua_getglobal(L, "mtpComponent");
		LuaDLL.lua_setmetatable(L, -2);

		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstring(L, "Collider");
		LuaDLL.lua_setfield(L, -2, "name");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
		LuaDLL.lua_setfield(L, -2, "__gc");
		LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
		LuaDLL.lua_setfield(L, -2, "__towatch");

		// The three pushvalue(-4) calls pass the method table, the metatable with
		// name/__gc/__towatch, and this new table to createcstable, in that order. The metatable
		// is then attached to the new table, which becomes the global Collider.
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_getglobal(L, "createcstable");
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pcall(L, 3, 0, 0);
		LuaDLL.lua_setmetatable(L, -2);
		LuaDLL.lua_setglobal(L, "Collider");

		LuaDLL.lua_pop(L, 1);
	}

	
	
}

}
