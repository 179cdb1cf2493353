using LuaInterface;

/// <summary>
/// Holds the game's single Lua state. EntryPoint creates it at start; null until then (and after
/// shutdown), which the callers test.
/// </summary>
public static class wLua
{
    public static LuaState L;
}
