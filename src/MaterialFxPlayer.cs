/*
 * Plays material effects. Play adds each effect's clip to the Animation component, and while any
 * clip runs, Update copies the named color and float values from MaterialParameters into every
 * collected material. Materials come from renderers under the parent, skipping particle renderers
 * and any material lacking the four checked properties, and each one gets a hidden snapshot copy.
 * When one clip ends, its properties are restored from the snapshots unless another running effect
 * still uses them. When nothing plays, all materials are restored and the component disables
 * itself until the next Play.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (Animation))]
[RequireComponent(typeof (MaterialParameters))]
public class MaterialFxPlayer : MonoBehaviour
{
    /// <summary>
    /// mats and oriMaterials are index-aligned: oriMaterials[i] is the snapshot of mats[i] that
    /// SetPropertyBack and SetMaterialToOris copy back from.
    /// </summary>
    private List<Material> mats;
    private Animation ani;
    private MaterialParameters materialParameters;
    private Material[] oriMaterials;
    private bool IsPlaying = false;
    private List<MaterialFxV2> currentFxs;
    /// <summary>
    /// Property names written to every material each frame; a name stays listed while any effect in
    /// currentFxs names it.
    /// </summary>
    private List<string> colorProperities;
    private List<string> floatProperities;
    /// <summary>
    /// Layer for the next clip: each StopNone play goes one layer higher, and Cleanup resets it to
    /// 0.
    /// </summary>
    private int currentLayer = 0;

    private void Awake()
    {
        materialParameters = GetComponent<MaterialParameters>();
        if (materialParameters == null)
        {
            materialParameters = gameObject.AddComponent<MaterialParameters>();
        }
        ani = animation;
        if (ani == null)
        {
            ani = gameObject.AddComponent<Animation>();
        }
        // Clips start only when Play asks for them.
        ani.playAutomatically = false;
        currentFxs = new List<MaterialFxV2>();
        colorProperities = new List<string>();
        floatProperities = new List<string>();
    }


    private void Update()
    {
        if (IsPlaying == false) return;
        if (ani.isPlaying)
        {
            int clen = colorProperities.Count;
            int len = mats != null ? mats.Count : 0;
            int flen = floatProperities.Count;

            //更新
            for (int j = 0; j < clen; j++)
            {
                string prop = colorProperities[j];
                Color color = materialParameters.GetColor(colorProperities[j]);
                for (int i = 0; i < len; i++)
                {
                    mats[i].SetColor(prop, color);
                }
            }
            for (int i = 0; i < flen; i++)
            {
                string prop = floatProperities[i];
                float value = materialParameters.GetValue(prop);
                for (int j = 0; j < len; j++)
                {
                    mats[j].SetFloat(prop, value);
                }
            }

            //检测是否有效果被移除合并
            for (int i = currentFxs.Count - 1; i >= 0; i--)
            {
                if (ani.IsPlaying(currentFxs[i].name) == false)
                {
                    //清理执行完的Layer
                    MaterialFxV2 fx = currentFxs[i];
                    // The effect leaves currentFxs before RemoveProperities runs; otherwise
                    // IsUsedByOtherFx would find it and nothing would be restored.
                    currentFxs.RemoveAt(i);
                    RemoveProperities(fx);
                }
            }
        }
        else
        {
            // Every clip has finished, so all materials are restored and the component is
            // disabled; Update then stops running until Play enables it again.
            Cleanup();
            IsPlaying = false;
            enabled = false;
        }
    }

    private void Cleanup()
    {
        colorProperities.Clear();
        floatProperities.Clear();
        currentLayer = 0;
        currentFxs.Clear();
        SetMaterialToOris(false);
    }

    private void RemoveProperities(MaterialFxV2 fx)
    {
        // isColor is read in step with propertyNames, one flag per name.
        for (int i = 0; i < fx.propertyNames.Length; i++)
        {
            if (IsUsedByOtherFx(fx.propertyNames[i]) == false)
            {
                SetPropertyBack(fx.propertyNames[i], fx.isColor[i]);
                if (fx.isColor[i])
                {
                    colorProperities.Remove(fx.propertyNames[i]);
                }
                else
                {
                    floatProperities.Remove(fx.propertyNames[i]);
                }
            }
        }
    }

    private bool IsUsedByOtherFx(string propertyName)
    {
        foreach (var item in currentFxs)
        {
            if (System.Array.IndexOf(item.propertyNames, propertyName) != -1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Duplicates are skipped, so a property shared by several effects is written once per frame.
    /// </summary>
    private void AddProperities(MaterialFxV2 fx)
    {
        for (int i = 0; i < fx.propertyNames.Length; i++)
        {
            if (fx.isColor[i])
            {
                if (colorProperities.Contains(fx.propertyNames[i]) == false)
                    colorProperities.Add(fx.propertyNames[i]);
            }
            else
            {
                if (floatProperities.Contains(fx.propertyNames[i]) == false)
                    floatProperities.Add(fx.propertyNames[i]);
            }
        }
    }

    private void SetPropertyBack(string propertyName, bool isColor)
    {
        // Restores only where both the snapshot and the live material have the property.
        for (int i = 0; oriMaterials != null && i < oriMaterials.Length; i++)
        {
            if (oriMaterials[i].HasProperty(propertyName) && mats[i].HasProperty(propertyName))
            {
                if (isColor)
                    mats[i].SetColor(propertyName, oriMaterials[i].GetColor(propertyName));
                else
                    mats[i].SetFloat(propertyName, oriMaterials[i].GetFloat(propertyName));
            }
        }
    }

    /// <summary>
    /// With bRelease true, the snapshots are destroyed and mats is dropped, so the next Play or
    /// OnModelChanged collects materials again.
    /// </summary>
    public void SetMaterialToOris(bool bRelease)
    {
        if (oriMaterials != null)
        {
            for (int i = 0; i < oriMaterials.Length; i++)
            {
                if (mats[i])
                    mats[i].CopyPropertiesFromMaterial(oriMaterials[i]);
            }
        }
        if (bRelease)
        {
            ReleaseMats();
            enabled = false;
        }
    }

    private void GetMats()
    {
        // Without a parent nothing is collected and oriMaterials stays null, so each later Play
        // tries again.
        Transform parent = transform.parent;
        if (!parent)
            return;

        Renderer[] renderers = parent.GetComponentsInChildren<Renderer>();
        mats = new List<Material>();

        // 效果中如果有粒子的话，让粒子自身处理，不要搞在这里,免得被重置
        foreach (var render in renderers)
        {
            if (render is ParticleSystemRenderer || render is ParticleRenderer)
            {
                continue;
            }

            // Renderer.materials returns this renderer's own material instances, so effects do not
            // change shared material assets.
            foreach (var mat in render.materials)
            {
                if (IsThisMatSupportMatFx(mat) == false)
                    continue;

                mats.Add(mat);
            }
        }

        oriMaterials = new Material[mats.Count];
        for (int i = 0; i < oriMaterials.Length; i++)
        {
            Material oriMat = new Material(mats[i]);
            // Hidden copies are neither saved nor shown and must be destroyed by hand, which
            // ReleaseMats does.
            oriMat.hideFlags = HideFlags.HideAndDontSave;
            oriMat.CopyPropertiesFromMaterial(mats[i]);
            oriMaterials[i] = oriMat;
        }
    }

    private bool IsThisMatSupportMatFx(Material mat)
    {
        return mat.HasProperty("_SelfIlluminateColor")
               || mat.HasProperty("_colDiffuse")
               || mat.HasProperty("_RimColor")
               || mat.HasProperty("_colDiffuseFactor");
    }

    private void ReleaseMats()
    {
        if (oriMaterials != null)
        {
            foreach (Material m in oriMaterials)
            {
                Destroy(m);
            }
            oriMaterials = null;
        }

        mats = null;
    }

    public void Play(MaterialFxV2 matFx)
    {
        if (ani == null)
        {
            return;
        }

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        enabled = true;

        // Materials are captured on the first Play or after a release; later plays reuse them.
        if (oriMaterials == null)
        {
            GetMats();
        }
        if (ani[matFx.name] == null)
            ani.AddClip(matFx.clip, matFx.name);
        AnimationState newState = ani[matFx.name];
        newState.wrapMode = WrapMode.Once;
        // StopNone stacks effects: the first play gets layer 1 and the second gets layer 2.
        // StopOther reuses the current layer, stops every clip and restores the materials first.
        // Earlier effects stay in currentFxs until the next Update sees they have stopped and
        // drops them.
        if (matFx.mode == MaterialFxV2.Mode.StopNone)
        {
            newState.layer = currentLayer = currentLayer + 1;
            newState.blendMode = AnimationBlendMode.Blend;
        }
        else if (matFx.mode == MaterialFxV2.Mode.StopOther)
        {
            newState.layer = currentLayer;
            newState.blendMode = AnimationBlendMode.Blend;
            colorProperities.Clear();
            floatProperities.Clear();
            animation.Stop();
            SetMaterialToOris(false);
        }
        AddProperities(matFx);
        // An effect that is already tracked and still running is rewound, so this Play restarts
        // it.
        if (!currentFxs.Contains(matFx))
        {
            currentFxs.Add(matFx);
        }
        else if (ani.IsPlaying(matFx.name)) //不能有个宽泛的检查，因为一个层上ani会断掉其他层的播放
        {
            ani.Rewind(matFx.name); //需要重列播放时
        }
        ani.Play(matFx.name);
        IsPlaying = true;
    }

    /// <summary>
    /// Null stops everything and restores all materials. Otherwise only a tracked, running effect
    /// is stopped, and its properties are restored unless another running effect uses them.
    /// </summary>
    public void Stop(MaterialFxV2 fx = null)
    {
        if (fx == null)
        {
            ani.Stop();
            Cleanup();
        }
        else
        {
            if (currentFxs.Contains(fx) && ani.IsPlaying(fx.name))
            {
                ani.Stop(fx.name);
                currentFxs.Remove(fx);
                RemoveProperities(fx);
            }
        }
    }

    /// <summary>
    /// Restores the old materials, frees their snapshots and disables the component, then collects
    /// and snapshots the new renderers' materials.
    /// </summary>
    public void OnModelChanged()
    {
        SetMaterialToOris(true);
        GetMats();
    }

    private void OnDestroy()
    {
        // Destroys the hidden snapshot copies together with this component.
        ReleaseMats();
    }
}
