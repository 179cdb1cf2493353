namespace LuaInterface
{
    /// <summary>
    /// Kinds of registry references, passed to LuaStatic.lua_ref (which keeps them for bookkeeping
    /// only): a Lua value referenced from C#.
    /// </summary>
    public sealed class CSRefType
    {
        public const int RefType_CS2Lua = 1;
    }

    /// <summary>
    /// Kinds of Lua values referenced from C#.
    /// </summary>
    public sealed class LuaValueType
    {
        public const int UserData = 2;
    }

    /// <summary>
    /// Reference kinds: a table reference that is dropped once used.
    /// </summary>
    public sealed class LUA_REFTYPE
    {
        public const int REFTYPE_DROPTABLE = 3;
    }
}
