using UnityEngine;

/// <summary>
/// Names what the back (return) key acts on for the object it is on: TargetObj, or the object
/// TargetObjName in the panel TargetPanelName; nType is the kind of action, nPriority the order
/// among several. Lua reads it; no C# code acts on it.
/// </summary>
public class ECReturnComponent : MonoBehaviour
{
    public int nType;
    public GameObject TargetObj;
    public string TargetPanelName;
    public string TargetObjName;
    public int nPriority;
}
