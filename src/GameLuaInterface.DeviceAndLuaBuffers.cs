/*
 * Exposes device, network, file and debugging services to Lua scripts as static LuaCSFunction
 * callbacks. Each callback reads its arguments from the Lua stack by position and hands them to
 * game singletons or helper classes. Its integer return value is the number of results it pushed
 * for Lua. AsyncLoadLuaBuffer is the only one that keeps Lua state beyond a single call: it keeps
 * a registry reference to a Lua function until a later load completion calls it back.
 */
using System;
using UnityEngine;
using LuaInterface;
using System.Collections.Generic;

public partial class GameLuaInterface
{
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int Base64Decode(IntPtr L)
	{
		// Decoded bytes are pushed as a Lua string sized by byte count, so embedded zero bytes
		// survive.
		string raw = LuaDLL.lua_tostring(L, 1);
		
		try
		{
			byte[] bytes = Convert.FromBase64String(raw);
			LuaDLL.lua_pushlstring(L, bytes, bytes.Length);
		}
		catch (Exception e)
		{
			string path = string.Empty;
			// On malformed input the exception is only logged, and nothing is pushed in this
			// branch.
			Debug.LogWarning("Base64Decode: error! " + e.ToString() + path);
		}

		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int GetBatteryRatio(IntPtr L)
	{
		// Returns the battery level to Lua as an integer.
		int ratio = Battery.GetCurBatteryRatio();
		LuaDLL.lua_pushinteger(L, ratio);
		
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int CheckIsLinkBroken(IntPtr L)
	{
		// TickCount is cast unchecked so its negative values become large unsigned ticks instead
		// of throwing.
		uint timeNow = unchecked((uint)Environment.TickCount);
		
		ECGameSession session = ECGameSession.Instance();

		// A keepalive counts as unanswered when one has been sent (nonzero) and its send tick is
		// later than the last receive tick; for example, sent 5000 and received 4000 marks the
		// link broken.
		if (session.NetMan.LastSendAlive != 0
		    && session.NetMan.LastSendAlive > session.NetMan.LastRecvAlive)
		{
			session.IsLinkBroken = true;
			session.LinkBroken(true);
		}
		else
		{
			// Otherwise a fresh keepalive is sent and its tick stored, so the next call can test
			// whether a reply arrived since.
			LANRAREL.KeepAlive ka = new LANRAREL.KeepAlive();
			LANRAREL.KeepAlive.Lastsend = Time.time;
			session.NetMan.LastSendAlive = timeNow;
			session.SendNetData(ka);
		}

		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int EnableAndroidKeyBoard(IntPtr L)
	{
		bool enable = LuaDLL.lua_toboolean(L, 1);
		EntryPoint.Instance.EnableAndroidKeyBoard(enable);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int CaptureScreen(IntPtr L)
	{
		// Two call forms: a string first argument means (path, name, shot, include), and anything
		// else means a single boolean passed to sys_CaptureScreen.
		if (LuaDLL.lua_isstring(L, 1))
		{
			string path  = LuaDLL.lua_tostring(L, 1);
			string name  = LuaDLL.lua_tostring(L, 2);
			bool shot    = LuaDLL.lua_toboolean(L, 3);
			bool include = LuaDLL.lua_toboolean(L, 4);
			
			ECGameUtility.CaptureScreen(path, name, shot, include);
		}
		else
		{
			bool shot = LuaDLL.lua_toboolean(L, 1);
			ECGameUtility.sys_CaptureScreen(shot);
		}
		
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int PlayFullScreenMovie(IntPtr L)
	{
		string path = LuaDLL.lua_tostring(L, 1);
		bool skipable = LuaDLL.lua_toboolean(L, 2);
		
		// A skippable movie lets input cancel playback; otherwise the controls are hidden and the
		// movie cannot be cancelled by input.
		if (!Handheld.PlayFullScreenMovie(
				path,
				Color.black,
				skipable ? FullScreenMovieControlMode.CancelOnInput : FullScreenMovieControlMode.Hidden,
				FullScreenMovieScalingMode.AspectFill))
		{
			Debug.LogError("Play movie error! " + path);
		}
		
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetAutoMoveCheckLocalCollider(IntPtr L)
	{
		bool enable = LuaDLL.lua_toboolean(L, 1);
		ECHPAutoMoveBehavior.CheckLocalCollider = enable;
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int RegisterKeyboardCheck(IntPtr L)
	{
		int key = LuaDLL.lua_tointeger(L, 1);
		// Key checks register only when the current input filter is an ECHPInputFilter; otherwise
		// the call does nothing.
		ECHPInputFilter filter = ECGameInst.Instance.InputCtrl.CurFilter as ECHPInputFilter;
		if (filter != null)
		{
			filter.RegisterKeyboardCheck(key);
		}
		
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int RegisterKeyboardRangeCheck(IntPtr L)
	{
		int min = LuaDLL.lua_tointeger(L, 1);
		int max = LuaDLL.lua_tointeger(L, 2);

		ECHPInputFilter filter = ECGameInst.Instance.InputCtrl.CurFilter as ECHPInputFilter;
		if (filter != null)
		{
			filter.RegisterKeyboardRangeCheck(min, max);
		}

		return 0;
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int AsyncLoadLuaBuffer(IntPtr L)
	{
		if (!LuaDLL.lua_isstring(L, 1))
		{
			LuaDLL.lua_pushstring(L, "AsyncLoadFile: first param must be string");
			LuaDLL.lua_error(L);
			return 1;
		}
		
		string path = LuaDLL.lua_tostring(L,1);
		
		if (!LuaDLL.lua_isfunction(L,2))
		{
			LuaDLL.lua_pushstring(L, "AsyncLoadFile: second param must be function");
			LuaDLL.lua_error(L);
			return 1;
		}
		
		// Priority defaults to 1 unless a number is given as the third argument.
		int priority = 1;
		if (LuaDLL.lua_isnumber(L, 3))
		{
			priority = LuaDLL.lua_tointeger(L, 3);
		}
		
		// A copy of the callback is pushed so it can be stored in the registry, which keeps the
		// Lua function alive until the load completes.
		LuaDLL.lua_pushvalue(L, 2);
		int callbackRef = LuaStatic.lua_ref(L, (int)LuaIndexes.LUA_REGISTRYINDEX, 3);
		
		Action<string, int> callback = (loadedPath, code) =>
		{
			// Once the Lua state is gone, the callback is dropped without touching the stack.
			if (wLua.L == null)
			{
				return;
			}
			
			LuaDLL.lua_rawgeti(L, (int)LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
			// The reference is released before the call, so each callback runs at most once.
			LuaStatic.lua_unref(L, (int)LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
			
			if (LuaDLL.lua_isnil(L, -1))
			{
				// When code is not -1, one extra value sits below the function on the stack and is
				// passed as the second argument; -1 passes nil instead. Every exit pops one or two
				// extra slots to match.
				LuaDLL.lua_pop(L, code == -1 ? 1 : 2);
				return;
			}
			
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_pushinteger(L, code);
			
			if (code != -1)
			{
				LuaDLL.lua_pushvalue(L, -4);
			}
			else
			{
				LuaDLL.lua_pushnil(L);
			}
			
			bool success = wLua.L.PCallWithFunctionInfo(2, 0);
			if (success)
			{
				LuaDLL.lua_pop(L, code == -1 ? 1 : 2);
			}
			else
			{
				LuaDLL.lua_pushvalue(L, -2);
				string info = wLua.L.GetFunctionInfo();
				string error_txt = "@LoadCallBack:" + info + "@@@" + LuaDLL.lua_tostring(L, -1);
				LuaDLL.lua_pop(L, code == -1 ? 2 : 3);
				Debug.LogError(error_txt);
			}
		};

		ECGameUtility.AsyncLoadLuaBuffer(path, callback, priority);
		return 0;
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int InjectField(IntPtr L)
	{
		IntPtr udata = LuaDLL.lua_touserdata(L, 1);
		object obj = null;
		
		// Argument 1 must be userdata that maps to a registered C# object, or a Lua error is
		// raised.
		if (!LuaStatic.GetObj(udata, out obj))
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}
		
		if (!LuaDLL.lua_isstring(L, 2))
		{
			LuaDLL.lua_pushstring(L, "InjectField: 2 param must be string");
			LuaDLL.lua_error(L);
			return 1;
		}
		string name = LuaDLL.lua_tostring(L,2);
		
		if (!LuaDLL.lua_isstring(L, 3))
		{
			LuaDLL.lua_pushstring(L, "InjectField: 3 param must be string");
			LuaDLL.lua_error(L);
			return 1;
		}
		string val = LuaDLL.lua_tostring(L,3);

		// The boolean result of SettingInject.Inject is returned to Lua.
		bool ret = SettingInject.Inject(obj, name, val);
		LuaDLL.lua_pushboolean(L, ret);
		return 1;
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int RegisterCustomHUDTextCurve(IntPtr L)
	{
		HUDText2.CurveType type = (HUDText2.CurveType)LuaDLL.lua_tointeger(L, 1);
		int scale = LuaDLL.lua_tointeger(L, 2);
		
		var dic = new Dictionary<float, float>();
		// Walks the table at the top of the stack with lua_next, mapping each key to its value as
		// floats.
		LuaDLL.lua_pushnil(L);
		while (LuaDLL.lua_next(L, -2) != 0)
		{
			float k = LuaDLL.lua_tofloat(L, -2);
			float v = LuaDLL.lua_tofloat(L, -1);
			// Dictionary.Add throws if two table keys convert to the same float.
			dic.Add(k, v);
			LuaDLL.lua_pop(L, 1);
		}
		
		HUDText2.RegisterCustomCurve(type, scale, dic);
		
		return 0;
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int KillProcess(IntPtr L)
	{
		EntryPoint.KillMe();
		return 0;
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int WriteEncryptFileText(IntPtr L)
	{
		string filePath = LuaDLL.lua_tostring(L, 1);
		string text = LuaDLL.lua_tostring(L, 2);
		// This default key is used unless the third argument is a string.
		string key = "ENCRYPTION_KEY_PLACEHOLDER";
		if (LuaDLL.lua_isstring(L, 3))
		{
			key = LuaDLL.lua_tostring(L, 3);
		}
		
		StreamingAssetHelper.WriteEncryptFileText(filePath, text, key);

		return 0;
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int ReadEncryptFileText(IntPtr L)
	{
		string filePath = LuaDLL.lua_tostring(L, 1);
		// As in the writer, the key defaults unless the second argument is a string, so both calls
		// must use the same key for a file to read back.
		string key = "ENCRYPTION_KEY_PLACEHOLDER";
		if (LuaDLL.lua_isstring(L, 2))
		{
			key = LuaDLL.lua_tostring(L, 2);
		}

		string doc = StreamingAssetHelper.ReadEncryptFileText(filePath, key);
		LuaDLL.lua_pushstring(L, doc);

		return 1;
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int DumpSceneTree(IntPtr L)
	{
		// The boolean chooses whether the dump includes paths, and the dump is returned to Lua as
		// a single string.
		bool showPath = LuaDLL.lua_toboolean(L, 1);
		string tree = UnityDebugHelper.DumpSceneTree(showPath);
		
		LuaDLL.lua_pushstring(L, tree);
		
		return 1;
	}
}
