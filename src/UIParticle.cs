/*
 * Connects a 3D model or particle GameObject to the NGUI widget system. UIParticleData, built from
 * a widget, gathers the materials under the widget's model. A caller can then give them all one
 * render queue value and set two clipping vectors, but only for widgets that report a changeable
 * layer. UIParticle is that widget. It holds the model transform, creates its panel at start or
 * whenever it is missing, keeps the model at the widget's world position on anchoring, and
 * activates or deactivates the model along with itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIParticleData
{
   /// <summary>
   /// 3D model rendering root GameObject
   /// </summary>
   [System.NonSerialized]
   [HideInInspector]
   public GameObject mGameObject;
   [System.NonSerialized]
   [HideInInspector]
   private Renderer[] mRenderers;
   [System.NonSerialized]
   [HideInInspector]
   private bool mIsLayerChanglable;
   [System.NonSerialized]
   [HideInInspector]
   private bool mGetRender;
   /// <summary>
   /// Materials gathered by RebuildMaterials. This stays null before that call, after Destroy, or
   /// when the widget is not layer-changeable, and null turns SetRenderQueue and SetClipping into
   /// no-ops.
   /// </summary>
   List<Material> newMats;

   /// <summary>
   /// Takes a copy of the widget's flag and model reference at construction and activates that
   /// model.
   /// </summary>
   public UIParticleData(UIWidget widget)
   {
      newMats = null;
      mGetRender = false;
      mRenderers = null;
      mIsLayerChanglable = widget.IsLayerChanglable;
      mGameObject = widget.modelGameObject;
      SetActive(true);
   }

   public bool IsLayerChanglable()
   {
      return mIsLayerChanglable;
   }

   public void RebuildMaterials()
   {
      newMats = null;
      if (! mIsLayerChanglable)
      {
         return;
      }
      if (mGameObject == null)
      {
         return;
      }
      mRenderers = mGameObject.GetComponentsInChildren<Renderer>();
      if (mRenderers.Length == 0)
      {
         mRenderers = null;
      }

      if (mRenderers != null)
      {
         newMats = new List<Material>();
         for (int i = 0; i < mRenderers.Length; ++i)
         {
            Renderer renderer = mRenderers[i];
            if (renderer == null)
            {
               continue;
            }
            Material[] materials = null;
            // In play mode renderer.materials returns per-renderer instances, so queue and clip
            // changes do not alter shared assets. In the editor the shared materials are used
            // instead, which avoids creating instances.
            if (Application.isPlaying)
            {
               materials = renderer.materials;
            }
            else
            {
               materials = renderer.sharedMaterials;
            }
            if (materials == null)
            {
               continue;
            }

            for (int j = 0; j < materials.Length; ++j)
            {
               Material material = materials[j];
               if (material == null)
               {
                  continue;
               }
               newMats.Add(material);
            }
         }
      }
   }

   public void Destroy()
   {
      newMats = null;
   }

   public void SetActive(bool act)
   {
      if (mGameObject != null)
      {
         mGameObject.SetActive(act);
      }
   }
   public void SetLayer(int layer)
   {
      if (mGameObject == null)
      {
         return;
      }
      LuaInterface.LuaStatic.SetLayer(mGameObject, layer, true);
   }

   /// <summary>
   /// 设置渲染队列，返回此次设置消耗数量。
   /// </summary>
   public int SetRenderQueue(int start)
   {
      if (!mIsLayerChanglable)
      {
         return 1;
      }
      if (mGameObject == null)
      {
         return 1;
      }
      if (newMats == null)
      {
         return 1;
      }
      // Every material gets the same queue value, and every path reports one slot consumed.
      for (int i = 0; i < newMats.Count; ++i)
      {
         newMats[i].renderQueue = start;
      }
      return 1;
   }
   /// <summary>
   /// Writes the same range and argument vectors to every gathered material under the given shader
   /// property names; nothing happens before RebuildMaterials has run.
   /// </summary>
   public void SetClipping(string clipRangeName, string clipArgsName, Vector4 vClipRange, Vector4 vClipArgs)
   {
      if (mGameObject == null)
      {
         return;
      }
      if (newMats == null)
      {
         return;
      }
      for (int i = 0; i < newMats.Count; ++i)
      {
         newMats[i].SetVector(clipRangeName, vClipRange);
         newMats[i].SetVector(clipArgsName, vClipArgs);
      }
   }
}

public class UIParticle : UIWidget
{
   public Transform mModel;
   public UIParticle() : base() { }

   public virtual void OnChangeGameObj()
   {
   }
   
   /// <summary>
   /// The setter leaves the panel before swapping models, then calls OnChangeGameObj so subclasses
   /// can reset per-model state; null clears the model.
   /// </summary>
   public override GameObject modelGameObject
   {
      get
      {
         if (mModel == null)
         {
            return null;
         }
         return mModel.gameObject;
      }
      set
      {
         RemoveFromPanel();
         if (value == null)
         {
            mModel = null;
         }
         else
         {
            mModel = value.transform;
         }
         OnChangeGameObj();
      }
   }

   public override bool IsLayerChanglable
   {
      get
      {
         return true;
      }
   }

   protected override void OnStart()
   {
      CreatePanel();
   }

   /// <summary>
   /// Recreates the panel whenever it has been lost.
   /// </summary>
   protected override void OnUpdate()
   {
      if (panel == null)
      {
         CreatePanel();
      }
   }

   /// <summary>
   /// On resume, marks the widget changed so it is drawn again.
   /// </summary>
   void OnApplicationPause(bool paused)
   {
      if (!paused)
      {
         MarkAsChanged();
      }
   }

   /// <summary>
   /// After the base anchoring, snaps the model to the widget's world position.
   /// </summary>
   protected override void OnAnchor()
   {
      base.OnAnchor();
      if (modelGameObject != null)
      {
         modelGameObject.transform.localPosition = Vector3.zero;
         modelGameObject.transform.position = transform.position;
      }
   }

   protected override void OnEnable()
   {
      base.OnEnable();
      if (modelGameObject != null)
      {
         modelGameObject.SetActive(true);
      }
   }

   protected override void OnDisable()
   {
      base.OnDisable();
      if (modelGameObject != null)
      {
         modelGameObject.SetActive(false);
      }
   }
}
