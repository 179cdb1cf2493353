/*
 * Exposes a UnityEngine.TextAsset to Lua through static callbacks that take the wrapped asset as
 * argument 1, check it, and push one result. Register builds the method table, publishes it as
 * global mtTextAsset and wraps it in mtpTextAsset, whose __index points at it. SetMtLink must run
 * after Register, once mtpObject and createcstable exist, so that lookups missing from mtTextAsset
 * fall through to the Object methods and the global TextAsset class table is built.
 */
using UnityEngine;
using System;

using LuaInterface;
using System.Collections.Generic;
namespace LuaInterface
{
public class LuaTextAsset
{
  public LuaTextAsset()
  {
  }
  /// <summary>
  /// Same dictionary instance as LuaStatic.objs, so entries added elsewhere are seen here; keys are
  /// userdata addresses widened to long.
  /// </summary>
  public static readonly System.Collections.Generic.Dictionary<long, System.Object> objs = LuaStatic.objs;
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_bytes (IntPtr L)
  {
      

      UnityEngine.TextAsset o = Funcs.GetObj(L, 1) as UnityEngine.TextAsset;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          // lua_error raises the Lua error and does not return; the return after it only satisfies
          // the compiler.
          LuaDLL.lua_error(L);

          return 1;
      }

      if (o.bytes != null)
      {
          ByteArray t = new ByteArray(o.bytes);

          LuaStatic.addGameObject2Lua(L, t, "ByteArray");
      }
      else
      {
          // Null bytes go through the same push helper with no object and an empty type name.
          LuaStatic.addGameObject2Lua(L, null, string.Empty);
      }
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_text (IntPtr L)
  {
      

      UnityEngine.TextAsset o = Funcs.GetObj(L, 1) as UnityEngine.TextAsset;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      LuaDLL.lua_pushstring(L, o.text);
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int __towatch (IntPtr L)
  {
      

      UnityEngine.TextAsset o = Funcs.GetObj(L, 1) as UnityEngine.TextAsset;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      var t = new Dictionary<object, bool> ();
      LuaDLL.lua_newtable(L);
      LuaDump.DumpValue(L, o, "TextAsset", 0, t);

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_isnil (IntPtr L)
  {
      IntPtr p = LuaDLL.lua_touserdata(L, 1);
      
      UnityEngine.TextAsset o = null;


      System.Object obj = null;

      // A missing entry counts as nil; a found entry is compared with Unity's overloaded ==, so a
      // destroyed asset also reports true.
      if (objs.TryGetValue(p.ToInt64(), out obj))
      {
          o = (UnityEngine.TextAsset)obj;

          LuaDLL.lua_pushboolean(L, o == null);
      }
      else
      {
          LuaDLL.lua_pushboolean(L, true);
      }

      return 1;
  }
  public static void Register (IntPtr L)
  {
      
      LuaDLL.lua_newtable(L);

      LuaDLL.lua_pushstdcallcfunction(L, get_bytes);

      LuaDLL.lua_setfield(L, -2, "get_bytes");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_text);

      LuaDLL.lua_setfield(L, -2, "get_text");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_isnil);

      LuaDLL.lua_setfield(L, -2, "get_isnil");
      

      LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
      LuaDLL.lua_setfield(L, -2, "unbind");

      
      
      // Stack holds the method table twice; setglobal pops the copy, leaving the table for the
      // __index wrapper below and the final pop.
      LuaDLL.lua_pushvalue(L, -1);

      LuaDLL.lua_setglobal(L, "mtTextAsset");


      LuaDLL.lua_newtable(L);

      LuaDLL.lua_pushvalue(L, -2);
      LuaDLL.lua_setfield(L, -2, "__index");


      LuaDLL.lua_setglobal(L, "mtpTextAsset");


      LuaDLL.lua_pop(L, 1);
  }
  public static void SetMtLink(IntPtr L)
  {
      LuaDLL.lua_getglobal(L, "mtTextAsset");
      LuaDLL.lua_getglobal(L, "mtpObject");

      LuaDLL.lua_setmetatable(L, -2);
      
      LuaDLL.lua_newtable(L);


      LuaDLL.lua_pushstring(L, "TextAsset");
      LuaDLL.lua_setfield(L, -2, "name");


      LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
      LuaDLL.lua_setfield(L, -2, "__gc");

      LuaDLL.lua_pushstdcallcfunction(L, LuaTextAsset.__towatch);
      LuaDLL.lua_setfield(L, -2, "__towatch");


      LuaDLL.lua_newtable(L);

      LuaDLL.lua_getglobal(L, "createcstable");

      // Each push at -4 copies the next of method table, meta table and class table, so
      // createcstable receives them in that order; pcall consumes the function and its three
      // arguments.
      LuaDLL.lua_pushvalue(L, -4);
      LuaDLL.lua_pushvalue(L, -4);
      LuaDLL.lua_pushvalue(L, -4);

      LuaDLL.lua_pcall(L, 3, 0, 0);

      // Gives the class table its meta table (popping it), then stores the class as global
      // TextAsset and pops mtTextAsset, leaving the stack as it began.
      LuaDLL.lua_setmetatable(L, -2);

      LuaDLL.lua_setglobal(L, "TextAsset");

      LuaDLL.lua_pop(L, 1);
  }
}
}
