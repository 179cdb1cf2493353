/*
 * Binds Unity's MeshFilter to Lua with the same pattern as the MeshCollider binding: callbacks
 * resolve argument 1 to the component and expose mesh and sharedMesh as getter/setter pairs, plus
 * __towatch and get_isnil. Register must run before SetMtLink. SetMtLink links mtMeshFilter under
 * the mtpComponent proxy, so Component methods are reached for keys this table lacks, and
 * publishes the global MeshFilter table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{

    public class LuaMeshFilter
    {
        /// <summary>
        /// Shares the LuaStatic.objs instance; get_isnil reads userdata addresses from it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mesh(IntPtr L)
        {
// An argument 1 that is missing or not a MeshFilter is turned into a Lua error with a traceback.
MeshFilter obj = Funcs.GetObj(L, 1) as MeshFilter;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            if (obj.mesh == null)
            {
                // Null mesh: addGameObject2Lua gets null and an empty type name, so Lua still
                // receives one value.
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, obj.mesh, "Mesh");
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mesh(IntPtr L)
        {
MeshFilter obj = Funcs.GetObj(L, 1) as MeshFilter;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            if (!LuaDLL.lua_isnoneornil(L, 2))
                obj.mesh = (Mesh)Funcs.GetObj(L, 2);
            else
                obj.mesh = null;
            // Nil or absent argument 2 clears the mesh; otherwise the resolved object is cast
            // directly to Mesh and a wrong type throws InvalidCastException.
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sharedMesh(IntPtr L)
        {
MeshFilter obj = Funcs.GetObj(L, 1) as MeshFilter;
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
            LuaStatic.addGameObject2Lua(L, obj.sharedMesh, "Mesh");
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sharedMesh(IntPtr L)
        {
MeshFilter obj = Funcs.GetObj(L, 1) as MeshFilter;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            if (!LuaDLL.lua_isnoneornil(L, 2))
                obj.sharedMesh = (Mesh)Funcs.GetObj(L, 2);
            else
                obj.sharedMesh = null;
            // Same nil-clears rule as set_mesh, for sharedMesh.
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
MeshFilter obj = Funcs.GetObj(L, 1) as MeshFilter;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            
                // A new cache per call; the table pushed next is what Lua gets back after
                // DumpValue.
                Dictionary<object, bool> cache = new Dictionary<object, bool>();
                LuaDLL.lua_newtable(L);
                LuaDump.DumpValue(L, obj, "MeshFilter", 0, cache);
                return 1;
            
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Unregistered addresses report true; registered ones report true only when Unity
            // equality says the component is null or destroyed.
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            MeshFilter obj = null;
            object o = null;
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                obj = (MeshFilter)o;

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
            // Same stack sequence as the other bindings: the method table stays at -2 while
            // callbacks are stored, is published as mtMeshFilter, wrapped by mtpMeshFilter through
            // __index, and finally popped.
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_mesh);
            LuaDLL.lua_setfield(L, -2, "get_mesh");
            LuaDLL.lua_pushstdcallcfunction(L, set_mesh);
            LuaDLL.lua_setfield(L, -2, "set_mesh");
            LuaDLL.lua_pushstdcallcfunction(L, get_sharedMesh);
            LuaDLL.lua_setfield(L, -2, "get_sharedMesh");
            LuaDLL.lua_pushstdcallcfunction(L, set_sharedMesh);
            LuaDLL.lua_setfield(L, -2, "set_sharedMesh");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtMeshFilter");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpMeshFilter");

            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // The parent link here is mtpComponent, so that global must already exist when this
            // runs.
            LuaDLL.lua_getglobal(L, "mtMeshFilter");
            LuaDLL.lua_getglobal(L, "mtpComponent");
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "MeshFilter");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The three pushvalue(-4) calls copy the method table, M and T in turn, giving
            // createcstable(methods, M, T); T then becomes the metatable of the global MeshFilter
            // table.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "MeshFilter");

            LuaDLL.lua_pop(L, 1);
        }
    }
}
