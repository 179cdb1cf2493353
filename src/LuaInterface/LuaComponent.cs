/*
 * Exposes UnityEngine.Component to Lua as static callbacks that read their arguments from the Lua
 * stack. Each instance callback resolves index 1 through Funcs.GetObj and casts with as. When the
 * result is null, it builds a traceback and raises a Lua error. Getters that return another Unity
 * object push nil when it is missing, and otherwise pass it to addGameObject2Lua with a fixed Lua
 * type name. Register builds the method table and the globals mtComponent and mtpComponent.
 * SetMtLink depends on those globals and on mtpObject, so it must run afterwards to create the
 * global Component table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Component: method table mtComponent (accessors get_/set_, methods, get_isnil, unbind) and the global "Component".
    /// </summary>
    public class LuaComponent
    {
        /// <summary>
        /// Shares LuaStatic.objs, the same dictionary LuaColor uses, keyed by userdata address.
        /// get_isnil looks Component userdata up here.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Pushes the owning GameObject under the type name "GameObject". The null test goes
        /// through Unity's overloaded ==, so a destroyed GameObject is pushed as nil rather than as
        /// a dead reference.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_gameObject(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            // as yields null for any value that is not a Component, and Unity's == also reports a
            // destroyed Component as null. Both cases end in the Lua error here instead of
            // reaching Unity.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.gameObject == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.gameObject, "GameObject");
            return 1;
        }
        /// <summary>
        /// Pushes the Transform under the type name "Transform", or nil under the same equality
        /// rule.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_transform(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.transform == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.transform, "Transform");
            return 1;
        }
        /// <summary>
        /// Pushes the GameObject's tag as a Lua string.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_tag(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.tag);
            return 1;
        }
        /// <summary>
        /// Assigns the string at index 2 as the tag and returns no values. Unity throws for a tag
        /// that is not defined in the project's tag list.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_tag(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.tag = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        /// <summary>
        /// The shortcut getters from here through get_hingeJoint push the component of that kind on
        /// the same GameObject, or nil when there is none. The string argument is the Lua type name
        /// the result is bound under.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_renderer(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.renderer == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.renderer, "Renderer");
            return 1;
        }
        /// <summary>
        /// The name is fixed as "Collider" rather than taken from GetType. A BoxCollider found here
        /// is therefore bound as a plain Collider, unlike GetComponent below.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_collider(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.collider == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.collider, "Collider");
            return 1;
        }
        /// <summary>
        /// Pushes the 2D collider under "Collider2D", or nil when the GameObject has none.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_collider2D(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.collider2D == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.collider2D, "Collider2D");
            return 1;
        }
        /// <summary>
        /// Pushes the Rigidbody under "Rigidbody", or nil when absent.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_rigidbody(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.rigidbody == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.rigidbody, "Rigidbody");
            return 1;
        }
        /// <summary>
        /// Pushes the 2D rigidbody under "Rigidbody2D", or nil when absent.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_rigidbody2D(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.rigidbody2D == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.rigidbody2D, "Rigidbody2D");
            return 1;
        }
        /// <summary>
        /// Pushes the Camera on the same GameObject under "Camera", or nil when absent.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_camera(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.camera == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.camera, "Camera");
            return 1;
        }
        /// <summary>
        /// Pushes the Animation component under "Animation", or nil when absent.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_animation(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.animation == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.animation, "Animation");
            return 1;
        }
        /// <summary>
        /// The audio property is bound under the name "AudioSource", not "Audio", so Lua sees it
        /// with the AudioSource binding's name.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_audio(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.audio == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.audio, "AudioSource");
            return 1;
        }
        /// <summary>
        /// Pushes the Light under "Light", or nil when absent.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_light(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.light == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.light, "Light");
            return 1;
        }
        /// <summary>
        /// Pushes the ParticleSystem under "ParticleSystem", or nil when absent.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_particleSystem(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.particleSystem == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.particleSystem, "ParticleSystem");
            return 1;
        }
        /// <summary>
        /// Pushes the ParticleEmitter under "ParticleEmitter", or nil when absent.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_particleEmitter(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.particleEmitter == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.particleEmitter, "ParticleEmitter");
            return 1;
        }
        /// <summary>
        /// Pushes the ConstantForce under "ConstantForce", or nil when absent.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_constantForce(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.constantForce == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.constantForce, "ConstantForce");
            return 1;
        }
        /// <summary>
        /// Pushes the GUIText under "GUIText", or nil when absent.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_guiText(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.guiText == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.guiText, "GUIText");
            return 1;
        }
        /// <summary>
        /// Pushes the GUITexture under "GUITexture", or nil when absent.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_guiTexture(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.guiTexture == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.guiTexture, "GUITexture");
            return 1;
        }
        /// <summary>
        /// Pushes the HingeJoint under "HingeJoint", or nil when absent.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hingeJoint(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.hingeJoint == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.hingeJoint, "HingeJoint");
            return 1;
        }
        /// <summary>
        /// Pushes true when the GameObject's tag equals the string at index 2.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CompareTag(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            bool r = obj.CompareTag(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        /// <summary>
        /// Looks up a component by the type-name string at index 2. The Lua type name for the
        /// result comes from index 3 when lua_isstring accepts it, which includes numbers;
        /// otherwise it is the runtime type's short name. GetComponent("BoxCollider") binds as
        /// "BoxCollider", while a third argument "Collider" binds the same object as "Collider".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetComponent(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            Component r = obj.GetComponent(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : r.GetType().Name);
            return 1;
        }
        /// <summary>
        /// Lua cannot choose between overloads by signature, so Unity's four SendMessage overloads
        /// are exposed as SendMessage, SendMessage_2, _3 and _4. This one passes only the method
        /// name at index 2.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SendMessage(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            obj.SendMessage(a1);
            return 0;
        }
        /// <summary>
        /// Also passes the value at index 3, resolved by Funcs.GetObj, as the message argument.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SendMessage_2(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            object a2 = Funcs.GetObj(L, 3);
            obj.SendMessage(a1, a2);
            return 0;
        }
        /// <summary>
        /// Index 4 is read as an integer and cast to SendMessageOptions. A missing value reads as
        /// 0, which is RequireReceiver, so Unity reports an error when nothing handles the message.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SendMessage_3(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            object a2 = Funcs.GetObj(L, 3);
            SendMessageOptions a3 = (SendMessageOptions)LuaDLL.lua_tointeger(L, 4);
            obj.SendMessage(a1, a2, a3);
            return 0;
        }
        /// <summary>
        /// Options without an argument. Here the options sit at index 3, whereas _3 reads them from
        /// index 4, so calling the wrong variant reads the wrong slot.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SendMessage_4(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            SendMessageOptions a2 = (SendMessageOptions)LuaDLL.lua_tointeger(L, 3);
            obj.SendMessage(a1, a2);
            return 0;
        }
        /// <summary>
        /// Same four-variant layout as SendMessage, but Unity also calls the method on every
        /// ancestor of the GameObject.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SendMessageUpwards(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            obj.SendMessageUpwards(a1);
            return 0;
        }
        /// <summary>
        /// Name at index 2 and the argument from index 3, sent upwards.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SendMessageUpwards_2(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            object a2 = Funcs.GetObj(L, 3);
            obj.SendMessageUpwards(a1, a2);
            return 0;
        }
        /// <summary>
        /// Name, argument and options at indices 2, 3 and 4. A missing option reads as 0,
        /// RequireReceiver.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SendMessageUpwards_3(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            object a2 = Funcs.GetObj(L, 3);
            SendMessageOptions a3 = (SendMessageOptions)LuaDLL.lua_tointeger(L, 4);
            obj.SendMessageUpwards(a1, a2, a3);
            return 0;
        }
        /// <summary>
        /// Name and options at indices 2 and 3, with no message argument.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SendMessageUpwards_4(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            SendMessageOptions a2 = (SendMessageOptions)LuaDLL.lua_tointeger(L, 3);
            obj.SendMessageUpwards(a1, a2);
            return 0;
        }
        /// <summary>
        /// Same layout again; Unity delivers the message to this GameObject and all of its
        /// children.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int BroadcastMessage(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            obj.BroadcastMessage(a1);
            return 0;
        }
        /// <summary>
        /// Name at index 2 and the argument from index 3, broadcast downwards.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int BroadcastMessage_2(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            object a2 = Funcs.GetObj(L, 3);
            obj.BroadcastMessage(a1, a2);
            return 0;
        }
        /// <summary>
        /// Name, argument and options at indices 2, 3 and 4, cast from integer as in SendMessage_3.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int BroadcastMessage_3(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            object a2 = Funcs.GetObj(L, 3);
            SendMessageOptions a3 = (SendMessageOptions)LuaDLL.lua_tointeger(L, 4);
            obj.BroadcastMessage(a1, a2, a3);
            return 0;
        }
        /// <summary>
        /// Name and options at indices 2 and 3, with no message argument.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int BroadcastMessage_4(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            SendMessageOptions a2 = (SendMessageOptions)LuaDLL.lua_tointeger(L, 3);
            obj.BroadcastMessage(a1, a2);
            return 0;
        }
        /// <summary>
        /// Debug view built the same way as LuaColor.__towatch, with a fresh table and dumped
        /// dictionary, under the type name "Component".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            Component obj = Funcs.GetObj(L, 1) as Component;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Component", 0, dumped);
            return 1;
        }
        /// <summary>
        /// Unlike the Color version, this also checks the stored object. An entry cast to Component
        /// and compared with Unity's == reports true once the component is destroyed, and a missing
        /// entry also gives true. The cast throws if the entry holds something other than a
        /// Component.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (Component)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        /// <summary>
        /// Builds mtComponent with every callback above plus unbind, then mtpComponent, whose
        /// __index is mtComponent. The stack ends balanced, as in LuaColor.Register.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_gameObject); LuaDLL.lua_setfield(L, -2, "get_gameObject");
            LuaDLL.lua_pushstdcallcfunction(L, get_transform); LuaDLL.lua_setfield(L, -2, "get_transform");
            LuaDLL.lua_pushstdcallcfunction(L, get_tag); LuaDLL.lua_setfield(L, -2, "get_tag");
            LuaDLL.lua_pushstdcallcfunction(L, set_tag); LuaDLL.lua_setfield(L, -2, "set_tag");
            LuaDLL.lua_pushstdcallcfunction(L, get_renderer); LuaDLL.lua_setfield(L, -2, "get_renderer");
            LuaDLL.lua_pushstdcallcfunction(L, get_collider); LuaDLL.lua_setfield(L, -2, "get_collider");
            LuaDLL.lua_pushstdcallcfunction(L, get_collider2D); LuaDLL.lua_setfield(L, -2, "get_collider2D");
            LuaDLL.lua_pushstdcallcfunction(L, get_rigidbody); LuaDLL.lua_setfield(L, -2, "get_rigidbody");
            LuaDLL.lua_pushstdcallcfunction(L, get_rigidbody2D); LuaDLL.lua_setfield(L, -2, "get_rigidbody2D");
            LuaDLL.lua_pushstdcallcfunction(L, get_camera); LuaDLL.lua_setfield(L, -2, "get_camera");
            LuaDLL.lua_pushstdcallcfunction(L, get_animation); LuaDLL.lua_setfield(L, -2, "get_animation");
            LuaDLL.lua_pushstdcallcfunction(L, get_audio); LuaDLL.lua_setfield(L, -2, "get_audio");
            LuaDLL.lua_pushstdcallcfunction(L, get_light); LuaDLL.lua_setfield(L, -2, "get_light");
            LuaDLL.lua_pushstdcallcfunction(L, get_particleSystem); LuaDLL.lua_setfield(L, -2, "get_particleSystem");
            LuaDLL.lua_pushstdcallcfunction(L, get_particleEmitter); LuaDLL.lua_setfield(L, -2, "get_particleEmitter");
            LuaDLL.lua_pushstdcallcfunction(L, get_constantForce); LuaDLL.lua_setfield(L, -2, "get_constantForce");
            LuaDLL.lua_pushstdcallcfunction(L, get_guiText); LuaDLL.lua_setfield(L, -2, "get_guiText");
            LuaDLL.lua_pushstdcallcfunction(L, get_guiTexture); LuaDLL.lua_setfield(L, -2, "get_guiTexture");
            LuaDLL.lua_pushstdcallcfunction(L, get_hingeJoint); LuaDLL.lua_setfield(L, -2, "get_hingeJoint");
            LuaDLL.lua_pushstdcallcfunction(L, CompareTag); LuaDLL.lua_setfield(L, -2, "CompareTag");
            LuaDLL.lua_pushstdcallcfunction(L, GetComponent); LuaDLL.lua_setfield(L, -2, "GetComponent");
            LuaDLL.lua_pushstdcallcfunction(L, SendMessage); LuaDLL.lua_setfield(L, -2, "SendMessage");
            LuaDLL.lua_pushstdcallcfunction(L, SendMessage_2); LuaDLL.lua_setfield(L, -2, "SendMessage_2");
            LuaDLL.lua_pushstdcallcfunction(L, SendMessage_3); LuaDLL.lua_setfield(L, -2, "SendMessage_3");
            LuaDLL.lua_pushstdcallcfunction(L, SendMessage_4); LuaDLL.lua_setfield(L, -2, "SendMessage_4");
            LuaDLL.lua_pushstdcallcfunction(L, SendMessageUpwards); LuaDLL.lua_setfield(L, -2, "SendMessageUpwards");
            LuaDLL.lua_pushstdcallcfunction(L, SendMessageUpwards_2); LuaDLL.lua_setfield(L, -2, "SendMessageUpwards_2");
            LuaDLL.lua_pushstdcallcfunction(L, SendMessageUpwards_3); LuaDLL.lua_setfield(L, -2, "SendMessageUpwards_3");
            LuaDLL.lua_pushstdcallcfunction(L, SendMessageUpwards_4); LuaDLL.lua_setfield(L, -2, "SendMessageUpwards_4");
            LuaDLL.lua_pushstdcallcfunction(L, BroadcastMessage); LuaDLL.lua_setfield(L, -2, "BroadcastMessage");
            LuaDLL.lua_pushstdcallcfunction(L, BroadcastMessage_2); LuaDLL.lua_setfield(L, -2, "BroadcastMessage_2");
            LuaDLL.lua_pushstdcallcfunction(L, BroadcastMessage_3); LuaDLL.lua_setfield(L, -2, "BroadcastMessage_3");
            LuaDLL.lua_pushstdcallcfunction(L, BroadcastMessage_4); LuaDLL.lua_setfield(L, -2, "BroadcastMessage_4");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtComponent");
            LuaDLL.lua_newtable(L);
            // Copies the method table so it becomes the new table's __index. A table given
            // mtpComponent as its metatable then falls back to mtComponent.
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpComponent");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Same construction as LuaColor.SetMtLink, except that mtComponent gets mtpObject as its
        /// metatable rather than mtpValueType. A key missing from mtComponent is then looked up
        /// through mtpObject's __index, if it has one. Requires Register to have run.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtComponent");
            LuaDLL.lua_getglobal(L, "mtpObject");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Component");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // With the stack as mtComponent, Component table, empty table, createcstable, the
            // three pushvalue(-4) calls copy those three tables as createcstable's arguments, in
            // that order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the empty table and sets it as the metatable of the Component table below it;
            // the next line stores that table in the global Component.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Component");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
