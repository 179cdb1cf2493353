/*
 * Animates caustics by cycling eight textures through global shader properties. OnEnable sends the
 * scale, speed and colour once. Each Update then picks the current texture, a neighbouring one and
 * a blend factor for the shared shader inputs.
 */
using UnityEngine;
using LuaInterface;

public class Caustic : MonoBehaviour
{
    public float unitPeriod = 0.14f;
    /// <summary>
    /// Copied from unitPeriod only in OnEnable. One full cycle is 24 of these periods, three per
    /// texture.
    /// </summary>
    private float ct = 0.14f;
    public Vector3 scale = new Vector3(7f, 7f, 7f);
    public Vector3 speed = new Vector3(0.3f, 0.3f, 0.3f);
    public Color color = new Color(0.184f, 0.176f, 0.133f, 1f);
    /// <summary>
    /// Must hold eight textures, indexed 0 to 7.
    /// </summary>
    public Texture2D[] causticTexs = new Texture2D[8];

    void OnEnable()
    {
        ct = unitPeriod;
        Vector3 newScale = scale * 0.01f;
        Shader.SetGlobalVector("_CausticScale", newScale);
        Shader.SetGlobalVector("_CausticSpeed", speed);
        Shader.SetGlobalColor("_CausticCol", color);
    }

    // Update is called once per frame
    void Update()
    {
        // For example, with ct 0.14 at Time.time 1.0: newPeriod 1.0, id2 2, smallIndexN 0.16,
        // smllPeriod 2.29 (a middle phase) and col2 0.643.
        float newPeriod = Mod(Time.time, 24 * ct);
        float col2;

        float bigIndex = newPeriod / (3 * ct);
        int id2 = Mathf.FloorToInt(bigIndex);

        float smallIndexN = Mod(newPeriod, 3 * ct);

        float smllPeriod = smallIndexN / (0.5f * ct);
        float id2P = (smallIndexN + 0.5f * ct) / ct;

        col2 = Frac(id2P);
        // The first half-period blends in from the previous texture and the last half-period
        // blends toward the next, wrapping between 0 and 7. The two middle phases use one texture
        // with different vector pairs.
        if (smllPeriod >= 0 && smllPeriod < 1)
        {
            int id1 = id2 - 1;
            if (id1 < 0)
            {
                id1 = 7;
            }
            SetCaustic(id1, id2, new Vector3(0f, 0f, 1f), new Vector3(1, 0f, 0f), col2);
        }
        else if (smllPeriod >= 1 && smllPeriod < 3)
        {
            SetCaustic(id2, id2, new Vector3(1, 0f, 0f), new Vector3(0f, 1f, 0f), col2);
        }
        else if (smllPeriod >= 3 && smllPeriod < 5)
        {
            SetCaustic(id2, id2, new Vector3(0f, 1f, 0f), new Vector3(0f, 0f, 1f), col2);
        }
        else
        {
            int id1 = id2 + 1;
            if (id1 > 7)
            {
                id1 = 0;
            }
            SetCaustic(id2, id1, new Vector3(0f, 0f, 1f), new Vector3(1, 0f, 0f), col2);
        }
    }

    void SetCaustic(int id1, int id2, Vector3 vec1, Vector3 vec2, float lerp)
    {
        Shader.SetGlobalTexture("_CausticTex1", causticTexs[id1]);
        Shader.SetGlobalTexture("_CausticTex2", causticTexs[id2]);
        Shader.SetGlobalVector("_PreCaustic", vec1);
        Shader.SetGlobalVector("_NextCaustic", vec2);
        Shader.SetGlobalFloat("_CausticLerp", lerp);
    }

    static float Mod(float oriNum, float dvd)
    {
        float quotient = Frac(oriNum / dvd);
        float mod = quotient * dvd;
        return mod;
    }

    static float Frac(float quotient)
    {
        // Floors toward negative infinity, so Frac(-0.25) is 0.75, and Mod with a positive divisor
        // never returns a negative value.
        float frac = quotient - Mathf.FloorToInt(quotient);
        return frac;
    }
}
