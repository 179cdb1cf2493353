using UnityEngine;

using NGUI = NGUITools;
/// <summary>
/// Language selection screen shows the drop-down list of available languages, and switches between them when that selection changes.
/// </summary>

 [RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
    UIPopupList mList;

    void Start()
    {
        mList = GetComponent<UIPopupList>();

        // Without known languages, the popup keeps the items it already had.
        if (Localization.knownLanguages != null)
        {
            mList.items.Clear();
            for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i) mList.items.Add(Localization.knownLanguages[i]);
            mList.value = Localization.language;
        }
        // The handler is added after the initial value is set, so filling the list never switches
        // language.
        EventDelegate.Add(mList.onChange, OnChange);
    }

    /// <summary>
    /// UIPopupList.current is the popup that raised this change.
    /// </summary>
    void OnChange() { Localization.language = UIPopupList.current.value; }
}
