/*
 * Exposes UnityEngine.TerrainData to Lua through static C callbacks. Each callback reads its
 * target terrain from Lua stack slot 1, calls the matching TerrainData property or method, pushes
 * any result back, and returns the count of values it pushed. Register gathers every callback into
 * one table, published as the global mtTerrainData, plus a global mtpTerrainData whose __index
 * points at that table. SetMtLink must run after Register: it chains mtTerrainData to the global
 * mtpObject and builds the global TerrainData table with the Lua function createcstable. Array
 * properties are converted between C# arrays and 1-based Lua tables, and get_isnil looks wrappers
 * up in the object registry shared with LuaStatic.
 */
using System;
using LuaInterface;
using UnityEngine;
using System.Collections.Generic;

namespace LuaInterface
{
/// <summary>
/// Every instance callback opens with the same guard. The as-cast turns a non-TerrainData argument
/// into null, and because TerrainData's == is the UnityEngine.Object overload, a destroyed terrain
/// also compares equal to null. Both cases reach traceback and lua_error before the object is
/// touched. In the Lua C API lua_error does not return to its caller, so the return 1 after it only
/// gives the C# method a value on that path.
/// </summary>
public class LuaTerrainData
{

	/// <summary>
	/// Refers to the same Dictionary instance as LuaStatic.objs, because the field copies the
	/// reference. get_isnil reads it using the userdata address, converted to a long, as the key.
	/// </summary>
	public static readonly Dictionary<long,object> objs = LuaStatic.objs;

	/// <summary>
	/// Pushes one value: the material wrapped by addGameObject2Lua under the type name
	/// "PhysicMaterial", or addGameObject2Lua's null form with an empty type name when no material
	/// is set.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_physicMaterial(IntPtr L)
	{
		// Slot 1 holds the TerrainData the call targets; GetObj resolves the wrapped object from
		// it.
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		// This check also uses UnityEngine.Object equality, so a destroyed material takes the null
		// branch as well.
		if(a.physicMaterial == null)
		{
			LuaStatic.addGameObject2Lua(L, null, string.Empty);
		}
		else
		{
			LuaStatic.addGameObject2Lua(L, a.physicMaterial, "PhysicMaterial");
		}
		return 1;
	}

	/// <summary>
	/// Stack slot 2 holds the new value, and nil or an absent argument clears the material. The
	/// setter returns 0 because it pushes nothing back to Lua.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_physicMaterial(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		if( LuaDLL.lua_isnoneornil(L, 2) == false )
		{
			// If the wrapped object is not a PhysicMaterial, this cast throws
			// InvalidCastException.
			a.physicMaterial = (UnityEngine.PhysicMaterial)Funcs.GetObj(L,2);
		}
		else
		{
			a.physicMaterial = null;
		}
		return 0;
	}

