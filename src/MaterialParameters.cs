/*
 * Holds one public field per shader property name and returns each by its name string;
 * MaterialFxPlayer reads these values every frame while effects play. Unknown names get 0 from
 * GetValue and magenta from GetColor.
 */
using UnityEngine;

public class MaterialParameters : MonoBehaviour
{
    public Color _colDiffuse;
    public Color _colAmbient2;
    public float _fDiffusePower = 0f;
    public float _SpecularMultiple = 0f;
    public Color _colMtlSpecular;
    public Color _RimColor;
    public float _RimSpecular = 0f;
    public float _RimDiffuse = 0f;
    public float _Roughness = 0f;
    public Color _colAniso;
    public float _AnisoMultiple = 0f;
    public Color _SelfIlluminateColor;
    public float _SelfIlluminated = 0f;
    public Color _colDiffuseFactor;
    /// <summary>
    /// These seven names match the color fields and the GetColor branches, so adding a color
    /// property means updating all three.
    /// </summary>
    private static string[] colorProperities = new string[]
    {
        "_colDiffuse",
        "_colAmbient2",
        "_colMtlSpecular",
        "_RimColor",
        "_colAniso",
        "_SelfIlluminateColor",
        "_colDiffuseFactor"
    };
    private static string[] floatProperities = new string[]
    {
        "_fDiffusePower",
        "_SpecularMultiple",
        "_RimSpecular",
        "_RimDiffuse",
        "_Roughness",
        "_AnisoMultiple",
        "_SelfIlluminated"
    };

    /// <summary>
    /// True only for the seven color names; float names and unknown strings give false.
    /// </summary>
    public bool IsColorProperity(string properity)
    {
        return !(System.Array.IndexOf(colorProperities, properity) == -1);
    }

    public float GetValue(string properity)
    {
        if (properity == "_fDiffusePower") return _fDiffusePower;
        if (properity == "_SpecularMultiple") return _SpecularMultiple;
        if (properity == "_RimSpecular") return _RimSpecular;
        if (properity == "_RimDiffuse") return _RimDiffuse;
        if (properity == "_Roughness") return _Roughness;
        if (properity == "_AnisoMultiple") return _AnisoMultiple;
        if (properity == "_SelfIlluminated") return _SelfIlluminated;
        // Reached by color names or unknown names; for example, GetValue("_RimColor") returns 0.
        return 0;
    }

    public Color GetColor(string properity)
    {
        if (properity == "_colDiffuse") return _colDiffuse;
        if (properity == "_colAmbient2") return _colAmbient2;
        if (properity == "_colMtlSpecular") return _colMtlSpecular;
        if (properity == "_RimColor") return _RimColor;
        if (properity == "_colAniso") return _colAniso;
        if (properity == "_SelfIlluminateColor") return _SelfIlluminateColor;
        if (properity == "_colDiffuseFactor") return _colDiffuseFactor;
        // Float names and unknown names land here; for example, GetColor("_Roughness") gives
        // magenta.
        return Color.magenta;
    }
}
