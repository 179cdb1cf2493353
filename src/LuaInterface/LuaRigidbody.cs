/*
 * Exposes UnityEngine.Rigidbody to Lua. Each int-returning method is a Lua-callable function that
 * finds its Rigidbody from stack slot 1 and reads its arguments from slots 2 and up. It then calls
 * the matching property or method, pushes any result and returns how many values it pushed.
 * Register gathers these functions into a global method table, mtRigidbody, and a global
 * mtpRigidbody whose __index points at it. SetMtLink must run after Register and after a global
 * mtpComponent exists, since it reads both globals to chain the method table and publish the
 * global Rigidbody table. Vectors cross through LuaStatic's Vector3 helpers, quaternions and hit
 * records as wrapped objects, and enums as plain integers.
 */
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// All members are static and the class keeps no per-call state. None of the callbacks inspects
    /// the argument count, so the Lua caller must pick the registered variant whose argument list
    /// it actually supplies.
    /// </summary>
    public class LuaRigidbody
    {
        /// <summary>
        /// Refers to the same dictionary instance that LuaStatic.objs holds when this class is
        /// initialized, keyed by the 64-bit value of a userdata pointer. In this class only
        /// get_isnil reads it; every other callback resolves its receiver through Funcs.GetObj.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Getter for velocity. The attribute marks the static method as a native callback, which
        /// is how it can be wrapped in a LuaCSFunction and handed to Lua. The returned int is the
        /// number of results left on the Lua stack: one here, the Vector3 written by
        /// LuaStatic.WriteVector3ToLua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_velocity(System.IntPtr L)
        {
            // Slot 1 is the receiver. The as cast gives null when the slot resolves to something
            // other than a Rigidbody, and Unity's overloaded == also reports a destroyed component
            // as null, so both cases take the error branch.
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                // The message goes to LuaStatic.traceback before lua_error raises, so a bad
                // receiver becomes a Lua error instead of a NullReferenceException on the property
                // access further down.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                // In the Lua C API lua_error does not come back, so this return only gives the
                // method a result on a path that normally never finishes; the same shape recurs in
                // every callback below.
                return 1;
            }
            // Velocity is read from the engine on each call, so the pushed vector is a snapshot
            // and editing it in Lua does not move the body.
            LuaStatic.WriteVector3ToLua(L, obj.velocity);
            return 1;
        }
        /// <summary>
        /// Setter for velocity. Slot 2 holds the new vector, decoded by
        /// LuaStatic.ReadVector3FromLua. It returns 0 because nothing is pushed back, so a Lua
        /// assignment yields no value.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_velocity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            // The vector stored on the Rigidbody is exactly what ReadVector3FromLua decodes from
            // slot 2; the default-constructed value on the line above is replaced before use.
            __2 = LuaStatic.ReadVector3FromLua(L, 2);
            obj.velocity = __2;
            return 0;
        }
        /// <summary>
        /// Getter for angularVelocity, following the same receiver check and single-vector result
        /// as get_velocity.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_angularVelocity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector3ToLua(L, obj.angularVelocity);
            return 1;
        }
        /// <summary>
        /// Setter for angularVelocity; slot 2 is decoded through ReadVector3FromLua and nothing is
        /// returned to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_angularVelocity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            __2 = LuaStatic.ReadVector3FromLua(L, 2);
            obj.angularVelocity = __2;
            return 0;
        }
        /// <summary>
        /// Getter for drag. lua_pushnumber widens the float to a Lua number, so a stored 0.5f
        /// reaches the script as 0.5 without loss.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_drag(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.drag);
            return 1;
        }
        /// <summary>
        /// Setter for drag. lua_tonumber returns 0 for nil or a value that is not a number or
        /// numeric string, so an omitted argument sets drag to 0 rather than raising an error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_drag(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The cast narrows the Lua double to the nearest float, so a script value such as 0.1
            // is stored as the float closest to it and reads back slightly different.
            obj.drag = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for angularDrag, pushing the float as a Lua number.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_angularDrag(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.angularDrag);
            return 1;
        }
        /// <summary>
        /// Setter for angularDrag, with the same missing-argument-becomes-0 behaviour as set_drag.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_angularDrag(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.angularDrag = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for mass, pushed as a Lua number.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mass(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.mass);
            return 1;
        }
        /// <summary>
        /// Setter for mass. A nil or non-numeric slot 2 is passed on as 0 because of how
        /// lua_tonumber converts.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mass(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.mass = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for useGravity. The C# bool becomes a real Lua boolean, not 0 or 1.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_useGravity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, obj.useGravity);
            return 1;
        }
        /// <summary>
        /// Setter for useGravity. lua_toboolean follows Lua truthiness: only nil and false give
        /// false. So the number 0 enables gravity and an omitted argument disables it.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_useGravity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.useGravity = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for isKinematic, pushed as a Lua boolean.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isKinematic(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, obj.isKinematic);
            return 1;
        }
        /// <summary>
        /// Setter for isKinematic. Any value other than nil or false in slot 2 makes the body
        /// kinematic.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_isKinematic(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.isKinematic = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for freezeRotation, pushed as a Lua boolean.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_freezeRotation(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, obj.freezeRotation);
            return 1;
        }
        /// <summary>
        /// Setter for freezeRotation, using the same Lua truthiness rule as set_useGravity.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_freezeRotation(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.freezeRotation = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for constraints. The enum is pushed as its integer value, so whatever constraint
        /// bits are set arrive in Lua as one integer.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_constraints(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The explicit int cast is what lets the enum go through lua_pushinteger; scripts
            // compare against numbers, not enum names.
            LuaDLL.lua_pushinteger(L, (int)obj.constraints);
            return 1;
        }
        /// <summary>
        /// Setter for constraints. lua_tointeger gives 0 for nil or non-numeric input. The enum
        /// cast accepts any integer, so the value reaches Unity as given, and 0 means
        /// RigidbodyConstraints.None.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_constraints(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.constraints = (UnityEngine.RigidbodyConstraints)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for collisionDetectionMode, pushed as the enum's integer value.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_collisionDetectionMode(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L, (int)obj.collisionDetectionMode);
            return 1;
        }
        /// <summary>
        /// Setter for collisionDetectionMode. Slot 2 is cast straight to the enum, and a missing
        /// argument becomes 0.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_collisionDetectionMode(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.collisionDetectionMode = (UnityEngine.CollisionDetectionMode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for centerOfMass, written with the shared Vector3 helper.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_centerOfMass(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector3ToLua(L, obj.centerOfMass);
            return 1;
        }
        /// <summary>
        /// Setter for centerOfMass; the vector in slot 2 goes through ReadVector3FromLua before
        /// assignment.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_centerOfMass(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            __2 = LuaStatic.ReadVector3FromLua(L, 2);
            obj.centerOfMass = __2;
            return 0;
        }
        /// <summary>
        /// Getter for worldCenterOfMass. Register installs no matching setter, so Lua can read this
        /// value but has no set_ entry for it.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_worldCenterOfMass(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector3ToLua(L, obj.worldCenterOfMass);
            return 1;
        }
        /// <summary>
        /// Getter for inertiaTensorRotation. Quaternions do not use the Vector3 helpers; the value
        /// is boxed and wrapped by LuaStatic.addGameObject2Lua under the type name Quaternion.
        /// Because a struct property returns a copy, changing the wrapped value in Lua does not
        /// change the body.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_inertiaTensorRotation(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, obj.inertiaTensorRotation, "Quaternion");
            return 1;
        }
        /// <summary>
        /// Setter for inertiaTensorRotation. Slot 2 must resolve through Funcs.GetObj to a boxed
        /// Quaternion; the unboxing cast throws InvalidCastException for an object of any other
        /// type.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_inertiaTensorRotation(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // nil or an absent argument is tested first because unboxing a null reference to a
            // struct would throw.
            if (!LuaDLL.lua_isnoneornil(L, 2)) { obj.inertiaTensorRotation = (UnityEngine.Quaternion)Funcs.GetObj(L, 2); }
            else
            {
                // new Quaternion() has all four components zero, which is not the identity
                // rotation (0,0,0,1); passing nil therefore stores a zero quaternion.
                obj.inertiaTensorRotation = new UnityEngine.Quaternion();
            }
            return 0;
        }
        /// <summary>
        /// Getter for inertiaTensor, pushed as a Vector3 through the shared helper.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_inertiaTensor(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector3ToLua(L, obj.inertiaTensor);
            return 1;
        }
        /// <summary>
        /// Setter for inertiaTensor, decoded from slot 2 with ReadVector3FromLua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_inertiaTensor(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            __2 = LuaStatic.ReadVector3FromLua(L, 2);
            obj.inertiaTensor = __2;
            return 0;
        }
        /// <summary>
        /// Getter for detectCollisions, pushed as a Lua boolean.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_detectCollisions(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, obj.detectCollisions);
            return 1;
        }
        /// <summary>
        /// Setter for detectCollisions. Omitting slot 2 reads as false and switches collision
        /// detection off.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_detectCollisions(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.detectCollisions = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for useConeFriction, pushed as a Lua boolean.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_useConeFriction(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, obj.useConeFriction);
            return 1;
        }
        /// <summary>
        /// Setter for useConeFriction, using Lua truthiness on slot 2.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_useConeFriction(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.useConeFriction = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for position, returning the Rigidbody's own position as a Vector3.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_position(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector3ToLua(L, obj.position);
            return 1;
        }
        /// <summary>
        /// Setter for position. It assigns Rigidbody.position directly; the interpolated move is
        /// the separate MovePosition callback.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_position(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            __2 = LuaStatic.ReadVector3FromLua(L, 2);
            obj.position = __2;
            return 0;
        }
        /// <summary>
        /// Getter for rotation, wrapped as a Quaternion object in the same way as
        /// get_inertiaTensorRotation.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_rotation(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, obj.rotation, "Quaternion");
            return 1;
        }
        /// <summary>
        /// Setter for rotation. A Quaternion object in slot 2 is unboxed; nil writes the all-zero
        /// quaternion.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_rotation(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            if (!LuaDLL.lua_isnoneornil(L, 2)) { obj.rotation = (UnityEngine.Quaternion)Funcs.GetObj(L, 2); }
            else
            {
                obj.rotation = new UnityEngine.Quaternion();
            }
            return 0;
        }
        /// <summary>
        /// Getter for interpolation, pushed as the integer value of RigidbodyInterpolation.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_interpolation(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L, (int)obj.interpolation);
            return 1;
        }
        /// <summary>
        /// Setter for interpolation. The integer in slot 2 is cast to RigidbodyInterpolation
        /// unchanged, and a missing argument becomes 0.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_interpolation(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.interpolation = (UnityEngine.RigidbodyInterpolation)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for solverIterationCount, already an int, so it is pushed without a cast.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_solverIterationCount(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L, obj.solverIterationCount);
            return 1;
        }
        /// <summary>
        /// Setter for solverIterationCount. lua_tointeger yields 0 for nil or non-numeric input,
        /// and that 0 is passed straight to Unity.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_solverIterationCount(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.solverIterationCount = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for sleepVelocity, pushed as a Lua number.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_sleepVelocity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.sleepVelocity);
            return 1;
        }
        /// <summary>
        /// Setter for sleepVelocity. The float comes from lua_tonumber, so nil becomes 0.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_sleepVelocity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.sleepVelocity = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for sleepAngularVelocity, pushed as a Lua number.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_sleepAngularVelocity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.sleepAngularVelocity);
            return 1;
        }
        /// <summary>
        /// Setter for sleepAngularVelocity, with the same 0-on-missing rule.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_sleepAngularVelocity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.sleepAngularVelocity = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        /// <summary>
        /// Getter for maxAngularVelocity, pushed as a Lua number.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_maxAngularVelocity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.maxAngularVelocity);
            return 1;
        }
        /// <summary>
        /// Setter for maxAngularVelocity. Its effect matches the SetMaxAngularVelocity method
        /// callback further down, which takes the same single number.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_maxAngularVelocity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.maxAngularVelocity = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        /// <summary>
        /// Calls Rigidbody.SetDensity with the number in slot 2. As elsewhere, a missing argument
        /// becomes a density of 0. Nothing is returned to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int SetDensity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            obj.SetDensity((float)__2);
            return 0;
        }
        /// <summary>
        /// Full AddForce form: slot 2 is the force vector and slot 3 the ForceMode as an integer.
        /// If slot 3 is nil, lua_tointeger yields 0, which is ForceMode.Force.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddForce(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.ForceMode __3 = new UnityEngine.ForceMode();
            UnityEngine.Vector3 __4 = new UnityEngine.Vector3();
            __4 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __4;
            __3 = 0;
            // The integer is cast to ForceMode without a range check, so a script must pass one of
            // the enum's defined values.
            __3 = (UnityEngine.ForceMode)LuaDLL.lua_tointeger(L, 3);
            obj.AddForce(__2, __3);
            return 0;
        }
        /// <summary>
        /// Vector-only AddForce, leaving Unity's default force mode in effect. Every overload is
        /// registered under its own name, so the script chooses the variant; nothing here counts
        /// arguments.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddForce_2(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            __3 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __3;
            obj.AddForce(__2);
            return 0;
        }
        /// <summary>
        /// Component form of AddForce: slots 2, 3 and 4 are x, y and z, each 0 when missing. For
        /// example, arguments 0, 10, 0 become AddForce(0f, 10f, 0f).
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddForce_3(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            float __3 = 0;
            __3 = (float)LuaDLL.lua_tonumber(L, 3);
            float __4 = 0;
            __4 = (float)LuaDLL.lua_tonumber(L, 4);
            obj.AddForce((float)__2, (float)__3, (float)__4);
            return 0;
        }
        /// <summary>
        /// Component form with a mode: x, y and z in slots 2 to 4 and the ForceMode integer in slot
        /// 5.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddForce_4(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            float __3 = 0;
            __3 = (float)LuaDLL.lua_tonumber(L, 3);
            float __4 = 0;
            __4 = (float)LuaDLL.lua_tonumber(L, 4);
            UnityEngine.ForceMode __5 = new UnityEngine.ForceMode();
            __5 = 0;
            __5 = (UnityEngine.ForceMode)LuaDLL.lua_tointeger(L, 5);
            obj.AddForce((float)__2, (float)__3, (float)__4, __5);
            return 0;
        }
        /// <summary>
        /// AddRelativeForce with a vector in slot 2 and a ForceMode in slot 3. Unity reads the
        /// vector in the body's local space, unlike AddForce.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddRelativeForce(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.ForceMode __3 = new UnityEngine.ForceMode();
            UnityEngine.Vector3 __4 = new UnityEngine.Vector3();
            __4 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __4;
            __3 = 0;
            __3 = (UnityEngine.ForceMode)LuaDLL.lua_tointeger(L, 3);
            obj.AddRelativeForce(__2, __3);
            return 0;
        }
        /// <summary>
        /// AddRelativeForce with only the local-space vector from slot 2.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddRelativeForce_2(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            __3 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __3;
            obj.AddRelativeForce(__2);
            return 0;
        }
        /// <summary>
        /// AddRelativeForce from three numbers in slots 2 to 4, each defaulting to 0.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddRelativeForce_3(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            float __3 = 0;
            __3 = (float)LuaDLL.lua_tonumber(L, 3);
            float __4 = 0;
            __4 = (float)LuaDLL.lua_tonumber(L, 4);
            obj.AddRelativeForce((float)__2, (float)__3, (float)__4);
            return 0;
        }
        /// <summary>
        /// AddRelativeForce from three numbers plus a ForceMode integer in slot 5.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddRelativeForce_4(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            float __3 = 0;
            __3 = (float)LuaDLL.lua_tonumber(L, 3);
            float __4 = 0;
            __4 = (float)LuaDLL.lua_tonumber(L, 4);
            UnityEngine.ForceMode __5 = new UnityEngine.ForceMode();
            __5 = 0;
            __5 = (UnityEngine.ForceMode)LuaDLL.lua_tointeger(L, 5);
            obj.AddRelativeForce((float)__2, (float)__3, (float)__4, __5);
            return 0;
        }
        /// <summary>
        /// AddTorque with the torque vector in slot 2 and the ForceMode integer in slot 3. The slot
        /// layout mirrors AddForce, so switching between them needs no argument changes.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddTorque(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.ForceMode __3 = new UnityEngine.ForceMode();
            UnityEngine.Vector3 __4 = new UnityEngine.Vector3();
            __4 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __4;
            __3 = 0;
            __3 = (UnityEngine.ForceMode)LuaDLL.lua_tointeger(L, 3);
            obj.AddTorque(__2, __3);
            return 0;
        }
        /// <summary>
        /// AddTorque with only the world-space torque vector.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddTorque_2(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            __3 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __3;
            obj.AddTorque(__2);
            return 0;
        }
        /// <summary>
        /// AddTorque from x, y and z numbers in slots 2 to 4.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddTorque_3(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            float __3 = 0;
            __3 = (float)LuaDLL.lua_tonumber(L, 3);
            float __4 = 0;
            __4 = (float)LuaDLL.lua_tonumber(L, 4);
            obj.AddTorque((float)__2, (float)__3, (float)__4);
            return 0;
        }
        /// <summary>
        /// AddTorque from three numbers and a ForceMode integer in slot 5.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddTorque_4(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            float __3 = 0;
            __3 = (float)LuaDLL.lua_tonumber(L, 3);
            float __4 = 0;
            __4 = (float)LuaDLL.lua_tonumber(L, 4);
            UnityEngine.ForceMode __5 = new UnityEngine.ForceMode();
            __5 = 0;
            __5 = (UnityEngine.ForceMode)LuaDLL.lua_tointeger(L, 5);
            obj.AddTorque((float)__2, (float)__3, (float)__4, __5);
            return 0;
        }
        /// <summary>
        /// AddRelativeTorque, torque in local space from slot 2 and the mode from slot 3.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddRelativeTorque(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.ForceMode __3 = new UnityEngine.ForceMode();
            UnityEngine.Vector3 __4 = new UnityEngine.Vector3();
            __4 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __4;
            __3 = 0;
            __3 = (UnityEngine.ForceMode)LuaDLL.lua_tointeger(L, 3);
            obj.AddRelativeTorque(__2, __3);
            return 0;
        }
        /// <summary>
        /// AddRelativeTorque with only the local-space vector.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddRelativeTorque_2(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            __3 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __3;
            obj.AddRelativeTorque(__2);
            return 0;
        }
        /// <summary>
        /// AddRelativeTorque from three component numbers, each 0 when absent.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddRelativeTorque_3(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            float __3 = 0;
            __3 = (float)LuaDLL.lua_tonumber(L, 3);
            float __4 = 0;
            __4 = (float)LuaDLL.lua_tonumber(L, 4);
            obj.AddRelativeTorque((float)__2, (float)__3, (float)__4);
            return 0;
        }
        /// <summary>
        /// AddRelativeTorque from three numbers plus the ForceMode integer in slot 5.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddRelativeTorque_4(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            float __3 = 0;
            __3 = (float)LuaDLL.lua_tonumber(L, 3);
            float __4 = 0;
            __4 = (float)LuaDLL.lua_tonumber(L, 4);
            UnityEngine.ForceMode __5 = new UnityEngine.ForceMode();
            __5 = 0;
            __5 = (UnityEngine.ForceMode)LuaDLL.lua_tointeger(L, 5);
            obj.AddRelativeTorque((float)__2, (float)__3, (float)__4, __5);
            return 0;
        }
        /// <summary>
        /// AddForceAtPosition: slot 2 is the force, slot 3 the world position where it acts, and
        /// slot 4 the ForceMode. Both vectors are read with ReadVector3FromLua in slot order.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddForceAtPosition(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            UnityEngine.ForceMode __4 = new UnityEngine.ForceMode();
            UnityEngine.Vector3 __5 = new UnityEngine.Vector3();
            __5 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __5;
            UnityEngine.Vector3 __6 = new UnityEngine.Vector3();
            __6 = LuaStatic.ReadVector3FromLua(L, 3);
            __3 = __6;
            __4 = 0;
            __4 = (UnityEngine.ForceMode)LuaDLL.lua_tointeger(L, 4);
            obj.AddForceAtPosition(__2, __3, __4);
            return 0;
        }
        /// <summary>
        /// AddForceAtPosition without a mode; the force and position vectors come from slots 2 and
        /// 3.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddForceAtPosition_2(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __4 = new UnityEngine.Vector3();
            __4 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __4;
            UnityEngine.Vector3 __5 = new UnityEngine.Vector3();
            __5 = LuaStatic.ReadVector3FromLua(L, 3);
            __3 = __5;
            obj.AddForceAtPosition(__2, __3);
            return 0;
        }
        /// <summary>
        /// AddExplosionForce with every argument. Slot 2 is the force, slot 3 the explosion centre
        /// vector, slots 4 and 5 the radius and upwards modifier, and slot 6 the ForceMode. For
        /// example, 500, centre, 5, 1, 1 calls AddExplosionForce(500f, centre, 5f, 1f, ForceMode
        /// 1).
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddExplosionForce(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __4 = new UnityEngine.Vector3();
            __4 = LuaStatic.ReadVector3FromLua(L, 3);
            __3 = __4;
            float __5 = 0;
            __5 = (float)LuaDLL.lua_tonumber(L, 4);
            float __6 = 0;
            __6 = (float)LuaDLL.lua_tonumber(L, 5);
            UnityEngine.ForceMode __7 = new UnityEngine.ForceMode();
            __7 = 0;
            __7 = (UnityEngine.ForceMode)LuaDLL.lua_tointeger(L, 6);
            obj.AddExplosionForce((float)__2, __3, (float)__5, (float)__6, __7);
            return 0;
        }
        /// <summary>
        /// AddExplosionForce without the mode: force, centre, radius and upwards modifier in slots
        /// 2 to 5.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddExplosionForce_2(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __4 = new UnityEngine.Vector3();
            __4 = LuaStatic.ReadVector3FromLua(L, 3);
            __3 = __4;
            float __5 = 0;
            __5 = (float)LuaDLL.lua_tonumber(L, 4);
            float __6 = 0;
            __6 = (float)LuaDLL.lua_tonumber(L, 5);
            obj.AddExplosionForce((float)__2, __3, (float)__5, (float)__6);
            return 0;
        }
        /// <summary>
        /// Shortest AddExplosionForce: force in slot 2, centre in slot 3, radius in slot 4. Unity
        /// fills the rest with its defaults.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int AddExplosionForce_3(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __4 = new UnityEngine.Vector3();
            __4 = LuaStatic.ReadVector3FromLua(L, 3);
            __3 = __4;
            float __5 = 0;
            __5 = (float)LuaDLL.lua_tonumber(L, 4);
            obj.AddExplosionForce((float)__2, __3, (float)__5);
            return 0;
        }
        /// <summary>
        /// Returns the point on the body's bounds nearest to the vector in slot 2. It pushes one
        /// Vector3, hence the result count of 1.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int ClosestPointOnBounds(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            __3 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __3;
            UnityEngine.Vector3 __res = obj.ClosestPointOnBounds(__2);
            LuaStatic.WriteVector3ToLua(L, __res);
            return 1;
        }
        /// <summary>
        /// Takes a point in the body's local space from slot 2 and pushes the velocity of the body
        /// at that point as a Vector3.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetRelativePointVelocity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            __3 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __3;
            UnityEngine.Vector3 __res = obj.GetRelativePointVelocity(__2);
            LuaStatic.WriteVector3ToLua(L, __res);
            return 1;
        }
        /// <summary>
        /// Like GetRelativePointVelocity, but the point in slot 2 is given in world space.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetPointVelocity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            __3 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __3;
            UnityEngine.Vector3 __res = obj.GetPointVelocity(__2);
            LuaStatic.WriteVector3ToLua(L, __res);
            return 1;
        }
        /// <summary>
        /// Calls Rigidbody.MovePosition with the target vector from slot 2. Unlike set_position,
        /// this goes through the engine's move call.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int MovePosition(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            __3 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __3;
            obj.MovePosition(__2);
            return 0;
        }
        /// <summary>
        /// MoveRotation shares the quaternion rule of set_rotation. A Quaternion object in slot 2
        /// is unboxed, while nil or no argument moves toward the all-zero quaternion.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int MoveRotation(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Quaternion __2 = new UnityEngine.Quaternion();
            if (!LuaDLL.lua_isnoneornil(L, 2)) { __2 = (UnityEngine.Quaternion)Funcs.GetObj(L, 2); }
            else
            {
                UnityEngine.Quaternion __3 = new UnityEngine.Quaternion();
                __2 = __3;
            }
            obj.MoveRotation(__2);
            return 0;
        }
        /// <summary>
        /// Puts the body to sleep; takes no arguments beyond the receiver and pushes nothing.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int Sleep(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.Sleep();
            return 0;
        }
        /// <summary>
        /// Pushes the result of IsSleeping as a Lua boolean.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int IsSleeping(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            bool __res = obj.IsSleeping();
            LuaDLL.lua_pushboolean(L, __res);
            return 1;
        }
        /// <summary>
        /// Wakes the body; no arguments and no results.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int WakeUp(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            obj.WakeUp();
            return 0;
        }
        /// <summary>
        /// SweepTestAll with a direction in slot 2 and a maximum distance in slot 3. It returns
        /// every hit as one Lua array table.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int SweepTestAll(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            float __3 = 0;
            UnityEngine.Vector3 __4 = new UnityEngine.Vector3();
            __4 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __4;
            __3 = (float)LuaDLL.lua_tonumber(L, 3);
            UnityEngine.RaycastHit[] __res = obj.SweepTestAll(__2, (float)__3);
            // Counts hits stored so far; after each increment it is also the array index of the
            // hit just pushed, so keys run 1, 2, 3 as Lua arrays expect.
            int iReturn = 0;
            // The result table is pushed before the loop, so during each pass it sits at -3
            // beneath the key and value.
            LuaDLL.lua_newtable(L);
            foreach (UnityEngine.RaycastHit v in __res)
            {
                // Each RaycastHit struct is boxed and wrapped under the type name RaycastHit,
                // giving the script a copy of that hit.
                LuaStatic.addGameObject2Lua(L, v, "RaycastHit");
                ++iReturn;
                LuaDLL.lua_pushnumber(L, iReturn);
                // Stack order at this point is table, value, key; lua_insert moves the key beneath
                // the value so lua_settable sees table, key, value.
                LuaDLL.lua_insert(L, -2);
                // lua_settable stores table[key] = value and pops both, returning the stack to
                // just the table. With two hits the result is {[1]=hit1, [2]=hit2}.
                LuaDLL.lua_settable(L, -3);
            }
            // The single result is the table. An empty hit array still yields an empty table,
            // never nil.
            return 1;
        }
        /// <summary>
        /// SweepTestAll without a distance, so only the direction vector in slot 2 is read. The
        /// table building is the same as in SweepTestAll.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int SweepTestAll_2(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector3 __2 = new UnityEngine.Vector3();
            UnityEngine.Vector3 __3 = new UnityEngine.Vector3();
            __3 = LuaStatic.ReadVector3FromLua(L, 2);
            __2 = __3;
            UnityEngine.RaycastHit[] __res = obj.SweepTestAll(__2);
            int iReturn = 0;
            LuaDLL.lua_newtable(L);
            foreach (UnityEngine.RaycastHit v in __res)
            {
                LuaStatic.addGameObject2Lua(L, v, "RaycastHit");
                ++iReturn;
                LuaDLL.lua_pushnumber(L, iReturn);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }
        /// <summary>
        /// Calls Rigidbody.SetMaxAngularVelocity with the number in slot 2; a missing argument is
        /// passed as 0.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int SetMaxAngularVelocity(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            float __2 = 0;
            __2 = (float)LuaDLL.lua_tonumber(L, 2);
            obj.SetMaxAngularVelocity((float)__2);
            return 0;
        }
        /// <summary>
        /// Inspection hook, installed as __towatch on the global Rigidbody table by SetMtLink. It
        /// builds a Lua table describing the receiver through LuaDump.DumpValue.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(System.IntPtr L)
        {
            UnityEngine.Rigidbody obj = Funcs.GetObj(L, 1) as UnityEngine.Rigidbody;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A new reference set for each call, so entries recorded during one dump never carry
            // over into the next.
            System.Collections.Generic.Dictionary<object, bool> refset = new System.Collections.Generic.Dictionary<object, bool>();
            // The table pushed here is what DumpValue fills. The single result returned is the top
            // stack slot when DumpValue finishes.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Rigidbody", 0, refset);
            return 1;
        }
        /// <summary>
        /// Reports whether the Lua value in slot 1 still stands for a live Rigidbody. Unlike the
        /// other callbacks, it never raises a nullobj error and answers with a boolean instead.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(System.IntPtr L)
        {
            // The raw userdata address in slot 1 is the lookup key, matching how objs is keyed by
            // long.
            System.IntPtr p = LuaDLL.lua_touserdata(L, 1);
            UnityEngine.Rigidbody obj = null;
            object tmpobj = null;
            // No entry for this address means no bound object, so the answer is true (is nil).
            if (objs.TryGetValue(p.ToInt64(), out tmpobj)) {
                // A direct cast rather than as: an entry of another type throws
                // InvalidCastException, while a null entry stays null.
                obj = (UnityEngine.Rigidbody)tmpobj;
                // Unity's overloaded == makes a destroyed Rigidbody compare equal to null, so a
                // component destroyed on the C# side reports true even though its entry remains in
                // objs.
                LuaDLL.lua_pushboolean(L, obj == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
        /// <summary>
        /// Builds the method table for Rigidbody and publishes it. On return the Lua stack is back
        /// to its starting height, with only globals changed.
        /// </summary>
        public static void Register(System.IntPtr L)
        {
            // The new table stays at -1 while each pair below pushes a function to -1;
            // setfield(-2, name) stores it in the table and pops it.
            LuaDLL.lua_newtable(L);
            // Each LuaCSFunction is created here and handed to Lua.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_velocity));
            LuaDLL.lua_setfield(L, -2, "get_velocity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_velocity));
            LuaDLL.lua_setfield(L, -2, "set_velocity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_angularVelocity));
            LuaDLL.lua_setfield(L, -2, "get_angularVelocity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_angularVelocity));
            LuaDLL.lua_setfield(L, -2, "set_angularVelocity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_drag));
            LuaDLL.lua_setfield(L, -2, "get_drag");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_drag));
            LuaDLL.lua_setfield(L, -2, "set_drag");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_angularDrag));
            LuaDLL.lua_setfield(L, -2, "get_angularDrag");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_angularDrag));
            LuaDLL.lua_setfield(L, -2, "set_angularDrag");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_mass));
            LuaDLL.lua_setfield(L, -2, "get_mass");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_mass));
            LuaDLL.lua_setfield(L, -2, "set_mass");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_useGravity));
            LuaDLL.lua_setfield(L, -2, "get_useGravity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_useGravity));
            LuaDLL.lua_setfield(L, -2, "set_useGravity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isKinematic));
            LuaDLL.lua_setfield(L, -2, "get_isKinematic");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_isKinematic));
            LuaDLL.lua_setfield(L, -2, "set_isKinematic");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_freezeRotation));
            LuaDLL.lua_setfield(L, -2, "get_freezeRotation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_freezeRotation));
            LuaDLL.lua_setfield(L, -2, "set_freezeRotation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_constraints));
            LuaDLL.lua_setfield(L, -2, "get_constraints");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_constraints));
            LuaDLL.lua_setfield(L, -2, "set_constraints");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_collisionDetectionMode));
            LuaDLL.lua_setfield(L, -2, "get_collisionDetectionMode");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_collisionDetectionMode));
            LuaDLL.lua_setfield(L, -2, "set_collisionDetectionMode");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_centerOfMass));
            LuaDLL.lua_setfield(L, -2, "get_centerOfMass");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_centerOfMass));
            LuaDLL.lua_setfield(L, -2, "set_centerOfMass");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_worldCenterOfMass));
            LuaDLL.lua_setfield(L, -2, "get_worldCenterOfMass");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_inertiaTensorRotation));
            LuaDLL.lua_setfield(L, -2, "get_inertiaTensorRotation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_inertiaTensorRotation));
            LuaDLL.lua_setfield(L, -2, "set_inertiaTensorRotation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_inertiaTensor));
            LuaDLL.lua_setfield(L, -2, "get_inertiaTensor");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_inertiaTensor));
            LuaDLL.lua_setfield(L, -2, "set_inertiaTensor");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_detectCollisions));
            LuaDLL.lua_setfield(L, -2, "get_detectCollisions");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_detectCollisions));
            LuaDLL.lua_setfield(L, -2, "set_detectCollisions");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_useConeFriction));
            LuaDLL.lua_setfield(L, -2, "get_useConeFriction");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_useConeFriction));
            LuaDLL.lua_setfield(L, -2, "set_useConeFriction");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_position));
            LuaDLL.lua_setfield(L, -2, "get_position");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_position));
            LuaDLL.lua_setfield(L, -2, "set_position");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_rotation));
            LuaDLL.lua_setfield(L, -2, "get_rotation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_rotation));
            LuaDLL.lua_setfield(L, -2, "set_rotation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_interpolation));
            LuaDLL.lua_setfield(L, -2, "get_interpolation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_interpolation));
            LuaDLL.lua_setfield(L, -2, "set_interpolation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_solverIterationCount));
            LuaDLL.lua_setfield(L, -2, "get_solverIterationCount");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_solverIterationCount));
            LuaDLL.lua_setfield(L, -2, "set_solverIterationCount");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_sleepVelocity));
            LuaDLL.lua_setfield(L, -2, "get_sleepVelocity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_sleepVelocity));
            LuaDLL.lua_setfield(L, -2, "set_sleepVelocity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_sleepAngularVelocity));
            LuaDLL.lua_setfield(L, -2, "get_sleepAngularVelocity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_sleepAngularVelocity));
            LuaDLL.lua_setfield(L, -2, "set_sleepAngularVelocity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_maxAngularVelocity));
            LuaDLL.lua_setfield(L, -2, "get_maxAngularVelocity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_maxAngularVelocity));
            LuaDLL.lua_setfield(L, -2, "set_maxAngularVelocity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetDensity));
            LuaDLL.lua_setfield(L, -2, "SetDensity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddForce));
            LuaDLL.lua_setfield(L, -2, "AddForce");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddForce_2));
            LuaDLL.lua_setfield(L, -2, "AddForce_2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddForce_3));
            LuaDLL.lua_setfield(L, -2, "AddForce_3");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddForce_4));
            LuaDLL.lua_setfield(L, -2, "AddForce_4");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddRelativeForce));
            LuaDLL.lua_setfield(L, -2, "AddRelativeForce");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddRelativeForce_2));
            LuaDLL.lua_setfield(L, -2, "AddRelativeForce_2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddRelativeForce_3));
            LuaDLL.lua_setfield(L, -2, "AddRelativeForce_3");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddRelativeForce_4));
            LuaDLL.lua_setfield(L, -2, "AddRelativeForce_4");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddTorque));
            LuaDLL.lua_setfield(L, -2, "AddTorque");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddTorque_2));
            LuaDLL.lua_setfield(L, -2, "AddTorque_2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddTorque_3));
            LuaDLL.lua_setfield(L, -2, "AddTorque_3");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddTorque_4));
            LuaDLL.lua_setfield(L, -2, "AddTorque_4");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddRelativeTorque));
            LuaDLL.lua_setfield(L, -2, "AddRelativeTorque");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddRelativeTorque_2));
            LuaDLL.lua_setfield(L, -2, "AddRelativeTorque_2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddRelativeTorque_3));
            LuaDLL.lua_setfield(L, -2, "AddRelativeTorque_3");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddRelativeTorque_4));
            LuaDLL.lua_setfield(L, -2, "AddRelativeTorque_4");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddForceAtPosition));
            LuaDLL.lua_setfield(L, -2, "AddForceAtPosition");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddForceAtPosition_2));
            LuaDLL.lua_setfield(L, -2, "AddForceAtPosition_2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddExplosionForce));
            LuaDLL.lua_setfield(L, -2, "AddExplosionForce");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddExplosionForce_2));
            LuaDLL.lua_setfield(L, -2, "AddExplosionForce_2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddExplosionForce_3));
            LuaDLL.lua_setfield(L, -2, "AddExplosionForce_3");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ClosestPointOnBounds));
            LuaDLL.lua_setfield(L, -2, "ClosestPointOnBounds");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetRelativePointVelocity));
            LuaDLL.lua_setfield(L, -2, "GetRelativePointVelocity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetPointVelocity));
            LuaDLL.lua_setfield(L, -2, "GetPointVelocity");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(MovePosition));
            LuaDLL.lua_setfield(L, -2, "MovePosition");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(MoveRotation));
            LuaDLL.lua_setfield(L, -2, "MoveRotation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Sleep));
            LuaDLL.lua_setfield(L, -2, "Sleep");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(IsSleeping));
            LuaDLL.lua_setfield(L, -2, "IsSleeping");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(WakeUp));
            LuaDLL.lua_setfield(L, -2, "WakeUp");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SweepTestAll));
            LuaDLL.lua_setfield(L, -2, "SweepTestAll");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SweepTestAll_2));
            LuaDLL.lua_setfield(L, -2, "SweepTestAll_2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetMaxAngularVelocity));
            LuaDLL.lua_setfield(L, -2, "SetMaxAngularVelocity");
            // get_isnil is stored under a get_ name like the property getters, even though it
            // reads no Rigidbody property.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // The unbind entry is served by LuaStatic.removeGameObjectFrameCache rather than by a
            // method of this class.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicating the table means setglobal consumes only the copy, leaving the original
            // on the stack for the __index link below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtRigidbody");
            // Stack is now method table, new table. The second table becomes mtpRigidbody.
            LuaDLL.lua_newtable(L);
            // Pushing the method table again and storing it as __index lets lookups through
            // mtpRigidbody fall back to mtRigidbody whenever mtpRigidbody is used as a metatable.
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            // setglobal pops mtpRigidbody, leaving only the method table, which the pop below
            // removes.
            LuaDLL.lua_setglobal(L, "mtpRigidbody");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Links Rigidbody into the inheritance chain and creates the global Rigidbody table. It
        /// reads the globals mtRigidbody and mtpComponent, so Register, and whatever defines
        /// mtpComponent, must have run first. The Lua stack ends balanced.
        /// </summary>
        public static void SetMtLink(System.IntPtr L)
        {
            // Stack: mtRigidbody.
            LuaDLL.lua_getglobal(L, "mtRigidbody");
            LuaDLL.lua_getglobal(L, "mtpComponent");
            // setmetatable pops mtpComponent and makes it the metatable of mtRigidbody. If
            // mtpComponent carries an __index, as mtpRigidbody does, names missing from
            // mtRigidbody are looked up there. If the global is nil, mtRigidbody is left without a
            // metatable.
            LuaDLL.lua_setmetatable(L, -2);
            // This table becomes the global Rigidbody. Stack: mtRigidbody, new table.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Rigidbody");
            LuaDLL.lua_setfield(L, -2, "name");
            // __gc and __towatch are stored as plain fields of this table, next to its name
            // string.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // A third table, later made the metatable of the Rigidbody table. Stack: mtRigidbody,
            // Rigidbody table, this table.
            LuaDLL.lua_newtable(L);
            // createcstable is a Lua global function; it is pushed above the three tables so they
            // can be copied after it as arguments.
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue(-4) copies the next table, because every push shifts the stack by
            // one. The three calls copy mtRigidbody, the Rigidbody table and the third table in
            // that order, giving createcstable(mtRigidbody, Rigidbody table, metatable).
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Three arguments and no results: pcall removes the function and its arguments,
            // leaving the three tables as before the call.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the third table and sets it as the metatable of the Rigidbody table below it.
            LuaDLL.lua_setmetatable(L, -2);
            // Publishes the table as the global Rigidbody, popping it and leaving only
            // mtRigidbody.
            LuaDLL.lua_setglobal(L, "Rigidbody");
            // Removes mtRigidbody, so the stack height matches what it was on entry.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
