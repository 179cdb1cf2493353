/*
 * Blurs the camera image at half resolution. Pass 0 copies the source into a half-size temporary,
 * pass 1 blurs that into a second temporary, and pass 2 writes the result into the destination.
 * Each temporary is released as soon as the next one holds the data. The material is built once in
 * Start and destroyed together with the component.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class PostProcessGaussianBlur : PostProcessBase
{
    public Shader postProcessShader;
    Material postProcessMat;

    public float blurSize = 2.0f;
    public float blurLev = 1.0f;

    void Start()
    {
        if (postProcessShader != null)
        {
            postProcessMat = CreateMaterial(postProcessShader, postProcessMat);
        }
    }

    void OnDestroy()
    {
        if (postProcessMat != null)
        {
            DestroyImmediate(postProcessMat);
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Integer division rounds odd sizes down, so a 1920x1080 source gives 960x540 temporaries
        // and a 1921-wide source also gives 960.
        int downSample = 2;

        int rtWidth = source.width / downSample;
        int rtHeight = source.height / downSample;
        RenderTexture tempTex = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
        tempTex.filterMode = FilterMode.Bilinear;
        Graphics.Blit(source, tempTex, postProcessMat, 0);

        postProcessMat.SetTexture("_SrcTex", source);
        postProcessMat.SetVector("_BlurParameter", new Vector4(blurSize, blurLev, 0, 0));

        //hori
        RenderTexture tempTex2 = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
        tempTex2.filterMode = FilterMode.Bilinear;
        Graphics.Blit(tempTex, tempTex2, postProcessMat, 1);
        // Releasing before reassigning keeps only one live temporary, and the final release after
        // pass 2 frees it.
        RenderTexture.ReleaseTemporary(tempTex);
        tempTex = tempTex2;

        //vert
        Graphics.Blit(tempTex, destination, postProcessMat, 2);
        RenderTexture.ReleaseTemporary(tempTex);
    }
}
