/*
 * Exposes the fields, static settings and SetVisible method of HUDFollowTarget to Lua as callbacks
 * that read their arguments from, and push their results onto, the Lua stack of state L. Instance
 * accessors take the object in slot 1 and any new value in slot 2. The accessors for the static
 * gameCamera, uiCamera, cullDistance and cullZDepth take no object, so their value is in slot 1.
 * Register gathers the callbacks into one method table and publishes it as mtHUDFollowTarget,
 * along with an mtpHUDFollowTarget table whose __index points at it. SetMtLink must run later,
 * once mtpMonoBehaviour and createcstable exist as globals.
 */
namespace LuaInterface
{

	using System;
	using System.Collections.Generic;

	public class LuaHUDFollowTarget
	{
		/// <summary>
		/// This is the same dictionary instance as LuaStatic.objs, not a copy, so entries added
		/// there are visible here; get_isnil looks them up by userdata address converted to Int64.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		/// <summary>
		/// Pushes the target Transform of the object in slot 1. A null target goes through
		/// addGameObject2Lua with an empty type name instead of "Transform", so both branches push
		/// one value and the return of 1 holds.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_target(IntPtr L)
		{
			HUDFollowTarget obj = Funcs.GetObj(L, 1) as HUDFollowTarget;
			if (obj == null)
			{
				// A missing self argument, or one that is not a HUDFollowTarget, makes the as-cast
				// yield null; the call is then reported with a traceback and raised as a Lua error
				// instead of reaching a NullReferenceException.
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (null == obj.target)
			{
				LuaStatic.addGameObject2Lua(L, null, "");
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, obj.target, "Transform");
			}
			return 1;
		}

