/*
 * Bridges a profiler between C#, Lua and a native library. QProfilerRecord keeps Lua registry
 * references to profiler functions read from a Lua table and calls them on the Lua state.
 * QProfilerUtil starts and stops the native profiler and, each frame, opens a record in Update and
 * closes it in LateUpdate before passing the frame number to native code. Both classes are lazily
 * created singletons, and every public QProfilerUtil method except Instance does nothing unless
 * CheckModuleActive passes.
 */
using System;
using System.Runtime.InteropServices;
using LuaInterface;

public class QProfilerRecord
{
    static QProfilerRecord instance = null;

    public bool QProfilerEnable = false;

    /// <summary>
    /// These are registry keys of the Lua functions, and each stays -1 until InitProfilerRecord
    /// stores a reference for it.
    /// </summary>
    public int refIncFunckey = -1;
    public int refAddFuncKey = -1;
    public int refBeginProfilerFrame = -1;
    public int refEndProfilerFrame = -1;
    public int refGrapLuaStatRecord = -1;
    public int refEnableQProfiler = -1;

    public static int GetGlobalTimerCount()    {        return EntryPoint.Instance.GetGlobalTimerCount();    }
    public static int GetGlobalLateTimerCount()    {        return EntryPoint.Instance.GetGlobalLateTimerCount();    }
    public static int GetBindUserdataCount()    {        return LuaInterface.Funcs.GetBindUserDataCount();    }
    public static int GetCurrentResCacheCount()    {        return ResCacheMan.Instance.CurCacheCount;    }
    public static int GetCurrentFxCacheCount()    {         return 0;  	}
    public static int GetCurrentECOCCount()    { return 0; }

    public static QProfilerRecord GetInstance()
    {
        if (instance == null)
        {
            instance = new QProfilerRecord();
        }
        return instance;
    }
	
    public void GrabCSStatRecord(IntPtr L)
    {
    }

    public void BeginProfilerRecord(IntPtr L)
    {
        // Pushes the referenced function from the registry and calls it with no arguments. L must
        // be the same state as wLua.L, which performs the call.
        LuaInterface.LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, refBeginProfilerFrame);
        wLua.L.Call(0);
    }

    public void EndProfilerRecord(IntPtr L)
    {
        LuaInterface.LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, refEndProfilerFrame);
        wLua.L.Call(0);
    }


    public void IncProfilerItem(IntPtr L, string profilerName, string profilerInfoKey, int value)
    {
        LuaInterface.LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, refIncFunckey);
        LuaInterface.LuaDLL.lua_pushstring(L, profilerName);
        LuaInterface.LuaDLL.lua_pushstring(L, profilerInfoKey);
        LuaInterface.LuaDLL.lua_pushinteger(L, value);

        // The argument count passed to Call matches the values pushed after the function: two
        // strings and an integer make 3.
        wLua.L.Call(3);
    }

    public void AddProfilerItem(IntPtr L, string profilerName, string profilerInfoKey)
    {
        LuaInterface.LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, refAddFuncKey);
        LuaInterface.LuaDLL.lua_pushstring(L, profilerName);
        LuaInterface.LuaDLL.lua_pushstring(L, profilerInfoKey);

        wLua.L.Call(2);
    }

    public void EnableQProfiler(IntPtr L ,bool enable)
    {
        // Unchanged states are skipped, so the Lua function runs only on a real switch; a second
        // EnableQProfiler(true) does nothing.
        if (QProfilerEnable == enable)
        {
            return;
        }

        QProfilerEnable = enable;

        LuaInterface.LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, refEnableQProfiler);
        LuaInterface.LuaDLL.lua_pushboolean(L,enable);

        wLua.L.Call(1);
    }

    public void GrabLuaStatRecord(IntPtr L)
    {
        LuaInterface.LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, refGrapLuaStatRecord);
        wLua.L.Call(0);
    }
	
    int QuickGetFuncRef( IntPtr L , string funcName)
    {
        int refkey = -1;

        // Pushes the named field of the value on top of the stack and stores it in the registry
        // through LuaStatic.lua_ref, which returns the key.
        LuaInterface.LuaDLL.lua_getfield(L, -1, funcName);
        refkey = LuaInterface.LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);

        return refkey;
    }

    public void InitProfilerRecord(IntPtr L)
    {
		// The table must be on top of the stack, because every lookup indexes -1. The saved top is
		// restored afterwards, so the stack height ends as it began.
		int top = LuaInterface.LuaDLL.lua_gettop(L);  
        refBeginProfilerFrame = QuickGetFuncRef(L,"BeginProfilerFrame");
        refEndProfilerFrame = QuickGetFuncRef(L, "EndProfilerFrame");
 		refIncFunckey = QuickGetFuncRef(L, "IncProfilerItem");
        refAddFuncKey = QuickGetFuncRef(L, "AddProfilerItem");
        refEnableQProfiler = QuickGetFuncRef(L, "EnableQProfiler");

        LuaInterface.LuaDLL.lua_settop(L,top);
    }

    public void UpdateFrameCSProfilerRecord()
    {
        
        IntPtr L = wLua.L.L;        
        GrabCSStatRecord(L);
    }
 

}

