/*
 * Applies a two-pass radial blur with a material built from the "Hidden/RadialBlur1" shader. On
 * the first enable, OnEnable creates the material, and CheckMaterialAndShader records success in
 * bOpen. On later enables, a false bOpen switches the component off again. Each frame, pass 0
 * writes a half-size copy, and pass 1 reads it as _BlurTex while drawing the final image.
 */
using UnityEngine;

public class RadialBlur : MonoBehaviour
{
    public bool bOpen;
    /// <summary>
    /// Set to true even when creation fails, so a failed load is not retried on re-enable; bOpen
    /// then keeps the component off instead.
    /// </summary>
    private bool bCreated = false;

    private Material m_blurMaterial = null;

    void Awake()
    {
        bCreated = false;
    }

    void DestroyMaterials()
    {
        SafeDestroyMaterial(ref m_blurMaterial);
    }
    void SafeDestroyMaterial(ref Material mat)
    {
        if (mat != null)
        {
            DestroyImmediate(mat);
            // Nulling through ref also clears the caller's field, so a second destroy call does
            // nothing.
            mat = null;
        }
    }

    bool CreateMaterials()
    {
        // Destroys any earlier material first, so repeated creation does not leave an orphaned
        // instance.
        DestroyMaterials();
        string matName = "Hidden/RadialBlur1";
        bool bRet = false;
        m_blurMaterial = new Material(Shader.Find(matName));
        m_blurMaterial.hideFlags = HideFlags.DontSave;
        bRet = CheckMaterialAndShader(m_blurMaterial, matName);

        bCreated = true;
        return bRet;
    }

    bool CheckMaterialAndShader(Material material, string name)
    {
        bool bRet = true;

        if (material == null || material.shader == null)
        {
            Debug.LogWarning("Error creating " + name + " material");
            bRet = false;
        }
        else if (!material.shader.isSupported)
        {
            Debug.LogWarning(name + " shader not supported on this platform");
            bRet = false;
        }

        // This result doubles as the on/off switch that OnEnable consults on every enable after
        // the first.
        bOpen = bRet;
        return bRet;
    }

    void OnEnable()
    {
        if (!bCreated)
        {
            if (!CreateMaterials())
            {
                Debug.LogWarning("Failed loading or compiling necessary radial blur shaders.");
                enabled = false;
                return;
            }
        }
        else
        {
            if (bOpen == false)
            {
                this.enabled = false;
                return;
            }
        }
    }

    void OnDestroy()
    {
        DestroyMaterials();
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Half size with integer division: 1920x1080 gives 960x540, sampled with point filtering.
        RenderTexture tTex1 = RenderTexture.GetTemporary(source.width / 2, source.height / 2, 0, source.format);
        tTex1.name = "AM-CombinedTemp1";
        tTex1.filterMode = FilterMode.Point;
        Graphics.Blit(source, tTex1, m_blurMaterial, 0);

        m_blurMaterial.SetTexture("_BlurTex", tTex1);
        Graphics.Blit(source, destination, m_blurMaterial, 1);

        // Released after pass 1, because that pass still samples tTex1 through _BlurTex.
        RenderTexture.ReleaseTemporary(tTex1);
    }
}
