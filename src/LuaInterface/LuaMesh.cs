/*
 * Exposes a UnityEngine.Mesh to Lua as C functions that share one calling shape: slot 1 holds the
 * mesh userdata, later slots hold arguments, and the returned count tells Lua how many values were
 * pushed. Array getters and setters convert between C# arrays and 1-based Lua sequences one
 * element at a time. Register builds the method table and publishes it as mtMesh, plus mtpMesh, a
 * wrapper whose __index points at it. SetMtLink then reads mtMesh back, chains it under mtpObject
 * and creates the global class table "Mesh", so Register has to run before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Mesh: method table mtMesh (accessors get_/set_, methods, get_isnil, unbind) and the global "Mesh".
    /// </summary>
    public class LuaMesh
    {
        /// <summary>
        /// Refers to the same dictionary instance as LuaStatic.objs, keyed by the address of the
        /// Lua userdata (see get_isnil), so entries added elsewhere are seen here without any copy.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Every object-bound entry point resolves slot 1 through Funcs.GetObj and an as-cast.
        /// Anything the lookup does not yield as a Mesh, nil included, takes the branch that pushes
        /// a "nullobj call" traceback and raises a Lua error before the object is touched. Bounds
        /// is pushed through addGameObject2Lua tagged "Bounds", so Lua receives a typed object
        /// rather than a plain table.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bounds(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.bounds, "Bounds");
            return 1;
        }
        /// <summary>
        /// If slot 2 is nil or absent, the mesh gets default(Bounds), which has a zero center and a
        /// zero size. Any other value is unboxed by the explicit cast, which throws
        /// InvalidCastException when the stored object is not a Bounds.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bounds(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.bounds = (LuaDLL.lua_isnoneornil(L, 2) ? default(Bounds) : (Bounds)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isReadable(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isReadable);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_blendShapeCount(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.blendShapeCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_vertexCount(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.vertexCount);
            return 1;
        }
        /// <summary>
        /// A fresh table is built on each call and pushed first. Each element is then written on
        /// top, and rawseti(-2, ++n) stores it at index 1, 2, 3 and pops it. This relies on
        /// WriteVector3ToLua leaving exactly one value, so that the table stays at -2. A mesh with
        /// three vertices yields {v1, v2, v3}, and an empty array yields an empty table.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_vertices(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            if (obj.vertices != null) { int n = 0; foreach (var e in obj.vertices) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// Slot 2 is read as a sequence: objlen gives n, and for k from 0 to n-1 the loop fetches
        /// Lua index k+1, converts it, then pops it, so the fresh element is always at -1. A
        /// four-entry table fills v[0..3] from t[1..4]. When slot 2 is not a table, v stays null
        /// and null is assigned to the property. Every array setter below repeats this read loop.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_vertices(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3[] v = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new Vector3[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = LuaStatic.ReadVector3FromLua(L, -1); LuaDLL.lua_pop(L, 1); } }
            obj.vertices = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_normals(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            if (obj.normals != null) { int n = 0; foreach (var e in obj.normals) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_normals(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3[] v = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new Vector3[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = LuaStatic.ReadVector3FromLua(L, -1); LuaDLL.lua_pop(L, 1); } }
            obj.normals = v;
            return 0;
        }
        /// <summary>
        /// Tangents have four components, so the Vector4 writer is used here and the Vector4 reader
        /// in set_tangents, in place of the Vector3 pair.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_tangents(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            if (obj.tangents != null) { int n = 0; foreach (var e in obj.tangents) { LuaStatic.WriteVector4ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_tangents(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector4[] v = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new Vector4[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = LuaStatic.ReadVector4FromLua(L, -1); LuaDLL.lua_pop(L, 1); } }
            obj.tangents = v;
            return 0;
        }
        /// <summary>
        /// UV coordinates go through the Vector2 writer and reader. Otherwise the build and read
        /// loops match the vertex accessors.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_uv(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            if (obj.uv != null) { int n = 0; foreach (var e in obj.uv) { LuaStatic.WriteVector2ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_uv(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector2[] v = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new Vector2[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = LuaStatic.ReadVector2FromLua(L, -1); LuaDLL.lua_pop(L, 1); } }
            obj.uv = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_uv2(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            if (obj.uv2 != null) { int n = 0; foreach (var e in obj.uv2) { LuaStatic.WriteVector2ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_uv2(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector2[] v = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new Vector2[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = LuaStatic.ReadVector2FromLua(L, -1); LuaDLL.lua_pop(L, 1); } }
            obj.uv2 = v;
            return 0;
        }
        /// <summary>
        /// Unlike the vector arrays, which have dedicated writers, each Color is pushed through
        /// addGameObject2Lua with the type name "Color", the same route Bounds takes. Each table
        /// entry is therefore a tagged object.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_colors(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            if (obj.colors != null) { int n = 0; foreach (var e in obj.colors) { LuaStatic.addGameObject2Lua(L, e, "Color"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// A nil entry inside the sequence becomes default(Color), with all four channels 0,
        /// instead of reaching the cast. Any other entry must unbox to Color. Lua's length operator
        /// is only defined up to a border, so entries after a hole may fall outside n.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_colors(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color[] v = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new Color[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = (LuaDLL.lua_isnoneornil(L, -1) ? default(Color) : (Color)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.colors = v;
            return 0;
        }
        /// <summary>
        /// Same route as get_colors, but each element is tagged "Color32".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_colors32(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            if (obj.colors32 != null) { int n = 0; foreach (var e in obj.colors32) { LuaStatic.addGameObject2Lua(L, e, "Color32"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// A nil entry becomes default(Color32), which is 0 in all four byte channels. Any other
        /// entry must unbox to Color32.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_colors32(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color32[] v = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new Color32[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = (LuaDLL.lua_isnoneornil(L, -1) ? default(Color32) : (Color32)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.colors32 = v;
            return 0;
        }
        /// <summary>
        /// Each BoneWeight struct is boxed and tagged "BoneWeight" in the same way as colors.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_boneWeights(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            if (obj.boneWeights != null) { int n = 0; foreach (var e in obj.boneWeights) { LuaStatic.addGameObject2Lua(L, e, "BoneWeight"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// A nil entry becomes default(BoneWeight), which has zero weights and zero bone indices.
        /// Other entries must unbox to BoneWeight.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_boneWeights(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            BoneWeight[] v = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new BoneWeight[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = (LuaDLL.lua_isnoneornil(L, -1) ? default(BoneWeight) : (BoneWeight)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.boneWeights = v;
            return 0;
        }
        /// <summary>
        /// Each bind-pose matrix is pushed as a tagged "Matrix4x4" object.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bindposes(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            if (obj.bindposes != null) { int n = 0; foreach (var e in obj.bindposes) { LuaStatic.addGameObject2Lua(L, e, "Matrix4x4"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// A nil entry becomes default(Matrix4x4). That is the all-zero matrix, not the identity,
        /// so a hole in the Lua sequence gives a collapsing bind pose.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bindposes(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Matrix4x4[] v = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new Matrix4x4[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = (LuaDLL.lua_isnoneornil(L, -1) ? default(Matrix4x4) : (Matrix4x4)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.bindposes = v;
            return 0;
        }
        /// <summary>
        /// Indices are pushed as plain Lua integers with no tagging. Each three consecutive entries
        /// form one triangle, so a quad made of two triangles comes out as six entries, such as
        /// {0,1,2,0,2,3}.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_triangles(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            if (obj.triangles != null) { int n = 0; foreach (var e in obj.triangles) { LuaDLL.lua_pushinteger(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// Each entry goes through lua_tointeger, which gives 0 for a value that is not a number. A
        /// stray string in the sequence therefore becomes vertex index 0 instead of raising an
        /// error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_triangles(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int[] v = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new int[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = LuaDLL.lua_tointeger(L, -1); LuaDLL.lua_pop(L, 1); } }
            obj.triangles = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_subMeshCount(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.subMeshCount);
            return 1;
        }
        /// <summary>
        /// Slot 2 is converted with lua_tointeger, so nil or a non-number sets the count to 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_subMeshCount(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.subMeshCount = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// Slot 2 is the submesh index, and nil or absent reads as 0, the first submesh. The result
        /// is copied into a new 1-based table. A null result still produces an empty table, so Lua
        /// always receives a table.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetTriangles(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int a1 = LuaDLL.lua_tointeger(L, 2);
            int[] r = obj.GetTriangles(a1);
            LuaDLL.lua_newtable(L);
            if (r != null) { int n = 0; foreach (var e in r) { LuaDLL.lua_pushinteger(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// Same conversion as GetTriangles. Slot 2 selects the submesh, and the raw index list is
        /// returned as a 1-based table.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetIndices(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int a1 = LuaDLL.lua_tointeger(L, 2);
            int[] r = obj.GetIndices(a1);
            LuaDLL.lua_newtable(L);
            if (r != null) { int n = 0; foreach (var e in r) { LuaDLL.lua_pushinteger(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// Slot 2 is the index list and slot 3 is the submesh index. A non-table slot 2 reaches
        /// Mesh.SetTriangles as null.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetTriangles(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int[] a1 = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); a1 = new int[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); a1[k] = LuaDLL.lua_tointeger(L, -1); LuaDLL.lua_pop(L, 1); } }
            int a2 = LuaDLL.lua_tointeger(L, 3);
            obj.SetTriangles(a1, a2);
            return 0;
        }
        /// <summary>
        /// The topology in slot 3 is a raw integer cast to MeshTopology with no range check, so Lua
        /// must pass the enum's underlying number. Slot 4 is the submesh index.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetIndices(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int[] a1 = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); a1 = new int[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); a1[k] = LuaDLL.lua_tointeger(L, -1); LuaDLL.lua_pop(L, 1); } }
            MeshTopology a2 = (MeshTopology)LuaDLL.lua_tointeger(L, 3);
            int a3 = LuaDLL.lua_tointeger(L, 4);
            obj.SetIndices(a1, a2, a3);
            return 0;
        }
        /// <summary>
        /// Each C# overload is registered under its own name. Clear calls the parameterless form,
        /// and Clear_2 forwards slot 2 as the bool argument.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Clear(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.Clear();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Clear_2(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean reads nil or an absent slot as false and any value other than nil or
            // false as true, so 0 and "" both count as true.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.Clear(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RecalculateBounds(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.RecalculateBounds();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RecalculateNormals(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.RecalculateNormals();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Optimize(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.Optimize();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MarkDynamic(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.MarkDynamic();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UploadMeshData(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 uses the same truthiness: an absent slot passes false.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.UploadMeshData(a1);
            return 0;
        }
        /// <summary>
        /// CombineInstance structs are read like colors: nil entries become
        /// default(CombineInstance) and other entries are unboxed. The _2 and _3 variants add slot
        /// 3 and slot 4 as bools and always pass them explicitly, so an omitted slot means false.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CombineMeshes(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            CombineInstance[] a1 = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); a1 = new CombineInstance[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); a1[k] = (LuaDLL.lua_isnoneornil(L, -1) ? default(CombineInstance) : (CombineInstance)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.CombineMeshes(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CombineMeshes_2(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            CombineInstance[] a1 = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); a1 = new CombineInstance[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); a1[k] = (LuaDLL.lua_isnoneornil(L, -1) ? default(CombineInstance) : (CombineInstance)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            obj.CombineMeshes(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CombineMeshes_3(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            CombineInstance[] a1 = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); a1 = new CombineInstance[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); a1[k] = (LuaDLL.lua_isnoneornil(L, -1) ? default(CombineInstance) : (CombineInstance)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            bool a3 = LuaDLL.lua_toboolean(L, 4);
            obj.CombineMeshes(a1, a2, a3);
            return 0;
        }
        /// <summary>
        /// The constructor, which Register stores under the key "Mesh". When slot 1 passes
        /// lua_isstring, its text becomes the type name handed to addGameObject2Lua; otherwise the
        /// name is "Mesh". lua_isstring also accepts numbers, so a numeric slot 1 is used as a type
        /// name in its string form.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New(IntPtr L)
        {
            Mesh r = new Mesh();
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 1) ? LuaDLL.lua_tostring(L, 1) : "Mesh");
            return 1;
        }
        /// <summary>
        /// Pushes a new table, then calls LuaDump.DumpValue with that table on top and a freshly
        /// created dumped map, so nothing from an earlier dump carries over. The table is the
        /// single value returned.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            Mesh obj = Funcs.GetObj(L, 1) as Mesh;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Mesh", 0, dumped);
            return 1;
        }
        /// <summary>
        /// Unlike the other entry points, this one does not use Funcs.GetObj and never raises an
        /// error. The userdata address is looked up in objs, and an unknown address reports true. A
        /// known address is compared through UnityEngine.Object's overloaded ==, which also reports
        /// true once the mesh has been destroyed, even while the dictionary still holds the
        /// reference.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (Mesh)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        /// <summary>
        /// Leaves the stack as it found it. The method table is created on top, and each function
        /// is pushed and then stored by setfield(-2), which pops it.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_bounds); LuaDLL.lua_setfield(L, -2, "get_bounds");
            LuaDLL.lua_pushstdcallcfunction(L, set_bounds); LuaDLL.lua_setfield(L, -2, "set_bounds");
            LuaDLL.lua_pushstdcallcfunction(L, get_isReadable); LuaDLL.lua_setfield(L, -2, "get_isReadable");
            LuaDLL.lua_pushstdcallcfunction(L, get_blendShapeCount); LuaDLL.lua_setfield(L, -2, "get_blendShapeCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_vertexCount); LuaDLL.lua_setfield(L, -2, "get_vertexCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_vertices); LuaDLL.lua_setfield(L, -2, "get_vertices");
            LuaDLL.lua_pushstdcallcfunction(L, set_vertices); LuaDLL.lua_setfield(L, -2, "set_vertices");
            LuaDLL.lua_pushstdcallcfunction(L, get_normals); LuaDLL.lua_setfield(L, -2, "get_normals");
            LuaDLL.lua_pushstdcallcfunction(L, set_normals); LuaDLL.lua_setfield(L, -2, "set_normals");
            LuaDLL.lua_pushstdcallcfunction(L, get_tangents); LuaDLL.lua_setfield(L, -2, "get_tangents");
            LuaDLL.lua_pushstdcallcfunction(L, set_tangents); LuaDLL.lua_setfield(L, -2, "set_tangents");
            LuaDLL.lua_pushstdcallcfunction(L, get_uv); LuaDLL.lua_setfield(L, -2, "get_uv");
            LuaDLL.lua_pushstdcallcfunction(L, set_uv); LuaDLL.lua_setfield(L, -2, "set_uv");
            LuaDLL.lua_pushstdcallcfunction(L, get_uv2); LuaDLL.lua_setfield(L, -2, "get_uv2");
            LuaDLL.lua_pushstdcallcfunction(L, set_uv2); LuaDLL.lua_setfield(L, -2, "set_uv2");
            LuaDLL.lua_pushstdcallcfunction(L, get_colors); LuaDLL.lua_setfield(L, -2, "get_colors");
            LuaDLL.lua_pushstdcallcfunction(L, set_colors); LuaDLL.lua_setfield(L, -2, "set_colors");
            LuaDLL.lua_pushstdcallcfunction(L, get_colors32); LuaDLL.lua_setfield(L, -2, "get_colors32");
            LuaDLL.lua_pushstdcallcfunction(L, set_colors32); LuaDLL.lua_setfield(L, -2, "set_colors32");
            LuaDLL.lua_pushstdcallcfunction(L, get_boneWeights); LuaDLL.lua_setfield(L, -2, "get_boneWeights");
            LuaDLL.lua_pushstdcallcfunction(L, set_boneWeights); LuaDLL.lua_setfield(L, -2, "set_boneWeights");
            LuaDLL.lua_pushstdcallcfunction(L, get_bindposes); LuaDLL.lua_setfield(L, -2, "get_bindposes");
            LuaDLL.lua_pushstdcallcfunction(L, set_bindposes); LuaDLL.lua_setfield(L, -2, "set_bindposes");
            LuaDLL.lua_pushstdcallcfunction(L, get_triangles); LuaDLL.lua_setfield(L, -2, "get_triangles");
            LuaDLL.lua_pushstdcallcfunction(L, set_triangles); LuaDLL.lua_setfield(L, -2, "set_triangles");
            LuaDLL.lua_pushstdcallcfunction(L, get_subMeshCount); LuaDLL.lua_setfield(L, -2, "get_subMeshCount");
            LuaDLL.lua_pushstdcallcfunction(L, set_subMeshCount); LuaDLL.lua_setfield(L, -2, "set_subMeshCount");
            LuaDLL.lua_pushstdcallcfunction(L, GetTriangles); LuaDLL.lua_setfield(L, -2, "GetTriangles");
            LuaDLL.lua_pushstdcallcfunction(L, GetIndices); LuaDLL.lua_setfield(L, -2, "GetIndices");
            LuaDLL.lua_pushstdcallcfunction(L, SetTriangles); LuaDLL.lua_setfield(L, -2, "SetTriangles");
            LuaDLL.lua_pushstdcallcfunction(L, SetIndices); LuaDLL.lua_setfield(L, -2, "SetIndices");
            LuaDLL.lua_pushstdcallcfunction(L, Clear); LuaDLL.lua_setfield(L, -2, "Clear");
            LuaDLL.lua_pushstdcallcfunction(L, Clear_2); LuaDLL.lua_setfield(L, -2, "Clear_2");
            LuaDLL.lua_pushstdcallcfunction(L, RecalculateBounds); LuaDLL.lua_setfield(L, -2, "RecalculateBounds");
            LuaDLL.lua_pushstdcallcfunction(L, RecalculateNormals); LuaDLL.lua_setfield(L, -2, "RecalculateNormals");
            LuaDLL.lua_pushstdcallcfunction(L, Optimize); LuaDLL.lua_setfield(L, -2, "Optimize");
            LuaDLL.lua_pushstdcallcfunction(L, MarkDynamic); LuaDLL.lua_setfield(L, -2, "MarkDynamic");
            LuaDLL.lua_pushstdcallcfunction(L, UploadMeshData); LuaDLL.lua_setfield(L, -2, "UploadMeshData");
            LuaDLL.lua_pushstdcallcfunction(L, CombineMeshes); LuaDLL.lua_setfield(L, -2, "CombineMeshes");
            LuaDLL.lua_pushstdcallcfunction(L, CombineMeshes_2); LuaDLL.lua_setfield(L, -2, "CombineMeshes_2");
            LuaDLL.lua_pushstdcallcfunction(L, CombineMeshes_3); LuaDLL.lua_setfield(L, -2, "CombineMeshes_3");
            // The constructor is stored under the type name "Mesh", not under "_New".
            LuaDLL.lua_pushstdcallcfunction(L, _New); LuaDLL.lua_setfield(L, -2, "Mesh");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to LuaStatic's shared frame-cache removal rather than to anything
            // specific to Mesh.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The order here matters. pushvalue copies the method table so that setglobal "mtMesh"
            // consumes the copy. The new wrapper then gets __index pointing at the original, which
            // sits at -2 while the wrapper is on top. setglobal "mtpMesh" consumes the wrapper,
            // and the final pop removes the original.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtMesh");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpMesh");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Needs the globals mtMesh (set by Register), mtpObject and createcstable to exist
        /// already. It first sets mtpObject as the metatable of mtMesh, so keys missing from mtMesh
        /// are resolved through that table's metamethods.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtMesh");
            LuaDLL.lua_getglobal(L, "mtpObject");
            LuaDLL.lua_setmetatable(L, -2);
            // With mtMesh at the bottom, a class table T is created and given its name, a __gc
            // handler shared through LuaStatic, and the __towatch dump function.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Mesh");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // A second table M is pushed, followed by createcstable. Each pushvalue(-4) then picks
            // the next table down as the stack grows, giving [mtMesh, T, M, f, mtMesh, T, M]. The
            // pcall with three arguments and no results leaves [mtMesh, T, M]. setmetatable makes
            // M the metatable of T, setglobal binds T as "Mesh", and the last pop drops mtMesh, so
            // the stack ends as it began.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Mesh");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
