/*
 * Exposes UnityEngine.Physics queries to Lua as stack-based C callbacks. Each callback reads its
 * arguments by position from the Lua stack, calls one Physics overload, and pushes back a boolean,
 * a 1-based array table of hits or colliders, or nothing. Register must run first: it gathers the
 * callbacks into a method table, publishes it as the global mtPhysics, and wraps it as the __index
 * of the global mtpPhysics. SetMtLink then reads mtPhysics back and builds the global Physics
 * table, handing the pieces to the Lua-side createcstable function. Overloads that differ only in
 * arity are registered under suffixed names, so Lua code picks an overload by name, not by
 * argument count.
 */
using LuaInterface;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    /// <summary>
    /// Holds only static members and no per-call state, so every callback depends solely on the Lua
    /// stack it is handed.
    /// </summary>
    public class LuaPhysics
    {

        /// <summary>
        /// Refers to the same dictionary instance that LuaStatic.objs held when this type was
        /// initialized. Entries added to that instance are seen here, but a later reassignment of
        /// LuaStatic.objs is not.
        /// </summary>
        public static readonly Dictionary<long, System.Object> objs = LuaStatic.objs;

        /// <summary>
        /// Lua arguments are an origin vector, a direction vector and a max distance; pushes one
        /// boolean. lua_tonumber yields 0 for a missing or non-numeric third argument, which makes
        /// a zero-length ray. So a call with no distance reports no hit even when something lies
        /// ahead; Raycast_2 is the unbounded form.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Raycast(IntPtr L)
        {
            // Stack positions 1 and 2 each hold a vector that ReadVector3FromLua converts; the
            // remaining arguments start at position 3.
            Vector3 origin = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 2);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 3);
            bool hit = Physics.Raycast(origin, direction, maxDistance);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// Two-argument form that leaves distance and layer mask to Unity's defaults, so the ray is
        /// unbounded and tests the default raycast layers.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Raycast_2(IntPtr L)
        {
            Vector3 origin = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 2);
            bool hit = Physics.Raycast(origin, direction);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// The fourth argument is a layer bitmask, not a layer index. To test only layer 8, Lua
        /// must pass 256 (1 &lt;&lt; 8). A missing mask reads as 0, which selects no layers, so the
        /// cast finds nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Raycast_3(IntPtr L)
        {
            Vector3 origin = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 2);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 3);
            int layerMask = 0;
            layerMask = LuaDLL.lua_tointeger(L, 4);
            bool hit = Physics.Raycast(origin, direction, maxDistance, layerMask);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// Ray-based form taking a Ray value and a distance. A nil or absent first argument falls
        /// back to default(Ray), whose origin and direction are both zero vectors.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Raycast_7(IntPtr L)
        {
            Ray ray = default(Ray);
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                // Funcs.GetObj returns object, and this unboxing cast needs a boxed Ray exactly;
                // any other stored type throws InvalidCastException.
                ray = (Ray)Funcs.GetObj(L, 1);
            } else
            {
                ray = default(Ray);
            }
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 2);
            bool hit = Physics.Raycast(ray, maxDistance);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// Ray-only form using Unity's default distance and layers. The nil branch repeats the
        /// default(Ray) the declaration already set, so both paths start from the same zero ray.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Raycast_8(IntPtr L)
        {
            Ray ray = default(Ray);
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                ray = (Ray)Funcs.GetObj(L, 1);
            } else
            {
                ray = default(Ray);
            }
            bool hit = Physics.Raycast(ray);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// The ray, distance and layer mask sit in positions 1 to 3. Compared with Raycast_3, each
        /// later argument moves down one slot because a single ray replaces the origin and
        /// direction pair.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Raycast_9(IntPtr L)
        {
            Ray ray = default(Ray);
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                ray = (Ray)Funcs.GetObj(L, 1);
            } else
            {
                ray = default(Ray);
            }
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 2);
            int layerMask = 0;
            layerMask = LuaDLL.lua_tointeger(L, 3);
            bool hit = Physics.Raycast(ray, maxDistance, layerMask);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// Returns every hit along the ray instead of a boolean. The hits are packed into a new Lua
        /// array table that is the single return value; an empty hit array yields an empty table.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RaycastAll(IntPtr L)
        {
            Ray ray = default(Ray);
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                ray = (Ray)Funcs.GetObj(L, 1);
            } else
            {
                ray = default(Ray);
            }
            // The distance is read straight into the named argument; as elsewhere, a missing value
            // becomes 0 and the query returns no hits.
            RaycastHit[] hits = Physics.RaycastAll(ray, maxDistance: (float)LuaDLL.lua_tonumber(L, 2));
            int index = 0;
            // The table is created after the query, so it is on top of the stack before the loop
            // starts pushing hit values above it.
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                // Pushes the wrapped hit; the stack now ends with table, value.
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                // The index is incremented before it is used, so keys start at 1 as Lua arrays
                // expect: three hits give keys 1, 2 and 3.
                LuaDLL.lua_pushnumber(L, index);
                // Moves the key beneath the value, giving table, key, value, the order
                // lua_settable needs.
                LuaDLL.lua_insert(L, -2);
                // Assigns table[key] = value and pops both, leaving only the table. The stack
                // depth is therefore the same at the start of every iteration, and -3 always names
                // the table.
                LuaDLL.lua_settable(L, -3);
            }
            // The table is the one value left above the arguments, hence a count of 1.
            return 1;
        }

        /// <summary>
        /// Ray-only form of RaycastAll using Unity's default distance and layers; the table is
        /// built the same way.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RaycastAll_2(IntPtr L)
        {
            Ray ray = default(Ray);
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                ray = (Ray)Funcs.GetObj(L, 1);
            } else
            {
                ray = default(Ray);
            }
            RaycastHit[] hits = Physics.RaycastAll(ray);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Takes a ray, a distance and a layer mask. Both numeric reads run inside the argument
        /// list, left to right, before the query starts.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RaycastAll_3(IntPtr L)
        {
            Ray ray = default(Ray);
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                ray = (Ray)Funcs.GetObj(L, 1);
            } else
            {
                ray = default(Ray);
            }
            RaycastHit[] hits = Physics.RaycastAll(ray, maxDistance: (float)LuaDLL.lua_tonumber(L, 2), layerMask: LuaDLL.lua_tointeger(L, 3));
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Takes origin and direction vectors, a distance and a layer mask, the same layout as
        /// Raycast_3, but returns all hits as an array table.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RaycastAll_4(IntPtr L)
        {
            Vector3 origin = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 2);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 3);
            int layerMask = 0;
            layerMask = LuaDLL.lua_tointeger(L, 4);
            RaycastHit[] hits = Physics.RaycastAll(origin, direction, maxDistance, layerMask);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Takes origin, direction and distance, using Unity's default layers.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RaycastAll_5(IntPtr L)
        {
            Vector3 origin = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 2);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 3);
            RaycastHit[] hits = Physics.RaycastAll(origin, direction, maxDistance);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Takes origin and direction only; the distance is unbounded and Unity's default layers
        /// apply.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RaycastAll_6(IntPtr L)
        {
            Vector3 origin = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 2);
            RaycastHit[] hits = Physics.RaycastAll(origin, direction);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Tests the segment between two points instead of a ray with a direction, so no distance
        /// is read. Pushes true if any collider on the default layers crosses the segment.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Linecast(IntPtr L)
        {
            Vector3 start = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 end = LuaStatic.ReadVector3FromLua(L, 2);
            bool hit = Physics.Linecast(start, end);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// The third argument is a layer bitmask; an absent value reads as 0 and selects no layers,
        /// so the result is false.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Linecast_2(IntPtr L)
        {
            Vector3 start = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 end = LuaStatic.ReadVector3FromLua(L, 2);
            int layerMask = 0;
            layerMask = LuaDLL.lua_tointeger(L, 3);
            bool hit = Physics.Linecast(start, end, layerMask);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// Collects the colliders touching or inside a sphere at position 1 with the radius at
        /// position 2, filtered by the layer bitmask at position 3, into a 1-based array table.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OverlapSphere(IntPtr L)
        {
            Vector3 position = LuaStatic.ReadVector3FromLua(L, 1);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            int layerMask = 0;
            layerMask = LuaDLL.lua_tointeger(L, 3);
            // With a mask of 0 or a radius of 0 from missing arguments, Unity's query is expected
            // to return an empty array, and Lua then receives an empty table.
            Collider[] colliders = Physics.OverlapSphere(position, radius, layerMask);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (Collider collider in colliders)
            {
                // Casting both sides to UnityEngine.Object uses Unity's overloaded equality, which
                // also treats destroyed objects as null. Such entries take the empty-type branch
                // instead of being wrapped as a Collider.
                if ((UnityEngine.Object)collider == (UnityEngine.Object)null)
                {
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                } else
                {
                    LuaStatic.addGameObject2Lua(L, collider, "Collider");
                }
                // The index advances in both branches, so each collider keeps the key matching its
                // position in the Unity array.
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Same as OverlapSphere but with Unity's default layers; a missing radius reads as 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OverlapSphere_2(IntPtr L)
        {
            Vector3 position = LuaStatic.ReadVector3FromLua(L, 1);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            Collider[] colliders = Physics.OverlapSphere(position, radius);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (Collider collider in colliders)
            {
                if ((UnityEngine.Object)collider == (UnityEngine.Object)null)
                {
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                } else
                {
                    LuaStatic.addGameObject2Lua(L, collider, "Collider");
                }
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Sweeps a capsule whose end-sphere centres are point1 and point2. The radius is at
        /// position 3, the direction at position 4 and the distance at position 5. Here a vector
        /// follows the radius, unlike the ray casts, so argument order differs from Raycast.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CapsuleCast(IntPtr L)
        {
            Vector3 point1 = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 point2 = LuaStatic.ReadVector3FromLua(L, 2);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 3);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 4);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 5);
            bool hit = Physics.CapsuleCast(point1, point2, radius, direction, maxDistance);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// Four-argument form: the distance is unbounded and Unity's default layers apply.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CapsuleCast_2(IntPtr L)
        {
            Vector3 point1 = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 point2 = LuaStatic.ReadVector3FromLua(L, 2);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 3);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 4);
            bool hit = Physics.CapsuleCast(point1, point2, radius, direction);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// Six-argument form with the layer bitmask last; a missing mask of 0 means the capsule
        /// hits nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CapsuleCast_3(IntPtr L)
        {
            Vector3 point1 = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 point2 = LuaStatic.ReadVector3FromLua(L, 2);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 3);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 4);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 5);
            int layerMask = 0;
            layerMask = LuaDLL.lua_tointeger(L, 6);
            bool hit = Physics.CapsuleCast(point1, point2, radius, direction, maxDistance, layerMask);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// Sweeps a sphere of the given radius along a Ray value for maxDistance. A nil ray becomes
        /// the zero default(Ray), and the same unboxing rule as the ray casts applies.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SphereCast_4(IntPtr L)
        {
            Ray ray = default(Ray);
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                ray = (Ray)Funcs.GetObj(L, 1);
            } else
            {
                ray = default(Ray);
            }
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 3);
            bool hit = Physics.SphereCast(ray, radius, maxDistance);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// Takes a ray and a radius only; distance and layers use Unity's defaults.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SphereCast_5(IntPtr L)
        {
            Ray ray = default(Ray);
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                ray = (Ray)Funcs.GetObj(L, 1);
            } else
            {
                ray = default(Ray);
            }
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            bool hit = Physics.SphereCast(ray, radius);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// Takes a ray, radius, distance and layer bitmask in positions 1 to 4.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SphereCast_6(IntPtr L)
        {
            Ray ray = default(Ray);
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                ray = (Ray)Funcs.GetObj(L, 1);
            } else
            {
                ray = default(Ray);
            }
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 3);
            int layerMask = 0;
            layerMask = LuaDLL.lua_tointeger(L, 4);
            bool hit = Physics.SphereCast(ray, radius, maxDistance, layerMask);
            LuaDLL.lua_pushboolean(L, hit);
            return 1;
        }

        /// <summary>
        /// Capsule sweep that returns all hits as an array table; its argument order matches
        /// CapsuleCast_3.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CapsuleCastAll(IntPtr L)
        {
            Vector3 point1 = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 point2 = LuaStatic.ReadVector3FromLua(L, 2);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 3);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 4);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 5);
            int layerMask = 0;
            layerMask = LuaDLL.lua_tointeger(L, 6);
            RaycastHit[] hits = Physics.CapsuleCastAll(point1, point2, radius, direction, maxDistance, layerMask);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Five-argument form of CapsuleCastAll without a layer mask, so Unity's default layers
        /// apply.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CapsuleCastAll_2(IntPtr L)
        {
            Vector3 point1 = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 point2 = LuaStatic.ReadVector3FromLua(L, 2);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 3);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 4);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 5);
            RaycastHit[] hits = Physics.CapsuleCastAll(point1, point2, radius, direction, maxDistance);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Four-argument form: the distance is unbounded and the default layers apply.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CapsuleCastAll_3(IntPtr L)
        {
            Vector3 point1 = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 point2 = LuaStatic.ReadVector3FromLua(L, 2);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 3);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 4);
            RaycastHit[] hits = Physics.CapsuleCastAll(point1, point2, radius, direction);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Vector form of the all-hits sphere sweep: origin, radius, direction, distance. The
        /// radius sits between the two vectors, so the direction is read from position 3.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SphereCastAll(IntPtr L)
        {
            Vector3 origin = LuaStatic.ReadVector3FromLua(L, 1);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 3);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 4);
            RaycastHit[] hits = Physics.SphereCastAll(origin, radius, direction, maxDistance);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Takes origin, radius and direction only; the distance is unbounded and the default
        /// layers apply.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SphereCastAll_2(IntPtr L)
        {
            Vector3 origin = LuaStatic.ReadVector3FromLua(L, 1);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 3);
            RaycastHit[] hits = Physics.SphereCastAll(origin, radius, direction);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Takes origin, radius, direction, distance and layer bitmask in positions 1 to 5.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SphereCastAll_3(IntPtr L)
        {
            Vector3 origin = LuaStatic.ReadVector3FromLua(L, 1);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            Vector3 direction = LuaStatic.ReadVector3FromLua(L, 3);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 4);
            int layerMask = 0;
            layerMask = LuaDLL.lua_tointeger(L, 5);
            RaycastHit[] hits = Physics.SphereCastAll(origin, radius, direction, maxDistance, layerMask);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Ray form of the all-hits sphere sweep: ray, radius, distance, using the default layers.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SphereCastAll_4(IntPtr L)
        {
            Ray ray = default(Ray);
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                ray = (Ray)Funcs.GetObj(L, 1);
            } else
            {
                ray = default(Ray);
            }
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 3);
            RaycastHit[] hits = Physics.SphereCastAll(ray, radius, maxDistance);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Takes a ray and a radius only; distance and layers use Unity's defaults.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SphereCastAll_5(IntPtr L)
        {
            Ray ray = default(Ray);
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                ray = (Ray)Funcs.GetObj(L, 1);
            } else
            {
                ray = default(Ray);
            }
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            RaycastHit[] hits = Physics.SphereCastAll(ray, radius);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Takes a ray, radius, distance and layer bitmask in positions 1 to 4; the table is built
        /// the same way as RaycastAll.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SphereCastAll_6(IntPtr L)
        {
            Ray ray = default(Ray);
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                ray = (Ray)Funcs.GetObj(L, 1);
            } else
            {
                ray = default(Ray);
            }
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            float maxDistance = 0f;
            maxDistance = (float)LuaDLL.lua_tonumber(L, 3);
            int layerMask = 0;
            layerMask = LuaDLL.lua_tointeger(L, 4);
            RaycastHit[] hits = Physics.SphereCastAll(ray, radius, maxDistance, layerMask);
            int index = 0;
            LuaDLL.lua_newtable(L);
            foreach (RaycastHit raycastHit in hits)
            {
                LuaStatic.addGameObject2Lua(L, raycastHit, "RaycastHit");
                index++;
                LuaDLL.lua_pushnumber(L, index);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }

        /// <summary>
        /// Pushes whether any collider on the masked layers overlaps the sphere. Unlike
        /// OverlapSphere, it does not report which colliders overlap, so no table is built.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CheckSphere(IntPtr L)
        {
            Vector3 position = LuaStatic.ReadVector3FromLua(L, 1);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            int layerMask = 0;
            layerMask = LuaDLL.lua_tointeger(L, 3);
            bool overlaps = Physics.CheckSphere(position, radius, layerMask);
            LuaDLL.lua_pushboolean(L, overlaps);
            return 1;
        }

        /// <summary>
        /// Two-argument form using Unity's default layers.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CheckSphere_2(IntPtr L)
        {
            Vector3 position = LuaStatic.ReadVector3FromLua(L, 1);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 2);
            bool overlaps = Physics.CheckSphere(position, radius);
            LuaDLL.lua_pushboolean(L, overlaps);
            return 1;
        }

        /// <summary>
        /// Takes point1, point2, radius and layer bitmask; pushes whether anything on those layers
        /// overlaps the capsule between the two points.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CheckCapsule(IntPtr L)
        {
            Vector3 point1 = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 point2 = LuaStatic.ReadVector3FromLua(L, 2);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 3);
            int layermask = 0;
            layermask = LuaDLL.lua_tointeger(L, 4);
            bool overlaps = Physics.CheckCapsule(point1, point2, radius, layermask);
            LuaDLL.lua_pushboolean(L, overlaps);
            return 1;
        }

        /// <summary>
        /// Three-argument form using Unity's default layers.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CheckCapsule_2(IntPtr L)
        {
            Vector3 point1 = LuaStatic.ReadVector3FromLua(L, 1);
            Vector3 point2 = LuaStatic.ReadVector3FromLua(L, 2);
            float radius = 0f;
            radius = (float)LuaDLL.lua_tonumber(L, 3);
            bool overlaps = Physics.CheckCapsule(point1, point2, radius);
            LuaDLL.lua_pushboolean(L, overlaps);
            return 1;
        }

        /// <summary>
        /// Changes the collision state between two specific colliders and returns no values to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IgnoreCollision(IntPtr L)
        {
            Collider collider = null;
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                // Unlike the Ray reads, this is a reference cast: a null from GetObj passes
                // through, while a non-Collider object throws InvalidCastException.
                collider = (Collider)Funcs.GetObj(L, 1);
            } else
            {
                collider = null;
            }
            Collider collider2 = null;
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                collider2 = (Collider)Funcs.GetObj(L, 2);
            } else
            {
                collider2 = null;
            }
            bool ignore = false;
            // lua_toboolean follows Lua truthiness: only nil and false give false. So an absent
            // third argument means false and the pair collides again, while 0 counts as true.
            ignore = LuaDLL.lua_toboolean(L, 3);
            Physics.IgnoreCollision(collider, collider2, ignore);
            return 0;
        }

        /// <summary>
        /// Two-argument form that relies on Unity's default ignore value of true.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IgnoreCollision_2(IntPtr L)
        {
            Collider collider = null;
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                collider = (Collider)Funcs.GetObj(L, 1);
            } else
            {
                collider = null;
            }
            Collider collider2 = null;
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                collider2 = (Collider)Funcs.GetObj(L, 2);
            } else
            {
                collider2 = null;
            }
            Physics.IgnoreCollision(collider, collider2);
            return 0;
        }

        /// <summary>
        /// Takes layer indices from 0 to 31, not bitmasks, unlike the layer masks read by the cast
        /// functions. For layer 8, pass 8, not 256. The same truthiness rule applies to the third
        /// argument.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IgnoreLayerCollision(IntPtr L)
        {
            int layer = 0;
            layer = LuaDLL.lua_tointeger(L, 1);
            int layer2 = 0;
            layer2 = LuaDLL.lua_tointeger(L, 2);
            bool ignore = false;
            ignore = LuaDLL.lua_toboolean(L, 3);
            Physics.IgnoreLayerCollision(layer, layer2, ignore);
            return 0;
        }

        /// <summary>
        /// Two-argument form that relies on Unity's default ignore value of true.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IgnoreLayerCollision_2(IntPtr L)
        {
            int layer = 0;
            layer = LuaDLL.lua_tointeger(L, 1);
            int layer2 = 0;
            layer2 = LuaDLL.lua_tointeger(L, 2);
            Physics.IgnoreLayerCollision(layer, layer2);
            return 0;
        }

        /// <summary>
        /// Pushes whether collisions between the two layer indices are currently disabled, as set
        /// through IgnoreLayerCollision.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetIgnoreLayerCollision(IntPtr L)
        {
            int layer = 0;
            layer = LuaDLL.lua_tointeger(L, 1);
            int layer2 = 0;
            layer2 = LuaDLL.lua_tointeger(L, 2);
            bool ignored = Physics.GetIgnoreLayerCollision(layer, layer2);
            LuaDLL.lua_pushboolean(L, ignored);
            return 1;
        }

        /// <summary>
        /// SetMtLink installs this as the __towatch entry of the Physics metatable. It dumps the
        /// Physics object at position 1 into a new table for inspection.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            object obj = Funcs.GetObj(L, 1);
            Physics physics = obj as Physics;
            // A missing or non-Physics argument reports "nullobj call" with a traceback and raises
            // a Lua error instead of dumping.
            if ((object)physics == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A fresh visited map is created for each call and handed to LuaDump.DumpValue along
            // with a starting depth of 0.
            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            // The new table sits on top of the stack while DumpValue writes, and it is the one
            // value reported to Lua.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, physics, "Physics", 0, visited);
            return 1;
        }

        /// <summary>
        /// Builds the method table and publishes it. It must run before SetMtLink, which looks up
        /// the global mtPhysics created here. The stack is left as it was on entry.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            // Each pair pushes a callback and stores it under its Lua name in the table at -2,
            // popping the function. The table stays at -1 between pairs.
            LuaDLL.lua_pushstdcallcfunction(L, Raycast);
            LuaDLL.lua_setfield(L, -2, "Raycast");
            LuaDLL.lua_pushstdcallcfunction(L, Raycast_2);
            LuaDLL.lua_setfield(L, -2, "Raycast_2");
            LuaDLL.lua_pushstdcallcfunction(L, Raycast_3);
            LuaDLL.lua_setfield(L, -2, "Raycast_3");
            LuaDLL.lua_pushstdcallcfunction(L, Raycast_7);
            LuaDLL.lua_setfield(L, -2, "Raycast_7");
            LuaDLL.lua_pushstdcallcfunction(L, Raycast_8);
            LuaDLL.lua_setfield(L, -2, "Raycast_8");
            LuaDLL.lua_pushstdcallcfunction(L, Raycast_9);
            LuaDLL.lua_setfield(L, -2, "Raycast_9");
            LuaDLL.lua_pushstdcallcfunction(L, RaycastAll);
            LuaDLL.lua_setfield(L, -2, "RaycastAll");
            LuaDLL.lua_pushstdcallcfunction(L, RaycastAll_2);
            LuaDLL.lua_setfield(L, -2, "RaycastAll_2");
            LuaDLL.lua_pushstdcallcfunction(L, RaycastAll_3);
            LuaDLL.lua_setfield(L, -2, "RaycastAll_3");
            LuaDLL.lua_pushstdcallcfunction(L, RaycastAll_4);
            LuaDLL.lua_setfield(L, -2, "RaycastAll_4");
            LuaDLL.lua_pushstdcallcfunction(L, RaycastAll_5);
            LuaDLL.lua_setfield(L, -2, "RaycastAll_5");
            LuaDLL.lua_pushstdcallcfunction(L, RaycastAll_6);
            LuaDLL.lua_setfield(L, -2, "RaycastAll_6");
            LuaDLL.lua_pushstdcallcfunction(L, Linecast);
            LuaDLL.lua_setfield(L, -2, "Linecast");
            LuaDLL.lua_pushstdcallcfunction(L, Linecast_2);
            LuaDLL.lua_setfield(L, -2, "Linecast_2");
            LuaDLL.lua_pushstdcallcfunction(L, OverlapSphere);
            LuaDLL.lua_setfield(L, -2, "OverlapSphere");
            LuaDLL.lua_pushstdcallcfunction(L, OverlapSphere_2);
            LuaDLL.lua_setfield(L, -2, "OverlapSphere_2");
            LuaDLL.lua_pushstdcallcfunction(L, CapsuleCast);
            LuaDLL.lua_setfield(L, -2, "CapsuleCast");
            LuaDLL.lua_pushstdcallcfunction(L, CapsuleCast_2);
            LuaDLL.lua_setfield(L, -2, "CapsuleCast_2");
            LuaDLL.lua_pushstdcallcfunction(L, CapsuleCast_3);
            LuaDLL.lua_setfield(L, -2, "CapsuleCast_3");
            LuaDLL.lua_pushstdcallcfunction(L, SphereCast_4);
            LuaDLL.lua_setfield(L, -2, "SphereCast_4");
            LuaDLL.lua_pushstdcallcfunction(L, SphereCast_5);
            LuaDLL.lua_setfield(L, -2, "SphereCast_5");
            LuaDLL.lua_pushstdcallcfunction(L, SphereCast_6);
            LuaDLL.lua_setfield(L, -2, "SphereCast_6");
            LuaDLL.lua_pushstdcallcfunction(L, CapsuleCastAll);
            LuaDLL.lua_setfield(L, -2, "CapsuleCastAll");
            LuaDLL.lua_pushstdcallcfunction(L, CapsuleCastAll_2);
            LuaDLL.lua_setfield(L, -2, "CapsuleCastAll_2");
            LuaDLL.lua_pushstdcallcfunction(L, CapsuleCastAll_3);
            LuaDLL.lua_setfield(L, -2, "CapsuleCastAll_3");
            LuaDLL.lua_pushstdcallcfunction(L, SphereCastAll);
            LuaDLL.lua_setfield(L, -2, "SphereCastAll");
            LuaDLL.lua_pushstdcallcfunction(L, SphereCastAll_2);
            LuaDLL.lua_setfield(L, -2, "SphereCastAll_2");
            LuaDLL.lua_pushstdcallcfunction(L, SphereCastAll_3);
            LuaDLL.lua_setfield(L, -2, "SphereCastAll_3");
            LuaDLL.lua_pushstdcallcfunction(L, SphereCastAll_4);
            LuaDLL.lua_setfield(L, -2, "SphereCastAll_4");
            LuaDLL.lua_pushstdcallcfunction(L, SphereCastAll_5);
            LuaDLL.lua_setfield(L, -2, "SphereCastAll_5");
            LuaDLL.lua_pushstdcallcfunction(L, SphereCastAll_6);
            LuaDLL.lua_setfield(L, -2, "SphereCastAll_6");
            LuaDLL.lua_pushstdcallcfunction(L, CheckSphere);
            LuaDLL.lua_setfield(L, -2, "CheckSphere");
            LuaDLL.lua_pushstdcallcfunction(L, CheckSphere_2);
            LuaDLL.lua_setfield(L, -2, "CheckSphere_2");
            LuaDLL.lua_pushstdcallcfunction(L, CheckCapsule);
            LuaDLL.lua_setfield(L, -2, "CheckCapsule");
            LuaDLL.lua_pushstdcallcfunction(L, CheckCapsule_2);
            LuaDLL.lua_setfield(L, -2, "CheckCapsule_2");
            LuaDLL.lua_pushstdcallcfunction(L, IgnoreCollision);
            LuaDLL.lua_setfield(L, -2, "IgnoreCollision");
            LuaDLL.lua_pushstdcallcfunction(L, IgnoreCollision_2);
            LuaDLL.lua_setfield(L, -2, "IgnoreCollision_2");
            LuaDLL.lua_pushstdcallcfunction(L, IgnoreLayerCollision);
            LuaDLL.lua_setfield(L, -2, "IgnoreLayerCollision");
            LuaDLL.lua_pushstdcallcfunction(L, IgnoreLayerCollision_2);
            LuaDLL.lua_setfield(L, -2, "IgnoreLayerCollision_2");
            LuaDLL.lua_pushstdcallcfunction(L, GetIgnoreLayerCollision);
            LuaDLL.lua_setfield(L, -2, "GetIgnoreLayerCollision");
            // The unbind name maps to a shared LuaStatic handler instead of a Physics call.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushstdcallcfunction(L, RayCastByVec);
            LuaDLL.lua_setfield(L, -2, "RayCastByVec");
            // Duplicates the method table so that one copy is stored as the global mtPhysics while
            // the other stays on the stack.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtPhysics");
            // The stack now holds the method table and a new table. The new table's __index points
            // at the method table, so any table using it as a metatable resolves missing keys to
            // these callbacks.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            // Pops the wrapper into the global mtpPhysics, leaving only the method table, which
            // the final pop removes.
            LuaDLL.lua_setglobal(L, "mtpPhysics");
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Creates the global Physics table from the method table that Register stored. In the
        /// stack trace below, M is mtPhysics, T is the new table and P is the table given to
        /// createcstable.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtPhysics");
            // T receives a name string plus the __gc and __towatch hooks.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Physics");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // P is created empty here; only the Lua function createcstable fills it.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue(-4) copies the slot four below the top. Because every push grows the
            // stack by one, the three calls copy M, T and P in that order, leaving M, T, P, f, M,
            // T, P.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable(M, T, P) and keeps no results. A successful call pops the
            // function and its three arguments, leaving M, T, P.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops P and makes it the metatable of T, the slot at -2.
            LuaDLL.lua_setmetatable(L, -2);
            // Pops T into the global Physics; the final pop removes M, restoring the stack to its
            // entry state.
            LuaDLL.lua_setglobal(L, "Physics");
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Raycast that also reports hit details; origin, direction, distance and layer bitmask are
        /// all required. On a hit it returns true and a table holding barycentricCoordinate,
        /// collider, distance, normal and point. On a miss it returns no values, so a Lua caller
        /// assigning two results gets nil for both.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RayCastByVec(IntPtr L)
        {
            string error;
            try
            {
                // Fewer than four stack values raises a Lua error with a traceback; any values
                // past the fourth are ignored.
                if (LuaDLL.lua_gettop(L) < 4)
                {
                    LuaStatic.traceback(L, "RayCastByVec must be >= 4 params");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                Vector3 origin = LuaStatic.ReadVector3FromLua(L, 1);
                Vector3 direction = LuaStatic.ReadVector3FromLua(L, 2);
                // Reads the distance with lua_tofloat, where the other callbacks cast the result
                // of lua_tonumber.
                float maxDistance = LuaDLL.lua_tofloat(L, 3);
                int layerMask = LuaDLL.lua_tointeger(L, 4);
                RaycastHit hitInfo;
                // The out overload fills hitInfo only when the cast hits, so its fields are read
                // only inside this branch.
                if (Physics.Raycast(origin, direction, out hitInfo, maxDistance, layerMask))
                {
                    LuaDLL.lua_pushboolean(L, true);
                    // The boolean is pushed before the table, so Lua receives them in that order.
                    // Each field value is pushed and then stored with setfield(-2), which keeps
                    // the table on top.
                    LuaDLL.lua_newtable(L);
                    LuaStatic.WriteVector3ToLua(L, hitInfo.barycentricCoordinate);
                    LuaDLL.lua_setfield(L, -2, "barycentricCoordinate");
                    LuaStatic.addGameObject2Lua(L, hitInfo.collider, "Collider");
                    LuaDLL.lua_setfield(L, -2, "collider");
                    LuaDLL.lua_pushnumber(L, hitInfo.distance);
                    LuaDLL.lua_setfield(L, -2, "distance");
                    LuaStatic.WriteVector3ToLua(L, hitInfo.normal);
                    LuaDLL.lua_setfield(L, -2, "normal");
                    LuaStatic.WriteVector3ToLua(L, hitInfo.point);
                    LuaDLL.lua_setfield(L, -2, "point");
                    return 2;
                }
                // A miss pushes nothing, which matches the count of 0.
                return 0;
            } catch (Exception e)
            {
                // Only the exception text leaves the catch block; the Lua error is raised after
                // the try statement has ended.
                error = e.ToString();
            }
            // Any exception from reading arguments, the query or the wrappers becomes a Lua error
            // carrying the exception text and a traceback.
            LuaStatic.traceback(L, error);
            LuaDLL.lua_error(L);
            return 1;
        }
    }
}
