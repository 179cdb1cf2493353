/*
 * Briefly flashes every material under the object. Enabling the component sets the flash colour
 * and power on each material, turns on the flash keyword and starts a timer. The first Update at
 * least duringTime seconds later turns the keyword off, drops the material list and disables the
 * component, so enabling it again starts a new flash. Destroying the component mid-flash clears it
 * the same way.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialFlash : MonoBehaviour
{
	private Material[] mats;
	public float duringTime = 0.15f;	
	public Color color = new Color (0.7236f, 0.7236f, 0.7236f, 1.0f);
	public float power = 1.0f;
	private bool isFlashing = false;
	private float flashStartTime = 0.0f;

	private void OnEnable ()
	{
		mats = GetMats(gameObject);
		
		// With no materials the timer never starts, so Update stays idle and the component remains
		// enabled.
		if (null == mats || 0 == mats.Length)
		{
			return;
		}
		
		IniFlash();
		
		for (int i = 0; i < mats.Length; i++)
		{
			try 
			{
				SetMatToFlashState (mats[i]);
			}
			catch 
			{
				
			}
		}
	}

	private void Update ()
	{
		if (!isFlashing)
		{
			return;
		}
		
		if ((Time.time - flashStartTime) < duringTime)
		{
			return;
		}
		
		ClearFlash();
	}
	
	private void OnDestroy ()
	{
		ClearFlash ();
	}
	
	private void ClearFlash ()
	{
		if (null == mats || 0 == mats.Length)
		{
			return;
		}
		
		for (int i = 0; i < mats.Length; i++)
		{
			try 
			{
				SetMatToOriState (mats[i]);
			}
			catch 
			{
				
			}
		}
		
		mats = null;
		isFlashing = false;
		flashStartTime = 0.0f;
		
		enabled = false;
	}
	
	private Material[] GetMats (GameObject go)
	{
		if (null == go)
		{
			return null;		
		}
		
		// Without the include-inactive flag, renderers on inactive objects are skipped.
		Renderer[] rds = go.GetComponentsInChildren<Renderer>();
		
		if (null == rds || 0 == rds.Length)
		{
			return null;
		}
		
		List<Material> matL = new List<Material>();
		
		for (int i = 0; i < rds.Length; i++)
		{
			Material[] tMats = rds[i].materials;
			
			if (null == tMats || 0 == tMats.Length)
			{
				continue;
			}
			
			matL.AddRange(tMats);
		}
		
		if (null == matL || 0 == matL.Count)
		{
			return null;
		}

		return matL.ToArray();	
	}
	
	private void SetMatToFlashState (Material mat)
	{
		if (null == mat)
		{
			return;
		}

		mat.SetColor(MatParams.flashCol, color);
		mat.SetFloat(MatParams.flashPower, power);
		mat.EnableKeyword(MatParams.flashKw);
	}
	
	private void SetMatToOriState (Material mat)
	{
		if (null == mat)
		{
			return;
		}

		// Only the keyword is reset; the colour and power written for the flash stay on the
		// material.
		mat.DisableKeyword(MatParams.flashKw);
	}
	
	private void IniFlash ()
	{
		isFlashing = true;
		flashStartTime = Time.time;
	}
}
