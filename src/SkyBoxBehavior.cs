/*
 * Crossfades a skybox material from its current cubemap to a new one. TransSky puts the new
 * cubemap in _Cube2 and enables the global SKY_BLEND_ON keyword. Update then raises _BlendFactor
 * from 0 to 1 over the given time; when the time runs out it moves _Cube2 into _Cube, destroys the
 * old cubemap and turns the keyword off. The material is the shared one, so every renderer using
 * it changes.
 */
using UnityEngine;

public class SkyBoxBehavior : MonoBehaviour {
	
    protected bool m_bTransitting;
    protected float m_fDuration;
    protected float m_fCurTime;
    protected Material m_Material;

    public bool IsTransitting { get { return m_bTransitting; } }

    void Awake()
    {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        if (mr)
        {
            m_Material = mr.sharedMaterial;
        }
    }

	
	// Update is called once per frame
	void Update () {
        if (m_Material == null) { return; }
	
        if (m_bTransitting)
        {
            m_fCurTime -= Time.deltaTime;
            // The blend grows as the remaining time shrinks: with a 2 s duration and 1.5 s left it
            // is 0.25.
            m_Material.SetFloat("_BlendFactor", 1 - m_fCurTime / m_fDuration);
            if(m_fCurTime <= 0)
            {
                m_fCurTime = 0;
                m_fDuration = 0f;
                m_bTransitting = false;
                Texture tempTex = m_Material.GetTexture("_Cube2");
                Texture oldTex = m_Material.GetTexture("_Cube");
                m_Material.SetTexture("_Cube", tempTex);
                m_Material.SetTexture("_Cube2", null);
                m_Material.SetFloat("_BlendFactor", 0f);
                DestroyImmediate(oldTex, true);
                Shader.DisableKeyword("SKY_BLEND_ON");
            }
        }
	}

    public void TransSky(Texture cubemap, float fTime)
    {
        if(cubemap == null) { return; }
        Texture tempTex = m_Material.GetTexture("_Cube");
        if (tempTex == cubemap) { return; }

        // A request made while a fade is running is dropped, and its cubemap is destroyed.
        if (m_bTransitting)
        {
            Destroy(cubemap);
            return;
        }
        
        m_fDuration = fTime;
        m_fCurTime = fTime;
        Shader.EnableKeyword("SKY_BLEND_ON");
        m_bTransitting = true;

        m_Material.SetTexture("_Cube2", cubemap);
        m_Material.SetFloat("_BlendFactor", 0);
    }
	
}
