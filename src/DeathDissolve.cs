/*
 * Plays a death effect on a character. On enable it swaps renderer materials for deathMat and
 * hides the characterShadow child; each Update then raises the dissolve amount from 0 to 1 over
 * duringTime seconds. When time runs out it sets every dissolve amount to 1, marks the character
 * dead and disables itself while keeping its backups. Only OnDestroy restores the original
 * materials, unhides the shadow and destroys deathMat. If a BuffState is enabled, it reuses that
 * component's renderers and backed-up originals, and BuffState checks this component so it leaves
 * a dying or dead character's materials alone.
 */
using UnityEngine;
using LuaInterface;

public class DeathDissolve : MatChanging
{
    private bool isDying;
    /// <summary>
    /// isDying is true while the dissolve runs. isDead is set when the dissolve completes and is
    /// cleared only on destroy.
    /// </summary>
    private bool isDead;
    private float deathStartTime;
    private GameObject characterShadow;
    private Renderer[] rds;
    private Mesh[] oriMeshes;
    private Material[][] oriMats;

    public Material deathMat;
    public float duringTime = 1.5f;

    public bool GetIsDead()
    {
        return isDead;
    }

    void OnEnable()
    {
        // Once the character is dead, the effect does not replay on this component.
        if (isDead)
        {
            enabled = false;
            return;
        }
        if (deathMat == null)
        {
            enabled = false;
            return;
        }
        BuffState buffState = gameObject.GetComponent<BuffState>();
        // With an enabled buff, the current materials are buff materials, so the originals come
        // from BuffState's backup instead.
        if (!IsBuffState(buffState))
        {
            rds = GetCharacterRenderers(gameObject, IsDissolveGo);
            if (rds == null || rds.Length == 0)
            {
                enabled = false;
                return;
            }
            BackUpOriMats(rds, ref oriMats, ref oriMeshes);
        }
        else
        {
            rds = buffState.GetRds();
            if (rds == null || rds.Length == 0)
            {
                enabled = false;
                return;
            }
            oriMats = buffState.GetOriMats();
        }
        if (oriMats == null || oriMats.Length == 0)
        {
            enabled = false;
            return;
        }
        // The shadow is hidden only after every check passes, so a refused start leaves it
        // visible.
        HideCharacterShadow(gameObject);
        isDying = true;
        isDead = false;
        deathStartTime = Time.time;
        SetMatsToDeathState();
    }

    void Update()
    {
        if (!isDying)
        {
            return;
        }
        // For example, with duringTime 1.5 and 0.75 s elapsed, BodyDissolving sets the dissolve
        // amount to 0.5.
        if (Time.time - deathStartTime < duringTime)
        {
            BodyDissolving();
        }
        else
        {
            ClearDeathDissolve(false);
        }
    }

    void OnDestroy()
    {
        // With nothing backed up, destruction leaves the materials, the shadow and deathMat
        // untouched.
        if (deathMat == null || rds == null || rds.Length == 0 || oriMats == null || oriMats.Length == 0)
        {
            return;
        }
        ClearDeathDissolve(true);
    }

    private void ClearDeathDissolve(bool isDestroyed)
    {
        isDying = false;
        deathStartTime = 0;
        // Finishing normally keeps rds, oriMats and characterShadow, so a later OnDestroy can
        // still restore them.
        if (!isDestroyed)
        {
            isDead = true;
            if (rds == null || rds.Length == 0 || oriMats == null || oriMats.Length == 0)
            {
                rds = null;
                oriMats = null;
            }
            else
            {
                ClearAshes();
            }
        }
        else
        {
            isDead = false;
            UnhideCharacterShadow();
            characterShadow = null;
            if (deathMat != null)
            {
                Destroy(deathMat);
            }
            if (rds == null || rds.Length == 0 || oriMats == null || oriMats.Length == 0)
            {
                rds = null;
                oriMats = null;
            }
            else
            {
                RecoverMatsToOriState(rds, oriMeshes, oriMats);
            }
        }
        this.enabled = false;
    }

    private void HideCharacterShadow(GameObject go)
    {
        // Only a shadow that is found and active is remembered, so UnhideCharacterShadow never
        // activates one that was already hidden.
        GameObject sp = LuaStatic.FindChild(go, "characterShadow");
        if (sp == null || !sp.activeSelf)
        {
            return;
        }
        characterShadow = sp;
        characterShadow.SetActive(false);
    }

    private void SetMatsToDeathState()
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

            // Slots whose original is null stay null and are skipped below.
            Material[] newMats = new Material[rds[i].materials.Length];
            for (int j = 0; j < rds[i].materials.Length; j++)
            {
                if (oriMats[i][j] == null)
                {
                    continue;
                }

                newMats[j] = deathMat;
            }
            rds[i].materials = newMats;

            for (int j = 0; j < rds[i].materials.Length; j++)
            {
                if (rds[i].materials[j] == null)
                {
                    continue;
                }
                CopyMainTexParams(oriMats[i][j], rds[i].materials[j]);
                // Resets the dissolve amount to 0 on materials that have the property; others keep
                // only the copied parameters.
                if (rds[i].materials[j].HasProperty(MatParams.dissolveAmount))
                {
                    rds[i].materials[j].SetFloat(MatParams.dissolveAmount, 0f);
                }
            }
        }
    }

    private void BodyDissolving()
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

            for (int j = 0; j < rds[i].materials.Length; j++)
            {
                if (rds[i].materials[j] == null || !rds[i].materials[j].HasProperty(MatParams.dissolveAmount))
                {
                    continue;
                }

                // Sets the elapsed fraction of duringTime, clamped to [0, 1].
                rds[i].materials[j].SetFloat(MatParams.dissolveAmount, Mathf.Clamp01((Time.time - deathStartTime) / duringTime));
            }
        }
    }

    /// <summary>
    /// Sets the end value 1 on every material that has the dissolve property, so the materials stay
    /// at the final dissolve state after the component is disabled.
    /// </summary>
    private void ClearAshes()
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

            for (int j = 0; j < rds[i].materials.Length; j++)
            {
                if (rds[i].materials[j] != null && rds[i].materials[j].HasProperty(MatParams.dissolveAmount))
                {
                    rds[i].materials[j].SetFloat(MatParams.dissolveAmount, 1f);
                }
            }
        }
    }

    private void UnhideCharacterShadow()
    {
        if (characterShadow == null)
        {
            return;
        }
        characterShadow.SetActive(true);
    }

    /// <summary>
    /// Only a BuffState that exists and is enabled counts as active.
    /// </summary>
    private bool IsBuffState(BuffState buffState)
    {
        if (buffState == null)
        {
            return false;
        }
        if (!buffState.enabled)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Uses the same name and layer rules as BuffState.IsBuffGo, so both components pick the same
    /// renderers and their backups line up.
    /// </summary>
    private bool IsDissolveGo(string str, int layer)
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
}
