/*
 * Renders bloom at quarter resolution and, when isFly is set, a radial blur, then composites both
 * over the source. Pass 0 prefilters using _BloomParameter. Passes 1 and 2 blur horizontally and
 * vertically, repeated blurIterations times, and the result is bound as _BloomTex. The fly branch
 * builds _RadialBlurTex with passes 3 and 4 and composites with pass 5. Otherwise pass 3
 * composites directly.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class PostProcessSet : PostProcessBase
{
    public Shader postProcessShader;

    Material postProcessMat;

    public bool isFly;

    public float threshhold = 0.55f;
    public float intensity = 1.8f;
    public float blurSize = 1.4f;
    public float mainBright = 1f;
    public int blurIterations = 2;

    public float radialBlurWidth = 1.4f;
    public float radialBlurStrength = 2f;
    public float radialBlurStartDist = 0.12f;



    void Start()
    {
        postProcessMat = CreateMaterial(postProcessShader, postProcessMat);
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
        // A 1920x1080 source gives 480x270 temporaries for every bloom and fly pass.
        int downSample = 4;
        int rtWidth = source.width / downSample;
        int rtHeight = source.height / downSample;

        //bloom
        //let prefilter to set to glow threshold 
        postProcessMat.SetVector("_BloomParameter", new Vector4(threshhold, intensity, blurSize, mainBright));

        //prefilter
        RenderTexture tempTex = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
        tempTex.filterMode = FilterMode.Bilinear;
        Graphics.Blit(source, tempTex, postProcessMat, 0);

        RenderTexture tempTex2 = null;

        // Each iteration swaps buffers, so only tempTex holds live data when the loop ends. With
        // blurIterations 0 the prefiltered texture itself becomes _BloomTex.
        for (int i = 0; i < blurIterations; i++)
        {
            if (i == 1)
            {
                // Iterations after the first receive blurSize + 1, for example 1.4 becomes 2.4.
                // The next frame starts from the base size again because the SetVector before the
                // prefilter runs first.
                postProcessMat.SetVector("_BloomParameter", new Vector4(threshhold, intensity, blurSize + 1, mainBright));
            }
            //hori
            tempTex2 = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
            tempTex2.filterMode = FilterMode.Bilinear;
            Graphics.Blit(tempTex, tempTex2, postProcessMat, 1);
            RenderTexture.ReleaseTemporary(tempTex);
            tempTex = tempTex2;

            //vert
            tempTex2 = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
            Graphics.Blit(tempTex, tempTex2, postProcessMat, 2);
            RenderTexture.ReleaseTemporary(tempTex);
            tempTex = tempTex2;
        }

        postProcessMat.SetTexture("_BloomTex", tempTex);

        //fly effect blur
        if (isFly)
        {
            tempTex2 = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
            // In the fly branch, pass 3 reads the full source, while in the non-fly branch the
            // same pass index composites into the destination.
            Graphics.Blit(source, tempTex2, postProcessMat, 3);

            RenderTexture tempTex3 = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
            Graphics.Blit(tempTex2, tempTex3, postProcessMat, 4);
            RenderTexture.ReleaseTemporary(tempTex2);

            tempTex2 = tempTex3;

            postProcessMat.SetTexture("_RadialBlurTex", tempTex2);

            Graphics.Blit(source, destination, postProcessMat, 5);
            // Both temporaries are released only after the final blit, because the composite pass
            // samples them through _BloomTex and _RadialBlurTex.
            RenderTexture.ReleaseTemporary(tempTex);
            RenderTexture.ReleaseTemporary(tempTex2);
        }
        else
        {
            Graphics.Blit(source, destination, postProcessMat, 3);
            RenderTexture.ReleaseTemporary(tempTex);
        }
    }

}
