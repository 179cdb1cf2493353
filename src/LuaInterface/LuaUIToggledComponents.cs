namespace LuaInterface
{
    using System;
/// <summary>
/// Lua binding class whose file is not in the first commit; only the two entry points that
/// Lua_Register calls are declared here.
/// </summary>
public class LuaUIToggledComponents
{
	public static void Register(IntPtr L)
	{
		throw new System.NotImplementedException("pending: [C]");
	}

	public static void SetMtLink(IntPtr L)
	{
		throw new System.NotImplementedException("pending: [C]");
	}
}
}
