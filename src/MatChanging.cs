/*
 * Gathers a character's renderers and moves material state between materials. It backs up each
 * renderer's materials and skinned mesh, and later restores them. It also copies the main texture,
 * keywords and colour-change/rainbow parameters from a source material to a target.
 * GetCharacterRenderers fixes the renderer order that the backup and restore methods index by
 * position, so both must receive the same array. The source shader's name decides the
 * colour-change area, and the area decides which area keyword ends up enabled on the target.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatChanging : MonoBehaviour 
{
	protected enum ChangeColArea
	{
		None = 0,
		OneArea,
		TwoArea,
	}
	
	protected delegate bool IsNeed (string str, int layer);
	
	/// <summary>
	/// Walks only the direct children of go. Each child adds all its MeshRenderers first, then its
	/// SkinnedMeshRenderers, so a child holding one mesh and two skinned renderers fills indices 0,
	/// 1, 2 in that order. Returns null for a null go or when nothing passes the filter, never an
	/// empty array.
	/// </summary>
	protected Renderer[] GetCharacterRenderers (GameObject go, IsNeed IsNeed = null)
	{
		if (null == go)
		{
			return null;
		}
		
		List<Renderer> rdsL = new List<Renderer>();
		
		for (int i = 0; i < go.transform.childCount; i++)
		{
			Transform child = go.transform.GetChild(i);
			
			// Only a direct child's own name is tested, case-sensitively; an "fx..." object deeper
			// under a kept child is still collected.
			if (child.gameObject.name.StartsWith("fx"))
			{
				continue;
			}
			
			AddCharacterMeshRenderers(child.gameObject, rdsL, IsNeed);
			AddCharacterSkinnedMeshRenderers(child.gameObject, rdsL, IsNeed);
		}
		
		if (null == rdsL || 0 == rdsL.Count)
		{
			return null;
		}
		
		return rdsL.ToArray();
	}


    private void AddCharacterMeshRenderers(GameObject go, List<Renderer> rdsL, IsNeed IsNeed = null)
    {
        // Passing true includes renderers on inactive objects, so hidden parts are backed up and
        // restored too.
        MeshRenderer[] mrs = go.GetComponentsInChildren<MeshRenderer>(true);

        if (null == mrs || 0 == mrs.Length)
        {
            return;
        }

        for (int i = 0; i < mrs.Length; i++)
        {
            if (null == mrs[i])
            {
                continue;
            }
			
			if (null != IsNeed)
			{				
				if (!IsNeed(mrs[i].name, mrs[i].gameObject.layer))
				{
					continue;
				}
			}
			
            rdsL.Add(mrs[i]);
        }
    }

    private void AddCharacterSkinnedMeshRenderers(GameObject go, List<Renderer> rdsL, IsNeed IsNeed = null)
    {
        SkinnedMeshRenderer[] smrs = go.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		
		if (null == smrs || 0 == smrs.Length)
		{
			return;
		}

        for (int i = 0; i < smrs.Length; i++)
        {
            if (null == smrs[i])
            {
                continue;
            }
			
			if (null != IsNeed)
			{				
				if (!IsNeed (smrs[i].name, smrs[i].gameObject.layer))
				{
					continue;
				}
			}

            rdsL.Add(smrs[i]);
        }
    }
	
	protected Mesh GetMesh (Renderer rd)
	{
		if (rd is SkinnedMeshRenderer)
		{
			SkinnedMeshRenderer smr = rd as SkinnedMeshRenderer;
			
			return smr.sharedMesh;
		}
		else 
		{
			return null;
		}
	}
	
	/// <summary>
	/// Builds arrays parallel to rds: slot i holds renderer i's materials and mesh, and stays null
	/// when that renderer is null or has no materials.
	/// </summary>
	protected void BackUpOriMats (Renderer[] rds, ref Material[][] oriMats, ref Mesh[] oriMeshes)
	{
		oriMats = new Material[rds.Length][];
        oriMeshes = new Mesh[rds.Length];
		
		for (int i = 0; i < rds.Length; i++)
        {
            if (null == rds[i])
            {
                continue;
            }

            if (null == rds[i].materials || 0 == rds[i].materials.Length)
            {
                continue;
            }

            oriMats[i] = new Material[rds[i].materials.Length];

            Material[] tempMats = new Material[rds[i].materials.Length];
            
            for (int m = 0; m < rds[i].materials.Length; m++)
            {
                tempMats [m] = rds[i].materials[m];
            }

            oriMats[i] = tempMats; 

            oriMeshes[i] = GetMesh(rds[i]);
        }
	}
	
	/// <summary>
	/// Expects rds in the same order as the backup. With oriMeshes given, a renderer is restored
	/// only when its current mesh equals the backed-up one, so a skinned renderer whose sharedMesh
	/// was swapped keeps its present materials. MeshRenderers compare null to null and are always
	/// restored. Null oriMeshes restores every renderer that still has materials.
	/// </summary>
	protected void RecoverMatsToOriState (Renderer[] rds, Mesh[] oriMeshes, Material[][] oriMats)
	{
		for (int i = 0; i < rds.Length; i++)
        {
            if (null == rds[i])
            {
                continue;
            }

            if (null == rds[i].materials || 0 == rds[i].materials.Length)
            {
                continue;
            }

			if (null != oriMeshes)
			{
				Mesh curMesh = GetMesh (rds[i]);
				
				if (curMesh == oriMeshes[i])
				{
					rds[i].materials = oriMats[i];
				}
			}
			else 
			{
				rds[i].materials = oriMats[i];
			}
        }
	}
	
	
	protected void CopyMainTexParams (Material oriMat, Material curMat)
	{
		if (curMat.HasProperty(MatParams.mainTex) && oriMat.HasProperty(MatParams.mainTex))
		{
			curMat.mainTexture = oriMat.mainTexture;
		}
	}
	
	/// <summary>
	/// Replaces the target's whole keyword set, so call it before CopyChangeColParams; called
	/// afterwards it would overwrite the area keyword that method selects.
	/// </summary>
	protected void CopyMatKws (Material oriMat, Material curMat)
	{
		curMat.shaderKeywords = oriMat.shaderKeywords;
	}
	
	/// <summary>
	/// None copies nothing and enables keyword index 0. OneArea copies the texture, the first
	/// colour and the first rainbow set, then enables index 1. TwoArea also copies the second
	/// colour and the second rainbow set, then enables index 2. Each property is copied only when
	/// both materials have it.
	/// </summary>
	protected void CopyChangeColParams (Material oriMat, Material curMat)
	{
		Shader oriShader = oriMat.shader;
		
		if (null == oriShader)
		{
			return;
		}
		
		ChangeColArea ccArea = GetChangeColArea(oriShader.name);
		
		if (ChangeColArea.None == ccArea)
		{
			SetMatKw(curMat, MatParams.changeColAreaKws, 0);
			return;
		}
		
		// 1._Tex		
		if (curMat.HasProperty(MatParams.changeColTex) && oriMat.HasProperty(MatParams.changeColTex))
		{
			curMat.SetTexture (MatParams.changeColTex, oriMat.GetTexture(MatParams.changeColTex));
		}		
		
		// 2. _Col
		if (curMat.HasProperty(MatParams.changeCol1_1) && oriMat.HasProperty(MatParams.changeCol1_1))
		{
			curMat.SetColor (MatParams.changeCol1_1, oriMat.GetColor(MatParams.changeCol1_1));
		}
		
		if (ChangeColArea.OneArea == ccArea)
		{
			CopyRbTex1Params (oriMat, curMat);			
			SetMatKw(curMat, MatParams.changeColAreaKws, 1);
			return;			
		}
		
		if (curMat.HasProperty(MatParams.changeCol2_1) && oriMat.HasProperty(MatParams.changeCol2_1))
		{
			curMat.SetColor (MatParams.changeCol2_1, oriMat.GetColor(MatParams.changeCol2_1));
		}
		
		CopyRbTex2Params (oriMat, curMat);
		SetMatKw(curMat, MatParams.changeColAreaKws, 2);
	}
	
	// 彩虹
	protected void CopyRbTex1Params (Material oriMat, Material curMat)
	{
		if (curMat.HasProperty(MatParams.rbTex1) && oriMat.HasProperty(MatParams.rbTex1))
		{
			curMat.SetTexture (MatParams.rbTex1, oriMat.GetTexture(MatParams.rbTex1));
		}
		
		if (curMat.HasProperty(MatParams.rSpeed) && oriMat.HasProperty(MatParams.rSpeed))
		{
			curMat.SetVector (MatParams.rSpeed, oriMat.GetVector(MatParams.rSpeed));
		}
	}

    protected void CopyRbTex2Params(Material oriMat, Material curMat)
	{
		if (curMat.HasProperty(MatParams.rbTex2) && oriMat.HasProperty(MatParams.rbTex2))
		{
			curMat.SetTexture (MatParams.rbTex2, oriMat.GetTexture(MatParams.rbTex2));
		}
		
		if (curMat.HasProperty(MatParams.rSpeed) && oriMat.HasProperty(MatParams.rSpeed))
		{
			curMat.SetVector (MatParams.rSpeed, oriMat.GetVector(MatParams.rSpeed));
		}
	}
	
	/// <summary>
	/// Uses a case-insensitive substring test with the one-area fragment checked first, so a name
	/// like "Toon_1Area_2Area" counts as OneArea; null or empty names give None.
	/// </summary>
	protected ChangeColArea GetChangeColArea (string shaderName)
	{
		if (string.IsNullOrEmpty(shaderName))
		{
			return ChangeColArea.None;
		}
		
		if (IsIncludeKw (shaderName, MatParams.changeColOneAreaShader))
		{
			return ChangeColArea.OneArea;
		}
		
		if (IsIncludeKw (shaderName, MatParams.changeColTwoAreaShader))
		{
			return ChangeColArea.TwoArea;
		}
		
		return ChangeColArea.None;
	}
	
	private bool IsIncludeKw (string str, string kw)
	{
		if (str.ToLower().Contains(kw.ToLower()))
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Enables kws[curValidId] and disables every other entry, so an out-of-range id such as -1
	/// disables all. An exception on one keyword is swallowed and the loop goes on.
	/// </summary>
	private void SetMatKw (Material mat, string[] kws, int curValidId)
	{
		if (null == kws || 0 == kws.Length)
		{
			return;
		}
		
		for (int i = 0; i < kws.Length; i++)
		{
			try 
			{
				if (i == curValidId)
				{
					mat.EnableKeyword(kws[i]);
				}
				else 
				{
					mat.DisableKeyword(kws[i]);
				}
			}
			catch 
			{
				
			}
		}
	}
}
