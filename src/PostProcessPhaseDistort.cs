/*
 * Plays a timed screen distortion for distortTime seconds after each enable. OnEnable records the
 * start time. Each frame, OnRenderImage lerps from the z to the w component of the material's
 * _DistortScale and writes the result into x and y. Update switches the component off once the
 * duration has passed.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostProcessPhaseDistort : PostProcessBase
{
    public Material distortMat;
    //starttime
    float distortStartTime;
    //duration
    public float distortTime = 1.5f;

    void OnEnable()
    {
        distortStartTime = Time.time;
    }

    void OnDisable()
    {
        distortStartTime = 0;
    }

    void OnDestroy()
    {
        if (distortMat != null)
        {
            distortMat = null;
        }
        distortStartTime = 0;
    }

    ///光圈衰竭之后关闭shader
    void Update()
    {
        if (Time.time - distortTime > distortStartTime)
        {
            enabled = false;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (distortMat == null)
        {
            enabled = false;
            return;
        }
        //当前的aspectRatio和紧凑性
        Vector4 distortArgs = distortMat.GetVector("_DistortScale");
        // With distortTime 1.5 and 0.75 s elapsed, the factor is 0.5 and the value sits halfway
        // between z and w. Clamp01 holds it at w after the end and at z if the clock reads before
        // the start.
        float aspectRatio = Mathf.Lerp(distortArgs.z, distortArgs.w, Mathf.Clamp01((Time.time - distortStartTime) / distortTime));
        float compact = aspectRatio;
        // z and w are written back unchanged, so the interpolation endpoints survive from frame to
        // frame.
        distortMat.SetVector("_DistortScale", new Vector4(aspectRatio, compact, distortArgs.z, distortArgs.w));
        Graphics.Blit(source, destination, distortMat, 0);
    }

}
