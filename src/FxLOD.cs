using UnityEngine;

/// <summary>
/// Level-of-detail switch on an effect prefab: costLevel 1..3 ranks how expensive the effect is,
/// TurnEnable turns the effect's parts (its children) on or off for a detail level.
/// </summary>
public class FxLOD : MonoBehaviour
{
    public int costLevel;

    /// <summary>
    /// enable true shows the parts at a detail level (FxCacheMan.lodLevel) above 0; level 0 plays the
    /// effect without them, and enable false hides them.
    /// </summary>
    public void TurnEnable(bool enable, int lodLevel)
    {
        foreach (Transform part in transform)
            part.gameObject.SetActive(enable && lodLevel > 0);
    }
}
