using UnityEngine;

/// <summary>
/// Controls of the update panel (prefab ui/prefab/panel_update).
/// </summary>
public class UIPanelUpdate : MonoBehaviour
{
    public GameObject sub_programTextGroup;
    public GameObject sub_resourceTextGroup;
    public UISlider sub_progress;
    public UILabel sub_progressText;
    public UILabel sub_statusText;
    public UILabel sub_programLocalVersion;
    public UILabel sub_programNewestVersion;
    public UILabel sub_resourceLocalVersion;
    public UILabel sub_resourceNewestVersion;
}
