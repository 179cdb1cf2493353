using System;

/// <summary>
/// Lua registration of the scroll list API; LuaState.RegisterCSFuncs calls Register once per Lua
/// state. Its binding code is not in the first commit.
/// </summary>
public class GUIScrollList
{
    public static void Register(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [C]");
    }
}
