/*
 * Blends fog colour and distances, plus the bloom settings of a PostProcessSetSBW on the object
 * named "Main Camera" if one exists, linearly from their values at Awake to the dest values over
 * duration seconds, then removes itself. OnDestroy writes the dest values exactly, so the end
 * state does not depend on the last frame's weight, and destroying the component early snaps
 * straight to the targets.
 */
using UnityEngine;

public class EnvironmentFade : MonoBehaviour
{
    public float duration;

    public Color destFogColor;
    public float destFogStartDist;
    public float destFogEndDist;
    public float destPPThreshhold;
    public float destPPIntensity;
    public float destPPBlurSize;
    public float destPPScreenFilter;

    protected Color m_origFogColor;
    protected float m_origFogStartDist;
    protected float m_origFogEndDist;

    protected float m_origPPThreshhold;
    protected float m_origPPIntensity;
    protected float m_origPPBlurSize;
    protected float m_origPPScreenFilter;

    protected float m_curTime = 0;

    protected PostProcessSetSBW m_pp;

    void Awake()
    {
        m_origFogColor = RenderSettings.fogColor;
        m_origFogStartDist = RenderSettings.fogStartDistance;
        m_origFogEndDist = RenderSettings.fogEndDistance;

        GameObject camGO = GameObject.Find("Main Camera");
        if (camGO != null)
        {
            m_pp = camGO.GetComponent<PostProcessSetSBW>();
            if (m_pp != null)
            {
                m_origPPThreshhold = m_pp.bloomThreshhold;
                m_origPPIntensity = m_pp.bloomIntensity;
                m_origPPBlurSize = m_pp.bloomBlurSize;
                m_origPPScreenFilter = m_pp.bloomScreenFilter;
            }
        }
    }

    void OnDestroy()
    {
        RenderSettings.fogColor = destFogColor;
        RenderSettings.fogStartDistance = destFogStartDist;
        RenderSettings.fogEndDistance = destFogEndDist;

        if (m_pp != null)
        {
            m_pp.bloomThreshhold = destPPThreshhold;
            m_pp.bloomIntensity = destPPIntensity;
            m_pp.bloomBlurSize = destPPBlurSize;
            m_pp.bloomScreenFilter = destPPScreenFilter;
        }
    }

    void Update()
    {
        // With duration zero or less the first Update ends at once (0 >= 0), so the division below
        // never runs with a zero duration.
        if (m_curTime >= duration)
        {
            Destroy(this);
            return;
        }

        // Example: duration 2 and m_curTime 0.5 give weight 0.25, so a fog start distance going
        // from 10 to 50 becomes 20.
        float fWeight = m_curTime / duration;
        RenderSettings.fogColor = Color.Lerp(m_origFogColor, destFogColor, fWeight);
        RenderSettings.fogStartDistance = m_origFogStartDist + (destFogStartDist - m_origFogStartDist) * fWeight;
        RenderSettings.fogEndDistance = m_origFogEndDist + (destFogEndDist - m_origFogEndDist) * fWeight;

        if (m_pp != null)
        {
            m_pp.bloomThreshhold = m_origPPThreshhold + (destPPThreshhold - m_origPPThreshhold) * fWeight;
            m_pp.bloomIntensity = m_origPPIntensity + (destPPIntensity - m_origPPIntensity) * fWeight;
            m_pp.bloomBlurSize = m_origPPBlurSize + (destPPBlurSize - m_origPPBlurSize) * fWeight;
            m_pp.bloomScreenFilter = m_origPPScreenFilter + (destPPScreenFilter - m_origPPScreenFilter) * fWeight;
        }

        // Time advances after the values are applied, so the first frame uses weight 0 exactly.
        m_curTime += Time.deltaTime;
    }
}
