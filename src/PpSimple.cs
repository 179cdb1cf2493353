/*
 * Blits the camera image through an assigned material's pass 0, first setting _ScreenRatio to the
 * screen aspect when the material has that property. With no material assigned, the component
 * disables itself, and the material is destroyed along with it.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PpSimple : PostProcessBase 
{ 
    public Material ppMat;

    void OnEnable()
    {
    }

    void OnDestroy()
    {
        if(ppMat != null)
        {
            DestroyImmediate(ppMat);
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if(ppMat == null)
        {
            enabled = false;
            return;
        }

        if(ppMat.HasProperty("_ScreenRatio"))
        {
            float ratio = (float)Screen.width / (float)Screen.height;
            ppMat.SetFloat("_ScreenRatio", ratio);
        }
        Graphics.Blit(source, destination, ppMat, 0);
    }
}
