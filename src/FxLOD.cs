using UnityEngine;

/// <summary>
/// Level-of-detail switch on an effect prefab: costLevel 1..3 ranks how expensive the effect is,
/// TurnEnable turns the effect's parts on or off for a detail level.
/// </summary>
public class FxLOD : MonoBehaviour
{
    public int costLevel;

    public void TurnEnable(bool enable, int lodLevel)
    {
        throw new System.NotImplementedException("pending: [H]");
    }
}
