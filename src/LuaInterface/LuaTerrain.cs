/*
 * Binds UnityEngine.Terrain to a Lua state through static callbacks that read arguments from the
 * Lua stack, call the matching Terrain member and push any result back. Instance callbacks take
 * the Terrain from stack slot 1 and raise a Lua error with a traceback when it does not resolve to
 * a Terrain; their value or arguments come from slot 2 onward. Register must run first: it gathers
 * the callbacks into one table stored as the global mtTerrain and builds mtpTerrain, whose __index
 * points at that table. SetMtLink then reads mtTerrain back, chains it to mtpMonoBehaviour and
 * publishes the global Terrain table. get_isnil checks liveness through the userdata map shared
 * with LuaStatic.
 */
namespace LuaInterface {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using UnityEngine;
    using Object = UnityEngine.Object;

    /// <summary>
    /// Static-only holder of the callbacks. Each callback returns the number of values it leaves on
    /// the Lua stack: getters and methods with a result return 1, and setters and void methods
    /// return 0.
    /// </summary>
    public class LuaTerrain
    {
        public LuaTerrain()
        {
        }
		
		/// <summary>
		/// Holds the same dictionary instance as LuaStatic.objs, because only the reference is
		/// copied. get_isnil looks objects up in it by the userdata address converted to a long.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        // typeof(UnityEngine.Terrain).GetProperty("editorRenderFlags").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_editorRenderFlags(System.IntPtr L)
		{
            // The as cast yields null both when GetObj returns null and when it returns something
            // other than a Terrain, so this single check covers both cases.
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				// Reached only if lua_error returns control to C#. The count of 1 matches the
				// getter's normal exit.
				return 1;
			}
            // The enum reaches Lua as its underlying integer, so combined flag bits survive a
            // round trip through set_editorRenderFlags unchanged.
            LuaDLL.lua_pushinteger(L, (int)obj.editorRenderFlags);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_editorRenderFlags(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // The integer is cast back to the enum without a range check, so bit patterns outside
            // the named flags are stored as they are. In the Lua C API, lua_tointeger gives 0 for
            // a value that is not a number, so such an argument stores the enum value 0.
            obj.editorRenderFlags = (TerrainRenderFlags)LuaDLL.lua_tointeger(L, 2);
			// Zero results: a setter leaves nothing on the stack for the caller.
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("terrainData").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_terrainData(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Unity's overloaded == also reports a destroyed TerrainData as null, so that case
            // takes the empty-name branch instead of wrapping a dead object.
            if (obj.terrainData == null) {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            } else {
			    // The type name passed here matches the C# type of the property value.
			    LuaStatic.addGameObject2Lua(L, obj.terrainData, "TerrainData");
			}
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_terrainData(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // A nil or missing second argument clears the reference. Any other value must resolve
            // to a TerrainData, or the hard cast throws InvalidCastException.
            if (!LuaDLL.lua_isnoneornil(L, 2)) {
                obj.terrainData = (TerrainData)Funcs.GetObj(L, 2);
			} else {
                obj.terrainData = null;
			}
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("treeDistance").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_treeDistance(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // The float widens to Lua's number type without loss.
            LuaDLL.lua_pushnumber(L, obj.treeDistance);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_treeDistance(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // lua_tonumber yields a double that is narrowed to float, so 0.1 is stored as the
            // nearest float, 0.100000001. A non-numeric argument becomes 0.
            obj.treeDistance = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("treeBillboardDistance").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_treeBillboardDistance(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            LuaDLL.lua_pushnumber(L, obj.treeBillboardDistance);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_treeBillboardDistance(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Same narrowing as set_treeDistance. No range check is made here, so a negative
            // distance reaches Unity as given.
            obj.treeBillboardDistance = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("treeCrossFadeLength").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_treeCrossFadeLength(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Float property, so it is pushed with lua_pushnumber.
            LuaDLL.lua_pushnumber(L, obj.treeCrossFadeLength);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_treeCrossFadeLength(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // lua_tonumber also converts a numeric string, so passing "2.5" stores 2.5f.
            obj.treeCrossFadeLength = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("treeMaximumFullLODCount").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_treeMaximumFullLODCount(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Pushed with lua_pushinteger so Lua receives an integer, unlike the float properties,
            // which go through lua_pushnumber.
            LuaDLL.lua_pushinteger(L, obj.treeMaximumFullLODCount);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_treeMaximumFullLODCount(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Integer properties read slot 2 with lua_tointeger, so the Lua value is converted to
            // an int before it is assigned.
            obj.treeMaximumFullLODCount = LuaDLL.lua_tointeger(L, 2);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("detailObjectDistance").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_detailObjectDistance(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            LuaDLL.lua_pushnumber(L, obj.detailObjectDistance);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_detailObjectDistance(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Same float narrowing as the other distance setters; a non-numeric argument becomes
            // 0.
            obj.detailObjectDistance = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("detailObjectDensity").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_detailObjectDensity(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            LuaDLL.lua_pushnumber(L, obj.detailObjectDensity);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_detailObjectDensity(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Any number is accepted and narrowed to float; no bounds are enforced on the Lua
            // side.
            obj.detailObjectDensity = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("heightmapPixelError").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_heightmapPixelError(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            LuaDLL.lua_pushnumber(L, obj.heightmapPixelError);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_heightmapPixelError(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Narrowed from double to float like the other float setters.
            obj.heightmapPixelError = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("heightmapMaximumLOD").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_heightmapMaximumLOD(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            LuaDLL.lua_pushinteger(L, obj.heightmapMaximumLOD);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_heightmapMaximumLOD(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Read as an integer, like treeMaximumFullLODCount.
            obj.heightmapMaximumLOD = LuaDLL.lua_tointeger(L, 2);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("basemapDistance").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_basemapDistance(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            LuaDLL.lua_pushnumber(L, obj.basemapDistance);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_basemapDistance(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Narrowed from double to float; the value is not validated here.
            obj.basemapDistance = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("lightmapIndex").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_lightmapIndex(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            LuaDLL.lua_pushinteger(L, obj.lightmapIndex);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_lightmapIndex(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // The integer is assigned unchecked, so negative values pass through as given.
            obj.lightmapIndex = LuaDLL.lua_tointeger(L, 2);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("castShadows").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_castShadows(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Pushed as a real Lua boolean, not as 0 or 1.
            LuaDLL.lua_pushboolean(L, obj.castShadows);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_castShadows(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Lua truthiness applies: only nil and false give false, so passing the number 0 turns
            // shadows on.
            obj.castShadows = LuaDLL.lua_toboolean(L, 2);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("materialTemplate").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_materialTemplate(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // A null or destroyed material still pushes exactly one value, which keeps the return
            // count of 1 correct.
            if (obj.materialTemplate == null) {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            } else {
			    LuaStatic.addGameObject2Lua(L, obj.materialTemplate, "Material");
			}
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_materialTemplate(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // A nil or missing argument clears the template. Any other value must be a Material,
            // or the cast throws.
            if (!LuaDLL.lua_isnoneornil(L, 2)) {
                obj.materialTemplate = (Material)Funcs.GetObj(L, 2);
			} else {
                obj.materialTemplate = null;
			}
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("collectDetailPatches").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_collectDetailPatches(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Pushed as a Lua boolean, like castShadows.
            LuaDLL.lua_pushboolean(L, obj.collectDetailPatches);
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_collectDetailPatches(System.IntPtr L)
		{
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Same truthiness rule as set_castShadows. A missing argument reads as nil and so
            // stores false.
            obj.collectDetailPatches = LuaDLL.lua_toboolean(L, 2);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetProperty("activeTerrain").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_activeTerrain(System.IntPtr L)
		{
            // Static property: no slot-1 object is read, so Lua can call this without an instance.
            // A null result still pushes one value.
            if (Terrain.activeTerrain == null) {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            } else {
			    LuaStatic.addGameObject2Lua(L, Terrain.activeTerrain, "Terrain");
			}
			return 1;
        }

        // typeof(UnityEngine.Terrain).GetProperty("activeTerrains").GetGetMethod(), null, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_activeTerrains(System.IntPtr L)
		{
			// Running index that starts at 1 because Lua sequences are 1-based. It is incremented
			// before each store.
			int iTop = 0;
		    // The result table stays on the stack beneath each element while it is filled.
		    LuaDLL.lua_newtable(L);            
			// An empty activeTerrains array leaves the table empty.
			foreach(UnityEngine.Terrain o in Terrain.activeTerrains) {
				if (o == null) {
					LuaStatic.addGameObject2Lua(L, null, string.Empty);
				} else {
					LuaStatic.addGameObject2Lua(L, o, "Terrain");
				}
				++ iTop;
				// The stack is now table, element, index.
				LuaDLL.lua_pushnumber(L, iTop);
				// Moves the index beneath the element, giving table, index, element, which is the
				// order lua_settable expects.
				LuaDLL.lua_insert(L, -2);
		        // Stores table[index] = element and pops both, so the table is back on top for the
		        // next pass. With three terrains, the table ends as {[1]=t1, [2]=t2, [3]=t3}.
		        LuaDLL.lua_settable(L, -3);
		    }
			return 1;
        }

        // typeof(UnityEngine.Terrain).GetMethod("SampleHeight", new Type[]{typeof(UnityEngine.Vector3)}), C func, 2
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int SampleHeight(System.IntPtr L)
		{
            UnityEngine.Terrain obj = Funcs.GetObj(L, 1) as UnityEngine.Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Slot 2 supplies the world position. The sampled height goes back as a single Lua
			// number.
			Vector3 p0 = LuaStatic.ReadVector3FromLua(L, 2);
			float ret = obj.SampleHeight(p0);
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
        }

        // typeof(UnityEngine.Terrain).GetMethod("AddTreeInstance", new Type[]{typeof(UnityEngine.TreeInstance)}), C func, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int AddTreeInstance(System.IntPtr L)
		{
            UnityEngine.Terrain obj = Funcs.GetObj(L, 1) as UnityEngine.Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// TreeInstance is a struct, so a nil or missing argument adds a zero-initialised
			// instance instead of stopping.
			TreeInstance p0 = default(TreeInstance);
			if (!LuaDLL.lua_isnoneornil(L, 2)) {
				// Unboxes the object bound to slot 2, which must be a boxed TreeInstance.
				p0 = (TreeInstance)Funcs.GetObj(L, 2);
			} else {
				TreeInstance p1 = default(TreeInstance);
				p0 = p1;
			}
			obj.AddTreeInstance(p0);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetMethod("SetNeighbors", new Type[]{typeof(UnityEngine.Terrain), typeof(UnityEngine.Terrain), typeof(UnityEngine.Terrain), typeof(UnityEngine.Terrain)}), C func, 2
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int SetNeighbors(System.IntPtr L)
		{
            UnityEngine.Terrain obj = Funcs.GetObj(L, 1) as UnityEngine.Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Slots 2 to 5 are the four neighbours, in the order Terrain.SetNeighbors takes them.
			// Each nil or missing slot passes null for that position.
			Terrain p0 = default(Terrain);
			if (!LuaDLL.lua_isnoneornil(L, 2)) {
				p0 = (Terrain)Funcs.GetObj(L, 2);
			} else {
                p0 = null;
			}
			Terrain p1 = default(Terrain);
			if (!LuaDLL.lua_isnoneornil(L, 3)) {
				p1 = (Terrain)Funcs.GetObj(L, 3);
			} else {
                p1 = null;
			}
			Terrain p2 = default(Terrain);
			if (!LuaDLL.lua_isnoneornil(L, 4)) {
				p2 = (Terrain)Funcs.GetObj(L, 4);
			} else {
                p2 = null;
			}
			Terrain p3 = default(Terrain);
			if (!LuaDLL.lua_isnoneornil(L, 5)) {
				p3 = (Terrain)Funcs.GetObj(L, 5);
			} else {
                p3 = null;
			}
			// The four values are passed positionally, so their Lua argument order decides which
			// side each terrain fills.
			obj.SetNeighbors(p0, p1, p2, p3);
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetMethod("GetPosition", new Type[]{}), C func, 0
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int GetPosition(System.IntPtr L)
		{
            UnityEngine.Terrain obj = Funcs.GetObj(L, 1) as UnityEngine.Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The Vector3 result is written back through LuaStatic, and the return count of 1
			// expects exactly one pushed value.
			Vector3 ret = obj.GetPosition();
			LuaStatic.WriteVector3ToLua(L, ret);
			return 1;
        }

        // typeof(UnityEngine.Terrain).GetMethod("Flush", new Type[]{}), C func, 0
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int Flush(System.IntPtr L)
		{
            UnityEngine.Terrain obj = Funcs.GetObj(L, 1) as UnityEngine.Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// No result is pushed, so the callback returns 0.
			obj.Flush();
			return 0;
        }

        // typeof(UnityEngine.Terrain).GetMethod("CreateTerrainGameObject", new Type[]{typeof(UnityEngine.TerrainData)}), C func, 1
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int CreateTerrainGameObject(System.IntPtr L)
		{
			// Static method: slot 1 holds the TerrainData itself, not a Terrain. A nil or missing
			// value passes null to Unity.
			TerrainData p0 = default(TerrainData);
			if (!LuaDLL.lua_isnoneornil(L, 1)) {
				p0 = (TerrainData)Funcs.GetObj(L, 1);
			} else {
				p0 = null;
			}
			GameObject ret = Terrain.CreateTerrainGameObject(p0);
			// The default wrapper name is the runtime class name of the returned object, for
			// example GameObject.
			string mn = ret == null ? string.Empty : ret.GetType().Name;
			// lua_isstring is also true for numbers, so passing 5 in slot 2 names the wrapper "5".
			if (LuaDLL.lua_isstring(L, 2)) {
				mn = LuaDLL.lua_tostring(L, 2);
			}
            // A null result skips the chosen name and pushes the empty-named value, so one value
            // is still returned.
            if (ret == null) {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            } else {
			    LuaStatic.addGameObject2Lua(L, ret, mn);
			}
			return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch(System.IntPtr L) {
            Terrain obj = Funcs.GetObj(L, 1) as Terrain;
            if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // A new map is made for each call, so no entries from an earlier dump carry into this
            // one.
            Dictionary<object, bool> loopTable = new Dictionary<object, bool>();
		    // This new table is the single value returned to Lua.
		    LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Terrain", 0, loopTable);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(System.IntPtr L)
        {
            // lua_touserdata gives the block address for userdata, and NULL for other values.
            IntPtr userDataPointer = LuaDLL.lua_touserdata(L, 1);
			UnityEngine.Terrain obj = null;
            object o = null;
            // An address with no entry in objs counts as nil, so the result is true.
            if (objs.TryGetValue(userDataPointer.ToInt64(), out o)) {
                obj = ((UnityEngine.Terrain)o);
                // Unity's overloaded == makes a destroyed Terrain compare equal to null, so a
                // wrapper that outlives its object reports true.
                LuaDLL.lua_pushboolean(L, obj == null);
            } else {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

        public static void Register(IntPtr L)
        {
		    // Each callback is pushed and then stored by name with lua_setfield(-2). That call
		    // pops the function and leaves the table on top for the next pair.
		    LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_editorRenderFlags));
			LuaDLL.lua_setfield(L, -2, "get_editorRenderFlags");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_editorRenderFlags));
			LuaDLL.lua_setfield(L, -2, "set_editorRenderFlags");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_terrainData));
			LuaDLL.lua_setfield(L, -2, "get_terrainData");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_terrainData));
			LuaDLL.lua_setfield(L, -2, "set_terrainData");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_treeDistance));
			LuaDLL.lua_setfield(L, -2, "get_treeDistance");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_treeDistance));
			LuaDLL.lua_setfield(L, -2, "set_treeDistance");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_treeBillboardDistance));
			LuaDLL.lua_setfield(L, -2, "get_treeBillboardDistance");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_treeBillboardDistance));
			LuaDLL.lua_setfield(L, -2, "set_treeBillboardDistance");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_treeCrossFadeLength));
			LuaDLL.lua_setfield(L, -2, "get_treeCrossFadeLength");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_treeCrossFadeLength));
			LuaDLL.lua_setfield(L, -2, "set_treeCrossFadeLength");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_treeMaximumFullLODCount));
			LuaDLL.lua_setfield(L, -2, "get_treeMaximumFullLODCount");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_treeMaximumFullLODCount));
			LuaDLL.lua_setfield(L, -2, "set_treeMaximumFullLODCount");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_detailObjectDistance));
			LuaDLL.lua_setfield(L, -2, "get_detailObjectDistance");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_detailObjectDistance));
			LuaDLL.lua_setfield(L, -2, "set_detailObjectDistance");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_detailObjectDensity));
			LuaDLL.lua_setfield(L, -2, "get_detailObjectDensity");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_detailObjectDensity));
			LuaDLL.lua_setfield(L, -2, "set_detailObjectDensity");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_heightmapPixelError));
			LuaDLL.lua_setfield(L, -2, "get_heightmapPixelError");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_heightmapPixelError));
			LuaDLL.lua_setfield(L, -2, "set_heightmapPixelError");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_heightmapMaximumLOD));
			LuaDLL.lua_setfield(L, -2, "get_heightmapMaximumLOD");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_heightmapMaximumLOD));
			LuaDLL.lua_setfield(L, -2, "set_heightmapMaximumLOD");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_basemapDistance));
			LuaDLL.lua_setfield(L, -2, "get_basemapDistance");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_basemapDistance));
			LuaDLL.lua_setfield(L, -2, "set_basemapDistance");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_lightmapIndex));
			LuaDLL.lua_setfield(L, -2, "get_lightmapIndex");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_lightmapIndex));
			LuaDLL.lua_setfield(L, -2, "set_lightmapIndex");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_castShadows));
			LuaDLL.lua_setfield(L, -2, "get_castShadows");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_castShadows));
			LuaDLL.lua_setfield(L, -2, "set_castShadows");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_materialTemplate));
			LuaDLL.lua_setfield(L, -2, "get_materialTemplate");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_materialTemplate));
			LuaDLL.lua_setfield(L, -2, "set_materialTemplate");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_collectDetailPatches));
			LuaDLL.lua_setfield(L, -2, "get_collectDetailPatches");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_collectDetailPatches));
			LuaDLL.lua_setfield(L, -2, "set_collectDetailPatches");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_activeTerrain));
			LuaDLL.lua_setfield(L, -2, "get_activeTerrain");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_activeTerrains));
			LuaDLL.lua_setfield(L, -2, "get_activeTerrains");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SampleHeight));
			LuaDLL.lua_setfield(L, -2, "SampleHeight");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddTreeInstance));
			LuaDLL.lua_setfield(L, -2, "AddTreeInstance");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetNeighbors));
			LuaDLL.lua_setfield(L, -2, "SetNeighbors");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetPosition));
			LuaDLL.lua_setfield(L, -2, "GetPosition");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Flush));
			LuaDLL.lua_setfield(L, -2, "Flush");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(CreateTerrainGameObject));
			LuaDLL.lua_setfield(L, -2, "CreateTerrainGameObject");
			
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            
			// unbind maps to LuaStatic.removeGameObjectFrameCache rather than to a Terrain member.
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			
		    // A copy is pushed so that lua_setglobal consumes the copy and the table stays on the
		    // stack for the __index step.
		    LuaDLL.lua_pushvalue(L, -1);
		    LuaDLL.lua_setglobal(L, "mtTerrain");

		    // The stack becomes functions, new table. The copy of the functions table is popped
		    // into __index, and lua_setglobal then pops the new table as mtpTerrain.
		    LuaDLL.lua_newtable(L);
		    LuaDLL.lua_pushvalue(L, -2);
		    LuaDLL.lua_setfield(L, -2, "__index");
		    LuaDLL.lua_setglobal(L, "mtpTerrain");
		    
        	// Pops the functions table, leaving the stack as Register found it.
        	LuaDLL.lua_pop(L, 1);
		}
		
		public static void SetMtLink(IntPtr L)
        {
            // Needs Register to have created mtTerrain first. mtpMonoBehaviour must also exist as
            // a global.
            LuaDLL.lua_getglobal(L, "mtTerrain");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // Sets mtpMonoBehaviour as mtTerrain's metatable and pops it. A name missing from
            // mtTerrain can then be resolved through mtpMonoBehaviour's __index.
            LuaDLL.lua_setmetatable(L, -2);

            // The stack is now mtTerrain, meta. The name, __gc and __towatch fields go on meta.
            LuaDLL.lua_newtable(L);
           		LuaDLL.lua_pushstring(L, "Terrain");
    			LuaDLL.lua_setfield(L, -2, "name");
			// When Lua collects a Terrain userdata, LuaStatic.GameObjectGC runs.
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // The stack is now mtTerrain, meta, t, where t becomes the global Terrain.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue(-4) reaches back past the copies already pushed. The three calls
            // therefore copy mtTerrain, meta and t, in that order, as createcstable's arguments.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // lua_pcall pops the function and its three arguments and keeps no results, leaving
            // mtTerrain, meta, t.
            LuaDLL.lua_pcall(L, 3, 0, 0);
        	// Gives t the metatable meta and pops meta, so the stack is mtTerrain, t.
        	LuaDLL.lua_setmetatable(L, -2);
            // Pops t into the global Terrain.
            LuaDLL.lua_setglobal(L, "Terrain");

            // Pops mtTerrain, which balances the stack.
            LuaDLL.lua_pop(L, 1);
        }
	}
}
