/*
 * Routes Unity log messages into the Lua function OnUnityLog and lets two Shift key combinations
 * call Lua toggle functions. Instance creates the component on first access; its Awake keeps it
 * across scene loads and registers ProcessExceptionReport with two log callback sources. Each
 * message is preprocessed and passed to Log, which buffers it in a static list while wLua.L is
 * null and, once wLua.L is set, replays the buffer in order before the new message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class ECDebug : MonoBehaviour
{
  public ECDebug()
  {
  }

  static ECDebug m_instance;

  struct LogMessage
  {
    public LogType type;
    public string str;
  }

  static List<LogMessage> ms_savedLog = new List<LogMessage>();

  public static void init()
  {
    // Reading Instance creates the component on the first call, which runs Awake and registers the
    // callbacks.
    if (ECDebug.Instance == null)
      throw new Exception("failed to initialize");
  }

  public static ECDebug Instance
  {
    get
    {
      if (m_instance == null)
        m_instance = new GameObject("ECDebug").AddComponent<ECDebug>();
      return m_instance;
    }
  }

  private void ProcessExceptionReport(string condition, string stackTrace, LogType type)
  {
    ECUnityHelper.PreprocessLog(ref condition, ref stackTrace, ref type);

    if (type == LogType.Log)
    {
      Log(type, condition);
    }
    else if (type == LogType.Warning)
    {
      Log(type, condition);
    }
    else
    {
      Log(type, condition);
      Log(type, stackTrace);
    }
  }

  void Awake()
  {
    DontDestroyOnLoad(gameObject);
    ECUnityHelper.RegisterLogCallback(ProcessExceptionReport);
    BuglyAgent.RegisterLogCallback(ProcessExceptionReport);
  }

  void Update()
  {
    if (Input2.GetKeyDown(KeyCode.BackQuote) && Input2.GetKey(KeyCode.LeftShift))
    {
      IntPtr L = wLua.L.L;
      LuaDLL.lua_checkstack(L, 5);

      LuaDLL.lua_getglobal(L, "ToggleDebugConsole");
      if (LuaDLL.lua_isfunction(L, -1))
      {
        wLua.L.Call(0);
      }
      else
      {
        LuaDLL.lua_pop(L, 1);
      }
    }

    if (Input2.GetKeyDown(KeyCode.N) && Input2.GetKey(KeyCode.LeftShift))
    {
      IntPtr L = wLua.L.L;
      LuaDLL.lua_checkstack(L, 5);

      LuaDLL.lua_getglobal(L, "ToggleNetworkDebug");
      if (LuaDLL.lua_isfunction(L, -1))
      {
        wLua.L.Call(0);
      }
      else
      {
        LuaDLL.lua_pop(L, 1);
      }
    }
  }

  static void SaveLog(LogType type, string str)
  {
    LogMessage msg = new LogMessage();
    msg.type = type;
    msg.str = str;
    ms_savedLog.Add(msg);
  }

  static bool RawLog(LogType type, string str)
  {
    IntPtr L = wLua.L.L;
    LuaDLL.lua_checkstack(L, 5);

    LuaDLL.lua_getglobal(L, "OnUnityLog");
    if (LuaDLL.lua_isfunction(L, -1))
    {
      LuaDLL.lua_pushinteger(L, (int)type);
      LuaDLL.lua_pushstring(L, str);
      wLua.L.Call(2);
      return true;
    }
    else
    {
      LuaDLL.lua_pop(L, 1);
      return false;
    }
  }

  static void Log(LogType type, string str)
  {
    if (wLua.L == null)
    {
      // the log is logged to async buffer
      SaveLog(type, str);
    }
    else
    {
      // Has been initialized
      if (ms_savedLog.Count > 0)
      {
        foreach (LogMessage msg in ms_savedLog)
        {
          // Write all the old log messages
          if (!RawLog(msg.type, msg.str))
          {
            // Failed, save it again
            SaveLog(type, str);
            return;
          }
        }

        ms_savedLog.Clear();
      }

      if (!RawLog(type, str))
      {
        // Failed, save it
        SaveLog(type, str);
      }
    }
  }
}
