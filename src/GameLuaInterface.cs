/*
 * Exposes game functions to Lua as static C callbacks: each reads its arguments from the Lua stack
 * by position and returns how many values it pushed back. Resource loading reads process-wide
 * defaults (sync IO, create-immediate, callback delay) that the setter functions change, so a
 * setter only affects loads started after it runs. Lua functions passed in are pinned in the Lua
 * registry with lua_ref and released with lua_unref when the C# delegate wrapping them fires or is
 * cleared. Every such delegate first checks wLua.L and does nothing once the Lua state is gone.
 * The move-behavior entry points check each argument in a fixed order, raising a Lua error on the
 * first mismatch, and then hand the values to the object's ECObjectComponent.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetUtility;
using LuaInterface;

/// <summary>
/// 游戏中lua接口
/// </summary>
public partial class GameLuaInterface {
    // 默认同步异步加载的状态
    private static bool m_bDefaultSyncIO = false;

    // 默认同步异步加载时, 同步阶段是否创建GameObject
    private static bool m_bDefaultCreateImmediate = false;

    // 设置回调延时
    private static float m_resDelay = 0f;

    // 缓存的回调是否延时
    private static bool m_resDelayOnCache = false;

    // md5工具类
    private static ObveTec.Crypto.MD5 m_md5 = null;


    #region 消息统计相关

    private static bool m_bProtoStaticEnable = false;
    private static Dictionary<int, int> protocols = new Dictionary<int, int>();
    private static Dictionary<int, double> proto_times = new Dictionary<int, double>();

    #endregion

    // 当前代码版本
    private static int CUR_CODE_VERSION = 10;

    private static Dictionary<string, Transform> s_child_transmap = new Dictionary<string, Transform>();
    private static List<Transform> s_bone_list = new List<Transform>();

    private static FileStream proto_fs = null;
    private static BinaryWriter proto_bw = null;
    private static BinaryReader proto_br = null;

    #region GameLua普通接口

    /// <summary>
    /// Returns one Lua number, the constant CUR_CODE_VERSION (10), so scripts can check which code
    /// version they are running against.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetCurCodeVersion(IntPtr L)
    {
        LuaDLL.lua_pushnumber(L, CUR_CODE_VERSION);
        return 1;
    }

    /// <summary>
    /// Always pushes true; the function takes no arguments and has no other branch.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int IsUniSDK(IntPtr L)
    {
        LuaDLL.lua_pushboolean(L, true);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SimuCrash(IntPtr L)
    {
        ECGameUtility.SimuCrash();
        return 0;
    }

    /// <summary>
    /// Compares the two topmost stack values; because both are typed as object, == here is a
    /// reference comparison, so two distinct C# objects with equal contents give false.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Equals(IntPtr L)
    {
        object objA = Funcs.GetObj(L, -1);
        object objB = Funcs.GetObj(L, -2);

        LuaDLL.lua_pushboolean(L, objA == objB);

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PauseTrigger(IntPtr L)
    {
        int nModifier = 0;
        if (LuaDLL.lua_isnumber(L, 1))
        {
            nModifier = LuaDLL.lua_tointeger(L, 1);
        }

        string strScriptName = string.Empty;
        if (LuaDLL.lua_isstring(L, 2))
        {
            strScriptName = LuaDLL.lua_tostring(L, 2);
        }

        return 0;
    }

    #endregion

    #region 资源处理

    /// <summary>
    /// Stores the default used by LuaAsyncLoadResource when its fourth argument is not a boolean;
    /// nil or a missing argument reads as false.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetDefaultSyncIO(IntPtr L)
    {
        bool bSyncIO = LuaDLL.lua_toboolean(L, 1);

        m_bDefaultSyncIO = bSyncIO;

        return 0;
    }

    /// <summary>
    /// Stores the default used by LuaAsyncLoadResource when its fifth argument is not a boolean.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetDefaultCreateImmidiate(IntPtr L)
    {
        bool bImmidiate = LuaDLL.lua_toboolean(L, 1);

        m_bDefaultCreateImmediate = bImmidiate;

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetLoadTimeLimit(IntPtr L)
    {
        // The Lua number arrives as a double and is narrowed to float before being stored on the
        // loader.
        double fLoadTimeLimit = LuaDLL.lua_tonumber(L, 1);

        AssetUtility.ResourceLoader.LoadTimeLimit = (float)fLoadTimeLimit;

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetCreateImmidiateThreshold(IntPtr L)
    {
        int nThreshold = LuaDLL.lua_tointeger(L, 1);

        AssetUtility.ResourceLoader.CreateImmidiateThreshold = nThreshold;

        return 0;
    }

    /// <summary>
    /// Delay in seconds plus a flag; a delay of exactly 0 sends LuaAsyncLoadResource down the
    /// direct-callback path, and any other value routes callbacks through the randomized coroutine
    /// delay.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetResDelay(IntPtr L)
    {
        double fResDelay = LuaDLL.lua_tonumber(L, 1);
        bool bResDelayOnCache = LuaDLL.lua_toboolean(L, 2);

        m_resDelay = (float)fResDelay;
        m_resDelayOnCache = bResDelayOnCache;

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetResDelay(IntPtr L)
    {
        // Pushes two results in the order delay, then on-cache flag, matching the argument order
        // of SetResDelay.
        LuaDLL.lua_pushnumber(L, m_resDelay);
        LuaDLL.lua_pushboolean(L, m_resDelayOnCache);
        return 2;
    }

    /// <summary>
    /// 延时触发回调
    /// </summary>
    static IEnumerator DelayCallOnLoadFinish(float delay, Action<UnityEngine.Object> callback, UnityEngine.Object asset)
    {
        // WaitForSeconds counts scaled game time, so a time scale of 0 holds the callback back
        // until time resumes.
        yield return new WaitForSeconds(delay);
        callback(asset);
    }

    /// <summary>
    /// Lua signature: (resName, callback[, keepExist, syncIO, createImmediate, priority]); the
    /// optional arguments are only honored when they have the right type, otherwise their defaults
    /// or the static defaults apply. Returns nothing to Lua: the asset reaches the callback later.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int LuaAsyncLoadResource(IntPtr L)
    {
        // 读取第一个参数
        if (!LuaDLL.lua_isstring(L, 1))
        {
            LuaDLL.lua_pushstring(L, "LuaAsyncLoadResource: first param must be string");
            LuaDLL.lua_error(L);
            return 1;
        }
        string strResName = LuaDLL.lua_tostring(L, 1);

        // 读取第二个参数
        if (!LuaDLL.lua_isfunction(L, 2))
        {
            LuaDLL.lua_pushstring(L, "LuaAsyncLoadResource: second param must be function");
            LuaDLL.lua_error(L);
            return 1;
        }

        // 读取第三个参数
        bool bKeepExist = true;
        // keepExist defaults to true, which picks the AndCleanUp variant of the ResourceManager
        // load below; false picks the plain variant.
        if (LuaDLL.lua_isboolean(L, 3))
        {
            bKeepExist = LuaDLL.lua_toboolean(L, 3);
        }

        // 读取第四个参数
        bool bSyncIO = m_bDefaultSyncIO;
        if (LuaDLL.lua_isboolean(L, 4))
        {
            bSyncIO = LuaDLL.lua_toboolean(L, 4);
        }

        // 读取第五个参数
        bool bCreateImmediate = m_bDefaultCreateImmediate;
        if (LuaDLL.lua_isboolean(L, 5))
        {
            bCreateImmediate = LuaDLL.lua_toboolean(L, 5);
        }

        // 读取第六个参数
        // 加载优先级(0.normal 1.high)
        int nPriority = 1;
        // A non-number sixth argument, including nil, leaves the priority at 1.
        if (LuaDLL.lua_isnumber(L, 6))
        {
            nPriority = LuaDLL.lua_tointeger(L, 6);
        }

        // 创建lua回调函数指针
        LuaDLL.lua_pushvalue(L, 2);
        // A copy of the callback is pushed and referenced, so the function stays reachable from
        // the registry after this call returns and the Lua stack is unwound.
        int callbackRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, CSRefType.RefType_CS2Lua);

        // 加载回调
        Action<UnityEngine.Object> resLoadCallBack = (UnityEngine.Object asset) =>
        {
            // 卸载后还走到这里
            if (null == wLua.L)
            {
                return;
            }

            // The reference is released right after the function is fetched, before calling it, so
            // the registry slot is freed whether the Lua call succeeds or fails.
            LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
            LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);

            // 检查function合法性,有可能进入这个函数时lua虚拟机没启动,callback是nil
            if (LuaDLL.lua_isnil(L, -1))
            {
                LuaDLL.lua_pop(L, 1);
                return;
            }

            // 保存参数副本用于回调中卸载callback失败时打印信息
            LuaDLL.lua_pushvalue(L, -1);

            // 从栈中取得第一个参数
            if (null != asset)
            {
                // The runtime type name, e.g. "GameObject" for a prefab, tells addGameObject2Lua
                // how to wrap the asset for Lua.
                string strType = asset.GetType().Name;
                LuaStatic.addGameObject2Lua(L, asset, strType);
            }
            else
            {
                // 复制参数范用栈中第一个元素到栈顶
                LuaDLL.lua_pushvalue(L, -1);

                string strLuaInfo = wLua.L.GetFunctionInfo();
                Debug.LogWarning("LuaAsyncLoadResource failed to load: " + strResName + ", cb: " + strLuaInfo);

                LuaDLL.lua_pushnil(L);
            }

            // 调用回调函数
            // 调用成功返回true, 失败返回false
            bool bCallback = wLua.L.PCallWithFunctionInfo(1, 0);

            if (true == bCallback)
            {
                // 调用成功, 清空参数栈
                LuaDLL.lua_pop(L, 1);
            }
            else
            {
                // 调用失败, 复制参数副本到栈顶
                LuaDLL.lua_pushvalue(L, -2);

                string strLuaInfo = wLua.L.GetFunctionInfo();
                // The error text is tagged "@LoadCallBack:" with the function info so
                // load-callback failures can be told apart in the error log.
                string strValue = "@LoadCallBack:" + strLuaInfo + "@@@" + LuaDLL.lua_tostring(L, -1);
                LuaDLL.lua_pop(L, 2);

                Debug.LogError(strValue);
            }
        };

        // Exact comparison: only a delay set to precisely 0 skips the wrapper; any tiny positive
        // value still goes through the delayed path.
        if (0f == m_resDelay)
        {
            // 延时为0, 直接调用资源加载回调
            if (true == bKeepExist)
            {
                ResourceManager.AsyncLoadResourceAndCleanUp(strResName, bSyncIO, bCreateImmediate, resLoadCallBack, nPriority);
            }
            else
            {
                ResourceManager.AsyncLoadResource(strResName, bSyncIO, bCreateImmediate, resLoadCallBack, nPriority);
            }
        }
        else
        {
            // 延时不为0, 回调也延时触发
            bool bSyncReturnFlag = true;

            // bSyncReturnFlag is true only while the ResourceManager call below is running; if the
            // loader invokes the callback before returning (for example from its cache), the flag
            // is still true, and once set to false afterwards, every later asynchronous completion
            // sees false.
            Action<UnityEngine.Object> delayResLoadCallBack = (UnityEngine.Object asset) =>
            {
                // Delayed when delay-on-cache is enabled or the callback arrived asynchronously;
                // only a synchronous return with delay-on-cache off is passed straight through.
                if (m_resDelayOnCache || false == bSyncReturnFlag)
                {
                    // 不启用缓存时, 强制延时回调
                    EntryPoint.Instance.StartCoroutine(DelayCallOnLoadFinish(m_resDelay * (float)(0.5D + new System.Random().NextDouble() / 2), resLoadCallBack, asset));
                }
                else
                {
                    // 启用缓存时, 同步返回卸载延时资源加载可能导致的资源提前释放
                    resLoadCallBack(asset);
                }
            };

            if (true == bKeepExist)
            {
                ResourceManager.AsyncLoadResourceAndCleanUp(strResName, bSyncIO, bCreateImmediate, delayResLoadCallBack, nPriority);
            }
            else
            {
                ResourceManager.AsyncLoadResource(strResName, bSyncIO, bCreateImmediate, delayResLoadCallBack, nPriority);
            }

            // Must follow the load calls: setting it earlier would make synchronous cache hits
            // look asynchronous and delay them too.
            bSyncReturnFlag = false;
        }

        return 0;

    }

    /// <summary>
    /// Lua signature: (resName[, keepExist]); returns exactly one value, the wrapped asset or nil
    /// when loading failed, with a warning logged in the nil case.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int LuaSyncLoadResource(IntPtr L)
    {
        // 读取第一个参数
        if (!LuaDLL.lua_isstring(L, 1))
        {
            LuaDLL.lua_pushstring(L, "LuaSyncLoadResource: first param must be string");
            LuaDLL.lua_error(L);
            return 1;
        }
        string strResName = LuaDLL.lua_tostring(L, 1);

        // 第二个参数读取
        bool bKeepExist = true;
        // As in the async version, keepExist defaults to true and selects LoadResourceAndCleanUp.
        if (LuaDLL.lua_isboolean(L, 2))
        {
            bKeepExist = LuaDLL.lua_toboolean(L, 2);
        }

        UnityEngine.Object asset = null;

        if (bKeepExist)
        {
            asset = ResourceManager.LoadResourceAndCleanUp(strResName);
        }
        else
        {
            asset = ResourceManager.LoadResource(strResName);
        }

        // 返回结果
        if (null != asset)
        {
            string strType = asset.GetType().Name;
            LuaStatic.addGameObject2Lua(L, asset, strType);
        }
        else
        {
            Debug.LogWarning("LuaSyncLoadResource failed to load: " + strResName);
            LuaDLL.lua_pushnil(L);
        }

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PrintResourceCache(IntPtr L)
    {
        // Takes no arguments and returns nothing; output goes wherever ResourceManager prints.
        ResourceManager.PrintAllResources();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ClearResourceCache(IntPtr L)
    {
        // Unloads everything the ResourceManager holds; assets Lua still references may be
        // affected, so call it only when they are no longer needed.
        ResourceManager.UnloadAllResources();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetLoadingResourceCount(IntPtr L)
    {
        // Returns the loader's in-flight count as a Lua number.
        LuaDLL.lua_pushnumber(L, AssetUtility.ResourceManager.LoadingResourceCount);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetFileLoaderLowPriority(IntPtr L)
    {
        bool bLowPriority = LuaDLL.lua_toboolean(L, 1);

        // false maps to Normal and true to BelowNormal; a missing argument reads as false and so
        // restores Normal.
        AssetUtility.FileLoader.SetThreadPriority(bLowPriority == false ? System.Threading.ThreadPriority.Normal : System.Threading.ThreadPriority.BelowNormal);

        return 0;
    }
    #endregion

    #region 设置回调

    /// <summary>
    /// behavior结束时的回调函数
    /// </summary>
    private static OnBehaviorFinsh SetBehaviorOnFinishCallback(IntPtr L, int nCallBackIndex)
    {
        // Pins the Lua function at nCallBackIndex in the registry so the returned delegate can
        // call it after the current Lua call has ended.
        LuaDLL.lua_pushvalue(L, nCallBackIndex);
        int callbackRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, CSRefType.RefType_CS2Lua);
        OnBehaviorFinsh onFinish = (BehaviorFinishState FinishState) =>
        {
            if (null == wLua.L)
            {
                return;
            }
            // Clear releases the reference without calling Lua; any other state fetches the
            // function, unreferences it and calls it with the state as an integer, so the delegate
            // is usable for at most one finish.
            if (FinishState == BehaviorFinishState.Clear)
            {
                LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
            }
            else
            {
                // The function is fetched before the unref so it stays on the stack for Call even
                // though its registry slot is freed.
                LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                LuaDLL.lua_pushinteger(L, (int)FinishState);
                wLua.L.Call(1);
            }
        };

        return onFinish;
    }

    /// <summary>
    /// behavior执行中的回调函数
    /// </summary>
    private static OnBehaviorTick SetBehaviorOnTickCallback(IntPtr L, int nCallBackIndex)
    {
        // Unlike the finish callback, the reference is kept across calls and freed only when the
        // delegate is invoked with bEnd true.
        LuaDLL.lua_pushvalue(L, nCallBackIndex);
        int callbackRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, CSRefType.RefType_CS2Lua);
        OnBehaviorTick onTick = (bool bEnd) =>
        {
            if (wLua.L == null)
            {
                return false;
            }
            //如果bend为true，则清空这个回调的引用
            if (bEnd)
            {
                LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                return false;
            }
            // Calls the Lua function with no arguments and reads its result as the continue flag;
            // nil, false or no return value all stop the tick by returning false.
            LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
            wLua.L.Call(0);
            bool bContinue = LuaDLL.lua_toboolean(L, -1);
            LuaDLL.lua_pop(L, 1);
            return bContinue;
        };

        return onTick;
    }

    #endregion

    #region 执行move behavior

    /// <summary>
    /// Lua signature: (gameObject, subType, destPos, speed, projShadow, toGround, turnWhenMove[,
    /// onFinish]); the optional callback is argument 8. Returns nothing to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddMoveBehavior(IntPtr L)
    {
        int nNextParamIndex = 1;
        // gameobject
        if (!LuaDLL.lua_isuserdata(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddMoveBehavior: param {0} must be gameobject", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }

        IntPtr pObj = LuaDLL.lua_touserdata(L, nNextParamIndex);
        GameObject obj = null;

        object goobj = null;
        // If the userdata does not resolve to a C# object, a traceback is added and a Lua error is
        // raised.
        if (LuaStatic.GetObj(pObj, out goobj))
        {
            obj = (GameObject)goobj;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        // The object must carry an ECObjectComponent, otherwise the call ends with a Lua error.
        ECObjectComponent com = obj.GetComponent<ECObjectComponent>();
        if (com == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }
        //eSubType
        nNextParamIndex++;
        if (!LuaDLL.lua_isnumber(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddMoveBehavior: param {0} must be number(eSubType)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }

        // The Lua number is truncated through int before becoming the enum, so 2.7 becomes subtype
        // 2.
        BehaviorSubType eSubType = (BehaviorSubType)(int)LuaDLL.lua_tonumber(L, nNextParamIndex);
        // destpos
        nNextParamIndex++;
        if (!LuaDLL.lua_istable(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddMoveBehavior: param {0} must be vector3(destPos)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        // The destination must be passed as a Lua table; any other type raises the error above
        // before reading.
        Vector3 destPos = LuaStatic.ReadVector3FromLua(L, nNextParamIndex);
        // speed
        nNextParamIndex++;
        if (!LuaDLL.lua_isnumber(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddMoveBehavior: param {0} must be float(speed)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        float fSpeed = LuaDLL.lua_tofloat(L, nNextParamIndex);
        // proj_shadow
        nNextParamIndex++;
        if (!LuaDLL.lua_isboolean(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddMoveBehavior: param {0} must be boolean(proj_shadow)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        bool bProjShadow = LuaDLL.lua_toboolean(L, nNextParamIndex);
        // toground
        nNextParamIndex++;
        if (!LuaDLL.lua_isboolean(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddMoveBehavior: param {0} must be boolean(toground)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        bool bToground = LuaDLL.lua_toboolean(L, nNextParamIndex);

        nNextParamIndex++;
        if (!LuaDLL.lua_isboolean(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddMoveBehavior: param {0} must be boolean(turnWhenMove)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        bool bTurnWhenMove = LuaDLL.lua_toboolean(L, nNextParamIndex);

        nNextParamIndex++;
        // Presence is judged by stack height, so an explicit nil in the callback slot counts as
        // present and fails the function check below.
        bool bHasOnFinish = LuaDLL.lua_gettop(L) >= nNextParamIndex;
        if (bHasOnFinish && !LuaDLL.lua_isfunction(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddMoveBehavior: param {0} must be function(callback)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        OnBehaviorFinsh onFinish = null;
        if (bHasOnFinish)
        {
            onFinish = SetBehaviorOnFinishCallback(L, nNextParamIndex);
        }

        // onFinish is null when no callback was given, leaving the component with no finish
        // notification.
        com.AddMoveBehavior(eSubType, destPos, fSpeed, bProjShadow, bToground, bTurnWhenMove, onFinish);
        return 0;
    }

    /// <summary>
    /// Lua signature: (gameObject, subType, freefallDur, flyUpDown, destPos, speed, bSkillMove,
    /// bFreefallVertdown, jumpVertSpeed, jumpCount[, onFinish]); the optional callback is argument
    /// 11. Returns nothing to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ChangeHPMoveBehParam(IntPtr L)
    {
        int nNextParamIndex = 1;
        // gameobject
        if (!LuaDLL.lua_isuserdata(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("ChangeHPMoveBehParam: param {0} must be gameobject", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }

        IntPtr pObj = LuaDLL.lua_touserdata(L, nNextParamIndex);
        GameObject obj = null;

        object goobj = null;
        // Same object resolution as AddMoveBehavior: an unresolvable userdata raises a Lua error
        // with a traceback.
        if (LuaStatic.GetObj(pObj, out goobj))
        {
            obj = (GameObject)goobj;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        ECObjectComponent com = obj.GetComponent<ECObjectComponent>();
        if (com == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }
        //eSubType
        nNextParamIndex++;
        if (!LuaDLL.lua_isnumber(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("ChangeHPMoveBehParam: param {0} must be number(eSubType)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }

        BehaviorSubType eSubType = (BehaviorSubType)(int)LuaDLL.lua_tonumber(L, nNextParamIndex);
        //freefallDur
        nNextParamIndex++;
        if (!LuaDLL.lua_isnumber(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("ChangeHPMoveBehParam: param {0} must be number(freefallDur)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }

        float freefallDur = LuaDLL.lua_tofloat(L, nNextParamIndex);
        // fFlyUpDown
        nNextParamIndex++;
        if (!LuaDLL.lua_isnumber(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("ChangeHPMoveBehParam: param {0} must be number(nFlyUpDown)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }

        // Truncated through int like eSubType, so a fractional Lua number is cut toward zero
        // before becoming the enum.
        FlyUpDown nFlyUpDown = (FlyUpDown)(int)LuaDLL.lua_tonumber(L, nNextParamIndex);
        // destpos
        nNextParamIndex++;
        if (!LuaDLL.lua_istable(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("ChangeHPMoveBehParam: param {0} must be vector3(destPos)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        Vector3 destPos = LuaStatic.ReadVector3FromLua(L, nNextParamIndex);
        // speed
        nNextParamIndex++;
        if (!LuaDLL.lua_isnumber(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("ChangeHPMoveBehParam: param {0} must be float(speed)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        float fSpeed = LuaDLL.lua_tofloat(L, nNextParamIndex);
        // chan quan
        nNextParamIndex++;
        if (!LuaDLL.lua_isboolean(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("ChangeHPMoveBehParam: param {0} must be bool(bSkillMove)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        bool bSkillMove = LuaDLL.lua_toboolean(L, nNextParamIndex);
        // 坠落是否垂直向下
        nNextParamIndex++;
        if (!LuaDLL.lua_isboolean(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("ChangeHPMoveBehParam: param {0} must be bool(bFreefallVertdown)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        bool bFreefallVertdown = LuaDLL.lua_toboolean(L, nNextParamIndex);

        // 跳跃垂直速度
        nNextParamIndex++;
        if (!LuaDLL.lua_isnumber(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("ChangeHPMoveBehParam: param {0} must be float(JumpVertSpeed)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        float fJumpVertSpeed = LuaDLL.lua_tofloat(L, nNextParamIndex);

        // 跳跃次数
        nNextParamIndex++;
        if (!LuaDLL.lua_isnumber(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("ChangeHPMoveBehParam: param {0} must be int(JumpCount)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        // Jump count is read as an integer; the preceding check only requires a number, so a
        // fractional value is converted rather than rejected.
        int nJumpCount = LuaDLL.lua_tointeger(L, nNextParamIndex);

        // 回调
        nNextParamIndex++;
        // As in AddMoveBehavior, the callback counts as given whenever the stack reaches this
        // index, even if the value there is nil.
        bool bHasOnFinish = LuaDLL.lua_gettop(L) >= nNextParamIndex;
        if (bHasOnFinish && !LuaDLL.lua_isfunction(L, nNextParamIndex))
        {
            LuaDLL.lua_pushstring(L, string.Format("AddHPMoveBehavior: param {0} must be function(callback)", nNextParamIndex));
            LuaDLL.lua_error(L);
            return 1;
        }
        OnBehaviorFinsh onFinish = null;
        if (bHasOnFinish)
        {
            onFinish = SetBehaviorOnFinishCallback(L, nNextParamIndex);
        }
        nNextParamIndex++;

        // All ten parsed values are forwarded in the same order they were read from Lua, followed
        // by the optional finish delegate.
        com.ChangeHPMoveBehParam(eSubType, freefallDur, nFlyUpDown, destPos, fSpeed, bSkillMove, bFreefallVertdown, fJumpVertSpeed, nJumpCount, onFinish);


        return 0;
    }

    #endregion
}
