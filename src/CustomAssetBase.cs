using UnityEngine;

/// <summary>
/// Component on a custom-asset holder prefab; it receives the holder bundle's dependencies tagged
/// "#CUSASSET$" after the bundle loads.
/// </summary>
public abstract class CustomAssetBase : MonoBehaviour
{
    public abstract void ProcessAsset(UnityEngine.Object asset, string path);

    public abstract void OnProcessAssetEnd();
}
