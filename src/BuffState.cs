/*
 * Applies a timed buff look to a character. On enable it backs up the renderers' materials and the
 * local scale, puts buffMat into every slot whose original is not null, passes each original and
 * new pair through the base class's copy helpers, and can also scale the object. Update ends the
 * buff after duringTime, and OnDestroy or DisableState end it earlier. It works with DeathDissolve
 * in both directions: it will not start while that component is dissolving or dead, and it leaves
 * materials alone when clearing during a death. It also exposes its renderers and backups so
 * DeathDissolve can restore the real originals.
 */
using UnityEngine;
using LuaInterface;

public class BuffState : MatChanging
{
    private bool isBuff;
    private float buffStartTime;
    private Renderer[] rds;
    private Mesh[] oriMeshes;
    /// <summary>
    /// Indexed like rds: oriMats[i][j] is read for material slot j of rds[i], so each entry must
    /// have at least as many materials as that renderer has slots.
    /// </summary>
    private Material[][] oriMats;

    public Material buffMat;
    /// <summary>
    /// Any negative value keeps the buff until DisableState or destruction. For example, 5 with a
    /// start at Time.time 10 clears on the first frame at or after 15.
    /// </summary>
    public float duringTime = 5f;

    /// <summary>
    /// Multiplier applied to the backed-up local scale; at exactly 1 the scale is neither changed
    /// nor restored.
    /// </summary>
    public float buffLocScale = 1;
    private Vector3 oriLocScale = Vector3.one;

    public Renderer[] GetRds()
    {
        return rds;
    }
    public Material[][] GetOriMats()
    {
        return oriMats;
    }

    void OnEnable()
    {
        DeathDissolve deathDis = gameObject.GetComponent<DeathDissolve>();
        // A character that is already dissolving or dead does not take the buff.
        if (IsDeathDissolveState(deathDis))
        {
            enabled = false;
            return;
        }
        if (buffMat == null)
        {
            enabled = false;
            return;
        }
        rds = GetCharacterRenderers(gameObject, IsBuffGo);
        if (rds == null || rds.Length == 0)
        {
            enabled = false;
            return;
        }
        BackUpOriMats(rds, ref oriMats, ref oriMeshes);
        if (oriMats == null || oriMats.Length == 0)
        {
            enabled = false;
            return;
        }
        // The scale is backed up before it is changed, so the later restore gets the real
        // original.
        BackUpLocScale();
        isBuff = true;
        buffStartTime = Time.time;
        SetMatsToBuffState();
        SetLocScaleToBuffState();
    }

    void Update()
    {
        if (!isBuff)
        {
            return;
        }
        if (duringTime < 0)
        {
            return;
        }
        if (Time.time - buffStartTime < duringTime)
        {
            return;
        }

        ClearBuff(false);
    }

    void OnDestroy()
    {
        ClearBuff(true);
    }

    public void DisableState()
    {
        ClearBuff(false);
    }

    private void ClearBuff(bool isDestroy)
    {
        // Nothing was backed up, so the state is only reset.
        if (rds == null || rds.Length == 0 || oriMats == null || oriMats.Length == 0)
        {
            ClearBuff();
            return;
        }

        DeathDissolve deathDis = gameObject.GetComponent<DeathDissolve>();
        bool isDeath = IsDeathDissolveState(deathDis);


        // During a death, DeathDissolve has taken over these renderers and their backups, so the
        // materials are left as they are.
        if (!isDeath)
        {
            RecoverMatsToOriState(rds, oriMeshes, oriMats);
        }

        // On destroy the scale is always restored; otherwise it is restored only when no death is
        // in progress.
        if (isDestroy)
        {
            RecoverLocScaleToOriState();
            oriLocScale = Vector3.one;
        }
        else if (!isDeath)
        {
            RecoverLocScaleToOriState();
            oriLocScale = Vector3.one;
        }

        ClearBuff();
    }

    private void ClearBuff()
    {
        isBuff = false;
        rds = null;
        oriMats = null;
        oriMeshes = null;
        buffStartTime = 0;
        // Because buffMat is destroyed here, a later OnEnable disables itself at once unless a new
        // buffMat has been assigned.
        if (buffMat != null)
        {
            Destroy(buffMat);
        }
        this.enabled = false;
    }

    private void BackUpLocScale()
    {
        oriLocScale = transform.localScale;
    }

    private void SetMatsToBuffState()
    {
        for (int i = 0; i < rds.Length; i++)
        {
            if (rds[i] == null)
            {
                continue;
            }
            if (rds[i].materials == null || rds[i].materials.Length == 0)
            {
                continue;
            }

            // Slots whose original material is null stay null in the new array.
            Material[] newMats = new Material[rds[i].materials.Length];
            for (int j = 0; j < rds[i].materials.Length; j++)
            {
                if (oriMats[i][j] == null)
                {
                    continue;
                }

                newMats[j] = buffMat;
            }
            rds[i].materials = newMats;

            // Parameters are copied onto the materials read back from the renderer after the
            // assignment.
            for (int j = 0; j < rds[i].materials.Length; j++)
            {
                CopyMainTexParams(oriMats[i][j], rds[i].materials[j]);

                CopyMatKws(oriMats[i][j], rds[i].materials[j]);

                CopyChangeColParams(oriMats[i][j], rds[i].materials[j]);
            }
        }
    }

    private void SetLocScaleToBuffState()
    {
        if (buffLocScale == 1)
        {
            return;
        }
        // For example, an original of (2,2,2) with buffLocScale 1.5 gives (3,3,3).
        transform.localScale = oriLocScale * buffLocScale;
    }

    private void RecoverLocScaleToOriState()
    {
        if (buffLocScale == 1)
        {
            return;
        }
        transform.localScale = oriLocScale;
    }

    /// <summary>
    /// Rejects empty names, names starting with fx_ in any letter case, and names containing
    /// characterShadow. On layers other than UnityLayer.Object it accepts everything else; on that
    /// layer it accepts only names starting with mesh_.
    /// </summary>
    private bool IsBuffGo(string str, int layer)
    {
        if (string.IsNullOrEmpty(str))
        {
            return false;
        }
        if (str.ToLower().StartsWith("fx_"))
        {
            return false;
        }
        if (str.Contains("characterShadow"))
        {
            return false;
        }

        if (layer != (int)UnityLayer.Object)
        {
            return true;
        }
        else
        {
            if (str.ToLower().StartsWith("mesh_"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True while the dissolve runs (component enabled) or after it has finished and marked the
    /// character dead.
    /// </summary>
    private bool IsDeathDissolveState(DeathDissolve deathDissolve)
    {
        if (deathDissolve == null)
        {
            return false;
        }
        if (deathDissolve.enabled || deathDissolve.GetIsDead())
        {
            return true;
        }
        return false;
    }
}
