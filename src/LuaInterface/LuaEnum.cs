namespace LuaInterface
{
    using System;
/// <summary>
/// Lua bindings of the enum tables; its file is not in the first commit, so only the entry point that
/// Lua_Register calls is declared here.
/// </summary>
public class LuaEnum
{
	public static void Register(IntPtr L)
	{
		throw new System.NotImplementedException("pending: [C]");
	}
}
}
