using UnityEngine;

/// <summary>
/// Creates and destroys the dialogs of the update screens from Resources prefabs.
/// </summary>
public class ECUpdateUIManagerInstance
{
    private static ECUpdateUIManagerInstance s_value;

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

    public GameObject CreateDialog(string prefab)
    {
        throw new System.NotImplementedException("pending: [G]");
    }

    public T CreateDialog<T>(string prefab) where T : Component
    {
        throw new System.NotImplementedException("pending: [G]");
    }

    public void DestroyDialog(GameObject dialog)
    {
        throw new System.NotImplementedException("pending: [G]");
    }

    public void DestroyDialog(Component dialog)
    {
        throw new System.NotImplementedException("pending: [G]");
    }

    public void Destroy()
    {
        throw new System.NotImplementedException("pending: [G]");
    }
}
