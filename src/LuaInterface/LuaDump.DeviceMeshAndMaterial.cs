/*
 * Writes snapshots of Unity input, mesh and material objects and of UIWidget and ShowQuitTips
 * objects into nested Lua tables, as part of the LuaDump class. Each DumpValue overload expects
 * the parent table on top of the Lua stack. It pushes a field name and a new table, fills that
 * table by calling DumpValue again for each property, then stores it in the parent with lua_rawset
 * at -3, so the stack ends as it began. The lv argument counts depth against max_dump_lv, and the
 * shared dict records objects already written so that a repeat becomes the string
 * "AlreadyExported". A property whose type has no overload of its own goes to the generic version,
 * which writes only an empty table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
    public partial class LuaDump
    {
        /// <summary>
        /// Touch is a struct, so there is no null or identity check; a copy can't be matched in
        /// dict, and only the depth limit stops the recursion.
        /// </summary>
        static void DumpValue(IntPtr L, Touch v, string name, int lv, Dictionary<object, bool> dict)
        {
            // Past the depth limit nothing is pushed, so the parent table simply lacks this field;
            // lv is bumped only after the check, so with max_dump_lv 3 a call at lv 3 still writes
            // and its children run at lv 4 and are dropped.
            if (lv > max_dump_lv) { return; }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);

            DumpValue(L, v.deltaPosition, "deltaPosition", lv, dict);//public Vector2
            DumpValue(L, v.deltaTime, "deltaTime", lv, dict);//public Single
            DumpValue(L, v.fingerId, "fingerId", lv, dict);//public Int32
            // The enum is cast to int so the call passes an int, not a TouchPhase.
            DumpValue(L, (int)v.phase, "phase", lv, dict);//public TouchPhase
            DumpValue(L, v.position, "position", lv, dict);//public Vector2

            // Stack is now parent, name, new table; rawset at -3 pops both and sets parent[name]
            // to the filled table.
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Gyroscope is a reference type, so it is checked for null and for a repeat in dict.
        /// </summary>
        static void DumpValue(IntPtr L, Gyroscope v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null) { return; }
            bool r = false;
            // A repeat writes the marker string in place of a second table, which also stops
            // endless loops through objects that refer to each other.
            if (dict.TryGetValue(v, out r))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            // The object is recorded before the depth check, so one that is cut off by depth still
            // counts as written and a later meeting at a shallower level yields "AlreadyExported".
            dict.Add(v, true);
            if (lv > max_dump_lv) { return; }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);

            DumpValue(L, v.attitude, "attitude", lv, dict);//public Quaternion
            DumpValue(L, v.enabled, "enabled", lv, dict);//public Boolean
            DumpValue(L, v.gravity, "gravity", lv, dict);//public Vector3
            DumpValue(L, v.rotationRate, "rotationRate", lv, dict);//public Vector3
            DumpValue(L, v.rotationRateUnbiased, "rotationRateUnbiased", lv, dict);//public Vector3
            DumpValue(L, v.updateInterval, "updateInterval", lv, dict);//public Single
            DumpValue(L, v.userAcceleration, "userAcceleration", lv, dict);//public Vector3

            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Same pattern as the Gyroscope overload: null skip, repeat marker, then one entry per
        /// property.
        /// </summary>
        static void DumpValue(IntPtr L, Compass v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null) { return; }
            bool r = false;
            if (dict.TryGetValue(v, out r))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            if (lv > max_dump_lv) { return; }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);

            DumpValue(L, v.enabled, "enabled", lv, dict);//public Boolean
            DumpValue(L, v.headingAccuracy, "headingAccuracy", lv, dict);//public Single
            DumpValue(L, v.magneticHeading, "magneticHeading", lv, dict);//public Single
            DumpValue(L, v.rawVector, "rawVector", lv, dict);//public Vector3
            DumpValue(L, v.timestamp, "timestamp", lv, dict);//public Double
            DumpValue(L, v.trueHeading, "trueHeading", lv, dict);//public Single

            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Struct overload like Touch: no null or dict check, four bone indices and four weights
        /// written as separate fields.
        /// </summary>
        static void DumpValue(IntPtr L, BoneWeight v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (lv > max_dump_lv) { return; }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);

            DumpValue(L, v.boneIndex0, "boneIndex0", lv, dict);//public Int32
            DumpValue(L, v.boneIndex1, "boneIndex1", lv, dict);//public Int32
            DumpValue(L, v.boneIndex2, "boneIndex2", lv, dict);//public Int32
            DumpValue(L, v.boneIndex3, "boneIndex3", lv, dict);//public Int32
            DumpValue(L, v.weight0, "weight0", lv, dict);//public Single
            DumpValue(L, v.weight1, "weight1", lv, dict);//public Single
            DumpValue(L, v.weight2, "weight2", lv, dict);//public Single
            DumpValue(L, v.weight3, "weight3", lv, dict);//public Single

            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Struct overload with two fields; repeated events are never marked, since a struct has no
        /// identity to record.
        /// </summary>
        static void DumpValue(IntPtr L, AccelerationEvent v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (lv > max_dump_lv) { return; }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);

            DumpValue(L, v.acceleration, "acceleration", lv, dict);//public Vector3
            DumpValue(L, v.deltaTime, "deltaTime", lv, dict);//public Single

            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Fallback for any type without a typed overload: it checks null and the repeat mark but
        /// writes only an empty table, with no members.
        /// </summary>
        static void DumpValue<T>(IntPtr L, T v, string name, int lv, Dictionary<object, bool> dict)
        {
            // Returns on the type's default, which is null for references and zero or false for
            // value types, so a T of int with value 0 writes nothing.
            if (EqualityComparer<T>.Default.Equals(v, default(T))) { return; }
            bool r = false;
            // When T is a value type, v is boxed to key dict, and equal values compare equal; with
            // T = int, a second field holding 5 would be written as "AlreadyExported".
            if (dict.TryGetValue(v, out r))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            if (lv > max_dump_lv) { return; }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Public entry point taking object; passing T = object sends every value through the
        /// generic body even when a typed overload would match its runtime type.
        /// </summary>
        public static void DumpValue(IntPtr L, object v, string name, int lv, Dictionary<object, bool> dict) { DumpValue<object>(L, v, name, lv, dict); }

        /// <summary>
        /// Only four summary properties are written, not vertex or index data.
        /// </summary>
        static void DumpValue(IntPtr L, Mesh v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null) { return; }
            bool r = false;
            if (dict.TryGetValue(v, out r))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            if (lv > max_dump_lv) { return; }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);

            DumpValue(L, v.blendShapeCount, "blendShapeCount", lv, dict);//public Int32
            DumpValue(L, v.bounds, "bounds", lv, dict);//public Bounds
            DumpValue(L, v.isReadable, "isReadable", lv, dict);//public Boolean
            DumpValue(L, v.subMeshCount, "subMeshCount", lv, dict);//public Int32

            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Material is public, so callers outside the class can dump one directly.
        /// </summary>
        public static void DumpValue(IntPtr L, Material v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null) { return; }
            bool r = false;
            if (dict.TryGetValue(v, out r))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if (lv > max_dump_lv) { return; }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);

            // Material.color reads the shader's _Color property, so it is only written when the
            // shader has one.
            if (v.HasProperty("_Color"))
            {
                DumpValue(L, v.color, "color", lv, dict);//public Color
            }            
            DumpValue(L, v.mainTexture, "mainTexture", lv, dict);//public Texture
            DumpValue(L, v.mainTextureOffset, "mainTextureOffset", lv, dict);//public Vector2
            DumpValue(L, v.mainTextureScale, "mainTextureScale", lv, dict);//public Vector2
            DumpValue(L, v.passCount, "passCount", lv, dict);//public Int32
            DumpValue(L, v.renderQueue, "renderQueue", lv, dict);//public Int32
            DumpValue(L, v.shader, "shader", lv, dict);//public Shader

            // The keyword list sits one level deeper, so its items are dumped at lv + 1 and lv is
            // restored afterwards for the closing rawset.
            ++lv;
            // The key is the literal text "v.shaderKeywords", prefix included.
            LuaDLL.lua_pushstring(L, "v.shaderKeywords");
            LuaDLL.lua_newtable(L);
            i = 0;
            foreach (var item_shaderKeywords in v.shaderKeywords)
            {
                // Items are keyed by their position as text, so keywords A and B become entries
                // "0" and "1", string keys rather than Lua array indices.
                DumpValue(L, item_shaderKeywords, string.Empty + i, lv, dict);
                i++;
            }
            // Stores the keyword table in the material table, which is again at -3.
            LuaDLL.lua_rawset(L, -3);
            --lv;

            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Dumps a UIWidget's layout, colour, depth, rendering and collider state; unlike the
        /// Material overload, the corner lists are not given an extra depth level.
        /// </summary>
        public static void DumpValue(IntPtr L, UIWidget v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null) { return; }
            bool r = false;
            if (dict.TryGetValue(v, out r))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if (lv > max_dump_lv) { return; }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);

            DumpValue(L, v.drawRegion, "drawRegion", lv, dict);//public Vector4
            DumpValue(L, v.pivotOffset, "pivotOffset", lv, dict);//public Vector2
            DumpValue(L, v.width, "width", lv, dict);//public Int32
            DumpValue(L, v.height, "height", lv, dict);//public Int32
            DumpValue(L, v.color, "color", lv, dict);//public Color
            DumpValue(L, v.alpha, "alpha", lv, dict);//public Single
            DumpValue(L, v.isVisible, "isVisible", lv, dict);//public Boolean
            DumpValue(L, v.hasVertices, "hasVertices", lv, dict);//public Boolean
            // Pivot enums are cast to int so the call passes an int, not the enum type.
            DumpValue(L, (int)v.rawPivot, "rawPivot", lv, dict);//public Pivot
            DumpValue(L, (int)v.pivot, "pivot", lv, dict);//public Pivot
            DumpValue(L, v.depth, "depth", lv, dict);//public Int32
            DumpValue(L, v.raycastDepth, "raycastDepth", lv, dict);//public Int32

            // Same sub-table pattern as the shader keywords: the key is the literal
            // "v.localCorners" and each corner goes in under "0", "1" and so on.
            LuaDLL.lua_pushstring(L, "v.localCorners");
            LuaDLL.lua_newtable(L);
            i = 0;
            foreach (var item_localCorners in v.localCorners)
            {
                DumpValue(L, item_localCorners, string.Empty + i, lv, dict);
                i++;
            }
            LuaDLL.lua_rawset(L, -3);

            DumpValue(L, v.localSize, "localSize", lv, dict);//public Vector3
            DumpValue(L, v.localCenter, "localCenter", lv, dict);//public Vector3

            // The world corners follow the same pattern under the key "v.worldCorners".
            LuaDLL.lua_pushstring(L, "v.worldCorners");
            LuaDLL.lua_newtable(L);
            i = 0;
            foreach (var item_worldCorners in v.worldCorners)
            {
                DumpValue(L, item_worldCorners, string.Empty + i, lv, dict);
                i++;
            }
            LuaDLL.lua_rawset(L, -3);

            DumpValue(L, v.worldCenter, "worldCenter", lv, dict);//public Vector3
            DumpValue(L, v.drawingDimensions, "drawingDimensions", lv, dict);//public Vector4
            // The material goes through the Material overload above, so a material already written
            // elsewhere in this dump appears as "AlreadyExported".
            DumpValue(L, v.material, "material", lv, dict);//public Material
            DumpValue(L, v.mainTexture, "mainTexture", lv, dict);//public Texture
            DumpValue(L, v.shader, "shader", lv, dict);//public Shader
            DumpValue(L, v.relativeSize, "relativeSize", lv, dict);//public Vector2
            DumpValue(L, v.hasBoxCollider, "hasBoxCollider", lv, dict);//public Boolean
            DumpValue(L, v.minWidth, "minWidth", lv, dict);//public Int32
            DumpValue(L, v.minHeight, "minHeight", lv, dict);//public Int32
            DumpValue(L, v.border, "border", lv, dict);//public Vector4
            DumpValue(L, v.autoResizeBoxCollider, "autoResizeBoxCollider", lv, dict);//public Boolean
            DumpValue(L, v.hideIfOffScreen, "hideIfOffScreen", lv, dict);//public Boolean
            DumpValue(L, (int)v.keepAspectRatio, "keepAspectRatio", lv, dict);//public KeepAspectRatio
            DumpValue(L, v.aspectRatio, "aspectRatio", lv, dict);//public Single
            DumpValue(L, v.panel, "panel", lv, dict);//public UIPanel
            // The explicit type arguments force the generic version, so geometry and drawCall
            // appear only as empty tables or repeat markers.
            DumpValue<UIGeometry>(L, v.geometry, "geometry", lv, dict);//public UIGeometry
            DumpValue(L, v.fillGeometry, "fillGeometry", lv, dict);//public Boolean
            DumpValue<UIDrawCall>(L, v.drawCall, "drawCall", lv, dict);//public UIDrawCall

            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes an empty table for a ShowQuitTips object, but still records it in dict and still
        /// respects the depth limit.
        /// </summary>
        public static void DumpValue(IntPtr L, ShowQuitTips v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null) { return; }
            bool r = false;
            if (dict.TryGetValue(v, out r))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            if (lv > max_dump_lv) { return; }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);

            // No fields are added before the table is stored in the parent.
            LuaDLL.lua_rawset(L, -3);
        }
    }
}
