/*
 * Exposes a UIScrollList component to Lua. Each static function reads the component from Lua
 * argument 1 through Funcs.GetObj and raises a Lua error with a traceback when that yields
 * nothing. Otherwise it forwards to the matching property or method and pushes any result.
 * Register runs once per Lua state, stores that state in s_L, and builds the method table, the
 * __index proxy and the global class table. The event setters keep Lua functions as registry
 * references and wrap them in C# delegates that later run them through Call on s_L, so callbacks
 * only reach Lua after Register has set s_L.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Lua binding of the scroll list (UIScrollList in src/UIScrollList.cs); LuaState.RegisterCSFuncs calls
/// Register once per Lua state, after Lua_Register.SetMtLink. It builds mtUIScrollList / mtpUIScrollList
/// like the generated bindings, chains to mtpMonoBehaviour and publishes the global "UIScrollList". The
/// event fields (onUpdateItem, onClick, ...) take Lua functions.
/// </summary>
public class GUIScrollList
{
    // The Lua state the list was registered in; the Lua callbacks below run in it.
    static IntPtr s_L;

    // Calls the Lua function held by registry reference fref with the arguments that push() leaves
    // on the stack; an error is logged, not raised (the call comes from C#, not from Lua).
    static void Call(int fref, Action push, int nargs)
    {
        // Uses the state saved by Register; a delegate that fires while s_L is still zero is
        // dropped silently.
        IntPtr L = s_L;
        if (L == IntPtr.Zero)
            return;
        // Records the stack height so the settop below can drop whatever the call leaves,
        // including the error message after a failed pcall, and restore the stack as it was.
        int top = LuaDLL.lua_gettop(L);
        // Pushes the stored function, then push() adds nargs values above it; pcall needs exactly
        // this layout, function first and arguments after, and is asked for no results.
        LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, fref);
        push();
        if (LuaDLL.lua_pcall(L, nargs, 0, 0) != 0)
            Debug.LogError("UIScrollList callback: " + LuaDLL.lua_tostring(L, -1));
        // Runs on success and on failure alike, so a Lua callback that keeps failing can't grow
        // the stack on repeated events.
        LuaDLL.lua_settop(L, top);
    }

    /// <summary>
    /// A null GameObject reaches Lua as nil instead of as a wrapper around nothing.
    /// </summary>
    static void PushGameObject(IntPtr L, GameObject go)
    {
        if (go == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, go, "GameObject");
    }

    // Setters of the event fields take a Lua function (or nil to clear); the function gets the
    // delegate's arguments.
    static int Ref(IntPtr L)
    {
        // Anything but a function at argument 2, nil included, gives LUA_NOREF, which every event
        // setter takes as a request to clear the event.
        if (!LuaDLL.lua_isfunction(L, 2))
            return LUAREF.LUA_NOREF;
        // Copies the function to the top because the registry reference is taken from the top
        // value; argument 2 stays where it is.
        LuaDLL.lua_pushvalue(L, 2);
        return LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
    }
    /// <summary>
    /// Same dictionary instance as LuaStatic.objs, keyed by userdata address; get_isnil looks Lua
    /// objects up in it.
    /// </summary>
    public static readonly Dictionary<long, object> objs = LuaStatic.objs;
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_CellSize(IntPtr L)
    {
        // Every function below except get_isnil starts with this guard: argument 1 must resolve to
        // a UIScrollList, otherwise a traceback and a Lua error are raised.
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        LuaDLL.lua_pushinteger(L, obj.CellSize);
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_CellSize(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        obj.CellSize = LuaDLL.lua_tointeger(L, 2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_segment(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        LuaDLL.lua_pushinteger(L, obj.segment);
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_segment(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        obj.segment = LuaDLL.lua_tointeger(L, 2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_itemCount(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        LuaDLL.lua_pushinteger(L, obj.itemCount);
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_itemCount(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        obj.itemCount = LuaDLL.lua_tointeger(L, 2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_trim(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        LuaDLL.lua_pushboolean(L, obj.trim);
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_trim(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        obj.trim = LuaDLL.lua_toboolean(L, 2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int setCount(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        int a1 = LuaDLL.lua_tointeger(L, 2);
        obj.setCount(a1);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int getItem(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        int a1 = LuaDLL.lua_tointeger(L, 2);
        Transform r = obj.getItem(a1);
        // An optional string at argument 3 names the wrapper type the returned Transform gets in
        // Lua, "Transform" otherwise; a null item returns nil.
        if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "Transform");
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int forceUpdate(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        obj.forceUpdate();
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int forceMoved(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        obj.forceMoved();
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int getFirstIndex(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        int r = obj.getFirstIndex();
        LuaDLL.lua_pushinteger(L, r);
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int getFirstIndexRound(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        int r = obj.getFirstIndexRound();
        LuaDLL.lua_pushinteger(L, r);
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int setFirstIndex(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        int a1 = LuaDLL.lua_tointeger(L, 2);
        obj.setFirstIndex(a1);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int scrollToBegin(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        obj.scrollToBegin();
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int scrollToEnd(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        obj.scrollToEnd();
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int __towatch(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        // A fresh dumped map for each call, so nothing carries over from one watch dump to the
        // next.
        Dictionary<object, bool> dumped = new Dictionary<object, bool>();
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, obj, "UIScrollList", 0, dumped);
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_isnil(IntPtr L)
    {
        object o;
        // Looks up the userdata address of argument 1. An unknown address gives true. A known one
        // is compared as a UIScrollList so that type's == operator decides, which for a Unity
        // component also counts a destroyed one as null.
        if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIScrollList)o == null);
        else LuaDLL.lua_pushboolean(L, true);
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_onUpdateItem(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        int fref = Ref(L);
        if (fref == LUAREF.LUA_NOREF) obj.onUpdateItem = null;
        else obj.onUpdateItem = (item, idx) => Call(fref, () => { if (item == null) LuaDLL.lua_pushnil(s_L); else LuaStatic.addGameObject2Lua(s_L, item, "Transform"); LuaDLL.lua_pushinteger(s_L, idx); }, 2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_onClick(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        int fref = Ref(L);
        if (fref == LUAREF.LUA_NOREF) obj.onClick = null;
        else obj.onClick = go => Call(fref, () => PushGameObject(s_L, go), 1);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_onPress(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        int fref = Ref(L);
        if (fref == LUAREF.LUA_NOREF) obj.onPress = null;
        else obj.onPress = (go, state) => Call(fref, () => { PushGameObject(s_L, go); LuaDLL.lua_pushboolean(s_L, state); }, 2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_onDoubleClick(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        int fref = Ref(L);
        if (fref == LUAREF.LUA_NOREF) obj.onDoubleClick = null;
        else obj.onDoubleClick = go => Call(fref, () => PushGameObject(s_L, go), 1);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_onDrag(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        int fref = Ref(L);
        if (fref == LUAREF.LUA_NOREF) obj.onDrag = null;
        else obj.onDrag = (go, delta) => Call(fref, () => { PushGameObject(s_L, go); LuaStatic.WriteVector2ToLua(s_L, delta); }, 2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_onDragStart(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        int fref = Ref(L);
        if (fref == LUAREF.LUA_NOREF) obj.onDragStart = null;
        else obj.onDragStart = go => Call(fref, () => PushGameObject(s_L, go), 1);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_onDragEnd(IntPtr L)
    {
        UIScrollList obj = Funcs.GetObj(L, 1) as UIScrollList;
        if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
        int fref = Ref(L);
        if (fref == LUAREF.LUA_NOREF) obj.onDragEnd = null;
        else obj.onDragEnd = go => Call(fref, () => PushGameObject(s_L, go), 1);
        return 0;
    }
    public static void Register(IntPtr L)
    {
        // Kept for the event delegates, which fire from C# with no state argument; registering in
        // another state replaces it.
        s_L = L;
        // Starts the method table. Each setfield at -2 below stores one function in it, with
        // "unbind" mapped to LuaStatic.removeGameObjectFrameCache.
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushstdcallcfunction(L, get_CellSize); LuaDLL.lua_setfield(L, -2, "get_CellSize");
        LuaDLL.lua_pushstdcallcfunction(L, set_CellSize); LuaDLL.lua_setfield(L, -2, "set_CellSize");
        LuaDLL.lua_pushstdcallcfunction(L, get_segment); LuaDLL.lua_setfield(L, -2, "get_segment");
        LuaDLL.lua_pushstdcallcfunction(L, set_segment); LuaDLL.lua_setfield(L, -2, "set_segment");
        LuaDLL.lua_pushstdcallcfunction(L, get_itemCount); LuaDLL.lua_setfield(L, -2, "get_itemCount");
        LuaDLL.lua_pushstdcallcfunction(L, set_itemCount); LuaDLL.lua_setfield(L, -2, "set_itemCount");
        LuaDLL.lua_pushstdcallcfunction(L, get_trim); LuaDLL.lua_setfield(L, -2, "get_trim");
        LuaDLL.lua_pushstdcallcfunction(L, set_trim); LuaDLL.lua_setfield(L, -2, "set_trim");
        LuaDLL.lua_pushstdcallcfunction(L, setCount); LuaDLL.lua_setfield(L, -2, "setCount");
        LuaDLL.lua_pushstdcallcfunction(L, getItem); LuaDLL.lua_setfield(L, -2, "getItem");
        LuaDLL.lua_pushstdcallcfunction(L, forceUpdate); LuaDLL.lua_setfield(L, -2, "forceUpdate");
        LuaDLL.lua_pushstdcallcfunction(L, forceMoved); LuaDLL.lua_setfield(L, -2, "forceMoved");
        LuaDLL.lua_pushstdcallcfunction(L, getFirstIndex); LuaDLL.lua_setfield(L, -2, "getFirstIndex");
        LuaDLL.lua_pushstdcallcfunction(L, getFirstIndexRound); LuaDLL.lua_setfield(L, -2, "getFirstIndexRound");
        LuaDLL.lua_pushstdcallcfunction(L, setFirstIndex); LuaDLL.lua_setfield(L, -2, "setFirstIndex");
        LuaDLL.lua_pushstdcallcfunction(L, scrollToBegin); LuaDLL.lua_setfield(L, -2, "scrollToBegin");
        LuaDLL.lua_pushstdcallcfunction(L, scrollToEnd); LuaDLL.lua_setfield(L, -2, "scrollToEnd");
        LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
        LuaDLL.lua_pushstdcallcfunction(L, set_onUpdateItem); LuaDLL.lua_setfield(L, -2, "set_onUpdateItem");
        LuaDLL.lua_pushstdcallcfunction(L, set_onClick); LuaDLL.lua_setfield(L, -2, "set_onClick");
        LuaDLL.lua_pushstdcallcfunction(L, set_onPress); LuaDLL.lua_setfield(L, -2, "set_onPress");
        LuaDLL.lua_pushstdcallcfunction(L, set_onDoubleClick); LuaDLL.lua_setfield(L, -2, "set_onDoubleClick");
        LuaDLL.lua_pushstdcallcfunction(L, set_onDrag); LuaDLL.lua_setfield(L, -2, "set_onDrag");
        LuaDLL.lua_pushstdcallcfunction(L, set_onDragStart); LuaDLL.lua_setfield(L, -2, "set_onDragStart");
        LuaDLL.lua_pushstdcallcfunction(L, set_onDragEnd); LuaDLL.lua_setfield(L, -2, "set_onDragEnd");
        LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
        // Publishes the method table as mtUIScrollList, builds mtpUIScrollList as a table whose
        // __index is the method table, and pops back to the stack height at entry.
        LuaDLL.lua_pushvalue(L, -1);
        LuaDLL.lua_setglobal(L, "mtUIScrollList");
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushvalue(L, -2);
        LuaDLL.lua_setfield(L, -2, "__index");
        LuaDLL.lua_setglobal(L, "mtpUIScrollList");
        LuaDLL.lua_pop(L, 1);
        // Reloads the method table and gives it mtpMonoBehaviour as metatable, so a name missing
        // here is looked up through the MonoBehaviour binding.
        LuaDLL.lua_getglobal(L, "mtUIScrollList");
        LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
        LuaDLL.lua_setmetatable(L, -2);
        // The class table that becomes the global UIScrollList, carrying its name,
        // LuaStatic.GameObjectGC as __gc and __towatch.
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushstring(L, "UIScrollList");
        LuaDLL.lua_setfield(L, -2, "name");
        LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
        LuaDLL.lua_setfield(L, -2, "__gc");
        LuaDLL.lua_pushstdcallcfunction(L, __towatch);
        LuaDLL.lua_setfield(L, -2, "__towatch");
        // The stack is now method table, class table, new table G, then createcstable. Each
        // pushvalue -4 copies the value three slots below the top, so the three calls pass the
        // method table, the class table and G, in that order.
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_getglobal(L, "createcstable");
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pcall(L, 3, 0, 0);
        // Pops G and makes it the class table's metatable. The class table then goes to the
        // global, and the last pop removes the method table.
        LuaDLL.lua_setmetatable(L, -2);
        LuaDLL.lua_setglobal(L, "UIScrollList");
        LuaDLL.lua_pop(L, 1);
    }
}
