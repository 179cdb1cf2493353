/*
 * Finds the update panel's groups, slider and labels once, in Awake, by fixed child paths under
 * the panel and keeps them in public fields; the class has no other logic, so anything else it
 * shows is set by other code through these fields.
 */
using UnityEngine;

/// <summary>
/// Controls of the update panel (prefab ui/prefab/panel_update), found by their child paths when
/// the component is added: Widget/Group_Program and Widget/Group_Resource, each holding
/// Txt_LocalVersion and Txt_NewestVersion; Widget/Progress (slider), Widget/Txt_Progress and
/// Widget/Txt_Status.
/// </summary>
public class UIPanelUpdate : MonoBehaviour
{
    public GameObject sub_programTextGroup;
    public GameObject sub_resourceTextGroup;
    public UISlider sub_progress;
    public UILabel sub_progressText;
    public UILabel sub_statusText;
    /// <summary>
    /// Both groups hold labels with the same names, Txt_LocalVersion and Txt_NewestVersion, so
    /// these four fields differ only by the group segment of their paths.
    /// </summary>
    public UILabel sub_programLocalVersion;
    public UILabel sub_programNewestVersion;
    public UILabel sub_resourceLocalVersion;
    public UILabel sub_resourceNewestVersion;

    void Awake()
    {
        // Each call assigns its field through an out parameter, so every field is overwritten
        // here, whatever the inspector had set.
        ECUnityHelper.RequireChild(gameObject, out sub_programTextGroup, "Widget", "Group_Program");
        ECUnityHelper.RequireChild(gameObject, out sub_resourceTextGroup, "Widget", "Group_Resource");
        ECUnityHelper.RequireChild(gameObject, out sub_progress, "Widget", "Progress");
        ECUnityHelper.RequireChild(gameObject, out sub_progressText, "Widget", "Txt_Progress");
        ECUnityHelper.RequireChild(gameObject, out sub_statusText, "Widget", "Txt_Status");
        ECUnityHelper.RequireChild(gameObject, out sub_programLocalVersion, "Widget", "Group_Program", "Txt_LocalVersion");
        ECUnityHelper.RequireChild(gameObject, out sub_programNewestVersion, "Widget", "Group_Program", "Txt_NewestVersion");
        ECUnityHelper.RequireChild(gameObject, out sub_resourceLocalVersion, "Widget", "Group_Resource", "Txt_LocalVersion");
        ECUnityHelper.RequireChild(gameObject, out sub_resourceNewestVersion, "Widget", "Group_Resource", "Txt_NewestVersion");
    }
}
