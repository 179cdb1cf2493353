using UnityEngine;

/// <summary>
/// Level-of-detail switch on an effect prefab: costLevel 1..3 ranks how expensive the effect is,
/// TurnEnable turns the effect's parts on or off for a detail level.
/// </summary>
public class FxLOD : MonoBehaviour
{
    public int costLevel;

    /// <summary>
    /// The parts of the effect that depend on the detail level.
    /// </summary>
    public GameObject[] lodParts = new GameObject[0];

    /// <summary>
    /// For each part of lodParts, the lowest detail level (FxCacheMan.lodLevel, 0..10) at which it
    /// shows; a part without an entry shows at every level.
    /// </summary>
    public int[] lodMinLevels = new int[0];

    /// <summary>
    /// enable false hides every part; enable true shows the parts whose minimum level is at most
    /// lodLevel and hides the others.
    /// </summary>
    public void TurnEnable(bool enable, int lodLevel)
    {
        if (lodParts == null)
            return;
        for (int i = 0; i < lodParts.Length; i++)
        {
            GameObject part = lodParts[i];
            if (part == null)
                continue;
            int minLevel = (lodMinLevels != null && i < lodMinLevels.Length) ? lodMinLevels[i] : 0;
            part.SetActive(enable && lodLevel >= minLevel);
        }
    }
}
