using UnityEngine;
using LuaInterface;

/// <summary>
/// Moves a camera object along a named path for Lua; the callback is a registry ref taken by the
/// binding (LuaCGCameraMove.MoveOnPath).
/// </summary>
public class CGCameraMove : MonoBehaviour
{
    GameObject mGameObject;

    public void SetGameObject(GameObject go)
    {
        mGameObject = go;
    }

    public void MoveOnPath(string path, LUACALLBACKFUNC cb)
    {
        throw new System.NotImplementedException("pending: [K]");
    }
}
