using System;
using System.Collections.Generic;
using LuaInterface;

public class LuaChatItemUtility
{
    internal static LuaL_Reg[] Lua_funcs;

    public LuaChatItemUtility()
    {
    }

    public static readonly Dictionary<long, object> objs = LuaStatic.objs;

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int PreProcessChatInput(IntPtr L)
    {
        // get data from Lua stack by correct type
        string msgContent = LuaDLL.lua_tostring(L, 1);

        // call real c# function with correct parameter
        string retValue = ECChatUtility.PreProcessChatInput(msgContent);

        // push back result to Lua stack
        LuaDLL.lua_pushstring(L, retValue);

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int InputToClient(IntPtr L)
    {
        // get data from Lua stack by correct type
        string msgContent = LuaDLL.lua_tostring(L, 1);

        // call real c# function with correct parameter
        LANRAREL.Common.Octets protocol = null;
        // Protocol starts as null, so when the call leaves it unset the script receives nil as its
        // second result.
        string retValue = ECChatUtility.InputToClient(msgContent, ref protocol);

        // push back result to Lua stack 
        LuaDLL.lua_pushstring(L, retValue);
        // Two values are always returned: the string, then either the Octets object or nil.
        if (protocol != null)
        {
            LuaStatic.addGameObject2Lua(L, protocol, "Octets");
        }
        else
        {
            LuaDLL.lua_pushnil(L);
        }

        return 2;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ServerToText(IntPtr L)
    {
        // get data from Lua stack by correct type
        var content = LuaDLL.lua_tostring(L, 1);
        // Argument 2 must be userdata that LuaStatic knows as an object. Anything else, including
        // nil, raises a Lua error.
        IntPtr ptr = LuaDLL.lua_touserdata(L, 2);
        LANRAREL.Common.Octets protocol = null;
        object value = null;
        if (LuaStatic.GetObj(ptr, out value))
        {
            // The cast assumes the stored object is an Octets. Any other type throws
            // InvalidCastException here, not a Lua error.
            protocol = (LANRAREL.Common.Octets)value;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            // lua_error does not return normally. The return below is never reached at run time
            // and exists only because C# needs one.
            LuaDLL.lua_error(L);
            return 1; // trick
        }

        // call real c# function with correct parameter
        string retValue = ECChatUtility.ServerToText(content, protocol);

        // push back result to Lua stack 
        LuaDLL.lua_pushstring(L, retValue);

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GenerateRichText(IntPtr L)
    {
        // get data from Lua stack by correct type
        var msgContent = LuaDLL.lua_tostring(L, 1);

        // call real c# function with correct parameter
        string retValue = ECChatUtility.GenerateRichText(msgContent);

        // push back result to Lua stack
        LuaDLL.lua_pushstring(L, retValue);

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GeneratePlainText(IntPtr L)
    {
        // get data from Lua stack by correct type
        var msgContent = LuaDLL.lua_tostring(L, 1);

        // call real c# function with correct parameter
        string retValue = ECChatUtility.GeneratePlainText(msgContent);

        // push back result to Lua stack
        LuaDLL.lua_pushstring(L, retValue);

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ClearItem(IntPtr L)
    {
        // get data from Lua stack by correct type
        var msgContent = LuaDLL.lua_tostring(L, 1);

        // call real c# function with correct parameter
        string retValue = ECChatUtility.ClearItem(msgContent);

        // push back result to Lua stack
        LuaDLL.lua_pushstring(L, retValue);

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ClearItemByType(IntPtr L)
    {
        // get data from Lua stack by correct type
        var msgContent = LuaDLL.lua_tostring(L, 1);
        // The item type arrives as a string, so a numeric Lua value becomes its text form.
        var itemType = LuaDLL.lua_tostring(L, 2);

        // call real c# function with correct parameter
        string retValue = ECChatUtility.ClearItemByType(msgContent, itemType);

        // push back result to Lua stack
        LuaDLL.lua_pushstring(L, retValue);

        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetMsgTable(IntPtr L)
    {
        // Both arguments are checked before any registry reference is made, so a bad second
        // argument leaves no reference behind.
        if (!LuaDLL.lua_istable(L, 1))
        {
            LuaStatic.traceback(L, "SetMsgTable #2 must be a table");
            LuaDLL.lua_error(L);
            return 1; // trick
        }

        if (!LuaDLL.lua_istable(L, 2))
        {
            LuaStatic.traceback(L, "SetMsgTable #3 must be a table");
            LuaDLL.lua_error(L);
            return 1; // trick
        }

        // The table is copied to the top first, so the reference is taken on the copy and argument
        // 1 stays on the stack.
        LuaDLL.lua_pushvalue(L, 1);
        // The returned integers are registry references, and ECChatUtility keeps them. The tables
        // stay alive in Lua until those references are released.
        int chatTab = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);

        // The order matters: chat table first, insert table second, matching SetMsgTable's
        // parameters.
        LuaDLL.lua_pushvalue(L, 2);
        int insertTab = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);

        ECChatUtility.SetMsgTable(chatTab, insertTab);

        return 0;
    }

    public static void Register(IntPtr L)
    {
        // Registering replaces the static array, so the delegates that native Lua calls back into
        // stay referenced for as long as the class holds them.
        Lua_funcs = new LuaL_Reg[]
        {
            new LuaL_Reg("PreProcessChatInput", new LuaCSFunction(PreProcessChatInput)),
            new LuaL_Reg("InputToClient", new LuaCSFunction(InputToClient)),
            new LuaL_Reg("ServerToText", new LuaCSFunction(ServerToText)),
            new LuaL_Reg("GenerateRichText", new LuaCSFunction(GenerateRichText)),
            new LuaL_Reg("GeneratePlainText", new LuaCSFunction(GeneratePlainText)),
            new LuaL_Reg("ClearItem", new LuaCSFunction(ClearItem)),
            new LuaL_Reg("ClearItemByType", new LuaCSFunction(ClearItemByType)),
            new LuaL_Reg("SetMsgTable", new LuaCSFunction(SetMsgTable)),
        };
        // Lua scripts see these functions under the global table name ECChatUtility, not under
        // this class name.
        LuaL_Reg.LuaL_SetFuncs(L, "ECChatUtility", Lua_funcs);
    }
}
