/*
 * Exposes a Unity MeshCollider to Lua through static callbacks that take the wrapped component as
 * the first Lua argument and get or set its mesh, sharedMesh, convex and smoothSphereCollisions
 * properties, dump it, or report whether it is gone. Register builds the method table, publishes
 * it as the global mtMeshCollider and wraps it in mtpMeshCollider, whose __index points back at
 * it. SetMtLink must run after Register and after the Collider registration has created
 * mtpCollider. It chains the method table to that parent and publishes the global MeshCollider
 * table carrying name, __gc and __towatch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{

    public class LuaMeshCollider
    {
        /// <summary>
        /// Holds the same dictionary instance as LuaStatic.objs, not a copy, so entries added
        /// elsewhere are visible here; keys are userdata addresses converted with ToInt64.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mesh(IntPtr L)
        {
// Argument 1 is the receiver; a missing value or one that is not a MeshCollider becomes null
// through the as-cast and is raised as a Lua error with a traceback.
MeshCollider obj = Funcs.GetObj(L, 1) as MeshCollider;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            if (obj.mesh == null)
            {
                // A null mesh still yields exactly one Lua result: addGameObject2Lua is handed
                // null with an empty type name instead of the "Mesh" type used below.
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, obj.mesh, "Mesh");
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mesh(IntPtr L)
        {
MeshCollider obj = Funcs.GetObj(L, 1) as MeshCollider;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            if (!LuaDLL.lua_isnoneornil(L, 2))
                obj.mesh = (Mesh)Funcs.GetObj(L, 2);
            else
                obj.mesh = null;
            // Nil or an absent argument 2 clears the mesh; any other value goes through
            // Funcs.GetObj and a direct Mesh cast, which throws InvalidCastException if the
            // resolved object is not a Mesh. Zero results because a setter returns nothing to Lua.
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sharedMesh(IntPtr L)
        {
MeshCollider obj = Funcs.GetObj(L, 1) as MeshCollider;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            if (obj.sharedMesh == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            // Same null handling as get_mesh, applied to sharedMesh.
            LuaStatic.addGameObject2Lua(L, obj.sharedMesh, "Mesh");
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sharedMesh(IntPtr L)
        {
MeshCollider obj = Funcs.GetObj(L, 1) as MeshCollider;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            if (!LuaDLL.lua_isnoneornil(L, 2))
                obj.sharedMesh = (Mesh)Funcs.GetObj(L, 2);
            else
                obj.sharedMesh = null;
            // Follows set_mesh: nil clears sharedMesh, anything else must resolve to a Mesh.
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_convex(IntPtr L)
        {
MeshCollider obj = Funcs.GetObj(L, 1) as MeshCollider;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            LuaDLL.lua_pushboolean(L, obj.convex);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_convex(IntPtr L)
        {
// Argument 2 is read with lua_toboolean, which follows Lua truthiness: nil or a missing argument
// sets convex to false, and any value other than false or nil, including 0, sets it true.
MeshCollider obj = Funcs.GetObj(L, 1) as MeshCollider;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            obj.convex = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_smoothSphereCollisions(IntPtr L)
        {
MeshCollider obj = Funcs.GetObj(L, 1) as MeshCollider;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            LuaDLL.lua_pushboolean(L, obj.smoothSphereCollisions);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_smoothSphereCollisions(IntPtr L)
        {
// Uses the same truthiness rule as set_convex for smoothSphereCollisions.
MeshCollider obj = Funcs.GetObj(L, 1) as MeshCollider;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            obj.smoothSphereCollisions = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
MeshCollider obj = Funcs.GetObj(L, 1) as MeshCollider;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            
                // A fresh cache per call, so every dump starts with no objects recorded; the table
                // pushed next sits at the stack top during DumpValue and is the single value
                // returned.
                Dictionary<object, bool> cache = new Dictionary<object, bool>();
                LuaDLL.lua_newtable(L);
                LuaDump.DumpValue(L, obj, "MeshCollider", 0, cache);
                return 1;
            
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Bypasses Funcs.GetObj and looks the userdata address of argument 1 up directly in
            // objs; an address with no entry reports true.
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            MeshCollider obj = null;
            object o = null;
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                obj = (MeshCollider)o;

                // This == is UnityEngine.Object equality, so a stored component that Unity has
                // already destroyed also reports true.
                LuaDLL.lua_pushboolean(L, obj == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Each pushstdcallcfunction/setfield pair pops the function it stores, so index -2
            // keeps pointing at this method table throughout.
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_mesh);
            LuaDLL.lua_setfield(L, -2, "get_mesh");
            LuaDLL.lua_pushstdcallcfunction(L, set_mesh);
            LuaDLL.lua_setfield(L, -2, "set_mesh");
            LuaDLL.lua_pushstdcallcfunction(L, get_sharedMesh);
            LuaDLL.lua_setfield(L, -2, "get_sharedMesh");
            LuaDLL.lua_pushstdcallcfunction(L, set_sharedMesh);
            LuaDLL.lua_setfield(L, -2, "set_sharedMesh");
            LuaDLL.lua_pushstdcallcfunction(L, get_convex);
            LuaDLL.lua_setfield(L, -2, "get_convex");
            LuaDLL.lua_pushstdcallcfunction(L, set_convex);
            LuaDLL.lua_setfield(L, -2, "set_convex");
            LuaDLL.lua_pushstdcallcfunction(L, get_smoothSphereCollisions);
            LuaDLL.lua_setfield(L, -2, "get_smoothSphereCollisions");
            LuaDLL.lua_pushstdcallcfunction(L, set_smoothSphereCollisions);
            LuaDLL.lua_setfield(L, -2, "set_smoothSphereCollisions");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The copy is consumed by setglobal, leaving the method table on the stack for the
            // proxy step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtMeshCollider");

            // Stack becomes [methods, proxy]; proxy.__index = methods, and the proxy is popped
            // into mtpMeshCollider, the form in which a type is linked as a parent, as SetMtLink
            // does with mtpCollider.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpMeshCollider");

            // Drops the method table so the stack ends as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // With mtpCollider as metatable, a key missing from mtMeshCollider falls through to
            // the Collider method table via its __index; if that global were still nil,
            // setmetatable would leave no metatable.
            LuaDLL.lua_getglobal(L, "mtMeshCollider");
            LuaDLL.lua_getglobal(L, "mtpCollider");
            LuaDLL.lua_setmetatable(L, -2);

            // On [methods, M], M receives name, __gc and __towatch, then a fresh table T and the
            // createcstable function are pushed.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "MeshCollider");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue(-4) picks the next item because the previous push shifted the stack:
            // from [methods, M, T, f] the three copies are methods, M and T, so
            // createcstable(methods, M, T) runs in protected mode with no results kept.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops T and makes it the metatable of M; M then becomes the global MeshCollider and
            // the last pop removes the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "MeshCollider");

            LuaDLL.lua_pop(L, 1);
        }
    }
}
