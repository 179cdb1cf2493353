/*
 * Forwards the Escape key to the Lua global OnReturnFunction, passing true when the key is pressed
 * and false when it is released. ShowQuitHint calls a native showQuitTips function.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using LuaInterface;

public class ShowQuitTips : MonoBehaviour 
{
	private const string DLL_NAME = "PrilemexMobile";

	[DllImport(DLL_NAME)]
	public static extern void showQuitTips();

	void Start () 
	{
	
	}
	
	void Update () 
	{
		// if escape key released..
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			DoReturnFunction(false);
		}
		// else if escape key down..
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			DoReturnFunction(true);
		}
	}
	
	void DoReturnFunction(bool bDown)
	{
		// Pushes the function and one boolean, then calls it with that one argument.
		LuaDLL.lua_getglobal(wLua.L.L, "OnReturnFunction");
		LuaDLL.lua_pushboolean(wLua.L.L, bDown);
		wLua.L.Call(1);
	}
	
	public void ShowQuitHint()
	{
		showQuitTips();
	}
}
