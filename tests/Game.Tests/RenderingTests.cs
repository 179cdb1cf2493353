/*
 * Runs rendering components under the host's engine layer and checks what they leave behind: blits
 * recorded in Graphics.blits with their materials and passes, material keywords and properties,
 * camera masks and render counts, and shader globals. Every test gets a started host and an empty
 * blit list from the constructor. It builds its scene objects in C#, hands them to Lua with
 * GameHost.Global where Lua must set fields, and advances time with GameHost.Frames. The frame
 * counts read as about 1/30 s of game time each, so 15 or 16 frames put a 1 s effect near its
 * middle and 35 frames past its end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Rendering effects, materials and character visuals under the engine stand-in: each job's
    // result is the passes, material properties, keywords, camera settings and textures the code
    // sets. Lua drives the components it has bindings for; the scene objects and assets a prefab
    // would bring are made here.
    [Collection("Game")]
    public class RenderingTests
    {
        /// <summary>
        /// Graphics.blits is static, so it is cleared here, once per test since xUnit makes a new
        /// instance for each test.
        /// </summary>
        public RenderingTests()
        {
            GameHost.Start();
            Graphics.blits.Clear();
        }

        static GameObject NewCamera(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<Camera>();
            return go;
        }

        static List<int> Passes(Shader shader)
        {
            // Passes of every blit whose material uses this shader, in blit order; blits without a
            // material are skipped.
            return Graphics.blits.Where(b => b.material != null && b.material.shader == shader).Select(b => b.pass).ToList();
        }

        static Material LastMaterial(Shader shader)
        {
            // Material of the latest such blit; Last throws if there is none.
            return Graphics.blits.Last(b => b.material != null && b.material.shader == shader).material;
        }

        static Material Mat(string shader)
        {
            return new Material(Shader.Find(shader));
        }

        [Fact]
        public void PostProcessSetSBWChoosesPassesAndKeywordsFromItsFields()
        {
            GameObject cam = NewCamera("Main Camera");
            cam.AddComponent<PostProcessSetSBW>();
            GameObject sun = new GameObject("Sun");
            sun.transform.rotation = Quaternion.Euler(0f, 180f, 0f);   // shines toward the camera
            Texture2D lut = new Texture2D(16, 16);
            GameHost.Global("sun", sun, "GameObject");
            GameHost.Global("lut", lut, "Texture2D");
            GameHost.Lua(@"
                pp = GameObject.Find('Main Camera'):GetComponent('PostProcessSetSBW')
                pp.postProcessShader = Shader.Find('Custom/PostProcessSBW')
                pp.blurIterations = 3
                pp.isSunShaft = true
                pp.sun = sun.transform
                pp.isFly = true
                pp.ccLutTex = lut");
            // The shader is read back after Lua set it, so that blits can be filtered by it.
            Shader shader = cam.GetComponent<PostProcessSetSBW>().postProcessShader;
            GameHost.Frames(1);

            // Every pass of one frame in order, with all features on and blurIterations 3; the
            // all-off case below, with 1 iteration, gives 0, 1, 2, 7.
            Assert.Equal(new[] { 0, 1, 2, 1, 2, 3, 4, 4, 5, 6, 7 }, Passes(shader));
            Material m = LastMaterial(shader);
            Assert.True(m.IsKeywordEnabled("Scheme2") && m.IsKeywordEnabled("Layer2") && m.IsKeywordEnabled("Manual"));
            Assert.False(m.IsKeywordEnabled("Scheme1") || m.IsKeywordEnabled("Layer1") || m.IsKeywordEnabled("Regular"));
            Assert.Equal(2.8f + 2f, m.GetVector("_BloomParameter").z, 3);
            // The sun points back along the camera's view axis, so its screen position lands at
            // the centre, 0.5 by 0.5.
            Assert.Equal(0.5f, m.GetVector("_SunPos").x, 4);
            Assert.Equal(0.5f, m.GetVector("_SunPos").y, 4);
            Assert.Same(lut, m.GetTexture("_CcLutTex"));

            // everything off: bloom with one blur loop and the composite only
            GameHost.Lua("pp.isSunShaft = false; pp.isFly = false; pp.ccLutTex = nil; pp.blurIterations = 1");
            // Cleared before each frame so that Passes sees only that frame's blits.
            Graphics.blits.Clear();
            GameHost.Frames(1);
            Assert.Equal(new[] { 0, 1, 2, 7 }, Passes(shader));
            Assert.True(m.IsKeywordEnabled("Scheme1") && m.IsKeywordEnabled("Layer1") && m.IsKeywordEnabled("Regular"));
            Assert.False(m.IsKeywordEnabled("Scheme2") || m.IsKeywordEnabled("Layer2") || m.IsKeywordEnabled("Manual"));

            // a simple material replaces the chain with one blit
            Material simple = Mat("Custom/PpSimple");
            GameHost.Global("simple", simple, "Material");
            GameHost.Lua("pp.ppSimpleMat = simple");
            Graphics.blits.Clear();
            GameHost.Frames(1);
            // With ppSimpleMat set, the SBW shader is not used at all, and the one blit gets
            // _ScreenRatio from the host's 1280 by 720 screen.
            Assert.Empty(Passes(shader));
            Assert.Equal(new[] { 0 }, Passes(simple.shader));
            Assert.Equal(1280f / 720f, simple.GetFloat("_ScreenRatio"), 4);
        }

        [Fact]
        public void GaussianBlurFollowsTheDramaStepCurveAndStopsWithIt()
        {
            GameObject cam = NewCamera("Main Camera");
            cam.AddComponent<PostProcessGaussianBlur>();
            GameHost.Lua(@"
                blur = GameObject.Find('Main Camera'):GetComponent('PostProcessGaussianBlur')
                blur.postProcessShader = Shader.Find('Custom/GaussianBlur')
                blur.blurSize = 3
                function DramaEvent_Start(t, kind, id, evt)
                    if kind == 'CGLuaEventPostGaussianBlur' then evt:SetPostProcess(blur) end
                end");
            PostProcessGaussianBlur pp = cam.GetComponent<PostProcessGaussianBlur>();
            CGLuaEventPostGaussianBlur step = new GameObject("blurStep").AddComponent<CGLuaEventPostGaussianBlur>();
            // A linear curve from 0 to 1 over 1 s; about halfway, after 16 frames, blurLev sits
            // near 0.5.
            step.mAlphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

            GameHost.Frames(16);
            Assert.InRange(pp.blurLev, 0.4f, 0.6f);
            Material m = LastMaterial(pp.postProcessShader);
            // These are the first three passes of the blur chain. blurSize 3 reaches the material
            // as _BlurParameter.x, and _SrcTex is a render texture.
            Assert.Equal(new[] { 0, 1, 2 }, Passes(pp.postProcessShader).Take(3));
            Assert.Equal(3f, m.GetVector("_BlurParameter").x);
            Assert.True(m.GetTexture("_SrcTex") is RenderTexture);

            // Twenty more frames run past the curve's 1 s end, and the blur is then found
            // disabled.
            GameHost.Frames(20);
            Assert.False(pp.enabled);
        }

        [Fact]
        public void PhaseDistortLerpsItsScaleThenDisablesItself()
        {
            Material distort = Mat("Custom/PhaseDistort");
            // z and w must stay 1 and 3 while x and y change. After 15 frames of a 1 s distortTime
            // the test expects x near 2, the midpoint of 1 and 3, with y equal to x.
            distort.SetVector("_DistortScale", new Vector4(0f, 0f, 1f, 3f));
            NewCamera("Main Camera");
            GameHost.Global("distort", distort, "Material");
            GameHost.Lua(@"
                local pd = GameObject.Find('Main Camera'):AddComponent('PostProcessPhaseDistort')
                pd.distortMat = distort
                pd.distortTime = 1");

            GameHost.Frames(15);
            Vector4 v = distort.GetVector("_DistortScale");
            Assert.InRange(v.x, 1.9f, 2.1f);
            Assert.Equal(v.x, v.y);
            Assert.Equal(new Vector2(1f, 3f), new Vector2(v.z, v.w));

            // Past distortTime the component has turned itself off.
            GameHost.Frames(20);
            Assert.False(GameObject.Find("Main Camera").GetComponent<PostProcessPhaseDistort>().enabled);
        }

        [Fact]
        public void EffectsWithoutMaterialDisableThemselves()
        {
            GameObject cam = NewCamera("Main Camera");
            PpSimple simple = cam.AddComponent<PpSimple>();
            PostProcessPhaseDistort distort = cam.AddComponent<PostProcessPhaseDistort>();
            // One frame with no material on either effect: both disable, and nothing is blitted.
            GameHost.Frames(1);
            Assert.False(simple.enabled);
            Assert.False(distort.enabled);
            Assert.Empty(Graphics.blits);

            // with its material, PpSimple blits once with the screen ratio
            GameObject cam2 = NewCamera("Other Camera");
            PpSimple simple2 = cam2.AddComponent<PpSimple>();
            simple2.ppMat = Mat("Custom/PpSimple");
            GameHost.Frames(1);
            Assert.Equal(new[] { 0 }, Passes(simple2.ppMat.shader));
            Assert.Equal(1280f / 720f, simple2.ppMat.GetFloat("_ScreenRatio"), 4);
            // CheckCapacity is static and is called through Lua; it reports true here.
            Assert.Equal(true, GameHost.Lua("return PostProcessBase.CheckCapacity()"));
        }

        [Fact]
        public void MainPostCameraRendersThePostLayersUnlessRadialBlurIsOn()
        {
            GameObject camGo = NewCamera("Main Camera");
            Camera cam = camGo.GetComponent<Camera>();
            // The main camera starts with layer 1 only. The post camera is disabled, so its render
            // count can rise only through explicit rendering.
            cam.cullingMask = 1;
            Camera postCam = NewCamera("Post Camera").GetComponent<Camera>();
            postCam.enabled = false;
            camGo.AddComponent<MainPostCamera>();
            RadialBlur blur = camGo.AddComponent<RadialBlur>();
            GameHost.Global("postCam", postCam, "Camera");
            GameHost.Lua(@"
                local mpc = GameObject.Find('Main Camera'):GetComponent('MainPostCamera')
                mpc.postShader = Shader.Find('Custom/PostLayer')
                mpc.CullMask = 16
                mpc.PostCullMask = 256
                mpc.postCam = postCam");

            GameHost.Frames(1);
            // With RadialBlur on, the main camera also draws PostCullMask 256, giving 1 + 256, and
            // the post camera is not rendered. The radial blur blits passes 0 and 1 with a render
            // texture as _BlurTex.
            Assert.Equal(1 + 256, cam.cullingMask);
            Assert.Equal(0, postCam.renderCount);
            Shader radial = Graphics.blits.First(b => b.material != null).material.shader;
            Assert.Equal("Hidden/RadialBlur1", radial.name);
            Assert.Equal(new[] { 0, 1 }, Passes(radial));
            Assert.True(LastMaterial(radial).GetTexture("_BlurTex") is RenderTexture);

            // With the blur off, the mask goes back to 1, and the post camera renders the 256
            // layer twice with depth-only clearing while staying disabled.
            blur.enabled = false;
            GameHost.Frames(1);
            Assert.Equal(1, cam.cullingMask);
            Assert.Equal(2, postCam.renderCount);
            Assert.Equal(256, postCam.lastRenderCullingMask);
            Assert.Equal(CameraClearFlags.Depth, postCam.clearFlags);
            Assert.False(postCam.enabled);
        }

        /// <summary>
        /// Records GL.wireframe in OnPreRender, which runs while its camera prepares to draw.
        /// </summary>
        class WireframeProbe : MonoBehaviour
        {
            public bool seen;
            void OnPreRender() { seen = GL.wireframe; }
        }

        [Fact]
        public void WireframeModeHoldsOnlyWhileItsCameraRenders()
        {
            GameObject cam = NewCamera("Main Camera");
            GameHost.Lua("GameObject.Find('Main Camera'):AddComponent('WireframeMode')");
            WireframeProbe probe = cam.AddComponent<WireframeProbe>();
            // Wireframe is on inside the camera's render and off again after the frame.
            GameHost.Frames(1);
            Assert.True(probe.seen);
            Assert.False(GL.wireframe);
        }

        [Fact]
        public void CausticCyclesItsTexturesThroughTheShaderGlobals()
        {
            GameObject water = new GameObject("Water");
            // Kept inactive while the eight textures are filled, so the component starts with its
            // array complete.
            water.SetActive(false);
            Caustic caustic = water.AddComponent<Caustic>();
            for (int i = 0; i < 8; i++)
                caustic.causticTexs[i] = new Texture2D(4, 4) { name = "c" + i };
            water.SetActive(true);
            GameHost.Lua("GameObject.Find('Water'):GetComponent('Caustic').unitPeriod = 0.1");

            // The scale global is set at once, with 0.07 on the first three axes.
            Assert.Equal(new Vector4(0.07f, 0.07f, 0.07f, 0f), (Vector4)Shader.GetGlobal("_CausticScale"));
            HashSet<string> seen = new HashSet<string>();
            for (int f = 0; f < 110; f++)   // one cycle is 24 * 0.14 s = 3.36 s
            {
                GameHost.Frames(1);
                seen.Add(((Texture)Shader.GetGlobal("_CausticTex1")).name);
                float lerp = (float)Shader.GetGlobal("_CausticLerp");
                Assert.InRange(lerp, 0f, 1f);
            }
            // 110 frames, about 3.7 s, cover more than one 3.36 s cycle, so all eight names appear
            // as _CausticTex1, and _CausticLerp stays within 0 to 1 throughout.
            Assert.Equal(8, seen.Count);
        }

        [Fact]
        public void SkyBoxTransSkyBlendsToTheNewCubemap()
        {
            GameObject sky = new GameObject("Sky");
            Material mat = Mat("Custom/SkyBlend");
            Cubemap oldCube = new Cubemap(8, TextureFormat.RGBA32, false);
            Cubemap newCube = new Cubemap(8, TextureFormat.RGBA32, false);
            mat.SetTexture("_Cube", oldCube);
            sky.AddComponent<MeshRenderer>().sharedMaterial = mat;
            GameHost.Global("sky", sky, "GameObject");
            GameHost.Global("cube", newCube, "Cubemap");
            GameHost.Lua(@"
                GameUtil.AddSkyBoxBehavior(sky)
                sky:GetComponent('SkyBoxBehavior'):TransSky(cube, 1)");
            // TransSky turns the global SKY_BLEND_ON keyword on at once.
            Assert.True(Shader.IsKeywordEnabled("SKY_BLEND_ON"));

            // Halfway through the 1 s transition, the blend factor is near 0.5, the new cubemap
            // waits in _Cube2, and IsTransitting reads true from Lua.
            GameHost.Frames(15);
            Assert.InRange(mat.GetFloat("_BlendFactor"), 0.4f, 0.6f);
            Assert.Same(newCube, mat.GetTexture("_Cube2"));
            Assert.Equal(true, GameHost.Lua("return sky:GetComponent('SkyBoxBehavior').IsTransitting"));

            // After the end, the new cubemap moves to _Cube, _Cube2 and the blend factor reset,
            // and the keyword goes off. The old cubemap compares equal to null, as destroyed Unity
            // objects do.
            GameHost.Frames(20);
            Assert.Same(newCube, mat.GetTexture("_Cube"));
            Assert.Null(mat.GetTexture("_Cube2"));
            Assert.Equal(0f, mat.GetFloat("_BlendFactor"));
            Assert.False(Shader.IsKeywordEnabled("SKY_BLEND_ON"));
            Assert.True(oldCube == null);
        }

        [Fact]
        public void EnvironmentFadeBlendsFogAndBloomThenRemovesItself()
        {
            GameObject cam = NewCamera("Main Camera");
            PostProcessSetSBW pp = cam.AddComponent<PostProcessSetSBW>();
            pp.postProcessShader = Shader.Find("Custom/PostProcessSBW");
            pp.bloomIntensity = 1f;
            // Start values are fog start 10 and bloom 1, fading to 30 and 2 over 1 s, so halfway
            // they sit near 20 and 1.5.
            RenderSettings.fogStartDistance = 10f;
            GameHost.Lua(@"
                local f = GameObject.GameObject('fade'):AddComponent('EnvironmentFade')
                f.duration = 1
                f.destFogStartDist = 30
                f.destFogEndDist = 300
                f.destPPIntensity = 2");

            GameHost.Frames(16);
            Assert.InRange(RenderSettings.fogStartDistance, 18f, 22f);
            Assert.InRange(pp.bloomIntensity, 1.4f, 1.6f);

            GameHost.Frames(20);
            // At the end the target values are set exactly, and the component is gone from its
            // object.
            Assert.Null(GameObject.Find("fade").GetComponent<EnvironmentFade>());
            Assert.Equal(30f, RenderSettings.fogStartDistance);
            Assert.Equal(2f, pp.bloomIntensity);
        }

        [Fact]
        public void RTReflectRendersItsTextureAndSetsTheReflectionKeyword()
        {
            GameObject root = new GameObject("Main Camera Root");
            GameObject cam = NewCamera("Main Camera");
            cam.transform.parent = root.transform;
            cam.transform.position = new Vector3(0f, 5f, -10f);

            GameObject water = new GameObject("water");
            // Layer 4 is the water's own layer, which the reflection camera's mask must leave out.
            water.layer = 4;
            water.SetActive(false);
            water.AddComponent<MeshRenderer>();
            GameObject surface = new GameObject("rt_surface");
            surface.transform.parent = water.transform;
            Material m = Mat("Custom/Water");
            // Scheme3 is the keyword the reflection replaces while active and gives back when
            // disabled.
            m.EnableKeyword("Scheme3");
            surface.AddComponent<MeshRenderer>().sharedMaterial = m;
            RTReflect rt = water.AddComponent<RTReflect>();
            rt.texSize = 256;
            water.SetActive(true);

            GameHost.Frames(1);
            Material inst = surface.GetComponent<MeshRenderer>().sharedMaterial;
            Assert.True(inst.IsKeywordEnabled("RTRefl"));
            Assert.False(inst.IsKeywordEnabled("Scheme3"));
            RenderTexture tex = (RenderTexture)inst.GetTexture("_RTReflTex");
            Assert.Equal(256, tex.width);
            Camera refl = GameObject.Find("ReflectCamera").GetComponent<Camera>();
            Assert.Same(tex, refl.targetTexture);
            Assert.Equal(1, refl.renderCount);
            // -17 equals ~16, which is ~(1 << 4), so the mask is every layer except 4, the water's
            // layer.
            Assert.Equal(~(1 << 4) & -17, refl.cullingMask);

            // Disabling swaps the keywords back at once, without another frame.
            rt.enabled = false;
            Assert.True(inst.IsKeywordEnabled("Scheme3"));
            Assert.False(inst.IsKeywordEnabled("RTRefl"));
        }

        [Fact]
        public void UIScreenTextureShowsABlurredCaptureAndBlanksTheCamera()
        {
            Camera cam = NewCamera("Main Camera").GetComponent<Camera>();
            cam.cullingMask = 0x7fff;
            GameObject uiRoot = new GameObject("UI Root");
            uiRoot.AddComponent<UIPanel>();
            GameObject bg = new GameObject("Backdrop");
            bg.transform.parent = uiRoot.transform;
            UIScreenTexture st = bg.AddComponent<UIScreenTexture>();

            // The capture happens when the component is added, before any frame runs, into a
            // quarter-size texture: 320 by 180 from 1280 by 720.
            RenderTexture rt = (RenderTexture)st.mainTexture;
            Assert.Equal(1280 / 4, rt.width);
            Assert.Equal(720 / 4, rt.height);
            // After the capture the camera draws nothing (mask 0) and its target is cleared; it
            // rendered once into the capture, and four blits blurred the result.
            Assert.Equal(0, cam.cullingMask);
            Assert.Equal(1, cam.renderCount);
            Assert.Null(cam.targetTexture);
            Assert.Equal(4, Graphics.blits.Count);
            // offsets.x is one texel of the 320-wide capture, that is 1/320.
            Assert.Equal(new Vector4(1f / 320f, 0f, 0f, 0f), st.material.GetVector("offsets"));
            Assert.Equal("Custom/UI/BoxBlur", st.material.shader.name);

            // Disabling gives the camera its 0x7fff mask back.
            st.enabled = false;
            Assert.Equal(0x7fff, cam.cullingMask);
        }

        [Fact]
        public void RTTShowsItsPictureOnTheCharacterImage()
        {
            GameObject root = GameObject.Find("UI Root(2D)") ?? new GameObject("UI Root(2D)");   // the game's own root
            // The object names form the path under UI Root(2D) where the picture is expected to
            // go, and they are used as they stand.
            GameObject panel = new GameObject("Charactor");
            panel.transform.parent = root.transform;
            GameObject sub = new GameObject("SubPanel_Char");
            sub.transform.parent = panel.transform;
            GameObject img = new GameObject("Img_Char");
            img.transform.parent = sub.transform;
            UITexture tex = img.AddComponent<UITexture>();
            RenderTexture pic = new RenderTexture(64, 64, 16);
            GameHost.Global("pic", pic, "RenderTexture");
            // One frame lets RTT hand its pic to the UITexture at the end of that path.
            GameHost.Lua("GameObject.GameObject('rtt'):AddComponent('RTT').pic = pic");
            GameHost.Frames(1);
            Assert.Same(pic, tex.mainTexture);
        }

        /// <summary>
        /// Builds a character with a mesh_body child whose material carries a skin texture named
        /// "skin" and an opaque black _RimColor; the tests compare against that material.
        /// </summary>
        static GameObject Character(string name, out Material original)
        {
            GameObject hero = new GameObject(name);
            GameObject body = new GameObject("mesh_body");
            body.transform.parent = hero.transform;
            original = Mat("Custom/Role");
            original.SetTexture("_MainTex", new Texture2D(4, 4) { name = "skin" });
            original.SetColor("_RimColor", new Color(0f, 0f, 0f, 1f));
            body.AddComponent<MeshRenderer>().sharedMaterial = original;
            return hero;
        }

        [Fact]
        public void MaterialFlashFlashesThenClearsAfterItsTime()
        {
            Material original;
            GameObject hero = Character("hero", out original);
            GameHost.Global("hero", hero, "GameObject");
            GameHost.Lua("flash = hero:AddComponent('MaterialFlash'); flash.duringTime = 0.5");

            // Adding MaterialFlash swaps in a separate material at once, with the Flash keyword,
            // colour and power on it, while the original stays unchanged.
            Material m = hero.GetComponentInChildren<MeshRenderer>().sharedMaterial;
            Assert.NotSame(original, m);
            Assert.True(m.IsKeywordEnabled("Flash"));
            Assert.Equal(new Color(0.7236f, 0.7236f, 0.7236f, 1f), m.GetColor("_FlashCol"));
            Assert.Equal(1f, m.GetFloat("_FlashPower"));
            Assert.False(original.IsKeywordEnabled("Flash"));

            // Ten frames, about 0.33 s, stay inside the 0.5 s duration. Ten more pass it, after
            // which the keyword goes off and the component disables.
            GameHost.Frames(10);
            Assert.True(m.IsKeywordEnabled("Flash"));
            GameHost.Frames(10);
            Assert.False(m.IsKeywordEnabled("Flash"));
            Assert.False(hero.GetComponent<MaterialFlash>().enabled);
        }

        [Fact]
        public void MaterialFxPlayerPlaysAClipOntoTheMaterialsAndRestoresThem()
        {
            Material original;
            GameObject hero = Character("hero", out original);
            GameObject fxGo = new GameObject("matfx");
            fxGo.transform.parent = hero.transform;
            fxGo.AddComponent<Animation>();
            fxGo.AddComponent<MaterialParameters>();
            fxGo.AddComponent<MaterialFxPlayer>();

            MaterialFxV2 fx = new GameObject("rimflash").AddComponent<MaterialFxV2>();
            fx.clip = new AnimationClip { name = "rimflash" };
            // Animates _RimColor.r from 0 to 1 over 1 s and holds alpha at 1, through
            // MaterialParameters.
            fx.clip.SetCurve("", typeof(MaterialParameters), "_RimColor.r", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            fx.clip.SetCurve("", typeof(MaterialParameters), "_RimColor.a", AnimationCurve.Linear(0f, 1f, 1f, 1f));
            fx.propertyNames = new[] { "_RimColor" };
            fx.isColor = new[] { true };
            GameHost.Global("fx", fx, "MaterialFxV2");
            GameHost.Global("player", fxGo.GetComponent<MaterialFxPlayer>(), "MaterialFxPlayer");
            GameHost.Lua("player:Play(fx)");

            // Mid-clip the character's rim red is near 0.5. After the clip the rim colour is back
            // to the original black, and the player disables.
            GameHost.Frames(16);
            Material m = hero.transform.Find("mesh_body").GetComponent<MeshRenderer>().sharedMaterial;
            Assert.InRange(m.GetColor("_RimColor").r, 0.4f, 0.6f);

            GameHost.Frames(20);
            Assert.Equal(new Color(0f, 0f, 0f, 1f), m.GetColor("_RimColor"));
            Assert.False(fxGo.GetComponent<MaterialFxPlayer>().enabled);
        }

        [Fact]
        public void BuffStateAndDeathDissolveSwapAndRestoreMaterials()
        {
            Material original;
            GameObject hero = Character("hero", out original);
            MeshRenderer body = hero.GetComponentInChildren<MeshRenderer>();
            // The materials before any swap; both effects must put the first one back.
            Material[] before = body.materials;
            // Kept inactive while its fields are set, so the buff starts with its material, time
            // and scale in place.
            hero.SetActive(false);
            BuffState buff = hero.AddComponent<BuffState>();
            buff.buffMat = Mat("Custom/Buff");
            buff.duringTime = 0.5f;
            buff.buffLocScale = 1.5f;
            hero.SetActive(true);

            // The buff material takes the skin texture from the original, and the object grows to
            // 1.5 at once.
            Material buffed = body.sharedMaterial;
            Assert.Equal("Custom/Buff", buffed.shader.name);
            Assert.Equal("skin", buffed.GetTexture("_MainTex").name);
            Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), hero.transform.localScale);

            // Twenty frames pass the 0.5 s duration: the material and scale are back, and the buff
            // is disabled.
            GameHost.Frames(20);
            Assert.Same(before[0], body.sharedMaterial);
            Assert.Equal(new Vector3(1f, 1f, 1f), hero.transform.localScale);
            Assert.False(buff.enabled);

            // death: the dissolve material rises from 0 to 1 and stays; removing it restores
            hero.SetActive(false);
            DeathDissolve death = hero.AddComponent<DeathDissolve>();
            death.deathMat = Mat("Custom/Dissolve");
            death.duringTime = 0.5f;
            hero.SetActive(true);
            // 8 frames are about half of the 0.5 s, so _DissolveAmount is midway; after 20 frames
            // it holds at 1 and GetIsDead is true.
            GameHost.Frames(8);
            Assert.InRange(body.sharedMaterial.GetFloat("_DissolveAmount"), 0.3f, 0.7f);
            GameHost.Frames(12);
            Assert.True(death.GetIsDead());
            Assert.Equal(1f, body.sharedMaterial.GetFloat("_DissolveAmount"));
            // Destroying the component takes a frame, after which the original material is back.
            UnityEngine.Object.Destroy(death);
            GameHost.Frames(1);
            Assert.Same(before[0], body.sharedMaterial);
        }

        [Fact]
        public void PlayerBlinkEyeSwapsTheEyeTextures()
        {
            GameObject eye = new GameObject("eye");
            Material m = Mat("Custom/Eye");
            eye.AddComponent<SkinnedMeshRenderer>().sharedMaterial = m;
            // Inactive while the intervals and textures are set; the eye closes after 0.5 s and
            // opens again 0.2 s later.
            eye.SetActive(false);
            ECPlayerBlinkEye blink = eye.AddComponent<ECPlayerBlinkEye>();
            blink.mBlinkInterval = 0.5f;
            blink.mRemainInterval = 0.2f;
            blink.OpenTex = new Texture2D(2, 2) { name = "open" };
            blink.CloseTex = new Texture2D(2, 2) { name = "close" };
            eye.SetActive(true);

            GameHost.Frames(17);   // past 0.5 s: closed
            Assert.Equal("close", m.GetTexture("_MainTex").name);
            GameHost.Frames(6);    // past 0.7 s: open again
            Assert.Equal("open", m.GetTexture("_MainTex").name);
        }

        [Fact]
        public void DieFlyEffectSlidesToTheTarget()
        {
            GameObject body = new GameObject("dead");
            GameObject model = new GameObject("model");
            model.transform.parent = body.transform;
            Animation ani = model.AddComponent<Animation>();
            AnimationClip fly = new AnimationClip { name = "fly" };
            // A 1 s fly clip, which AddDieFlyEffect plays while the body slides towards x 4.
            fly.SetLength(1f);
            ani.AddClip(fly, "fly");
            GameHost.Global("dead", body, "GameObject");
            GameHost.Lua("GameUtil.AddDieFlyEffect(dead, {x = 4, y = 0, z = 0}, 'fly')");
            Assert.True(ani.IsPlaying("fly"));

            // After 10 frames the body is part way there, and after 40 it is at the target within
            // 0.2.
            GameHost.Frames(10);
            float x = body.transform.position.x;
            Assert.InRange(x, 1f, 3.9f);
            GameHost.Frames(30);
            Assert.InRange(body.transform.position.x, 3.8f, 4.01f);
        }

        [Fact]
        public void FxOneWritesMaxAngleOnceAndSwitchesItsLodParts()
        {
            GameObject fxGo = new GameObject("fx");
            FxOne fx = fxGo.AddComponent<FxOne>();
            GameObject art = new GameObject("art");
            art.transform.parent = fxGo.transform;
            Material m = Mat("Custom/Fx");
            GameObject mesh = new GameObject("mesh");
            mesh.transform.parent = art.transform;
            mesh.AddComponent<MeshRenderer>().sharedMaterial = m;
            GameObject detail = new GameObject("detail");
            detail.transform.parent = art.transform;
            FxLOD lod = art.AddComponent<FxLOD>();
            // costLevel 1 against FxCacheMan.lodLevel 10 keeps detail active while playing, and
            // Stop turns it off. lodLevel is static, so it persists into later tests.
            lod.costLevel = 1;
            fx.mFx = art;
            FxCacheMan.lodLevel = 10;
            GameHost.Global("fx", fx, "FxOne");

            // shaderParam 30 goes to _MaxAngle on Play and is then reset to 0, so it is written
            // once.
            GameHost.Lua("fx.shaderParam = 30; fx:Play(1)");
            Assert.Equal(30f, m.GetFloat("_MaxAngle"));
            Assert.Equal(0.0, GameHost.Lua("return fx.shaderParam"));
            Assert.True(detail.activeSelf);

            GameHost.Lua("fx:Stop()");
            Assert.False(detail.activeSelf);
        }

        [Fact]
        public void SceneGroupOfGameUtil()
        {
            Terrain terrain = new GameObject("Terrain").AddComponent<Terrain>();
            GameObject fence = new GameObject("fence");
            fence.transform.position = new Vector3(0f, 1f, 0f);
            GameObject statics = new GameObject("statics");
            GameObject rock = new GameObject("rock");
            rock.transform.parent = statics.transform;
            MeshRenderer rockRenderer = rock.AddComponent<MeshRenderer>();
            Texture2D far = new Texture2D(2, 2), near = new Texture2D(2, 2);
            LightProbes probes = new LightProbes();

            GameObject skin = new GameObject("skin");
            SkinnedMeshRenderer smr = skin.AddComponent<SkinnedMeshRenderer>();
            GameObject skeleton = new GameObject("skeleton");
            GameObject bip = new GameObject("Bip01");
            bip.transform.parent = skeleton.transform;
            GameObject spine = new GameObject("Spine");
            spine.transform.parent = bip.transform;
            GameObject head = new GameObject("Head");
            head.transform.parent = spine.transform;

            GameHost.Global("fence", fence, "GameObject");
            GameHost.Global("statics", statics, "GameObject");
            GameHost.Global("far", far, "Texture2D");
            GameHost.Global("near", near, "Texture2D");
            GameHost.Global("probes", probes, "LightProbes");
            GameHost.Global("smr", smr, "SkinnedMeshRenderer");
            GameHost.Global("skeleton", skeleton, "GameObject");
            GameHost.Lua(@"
                GameUtil.SetTerrainPixelError(3)
                GameUtil.CreateFencingMesh(fence, { {x = 0, y = 1, z = 0}, {x = 4, y = 1, z = 0}, {x = 4, y = 1, z = 3} })
                GameUtil.SetLightmaps({ far, near })
                GameUtil.SetLightprobes({ probes })
                GameUtil.StaticBatching(statics)
                GameUtil.SetSkinRenderBones(smr, skeleton, 'Bip01', { 'Head', 'Spine' })");

            Assert.Equal(3f, terrain.heightmapPixelError);
            Mesh mesh = fence.GetComponent<MeshFilter>().sharedMesh;
            // Three points give six vertices, two per point; the last is (4, 2, 3) with uv (1, 1),
            // for the point (4, 1, 3). The 24 indices make 8 triangles, four for each of the two
            // segments.
            Assert.Equal(6, mesh.vertices.Length);
            Assert.Equal(new Vector3(4f, 2f, 3f), mesh.vertices[5]);
            Assert.Equal(24, mesh.triangles.Length);
            Assert.Equal(new Vector2(1f, 1f), mesh.uv[5]);
            Assert.NotNull(fence.GetComponent<MeshRenderer>());
            // One lightmap entry pairs far and near, and the probes become the scene's light
            // probes.
            Assert.Single(LightmapSettings.lightmaps);
            Assert.Same(far, LightmapSettings.lightmaps[0].lightmapFar);
            Assert.Same(near, LightmapSettings.lightmaps[0].lightmapNear);
            Assert.Same(probes, LightmapSettings.lightProbes);
            // StaticBatching marks the renderer under statics as part of a static batch.
            Assert.True(rockRenderer.isPartOfStaticBatch);
            // Bones come out in the order of the name list, each found below Bip01.
            Assert.Equal(new[] { "Head", "Spine" }, smr.bones.Select(b => b.name));

            // A bone that is not under the parent (here the root itself) keeps its slot as null.
            GameHost.Lua("GameUtil.SetSkinRenderBones(smr, skeleton, 'Bip01', { 'Bip01', 'Head', 'Spine' })");
            Assert.Equal(new[] { null, "Head", "Spine" }, smr.bones.Select(b => b == null ? null : b.name));
        }

        [Fact]
        public void GenAlphaTexFromJPGTakesColourFromOneImageAndAlphaFromTheOther()
        {
            Texture2D rgb = new Texture2D(2, 2);
            // Every colour pixel is the same, while the alpha image carries four grey levels.
            rgb.SetPixels32(Enumerable.Repeat(new Color32(200, 100, 50, 255), 4).ToArray());
            Texture2D alpha = new Texture2D(2, 2);
            alpha.SetPixels32(new[] { new Color32(0, 0, 0, 255), new Color32(128, 128, 128, 255), new Color32(255, 255, 255, 255), new Color32(64, 64, 64, 255) });
            GameHost.Global("rgb", new ByteArray(rgb.EncodeToPNG()), "ByteArray");
            GameHost.Global("alpha", new ByteArray(alpha.EncodeToPNG()), "ByteArray");
            GameHost.Lua("combined = GameUtil.GenAlphaTexFromJPG(rgb, alpha)");

            Texture2D tex = (Texture2D)GameHost.FromLua("combined");
            Color32[] px = tex.GetPixels32();
            // Alpha comes from the alpha image's grey values and colour from the first image,
            // pixel by pixel.
            Assert.Equal(new byte[] { 0, 128, 255, 64 }, px.Select(p => p.a));
            Assert.All(px, p => Assert.Equal(new Color32(200, 100, 50, p.a), p));
        }
    }
}
