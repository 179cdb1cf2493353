/*
 * Exposes UnityEngine.GameObject to Lua, along with many Transform operations and UI-widget
 * setters, through static callbacks. Each callback reads its arguments from the Lua stack, acts on
 * the object, pushes its results and returns how many values it pushed. The first group resolves
 * arg 1 with Funcs.GetObj. Later methods look up the userdata address of arg 1 in the shared objs
 * dictionary, and every failure becomes a Lua error raised through LuaStatic.traceback and
 * lua_error. Register must run before SetMtLink: Register builds the method table mtGameObject and
 * its __index holder mtpGameObject, and SetMtLink chains that table under mtpObject and publishes
 * the global GameObject table. Unity objects and boxed structs go back to Lua through
 * LuaStatic.addGameObject2Lua, tagged with a class-key string.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
	public class LuaGameObject
	{
		/// <summary>
		/// This is the same Dictionary instance that LuaStatic.objs held when this type was
		/// initialized. It is keyed by a Lua userdata address (an IntPtr widened to long) and maps
		/// to the wrapped C# object. Every lookup below that starts from lua_touserdata reads it,
		/// and the Transform setters write back into it under the same key.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		/// <summary>
		/// Pushes activeInHierarchy as a Lua boolean. This is false whenever this object or any
		/// ancestor is inactive, even if the object's own flag is set.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_activeInHierarchy(IntPtr L)
		{
			// The "as" cast gives null for any arg 1 that does not resolve to a GameObject.
			// Unity's overloaded == also reports a destroyed GameObject as null, so a wrong type
			// and a destroyed object both take the error branch.
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				// The "nullobj call" text goes through LuaStatic.traceback before lua_error raises
				// it, so the Lua error names this failure instead of failing later on a null
				// member access.
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, obj.activeInHierarchy);
			return 1;
		}

		/// <summary>
		/// Reads only the object's own flag as last set by SetActive. It can be true while
		/// activeInHierarchy is false because a parent is inactive.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_activeSelf(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, obj.activeSelf);
			return 1;
		}

		/// <summary>
		/// This is the pattern shared by every component getter down to get_transform. It pushes
		/// either a wrapper tagged with a fixed class key or, when the component is missing,
		/// whatever addGameObject2Lua(L, null, string.Empty) pushes. Either way the callback
		/// returns a count of 1.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_animation(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Unity's == treats a component that was never added and one that has been destroyed
			// alike, so both push the empty-key null wrapper.
			if (obj.animation == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.animation, "Animation");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the attached AudioSource under the class key "AudioSource", or the null wrapper
		/// when there is none.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_audio(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.audio == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.audio, "AudioSource");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the Camera component under the class key "Camera", or the null wrapper when the
		/// object has no camera.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_camera(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.camera == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.camera, "Camera");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the 3D collider under the key "Collider".
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_collider(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.collider == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				// The key is a fixed literal, not the runtime type name. For example, a
				// BoxCollider or a SphereCollider is exposed to Lua under "Collider" just the
				// same.
				LuaStatic.addGameObject2Lua(L, obj.collider, "Collider");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the 2D physics collider under "Collider2D". This is a separate component from the
		/// 3D collider above.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_collider2D(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.collider2D == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.collider2D, "Collider2D");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the ConstantForce component, or the null wrapper when none is attached.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_constantForce(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.constantForce == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.constantForce, "ConstantForce");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the GUIText component under "GUIText", or the null wrapper.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_guiText(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.guiText == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.guiText, "GUIText");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the GUITexture component under "GUITexture", or the null wrapper.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_guiTexture(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.guiTexture == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.guiTexture, "GUITexture");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the HingeJoint component under "HingeJoint", or the null wrapper.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_hingeJoint(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.hingeJoint == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.hingeJoint, "HingeJoint");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the isStatic flag as a Lua boolean.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isStatic(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, obj.isStatic);
			return 1;
		}

		/// <summary>
		/// A setter returns 0 because it pushes nothing.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_isStatic(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// lua_toboolean follows Lua truthiness. Nil or a missing arg 2 gives false, and any
			// value other than nil or false gives true.
			obj.isStatic = LuaDLL.lua_toboolean(L, 2);
			return 0;
		}

		/// <summary>
		/// Pushes the layer index as an integer. Unity keeps layers in the range 0 to 31.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_layer(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.layer);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_layer(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The integer from arg 2 goes straight to GameObject.layer. Unity rejects values
			// outside 0 to 31.
			obj.layer = LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		/// <summary>
		/// Pushes the Light component under "Light", or the null wrapper.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_light(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.light == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.light, "Light");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the legacy ParticleEmitter under "ParticleEmitter". This is distinct from the
		/// ParticleSystem returned by get_particleSystem.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_particleEmitter(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.particleEmitter == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.particleEmitter, "ParticleEmitter");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the ParticleSystem component under "ParticleSystem", or the null wrapper.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_particleSystem(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.particleSystem == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.particleSystem, "ParticleSystem");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the renderer under the base key "Renderer", even when it is a MeshRenderer or
		/// SkinnedMeshRenderer. GetRenderersInChildren, by contrast, picks the subtype key.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_renderer(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.renderer == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.renderer, "Renderer");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the 3D Rigidbody under "Rigidbody"; the 2D body has its own getter below.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_rigidbody(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.rigidbody == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.rigidbody, "Rigidbody");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the Rigidbody2D component, or the null wrapper.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_rigidbody2D(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.rigidbody2D == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.rigidbody2D, "Rigidbody2D");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the tag string as a Lua string.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_tag(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushstring(L, obj.tag);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_tag(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Unity only accepts tags that are defined in the project's tag list.
			obj.tag = LuaDLL.lua_tostring(L, 2);
			return 0;
		}

		/// <summary>
		/// Pushes the Transform under "Transform". GameObjects carry a Transform, so the null
		/// branch guards only against an unexpected null.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_transform(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (obj.transform == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.transform, "Transform");
			}
			return 1;
		}

		/// <summary>
		/// Calls the string-named overload of GameObject.AddComponent. For example,
		/// AddComponent(go, "BoxCollider") pushes the new component tagged "BoxCollider".
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int AddComponent(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			string arg0 = null;
			arg0 = LuaDLL.lua_tostring(L, 2);
			UnityEngine.Component ret = obj.AddComponent(arg0);
            // The requested type name is also used as the class key, so the Lua wrapper is typed
            // by what the caller asked for, not by the runtime type.
            string keyNameOfReturnType = arg0;
			if (ret == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, ret, keyNameOfReturnType);
			}
			return 1;
		}

		/// <summary>
		/// Pushes whether the object's tag equals arg 2, using Unity's CompareTag.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int CompareTag(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			string arg0 = null;
			arg0 = LuaDLL.lua_tostring(L, 2);
			bool ret = obj.CompareTag(arg0);
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}

		/// <summary>
		/// Looks a component up by its type-name string. When none exists Unity returns null, which
		/// becomes the null wrapper; when one exists the wrapper is tagged with the same string.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetComponent(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			string arg0 = null;
			arg0 = LuaDLL.lua_tostring(L, 2);
			UnityEngine.Component ret = obj.GetComponent(arg0);
            string keyNameOfReturnType = arg0;
			if (ret == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, ret, keyNameOfReturnType);
			}
			return 1;
		}

		/// <summary>
		/// Poses the object as it would be at a given time in an animation clip. Arg 2 is the clip
		/// wrapper or nil, and arg 3 is the time in seconds, converted to float.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SampleAnimation(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			UnityEngine.AnimationClip arg0 = null;
			if (!LuaDLL.lua_isnoneornil(L, 2))
			{
				// This is a direct cast, so if arg 2 resolves to anything other than an
				// AnimationClip, the call throws instead of passing null.
				arg0 = (UnityEngine.AnimationClip)Funcs.GetObj(L, 2);
			}
			else
			{
				arg0 = null;
			}
			float arg1 = 0F;
			arg1 = (float)LuaDLL.lua_tonumber(L, 3);
			obj.SampleAnimation(arg0, arg1);
			return 0;
		}

		/// <summary>
		/// Arg 2 is the method name, arg 3 an optional wrapped parameter (nil or absent passes
		/// null), and arg 4 an integer mapped to SendMessageOptions.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SendMessage(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			string arg0 = null;
			arg0 = LuaDLL.lua_tostring(L, 2);
			System.Object arg1 = null;
			if (!LuaDLL.lua_isnoneornil(L, 3))
			{
				arg1 = (System.Object)Funcs.GetObj(L, 3);
			}
			else
			{
				arg1 = null;
			}
			UnityEngine.SendMessageOptions arg2 = (UnityEngine.SendMessageOptions)0;
			// In UnityEngine, 0 is RequireReceiver and 1 is DontRequireReceiver. Passing 1
			// therefore stops Unity complaining when no component has the named method.
			arg2 = (UnityEngine.SendMessageOptions)LuaDLL.lua_tointeger(L, 4);
			obj.SendMessage(arg0, arg1, arg2);
			return 0;
		}

		/// <summary>
		/// Sets the object's own active flag from the Lua truthiness of arg 2. Nil or absent
		/// deactivates it.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SetActive(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			bool arg0 = false;
			arg0 = LuaDLL.lua_toboolean(L, 2);
			obj.SetActive(arg0);
			return 0;
		}

		/// <summary>
		/// Static lookup with no receiver: arg 1 is the object name, or a slash path, passed to
		/// GameObject.Find.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Find(IntPtr L)
		{
			string arg0 = null;
			arg0 = LuaDLL.lua_tostring(L, 1);
			UnityEngine.GameObject ret = UnityEngine.GameObject.Find(arg0);
			// The class key defaults to the runtime type name ("GameObject"). A string in arg 2
			// overrides it: Find("Root", "MyPanel") wraps the result under "MyPanel". lua_isstring
			// also accepts numbers, which are then read as their string form.
			string keyNameOfReturnType = ret == null ? string.Empty : ret.GetType().Name;
			if (LuaDLL.lua_isstring(L, 2))
			{
				keyNameOfReturnType = LuaDLL.lua_tostring(L, 2);
			}
			if (ret == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, ret, keyNameOfReturnType);
			}
			return 1;
		}

		/// <summary>
		/// Arg 1 is cast to UnityEngine.PrimitiveType, where Sphere is 0, Capsule 1, Cylinder 2,
		/// Cube 3, Plane 4 and Quad 5. For example, CreatePrimitive(3) makes a cube with its mesh
		/// and collider.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int CreatePrimitive(IntPtr L)
		{
			UnityEngine.PrimitiveType arg0 = (UnityEngine.PrimitiveType)0;
			arg0 = (UnityEngine.PrimitiveType)LuaDLL.lua_tointeger(L, 1);
			UnityEngine.GameObject ret = UnityEngine.GameObject.CreatePrimitive(arg0);
			// The same optional class-key override as in Find applies, this time through arg 2.
			string keyNameOfReturnType = ret == null ? string.Empty : ret.GetType().Name;
			if (LuaDLL.lua_isstring(L, 2))
			{
				keyNameOfReturnType = LuaDLL.lua_tostring(L, 2);
			}
			if (ret == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, ret, keyNameOfReturnType);
			}
			return 1;
		}

		/// <summary>
		/// Returns every object with the tag in arg 1 as a 1-based Lua array. When nothing matches,
		/// Unity returns an empty array and Lua gets an empty table.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int FindGameObjectsWithTag(IntPtr L)
		{
			string arg0 = null;
			arg0 = LuaDLL.lua_tostring(L, 1);
			UnityEngine.GameObject[] ret = UnityEngine.GameObject.FindGameObjectsWithTag(arg0);
			int count = 0;
			// The result table is created first so it sits under each element while the loop
			// pushes it.
			LuaDLL.lua_newtable(L);
			foreach (UnityEngine.GameObject v in ret)
			{
				if (v == null)
				{
					LuaStatic.addGameObject2Lua(L,null,string.Empty);
				}
				else
				{
					LuaStatic.addGameObject2Lua(L, v, "GameObject");
				}
				++count;
				// The stack holds the table, then the wrapper, then the index. lua_insert(-2)
				// moves the index under the wrapper, and lua_settable(-3) stores table[index] =
				// wrapper and pops both. With three matches the keys are 1, 2 and 3.
				LuaDLL.lua_pushnumber(L, count);
				LuaDLL.lua_insert(L, -2);
				LuaDLL.lua_settable(L, -3);
			}
			return 1;
		}

		/// <summary>
		/// Pushes the first active object carrying the tag in arg 1, with the same optional
		/// class-key override in arg 2 as Find.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int FindWithTag(IntPtr L)
		{
			string arg0 = null;
			arg0 = LuaDLL.lua_tostring(L, 1);
			UnityEngine.GameObject ret = UnityEngine.GameObject.FindWithTag(arg0);
			string keyNameOfReturnType = ret == null ? string.Empty : ret.GetType().Name;
			if (LuaDLL.lua_isstring(L, 2))
			{
				keyNameOfReturnType = LuaDLL.lua_tostring(L, 2);
			}
			if (ret == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, ret, keyNameOfReturnType);
			}
			return 1;
		}

		/// <summary>
		/// Constructor exposed to Lua under the key "GameObject". It creates a new GameObject in
		/// the current scene, named by arg 1, and the result is tagged "GameObject" with no null
		/// branch.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GameObject(IntPtr L)
		{
			string arg0 = null;
			arg0 = LuaDLL.lua_tostring(L, 1);
			var ret = new UnityEngine.GameObject(arg0);
            string keyNameOfReturnType = "GameObject";
			LuaStatic.addGameObject2Lua(L, ret, keyNameOfReturnType);
			return 1;
		}

		/// <summary>
		/// Debug-watch hook, registered as __towatch in SetMtLink. It pushes a new table and has
		/// LuaDump.DumpValue describe the object, starting at depth 0.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			UnityEngine.GameObject obj = Funcs.GetObj(L, 1) as UnityEngine.GameObject;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh visited map is made on each call, so one dump never carries state into the
			// next.
			var	visitedTable = new Dictionary<object, bool>();			
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "GameObject", 0, visitedTable);
			return 1;
		}

		/// <summary>
		/// Nil test for a wrapper. It is true when the userdata address is not in objs at all, or
		/// when the stored GameObject has been destroyed and Unity's == reports it as null.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
			UnityEngine.GameObject obj = null;
			object objDU;
			// TryGetValue is used so an unknown address gives true instead of throwing. Only a
			// registered entry reaches the cast.
			if (objs.TryGetValue(objAddr.ToInt64(), out objDU))
			{
				obj = (UnityEngine.GameObject)objDU;
				LuaDLL.lua_pushboolean(L, obj == null);
			}
			else
			{
				LuaDLL.lua_pushboolean(L, true);
			}
			return 1;
		}

		/// <summary>
		/// Builds the GameObject method table on the Lua stack, publishes it as the global
		/// mtGameObject, wraps it in mtpGameObject, and leaves the stack as it found it.
		/// </summary>
		public static void Register(IntPtr L)
		{
			// This new table stays at index -1 for every push and setfield pair below, so each
			// lua_setfield(L, -2, name) stores the just-pushed function into it.
			LuaDLL.lua_newtable(L);

			LuaDLL.lua_pushstdcallcfunction(L, get_activeInHierarchy);
			LuaDLL.lua_setfield(L, -2, "get_activeInHierarchy");

			LuaDLL.lua_pushstdcallcfunction(L, get_activeSelf);
			LuaDLL.lua_setfield(L, -2, "get_activeSelf");

			LuaDLL.lua_pushstdcallcfunction(L, get_animation);
			LuaDLL.lua_setfield(L, -2, "get_animation");

			LuaDLL.lua_pushstdcallcfunction(L, get_audio);
			LuaDLL.lua_setfield(L, -2, "get_audio");

			LuaDLL.lua_pushstdcallcfunction(L, get_camera);
			LuaDLL.lua_setfield(L, -2, "get_camera");

			LuaDLL.lua_pushstdcallcfunction(L, get_collider);
			LuaDLL.lua_setfield(L, -2, "get_collider");

			LuaDLL.lua_pushstdcallcfunction(L, get_collider2D);
			LuaDLL.lua_setfield(L, -2, "get_collider2D");

			LuaDLL.lua_pushstdcallcfunction(L, get_constantForce);
			LuaDLL.lua_setfield(L, -2, "get_constantForce");

			LuaDLL.lua_pushstdcallcfunction(L, get_guiText);
			LuaDLL.lua_setfield(L, -2, "get_guiText");

			LuaDLL.lua_pushstdcallcfunction(L, get_guiTexture);
			LuaDLL.lua_setfield(L, -2, "get_guiTexture");

			LuaDLL.lua_pushstdcallcfunction(L, get_hingeJoint);
			LuaDLL.lua_setfield(L, -2, "get_hingeJoint");

			LuaDLL.lua_pushstdcallcfunction(L, get_isStatic);
			LuaDLL.lua_setfield(L, -2, "get_isStatic");

			LuaDLL.lua_pushstdcallcfunction(L, set_isStatic);
			LuaDLL.lua_setfield(L, -2, "set_isStatic");

			LuaDLL.lua_pushstdcallcfunction(L, get_layer);
			LuaDLL.lua_setfield(L, -2, "get_layer");

			LuaDLL.lua_pushstdcallcfunction(L, set_layer);
			LuaDLL.lua_setfield(L, -2, "set_layer");

			LuaDLL.lua_pushstdcallcfunction(L, get_light);
			LuaDLL.lua_setfield(L, -2, "get_light");

			LuaDLL.lua_pushstdcallcfunction(L, get_particleEmitter);
			LuaDLL.lua_setfield(L, -2, "get_particleEmitter");

			LuaDLL.lua_pushstdcallcfunction(L, get_particleSystem);
			LuaDLL.lua_setfield(L, -2, "get_particleSystem");

			LuaDLL.lua_pushstdcallcfunction(L, get_renderer);
			LuaDLL.lua_setfield(L, -2, "get_renderer");

			LuaDLL.lua_pushstdcallcfunction(L, get_rigidbody);
			LuaDLL.lua_setfield(L, -2, "get_rigidbody");

			LuaDLL.lua_pushstdcallcfunction(L, get_rigidbody2D);
			LuaDLL.lua_setfield(L, -2, "get_rigidbody2D");

			LuaDLL.lua_pushstdcallcfunction(L, get_tag);
			LuaDLL.lua_setfield(L, -2, "get_tag");

			LuaDLL.lua_pushstdcallcfunction(L, set_tag);
			LuaDLL.lua_setfield(L, -2, "set_tag");

			LuaDLL.lua_pushstdcallcfunction(L, get_transform);
			LuaDLL.lua_setfield(L, -2, "get_transform");

			LuaDLL.lua_pushstdcallcfunction(L, AddComponent);
			LuaDLL.lua_setfield(L, -2, "AddComponent");

			LuaDLL.lua_pushstdcallcfunction(L, CompareTag);
			LuaDLL.lua_setfield(L, -2, "CompareTag");

			LuaDLL.lua_pushstdcallcfunction(L, GetComponent);
			LuaDLL.lua_setfield(L, -2, "GetComponent");

			LuaDLL.lua_pushstdcallcfunction(L, SampleAnimation);
			LuaDLL.lua_setfield(L, -2, "SampleAnimation");

			LuaDLL.lua_pushstdcallcfunction(L, SendMessage);
			LuaDLL.lua_setfield(L, -2, "SendMessage");

			LuaDLL.lua_pushstdcallcfunction(L, SetActive);
			LuaDLL.lua_setfield(L, -2, "SetActive");

			LuaDLL.lua_pushstdcallcfunction(L, Find);
			LuaDLL.lua_setfield(L, -2, "Find");

			LuaDLL.lua_pushstdcallcfunction(L, CreatePrimitive);
			LuaDLL.lua_setfield(L, -2, "CreatePrimitive");

			LuaDLL.lua_pushstdcallcfunction(L, FindGameObjectsWithTag);
			LuaDLL.lua_setfield(L, -2, "FindGameObjectsWithTag");

			LuaDLL.lua_pushstdcallcfunction(L, FindWithTag);
			LuaDLL.lua_setfield(L, -2, "FindWithTag");

			LuaDLL.lua_pushstdcallcfunction(L, GameObject);
			LuaDLL.lua_setfield(L, -2, "GameObject");

			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");

			// The Lua name "unbind" maps to LuaStatic.removeGameObjectFrameCache, a callback
			// outside this class, so the name Lua sees differs from the C# method name.
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");

			LuaDLL.lua_pushstdcallcfunction(L, SetLayer);
			LuaDLL.lua_setfield(L, -2, "SetLayer");

			LuaDLL.lua_pushstdcallcfunction(L, FindChild);
			LuaDLL.lua_setfield(L, -2, "FindChild");

            LuaDLL.lua_pushstdcallcfunction(L, FindChild_NotClone);
            LuaDLL.lua_setfield(L, -2, "FindChild_NotClone");

			LuaDLL.lua_pushstdcallcfunction(L, FindChildDirect);
			LuaDLL.lua_setfield(L, -2, "FindChildDirect");

            LuaDLL.lua_pushstdcallcfunction(L, FindChildDirect_NotClone);
            LuaDLL.lua_setfield(L, -2, "FindChildDirect_NotClone");

			LuaDLL.lua_pushstdcallcfunction(L, FindChildByPrefix);
			LuaDLL.lua_setfield(L, -2, "FindChildByPrefix");

			LuaDLL.lua_pushstdcallcfunction(L, GetComponentInChildren);
			LuaDLL.lua_setfield(L, -2, "GetComponentInChildren");

			LuaDLL.lua_pushstdcallcfunction(L, BringUIPanelTopDepth);
			LuaDLL.lua_setfield(L, -2, "BringUIPanelTopDepth");

			LuaDLL.lua_pushstdcallcfunction(L, RenderHide);
			LuaDLL.lua_setfield(L, -2, "RenderHide");

			LuaDLL.lua_pushstdcallcfunction(L, SetCustomData);
			LuaDLL.lua_setfield(L, -2, "SetCustomData");

			LuaDLL.lua_pushstdcallcfunction(L, GetCustomData);
			LuaDLL.lua_setfield(L, -2, "GetCustomData");

			LuaDLL.lua_pushstdcallcfunction(L, SetObjCustomData);
			LuaDLL.lua_setfield(L, -2, "SetObjCustomData");

			LuaDLL.lua_pushstdcallcfunction(L, GetObjCustomData);
			LuaDLL.lua_setfield(L, -2, "GetObjCustomData");

			LuaDLL.lua_pushstdcallcfunction(L, SetCustomString);
			LuaDLL.lua_setfield(L, -2, "SetCustomString");

			LuaDLL.lua_pushstdcallcfunction(L, GetCustomString);
			LuaDLL.lua_setfield(L, -2, "GetCustomString");

			LuaDLL.lua_pushstdcallcfunction(L, SetObjCustomString);
			LuaDLL.lua_setfield(L, -2, "SetObjCustomString");

			LuaDLL.lua_pushstdcallcfunction(L, GetObjCustomString);
			LuaDLL.lua_setfield(L, -2, "GetObjCustomString");
			
			LuaDLL.lua_pushstdcallcfunction(L, PauseGFXComponents);
			LuaDLL.lua_setfield(L, -2, "PauseGFXComponents");
			
			LuaDLL.lua_pushstdcallcfunction(L, ResumeGFXComponents);
			LuaDLL.lua_setfield(L, -2, "ResumeGFXComponents");
			
			LuaDLL.lua_pushstdcallcfunction(L, GetChildrenByPrefix);
			LuaDLL.lua_setfield(L, -2, "GetChildrenByPrefix");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_childCount);
			LuaDLL.lua_setfield(L, -2, "get_childCount");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_eulerAngles);
			LuaDLL.lua_setfield(L, -2, "get_eulerAngles");
			
			LuaDLL.lua_pushstdcallcfunction(L, set_eulerAngles);
			LuaDLL.lua_setfield(L, -2, "set_eulerAngles");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_forward);
			LuaDLL.lua_setfield(L, -2, "get_forward");
			
			LuaDLL.lua_pushstdcallcfunction(L, set_forward);
			LuaDLL.lua_setfield(L, -2, "set_forward");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_hasChanged);
			LuaDLL.lua_setfield(L, -2, "get_hasChanged");
			
			LuaDLL.lua_pushstdcallcfunction(L, set_hasChanged);
			LuaDLL.lua_setfield(L, -2, "set_hasChanged");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_localEulerAngles);
			LuaDLL.lua_setfield(L, -2, "get_localEulerAngles");
			
			LuaDLL.lua_pushstdcallcfunction(L, set_localEulerAngles);
			LuaDLL.lua_setfield(L, -2, "set_localEulerAngles");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_localPosition);
			LuaDLL.lua_setfield(L, -2, "get_localPosition");
			
			LuaDLL.lua_pushstdcallcfunction(L, set_localPosition);
			LuaDLL.lua_setfield(L, -2, "set_localPosition");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_localRotation);
			LuaDLL.lua_setfield(L, -2, "get_localRotation");
			
			LuaDLL.lua_pushstdcallcfunction(L, set_localRotation);
			LuaDLL.lua_setfield(L, -2, "set_localRotation");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_localScale);
			LuaDLL.lua_setfield(L, -2, "get_localScale");
			
			LuaDLL.lua_pushstdcallcfunction(L, set_localScale);
			LuaDLL.lua_setfield(L, -2, "set_localScale");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_localToWorldMatrix);
			LuaDLL.lua_setfield(L, -2, "get_localToWorldMatrix");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_lossyScale);
			LuaDLL.lua_setfield(L, -2, "get_lossyScale");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_parent);
			LuaDLL.lua_setfield(L, -2, "get_parent");
			
			LuaDLL.lua_pushstdcallcfunction(L, set_parent);
			LuaDLL.lua_setfield(L, -2, "set_parent");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_position);
			LuaDLL.lua_setfield(L, -2, "get_position");
			
			LuaDLL.lua_pushstdcallcfunction(L, set_position);
			LuaDLL.lua_setfield(L, -2, "set_position");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_right);
			LuaDLL.lua_setfield(L, -2, "get_right");
			
			LuaDLL.lua_pushstdcallcfunction(L, set_right);
			LuaDLL.lua_setfield(L, -2, "set_right");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_root);
			LuaDLL.lua_setfield(L, -2, "get_root");

			LuaDLL.lua_pushstdcallcfunction(L, get_rotation);
			LuaDLL.lua_setfield(L, -2, "get_rotation");
			
			LuaDLL.lua_pushstdcallcfunction(L, set_rotation);
			LuaDLL.lua_setfield(L, -2, "set_rotation");

			LuaDLL.lua_pushstdcallcfunction(L, get_up);
			LuaDLL.lua_setfield(L, -2, "get_up");

			LuaDLL.lua_pushstdcallcfunction(L, set_up);
			LuaDLL.lua_setfield(L, -2, "set_up");

			LuaDLL.lua_pushstdcallcfunction(L, get_worldToLocalMatrix);
			LuaDLL.lua_setfield(L, -2, "get_worldToLocalMatrix");
			
			LuaDLL.lua_pushstdcallcfunction(L, DetachChildren);
			LuaDLL.lua_setfield(L, -2, "DetachChildren");
			
			LuaDLL.lua_pushstdcallcfunction(L, GetChild);
			LuaDLL.lua_setfield(L, -2, "GetChild");
			
			LuaDLL.lua_pushstdcallcfunction(L, InverseTransformDirection);
			LuaDLL.lua_setfield(L, -2, "InverseTransformDirection");
			
			LuaDLL.lua_pushstdcallcfunction(L, InverseTransformPoint);
			LuaDLL.lua_setfield(L, -2, "InverseTransformPoint");
			
			LuaDLL.lua_pushstdcallcfunction(L, IsChildOf);
			LuaDLL.lua_setfield(L, -2, "IsChildOf");
			
			LuaDLL.lua_pushstdcallcfunction(L, LookAt);
			LuaDLL.lua_setfield(L, -2, "LookAt");
			
			LuaDLL.lua_pushstdcallcfunction(L, RotateAround);
			LuaDLL.lua_setfield(L, -2, "RotateAround");
			
			LuaDLL.lua_pushstdcallcfunction(L, TransformDirection);
			LuaDLL.lua_setfield(L, -2, "TransformDirection");
			
			LuaDLL.lua_pushstdcallcfunction(L, TransformPoint);
			LuaDLL.lua_setfield(L, -2, "TransformPoint");
			
			LuaDLL.lua_pushstdcallcfunction(L, TransformPointXYZ);
			LuaDLL.lua_setfield(L, -2, "TransformPointXYZ");
			
			LuaDLL.lua_pushstdcallcfunction(L, Translate);
			LuaDLL.lua_setfield(L, -2, "Translate");
			
			LuaDLL.lua_pushstdcallcfunction(L, GetRenderersInChildren);
			LuaDLL.lua_setfield(L, -2, "GetRenderersInChildren");
			
			LuaDLL.lua_pushstdcallcfunction(L, GetComponents);
			LuaDLL.lua_setfield(L, -2, "GetComponents");
			
			// Two C# overloads share this name. Only the public one taking just IntPtr fits the
			// callback delegate, so that is the one registered.
			LuaDLL.lua_pushstdcallcfunction(L, GetComponentsInChildren);
			LuaDLL.lua_setfield(L, -2, "GetComponentsInChildren");
			
			LuaDLL.lua_pushstdcallcfunction(L, GetAudioSourceInChildren);
			LuaDLL.lua_setfield(L, -2, "GetAudioSourceInChildren");
			
			LuaDLL.lua_pushstdcallcfunction(L, FindDirect);
			LuaDLL.lua_setfield(L, -2, "FindDirect");
			
			LuaDLL.lua_pushstdcallcfunction(L, EnableAllPhyRelated);
			LuaDLL.lua_setfield(L, -2, "EnableAllPhyRelated");

			LuaDLL.lua_pushstdcallcfunction(L, GetPosXYZ);
			LuaDLL.lua_setfield(L, -2, "GetPosXYZ");

			LuaDLL.lua_pushstdcallcfunction(L, GetLocalPosXYZ);
			LuaDLL.lua_setfield(L, -2, "GetLocalPosXYZ");

			LuaDLL.lua_pushstdcallcfunction(L, GetForwardXYZ);
			LuaDLL.lua_setfield(L, -2, "GetForwardXYZ");

			LuaDLL.lua_pushstdcallcfunction(L, GetLocalScaleXYZ);
			LuaDLL.lua_setfield(L, -2, "GetLocalScaleXYZ");

			LuaDLL.lua_pushstdcallcfunction(L, UISetLabelText);
			LuaDLL.lua_setfield(L, -2, "UISetLabelText");

			LuaDLL.lua_pushstdcallcfunction(L, UISetLabelColor);
			LuaDLL.lua_setfield(L, -2, "UISetLabelColor");

			LuaDLL.lua_pushstdcallcfunction(L, UISetLabelTextAndColor);
			LuaDLL.lua_setfield(L, -2, "UISetLabelTextAndColor");

			LuaDLL.lua_pushstdcallcfunction(L, UISetFontSizeAndStyle);
			LuaDLL.lua_setfield(L, -2, "UISetFontSizeAndStyle");

			LuaDLL.lua_pushstdcallcfunction(L, UISetSprite);
			LuaDLL.lua_setfield(L, -2, "UISetSprite");

			LuaDLL.lua_pushstdcallcfunction(L, UISetSpriteColor);
			LuaDLL.lua_setfield(L, -2, "UISetSpriteColor");

			LuaDLL.lua_pushstdcallcfunction(L, UISetVisable);
			LuaDLL.lua_setfield(L, -2, "UISetVisable");

			LuaDLL.lua_pushstdcallcfunction(L, UISetEnable);
			LuaDLL.lua_setfield(L, -2, "UISetEnable");

			LuaDLL.lua_pushstdcallcfunction(L, UISetToggle);
			LuaDLL.lua_setfield(L, -2, "UISetToggle");

			LuaDLL.lua_pushstdcallcfunction(L, UISetSlider);
			LuaDLL.lua_setfield(L, -2, "UISetSlider");

			LuaDLL.lua_pushstdcallcfunction(L, UISetProgress);
			LuaDLL.lua_setfield(L, -2, "UISetProgress");

			LuaDLL.lua_pushstdcallcfunction(L, DumpTree);
			LuaDLL.lua_setfield(L, -2, "DumpTree");

			// The method table is duplicated because lua_setglobal pops its value. This keeps the
			// table on the stack for the __index step.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtGameObject");

			// Creates the holder table. Pushing a copy of the method table (now at -2) and storing
			// it as __index sends missing keys on anything using this holder as a metatable to
			// mtGameObject.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");

			// Pops the holder into the global mtpGameObject, leaving only the method table, which
			// the final pop removes.
			LuaDLL.lua_setglobal(L, "mtpGameObject");

			LuaDLL.lua_pop(L, 1);
		}

		/// <summary>
		/// Must run after Register, because it reads the global mtGameObject. It also relies on the
		/// globals mtpObject and createcstable already existing.
		/// </summary>
		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtGameObject");
			LuaDLL.lua_getglobal(L, "mtpObject");
			// Sets mtpObject as the metatable of mtGameObject, so methods not found in the
			// GameObject table are looked up through mtpObject.
			LuaDLL.lua_setmetatable(L, -2);
			// This new table becomes the global GameObject. It carries the "name" field and the
			// __gc and __towatch metamethod entries.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "GameObject");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");

			LuaDLL.lua_newtable(L);

			// With the stack holding mtGameObject, the new table, an empty table and
			// createcstable, each lua_pushvalue(L, -4) reaches back past the items already pushed.
			// The three copies therefore arrive in order: mtGameObject, the new table, then the
			// empty table. pcall then calls createcstable with those three arguments and keeps no
			// results.
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);

			// Pops the table that createcstable filled and makes it the metatable of the new
			// GameObject table.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "GameObject");

			// After the global GameObject is set, only mtGameObject is left on the stack, and this
			// pop restores the stack to how it was on entry.
			LuaDLL.lua_pop(L, 1);
		}

		/// <summary>
		/// Sets the layer of the object, and by default of its whole subtree, through
		/// LuaStatic.SetLayer.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SetLayer(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				// This is the lookup shared by the later methods. An address missing from objs
				// raises a Lua error immediately. The (GameObject) cast throws if the entry holds
				// some other type, and the catch turns that into a Lua error.
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				int layer = LuaDLL.lua_tointeger(L, 2);
				// Children are included unless arg 3 is an actual boolean. For example,
				// SetLayer(go, 5) and SetLayer(go, 5, nil) recurse, while SetLayer(go, 5, false)
				// changes only go.
				bool incude_childrens = true;
				if (LuaDLL.lua_isboolean(L, 3))
				{
					incude_childrens = LuaDLL.lua_toboolean(L, 3);
				}

				LuaStatic.SetLayer(o, layer, incude_childrens);
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

        /// <summary>
        /// Searches for a child by name through LuaStatic.FindChild_NotClone and pushes it wrapped
        /// as "GameObject".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FindChild_NotClone(IntPtr L)
        {
            try
            {
                IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
                object obj = null;
                UnityEngine.GameObject o = null;
                if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
                {
                    o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                string child_name = LuaDLL.lua_tostring(L, 2);
                UnityEngine.GameObject result = LuaStatic.FindChild_NotClone(o, child_name);

                // When nothing is found the callback returns zero values, so a Lua assignment
                // receives plain nil. FindDirect, by contrast, pushes the null wrapper.
                if (result == null) return 0;
                LuaStatic.addGameObject2Lua(L, result,"GameObject");
                return 1;
            }
            catch (Exception e)
            {
                string err = e.ToString();
                LuaStatic.traceback(L, err);
                LuaDLL.lua_error(L);
                return 1;
            }
        }

		/// <summary>
		/// Same contract as FindChild_NotClone, but the search is done by LuaStatic.FindChild: a
		/// hit is wrapped as "GameObject", and a miss returns no values.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FindChild(IntPtr L)
        {
            try
            {
                IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
                object obj = null;
                UnityEngine.GameObject o = null;
                if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
                {
                    o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                string child_name = LuaDLL.lua_tostring(L, 2);
                UnityEngine.GameObject result = LuaStatic.FindChild(o, child_name);

                if (result == null) return 0;
                LuaStatic.addGameObject2Lua(L, result,"GameObject");
                return 1;
            }
            catch (Exception e)
            {
                string err = e.ToString();
                LuaStatic.traceback(L, err);
                LuaDLL.lua_error(L);
                return 1;
            }
        }

        /// <summary>
        /// Arg 2 is the child name, and an optional arg 3 sets exactMatch, which is forwarded to
        /// LuaStatic.FindChildDirect_NotClone.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FindChildDirect_NotClone(IntPtr L)
        {
            try
            {
                // The argument count is read first, so optional arguments are judged by position
                // count, not by type.
                int argc = LuaDLL.lua_gettop(L);
                IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
                object obj = null;
                UnityEngine.GameObject o = null;
                if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
                {
                    o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                string child_name = LuaDLL.lua_tostring(L, 2);
                bool exactMatch = false;
                // With fewer than three arguments exactMatch stays false. With three or more, a
                // nil arg 3 also gives false through lua_toboolean.
                if (argc >= 3)
                {
                    exactMatch = LuaDLL.lua_toboolean(L, 3);
                }

                UnityEngine.GameObject result = LuaStatic.FindChildDirect_NotClone(o, child_name, exactMatch);

                if (result == null) return 0;
                LuaStatic.addGameObject2Lua(L, result,"GameObject");
                return 1;
            }
            catch (Exception e)
            {
                string err = e.ToString();
                LuaStatic.traceback(L, err);
                LuaDLL.lua_error(L);
                return 1;
            }
        }

        /// <summary>
        /// Takes the child name in arg 2, an optional shell_prefix in arg 3 and an optional
        /// exactMatch in arg 4, and forwards them to LuaStatic.FindChildDirect.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FindChildDirect(IntPtr L)
        {
            try
            {
                int argc = LuaDLL.lua_gettop(L);
                IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
                object obj = null;
                UnityEngine.GameObject o = null;
                if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
                {
                    o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                string child_name = LuaDLL.lua_tostring(L, 2);
                // Without arg 3 the prefix is string.Empty. For example, FindChildDirect(go,
                // "Icon") passes ("Icon", "", false).
                string shell_prefix = string.Empty;
                if (argc >= 3)
                {
                    shell_prefix = LuaDLL.lua_tostring(L, 3);
                }

                bool exactMatch = false;
                // exactMatch is read only when a fourth argument exists. Supplying it therefore
                // also requires supplying arg 3.
                if (argc >= 4)
                {
                    exactMatch = LuaDLL.lua_toboolean(L, 4);
                }

                UnityEngine.GameObject result = LuaStatic.FindChildDirect(o, child_name, shell_prefix, exactMatch);

                if (result == null) return 0;
                LuaStatic.addGameObject2Lua(L, result,"GameObject");
                return 1;
            }
            catch (Exception e)
            {
                string err = e.ToString();
                LuaStatic.traceback(L, err);
                LuaDLL.lua_error(L);
                return 1;
            }
        }

		/// <summary>
		/// Finds one child whose name starts with arg 2, using LuaStatic.FindChildByPrefix. A miss
		/// returns no values.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int FindChildByPrefix(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				string child_name = LuaDLL.lua_tostring(L, 2);
				// include_inactive comes from the truthiness of arg 3, so an absent arg 3 searches
				// without inactive objects being requested.
				bool include_inactive = LuaDLL.lua_toboolean(L, 3);
				UnityEngine.GameObject result = LuaStatic.FindChildByPrefix(o, child_name, include_inactive);

				if (result == null) return 0;
				LuaStatic.addGameObject2Lua(L, result,"GameObject");
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Returns every child matching the prefix in arg 2 as a 1-based table of "GameObject"
		/// wrappers. A null array from LuaStatic returns no values instead of an empty table.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetChildrenByPrefix(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				string child_shell = LuaDLL.lua_tostring(L, 2);
				UnityEngine.GameObject[] result = LuaStatic.GetChildrenByPrefix(o, child_shell);

				if (result == null) return 0;
				LuaDLL.lua_newtable(L);
				// Here the key is pushed before the wrapper, so the stack is already table, key,
				// value and lua_settable(L, -3) needs no lua_insert. For example, two matches give
				// keys 1 and 2.
				for(int i = 0; i <result.Length; i++)
				{
					LuaDLL.lua_pushinteger(L, i+1);
					LuaStatic.addGameObject2Lua(L, result[i],"GameObject");
					LuaDLL.lua_settable(L, -3);
				}
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Finds a component by type-name string anywhere under the object, using
		/// LuaStatic.GetComponentInChildren, and pushes it or no values.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetComponentInChildren(IntPtr L)
		{
			// These are declared outside the try so the catch can put the object id and its stored
			// type into the error text.
			string err;
			long id = 0;
			object obj = null;
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				id = objAddr.ToInt64();
				if (LuaGameObject.objs.TryGetValue(id, out obj))
				{
					// Unlike its siblings, this uses an "as" cast. An entry holding a
					// non-GameObject therefore reaches LuaStatic as a null o instead of throwing
					// here.
					o = LuaGameObject.objs[objAddr.ToInt64()] as UnityEngine.GameObject;
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				string component_name = LuaDLL.lua_tostring(L, 2);
				UnityEngine.Component result = LuaStatic.GetComponentInChildren(o, component_name);
				if (result == null) return 0;

				string objDU = component_name;
				// The class key defaults to the component name. A string in arg 3 overrides it, so
				// GetComponentInChildren(go, "UILabel", "Label") finds a UILabel but tags it
				// "Label".
				if (LuaDLL.lua_isstring(L, 3))
				{
					objDU = LuaDLL.lua_tostring(L, 3);
				}
				LuaStatic.addGameObject2Lua(L, result, objDU);
				return 1;
			}
			catch (Exception e)
			{
				// The message adds the id and type to the exception text. For example, it ends in
				// "ObjId: 12345, Type UnityEngine.GameObject", or "Type nil" when the lookup never
				// set obj.
				err = string.Format("{0}\nObjId: {1}, Type {2}", e.ToString(), id.ToString(), obj == null ? "nil" : obj.GetType().ToString());
			}
			LuaStatic.traceback(L, err);
			LuaDLL.lua_error(L);
			return 1;
		}
		
		/// <summary>
		/// Renumbers every UIPanel under the object, including inactive ones, so they stack just
		/// above the given depth while keeping their relative order. The callback pushes the last
		/// depth used.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int BringUIPanelTopDepth(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				// Arg 2 must be numeric, because it is the base the new depths count up from.
				if (!LuaDLL.lua_isnumber(L, 2))
				{
					LuaStatic.traceback(L, "BringUIPanelTopDepth #2 must be a integer");
					LuaDLL.lua_error(L);
					return 1;
				}

				int depth = LuaDLL.lua_tointeger(L, 2);
				UIPanel[] UIPanels = o.GetComponentsInChildren<UIPanel>(true);

				List<UIPanel> panelList = new List<UIPanel>(UIPanels);
				// Sorts the panels by their current depth, lowest first. List.Sort is unstable, so
				// panels that share a depth have no guaranteed order between them.
				panelList.Sort((UIPanel p1, UIPanel p2) =>
                {
                    return p1.depth >= p2.depth ? 1 : -1;
                });

				int count = panelList.Count;
				// Each panel gets the next depth above the base. Starting at 10 with panels at
				// depths 5, 3 and 7, the sorted order 3, 5, 7 becomes 11, 12, 13, and 13 is
				// returned. With no panels, the input depth comes back unchanged.
				for (int i = 0; i < count; ++i)
					panelList[i].depth = ++depth;

				LuaDLL.lua_pushinteger(L, depth);
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Passes the truthiness of arg 2 to LuaStatic.RenderHide for this object and returns
		/// nothing.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int RenderHide(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				bool hide = LuaDLL.lua_toboolean(L, 2);

				LuaStatic.RenderHide(o,hide);
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}
		
		/// <summary>
		/// Stores the integer in arg 2 through the static helper CustomData.SetCustomData for this
		/// object.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SetCustomData(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				CustomData.SetCustomData(o, LuaDLL.lua_tointeger(L, 2));
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the integer that CustomData.GetCustomData reports for this object.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetCustomData(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				LuaDLL.lua_pushinteger(L, CustomData.GetCustomData(o));
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Stores the string in arg 2 through the static helper CustomData.SetCustomString.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SetCustomString(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				CustomData.SetCustomString(o, LuaDLL.lua_tostring(L, 2));
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the string that CustomData.GetCustomString reports for this object.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetCustomString(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				LuaDLL.lua_pushstring(L, CustomData.GetCustomString(o));
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Shared argument rule for the Obj* and UISet* callbacks. Arg 2 may be nil, meaning act on
		/// self, or a child path, meaning act on that child instead. It returns 0 when self is
		/// ready to use, and raises a Lua error otherwise.
		/// </summary>
		public static int FetchGameObjectFromLua(IntPtr L, string functionName, ref UnityEngine.GameObject self)
		{
			// lua_isstring is also true for numbers, so a numeric arg 2 such as 3 is looked up as
			// a child named "3".
			if (LuaDLL.lua_isstring(L, 2))
			{
				string name = LuaDLL.lua_tostring(L, 2);
				// Transform.Find accepts slash paths. For example, "Panel/Title" redirects self to
				// the Title child of the Panel child.
				var child = self.transform.Find(name);
				self = child != null ? child.gameObject : null;
				// A missing child raises an error that names the calling function and the path. It
				// uses lua_pushstring and lua_error, not traceback, so the message is exactly this
				// text.
				if (self == null)
				{
					LuaDLL.lua_pushstring(L, string.Format("{0}: param 2 cannot find {1} child gameobject", functionName, name));
					LuaDLL.lua_error(L);
					return 1;
				}
			}
			else if (!LuaDLL.lua_isnil(L, 2))
			{
				// Tables, booleans and userdata in arg 2 are rejected, because only a path or nil
				// is meaningful here.
				LuaDLL.lua_pushstring(L, string.Format("{0}: param 2 must be string or nil", functionName));
				LuaDLL.lua_error(L);
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Writes an integer to the CustomData component of the object, or of the child named in
		/// arg 2. The value comes from arg 3.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SetObjCustomData(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				// After this call o may refer to the child named by arg 2, so the component work
				// below applies to that child.
				FetchGameObjectFromLua(L, "SetObjCustomData", ref o);

				var ins = o.GetComponent<CustomData>();
				// The component is added on the first write, so later GetObjCustomData calls find
				// it.
				if (ins == null) ins = o.AddComponent<CustomData>();
				ins.data = LuaDLL.lua_tointeger(L, 3);
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Reads the integer from the CustomData component of the object, or of the child named by
		/// arg 2.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetObjCustomData(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				FetchGameObjectFromLua(L, "GetObjCustomData", ref o);

				var ins = o.GetComponent<CustomData>();
				// Without a CustomData component the result is 0, so Lua cannot tell a stored 0
				// from a missing component.
				if (ins != null)
					LuaDLL.lua_pushinteger(L, ins.data);
				else
					LuaDLL.lua_pushinteger(L, 0);

				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// String counterpart of SetObjCustomData: arg 2 selects self or a child, arg 3 is stored
		/// in dataString, and the component is added if absent.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SetObjCustomString(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				FetchGameObjectFromLua(L, "SetObjCustomString", ref o);

				var ins = o.GetComponent<CustomData>();
				if (ins == null) ins = o.AddComponent<CustomData>();
				ins.dataString = LuaDLL.lua_tostring(L, 3);
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes dataString from the CustomData component, or string.Empty when the object or the
		/// selected child has none.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetObjCustomString(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				FetchGameObjectFromLua(L, "GetObjCustomString", ref o);

				var ins = o.GetComponent<CustomData>();
				if (ins != null) 
					LuaDLL.lua_pushstring(L, ins.dataString);
				else
					LuaDLL.lua_pushstring(L, string.Empty);

				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Returns a 1-based table of the enabled renderers in the object's subtree. Inactive
		/// objects are searched, and each renderer is tagged with its most specific known key.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetRenderersInChildren(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				// Passing true includes renderers on inactive children. The enabled check below
				// then filters on the renderer's own flag.
				UnityEngine.Renderer[] results = o.GetComponentsInChildren<UnityEngine.Renderer>(true);

				LuaDLL.lua_newtable(L);
				int luaTableIndex = 0;
				for (int i = 0; i < results.Length; ++i)
				{
					var item = results[i] as UnityEngine.Renderer;
					// Disabled renderers are skipped without using up a table index.
					if (!item.enabled) continue;
					
					var classKey = "Renderer";
					// MeshRenderer and SkinnedMeshRenderer are separate subclasses of Renderer, so
					// the order of these tests does not change the result. Any other renderer
					// keeps the base key "Renderer".
					if (item is UnityEngine.MeshRenderer)
					{
						classKey = "MeshRenderer";
					}
					else if (item is UnityEngine.SkinnedMeshRenderer)
					{
						classKey = "SkinnedMeshRenderer";
					}

					LuaStatic.addGameObject2Lua(L, item, classKey);
					// The index only advances for kept items, so the table stays contiguous. With
					// four renderers where the second is disabled, the keys are 1, 2 and 3.
					LuaDLL.lua_pushnumber(L, ++luaTableIndex);
					LuaDLL.lua_insert(L, -2);
					LuaDLL.lua_settable(L, -3);
				}

				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Returns the world position as three plain numbers, so Lua can write local x, y, z =
		/// go:GetPosXYZ() without a Vector3 wrapper.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetPosXYZ(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				UnityEngine.Vector3 result = o.transform.position;
				LuaDLL.lua_pushnumber(L, result.x);
				LuaDLL.lua_pushnumber(L, result.y);
				LuaDLL.lua_pushnumber(L, result.z);

				// Three values were pushed, so the count is 3 instead of the 1 used elsewhere.
				return 3;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Returns the world-space forward (blue) axis as three numbers. Unity keeps it at unit
		/// length.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetForwardXYZ(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				UnityEngine.Vector3 result = o.transform.forward;
				LuaDLL.lua_pushnumber(L, result.x);
				LuaDLL.lua_pushnumber(L, result.y);
				LuaDLL.lua_pushnumber(L, result.z);

				return 3;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Returns the position relative to the parent as three numbers. For a root object this
		/// equals the world position.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetLocalPosXYZ(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				UnityEngine.Vector3 result = o.transform.localPosition;
				LuaDLL.lua_pushnumber(L, result.x);
				LuaDLL.lua_pushnumber(L, result.y);
				LuaDLL.lua_pushnumber(L, result.z);

				return 3;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Returns the local scale as three numbers. It is not the world scale; get_lossyScale
		/// gives that.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetLocalScaleXYZ(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				UnityEngine.Vector3 result = o.transform.localScale;
				LuaDLL.lua_pushnumber(L, result.x);
				LuaDLL.lua_pushnumber(L, result.y);
				LuaDLL.lua_pushnumber(L, result.z);

				return 3;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Maps a local point, read from Lua at arg 2, to world space and returns x, y and z as
		/// three numbers. TransformPoint returns the same result as a single value.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int TransformPointXYZ(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					// Methods in this style separate two errors: an address that was never
					// registered gives "Lua traceback:", and a registered object that Unity
					// reports as destroyed gives "nullobj call".
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = LuaStatic.ReadVector3FromLua(L,2);
				// Take an object at (1, 0, 0) with no rotation and scale 2. The local point (1, 1,
				// 1) maps to (1, 0, 0) + (2, 2, 2) = (3, 2, 2).
				UnityEngine.Vector3 ret = o.transform.TransformPoint(arg0);
				LuaDLL.lua_pushnumber(L, ret.x);
				LuaDLL.lua_pushnumber(L, ret.y);
				LuaDLL.lua_pushnumber(L, ret.z);
				return 3;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Returns every component on the object itself (not its children) matching the type name
		/// in arg 2, as a 1-based table.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetComponents(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				string component_name = LuaDLL.lua_tostring(L, 2);
                UnityEngine.Component[] results = LuaStatic.GetComponents(o, component_name);

				LuaDLL.lua_newtable(L);
				int luaTableIndex = 0;
				for (int i = 0; i < results.Length; ++i)
				{
					var item = results[i] as UnityEngine.Component;
					// Each wrapper is tagged with the requested name, not its runtime type, so the
					// same name acts as the Lua class key.
					LuaStatic.addGameObject2Lua(L, item, component_name);
					LuaDLL.lua_pushnumber(L, ++luaTableIndex);
					LuaDLL.lua_insert(L, -2);
					LuaDLL.lua_settable(L, -3);
				}

				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Shared body for GetComponentsInChildren and GetAudioSourceInChildren. typeValue selects
		/// Unity's typed search; null selects the name-based search in LuaStatic.
		/// </summary>
		private static int GetComponentsInChildren(IntPtr L, Type typeValue)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				string component_name = LuaDLL.lua_tostring(L, 2);
				string class_key = component_name;
				bool include_inactive = false;
				// Inactive objects are included only when a third argument is present and truthy.
				if (argc >= 3)
				{
					include_inactive = LuaDLL.lua_toboolean(L, 3);
				}
				// A fourth argument overrides the class key. GetComponentsInChildren(go,
				// "UISprite", true, "Sprite") searches for UISprite but tags each result "Sprite".
				if (argc >= 4)
				{
					class_key = LuaDLL.lua_tostring(L, 4);
				}
				UnityEngine.Component[] results;
				if (typeValue != null)
				{
					// On this typed path the search type is fixed, but the class key still comes
					// from arg 2 or arg 4, so those arguments still decide how results are tagged.
					results = o.GetComponentsInChildren(typeValue, include_inactive);
				}
				else
				{
					results = LuaStatic.GetComponentsInChildren(o, component_name, include_inactive);
				}

				LuaDLL.lua_newtable(L);
				int luaTableIndex = 0;
				for (int i = 0; i < results.Length; ++i)
				{
					var item = results[i] as UnityEngine.Component;
					// The stack handling matches FindGameObjectsWithTag: wrapper, index, insert
					// below, then settable into the table at -3.
					LuaStatic.addGameObject2Lua(L, item, class_key);
					LuaDLL.lua_pushnumber(L, ++luaTableIndex);
					LuaDLL.lua_insert(L, -2);
					LuaDLL.lua_settable(L, -3);
				}

				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Validates a root bone name, an integer mask and an on/off flag, then forwards them to
		/// LuaStatic.EnableAllPhyRelated. Each bad argument raises a specific error naming the
		/// parameter.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int EnableAllPhyRelated(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				// Checks run in argument order, so the first bad parameter decides which message
				// Lua sees.
				if (!LuaDLL.lua_isstring(L, 2))
				{
					LuaDLL.lua_pushstring(L, "EnableAllPhyRelated: param 2 must be string(rootbone)");
					LuaDLL.lua_error(L);
					return 1;
				}
				string rootboneName = LuaDLL.lua_tostring(L, 2);

				if (!LuaDLL.lua_isnumber(L, 3))
				{
					LuaDLL.lua_pushstring(L, "EnableAllPhyRelated: param 3 must be number(mask)");
					LuaDLL.lua_error(L);
					return 1;
				}
				int mask = LuaDLL.lua_tointeger(L, 3);

				if (!LuaDLL.lua_isboolean(L, 4))
				{
					LuaDLL.lua_pushstring(L, "EnableAllPhyRelated: param 4 must be bool(bEnable)");
					LuaDLL.lua_error(L);
					return 1;
				}
				bool bEnable = LuaDLL.lua_toboolean(L, 4);

				bool just_searchbone = false;
				// just_searchbone is read only when disabling. EnableAllPhyRelated(go, "Root", 3,
				// false, true) passes true, while the same call with true in arg 4 passes false
				// whatever arg 5 holds.
				if (!bEnable && argc >= 5)
				{
					just_searchbone = LuaDLL.lua_toboolean(L, 5);
				}

				LuaStatic.EnableAllPhyRelated(o, rootboneName, mask, bEnable, just_searchbone);
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Name-based variant: passing null as typeValue routes the search through
		/// LuaStatic.GetComponentsInChildren.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetComponentsInChildren(IntPtr L)
		{
			return GetComponentsInChildren(L, null);
		}

		/// <summary>
		/// Freezes the animators and particle systems on active objects in the subtree.
		/// ResumeGFXComponents undoes this.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int PauseGFXComponents(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				
				// Passing false leaves out components on inactive objects, so those are not
				// paused.
				foreach(var item in o.GetComponentsInChildren(typeof(UnityEngine.Animator), false))
				{
					var ina = item as UnityEngine.Animator;
					// UnityEngine.Object converts to bool, and that conversion is false for null
					// or destroyed components.
					if(ina)
					{
						// Speed 0 stops the Animator from advancing while keeping its current
						// state.
						ina.speed = 0;
					}
				}
				
				foreach(var item in o.GetComponentsInChildren(typeof(UnityEngine.ParticleSystem), false))
				{
					var ips = item as UnityEngine.ParticleSystem;
					if(ips)
					{
						// Pause(true) also pauses the particle systems nested under this one.
						ips.Pause(true);
					}
				}
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}
		/// <summary>
		/// Counterpart of PauseGFXComponents over the same active-only subtree.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int ResumeGFXComponents(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				
				foreach(var item in o.GetComponentsInChildren(typeof(UnityEngine.Animator), false))
				{
					var ina = item as UnityEngine.Animator;
					if(ina)
					{
						// Speed is set to exactly 1. An animator that ran at 2 before the pause
						// resumes at 1.
						ina.speed = 1.0f;
					}
				}
				
				foreach(var item in o.GetComponentsInChildren(typeof(UnityEngine.ParticleSystem), false))
				{
					var ips = item as UnityEngine.ParticleSystem;
					if(ips)
					{
						// Play(true) continues paused systems and their children. It also starts
						// any active system that was stopped, not only those that Pause touched.
						ips.Play(true);
					}
				}
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Typed search for AudioSource components in the subtree. Arguments 2 to 4 keep the
		/// meaning they have in GetComponentsInChildren.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetAudioSourceInChildren(IntPtr L)
		{
			return GetComponentsInChildren(L, typeof(UnityEngine.AudioSource));
		}
		/// <summary>
		/// Sets the text of the UILabel on the object, or on the child named in arg 2, from the
		/// string in arg 3. For example, UISetLabelText(go, "Title", "Hi").
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int UISetLabelText(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				int fetch_result = FetchGameObjectFromLua(L, "UISetLabelText", ref o);
				// A nonzero result from the redirect helper is returned as is, ending the call.
				if (fetch_result != 0) return fetch_result;

				// The component is looked for only on the selected object itself, not in its
				// children.
				var lbl = o.GetComponent<UILabel>();
				if (lbl != null)
				{
					if (!LuaDLL.lua_isstring(L, 3))
					{
						LuaDLL.lua_pushstring(L, "UISetLabelText: param 3 must be string");
						LuaDLL.lua_error(L);
						return 1;
					}
					lbl.text = LuaDLL.lua_tostring(L, 3);
				}
				else
				{
					LuaDLL.lua_pushstring(L, "UISetLabelText: this gameobject without UILabel component!");
					LuaDLL.lua_error(L);
					return 1;
				}
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Sets the text colour of a UILabel from a Color wrapper in arg 3, after the same
		/// self-or-child selection through arg 2.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int UISetLabelColor(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				int fetch_result = FetchGameObjectFromLua(L, "UISetLabelColor", ref o);
				if (fetch_result != 0) return fetch_result;

				var lbl = o.GetComponent<UILabel>();
				if (lbl != null)
				{
					if (!LuaDLL.lua_isuserdata(L, 3))
					{
						LuaDLL.lua_pushstring(L, "UISetLabelColor: param 3 must be color userdata");
						LuaDLL.lua_error(L);
						return 1;
					}
					// Funcs.GetObj returns object, so this cast unboxes and only succeeds when arg
					// 3 holds a boxed UnityEngine.Color.
					lbl.textColor = (UnityEngine.Color)Funcs.GetObj(L, 3);
				}
				else
				{
					LuaDLL.lua_pushstring(L, "UISetLabelColor: this gameobject without UILabel component!");
					LuaDLL.lua_error(L);
					return 1;
				}
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Sets the label's text from arg 3 and its colour from arg 4 in one call.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int UISetLabelTextAndColor(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				int fetch_result = FetchGameObjectFromLua(L, "UISetLabelTextAndColor", ref o);
				if (fetch_result != 0) return fetch_result;

				var lbl = o.GetComponent<UILabel>();
				if (lbl != null)
				{
					if (!LuaDLL.lua_isstring(L, 3))
					{
						LuaDLL.lua_pushstring(L, "UISetLabelTextAndColor: param 3 must be string");
						LuaDLL.lua_error(L);
						return 1;
					}
					// The text is assigned before arg 4 is checked. If the colour argument is
					// rejected, the new text has already been applied.
					lbl.text = LuaDLL.lua_tostring(L, 3);

					if (!LuaDLL.lua_isuserdata(L, 4))
					{
						LuaDLL.lua_pushstring(L, "UISetLabelTextAndColor: param 4 must be color userdata");
						LuaDLL.lua_error(L);
						return 1;
					}
					lbl.textColor = (UnityEngine.Color)Funcs.GetObj(L, 4);
				}
				else
				{
					LuaDLL.lua_pushstring(L, "UISetLabelTextAndColor: this gameobject without UILabel component!");
					LuaDLL.lua_error(L);
					return 1;
				}
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Each part is optional: a non-number in arg 3 or arg 4 is skipped silently. For example,
		/// UISetFontSizeAndStyle(go, nil, 24, 1) sets size 24 and Bold.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int UISetFontSizeAndStyle(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				int fetch_result = FetchGameObjectFromLua(L, "UISetFontSizeAndStyle", ref o);
				if (fetch_result != 0) return fetch_result;

				var lbl = o.GetComponent<UILabel>();
				if (lbl != null)
				{
					if (LuaDLL.lua_isnumber(L, 3))
					{
						lbl.fontSize = LuaDLL.lua_tointeger(L, 3);
					}
					if (LuaDLL.lua_isnumber(L, 4))
					{
						// The integer maps to UnityEngine.FontStyle: 0 is Normal, 1 Bold, 2 Italic
						// and 3 BoldAndItalic.
						lbl.fontStyle = (UnityEngine.FontStyle)LuaDLL.lua_tointeger(L, 4);
					}

				}
				else
				{
					LuaDLL.lua_pushstring(L, "UISetFontSizeAndStyle: this gameobject without UILabel component!");
					LuaDLL.lua_error(L);
					return 1;
				}
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Changes the sprite name of the UISprite on the object, or on the child named in arg 2.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int UISetSprite(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				int fetch_result = FetchGameObjectFromLua(L, "UISetSprite", ref o);
				if (fetch_result != 0) return fetch_result;

				var sp = o.GetComponent<UISprite>();
				if (sp != null)
				{
					if (!LuaDLL.lua_isstring(L, 3))
					{
						LuaDLL.lua_pushstring(L, "UISetSprite: param 3 must be string(srpiteName)");
						LuaDLL.lua_error(L);
						return 1;
					}
					sp.spriteName = LuaDLL.lua_tostring(L, 3);
				}
				else
				{
					LuaDLL.lua_pushstring(L, "UISetSprite: this gameobject without UISprite component!");
					LuaDLL.lua_error(L);
					return 1;
				}
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}
		
		/// <summary>
		/// Tints the UISprite with a Color wrapper from arg 3. The value must unbox to
		/// UnityEngine.Color.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int UISetSpriteColor(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				
				int fetch_result = FetchGameObjectFromLua(L, "UISetSpriteColor", ref o);
				if (fetch_result != 0) return fetch_result;
				
				var sp = o.GetComponent<UISprite>();
				if (sp != null)
				{
					if (!LuaDLL.lua_isuserdata(L, 3))
					{
						LuaDLL.lua_pushstring(L, "UISetSpriteColor: param 3 must be userdata(Color)");
						LuaDLL.lua_error(L);
						return 1;
					}
					sp.color = (UnityEngine.Color)Funcs.GetObj(L, 3);
				}
				else
				{
					LuaDLL.lua_pushstring(L, "UISetSpriteColor: this gameobject without UISprite component!");
					LuaDLL.lua_error(L);
					return 1;
				}
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Shows or hides the object, or the child named in arg 2, through SetActive. Unlike
		/// SetActive, arg 3 must be a real boolean, not just truthy.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int UISetVisable(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				int fetch_result = FetchGameObjectFromLua(L, "UISetVisable", ref o);
				if (fetch_result != 0) return fetch_result;

				if (!LuaDLL.lua_isboolean(L, 3))
				{
					LuaDLL.lua_pushstring(L, "UISetVisable:  param 3 must be boolean(visable)");
					LuaDLL.lua_error(L);
					return 1;
				}
				o.SetActive(LuaDLL.lua_toboolean(L, 3));
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Enables or disables interaction. A UIButton takes priority; otherwise the 3D collider is
		/// toggled.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int UISetEnable(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				int fetch_result = FetchGameObjectFromLua(L, "UISetEnable", ref o);
				if (fetch_result != 0) return fetch_result;

				if (!LuaDLL.lua_isboolean(L, 3))
				{
					LuaDLL.lua_pushstring(L, "UISetEnable:  param 3 must be boolean(enable)");
					LuaDLL.lua_error(L);
					return 1;
				}

				bool enable = LuaDLL.lua_toboolean(L, 3);

				UIButton btn = o.GetComponent<UIButton>();

				// When a UIButton exists, only its isEnabled is set and the collider is left
				// alone.
				if (btn)
				{
					btn.isEnabled = enable;
				}
				else if (o.collider != null && o.collider.enabled != enable)
				{
					// Reached only when there is no UIButton and the collider's state differs. For
					// example, with enable false and an enabled collider, the collider is
					// disabled. With neither component present, nothing changes.
					o.collider.enabled = enable;
				}

				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Sets UIToggle.value from a strict boolean in arg 3, after the self-or-child selection.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int UISetToggle(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				int fetch_result = FetchGameObjectFromLua(L, "UISetToggle", ref o);
				if (fetch_result != 0) return fetch_result;

				var tgl = o.GetComponent<UIToggle>();
				if (tgl != null)
				{
					if (!LuaDLL.lua_isboolean(L, 3))
					{
						LuaDLL.lua_pushstring(L, "UISetToggle: param 3 must be boolean(toggle)");
						LuaDLL.lua_error(L);
						return 1;
					}
					tgl.value = LuaDLL.lua_toboolean(L, 3);
				}
				else
				{
					LuaDLL.lua_pushstring(L, "UISetToggle: this gameobject without UIToggle component!");
					LuaDLL.lua_error(L);
					return 1;
				}
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Sets UISlider.value from arg 3. Fractional numbers such as 0.5 pass through as float.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int UISetSlider(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				int fetch_result = FetchGameObjectFromLua(L, "UISetSlider", ref o);
				if (fetch_result != 0) return fetch_result;

				var sli = o.GetComponent<UISlider>();
				if (sli != null)
				{
					if (!LuaDLL.lua_isnumber(L, 3))
					{
						LuaDLL.lua_pushstring(L, "UISetSlider: param 3 must be integer(value)");
						LuaDLL.lua_error(L);
						return 1;
					}
					// lua_tonumber keeps fractions, unlike the integer reads used for layers and
					// depths.
					sli.value = (float)LuaDLL.lua_tonumber(L, 3);
				}
				else
				{
					LuaDLL.lua_pushstring(L, "UISetSlider: this gameobject without UISlider component!");
					LuaDLL.lua_error(L);
					return 1;
				}
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Sets UIProgressBar.value from the number in arg 3, converted to float the same way as
		/// UISetSlider.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int UISetProgress(IntPtr L)
		{
			try
			{
				int argc = LuaDLL.lua_gettop(L);
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				object obj = null;
				UnityEngine.GameObject o = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)LuaGameObject.objs[objAddr.ToInt64()];
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				int fetch_result = FetchGameObjectFromLua(L, "UISetProgress", ref o);
				if (fetch_result != 0) return fetch_result;

				var pro = o.GetComponent<UIProgressBar>();
				if (pro != null)
				{
					if (!LuaDLL.lua_isnumber(L, 3))
					{
						LuaDLL.lua_pushstring(L, "UISetProgress: param 3 must be integer(value)");
						LuaDLL.lua_error(L);
						return 1;
					}
					pro.value = (float)LuaDLL.lua_tonumber(L, 3);
				}
				else
				{
					LuaDLL.lua_pushstring(L, "UISetProgress: this gameobject without UIProgressBar component!");
					LuaDLL.lua_error(L);
					return 1;
				}
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}
		/// <summary>
		/// Pushes the number of direct children only; grandchildren are not counted.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_childCount(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaDLL.lua_pushinteger(L, o.transform.childCount);
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the world rotation as Euler angles in degrees, through WriteVector3ToLua.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_eulerAngles(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.WriteVector3ToLua(L,o.transform.eulerAngles);
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Reads a Vector3 from arg 2 with ReadVector3FromLua and applies it as world Euler angles
		/// in degrees.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_eulerAngles(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				o.transform.eulerAngles = arg0;
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the world-space forward axis as a single vector value. GetForwardXYZ returns the
		/// same axis as three numbers.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_forward(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.WriteVector3ToLua(L,o.transform.forward);
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Assigning forward rotates the object so that its blue axis points along the given
		/// vector.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_forward(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				o.transform.forward = arg0;
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Unity sets hasChanged when the transform moves, and nothing here clears it, so Lua has
		/// to reset it through set_hasChanged.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_hasChanged(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaDLL.lua_pushboolean(L, o.transform.hasChanged);
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_hasChanged(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				// Truthiness of arg 2. Passing false clears the flag so the next change can be
				// detected.
				o.transform.hasChanged = LuaDLL.lua_toboolean(L, 2);
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the rotation relative to the parent as Euler angles in degrees.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_localEulerAngles(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.WriteVector3ToLua(L,o.transform.localEulerAngles);
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Applies Euler angles from arg 2 relative to the parent.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_localEulerAngles(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				o.transform.localEulerAngles = arg0;
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the position relative to the parent as a vector.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_localPosition(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.WriteVector3ToLua(L,o.transform.localPosition);
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Moves the object relative to its parent to the vector read from arg 2.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_localPosition(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				o.transform.localPosition = arg0;
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the local rotation as a boxed Quaternion tagged "Quaternion", not as a Lua
		/// vector.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_localRotation(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.addGameObject2Lua(L, o.transform.localRotation, "Quaternion");
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Arg 2 must be a registered Quaternion wrapper, or nil.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_localRotation(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Quaternion arg0 = default(UnityEngine.Quaternion);
				// Nil leaves arg0 as default(Quaternion).
				if (!LuaDLL.lua_isnil(L, 2))
				{
					System.IntPtr arg0Addr = LuaDLL.lua_touserdata(L, 2);
					// The indexer throws KeyNotFoundException for an unregistered address, and a
					// wrong stored type fails the unboxing cast. The catch raises both as Lua
					// errors.
					arg0 = (UnityEngine.Quaternion)LuaGameObject.objs[arg0Addr.ToInt64()];
				}
				o.transform.localRotation = arg0;
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the local scale as a vector.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_localScale(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.WriteVector3ToLua(L,o.transform.localScale);
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Sets the local scale from the vector in arg 2.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_localScale(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				o.transform.localScale = arg0;
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the local-to-world matrix as a boxed Matrix4x4 tagged "Matrix4x4".
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_localToWorldMatrix(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.addGameObject2Lua(L, o.transform.localToWorldMatrix, "Matrix4x4");
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}


		/// <summary>
		/// Pushes lossyScale, the approximate world scale. It is read-only, so there is no setter.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_lossyScale(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.WriteVector3ToLua(L, o.transform.lossyScale);
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the parent's GameObject. For a root object it pushes the result of wrapping null,
		/// still under the key "GameObject".
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_parent(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				var trans = o.transform.parent;
				LuaStatic.addGameObject2Lua(L, trans != null ? trans.gameObject : null, "GameObject");
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Reparents the object under the GameObject wrapped in arg 2, or to the scene root when
		/// arg 2 is nil.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_parent(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Transform arg0 = null;
				if (!LuaDLL.lua_isnil(L, 2))
				{
					System.IntPtr arg0Addr = LuaDLL.lua_touserdata(L, 2);
					// Arg 2 must be a registered GameObject, not a Transform wrapper. A missing
					// key or another type throws into the catch.
					UnityEngine.GameObject arg0Obj = (UnityEngine.GameObject)LuaGameObject.objs[arg0Addr.ToInt64()];
					arg0 = arg0Obj.transform;
				}
				// Assigning Transform.parent keeps the world position and rotation, adjusting the
				// local values to match.
				o.transform.parent = arg0;
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the world position as a single vector value.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_position(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.WriteVector3ToLua(L,o.transform.position);
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Moves the object in world space to the vector in arg 2.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_position(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				o.transform.position = arg0;
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the world-space right (red) axis.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_right(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.WriteVector3ToLua(L, o.transform.right);
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Rotates the object so that its red axis points along the vector in arg 2.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_right(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				o.transform.right = arg0;
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the topmost ancestor's GameObject. For an object without a parent, that is the
		/// object itself.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_root(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				if (o.transform.root == null)
				{
					LuaStatic.addGameObject2Lua(L,null,string.Empty);
				}
				else
				{
					LuaStatic.addGameObject2Lua(L, o.transform.root.gameObject, "GameObject");
				}
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the world rotation as a boxed Quaternion tagged "Quaternion".
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_rotation(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.addGameObject2Lua(L, o.transform.rotation, "Quaternion");
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// World-space counterpart of set_localRotation, with the same nil and lookup rules for arg
		/// 2.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_rotation(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Quaternion arg0 = default(UnityEngine.Quaternion);
				if (!LuaDLL.lua_isnil(L, 2))
				{
					System.IntPtr arg0Addr = LuaDLL.lua_touserdata(L, 2);
					arg0 = (UnityEngine.Quaternion)LuaGameObject.objs[arg0Addr.ToInt64()];
				}
				o.transform.rotation = arg0;
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the world-space up (green) axis.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_up(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.WriteVector3ToLua(L,o.transform.up);
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Rotates the object so that its green axis points along the vector in arg 2.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_up(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				o.transform.up = arg0;
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the world-to-local matrix, the inverse of localToWorldMatrix, as a boxed
		/// Matrix4x4.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_worldToLocalMatrix(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				LuaStatic.addGameObject2Lua(L, o.transform.worldToLocalMatrix, "Matrix4x4");
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}


		/// <summary>
		/// Unparents every direct child, turning each into a root object. Pushes nothing.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int DetachChildren(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				o.transform.DetachChildren();
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes the child at the index in arg 2 as a "GameObject" wrapper.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetChild(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				int arg0 = 0;
				// The Lua number is passed straight to Transform.GetChild, which counts from 0, so
				// GetChild(go, 0) is the first child.
				arg0 = LuaDLL.lua_tointeger(L, 2);
				// An index at or beyond childCount makes Unity raise an error, which the catch
				// turns into a Lua error.
				UnityEngine.Transform ret = o.transform.GetChild(arg0);
				if (ret == null)
				{
					LuaStatic.addGameObject2Lua(L,null,string.Empty);
				}
				else
				{
					LuaStatic.addGameObject2Lua(L, ret.gameObject, "GameObject");
				}
				objs[objAddr.ToInt64()] = o;
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Converts a world direction from arg 2 into local space. Position and scale have no
		/// effect, only rotation.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int InverseTransformDirection(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				UnityEngine.Vector3 _arg0 = default(UnityEngine.Vector3);
				_arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				arg0 = _arg0;
				UnityEngine.Vector3 o2 = o.transform.InverseTransformDirection(arg0);
				LuaStatic.WriteVector3ToLua(L, o2);
				objs[objAddr.ToInt64()] = o;
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Inverse of TransformPoint: with the object at (1, 0, 0), no rotation and scale 2, the
		/// world point (3, 2, 2) maps back to (1, 1, 1).
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int InverseTransformPoint(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				UnityEngine.Vector3 _arg0 = default(UnityEngine.Vector3);
				_arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				arg0 = _arg0;
				UnityEngine.Vector3 o2 = o.transform.InverseTransformPoint(arg0);
				LuaStatic.WriteVector3ToLua(L, o2);
				objs[objAddr.ToInt64()] = o;
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Pushes whether the object is arg 2 itself or lies anywhere beneath it. Unity's IsChildOf
		/// is true for the transform itself.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int IsChildOf(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Transform arg0 = null;
				UnityEngine.GameObject _arg0 = null;
				if (!LuaDLL.lua_isnil(L, 2))
				{
					System.IntPtr _arg0Addr = LuaDLL.lua_touserdata(L, 2);
					// Arg 2 must resolve to a registered GameObject; its transform is used as the
					// candidate parent.
					_arg0 = (UnityEngine.GameObject)LuaGameObject.objs[_arg0Addr.ToInt64()];
				}
				arg0 = _arg0.transform;
				bool ret = o.transform.IsChildOf(arg0);
				LuaDLL.lua_pushboolean(L, ret);
				objs[objAddr.ToInt64()] = o;
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Turns the object to face the world point in arg 2, using the vector in arg 3 as the up
		/// hint.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int LookAt(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				UnityEngine.Vector3 _arg0 = default(UnityEngine.Vector3);
				_arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				arg0 = _arg0;
				UnityEngine.Vector3 arg1 = default(UnityEngine.Vector3);
				UnityEngine.Vector3 _arg1 = default(UnityEngine.Vector3);
				_arg1 = LuaStatic.ReadVector3FromLua(L, 3);
				arg1 = _arg1;
				o.transform.LookAt(arg0, arg1);
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Rotates by the Euler angles in arg 2 within the space selected by arg 3.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Rotate(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				UnityEngine.Vector3 _arg0 = default(UnityEngine.Vector3);
				_arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				arg0 = _arg0;
				UnityEngine.Space arg1 = (UnityEngine.Space)0;
				// The integer maps to UnityEngine.Space, where 0 is World and 1 is Self. An absent
				// arg 3 reads as 0.
				arg1 = (UnityEngine.Space)LuaDLL.lua_tointeger(L, 3);
				o.transform.Rotate(arg0, arg1);
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Rotates the object around the world point in arg 2, about the axis in arg 3, by the
		/// angle in degrees in arg 4. For example, (0,0,0), (0,1,0), 90 swings an object at (1,0,0)
		/// to about (0,0,-1).
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int RotateAround(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				UnityEngine.Vector3 _arg0 = default(UnityEngine.Vector3);
				_arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				arg0 = _arg0;
				UnityEngine.Vector3 arg1 = default(UnityEngine.Vector3);
				UnityEngine.Vector3 _arg1 = default(UnityEngine.Vector3);
				_arg1 = LuaStatic.ReadVector3FromLua(L, 3);
				arg1 = _arg1;
				float arg2 = 0F;
				arg2 = (float)LuaDLL.lua_tonumber(L, 4);
				o.transform.RotateAround(arg0, arg1, arg2);
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Converts a local direction from arg 2 into world space, using rotation only. Returns a
		/// single vector value.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int TransformDirection(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				UnityEngine.Vector3 _arg0 = default(UnityEngine.Vector3);
				_arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				arg0 = _arg0;
				UnityEngine.Vector3 o2 = o.transform.TransformDirection(arg0);
				LuaStatic.WriteVector3ToLua(L, o2);
				objs[objAddr.ToInt64()] = o;
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Maps a local point to world space and returns it as one vector value. TransformPointXYZ
		/// does the same but returns three numbers.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int TransformPoint(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				UnityEngine.Vector3 _arg0 = default(UnityEngine.Vector3);
				_arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				arg0 = _arg0;
				UnityEngine.Vector3 o2 = o.transform.TransformPoint(arg0);
				LuaStatic.WriteVector3ToLua(L, o2);
				objs[objAddr.ToInt64()] = o;
				return 1;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Moves the object by the vector in arg 2. Arg 3 selects the space, with 0 for World and 1
		/// for Self, so (1, 0, 0) with 1 moves it along its own red axis.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Translate(IntPtr L)
		{
			try
			{
				IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
				UnityEngine.GameObject o = null;
				object obj = null;
				if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
				{
					o = (UnityEngine.GameObject)obj;
					if (o == null)
					{
						LuaStatic.traceback(L, "nullobj call");
						LuaDLL.lua_error(L);
						return 1;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}
				UnityEngine.Vector3 arg0 = default(UnityEngine.Vector3);
				UnityEngine.Vector3 _arg0 = default(UnityEngine.Vector3);
				_arg0 = LuaStatic.ReadVector3FromLua(L, 2);
				arg0 = _arg0;
				UnityEngine.Space arg1 = (UnityEngine.Space)0;
				arg1 = (UnityEngine.Space)LuaDLL.lua_tointeger(L, 3);
				o.transform.Translate(arg0, arg1);
				objs[objAddr.ToInt64()] = o;
				return 0;
			}
			catch (Exception e)
			{
				string err = e.ToString();
				LuaStatic.traceback(L, err);
				LuaDLL.lua_error(L);
				return 1;
			}
		}

		/// <summary>
		/// Looks up a direct child, or a slash path, with Transform.Find. A miss pushes the null
		/// wrapper instead of returning no values.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int FindDirect(IntPtr L)
		{
			IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
			UnityEngine.GameObject o = null;
			object obj = null;
			if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
			{
				o = (UnityEngine.GameObject)obj;
				if (o == null)
				{
					LuaStatic.traceback(L, "nullobj call");
					LuaDLL.lua_error(L);
					return 1;
				}
			}
			else
			{
				LuaStatic.traceback(L, "Lua traceback:");
				LuaDLL.lua_error(L);
				return 1;
			}
			string arg0 = null;
			arg0 = LuaDLL.lua_tostring(L, 2);
			UnityEngine.Transform ret = o.transform.Find(arg0);
			if (ret == null)
			{
				LuaStatic.addGameObject2Lua(L,null,string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, ret.gameObject, "GameObject");
			}
			return 1;
		}

		/// <summary>
		/// Pushes the text that UnityDebugHelper.FormatObjectTree builds from the object, for debug
		/// printing from Lua.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int DumpTree(IntPtr L)
		{
			IntPtr objAddr = LuaDLL.lua_touserdata(L, 1);
			UnityEngine.GameObject o = null;
			object obj = null;
			if (LuaGameObject.objs.TryGetValue(objAddr.ToInt64(), out obj))
			{
				o = (UnityEngine.GameObject)obj;
				if (o == null)
				{
					LuaStatic.traceback(L, "nullobj call");
					LuaDLL.lua_error(L);
					return 1;
				}
			}
			else
			{
				LuaStatic.traceback(L, "Lua traceback:");
				LuaDLL.lua_error(L);
				return 1;
			}
			string ret = UnityDebugHelper.FormatObjectTree(o);
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
	}
}
