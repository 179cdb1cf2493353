/*
 * Adds an extra pass after the main camera renders: a copy camera draws CullMask layers with
 * postShader, then draws PostCullMask layers normally over the kept image. While an attached
 * RadialBlur is enabled, that pass is skipped and the main camera draws the PostCullMask layers
 * itself.
 */
using UnityEngine;

public class MainPostCamera : MonoBehaviour
{
    public Shader postShader;
    public int PostCullMask;
    public int CullMask;
    public Camera postCam;

    private Camera cam;
    private bool enableRadialBlur = false;
    private int PreCullMask = 0;

    private void Awake()
    {
        cam = gameObject.camera;
        PreCullMask = cam.cullingMask;
    }

    private void Update()
    {
        enableRadialBlur = false;
        RadialBlur rb = GetComponent<RadialBlur>();
        if (rb)
        {
            if (rb.enabled)
            {
                enableRadialBlur = true;
                cam.cullingMask = PreCullMask + PostCullMask;
            }
            else
            {
                cam.cullingMask = PreCullMask;
            }
        }
    }

    private void OnPostRender()
    {
        if (cam.cullingMask == 0 || enableRadialBlur) return;
        postCam.enabled = true;
        // CopyFrom has to come first because it would overwrite the mask and clear settings
        // assigned next.
        postCam.CopyFrom(cam);
        postCam.cullingMask = CullMask;
        postCam.clearFlags = CameraClearFlags.Depth;
        postCam.useOcclusionCulling = false;
        postCam.RenderWithShader(postShader, string.Empty);
        postCam.cullingMask = PostCullMask;
        postCam.useOcclusionCulling = cam.useOcclusionCulling;
        postCam.Render();
        postCam.enabled = false;
    }
}
