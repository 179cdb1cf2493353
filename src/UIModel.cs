/*
 * Renders a 3D model inside a UI widget by giving each instance its own camera. All these cameras
 * sit under one shared root object. Each camera's viewport rectangle is fitted every pass to the
 * widget's screen corners after the panel clips them. Awake takes the smallest free slot number
 * from a shared sorted id list, and OnDestroy gives it back. The slot spaces cameras and models
 * 100 units apart along X so their scenes do not overlap. OnAnchor places the camera and model,
 * advances any transition started by TransitTo, and can frame a named bone with a perspective
 * camera, while enabling and disabling toggle the camera and model and resume the last playing
 * animation clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIModel : UIParticle
{
   public UIModel() { }

   // the offset to position the model within the UI panel
   public float mOffsetY;
   public float mOffsetX;
   /// <summary>
   /// The default of 3 places the model at z = -47 in the non-bone placement, which is 3 units in
   /// front of its camera at z = -50.
   /// </summary>
   public float mOffsetZ = 3.0f;

   /// <summary>
   /// When set, this object is moved to the model's world position at the end of each OnAnchor
   /// pass.
   /// </summary>
   public GameObject fx;

   // the following fields for looking at bone node
   public float mFov = 60f;
   public float mFarClipPlane = 10f;
   /// <summary>
   /// A non-empty name switches OnAnchor into bone-framing mode, which forces a perspective camera;
   /// an empty name brings mOrthographic back into effect.
   /// </summary>
   public string mLookAtBone = string.Empty;
   /// <summary>
   /// Added to the camera's Z in bone mode, so the default of 1.5 puts the model at z = -48.5.
   /// </summary>
   public float mLookAtBoneDist = 1.5f;
   public float mLookBoneOffsetX = 0f;
   public float mLookBoneOffsetY = 0f;

   protected bool mOrthographic = true;
   /// <summary>
   /// The setter pushes the value to an existing camera at once; otherwise Awake and OnAnchor's
   /// non-bone branch apply it.
   /// </summary>
   public bool Orthographic
   {
      get
      {
         return mOrthographic;
      }
      set
      {
         mOrthographic = value;
         if (modelCamera)
         {
            modelCamera.orthographic = mOrthographic;
         }
      }
   }

   /// <summary>
   /// Ascending list of the slot numbers held by live instances, shared across all UIModels.
   /// </summary>
   static List<int> s_ids = new List<int>();

   [System.NonSerialized]
   [HideInInspector]
   static private GameObject s_go = null;
   /// <summary>
   /// Returns the smallest free slot by finding the first index whose stored value is larger than
   /// the index, and inserting there so the list stays sorted. Example: [0,1,3] yields 2 and
   /// becomes [0,1,2,3]. For [0,1,2] there is no gap, so v ends at 2 and 3 is appended. For an
   /// empty list v stays -1 and 0 is appended.
   /// </summary>
   static int GetUID()
   {
      int v = -1;
      bool isInserted = false;
      for (int i = 0; i < s_ids.Count; ++ i)
      {
         if (s_ids[i] > i) 
         {
            v = i;
            s_ids.Insert(i, i);
            isInserted = true;
            break;
         }
         v = s_ids[i];
      }
      if (isInserted)
      {
         return v;
      }
      else
      {
         s_ids.Add(v + 1);
         return v + 1;
      }
   }

   /// <summary>
   /// Removes the first matching entry, so that slot becomes the gap GetUID fills next; an unknown
   /// id changes nothing.
   /// </summary>
   static void ReleaseUID(int uid)
   {
      for (int i = 0; i < s_ids.Count; ++ i)
      {
         if (s_ids[i] == uid)
         {
            s_ids.RemoveAt(i);
            break;
         }
      }
   }

   [System.NonSerialized]
   [HideInInspector]
   public Camera modelCamera = null;
   [System.NonSerialized]
   [HideInInspector]
   public static Camera uiCamera = null;
   [System.NonSerialized]
   [HideInInspector]
   int mNO;
   /// <summary>
   /// Returning false makes UIParticleData skip material gathering and render queue changes for
   /// this model, which is drawn by its own camera instead.
   /// </summary>
   public override bool IsLayerChanglable
   {
      get
      {
         return false;
      }
   }

   /// <summary>
   /// Depth given to cameras created later in Awake; changing it does not alter cameras that
   /// already exist.
   /// </summary>
   static int mCameraDepth = 0;
   public static int cameraDepth
   {
      get
      {
         return mCameraDepth;
      }
      set
      {
         mCameraDepth = value;
      }
   }

   /// <summary>
   /// Lazily creates the single parent of all model cameras; ChangeCameraCullingMask walks its
   /// children.
   /// </summary>
   public static GameObject root2attachCamera
   {
      get
      {
         if (s_go == null)
         {
            s_go = new GameObject("UIModel Cameras");
         }
         return s_go;
      }
   }

   public static int s_CurModelCullMask = 0x80000;
   /// <summary>
   /// Applies the mask to every child of the shared root that has a camera, then stores it so
   /// cameras created later in Awake get it too.
   /// </summary>
   public static void ChangeCameraCullingMask(int cullMask)
   {
      GameObject cameras = root2attachCamera;
      for (int i = 0; i < cameras.transform.childCount; ++ i)
      {
         Camera cam = cameras.transform.GetChild(i).camera;
         if (cam)
         {
            cam.cullingMask = cullMask;
         }
      }
      s_CurModelCullMask = cullMask;
   }

   /// <summary>
   /// Start values captured by TransitTo; OnAnchor blends from these toward the matching Dest
   /// values.
   /// </summary>
   protected float mOffsetYSrc;
   protected float mOffsetZSrc;
   protected float mOffsetXSrc;
   protected float mOrthographicSizeSrc;

   protected float mOffsetYDest;
   protected float mOffsetZDest;
   protected float mOffsetXDest;
   protected float mOrthographicSizeDest;

   /// <summary>
   /// A positive mDuration means a transition is running, and mCurDuration is the time elapsed in
   /// it.
   /// </summary>
   protected float mDuration;
   protected float mCurDuration;
   /// <summary>
   /// A zero duration applies the offsets and orthographic size at once and cancels any running
   /// transition. Otherwise the current values become the start and OnAnchor interpolates linearly
   /// over fDuration seconds. With no camera, the start size equals the target, so the size does
   /// not change.
   /// </summary>
   public void TransitTo(float fDuration, float offsetX, float offsetY, float offsetZ, float orthographicSize)
   {
      if (fDuration == 0)
      {
         mDuration = 0f;
         mCurDuration = 0f;
         mOffsetX = offsetX;
         mOffsetY = offsetY;
         mOffsetZ = offsetZ;
         if (modelCamera)
         {
            modelCamera.orthographicSize = orthographicSize;
         }
      }
      else
      {
         mDuration = fDuration;
         mCurDuration = 0f;
         mOffsetXSrc = mOffsetX;
         mOffsetYSrc = mOffsetY;
         mOffsetZSrc = mOffsetZ;
         mOrthographicSizeSrc = modelCamera ? modelCamera.orthographicSize : orthographicSize;
         mOffsetXDest = offsetX;
         mOffsetYDest = offsetY;
         mOffsetZDest = offsetZ;
         mOrthographicSizeDest = orthographicSize;
      }
   }

   /// <summary>
   /// The base call creates the panel if it is missing; anchoring then repeats each update while
   /// the base reports the widget as not anchored.
   /// </summary>
   protected override void OnUpdate()
   {
      base.OnUpdate();
      if (!isAnchored)
      {
         OnAnchor();
      }
   }

   [System.NonSerialized]
   [HideInInspector]
   public float mBoneOffY = s_invalidBoneOffY;
   /// <summary>
   /// Sentinel for "no bone offset measured yet", compared by exact equality in OnAnchor.
   /// </summary>
   private static float s_invalidBoneOffY = -10000f;

   [System.NonSerialized]
   [HideInInspector]
   public float mBoneOffY_Dest = s_invalidBoneOffY;
   
   /// <summary>
   /// Clears both bone offsets so the first measurement on the new model is taken directly instead
   /// of being eased from the old model's value.
   /// </summary>
   public override void OnChangeGameObj()
   {
      mBoneOffY = s_invalidBoneOffY;
      mBoneOffY_Dest = s_invalidBoneOffY;
   }

   /// <summary>
   /// Moves fCurVal toward fDestVal by the fraction fRatio * fDeltaTime of the remaining gap, and
   /// returns true once they are equal. With the defaults each step covers 0.016 of the gap. The
   /// value snaps to the target once the gap is at most 0.05 * 0.02 * 0.8 * 10 = 0.008. From 0
   /// toward 1, the first call gives 0.016 and returns false. The step uses the fDeltaTime
   /// argument, not Time.deltaTime.
   /// </summary>
   protected bool InterpFloat(ref float fCurVal, float fDestVal,
      float fRatio = 0.8f, float fDeltaTime = 0.02f, float fMinSpeedThresh = 0.05f)
   {
      if (fCurVal == fDestVal)
      {
         return true;
      }
      // 计算每秒改变量，是否小于最小改变速度
      float fOffset = (float)(fDestVal - fCurVal);
      float fAbsOffset = Mathf.Abs(fOffset);

      float fMinSpeed = fMinSpeedThresh * fDeltaTime;

      float fMinPower = fMinSpeed * fRatio * 10.0f;
      if (fAbsOffset > fMinPower)
      {
         // 按照Interp调整
         float fInterp = fRatio * fDeltaTime;

         // 保证不会越过
         if (fInterp >= 1.0f)
         {
            fCurVal = fDestVal;
            return true;
         }

         fCurVal = fCurVal + fOffset * fInterp;

         return false;
      }
      else
      {
         fCurVal = fDestVal;
         return true;
      }
   }

   /// <summary>
   /// Picks the points with the smallest and largest X as ld and tr, taking the first one on ties,
   /// then swaps their Y values if needed so ld.y &lt;= tr.y. For an axis-aligned rectangle this
   /// yields its lower-left and upper-right corners. An empty array leaves X at the ±999999
   /// starting values.
   /// </summary>
   protected void FindCornerPoint(Vector3[] wps, out Vector3 ld, out Vector3 tr)
   {
      ld = Vector3.zero;
      tr = Vector3.zero;
      ld.x = 999999;
      tr.x = -999999;

      for (int i = 0; i < wps.Length; i ++)
      {
         if (wps[i].x < ld.x)
         {
            ld = wps[i];
         }
         if (wps[i].x > tr.x)
         {
            tr = wps[i];
         }
      }
      // 校正
      if (ld.y > tr.y)
      {
         float n = ld.y;
         ld.y = tr.y;
         tr.y = n;
      }
   }

   protected override void OnAnchor()
   {
      if (modelGameObject != null)
      {
         if (uiCamera == null)
         {
            // Found once and cached in the static field for all instances; NGUITools is the
            // fallback when no UICamera handles the UI layer.
            UICamera uic = UICamera.FindCameraForLayer(LayerMask.NameToLayer("UI"));
            uiCamera = uic != null ? uic.cachedCamera : NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
         }
         if (modelCamera == null)
         {
            // Falls back to a Camera component on this widget's own GameObject.
            modelCamera = camera;
         }

         if (modelCamera != null && uiCamera != null && panel != null)
         {

            Vector3[] wcs = worldCorners;
            // A null clip rect means no clipping, so diff stays 0 and the full corners are used.
            Vector3[] clips = panel.getClipRect();

            float diff = 0.0f;
            if (clips != null)
            {
               float fsizeWidth = Mathf.Abs(clips[0].x - clips[2].x);
               // A panel clip area narrower than 0.01 world units hides the model by disabling its
               // camera.
               if (fsizeWidth <= 0.01f)
               {
                  modelCamera.enabled = false;
                  return;
               }
               // diff is the width that clipping removed, and it is negated when the left edge
               // moved. Example: a width of 4 clipped to 3 on the right gives diff = 1; the same
               // clipping on the left gives -1. The model is later shifted along X by diff * 1.5.
               diff = wcs[2].x - wcs[0].x;
               float fOld = wcs[0].x;
               wcs = UIPanel.RectCross(wcs, clips);
               diff -= (wcs[2].x - wcs[0].x);

               if (Mathf.Abs(fOld - wcs[0].x) > 0.001f)
               {
                  diff = -diff;
               }

               fsizeWidth = Mathf.Abs(wcs[0].x - wcs[2].x);
               if (fsizeWidth <= 0.01f)
               {
                  modelCamera.enabled = false;
                  return;
               }


            }

            // Re-enabled on every visible pass because an earlier pass may have disabled it.
            modelCamera.enabled = true;

            Vector3 v;
            Vector3 ld;
            Vector3 tr;
            FindCornerPoint(wcs, out ld, out tr);

            Vector3 ldvp = uiCamera.WorldToViewportPoint(ld);
            Vector3 trvp = uiCamera.WorldToViewportPoint(tr);
            // Converting both corners through the UI camera makes the model camera draw exactly
            // over the visible part of the widget.
            modelCamera.rect = new Rect(ldvp.x, ldvp.y, trvp.x - ldvp.x, trvp.y - ldvp.y);

            // 将摄像机X轴按照编号不重叠放置。
            v = new Vector3(mNO * 100, 0.0f, -50f);
            modelCamera.transform.position = v;

            if (mDuration > 0)
            {
               // The ratio is taken before elapsed time is added, so the first pass uses the start
               // values. Example: src 0, dest 2, duration 1 and elapsed 0.25 give 0.5. Reaching
               // the duration snaps to the targets and ends the transition.
               float fRatio = mCurDuration / mDuration;
               mOffsetX = (mOffsetXDest - mOffsetXSrc) * fRatio + mOffsetXSrc;
               mOffsetY = (mOffsetYDest - mOffsetYSrc) * fRatio + mOffsetYSrc;
               mOffsetZ = (mOffsetZDest - mOffsetZSrc) * fRatio + mOffsetZSrc;
               modelCamera.orthographicSize = (mOrthographicSizeDest - mOrthographicSizeSrc) * fRatio + mOrthographicSizeSrc;

               mCurDuration += Time.deltaTime;
               if (mCurDuration >= mDuration)
               {
                  mOffsetX = mOffsetXDest;
                  mOffsetY = mOffsetYDest;
                  mOffsetZ = mOffsetZDest;
                  modelCamera.orthographicSize = mOrthographicSizeDest;

                  mCurDuration = 0.0f;
                  mDuration = 0.0f;
               }
            }

            bool bFindBone = false;
            if (mLookAtBone.Length > 0)
            {
               GameObject bone = LuaInterface.LuaStatic.FindChild(modelGameObject, mLookAtBone);
               if (bone != null)
               {
                  // This is the bone's height relative to the model root. The first measurement is
                  // used directly, and later ones are eased with InterpFloat so an animated bone
                  // does not jerk the model. If the bone is not found, the previous offset is
                  // still used while it is valid.
                  mBoneOffY_Dest = bone.transform.position.y - modelGameObject.transform.position.y;
                  if (mBoneOffY == s_invalidBoneOffY)
                  {
                     mBoneOffY = mBoneOffY_Dest;
                  }
                  else
                  {
                     InterpFloat(ref mBoneOffY, mBoneOffY_Dest);
                  }
               }

               if (mBoneOffY != s_invalidBoneOffY)
               {
                  // Lowering the model by the bone's height puts the bone at camera height,
                  // shifted by mLookBoneOffsetY.
                  v.y = v.y + (mLookBoneOffsetY - mBoneOffY);

                  v.z = v.z + mLookAtBoneDist;
                  v.x = v.x + (mLookBoneOffsetX + diff * 1.5f);

                  modelGameObject.transform.position = v;
                  bFindBone = true;
               }

               // Perspective is forced in bone mode regardless of mOrthographic, even when the
               // bone was not found.
               modelCamera.orthographic = false;
            }
            else
            {
               // Leaving bone mode discards the measured offsets, so re-entering it starts from a
               // fresh measurement.
               mBoneOffY_Dest = mBoneOffY = s_invalidBoneOffY;

               if (modelCamera.orthographic != mOrthographic)
               {
                  modelCamera.orthographic = mOrthographic;
               }
            }

            if (!bFindBone)
            {
               // Without a bone, the model sits at the bottom of the orthographic view
               // (-orthographicSize), raised by mOffsetY. Example: size 1, offsets (0, 0.2, 3),
               // mNO 2 and diff 0 give the position (200, -0.8, -47).
               v.y = v.y - modelCamera.orthographicSize;
               v.y = v.y + mOffsetY;
               v.z = v.z + mOffsetZ;
               v.x = v.x + mOffsetX;

               v.x = v.x + diff * 1.5f;

               modelGameObject.transform.position = v;
            }

            // 是由于该结点是已经翻转过的，在此再没反转回来。
            Vector3 ve = new Vector3(0.0f, 0.0f, -transform.eulerAngles.z);
            modelCamera.transform.eulerAngles = ve;
            // Field of view and far plane are written on every pass, so changes to mFov or
            // mFarClipPlane apply on the next anchor.
            modelCamera.fieldOfView = mFov;
            modelCamera.farClipPlane = mFarClipPlane;
            if (fx != null)
            {
               fx.transform.position = modelGameObject.transform.position;
            }
         }
      }
   }

   /// <summary>
   /// Reserves a slot first, then creates a camera named after this object under the shared root if
   /// none is assigned. clearFlags Depth keeps what was drawn before and clears only depth, so the
   /// model draws over the UI. An orthographic size of 1 is the value that transitions and
   /// placement start from.
   /// </summary>
   protected override void Awake()
   {
      base.Awake();
      mNO = GetUID();

      Camera cam = modelCamera;
      if (cam == null)
      {
         GameObject go = new GameObject(gameObject.name);
         go.transform.parent = root2attachCamera.transform;
         cam = go.AddComponent<Camera>();
      }

      cam.depth = cameraDepth;
      cam.cullingMask = s_CurModelCullMask;

      cam.orthographicSize = 1.0f;
      cam.orthographic = mOrthographic;
      cam.nearClipPlane = 0.3f;
      cam.farClipPlane = 10;
      cam.clearFlags = CameraClearFlags.Depth;

      modelCamera = cam;
   }

   /// <summary>
   /// Destroys the camera's whole GameObject and frees the slot for reuse.
   /// </summary>
   void OnDestroy()
   {
      if (modelCamera != null)
      {
         UnityEngine.Object.Destroy(modelCamera.gameObject);
      }
      ReleaseUID(mNO);
   }

   /// <summary>
   /// Replays the clip recorded by OnDisable if the model still has it, stopping any other clips.
   /// </summary>
   protected override void OnEnable()
   {
      base.OnEnable();

      if (modelCamera != null)
      {
         modelCamera.enabled = true;
      }
      if (modelGameObject != null)
      {
         modelGameObject.SetActive(true);
         if (! string.IsNullOrEmpty(m_curAnimClip))
         {
            if (modelGameObject.animation.GetClip(m_curAnimClip) != null)
            {
               modelGameObject.animation.Play(m_curAnimClip, PlayMode.StopAll);
            }
         }
      }
   }

   /// <summary>
   /// Records the playing clip before deactivating the model, so that OnEnable can replay it.
   /// </summary>
   protected override void OnDisable()
   {
      if (modelGameObject != null)
      {
         m_curAnimClip = GetCurrentPlayingAnimationClip(modelGameObject);
         modelGameObject.SetActive(false);
      }

      base.OnDisable();

      if (modelCamera != null)
      {
         modelCamera.enabled = false;
      }
   }

   protected string m_curAnimClip = string.Empty;
   /// <summary>
   /// Returns the name of the first playing animation state, or an empty string when none is
   /// playing or there is no Animation component.
   /// </summary>
   protected string GetCurrentPlayingAnimationClip(GameObject go)
   {
      if (go == null || go.animation == null)
      {
         return string.Empty;
      }
      foreach (AnimationState state in go.animation)
      {
         if (go.animation.IsPlaying(state.name))
         {
            return state.name;
         }
      }
      return string.Empty;
   }
}
