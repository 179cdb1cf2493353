/*
 * Exposes UnityEngine.TextMesh properties to Lua as paired get_/set_ callbacks plus get_isnil,
 * unbind and a __towatch debug dump. Every callback resolves argument 1 through Funcs.GetObj and
 * raises a Lua error with a traceback when it is not a TextMesh; getters push one value and return
 * 1, setters read argument 2 and return 0. Enum properties travel as integers, floats as Lua
 * numbers, and Font and Color go through addGameObject2Lua as wrapped objects. Register must run
 * before SetMtLink, which chains mtTextMesh to mtpComponent and builds the global TextMesh class
 * table through the Lua function createcstable.
 */
using UnityEngine;
using System;

using LuaInterface;
using System.Collections.Generic;
namespace LuaInterface
{
public class LuaTextMesh
{
  public LuaTextMesh()
  {
  }
  /// <summary>
  /// Shared with LuaStatic.objs; get_isnil reads the userdata address here directly instead of
  /// going through Funcs.GetObj.
  /// </summary>
  public static readonly Dictionary<long, object> objs = LuaStatic.objs;
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_text (IntPtr L)
  {
      

      // The as cast yields null both for a missing object and for an object of another type, so
      // both take the error path.
      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          // lua_error raises the error and does not return to this method; the return 1 after it
          // only satisfies the compiler.
          LuaDLL.lua_error(L);

          return 1;
      }

