using UnityEngine;

/// <summary>
/// Level-of-detail switch on an effect prefab: costLevel 1..3 ranks how expensive the effect is,
/// TurnEnable turns the effect's parts on or off for a detail level.
/// </summary>
public class FxLOD : MonoBehaviour
{
    public int costLevel;

    /// <summary>
    /// The parts of the effect that depend on the detail level; when empty, the direct children of
    /// this object.
    /// </summary>
    public GameObject[] lodParts = new GameObject[0];

    /// <summary>
    /// For each part, the lowest detail level (FxCacheMan.lodLevel, 0..10) at which it shows; a part
    /// without an entry shows from level 1 up, so level 0 plays the effect without its parts.
    /// </summary>
    public int[] lodMinLevels = new int[0];

    /// <summary>
    /// enable false hides every part; enable true shows the parts whose minimum level is at most
    /// lodLevel and hides the others.
    /// </summary>
    public void TurnEnable(bool enable, int lodLevel)
    {
        GameObject[] parts = lodParts;
        if (parts == null || parts.Length == 0)
        {
            parts = new GameObject[transform.childCount];
            for (int i = 0; i < parts.Length; i++)
                parts[i] = transform.GetChild(i).gameObject;
        }
        for (int i = 0; i < parts.Length; i++)
        {
            GameObject part = parts[i];
            if (part == null)
                continue;
            int minLevel = (lodMinLevels != null && i < lodMinLevels.Length) ? lodMinLevels[i] : 1;
            part.SetActive(enable && lodLevel >= minLevel);
        }
    }
}
