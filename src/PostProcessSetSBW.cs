/*
 * Runs a full camera post-process chain, or a cheaper fallback. If ppSimpleMat is assigned, only
 * that material is blitted. Otherwise it builds bloom at reduced resolution, an optional sun-shaft
 * texture from where the sun direction meets the near plane, and an optional fly radial blur. It
 * also binds an optional colour lookup texture, and pass 7 composites everything over the source.
 * The lastIs* fields mirror which shader keywords are on, so SetMatKw is called only when a
 * feature changes state.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class PostProcessSetSBW : PostProcessBase
{
    /// <summary>
    /// simple mode
    /// </summary>
    public Material ppSimpleMat;

    /// <summary>
    /// guasianblur
    /// </summary>
    public Shader postProcessShader;

    /// <summary>
    /// full mode
    /// </summary>
    Material ppMat;

    /// <summary>
    /// Set in Ini and cleared in OnDisable; only the sun-shaft branch reads it.
    /// </summary>
    Camera curCam;

    /// <summary>
    /// These three flags hold the keyword state last sent to ppMat. OnRenderImage compares them
    /// with the current conditions each frame.
    /// </summary>
    bool lastIsSunShaft;

    bool lastIsFly;

    bool lastIsCc;

    public bool isSunShaft;

    public Transform sun;
    
    public bool isFly;

    public Texture2D ccLutTex;

    public DebugPass debugPass = DebugPass.none;


    public enum DebugPass
    {
        none = 0,
        bloomBlacken,
        bloomTex,
        sunBlacken,
        sunTex,
        flyTex,
    }

    public int blurIterations = 3;

    public float bloomThreshhold = 0.7f;
    public float bloomIntensity = 1.3f;
    public float bloomBlurSize = 2.8f;
    public float bloomScreenFilter = 0.1f;

    public float sunThreshhold = 0.9f;
    public float sunIntensity = 0.7f;
    public float sunBlurSize = 28f;
    public float sunScreeFilter = 1f;
    public float sunMaxRadius = 1.2f;
    public float sunRangeLow = 0.1f;
    public float sunRangeHigh = 0.5f;
    public Color sunColor = Color.white;

    public float flyBlurSize = 1.4f;
    public float flyBlurStrength = 2f;
    public float flyBlurStartDist = 0.12f;

    /// <summary>
    /// Tangent of half the vertical field of view, recomputed only when fieldOfView changes. The
    /// default lastFov 90 gives tan(45°) = 1, which matches this initial value.
    /// </summary>
    float tempTan = 1;
    float lastFov = 90f;

    void Start()
    {
        // The material must exist before the keyword setup below, because SetMatKw writes to it.
        ppMat = CreateMaterial(postProcessShader, ppMat);

        //init sunshaft mode
        lastIsSunShaft = CanSunShaft();
        int matKwEnable = lastIsSunShaft ? 1 : 0;
        SetMatKw(ppMat, MatParams.sunShaft, matKwEnable);

        //init fly mode
        lastIsFly = isFly;
        matKwEnable = lastIsFly ? 1 : 0;
        SetMatKw(ppMat, MatParams.fly, matKwEnable);

        //init cc mode
        lastIsCc = CanCc();
        matKwEnable = lastIsCc ? 1 : 0;
        SetMatKw(ppMat, MatParams.cc, matKwEnable);

        // On first activation OnEnable runs before Start, so Ini runs twice. After a disable, only
        // OnEnable refetches curCam, which OnDisable nulled.
        Ini();
    }

    void OnEnable()
    {
        Ini();
    }

    void Ini()
    {
        curCam = gameObject.GetComponent<Camera>();
        lastFov = curCam.fieldOfView;
        tempTan = CalViewTan(lastFov);
    }

    void OnDestroy()
    {
        ccLutTex = null;
        sun = null;
        if(ppMat != null)
        {
            DestroyImmediate(ppMat);
        }
        curCam = null;
    }

    void OnDisable()
    {
        curCam = null;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // When ppSimpleMat is set, it replaces the whole chain. It receives the screen aspect in
        // _ScreenRatio if it declares that property (1920x1080 gives about 1.78), then a single
        // pass 0 blit.
        if(ppSimpleMat != null)
        {
            if (ppSimpleMat.HasProperty("_ScreenRatio"))
            {
                float ratio = (float)Screen.width / (float)Screen.height;
                ppSimpleMat.SetFloat("_ScreenRatio", ratio);
            }
            Graphics.Blit(source, destination, ppSimpleMat, 0);
            return;
        }

        // blurIterations 3 halves instead of quartering, so 1920x1080 gives 960x540; any other
        // value gives 480x270.
        int downSample = 4;
        if(blurIterations == 3)
        {
            downSample = 2;
        }
        int rtWidth = source.width / downSample;
        int rtHeight = source.height / downSample;

        //bloom
        //let prefilter to set to glow threshold 
        ppMat.SetVector("_BloomParameter", new Vector4(bloomThreshhold, bloomIntensity, bloomBlurSize, bloomScreenFilter));

        //prefilter
        RenderTexture tempSrcTex = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
        Graphics.Blit(source, tempSrcTex, ppMat, 0);

        RenderTexture tempTex2 = null;

        // blurIterations 2 or 3 runs two blur rounds; any other value, including 0 or 5, runs one.
        int iter = 1;
        if (blurIterations == 2 || blurIterations == 3)
        {
            iter = 2;
        }
        for (int i = 0; i < iter; i++)
        {
            if (i == 1)
            {
                // The second round uses bloomBlurSize + 2, so 2.8 becomes 4.8. The next frame
                // restores the base size when the prefilter SetVector runs.
                ppMat.SetVector("_BloomParameter", new Vector4(bloomThreshhold, bloomIntensity, bloomBlurSize + 2, bloomScreenFilter));
            }
            //hori
            tempTex2 = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
            Graphics.Blit(tempSrcTex, tempTex2, ppMat, 1);
            RenderTexture.ReleaseTemporary(tempSrcTex);
            tempSrcTex = tempTex2;

            //vert
            tempTex2 = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
            Graphics.Blit(tempSrcTex, tempTex2, ppMat, 2);
            RenderTexture.ReleaseTemporary(tempSrcTex);
            tempSrcTex = tempTex2;
        }

        ppMat.SetTexture("_BloomTex", tempSrcTex);

        //sun shaft
        RenderTexture tempSunTex = null;
        bool canSunShaft = CanSunShaft();
        if (canSunShaft)
        {
            // In Unity view space the camera looks along negative z. A light direction with
            // positive z therefore travels toward the camera, which places the sun in front of it.
            Vector3 v = curCam.worldToCameraMatrix.MultiplyVector(sun.forward);
            v = v.normalized;
            //只有当太阳在摄像机视野里，才受理太阳光
            if (v.z > 0.0f)
            {
                if(!lastIsSunShaft)
                {
                    SetMatKw(ppMat, MatParams.sunShaft, 1);
                    lastIsSunShaft = true;
                }

                if(curCam.fieldOfView != lastFov)
                {
                    tempTan = CalViewTan(curCam.fieldOfView);
                    lastFov = curCam.fieldOfView;
                }

                //由于目前阳光都是平行光，因此世界坐标下的太阳方向从原点发出的射线就必定与视线相交
                //那么计算出该射线在近裁剪平面的投影点，换算出在裁剪平面的uv坐标即可。
                v = new Vector3(-v.x, -v.y, -v.z);
                // Negation gives the direction toward the sun, and multi scales it onto the near
                // plane. For example, with near 0.3 and negated v (0.1, 0.2, -0.5), multi is 0.6
                // and the point is (0.06, 0.12).
                float multi = -curCam.nearClipPlane / v.z;
                float nx = multi * v.x;
                float ny = multi * v.y;
                //我们要计算该点在裁剪平面的uv坐标，所以反求裁剪平面矩形的宽高-畸变后的值
                float distortY = tempTan * camera.nearClipPlane;
                float distortX = distortY * camera.aspect;

                // only when the position is visible on the near plane
                if (Mathf.Abs(nx) < distortX && Mathf.Abs(ny) < distortY)
                {
                    //反求uv坐标
                    float x = Mathf.Clamp01((nx + distortX) / (2 * distortX));
                    // This maps [-half, half] to [0, 1]. Continuing the example, ny 0.12 with
                    // half-height 0.3 gives y = 0.42 / 0.6 = 0.7.
                    float y = Mathf.Clamp01((ny + distortY) / (2 * distortY));
                    ppMat.SetVector("_SunPos", new Vector4(x, y, 0.0f, 0.0f));


                    //太阳范围参数
                    float low = sunRangeLow * 0.5f;
                    float high = sunRangeHigh * 0.5f;
                    // The defaults 0.1 and 0.5 give low 0.05, high 0.25 and reRange 5. The 0.01
                    // floor turns equal or inverted bounds into 100 instead of a division by zero,
                    // and sunMaxRadius 1.2 gives about 0.833.
                    float reRange = 1.0f / Mathf.Max(high - low, 0.01f);
                    float reMaxRadius = 1.0f / sunMaxRadius;
                    ppMat.SetVector("_SunRange", new Vector4(low, reRange, reMaxRadius, curCam.aspect));

                    //简单过滤以降低失真
                    float threshhold = 1 - sunThreshhold;
                    ppMat.SetVector("_SunParameter", new Vector4(threshhold, 0, sunBlurSize, sunScreeFilter));

                    //拾取阳光
                    tempSunTex = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
                    // Pass 3 extracts the sun, then pass 4 runs twice as a ping-pong, first with
                    // sunBlurSize and then with sunBlurSize + 2 (28 then 30). The result ends in
                    // tempSunTex, which stays allocated until after the composite.
                    Graphics.Blit(source, tempSunTex, ppMat, 3);

                    //径向模糊
                    tempTex2 = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
                    Graphics.Blit(tempSunTex, tempTex2, ppMat, 4);
                    RenderTexture.ReleaseTemporary(tempSunTex);

                    ppMat.SetVector("_SunParameter", new Vector4(threshhold, 0, sunBlurSize + 2, sunScreeFilter));
                    tempSunTex = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
                    Graphics.Blit(tempTex2, tempSunTex, ppMat, 4);
                    RenderTexture.ReleaseTemporary(tempTex2);

                    ppMat.SetTexture("_SunTex", tempSunTex);
                    // sunIntensity scales all four channels including alpha, so white at 0.7 gives
                    // (0.7, 0.7, 0.7, 0.7).
                    ppMat.SetColor("_SunCol", new Vector4(sunColor.r * sunIntensity, sunColor.g * sunIntensity, sunColor.b * sunIntensity, sunColor.a * sunIntensity));
                }
                else
                {
                    // Clearing canSunShaft here skips the final release, because tempSunTex was
                    // never allocated on this path.
                    canSunShaft = false;
                    if (lastIsSunShaft)
                    {
                        SetMatKw(ppMat, MatParams.sunShaft, 0);
                        lastIsSunShaft = false;
                    }
                }
            }
            else
            {
                canSunShaft = false;
                if (lastIsSunShaft)
                {
                    SetMatKw(ppMat, MatParams.sunShaft, 0);
                    lastIsSunShaft = false;
                }
            }
        }
        else
        {
            if(lastIsSunShaft)
            {
                SetMatKw(ppMat, MatParams.sunShaft, 0);
                lastIsSunShaft = false;
            }
        }

        //fly mode
        RenderTexture tempTex3 = null;
        bool canFly = CanFly();
        if (canFly)
        {
            if(!lastIsFly)
            {
                SetMatKw(ppMat, MatParams.fly, 1);
                lastIsFly = true;
            }

            ppMat.SetVector("_FlyParameter", new Vector4(flyBlurSize, flyBlurStrength, flyBlurStartDist, 0));
            //fly effect blur
            tempTex2 = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
            // Passes 5 and 6 build the fly blur. tempTex3 is kept for the composite and released
            // at the end only when canFly is true.
            Graphics.Blit(source, tempTex2, ppMat, 5);

            tempTex3 = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, source.format);
            Graphics.Blit(tempTex2, tempTex3, ppMat, 6);
            RenderTexture.ReleaseTemporary(tempTex2);

            ppMat.SetTexture("_FlyTex", tempTex3);
        }
        else
        {
            if(lastIsFly)
            {
                SetMatKw(ppMat, MatParams.fly, 0);
                lastIsFly = false;
            }
        }

        bool canCc = CanCc();
        if(canCc)
        {
            if(!lastIsCc)
            {
                SetMatKw(ppMat, MatParams.cc, 1);
                lastIsCc = true;
            }

            // The texture is rebound every frame, so assigning a different ccLutTex takes effect
            // without a keyword change.
            ppMat.SetTexture("_CcLutTex", ccLutTex);
        }
        else
        {
            if(lastIsCc)
            {
                SetMatKw(ppMat, MatParams.cc, 0);
                lastIsCc = false;
            }
        }

        // Pass 7 reads the bloom, sun and fly textures bound above, so their temporaries are
        // released only after this blit.
        Graphics.Blit(source, destination, ppMat, 7);
        RenderTexture.ReleaseTemporary(tempSrcTex);
        if (canSunShaft)
        {
            RenderTexture.ReleaseTemporary(tempSunTex);
        }
        if (canFly)
        {
            RenderTexture.ReleaseTemporary(tempTex3);
        }
    }

    private bool CanSunShaft()
    {
        if (isSunShaft && sun != null)
        {
            return true;
        }

        return false;
    }

    private bool CanFly()
    {
        return isFly;
    }

    private bool CanCc()
    {
        if(ccLutTex != null)
        {
            return true;
        }

        return false;
    }

    //获取视野正切值
    private float CalViewTan(float fov)
    {
        // Converts half the field of view from degrees to radians before taking the tangent; 60
        // gives tan(30°), about 0.577.
        return Mathf.Tan(fov * 0.5f * Mathf.PI / 180);
    }
}