      LuaDLL.lua_pushstring(L, o.text);
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int set_text (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // Argument 2 is not type-checked: the value is whatever lua_tostring yields, with a number
      // converted to its string form.
      o.text = LuaDLL.lua_tostring(L, 2);
      

      return 0;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_font (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // A missing font is pushed through the same helper with no object and an empty type name
      // instead of a Font wrapper.
      if (o.font == null)
      {
          LuaStatic.addGameObject2Lua(L, null, string.Empty);
      }
      else
      {
          LuaStatic.addGameObject2Lua(L, o.font, "Font");
      }
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int set_font (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // Both an absent argument and an explicit nil clear the font; any other value is cast
      // straight to Font, so a non-Font object throws InvalidCastException.
      if (!LuaDLL.lua_isnoneornil(L, 2))
      {
          o.font = (UnityEngine.Font)Funcs.GetObj(L, 2);
      }
      else
      {
          o.font = null;
      }
      

      return 0;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_fontSize (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // fontSize is an int and goes out as a Lua integer; in Unity a size of 0 means the font's
      // own default size.
      LuaDLL.lua_pushinteger(L, o.fontSize);
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int set_fontSize (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // lua_tointeger gives 0 for a non-numeric argument, so a wrong type sets the size to 0
      // rather than failing.
      o.fontSize = LuaDLL.lua_tointeger(L, 2);
      

      return 0;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_fontStyle (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // Enums cross as their underlying integer, e.g. FontStyle.Bold becomes 1; the setter casts
      // the integer back without checking that it names a defined member.
      LuaDLL.lua_pushinteger(L, (int)o.fontStyle);
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int set_fontStyle (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      o.fontStyle = (UnityEngine.FontStyle)LuaDLL.lua_tointeger(L, 2);
      

      return 0;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_offsetZ (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // The float is widened to a Lua number and the setter narrows it back with a (float) cast,
      // so 0.1 set from Lua reads back as 0.100000001490116.
      LuaDLL.lua_pushnumber(L, o.offsetZ);
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int set_offsetZ (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // Narrowing keeps about 7 significant digits; a value beyond float range becomes infinity.
      o.offsetZ = (float)LuaDLL.lua_tonumber(L, 2);
      

      return 0;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_alignment (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      LuaDLL.lua_pushinteger(L, (int)o.alignment);
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int set_alignment (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // Same integer mapping as get_alignment: 0 is TextAlignment.Left, 1 Center, 2 Right.
      o.alignment = (UnityEngine.TextAlignment)LuaDLL.lua_tointeger(L, 2);
      

      return 0;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_anchor (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      LuaDLL.lua_pushinteger(L, (int)o.anchor);
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int set_anchor (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // TextAnchor runs from 0 for UpperLeft to 8 for LowerRight, row by row, matching get_anchor.
      o.anchor = (UnityEngine.TextAnchor)LuaDLL.lua_tointeger(L, 2);
      

      return 0;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_characterSize (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      LuaDLL.lua_pushnumber(L, o.characterSize);
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int set_characterSize (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      o.characterSize = (float)LuaDLL.lua_tonumber(L, 2);
      

      return 0;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_lineSpacing (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      LuaDLL.lua_pushnumber(L, o.lineSpacing);
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int set_lineSpacing (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      o.lineSpacing = (float)LuaDLL.lua_tonumber(L, 2);
      

      return 0;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_tabSize (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      LuaDLL.lua_pushnumber(L, o.tabSize);
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int set_tabSize (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // tabSize is a float property here, so it goes through lua_tonumber and a (float) cast like
      // characterSize and lineSpacing.
      o.tabSize = (float)LuaDLL.lua_tonumber(L, 2);
      

      return 0;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_richText (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      LuaDLL.lua_pushboolean(L, o.richText);
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int set_richText (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // lua_toboolean treats only nil and false as false, so 0 or an empty string enables rich
      // text.
      o.richText = LuaDLL.lua_toboolean(L, 2);
      

      return 0;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_color (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // o.color returns a copy of the struct, which is boxed for the push, so edits to it in Lua
      // reach the mesh only through set_color.
      LuaStatic.addGameObject2Lua(L, o.color, "Color");
      

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int set_color (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      if (!LuaDLL.lua_isnoneornil(L, 2))
      {
          o.color = (UnityEngine.Color)Funcs.GetObj(L, 2);
      }
      else
      {
          // nil or an absent argument resets to new Color(), which is (0,0,0,0): fully transparent
          // black.
          o.color = new UnityEngine.Color ();
      }
      

      return 0;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int __towatch (IntPtr L)
  {
      

      UnityEngine.TextMesh o = Funcs.GetObj(L, 1) as UnityEngine.TextMesh;

      if (o == null)
      {
          LuaStatic.traceback(L, "nullobj call");
          LuaDLL.lua_error(L);

          return 1;
      }

      // Each dump starts with an empty visited map and a new table pushed just before the
      // DumpValue call.
      var t = new Dictionary<object, bool> ();
      LuaDLL.lua_newtable(L);
      LuaDump.DumpValue(L, o, "TextMesh", 0, t);

      return 1;
  }
  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  public static int get_isnil (IntPtr L)
  {
      IntPtr p = LuaDLL.lua_touserdata(L, 1);
      
      UnityEngine.TextMesh o = null;


      System.Object obj = null;

      // The userdata address is the key; with no entry the object is reported as nil, and a found
      // one is checked with Unity's overloaded ==, which is also true for a destroyed component.
      if (objs.TryGetValue(p.ToInt64(), out obj))
      {
          o = (UnityEngine.TextMesh)obj;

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
      
      // Builds the method table that getters and setters are looked up in; each pushed function is
      // popped into a field of the table at -2.
      LuaDLL.lua_newtable(L);

      LuaDLL.lua_pushstdcallcfunction(L, get_text);

      LuaDLL.lua_setfield(L, -2, "get_text");
      
      LuaDLL.lua_pushstdcallcfunction(L, set_text);

      LuaDLL.lua_setfield(L, -2, "set_text");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_font);

      LuaDLL.lua_setfield(L, -2, "get_font");
      
      LuaDLL.lua_pushstdcallcfunction(L, set_font);

      LuaDLL.lua_setfield(L, -2, "set_font");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_fontSize);

      LuaDLL.lua_setfield(L, -2, "get_fontSize");
      
      LuaDLL.lua_pushstdcallcfunction(L, set_fontSize);

      LuaDLL.lua_setfield(L, -2, "set_fontSize");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_fontStyle);

      LuaDLL.lua_setfield(L, -2, "get_fontStyle");
      
      LuaDLL.lua_pushstdcallcfunction(L, set_fontStyle);

      LuaDLL.lua_setfield(L, -2, "set_fontStyle");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_offsetZ);

      LuaDLL.lua_setfield(L, -2, "get_offsetZ");
      
      LuaDLL.lua_pushstdcallcfunction(L, set_offsetZ);

      LuaDLL.lua_setfield(L, -2, "set_offsetZ");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_alignment);

      LuaDLL.lua_setfield(L, -2, "get_alignment");
      
      LuaDLL.lua_pushstdcallcfunction(L, set_alignment);

      LuaDLL.lua_setfield(L, -2, "set_alignment");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_anchor);

      LuaDLL.lua_setfield(L, -2, "get_anchor");
      
      LuaDLL.lua_pushstdcallcfunction(L, set_anchor);

      LuaDLL.lua_setfield(L, -2, "set_anchor");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_characterSize);

      LuaDLL.lua_setfield(L, -2, "get_characterSize");
      
      LuaDLL.lua_pushstdcallcfunction(L, set_characterSize);

      LuaDLL.lua_setfield(L, -2, "set_characterSize");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_lineSpacing);

      LuaDLL.lua_setfield(L, -2, "get_lineSpacing");
      
      LuaDLL.lua_pushstdcallcfunction(L, set_lineSpacing);

      LuaDLL.lua_setfield(L, -2, "set_lineSpacing");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_tabSize);

      LuaDLL.lua_setfield(L, -2, "get_tabSize");
      
      LuaDLL.lua_pushstdcallcfunction(L, set_tabSize);

      LuaDLL.lua_setfield(L, -2, "set_tabSize");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_richText);

      LuaDLL.lua_setfield(L, -2, "get_richText");
      
      LuaDLL.lua_pushstdcallcfunction(L, set_richText);

      LuaDLL.lua_setfield(L, -2, "set_richText");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_color);

      LuaDLL.lua_setfield(L, -2, "get_color");
      
      LuaDLL.lua_pushstdcallcfunction(L, set_color);

      LuaDLL.lua_setfield(L, -2, "set_color");
      
      
      LuaDLL.lua_pushstdcallcfunction(L, get_isnil);

      LuaDLL.lua_setfield(L, -2, "get_isnil");
      

      // unbind uses the shared LuaStatic.removeGameObjectFrameCache rather than a
      // TextMesh-specific handler.
      LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
      LuaDLL.lua_setfield(L, -2, "unbind");

      
      
      // Stack goes [mt] to [mt, mt], setglobal pops the copy back to [mt]; then a new table gets
      // __index = mt and is stored as mtpTextMesh, leaving [mt] for the pop below, so the stack
      // ends as it began.
      LuaDLL.lua_pushvalue(L, -1);

      LuaDLL.lua_setglobal(L, "mtTextMesh");


      LuaDLL.lua_newtable(L);

      LuaDLL.lua_pushvalue(L, -2);
      LuaDLL.lua_setfield(L, -2, "__index");


      LuaDLL.lua_setglobal(L, "mtpTextMesh");


      LuaDLL.lua_pop(L, 1);
  }
  public static void SetMtLink(IntPtr L)
  {
      LuaDLL.lua_getglobal(L, "mtTextMesh");
      // Setting mtpComponent as the metatable makes lookups not found in mtTextMesh fall through
      // to the Component entries; mtpComponent must already be set up by its own Register, or nil
      // is set and the chain is lost.
      LuaDLL.lua_getglobal(L, "mtpComponent");

      LuaDLL.lua_setmetatable(L, -2);
      
      LuaDLL.lua_newtable(L);


      LuaDLL.lua_pushstring(L, "TextMesh");
      LuaDLL.lua_setfield(L, -2, "name");


      LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
      LuaDLL.lua_setfield(L, -2, "__gc");

      LuaDLL.lua_pushstdcallcfunction(L, LuaTextMesh.__towatch);
      LuaDLL.lua_setfield(L, -2, "__towatch");


      LuaDLL.lua_newtable(L);

      LuaDLL.lua_getglobal(L, "createcstable");

      // With [mt, meta, cls, createcstable] on the stack, each pushvalue at -4 reaches one slot
      // further up as the stack grows, so the call is createcstable(mt, meta, cls); pcall removes
      // the function and arguments and keeps no results.
      LuaDLL.lua_pushvalue(L, -4);
      LuaDLL.lua_pushvalue(L, -4);
      LuaDLL.lua_pushvalue(L, -4);

      LuaDLL.lua_pcall(L, 3, 0, 0);

      // Sets meta as the class table's metatable (popping meta), then stores the class as global
      // TextMesh and pops mtTextMesh.
      LuaDLL.lua_setmetatable(L, -2);

      LuaDLL.lua_setglobal(L, "TextMesh");

      LuaDLL.lua_pop(L, 1);
  }
}
}