	/// <summary>
	/// Integer getters like this one push the property with lua_pushinteger and return 1. Register
	/// binds no setter for the heightmap width or height, so Lua can only read them.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_heightmapWidth(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushinteger(L,a.heightmapWidth);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_heightmapHeight(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushinteger(L,a.heightmapHeight);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_heightmapResolution(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushinteger(L,a.heightmapResolution);
		return 1;
	}

	/// <summary>
	/// lua_tointeger yields 0 for a value Lua cannot convert to a number, so a missing or
	/// non-numeric slot 2 sets the resolution to 0 rather than raising an error.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_heightmapResolution(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		a.heightmapResolution = (int)LuaDLL.lua_tointeger(L,2);
		return 0;
	}

	/// <summary>
	/// The Vector3 is handed to LuaStatic.WriteVector3ToLua, which supplies the single value this
	/// callback reports to Lua.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_heightmapScale(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaStatic.WriteVector3ToLua(L, a.heightmapScale);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_size(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaStatic.WriteVector3ToLua(L, a.size);
		return 1;
	}

	/// <summary>
	/// Reads a Vector3 from slot 2 with ReadVector3FromLua and assigns it to size. The value read
	/// replaces the zero vector created just before it.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_size(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		UnityEngine.Vector3 v;
		v = new UnityEngine.Vector3();
		v = LuaStatic.ReadVector3FromLua(L, 2);
		a.size = v;
		return 0;
	}

	/// <summary>
	/// Float properties travel as Lua numbers: pushnumber widens the float to double, and the
	/// setters narrow it back with a float cast. A Lua value of 0.1 therefore comes back as the
	/// nearest float, not exactly 0.1.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_wavingGrassStrength(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushnumber(L,a.wavingGrassStrength);
		return 1;
	}

	/// <summary>
	/// A missing or non-numeric slot 2 reads as 0 from lua_tonumber, so the strength becomes 0.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_wavingGrassStrength(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		a.wavingGrassStrength = (float)LuaDLL.lua_tonumber(L,2);
		return 0;
	}

	/// <summary>
	/// Same float round trip as the grass strength getter.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_wavingGrassAmount(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushnumber(L,a.wavingGrassAmount);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_wavingGrassAmount(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		a.wavingGrassAmount = (float)LuaDLL.lua_tonumber(L,2);
		return 0;
	}

	/// <summary>
	/// Same float round trip; the setter below narrows slot 2 to float in the same way.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_wavingGrassSpeed(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushnumber(L,a.wavingGrassSpeed);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_wavingGrassSpeed(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		a.wavingGrassSpeed = (float)LuaDLL.lua_tonumber(L,2);
		return 0;
	}

	/// <summary>
	/// The Color is pushed as one wrapped object under the type name "Color", not as separate
	/// components.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_wavingGrassTint(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaStatic.addGameObject2Lua(L,a.wavingGrassTint, "Color");
		return 1;
	}

	/// <summary>
	/// A nil argument resets the tint to new Color(), which has all four channels at zero:
	/// transparent black.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_wavingGrassTint(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		if( LuaDLL.lua_isnoneornil(L, 2) == false )
		{
			// Color is a struct, so this cast unboxes. A wrapped value of another type throws
			// InvalidCastException, and a null from GetObj throws NullReferenceException.
			a.wavingGrassTint = (UnityEngine.Color)Funcs.GetObj(L,2);
		}
		else
		{
			a.wavingGrassTint = new UnityEngine.Color();
		}
		return 0;
	}

	/// <summary>
	/// Detail width, height and resolution are read-only from Lua. SetDetailResolution is the only
	/// call bound here that changes the detail resolution.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_detailWidth(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushinteger(L,a.detailWidth);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_detailHeight(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushinteger(L,a.detailHeight);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_detailResolution(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushinteger(L,a.detailResolution);
		return 1;
	}

	/// <summary>
	/// Builds a new Lua array from detailPrototypes. For each element the value is pushed first,
	/// then its 1-based key; lua_insert moves the key below the value, so the stack reads table,
	/// key, value. lua_settable(L,-3) then stores table[key] = value and pops both, leaving only
	/// the table. Two prototypes give {[1]=p1, [2]=p2}, and an empty array gives an empty table.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_detailPrototypes(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		int i = 0;
		LuaDLL.lua_newtable(L);
		foreach (UnityEngine.DetailPrototype item in a.detailPrototypes)
		{
			// Casting to object makes this a plain reference check. A null slot in the array is
			// sent in null form with an empty type name and keeps its position in the table.
			if((object)item == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, item, "DetailPrototype");
			}
			i++;
			// The key is pushed as a Lua number; an integral number such as 1 addresses the same
			// table slot as index 1.
			LuaDLL.lua_pushnumber(L, i);
			LuaDLL.lua_insert(L,-2);
			LuaDLL.lua_settable(L,-3);
		}
		return 1;
	}

	/// <summary>
	/// Rebuilds detailPrototypes from the Lua table in slot 2. lua_objlen gives the count n. Each
	/// pass pushes key i+1, lua_gettable replaces that key with table[i+1], and the value is
	/// converted. A table {p1, p2, p3} gives n = 3 and reads keys 1, 2 and 3. Nil entries become
	/// null elements.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_detailPrototypes(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
         List<UnityEngine.DetailPrototype> arr = new List<UnityEngine.DetailPrototype>();
         int n = LuaDLL.lua_objlen(L,2);
         for (int i = 0; i < n; i++)
        {
            UnityEngine.DetailPrototype item = null;
            LuaDLL.lua_pushinteger(L,i+1);
            LuaDLL.lua_gettable(L,2);
            if( LuaDLL.lua_isnoneornil(L,-1) == false)
            {
				item = (UnityEngine.DetailPrototype)Funcs.GetObj(L,-1);
			}
			else
			{
				item = null;
			}
            // Popping each fetched value returns the stack to its depth at entry, so the loop does
            // not grow the stack by one slot per element.
            LuaDLL.lua_pop(L,1);
            arr.Add(item);
        }
        // Assigning a new array replaces every prototype at once; nothing here updates a single
        // element.
        a.detailPrototypes = arr.ToArray();
		return 0;
	}

	/// <summary>
	/// TreeInstance is a struct, so unlike the prototype getters no null check is needed. Each
	/// element is wrapped under the type name "TreeInstance" and stored with the same
	/// key-insert-settable sequence.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_treeInstances(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		int i = 0;
		LuaDLL.lua_newtable(L);
		foreach (UnityEngine.TreeInstance item in a.treeInstances)
		{
			LuaStatic.addGameObject2Lua(L, item, "TreeInstance");
			i++;
			LuaDLL.lua_pushnumber(L, i);
			LuaDLL.lua_insert(L,-2);
			LuaDLL.lua_settable(L,-3);
		}
		return 1;
	}

	/// <summary>
	/// Uses the same table walk as set_detailPrototypes, but a nil entry becomes a default
	/// TreeInstance instead of null, since a struct element cannot be null. The resulting array has
	/// exactly n elements.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_treeInstances(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
         List<UnityEngine.TreeInstance> arr = new List<UnityEngine.TreeInstance>();
         int n = LuaDLL.lua_objlen(L,2);
         for (int i = 0; i < n; i++)
        {
            UnityEngine.TreeInstance item;
			item = new UnityEngine.TreeInstance();
            LuaDLL.lua_pushinteger(L,i+1);
            LuaDLL.lua_gettable(L,2);
            if( LuaDLL.lua_isnoneornil(L,-1) == false)
            {
				// This is an unboxing cast, so the wrapped value must be a TreeInstance or this
				// line throws.
				item = (UnityEngine.TreeInstance)Funcs.GetObj(L,-1);
			}
			else
			{
				item = new UnityEngine.TreeInstance();
			}
            LuaDLL.lua_pop(L,1);
            arr.Add(item);
        }
        a.treeInstances = arr.ToArray();
		return 0;
	}

	/// <summary>
	/// Same table construction as get_detailPrototypes, with non-null elements tagged
	/// "TreePrototype" and null slots kept in position.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_treePrototypes(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		int i = 0;
		LuaDLL.lua_newtable(L);
		foreach (UnityEngine.TreePrototype item in a.treePrototypes)
		{
			if((object)item == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, item, "TreePrototype");
			}
			i++;
			LuaDLL.lua_pushnumber(L, i);
			LuaDLL.lua_insert(L,-2);
			LuaDLL.lua_settable(L,-3);
		}
		return 1;
	}

	/// <summary>
	/// Same conversion as set_detailPrototypes, applied to TreePrototype. An empty Lua table gives
	/// a zero-length array, which removes every tree prototype.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_treePrototypes(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
         List<UnityEngine.TreePrototype> arr = new List<UnityEngine.TreePrototype>();
         int n = LuaDLL.lua_objlen(L,2);
         for (int i = 0; i < n; i++)
        {
            UnityEngine.TreePrototype item = null;
            LuaDLL.lua_pushinteger(L,i+1);
            LuaDLL.lua_gettable(L,2);
            if( LuaDLL.lua_isnoneornil(L,-1) == false)
            {
				item = (UnityEngine.TreePrototype)Funcs.GetObj(L,-1);
			}
			else
			{
				item = null;
			}
            LuaDLL.lua_pop(L,1);
            arr.Add(item);
        }
        a.treePrototypes = arr.ToArray();
		return 0;
	}

	/// <summary>
	/// alphamapLayers, alphamapWidth and alphamapHeight are read-only from Lua; of the alphamap
	/// values, only alphamapResolution has a setter.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_alphamapLayers(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushinteger(L,a.alphamapLayers);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_alphamapResolution(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushinteger(L,a.alphamapResolution);
		return 1;
	}

	/// <summary>
	/// Like set_heightmapResolution, a missing or non-numeric argument becomes 0 through
	/// lua_tointeger.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_alphamapResolution(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		a.alphamapResolution = (int)LuaDLL.lua_tointeger(L,2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_alphamapWidth(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushinteger(L,a.alphamapWidth);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_alphamapHeight(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushinteger(L,a.alphamapHeight);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_baseMapResolution(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		LuaDLL.lua_pushinteger(L,a.baseMapResolution);
		return 1;
	}

	/// <summary>
	/// Uses the same integer conversion from slot 2 as the other resolution setters.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_baseMapResolution(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		a.baseMapResolution = (int)LuaDLL.lua_tointeger(L,2);
		return 0;
	}

	/// <summary>
	/// Same table construction as the other prototype getters, with elements tagged
	/// "SplatPrototype".
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_splatPrototypes(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		int i = 0;
		LuaDLL.lua_newtable(L);
		foreach (UnityEngine.SplatPrototype item in a.splatPrototypes)
		{
			if((object)item == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, item, "SplatPrototype");
			}
			i++;
			LuaDLL.lua_pushnumber(L, i);
			LuaDLL.lua_insert(L,-2);
			LuaDLL.lua_settable(L,-3);
		}
		return 1;
	}

	/// <summary>
	/// Same table walk as the other prototype setters; nil entries become null SplatPrototype
	/// elements.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int set_splatPrototypes(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
         List<UnityEngine.SplatPrototype> arr = new List<UnityEngine.SplatPrototype>();
         int n = LuaDLL.lua_objlen(L,2);
         for (int i = 0; i < n; i++)
        {
            UnityEngine.SplatPrototype item = null;
            LuaDLL.lua_pushinteger(L,i+1);
            LuaDLL.lua_gettable(L,2);
            if( LuaDLL.lua_isnoneornil(L,-1) == false)
            {
				item = (UnityEngine.SplatPrototype)Funcs.GetObj(L,-1);
			}
			else
			{
				item = null;
			}
            LuaDLL.lua_pop(L,1);
            arr.Add(item);
        }
        a.splatPrototypes = arr.ToArray();
		return 0;
	}

	/// <summary>
	/// Takes integer sample coordinates from slots 2 and 3 through lua_tointeger and returns one
	/// number. A missing coordinate reads as 0.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int GetHeight(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		int _x = (int)0;
		_x = (int)LuaDLL.lua_tointeger(L,2);
		int _y = (int)0;
		_y = (int)LuaDLL.lua_tointeger(L,3);
		float r = a.GetHeight(_x,_y);
		LuaDLL.lua_pushnumber(L,r);
		return 1;
	}

	/// <summary>
	/// Slots 2 and 3 pass through lua_tonumber and a float cast, and the interpolated result is
	/// pushed as one number.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int GetInterpolatedHeight(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		float _x = (float)0;
		_x = (float)LuaDLL.lua_tonumber(L,2);
		float _y = (float)0;
		_y = (float)LuaDLL.lua_tonumber(L,3);
		float r = a.GetInterpolatedHeight(_x,_y);
		LuaDLL.lua_pushnumber(L,r);
		return 1;
	}

	/// <summary>
	/// Uses the same float argument handling, but returns the normal as one Vector3 value written
	/// by WriteVector3ToLua.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int GetInterpolatedNormal(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		float _x = (float)0;
		_x = (float)LuaDLL.lua_tonumber(L,2);
		float _y = (float)0;
		_y = (float)LuaDLL.lua_tonumber(L,3);
		UnityEngine.Vector3 r = a.GetInterpolatedNormal(_x,_y);
		LuaStatic.WriteVector3ToLua(L, r);
		return 1;
	}

	/// <summary>
	/// Uses the same float arguments and pushes the float steepness as a Lua number.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int GetSteepness(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		float _x = (float)0;
		_x = (float)LuaDLL.lua_tonumber(L,2);
		float _y = (float)0;
		_y = (float)LuaDLL.lua_tonumber(L,3);
		float r = a.GetSteepness(_x,_y);
		LuaDLL.lua_pushnumber(L,r);
		return 1;
	}

	/// <summary>
	/// Four integer arguments in slots 2 to 5 describe the region. The returned int[] becomes a
	/// 1-based Lua array through the same push-value, push-key, insert, settable sequence as the
	/// prototype getters, so a result of {0, 2} arrives as {[1]=0, [2]=2}.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int GetSupportedLayers(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		int _xBase = (int)0;
		_xBase = (int)LuaDLL.lua_tointeger(L,2);
		int _yBase = (int)0;
		_yBase = (int)LuaDLL.lua_tointeger(L,3);
		int _totalWidth = (int)0;
		_totalWidth = (int)LuaDLL.lua_tointeger(L,4);
		int _totalHeight = (int)0;
		_totalHeight = (int)LuaDLL.lua_tointeger(L,5);
		int[] r = a.GetSupportedLayers(_xBase,_yBase,_totalWidth,_totalHeight);
        int i = 0;
        LuaDLL.lua_newtable(L);
        foreach (int item in r)
        {
			LuaDLL.lua_pushinteger(L,item);
            i++;
            LuaDLL.lua_pushnumber(L, i);
            LuaDLL.lua_insert(L,-2);
            LuaDLL.lua_settable(L,-3);
        }
		return 1;
	}

	/// <summary>
	/// Needs only the target terrain in slot 1 and returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int RefreshPrototypes(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		a.RefreshPrototypes();
		return 0;
	}

	/// <summary>
	/// Slot 2 is the detail resolution and slot 3 the resolution per patch. Both pass through
	/// lua_tointeger, so missing values become 0.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int SetDetailResolution(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		int _detailResolution = (int)0;
		_detailResolution = (int)LuaDLL.lua_tointeger(L,2);
		int _resolutionPerPatch = (int)0;
		_resolutionPerPatch = (int)LuaDLL.lua_tointeger(L,3);
		a.SetDetailResolution(_detailResolution,_resolutionPerPatch);
		return 0;
	}

	/// <summary>
	/// Installed as __towatch by SetMtLink. A fresh flag dictionary is created on each call, so
	/// nothing carries over between dumps. A new table is pushed before LuaDump.DumpValue runs, and
	/// the top of the stack is returned as the single result.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int __towatch(IntPtr L)
	{
		object o = Funcs.GetObj(L,1);
		UnityEngine.TerrainData a =o as UnityEngine.TerrainData;
		if(a == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		Dictionary<object,bool> flag = new Dictionary<object, bool>();
		LuaDLL.lua_newtable(L);
		LuaDump.DumpValue(L, a, "TerrainData", 0, flag);
		return 1;
	}

	/// <summary>
	/// Reports whether the userdata in slot 1 still maps to a live TerrainData, using the userdata
	/// address as a long key into objs. A missing entry pushes true. A found entry pushes the
	/// result of the Unity null comparison, so a destroyed terrain also reports true.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static  int get_isnil(IntPtr L)
	{
		IntPtr ip = LuaDLL.lua_touserdata(L, 1);
		UnityEngine.TerrainData u3dobj = null;
		object o;
		if (objs.TryGetValue(ip.ToInt64(), out o))
		{
			// If the registry entry holds some other type, this cast throws InvalidCastException.
			u3dobj = (UnityEngine.TerrainData)o;
			LuaDLL.lua_pushboolean(L, u3dobj == null);
		}
		else
		{
			LuaDLL.lua_pushboolean(L, true);
		}
		return 1;
	}

	/// <summary>
	/// Each lua_pushstdcallcfunction/lua_setfield pair stores one callback in the new table under
	/// its Lua name, leaving the table on top of the stack throughout.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstdcallcfunction(L, get_physicMaterial);
		LuaDLL.lua_setfield(L, -2, "get_physicMaterial");
		LuaDLL.lua_pushstdcallcfunction(L, set_physicMaterial);
		LuaDLL.lua_setfield(L, -2, "set_physicMaterial");
		LuaDLL.lua_pushstdcallcfunction(L, get_heightmapWidth);
		LuaDLL.lua_setfield(L, -2, "get_heightmapWidth");
		LuaDLL.lua_pushstdcallcfunction(L, get_heightmapHeight);
		LuaDLL.lua_setfield(L, -2, "get_heightmapHeight");
		LuaDLL.lua_pushstdcallcfunction(L, get_heightmapResolution);
		LuaDLL.lua_setfield(L, -2, "get_heightmapResolution");
		LuaDLL.lua_pushstdcallcfunction(L, set_heightmapResolution);
		LuaDLL.lua_setfield(L, -2, "set_heightmapResolution");
		LuaDLL.lua_pushstdcallcfunction(L, get_heightmapScale);
		LuaDLL.lua_setfield(L, -2, "get_heightmapScale");
		LuaDLL.lua_pushstdcallcfunction(L, get_size);
		LuaDLL.lua_setfield(L, -2, "get_size");
		LuaDLL.lua_pushstdcallcfunction(L, set_size);
		LuaDLL.lua_setfield(L, -2, "set_size");
		LuaDLL.lua_pushstdcallcfunction(L, get_wavingGrassStrength);
		LuaDLL.lua_setfield(L, -2, "get_wavingGrassStrength");
		LuaDLL.lua_pushstdcallcfunction(L, set_wavingGrassStrength);
		LuaDLL.lua_setfield(L, -2, "set_wavingGrassStrength");
		LuaDLL.lua_pushstdcallcfunction(L, get_wavingGrassAmount);
		LuaDLL.lua_setfield(L, -2, "get_wavingGrassAmount");
		LuaDLL.lua_pushstdcallcfunction(L, set_wavingGrassAmount);
		LuaDLL.lua_setfield(L, -2, "set_wavingGrassAmount");
		LuaDLL.lua_pushstdcallcfunction(L, get_wavingGrassSpeed);
		LuaDLL.lua_setfield(L, -2, "get_wavingGrassSpeed");
		LuaDLL.lua_pushstdcallcfunction(L, set_wavingGrassSpeed);
		LuaDLL.lua_setfield(L, -2, "set_wavingGrassSpeed");
		LuaDLL.lua_pushstdcallcfunction(L, get_wavingGrassTint);
		LuaDLL.lua_setfield(L, -2, "get_wavingGrassTint");
		LuaDLL.lua_pushstdcallcfunction(L, set_wavingGrassTint);
		LuaDLL.lua_setfield(L, -2, "set_wavingGrassTint");
		LuaDLL.lua_pushstdcallcfunction(L, get_detailWidth);
		LuaDLL.lua_setfield(L, -2, "get_detailWidth");
		LuaDLL.lua_pushstdcallcfunction(L, get_detailHeight);
		LuaDLL.lua_setfield(L, -2, "get_detailHeight");
		LuaDLL.lua_pushstdcallcfunction(L, get_detailResolution);
		LuaDLL.lua_setfield(L, -2, "get_detailResolution");
		LuaDLL.lua_pushstdcallcfunction(L, get_detailPrototypes);
		LuaDLL.lua_setfield(L, -2, "get_detailPrototypes");
		LuaDLL.lua_pushstdcallcfunction(L, set_detailPrototypes);
		LuaDLL.lua_setfield(L, -2, "set_detailPrototypes");
		LuaDLL.lua_pushstdcallcfunction(L, get_treeInstances);
		LuaDLL.lua_setfield(L, -2, "get_treeInstances");
		LuaDLL.lua_pushstdcallcfunction(L, set_treeInstances);
		LuaDLL.lua_setfield(L, -2, "set_treeInstances");
		LuaDLL.lua_pushstdcallcfunction(L, get_treePrototypes);
		LuaDLL.lua_setfield(L, -2, "get_treePrototypes");
		LuaDLL.lua_pushstdcallcfunction(L, set_treePrototypes);
		LuaDLL.lua_setfield(L, -2, "set_treePrototypes");
		LuaDLL.lua_pushstdcallcfunction(L, get_alphamapLayers);
		LuaDLL.lua_setfield(L, -2, "get_alphamapLayers");
		LuaDLL.lua_pushstdcallcfunction(L, get_alphamapResolution);
		LuaDLL.lua_setfield(L, -2, "get_alphamapResolution");
		LuaDLL.lua_pushstdcallcfunction(L, set_alphamapResolution);
		LuaDLL.lua_setfield(L, -2, "set_alphamapResolution");
		LuaDLL.lua_pushstdcallcfunction(L, get_alphamapWidth);
		LuaDLL.lua_setfield(L, -2, "get_alphamapWidth");
		LuaDLL.lua_pushstdcallcfunction(L, get_alphamapHeight);
		LuaDLL.lua_setfield(L, -2, "get_alphamapHeight");
		LuaDLL.lua_pushstdcallcfunction(L, get_baseMapResolution);
		LuaDLL.lua_setfield(L, -2, "get_baseMapResolution");
		LuaDLL.lua_pushstdcallcfunction(L, set_baseMapResolution);
		LuaDLL.lua_setfield(L, -2, "set_baseMapResolution");
		LuaDLL.lua_pushstdcallcfunction(L, get_splatPrototypes);
		LuaDLL.lua_setfield(L, -2, "get_splatPrototypes");
		LuaDLL.lua_pushstdcallcfunction(L, set_splatPrototypes);
		LuaDLL.lua_setfield(L, -2, "set_splatPrototypes");
		LuaDLL.lua_pushstdcallcfunction(L, GetHeight);
		LuaDLL.lua_setfield(L, -2, "GetHeight");
		LuaDLL.lua_pushstdcallcfunction(L, GetInterpolatedHeight);
		LuaDLL.lua_setfield(L, -2, "GetInterpolatedHeight");
		LuaDLL.lua_pushstdcallcfunction(L, GetInterpolatedNormal);
		LuaDLL.lua_setfield(L, -2, "GetInterpolatedNormal");
		LuaDLL.lua_pushstdcallcfunction(L, GetSteepness);
		LuaDLL.lua_setfield(L, -2, "GetSteepness");
		LuaDLL.lua_pushstdcallcfunction(L, GetSupportedLayers);
		LuaDLL.lua_setfield(L, -2, "GetSupportedLayers");
		LuaDLL.lua_pushstdcallcfunction(L, RefreshPrototypes);
		LuaDLL.lua_setfield(L, -2, "RefreshPrototypes");
		LuaDLL.lua_pushstdcallcfunction(L, SetDetailResolution);
		LuaDLL.lua_setfield(L, -2, "SetDetailResolution");
		LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
		LuaDLL.lua_setfield(L, -2, "get_isnil");
		// The "unbind" entry is LuaStatic.removeGameObjectFrameCache, the only callback in this
		// table not defined in this class.
		LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
		LuaDLL.lua_setfield(L, -2, "unbind");
		// With the accessor table T on top, pushvalue duplicates it so that setglobal can publish
		// mtTerrainData and still leave one copy of T on the stack.
		LuaDLL.lua_pushvalue(L, -1);
		LuaDLL.lua_setglobal(L, "mtTerrainData");
		// A new table P gets P.__index = T and is published as mtpTerrainData. The final pop
		// removes T, so the stack ends as it began.
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushvalue(L, -2);
		LuaDLL.lua_setfield(L, -2, "__index");
		LuaDLL.lua_setglobal(L, "mtpTerrainData");
		LuaDLL.lua_pop(L, 1);
	}

	/// <summary>
	/// Must run after Register, because it reads mtTerrainData; it also needs the global mtpObject
	/// and the Lua function createcstable to exist. setmetatable gives T the metatable mtpObject,
	/// so a name missing from T is looked up through mtpObject's __index if it defines one.
	/// </summary>
	public static void SetMtLink(IntPtr L)
	{
		LuaDLL.lua_getglobal(L, "mtTerrainData");
		LuaDLL.lua_getglobal(L, "mtpObject");
		LuaDLL.lua_setmetatable(L, -2);
		// This new table M becomes the global TerrainData. It carries the type name, the __gc hook
		// that calls LuaStatic.GameObjectGC, and the __towatch hook.
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushstring(L, "TerrainData");
		LuaDLL.lua_setfield(L, -2, "name");
		LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
		LuaDLL.lua_setfield(L, -2, "__gc");
		LuaDLL.lua_pushstdcallcfunction(L, __towatch);
		LuaDLL.lua_setfield(L, -2, "__towatch");
		// With the stack at [T, M, N] and createcstable on top, each pushvalue(-4) copies the
		// element four below the current top. Since the top moves up by one after each push, the
		// three calls push T, M and N in that order, so the call is createcstable(T, M, N) with no
		// results kept.
		LuaDLL.lua_newtable(L);
		LuaDLL.lua_getglobal(L, "createcstable");
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pushvalue(L, -4);
		LuaDLL.lua_pcall(L, 3, 0, 0);
		// N becomes M's metatable and is popped. setglobal then pops M as the global TerrainData,
		// and the last pop removes T, leaving the stack as on entry.
		LuaDLL.lua_setmetatable(L, -2);
		LuaDLL.lua_setglobal(L, "TerrainData");
		LuaDLL.lua_pop(L, 1);
	}

}
}
