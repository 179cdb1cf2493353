/*
 * A drama event that sends its sound name, sound type and sound id to Lua.
 */
using UnityEngine;
using LuaInterface;

public class CGLuaEventSound : CGLuaEvent
{
	/// <summary>
	/// Sent to Lua as its integer position (SOUND2D 0, SOUND3D 1, BGMUSIC 2), so reordering the
	/// members changes what Lua receives.
	/// </summary>
	public enum SoundType
	{
		SOUND2D,
		SOUND3D,
		BGMUSIC,
	}
	
	public SoundType soundType;
	public string sound;
	public int soundId;
    protected override void PushDataToLua(System.IntPtr L)
    {
        LuaDLL.lua_pushstring(L, sound);
        LuaDLL.lua_setfield(L, -2, "sound");
        LuaDLL.lua_pushinteger(L, (int)soundType);
        LuaDLL.lua_setfield(L, -2, "soundType");
        LuaDLL.lua_pushinteger(L, soundId);
        LuaDLL.lua_setfield(L, -2, "soundId");
    }

    public override string GetEventType()
    {
        return "CGLuaEventSound";
    }
}
