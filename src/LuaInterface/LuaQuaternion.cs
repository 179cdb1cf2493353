/*
 * Exposes UnityEngine.Quaternion to Lua, where each userdata stands for a boxed Quaternion kept in
 * the shared LuaStatic.objs map under the userdata's address. Instance callbacks unbox slot 1 and
 * raise a Lua error with a traceback when it is not a Quaternion. Unboxing gives a copy, so every
 * setter and Set writes the changed copy back into objs under the same key. Static helpers read
 * arguments by position, call the matching Quaternion method, and wrap each Quaternion result as a
 * new object. Vector3 values go through LuaStatic's read and write helpers. Register then
 * SetMtLink publish the tables and link them to mtpValueType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Quaternion: method table mtQuaternion (accessors get_/set_, methods, get_isnil, unbind) and the global "Quaternion".
    /// </summary>
    public class LuaQuaternion
    {
        /// <summary>
        /// Alias of LuaStatic.objs. For this struct the stored values are boxed Quaternions, which
        /// the setters replace rather than change in place.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_x(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            // Only a boxed Quaternion passes this check. A missing object, or any other type,
            // becomes a Lua error with a traceback.
            if (!(o is Quaternion)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Quaternion obj = (Quaternion)o;
            LuaDLL.lua_pushnumber(L, obj.x);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_x(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Quaternion)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Quaternion obj = (Quaternion)o;
            obj.x = (float)LuaDLL.lua_tonumber(L, 2);
            // obj is an unboxed copy, so setting x changes only the local value. This assignment
            // re-boxes the copy under slot 1's userdata address. Example: after q:set_x(0.5), a
            // later q:get_x() finds the new box and returns 0.5; without this line it would still
            // return the old x.
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_y(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Quaternion)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Quaternion obj = (Quaternion)o;
            LuaDLL.lua_pushnumber(L, obj.y);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_y(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Quaternion)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Quaternion obj = (Quaternion)o;
            obj.y = (float)LuaDLL.lua_tonumber(L, 2);
            // This is the same copy-then-write-back step as set_x. Leaving it out would make the
            // assignment to y invisible to Lua.
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_z(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Quaternion)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Quaternion obj = (Quaternion)o;
            LuaDLL.lua_pushnumber(L, obj.z);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_z(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Quaternion)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Quaternion obj = (Quaternion)o;
            obj.z = (float)LuaDLL.lua_tonumber(L, 2);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_w(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Quaternion)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Quaternion obj = (Quaternion)o;
            LuaDLL.lua_pushnumber(L, obj.w);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_w(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Quaternion)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Quaternion obj = (Quaternion)o;
            obj.w = (float)LuaDLL.lua_tonumber(L, 2);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_kEpsilon(IntPtr L)
        {
            // Static value: slot 1 is never read, so the call works on an instance or on the type
            // table alike.
            LuaDLL.lua_pushnumber(L, Quaternion.kEpsilon);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_identity(IntPtr L)
        {
            // Quaternion.identity is a struct, so Lua receives its own boxed copy. Setting x on
            // that copy leaves the engine's identity value untouched.
            LuaStatic.addGameObject2Lua(L, Quaternion.identity, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_eulerAngles(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Quaternion)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Quaternion obj = (Quaternion)o;
            // The rotation's Euler angles in degrees are pushed through
            // LuaStatic.WriteVector3ToLua rather than addGameObject2Lua.
            LuaStatic.WriteVector3ToLua(L, obj.eulerAngles);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_eulerAngles(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Quaternion)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Quaternion obj = (Quaternion)o;
            // Assigning eulerAngles rebuilds x, y, z and w on the copy from the degrees read from
            // slot 2. The write-back that follows is what makes the new rotation stick.
            obj.eulerAngles = LuaStatic.ReadVector3FromLua(L, 2);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Set(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Quaternion)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Quaternion obj = (Quaternion)o;
            // Slots 2 to 5 map to x, y, z and w in that order. A missing or non-numeric slot reads
            // as 0 under lua_tonumber, so q:Set(1) stores (1, 0, 0, 0).
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            float a4 = (float)LuaDLL.lua_tonumber(L, 5);
            obj.Set(a1, a2, a3, a4);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Dot(IntPtr L)
        {
            // A nil or absent argument becomes default(Quaternion), with all four components 0,
            // not identity. So Dot(nil, Quaternion.identity) is 0*0 + 0*0 + 0*0 + 0*1 = 0. A
            // non-nil argument must be a boxed Quaternion, or the unboxing cast throws.
            Quaternion a1 = (LuaDLL.lua_isnoneornil(L, 1) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 1));
            Quaternion a2 = (LuaDLL.lua_isnoneornil(L, 2) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 2));
            float r = Quaternion.Dot(a1, a2);
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Normalize(IntPtr L)
        {
            Quaternion a1 = (LuaDLL.lua_isnoneornil(L, 1) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 1));
            // The result is a new wrapped Quaternion; the argument's own entry in objs is left as
            // it was.
            Quaternion r = Quaternion.Normalize(a1);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Euler(IntPtr L)
        {
            // Takes degrees about x, y and z. Missing slots read as 0, so Euler(90) is a 90-degree
            // turn about x only.
            float a1 = (float)LuaDLL.lua_tonumber(L, 1);
            float a2 = (float)LuaDLL.lua_tonumber(L, 2);
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            Quaternion r = Quaternion.Euler(a1, a2, a3);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Euler_2(IntPtr L)
        {
            // Lua has no overloads, so the Vector3 form of Quaternion.Euler is registered
            // separately as Euler_2. Its single Vector3 is read from slot 1.
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 1);
            Quaternion r = Quaternion.Euler(a1);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AngleAxis(IntPtr L)
        {
            // Slot 1 is the angle in degrees and slot 2 the axis, matching the argument order of
            // Quaternion.AngleAxis.
            float a1 = (float)LuaDLL.lua_tonumber(L, 1);
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 2);
            Quaternion r = Quaternion.AngleAxis(a1, a2);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Inverse(IntPtr L)
        {
            // Nil becomes the all-zero default here too, the same rule as in Dot.
            Quaternion a1 = (LuaDLL.lua_isnoneornil(L, 1) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 1));
            Quaternion r = Quaternion.Inverse(a1);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Angle(IntPtr L)
        {
            Quaternion a1 = (LuaDLL.lua_isnoneornil(L, 1) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 1));
            Quaternion a2 = (LuaDLL.lua_isnoneornil(L, 2) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 2));
            float r = Quaternion.Angle(a1, a2);
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FromToRotation(IntPtr L)
        {
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 2);
            // Builds the rotation that turns the slot 1 direction into the slot 2 direction. Both
            // are read as Vector3 values.
            Quaternion r = Quaternion.FromToRotation(a1, a2);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int LookRotation(IntPtr L)
        {
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 1);
            // The one-argument form uses Unity's default up vector. LookRotation_2 instead takes
            // the up vector from slot 2.
            Quaternion r = Quaternion.LookRotation(a1);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int LookRotation_2(IntPtr L)
        {
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 2);
            Quaternion r = Quaternion.LookRotation(a1, a2);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Lerp(IntPtr L)
        {
            Quaternion a1 = (LuaDLL.lua_isnoneornil(L, 1) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 1));
            Quaternion a2 = (LuaDLL.lua_isnoneornil(L, 2) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 2));
            // Quaternion.Lerp clamps t to the range 0 to 1, so t = 1.5 gives the same result as t
            // = 1. LerpUnclamped below passes t through unchanged.
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            Quaternion r = Quaternion.Lerp(a1, a2, a3);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int LerpUnclamped(IntPtr L)
        {
            Quaternion a1 = (LuaDLL.lua_isnoneornil(L, 1) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 1));
            Quaternion a2 = (LuaDLL.lua_isnoneornil(L, 2) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 2));
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            Quaternion r = Quaternion.LerpUnclamped(a1, a2, a3);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Slerp(IntPtr L)
        {
            Quaternion a1 = (LuaDLL.lua_isnoneornil(L, 1) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 1));
            Quaternion a2 = (LuaDLL.lua_isnoneornil(L, 2) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 2));
            // Slerp clamps t the same way Lerp does, and SlerpUnclamped is the variant without
            // clamping. Both keep the nil-to-default rule for their two rotations.
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            Quaternion r = Quaternion.Slerp(a1, a2, a3);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SlerpUnclamped(IntPtr L)
        {
            Quaternion a1 = (LuaDLL.lua_isnoneornil(L, 1) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 1));
            Quaternion a2 = (LuaDLL.lua_isnoneornil(L, 2) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 2));
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            Quaternion r = Quaternion.SlerpUnclamped(a1, a2, a3);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RotateTowards(IntPtr L)
        {
            Quaternion a1 = (LuaDLL.lua_isnoneornil(L, 1) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 1));
            Quaternion a2 = (LuaDLL.lua_isnoneornil(L, 2) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 2));
            // Slot 3 is the largest step in degrees. A step larger than the angle between the two
            // rotations lands exactly on the second one.
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            Quaternion r = Quaternion.RotateTowards(a1, a2, a3);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New(IntPtr L)
        {
            // Arguments are x, y, z and w in that order, with no normalisation. So Quaternion(0,
            // 0, 0, 1) is identity, and a call with no arguments yields the all-zero value.
            float a1 = (float)LuaDLL.lua_tonumber(L, 1);
            float a2 = (float)LuaDLL.lua_tonumber(L, 2);
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            float a4 = (float)LuaDLL.lua_tonumber(L, 4);
            Quaternion r = new Quaternion(a1, a2, a3, a4);
            LuaStatic.addGameObject2Lua(L, r, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Quaternion)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Quaternion obj = (Quaternion)o;
            // A fresh dictionary is created on each call, so nothing recorded by an earlier watch
            // carries into this dump. The empty table pushed next is the top value handed back to
            // Lua.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Quaternion", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // A struct cannot be null, so nil here means only that the userdata's address has no
            // entry in objs.
            LuaDLL.lua_pushboolean(L, !objs.ContainsKey(LuaDLL.lua_touserdata(L, 1).ToInt64()));
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_x); LuaDLL.lua_setfield(L, -2, "get_x");
            LuaDLL.lua_pushstdcallcfunction(L, set_x); LuaDLL.lua_setfield(L, -2, "set_x");
            LuaDLL.lua_pushstdcallcfunction(L, get_y); LuaDLL.lua_setfield(L, -2, "get_y");
            LuaDLL.lua_pushstdcallcfunction(L, set_y); LuaDLL.lua_setfield(L, -2, "set_y");
            LuaDLL.lua_pushstdcallcfunction(L, get_z); LuaDLL.lua_setfield(L, -2, "get_z");
            LuaDLL.lua_pushstdcallcfunction(L, set_z); LuaDLL.lua_setfield(L, -2, "set_z");
            LuaDLL.lua_pushstdcallcfunction(L, get_w); LuaDLL.lua_setfield(L, -2, "get_w");
            LuaDLL.lua_pushstdcallcfunction(L, set_w); LuaDLL.lua_setfield(L, -2, "set_w");
            LuaDLL.lua_pushstdcallcfunction(L, get_kEpsilon); LuaDLL.lua_setfield(L, -2, "get_kEpsilon");
            LuaDLL.lua_pushstdcallcfunction(L, get_identity); LuaDLL.lua_setfield(L, -2, "get_identity");
            LuaDLL.lua_pushstdcallcfunction(L, get_eulerAngles); LuaDLL.lua_setfield(L, -2, "get_eulerAngles");
            LuaDLL.lua_pushstdcallcfunction(L, set_eulerAngles); LuaDLL.lua_setfield(L, -2, "set_eulerAngles");
            LuaDLL.lua_pushstdcallcfunction(L, Set); LuaDLL.lua_setfield(L, -2, "Set");
            LuaDLL.lua_pushstdcallcfunction(L, Dot); LuaDLL.lua_setfield(L, -2, "Dot");
            LuaDLL.lua_pushstdcallcfunction(L, Normalize); LuaDLL.lua_setfield(L, -2, "Normalize");
            LuaDLL.lua_pushstdcallcfunction(L, Euler); LuaDLL.lua_setfield(L, -2, "Euler");
            LuaDLL.lua_pushstdcallcfunction(L, Euler_2); LuaDLL.lua_setfield(L, -2, "Euler_2");
            LuaDLL.lua_pushstdcallcfunction(L, AngleAxis); LuaDLL.lua_setfield(L, -2, "AngleAxis");
            LuaDLL.lua_pushstdcallcfunction(L, Inverse); LuaDLL.lua_setfield(L, -2, "Inverse");
            LuaDLL.lua_pushstdcallcfunction(L, Angle); LuaDLL.lua_setfield(L, -2, "Angle");
            LuaDLL.lua_pushstdcallcfunction(L, FromToRotation); LuaDLL.lua_setfield(L, -2, "FromToRotation");
            LuaDLL.lua_pushstdcallcfunction(L, LookRotation); LuaDLL.lua_setfield(L, -2, "LookRotation");
            LuaDLL.lua_pushstdcallcfunction(L, LookRotation_2); LuaDLL.lua_setfield(L, -2, "LookRotation_2");
            LuaDLL.lua_pushstdcallcfunction(L, Lerp); LuaDLL.lua_setfield(L, -2, "Lerp");
            LuaDLL.lua_pushstdcallcfunction(L, LerpUnclamped); LuaDLL.lua_setfield(L, -2, "LerpUnclamped");
            LuaDLL.lua_pushstdcallcfunction(L, Slerp); LuaDLL.lua_setfield(L, -2, "Slerp");
            LuaDLL.lua_pushstdcallcfunction(L, SlerpUnclamped); LuaDLL.lua_setfield(L, -2, "SlerpUnclamped");
            LuaDLL.lua_pushstdcallcfunction(L, RotateTowards); LuaDLL.lua_setfield(L, -2, "RotateTowards");
            // The constructor is stored under the key "Quaternion", so it is reached by the type's
            // own name.
            LuaDLL.lua_pushstdcallcfunction(L, _New); LuaDLL.lua_setfield(L, -2, "Quaternion");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy is consumed by setglobal. The original stays on the stack so the proxy
            // table mtpQuaternion can point its __index at it, and the final pop then restores the
            // stack.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtQuaternion");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpQuaternion");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtQuaternion");
            // Links to mtpValueType rather than mtpMonoBehaviour, so lookups missing from
            // mtQuaternion fall back through it. If mtpValueType is not yet a global, nil is
            // pushed and the metatable is removed instead, so ValueType must be registered first.
            LuaDLL.lua_getglobal(L, "mtpValueType");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Quaternion");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue at -4 copies the next of: mtQuaternion, the named table, and the
            // empty table. These become createcstable's three arguments, with no results expected
            // from the pcall.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Makes the empty table, after createcstable has seen it, the metatable of the named
            // table. The named table is then stored as the global Quaternion.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Quaternion");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
