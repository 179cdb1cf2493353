using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates and destroys the dialogs of the update screens from Resources prefabs. The dialogs are
/// placed under the UI root; Destroy removes every dialog still open once the update is over.
/// </summary>
public class ECUpdateUIManagerInstance
{
    private static ECUpdateUIManagerInstance s_value;

    private readonly List<GameObject> m_dialogs = new List<GameObject>();

    public static ECUpdateUIManagerInstance Value
    {
        get
        {
            if (s_value == null)
            {
                s_value = new ECUpdateUIManagerInstance();
            }
            return s_value;
        }
    }

    /// <summary>
    /// A copy of the prefab at Resources path prefab under the UI root; null (logged) when the
    /// prefab cannot be loaded.
    /// </summary>
    public GameObject CreateDialog(string prefab)
    {
        GameObject template = Resources.Load(prefab, typeof(GameObject)) as GameObject;
        if (template == null)
        {
            Debug.LogError("ECUpdateUIManagerInstance: no prefab " + prefab);
            return null;
        }
        GameObject dialog = NGUITools.AddChild(GUIRoot.GetUIRootObj(), template);
        m_dialogs.RemoveAll(d => d == null);
        m_dialogs.Add(dialog);
        return dialog;
    }

    /// <summary>
    /// The dialog's component T, added when the prefab does not carry it; null when the prefab
    /// cannot be loaded.
    /// </summary>
    public T CreateDialog<T>(string prefab) where T : Component
    {
        GameObject dialog = CreateDialog(prefab);
        if (dialog == null)
        {
            return null;
        }
        T component = dialog.GetComponent<T>();
        if (component == null)
        {
            component = dialog.AddComponent<T>();
        }
        return component;
    }

    public void DestroyDialog(GameObject dialog)
    {
        if (dialog == null)
        {
            return;
        }
        m_dialogs.Remove(dialog);
        Object.Destroy(dialog);
    }

    public void DestroyDialog(Component dialog)
    {
        if (dialog == null)
        {
            return;
        }
        DestroyDialog(dialog.gameObject);
    }

    /// <summary>
    /// Destroys every dialog that is still open.
    /// </summary>
    public void Destroy()
    {
        foreach (GameObject dialog in m_dialogs)
        {
            if (dialog != null)
            {
                Object.Destroy(dialog);
            }
        }
        m_dialogs.Clear();
    }
}
