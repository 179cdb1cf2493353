/*
 * Exposes UnityEngine.Bounds to Lua as a boxed value kept in the shared LuaStatic.objs registry,
 * keyed by the address of the Lua userdata that stands for it. Each instance callback resolves
 * argument 1 with Funcs.GetObj and unboxes a copy. It works on that copy, then stores it back into
 * objs under the same userdata address, so the registry holds the latest value. Register must run
 * first: it builds the method table, publishes it as mtBounds and wraps it in mtpBounds, whose
 * __index points at it. SetMtLink then chains mtBounds to mtpValueType and creates the global
 * Bounds class table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Bounds: method table mtBounds (accessors get_/set_, methods, get_isnil, unbind) and the global "Bounds".
    /// </summary>
    public class LuaBounds
    {
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, not a copy, so a write here is seen by every
        /// binding that shares the registry. Keys are userdata addresses from lua_touserdata
        /// converted to long.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Pushes the center through WriteVector3ToLua and returns 1, the count of values left for
        /// Lua. When Funcs.GetObj does not yield a boxed Bounds, the call is reported as "nullobj
        /// call" through LuaStatic.traceback and raised as a Lua error; every instance callback in
        /// this class repeats that guard.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_center(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            LuaStatic.WriteVector3ToLua(L, obj.center);
            return 1;
        }
        /// <summary>
        /// Bounds is a struct, so the cast gives a copy. After center is assigned, the copy is
        /// written back into objs under the userdata's address; without that the change would
        /// vanish with the local. Returns 0 because nothing is pushed.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_center(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            obj.center = LuaStatic.ReadVector3FromLua(L, 2);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_size(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            LuaStatic.WriteVector3ToLua(L, obj.size);
            return 1;
        }
        /// <summary>
        /// Setting size keeps the center and makes extents half of the size. Example: center
        /// (0,0,0) with size (4,2,2) gives extents (2,1,1) and min (-2,-1,-1).
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_size(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            obj.size = LuaStatic.ReadVector3FromLua(L, 2);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_extents(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            LuaStatic.WriteVector3ToLua(L, obj.extents);
            return 1;
        }
        /// <summary>
        /// Setting extents keeps the center. Example: extents (1,1,1) on center (5,0,0) gives min
        /// (4,-1,-1) and max (6,1,1).
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_extents(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            obj.extents = LuaStatic.ReadVector3FromLua(L, 2);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_min(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            LuaStatic.WriteVector3ToLua(L, obj.min);
            return 1;
        }
        /// <summary>
        /// Assigning min keeps max and recomputes center and extents. Example: a box from (0,0,0)
        /// to (2,2,2), given min (-2,0,0), gets center (0,1,1) and extents (2,1,1).
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_min(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            obj.min = LuaStatic.ReadVector3FromLua(L, 2);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_max(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            LuaStatic.WriteVector3ToLua(L, obj.max);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_max(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            obj.max = LuaStatic.ReadVector3FromLua(L, 2);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        /// <summary>
        /// Arguments 2 and 3 are min and max. Center becomes their midpoint and extents half their
        /// difference, so (0,0,0) and (4,2,0) give center (2,1,0) and extents (2,1,0).
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetMinMax(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 3);
            obj.SetMinMax(a1, a2);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        /// <summary>
        /// Grows the box just enough to hold the point in argument 2. The Bounds overload is
        /// registered separately as Encapsulate_2, because the Lua side chooses an overload by key
        /// name, not by argument type.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Encapsulate(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            obj.Encapsulate(a1);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Encapsulate_2(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            // A nil or missing argument 2 becomes default(Bounds), a zero-size box at the origin,
            // so encapsulating it still stretches the box to include the origin.
            Bounds a1 = (LuaDLL.lua_isnoneornil(L, 2) ? default(Bounds) : (Bounds)Funcs.GetObj(L, 2));
            obj.Encapsulate(a1);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        /// <summary>
        /// Argument 2 is a Lua number narrowed to float and added to the size on every axis.
        /// Example: size (2,2,2) expanded by 1 becomes (3,3,3), so each extent grows by 0.5.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Expand(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            obj.Expand(a1);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        /// <summary>
        /// Per-axis variant: argument 2 is read as a Vector3 amount, so each axis of the size grows
        /// by its own component.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Expand_2(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            obj.Expand(a1);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        /// <summary>
        /// The query leaves the box unchanged, yet the copy is still written back, which replaces
        /// the entry with an equal value. The boolean is pushed after that and is counted by the
        /// return 1.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Contains(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            bool r = obj.Contains(a1);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Intersects(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            // Uses the same nil-to-default rule as Encapsulate_2, so a nil argument is tested
            // against a zero-size box at the origin.
            Bounds a1 = (LuaDLL.lua_isnoneornil(L, 2) ? default(Bounds) : (Bounds)Funcs.GetObj(L, 2));
            bool r = obj.Intersects(a1);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        /// <summary>
        /// Pushes the squared distance from the point to the box, which is 0 for a point inside.
        /// Example: point (3,0,0) against a box centered at the origin with extents (1,1,1) gives
        /// 4.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SqrDistance(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            float r = obj.SqrDistance(a1);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        /// <summary>
        /// Pushes the nearest point on or inside the box as a Vector3. With the same box, point
        /// (3,0,0) returns (1,0,0).
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ClosestPoint(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            Vector3 r = obj.ClosestPoint(a1);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IntersectRay(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            // A nil or missing argument 2 becomes default(Ray) rather than raising an error.
            Ray a1 = (LuaDLL.lua_isnoneornil(L, 2) ? default(Ray) : (Ray)Funcs.GetObj(L, 2));
            bool r = obj.IntersectRay(a1);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        /// <summary>
        /// Bound under the key "Bounds" in the method table. Argument 1 is the center and argument
        /// 2 the size, so (0,0,0) and (2,4,6) give extents (1,2,3). addGameObject2Lua receives the
        /// new value with the type name "Bounds" and leaves the one result for the caller.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New(IntPtr L)
        {
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 2);
            Bounds r = new Bounds(a1, a2);
            LuaStatic.addGameObject2Lua(L, r, "Bounds");
            return 1;
        }
        /// <summary>
        /// Pushes a fresh table and has LuaDump.DumpValue fill it with a view of the box under the
        /// label "Bounds". A new, empty dumped dictionary is passed on each call, so no state
        /// carries over between watches.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Bounds)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Bounds obj = (Bounds)o;
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Bounds", 0, dumped);
            return 1;
        }
        /// <summary>
        /// Reports nil purely from whether objs still has an entry for this userdata address. The
        /// stored boxed struct is not compared with null here, unlike the component bindings.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, !objs.ContainsKey(LuaDLL.lua_touserdata(L, 1).ToInt64()));
            return 1;
        }
        /// <summary>
        /// The method table stays at stack index -1 while each C function is pushed and stored into
        /// it with setfield at -2. A duplicate is published as the global mtBounds. A new table
        /// whose __index is the method table becomes mtpBounds, and the final pop leaves the stack
        /// as it was on entry.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_center); LuaDLL.lua_setfield(L, -2, "get_center");
            LuaDLL.lua_pushstdcallcfunction(L, set_center); LuaDLL.lua_setfield(L, -2, "set_center");
            LuaDLL.lua_pushstdcallcfunction(L, get_size); LuaDLL.lua_setfield(L, -2, "get_size");
            LuaDLL.lua_pushstdcallcfunction(L, set_size); LuaDLL.lua_setfield(L, -2, "set_size");
            LuaDLL.lua_pushstdcallcfunction(L, get_extents); LuaDLL.lua_setfield(L, -2, "get_extents");
            LuaDLL.lua_pushstdcallcfunction(L, set_extents); LuaDLL.lua_setfield(L, -2, "set_extents");
            LuaDLL.lua_pushstdcallcfunction(L, get_min); LuaDLL.lua_setfield(L, -2, "get_min");
            LuaDLL.lua_pushstdcallcfunction(L, set_min); LuaDLL.lua_setfield(L, -2, "set_min");
            LuaDLL.lua_pushstdcallcfunction(L, get_max); LuaDLL.lua_setfield(L, -2, "get_max");
            LuaDLL.lua_pushstdcallcfunction(L, set_max); LuaDLL.lua_setfield(L, -2, "set_max");
            LuaDLL.lua_pushstdcallcfunction(L, SetMinMax); LuaDLL.lua_setfield(L, -2, "SetMinMax");
            LuaDLL.lua_pushstdcallcfunction(L, Encapsulate); LuaDLL.lua_setfield(L, -2, "Encapsulate");
            LuaDLL.lua_pushstdcallcfunction(L, Encapsulate_2); LuaDLL.lua_setfield(L, -2, "Encapsulate_2");
            LuaDLL.lua_pushstdcallcfunction(L, Expand); LuaDLL.lua_setfield(L, -2, "Expand");
            LuaDLL.lua_pushstdcallcfunction(L, Expand_2); LuaDLL.lua_setfield(L, -2, "Expand_2");
            LuaDLL.lua_pushstdcallcfunction(L, Contains); LuaDLL.lua_setfield(L, -2, "Contains");
            LuaDLL.lua_pushstdcallcfunction(L, Intersects); LuaDLL.lua_setfield(L, -2, "Intersects");
            LuaDLL.lua_pushstdcallcfunction(L, SqrDistance); LuaDLL.lua_setfield(L, -2, "SqrDistance");
            LuaDLL.lua_pushstdcallcfunction(L, ClosestPoint); LuaDLL.lua_setfield(L, -2, "ClosestPoint");
            LuaDLL.lua_pushstdcallcfunction(L, IntersectRay); LuaDLL.lua_setfield(L, -2, "IntersectRay");
            LuaDLL.lua_pushstdcallcfunction(L, _New); LuaDLL.lua_setfield(L, -2, "Bounds");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to the shared LuaStatic.removeGameObjectFrameCache rather than a
            // function of this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtBounds");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpBounds");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Needs the Register calls to have run already, because it reads mtpValueType. If that
        /// global were still nil, lua_setmetatable would clear mtBounds's metatable instead of
        /// linking it, and inherited lookups would stop.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtBounds");
            LuaDLL.lua_getglobal(L, "mtpValueType");
            LuaDLL.lua_setmetatable(L, -2);
            // Starts the class table for the global Bounds, carrying its name, the shared __gc
            // handler and __towatch.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Bounds");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The stack now holds mtBounds, the class table, a fresh table and createcstable. Each
            // pushvalue -4 copies the next of the first three, so createcstable is called as
            // (mtBounds, class table, fresh table) and no results are kept.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The fresh table becomes the class table's metatable. setglobal then pops the class
            // table into Bounds, and the last pop removes mtBounds, balancing the stack.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Bounds");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