public class QProfilerUtil
{
    const string IMPORT_NAME    = "AngelicaMobile";
    public bool m_QProfilerEnable = false;

    static QProfilerUtil instance = null;

	[DllImport(IMPORT_NAME, EntryPoint = "exp_lua_qprofiler_update")]
	public static extern void exp_lua_qprofiler_update(int framecount);  
		
	[DllImport(IMPORT_NAME, EntryPoint = "exp_lua_qprofiler_init")]
	public static extern bool exp_lua_qprofiler_init(bool bAsync);  
		
	[DllImport(IMPORT_NAME, EntryPoint = "exp_lua_qprofiler_shudown")]
	public static extern void exp_lua_qprofiler_shudown();  
	
    public static QProfilerUtil Instance()
    {
        if (instance == null)
        {
            instance = new QProfilerUtil();
        }
        return instance;
    }

    /// <summary>
    /// Both an EntryPoint instance and its EnableQProfilerModule flag are required for this to
    /// return true.
    /// </summary>
    public bool CheckModuleActive()    {        return (EntryPoint.Instance && EntryPoint.Instance.EnableQProfilerModule);    }

    public void UpdateQProfiler() 
    {
        if (!CheckModuleActive())
        {
            return;
        }

        if (!m_QProfilerEnable)
        {
            return;
        }

        // Opens the frame record, which LateUpdateQProfiler closes.
        QProfilerRecord.GetInstance().BeginProfilerRecord(wLua.L.L);
    }

    public void LateUpdateQProfiler()
    {
        if (!CheckModuleActive())
        {
            return;
        }

        if (!m_QProfilerEnable)
        {
            return;
        }

        // C# stats are gathered before the Lua frame is ended, and then the native side receives
        // Time.frameCount.
        QProfilerRecord.GetInstance().UpdateFrameCSProfilerRecord();
        QProfilerRecord.GetInstance().EndProfilerRecord(wLua.L.L);
        exp_lua_qprofiler_update(UnityEngine.Time.frameCount);
    }

    public void QProfilerStart(bool bAsyncWait)
    {
        if (!CheckModuleActive())
        {
            return;
        }

        // Only a successful native init turns on the Lua side and the per-frame calls, and on
        // failure no state changes.
        if (exp_lua_qprofiler_init(bAsyncWait))
        {
            QProfilerRecord.GetInstance().EnableQProfiler(wLua.L.L, true);
            m_QProfilerEnable = true;
        }
        
    }

    public void QProfilerStop()
    {
        if (!CheckModuleActive())
        {
            return;
        }

        // The native shutdown runs whether or not a start succeeded, and EnableQProfiler then
        // skips the Lua call if the profiler is already off.
        exp_lua_qprofiler_shudown();
        QProfilerRecord.GetInstance().EnableQProfiler(wLua.L.L, false);
        m_QProfilerEnable = false;
    }
}
