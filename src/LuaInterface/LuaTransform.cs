/*
 * Exposes UnityEngine.Transform to Lua through static callbacks that read the target transform
 * from stack slot 1, reject a missing, destroyed or wrongly typed one with a Lua error, convert
 * the remaining arguments and call the matching Transform member. Vector3 values travel through
 * LuaStatic.ReadVector3FromLua and WriteVector3ToLua, while Quaternion, Matrix4x4 and Transform
 * results are wrapped through LuaStatic.addGameObject2Lua with a type name. C# overloads become
 * separate Lua keys with numbered suffixes, so a script chooses an overload by name. Register
 * publishes the callback table as mtTransform plus an __index table mtpTransform; SetMtLink, run
 * afterwards, chains mtTransform to mtpComponent and creates the global Transform through
 * createcstable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Transform: method table mtTransform (accessors get_/set_, methods, get_isnil, unbind) and the global "Transform".
    /// </summary>
    public class LuaTransform
    {
        /// <summary>
        /// Holds the same instance as LuaStatic.objs, which LuaTexture2D.objs also references, so
        /// get_isnil in both classes reads one shared table.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hasChanged(IntPtr L)
        {
            // The as-cast sends non-Transform values to null, and the Transform-typed comparison
            // below uses UnityEngine.Object's equality, so a destroyed transform also takes the
            // error path.
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Unity sets hasChanged when the transform moves but never clears it, so code polling
            // it has to write false back through set_hasChanged.
            LuaDLL.lua_pushboolean(L, obj.hasChanged);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hasChanged(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Under lua_toboolean only nil and false clear the flag; 0 and the empty string both
            // set it to true.
            obj.hasChanged = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localPosition(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The getter returns 1, so Lua receives the value WriteVector3ToLua leaves on top of
            // the stack; Vector3 does not go through addGameObject2Lua like Quaternion and
            // Matrix4x4 do.
            LuaStatic.WriteVector3ToLua(L, obj.localPosition);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_localPosition(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is decoded by LuaStatic.ReadVector3FromLua; localPosition is relative to the
            // parent, whereas set_position works in world space.
            obj.localPosition = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localRotation(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Rotations cross as wrapped structs tagged "Quaternion", unlike positions and Euler
            // angles.
            LuaStatic.addGameObject2Lua(L, obj.localRotation, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_localRotation(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A nil or absent slot 2 yields default(Quaternion), with all four components 0, which
            // is not Quaternion.identity (0, 0, 0, 1); any other value must unbox as a Quaternion
            // or the cast throws InvalidCastException.
            obj.localRotation = (LuaDLL.lua_isnoneornil(L, 2) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localScale(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Local scale relative to the parent, returned through the same Vector3 path as
            // localPosition.
            LuaStatic.WriteVector3ToLua(L, obj.localScale);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_localScale(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // localScale is writable here, while lossyScale only has a getter in Register.
            obj.localScale = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localEulerAngles(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Angles are in degrees, derived by Unity from localRotation.
            LuaStatic.WriteVector3ToLua(L, obj.localEulerAngles);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_localEulerAngles(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Unity rebuilds localRotation from the angles, so reading them back can give an
            // equivalent but different triple, for example 370 on one axis returning as 10.
            obj.localEulerAngles = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localToWorldMatrix(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The matrix is wrapped and tagged "Matrix4x4"; Register has no setter for either
            // matrix because Unity derives them from position, rotation and scale.
            LuaStatic.addGameObject2Lua(L, obj.localToWorldMatrix, "Matrix4x4");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_worldToLocalMatrix(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The inverse of localToWorldMatrix, pushed the same way.
            LuaStatic.addGameObject2Lua(L, obj.worldToLocalMatrix, "Matrix4x4");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_position(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // World-space position; for a transform without a parent it equals localPosition.
            LuaStatic.WriteVector3ToLua(L, obj.position);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_position(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.position = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_rotation(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // World rotation, wrapped like localRotation.
            LuaStatic.addGameObject2Lua(L, obj.rotation, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_rotation(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same nil rule as set_localRotation: an omitted argument writes a quaternion whose
            // four components are all 0.
            obj.rotation = (LuaDLL.lua_isnoneornil(L, 2) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_eulerAngles(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // World-space Euler angles in degrees.
            LuaStatic.WriteVector3ToLua(L, obj.eulerAngles);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_eulerAngles(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.eulerAngles = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_lossyScale(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // World scale as Unity approximates it through the hierarchy; Register exposes no
            // setter for it.
            LuaStatic.WriteVector3ToLua(L, obj.lossyScale);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_right(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // right, up and forward are the transform's local axes expressed in world space; an
            // unrotated transform gives right = (1, 0, 0).
            LuaStatic.WriteVector3ToLua(L, obj.right);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_right(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Assigning an axis makes Unity rotate the transform so that axis points along the
            // given vector; the other two axes turn with it.
            obj.right = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_up(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Local Y axis in world space; an unrotated transform gives (0, 1, 0).
            LuaStatic.WriteVector3ToLua(L, obj.up);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_up(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.up = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_forward(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Local Z axis in world space; an unrotated transform gives (0, 0, 1).
            LuaStatic.WriteVector3ToLua(L, obj.forward);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_forward(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.forward = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_parent(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A transform without a parent pushes nil instead of a wrapper.
            if (obj.parent == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.parent, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_parent(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 goes through an explicit (Transform) cast, so a value of another type throws
            // InvalidCastException; a null from Funcs.GetObj passes through the cast, and Unity
            // then moves the transform to the scene root.
            obj.parent = (Transform)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_root(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // root returns the topmost ancestor, which is the transform itself when it has no
            // parent.
            if (obj.root == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.root, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_childCount(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Counts direct children only; valid GetChild indices run from 0 to childCount - 1.
            LuaDLL.lua_pushinteger(L, obj.childCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetParent(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same cast rule as set_parent; Unity's one-argument SetParent keeps the world
            // position, rotation and scale.
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            obj.SetParent(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetParent_2(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            // Slot 3 is worldPositionStays and an omitted argument reads as false, so
            // SetParent_2(p) keeps the local values while SetParent(p) keeps the world ones.
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            obj.SetParent(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetChild(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The index is 0-based as in Unity, not 1-based like the Lua tables the Texture2D
            // binding builds: index 1 is the second child.
            int a1 = LuaDLL.lua_tointeger(L, 2);
            Transform r = obj.GetChild(a1);
            // As in the Texture2D constructors, an optional string in slot 3 replaces the
            // "Transform" tag given to addGameObject2Lua; numbers also pass lua_isstring and are
            // converted.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Find(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Unity accepts a child name or a slash-separated path relative to this transform,
            // such as "Body/Arm"; a miss pushes nil.
            string a1 = LuaDLL.lua_tostring(L, 2);
            Transform r = obj.Find(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FindChild(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // Same lookup and result handling as Find, including the optional tag in slot 3.
            Transform r = obj.FindChild(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int DetachChildren(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Unity unparents every child of this transform.
            obj.DetachChildren();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IsChildOf(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            // Unity returns true for any descendant and for the transform itself, not only for
            // direct children.
            bool r = obj.IsChildOf(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetSiblingIndex(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The sibling index is 0-based and pushed as an integer.
            int r = obj.GetSiblingIndex();
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetSiblingIndex(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int a1 = LuaDLL.lua_tointeger(L, 2);
            // The integer from slot 2 is handed to Unity as the new 0-based position among
            // siblings; a missing argument reads as 0.
            obj.SetSiblingIndex(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetAsFirstSibling(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Moves the transform to index 0 among its siblings.
            obj.SetAsFirstSibling();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetAsLastSibling(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Moves the transform to the last index among its siblings.
            obj.SetAsLastSibling();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int TransformPoint(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            // TransformPoint applies scale, rotation and position: with position (1, 0, 0), no
            // rotation and scale 2, local (1, 0, 0) becomes world (3, 0, 0).
            Vector3 r = obj.TransformPoint(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int TransformPoint_2(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Three-number overload: x, y and z sit in slots 2 to 4 and are narrowed from double
            // to float.
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            Vector3 r = obj.TransformPoint(a1, a2, a3);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int InverseTransformPoint(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            // Inverse of TransformPoint: with the same transform, world (3, 0, 0) maps back to
            // local (1, 0, 0).
            Vector3 r = obj.InverseTransformPoint(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int InverseTransformPoint_2(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same three-number layout as TransformPoint_2.
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            Vector3 r = obj.InverseTransformPoint(a1, a2, a3);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int TransformDirection(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            // Direction transforms apply rotation only, so scale and position are ignored and the
            // vector keeps its length.
            Vector3 r = obj.TransformDirection(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int TransformDirection_2(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            // Same rotation-only mapping with the components given as three numbers.
            Vector3 r = obj.TransformDirection(a1, a2, a3);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int InverseTransformDirection(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            // Maps a world direction into local space, again ignoring scale and position.
            Vector3 r = obj.InverseTransformDirection(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int InverseTransformDirection_2(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            Vector3 r = obj.InverseTransformDirection(a1, a2, a3);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int TransformVector(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            // TransformVector applies rotation and scale but not position: with scale 2 and no
            // rotation, (1, 0, 0) becomes (2, 0, 0).
            Vector3 r = obj.TransformVector(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int InverseTransformVector(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            // Inverse of TransformVector: with the same scale, (2, 0, 0) maps back to (1, 0, 0).
            Vector3 r = obj.InverseTransformVector(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Translate(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            // Unity's one-argument Translate moves along the transform's own axes (Space.Self).
            obj.Translate(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Translate_2(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            // Space arrives as an integer; Unity's enum has World = 0 and Self = 1, so an omitted
            // slot 3 reads as 0 and moves in world space, the opposite of the one-argument
            // Translate.
            Space a2 = (Space)LuaDLL.lua_tointeger(L, 3);
            obj.Translate(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Translate_3(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The offset comes as three numbers in slots 2 to 4, narrowed to float.
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            obj.Translate(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Translate_4(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            // Space sits in slot 5 here, after the three numbers, with the same 0/1 encoding as
            // Translate_2.
            Space a4 = (Space)LuaDLL.lua_tointeger(L, 5);
            obj.Translate(a1, a2, a3, a4);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Translate_5(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            // The relativeTo transform in slot 3 goes through the explicit cast; Unity moves along
            // that transform's axes and uses world axes when it is null.
            Transform a2 = (Transform)Funcs.GetObj(L, 3);
            obj.Translate(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Rotate(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Unity reads the vector as Euler angles in degrees, applied in Space.Self.
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            obj.Rotate(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Rotate_2(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            // Same integer Space encoding as Translate_2: an omitted slot 3 gives Space.World.
            Space a2 = (Space)LuaDLL.lua_tointeger(L, 3);
            obj.Rotate(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Rotate_3(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Euler angles in degrees from slots 2 to 4, narrowed to float.
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            obj.Rotate(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Rotate_4(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            // Space comes from slot 5, after the three angles.
            Space a4 = (Space)LuaDLL.lua_tointeger(L, 5);
            obj.Rotate(a1, a2, a3, a4);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Rotate_5(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            // Axis-angle form: slot 2 is the axis and slot 3 the angle in degrees, so ((0, 1, 0),
            // 90) gives a quarter turn about the up axis.
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            obj.Rotate(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Rotate_6(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            // Space comes from slot 4, after the axis and angle.
            Space a3 = (Space)LuaDLL.lua_tointeger(L, 4);
            obj.Rotate(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RotateAround(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is a world point, slot 3 the axis and slot 4 the angle in degrees; Unity
            // changes both position and rotation, so the transform orbits the point.
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            obj.RotateAround(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int LookAt(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Turns forward toward the target transform; slot 2 uses the explicit Transform cast.
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            obj.LookAt(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int LookAt_2(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            // Slot 3 supplies the world-up hint Unity uses to roll the transform after aiming.
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 3);
            obj.LookAt(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int LookAt_3(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Aims at a world-space point instead of a transform.
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            obj.LookAt(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int LookAt_4(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            // World point in slot 2, world-up hint in slot 3.
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 3);
            obj.LookAt(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            Transform obj = Funcs.GetObj(L, 1) as Transform;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary per call goes to LuaDump.DumpValue under the name "Transform",
            // and Lua receives the value on top of the stack once the dump finishes.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Transform", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Unknown userdata addresses yield true; for a found entry, the Transform cast makes
            // == null use Unity's equality, so a transform destroyed in C# also reads as nil.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (Transform)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Same layout as the Texture2D registration: the method table stays at -1, each
            // function is pushed and then popped into it by setfield(-2).
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_hasChanged); LuaDLL.lua_setfield(L, -2, "get_hasChanged");
            LuaDLL.lua_pushstdcallcfunction(L, set_hasChanged); LuaDLL.lua_setfield(L, -2, "set_hasChanged");
            LuaDLL.lua_pushstdcallcfunction(L, get_localPosition); LuaDLL.lua_setfield(L, -2, "get_localPosition");
            LuaDLL.lua_pushstdcallcfunction(L, set_localPosition); LuaDLL.lua_setfield(L, -2, "set_localPosition");
            LuaDLL.lua_pushstdcallcfunction(L, get_localRotation); LuaDLL.lua_setfield(L, -2, "get_localRotation");
            LuaDLL.lua_pushstdcallcfunction(L, set_localRotation); LuaDLL.lua_setfield(L, -2, "set_localRotation");
            LuaDLL.lua_pushstdcallcfunction(L, get_localScale); LuaDLL.lua_setfield(L, -2, "get_localScale");
            LuaDLL.lua_pushstdcallcfunction(L, set_localScale); LuaDLL.lua_setfield(L, -2, "set_localScale");
            LuaDLL.lua_pushstdcallcfunction(L, get_localEulerAngles); LuaDLL.lua_setfield(L, -2, "get_localEulerAngles");
            LuaDLL.lua_pushstdcallcfunction(L, set_localEulerAngles); LuaDLL.lua_setfield(L, -2, "set_localEulerAngles");
            LuaDLL.lua_pushstdcallcfunction(L, get_localToWorldMatrix); LuaDLL.lua_setfield(L, -2, "get_localToWorldMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, get_worldToLocalMatrix); LuaDLL.lua_setfield(L, -2, "get_worldToLocalMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, get_position); LuaDLL.lua_setfield(L, -2, "get_position");
            LuaDLL.lua_pushstdcallcfunction(L, set_position); LuaDLL.lua_setfield(L, -2, "set_position");
            LuaDLL.lua_pushstdcallcfunction(L, get_rotation); LuaDLL.lua_setfield(L, -2, "get_rotation");
            LuaDLL.lua_pushstdcallcfunction(L, set_rotation); LuaDLL.lua_setfield(L, -2, "set_rotation");
            LuaDLL.lua_pushstdcallcfunction(L, get_eulerAngles); LuaDLL.lua_setfield(L, -2, "get_eulerAngles");
            LuaDLL.lua_pushstdcallcfunction(L, set_eulerAngles); LuaDLL.lua_setfield(L, -2, "set_eulerAngles");
            LuaDLL.lua_pushstdcallcfunction(L, get_lossyScale); LuaDLL.lua_setfield(L, -2, "get_lossyScale");
            LuaDLL.lua_pushstdcallcfunction(L, get_right); LuaDLL.lua_setfield(L, -2, "get_right");
            LuaDLL.lua_pushstdcallcfunction(L, set_right); LuaDLL.lua_setfield(L, -2, "set_right");
            LuaDLL.lua_pushstdcallcfunction(L, get_up); LuaDLL.lua_setfield(L, -2, "get_up");
            LuaDLL.lua_pushstdcallcfunction(L, set_up); LuaDLL.lua_setfield(L, -2, "set_up");
            LuaDLL.lua_pushstdcallcfunction(L, get_forward); LuaDLL.lua_setfield(L, -2, "get_forward");
            LuaDLL.lua_pushstdcallcfunction(L, set_forward); LuaDLL.lua_setfield(L, -2, "set_forward");
            LuaDLL.lua_pushstdcallcfunction(L, get_parent); LuaDLL.lua_setfield(L, -2, "get_parent");
            LuaDLL.lua_pushstdcallcfunction(L, set_parent); LuaDLL.lua_setfield(L, -2, "set_parent");
            LuaDLL.lua_pushstdcallcfunction(L, get_root); LuaDLL.lua_setfield(L, -2, "get_root");
            LuaDLL.lua_pushstdcallcfunction(L, get_childCount); LuaDLL.lua_setfield(L, -2, "get_childCount");
            LuaDLL.lua_pushstdcallcfunction(L, SetParent); LuaDLL.lua_setfield(L, -2, "SetParent");
            LuaDLL.lua_pushstdcallcfunction(L, SetParent_2); LuaDLL.lua_setfield(L, -2, "SetParent_2");
            LuaDLL.lua_pushstdcallcfunction(L, GetChild); LuaDLL.lua_setfield(L, -2, "GetChild");
            LuaDLL.lua_pushstdcallcfunction(L, Find); LuaDLL.lua_setfield(L, -2, "Find");
            LuaDLL.lua_pushstdcallcfunction(L, FindChild); LuaDLL.lua_setfield(L, -2, "FindChild");
            LuaDLL.lua_pushstdcallcfunction(L, DetachChildren); LuaDLL.lua_setfield(L, -2, "DetachChildren");
            LuaDLL.lua_pushstdcallcfunction(L, IsChildOf); LuaDLL.lua_setfield(L, -2, "IsChildOf");
            LuaDLL.lua_pushstdcallcfunction(L, GetSiblingIndex); LuaDLL.lua_setfield(L, -2, "GetSiblingIndex");
            LuaDLL.lua_pushstdcallcfunction(L, SetSiblingIndex); LuaDLL.lua_setfield(L, -2, "SetSiblingIndex");
            LuaDLL.lua_pushstdcallcfunction(L, SetAsFirstSibling); LuaDLL.lua_setfield(L, -2, "SetAsFirstSibling");
            LuaDLL.lua_pushstdcallcfunction(L, SetAsLastSibling); LuaDLL.lua_setfield(L, -2, "SetAsLastSibling");
            LuaDLL.lua_pushstdcallcfunction(L, TransformPoint); LuaDLL.lua_setfield(L, -2, "TransformPoint");
            LuaDLL.lua_pushstdcallcfunction(L, TransformPoint_2); LuaDLL.lua_setfield(L, -2, "TransformPoint_2");
            LuaDLL.lua_pushstdcallcfunction(L, InverseTransformPoint); LuaDLL.lua_setfield(L, -2, "InverseTransformPoint");
            LuaDLL.lua_pushstdcallcfunction(L, InverseTransformPoint_2); LuaDLL.lua_setfield(L, -2, "InverseTransformPoint_2");
            LuaDLL.lua_pushstdcallcfunction(L, TransformDirection); LuaDLL.lua_setfield(L, -2, "TransformDirection");
            LuaDLL.lua_pushstdcallcfunction(L, TransformDirection_2); LuaDLL.lua_setfield(L, -2, "TransformDirection_2");
            LuaDLL.lua_pushstdcallcfunction(L, InverseTransformDirection); LuaDLL.lua_setfield(L, -2, "InverseTransformDirection");
            LuaDLL.lua_pushstdcallcfunction(L, InverseTransformDirection_2); LuaDLL.lua_setfield(L, -2, "InverseTransformDirection_2");
            LuaDLL.lua_pushstdcallcfunction(L, TransformVector); LuaDLL.lua_setfield(L, -2, "TransformVector");
            LuaDLL.lua_pushstdcallcfunction(L, InverseTransformVector); LuaDLL.lua_setfield(L, -2, "InverseTransformVector");
            // Each Translate, Rotate and LookAt overload gets its own key, so Lua chooses by name;
            // Translate_2 and Translate_4 differ from Translate and Translate_3 only by the
            // trailing Space argument.
            LuaDLL.lua_pushstdcallcfunction(L, Translate); LuaDLL.lua_setfield(L, -2, "Translate");
            LuaDLL.lua_pushstdcallcfunction(L, Translate_2); LuaDLL.lua_setfield(L, -2, "Translate_2");
            LuaDLL.lua_pushstdcallcfunction(L, Translate_3); LuaDLL.lua_setfield(L, -2, "Translate_3");
            LuaDLL.lua_pushstdcallcfunction(L, Translate_4); LuaDLL.lua_setfield(L, -2, "Translate_4");
            LuaDLL.lua_pushstdcallcfunction(L, Translate_5); LuaDLL.lua_setfield(L, -2, "Translate_5");
            LuaDLL.lua_pushstdcallcfunction(L, Rotate); LuaDLL.lua_setfield(L, -2, "Rotate");
            LuaDLL.lua_pushstdcallcfunction(L, Rotate_2); LuaDLL.lua_setfield(L, -2, "Rotate_2");
            LuaDLL.lua_pushstdcallcfunction(L, Rotate_3); LuaDLL.lua_setfield(L, -2, "Rotate_3");
            LuaDLL.lua_pushstdcallcfunction(L, Rotate_4); LuaDLL.lua_setfield(L, -2, "Rotate_4");
            LuaDLL.lua_pushstdcallcfunction(L, Rotate_5); LuaDLL.lua_setfield(L, -2, "Rotate_5");
            LuaDLL.lua_pushstdcallcfunction(L, Rotate_6); LuaDLL.lua_setfield(L, -2, "Rotate_6");
            LuaDLL.lua_pushstdcallcfunction(L, RotateAround); LuaDLL.lua_setfield(L, -2, "RotateAround");
            LuaDLL.lua_pushstdcallcfunction(L, LookAt); LuaDLL.lua_setfield(L, -2, "LookAt");
            LuaDLL.lua_pushstdcallcfunction(L, LookAt_2); LuaDLL.lua_setfield(L, -2, "LookAt_2");
            LuaDLL.lua_pushstdcallcfunction(L, LookAt_3); LuaDLL.lua_setfield(L, -2, "LookAt_3");
            LuaDLL.lua_pushstdcallcfunction(L, LookAt_4); LuaDLL.lua_setfield(L, -2, "LookAt_4");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind uses LuaStatic.removeGameObjectFrameCache, the callback LuaTexture2D
            // registers under the same key.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy is consumed by setglobal, leaving the original method table on the stack
            // for the __index table built next.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtTransform");
            // The new table gets __index = mtTransform through the copy pushed from -2, and
            // setglobal stores it as mtpTransform.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpTransform");
            // Pops the method table, restoring the stack depth from before Register.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Needs mtTransform from Register and mtpComponent already defined; setmetatable makes
            // mtpComponent the metatable of mtTransform, so keys missing from mtTransform continue
            // through it.
            LuaDLL.lua_getglobal(L, "mtTransform");
            LuaDLL.lua_getglobal(L, "mtpComponent");
            LuaDLL.lua_setmetatable(L, -2);
            // This table becomes the global Transform and holds the name plus the __gc and
            // __towatch handlers.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Transform");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // With mtTransform, the named table, an empty table and createcstable on the stack,
            // each pushvalue(-4) copies the value three below the top, passing mtTransform, the
            // named table and the empty table in that order.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // pcall asks for no results, consuming createcstable and its three arguments.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the third table into the named table's metatable; setglobal then publishes the
            // named table as Transform and the last pop removes mtTransform, restoring the entry
            // depth.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Transform");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