		/// <summary>
		/// Nil or an absent slot 2 clears target. Any other value is cast directly to Transform, so
		/// an object of another type makes the cast throw InvalidCastException. Returns 0 because
		/// nothing is pushed.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_target(IntPtr L)
		{
			HUDFollowTarget obj = Funcs.GetObj(L, 1) as HUDFollowTarget;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (!LuaDLL.lua_isnoneornil(L,2))
			obj.target = (UnityEngine.Transform)Funcs.GetObj(L, 2);
			else
			obj.target = null;
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_targetDepth(IntPtr L)
		{
			HUDFollowTarget obj = Funcs.GetObj(L, 1) as HUDFollowTarget;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushnumber(L, obj.targetDepth);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_targetDepth(IntPtr L)
		{
			HUDFollowTarget obj = Funcs.GetObj(L, 1) as HUDFollowTarget;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// lua_tonumber yields a double that is narrowed to float, so integers above 2^24 lose
			// precision: 16777217 is stored as 16777216.
			obj.targetDepth = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		/// <summary>
		/// gameCamera is static and shared by all instances, so no self argument is read or
		/// checked.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_gameCamera(IntPtr L)
		{
			if (null == HUDFollowTarget.gameCamera)
			{
				LuaStatic.addGameObject2Lua(L, null, "");
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, HUDFollowTarget.gameCamera, "Camera");
			}
			return 1;
		}

		/// <summary>
		/// Because no instance is passed, the camera comes from slot 1 rather than slot 2; nil
		/// clears it for the class as a whole.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_gameCamera(IntPtr L)
		{
			if (!LuaDLL.lua_isnoneornil(L,1))
			HUDFollowTarget.gameCamera = (UnityEngine.Camera)Funcs.GetObj(L, 1);
			else
			HUDFollowTarget.gameCamera = null;
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_uiCamera(IntPtr L)
		{
			if (null == HUDFollowTarget.uiCamera)
			{
				LuaStatic.addGameObject2Lua(L, null, "");
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, HUDFollowTarget.uiCamera, "Camera");
			}
			return 1;
		}

		/// <summary>
		/// Uses the same slot-1 convention as set_gameCamera, applied to the shared uiCamera.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_uiCamera(IntPtr L)
		{
			if (!LuaDLL.lua_isnoneornil(L,1))
			HUDFollowTarget.uiCamera = (UnityEngine.Camera)Funcs.GetObj(L, 1);
			else
			HUDFollowTarget.uiCamera = null;
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_disableIfInvisible(IntPtr L)
		{
			HUDFollowTarget obj = Funcs.GetObj(L, 1) as HUDFollowTarget;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, obj.disableIfInvisible);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_disableIfInvisible(IntPtr L)
		{
			HUDFollowTarget obj = Funcs.GetObj(L, 1) as HUDFollowTarget;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// lua_toboolean follows Lua truthiness, where only nil and false count as false, so
			// passing 0 sets the flag to true.
			obj.disableIfInvisible = LuaDLL.lua_toboolean(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_enableAll(IntPtr L)
		{
			HUDFollowTarget obj = Funcs.GetObj(L, 1) as HUDFollowTarget;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, obj.enableAll);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_enableAll(IntPtr L)
		{
			HUDFollowTarget obj = Funcs.GetObj(L, 1) as HUDFollowTarget;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The same truthiness rule applies here, so any value other than nil or false enables
			// enableAll.
			obj.enableAll = LuaDLL.lua_toboolean(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_cullDistance(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, HUDFollowTarget.cullDistance);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_cullDistance(IntPtr L)
		{
			// This static value is read from slot 1 and narrowed to float; it belongs to the
			// class, not to the object a script happens to hold.
			HUDFollowTarget.cullDistance = (float)LuaDLL.lua_tonumber(L, 1);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_cullZDepth(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, HUDFollowTarget.cullZDepth);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_cullZDepth(IntPtr L)
		{
			HUDFollowTarget.cullZDepth = (float)LuaDLL.lua_tonumber(L, 1);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_offset(IntPtr L)
		{
			HUDFollowTarget obj = Funcs.GetObj(L, 1) as HUDFollowTarget;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaStatic.WriteVector3ToLua(L, obj.offset);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_offset(IntPtr L)
		{
			HUDFollowTarget obj = Funcs.GetObj(L, 1) as HUDFollowTarget;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			UnityEngine.Vector3 oV0 = default(UnityEngine.Vector3);
			// The default assigned just above is overwritten at once; how a malformed slot-2 value
			// is handled is left to ReadVector3FromLua.
			oV0 = LuaStatic.ReadVector3FromLua(L, 2);
			obj.offset = oV0;
			return 0;
		}

		/// <summary>
		/// Passes the truthiness of slot 2 to HUDFollowTarget.SetVisible and pushes nothing, so it
		/// returns 0 results.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SetVisible(IntPtr L)
		{
			HUDFollowTarget obj = Funcs.GetObj(L, 1) as HUDFollowTarget;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			bool o0 = default(bool);
			o0 = LuaDLL.lua_toboolean(L, 2);
			obj.SetVisible(o0);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			HUDFollowTarget obj = Funcs.GetObj(L, 1) as HUDFollowTarget;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A new dictionary is created on every call, so no state from an earlier dump carries
			// over; the table pushed next is handed to DumpValue at depth 0.
			Dictionary<object, bool> recurTable = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "HUDFollowTarget", 0, recurTable);
			return 1;
		}

		/// <summary>
		/// Reads the raw userdata address and looks it up in objs instead of calling Funcs.GetObj,
		/// so it never raises the nullobj error. An unknown address reports true; a known one
		/// reports whether the stored object compares equal to null.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			IntPtr ptr = LuaDLL.lua_touserdata(L,1);
			HUDFollowTarget obj = null;
			object o;
			if (objs.TryGetValue(ptr.ToInt64(),out o))
			{
				// This is a direct cast rather than an as-cast, so an entry of another type throws
				// InvalidCastException.
				obj = (HUDFollowTarget)o;
				LuaDLL.lua_pushboolean(L,null == obj);
			}
			else
			{
				LuaDLL.lua_pushboolean(L,true);
			}
			return 1;
		}

		/// <summary>
		/// Builds the method table under the names Lua code uses, including unbind, which maps to
		/// LuaStatic.removeGameObjectFrameCache. The table is duplicated so one copy can be stored
		/// as mtHUDFollowTarget. A second table gets __index pointing at it and becomes
		/// mtpHUDFollowTarget. The last copy is then popped, leaving the stack as it was found.
		/// </summary>
		public static void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);

			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_target));
			LuaDLL.lua_setfield(L, -2, "get_target");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_target));
			LuaDLL.lua_setfield(L, -2, "set_target");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_targetDepth));
			LuaDLL.lua_setfield(L, -2, "get_targetDepth");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_targetDepth));
			LuaDLL.lua_setfield(L, -2, "set_targetDepth");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_gameCamera));
			LuaDLL.lua_setfield(L, -2, "get_gameCamera");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_gameCamera));
			LuaDLL.lua_setfield(L, -2, "set_gameCamera");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_uiCamera));
			LuaDLL.lua_setfield(L, -2, "get_uiCamera");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_uiCamera));
			LuaDLL.lua_setfield(L, -2, "set_uiCamera");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_disableIfInvisible));
			LuaDLL.lua_setfield(L, -2, "get_disableIfInvisible");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_disableIfInvisible));
			LuaDLL.lua_setfield(L, -2, "set_disableIfInvisible");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_enableAll));
			LuaDLL.lua_setfield(L, -2, "get_enableAll");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_enableAll));
			LuaDLL.lua_setfield(L, -2, "set_enableAll");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_cullDistance));
			LuaDLL.lua_setfield(L, -2, "get_cullDistance");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_cullDistance));
			LuaDLL.lua_setfield(L, -2, "set_cullDistance");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_cullZDepth));
			LuaDLL.lua_setfield(L, -2, "get_cullZDepth");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_cullZDepth));
			LuaDLL.lua_setfield(L, -2, "set_cullZDepth");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_offset));
			LuaDLL.lua_setfield(L, -2, "get_offset");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_offset));
			LuaDLL.lua_setfield(L, -2, "set_offset");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetVisible));
			LuaDLL.lua_setfield(L, -2, "SetVisible");
			LuaDLL.lua_pushstdcallcfunction(L,new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L,-2,"get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L,new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L,-2,"unbind");
			LuaDLL.lua_pushvalue(L,-1);
			LuaDLL.lua_setglobal(L,"mtHUDFollowTarget");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L,-2);
			LuaDLL.lua_setfield(L,-2,"__index");
			LuaDLL.lua_setglobal(L,"mtpHUDFollowTarget");
			LuaDLL.lua_pop(L,1);
		}

		/// <summary>
		/// Requires Register to have set mtHUDFollowTarget first. Giving that method table
		/// mtpMonoBehaviour as its metatable makes a name not found here fall through to whatever
		/// mtpMonoBehaviour's __index provides.
		/// </summary>
		public static void SetMtLink(IntPtr L)
		{
			//set metatable
			LuaDLL.lua_getglobal(L,"mtHUDFollowTarget");
			LuaDLL.lua_getglobal(L,"mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L,-2);
			// Starts the table that becomes the global HUDFollowTarget, holding name, __gc and
			// __towatch.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "HUDFollowTarget");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L,new LuaCSFunction(__towatch));
			LuaDLL.lua_setfield(L,-2,"__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L,"createcstable");
			// The stack is now mt, named table, new table, createcstable. Each push shifts the
			// indices by one, so every pushvalue(-4) copies the next of the first three, and
			// createcstable is called with (mt, named table, new table).
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pushvalue(L,-4);
			LuaDLL.lua_pcall(L,3,0,0);
			// After pcall the new table is on top and becomes the named table's metatable. The
			// named table is stored as the global HUDFollowTarget, and the final pop removes
			// mtHUDFollowTarget so the stack balances.
			LuaDLL.lua_setmetatable(L,-2);
			LuaDLL.lua_setglobal(L,"HUDFollowTarget");
			LuaDLL.lua_pop(L,1);
		}
	}
}
