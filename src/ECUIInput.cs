using UnityEngine;

/// <summary>
/// A text input of the game UI; Lua reads and writes its text through LuaECUIInput.
/// </summary>
public class ECUIInput : MonoBehaviour
{
    public string value;
}
