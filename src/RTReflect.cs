/*
 * Renders a planar reflection for materials under this object. OnEnable collects materials from
 * MeshRenderers whose object name contains "rt_", plus the terrain's material, finds a camera when
 * none is assigned and checks texSize. It then creates the render texture and a hidden reflection
 * camera. Before each render of the object, the main camera's view is mirrored across the plane
 * through this transform (normal transform.up, shifted by planeOffset) and clipped obliquely. The
 * result is rendered into the texture and bound with the reflection keyword on. Disabling or
 * destroying undoes all of this.
 */
using UnityEngine;
using System.Collections.Generic;

public class RTReflect : MonoBehaviour 
{
	public Camera curCam;
	private Camera reflCam;
	public float planeOffset = 0.0f;
	private bool isValid = false;	
	private Material[] mats;
	
	private RenderTexture reflTex;
	public int texSize = 1024;
	private int lastTexSize = 1024;
	
	public int selfLayerVal = -17;
	private string rtGoPrefix = "rt_";
	
	void OnEnable ()
	{
		mats = GetRtMats(gameObject);
		
		if (null == mats || 0 == mats.Length)
		{
			isValid = false;
			return;
		}
		
		// An Inspector-assigned camera wins. Otherwise the enabled camera on "Main Camera CG" is
		// tried, then the "Main Camera" child of "Main Camera Root"; finding none leaves the
		// component invalid.
		if (null == curCam)
		{			
			GameObject go1 = GameObject.Find ("Main Camera CG");
			
			if (null != go1)
			{
				Camera cam = go1.GetComponent<Camera>();
				
				if (null != cam && cam.enabled)
				{
					curCam = cam;
				}
			}
			
			if (!curCam)
			{
				GameObject go2 = GameObject.Find ("Main Camera Root");
				
				if (null != go2)
				{
					Camera cam = ECUnityHelper.FindChild (go2, "Main Camera").GetComponent<Camera>();
					
					if (null != cam && cam.enabled)
					{
						curCam = cam;
					}
				}
			}
			
			if (null == curCam)
			{
				isValid = false;
				return;
			}
		}
		
		// 2^n
		if (!Mathf.IsPowerOfTwo(texSize) || texSize < 8 || texSize > 1024)
		{
			// Example: 512 passes; 1000 is not a power of two and 2048 exceeds 1024, so both leave
			// the component invalid with nothing created.
			isValid = false;
			return;
		}
		
		isValid = true;
		
		CreateReflTex (texSize);
		lastTexSize = texSize;

		CreateReflCam();
	}

	private Material[] GetRtMats (GameObject go)
	{
		List<Material> matL = new List<Material>();
		Material[] mMats = GetMrMats (go);
		
		if (null != mMats && 0 != mMats.Length)
		{
			matL.AddRange (mMats);
		}
		
		Material tMat = GetTerrainMat (go);
		
		if (null != tMat)
		{
			matL.Add (tMat);
		}
		
		if (null == matL || 0 == matL.Count)
		{
			return null;
		}
		
		return matL.ToArray();
	}
	
	private Material[] GetMrMats (GameObject go)
	{
		List<Material> matsL = new List<Material>();
		
		MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>(true);
		
		if (null == mrs || 0 == mrs.Length)
		{
			return null;
		}
		
		for (int a = 0; a < mrs.Length; a++)
		{
			if (null == mrs[a])
			{
				continue;
			}
			
			// A case-insensitive substring match, not a prefix test: "Water_RT_Plane" qualifies,
			// and so does "Desert_Sand", whose lowercase form contains "rt_".
			if (!mrs[a].gameObject.name.ToLower().Contains(rtGoPrefix))
			{
				continue;
			}
			
			Material[] mats = mrs[a].materials;
			
			if (null == mats || 0 == mats.Length)
			{
				continue;
			}
			
			for (int b = 0; b < mats.Length; b++)
			{
				if (null == mats[b])
				{
					continue;
				}
				
				matsL.Add(mats[b]);
			}
		}
		
		if (null == matsL || 0 == matsL.Count)
		{
			return null;
		}

		return matsL.ToArray();		
	}
	
	private Material GetTerrainMat (GameObject go)
	{
		Material mat = null;
		
		Terrain terrain = gameObject.GetComponentInChildren<Terrain>();
		
		if (null == terrain)
		{
			return null;
		}
		
		Renderer rd = terrain.renderer;
		
		if (null == rd)
		{
			return null;
		}
		
		mat = rd.material;
		
		return mat;
	}
	
	private void CreateReflTex (int texSize)
	{	
		reflTex = new RenderTexture (texSize, texSize, 16);
		reflTex.name = "ReflectTexture";
		reflTex.isPowerOfTwo = true;
		reflTex.hideFlags = HideFlags.DontSave;
	}
	
	private void CreateReflCam()
	{
		GameObject go = new GameObject ("ReflectCamera", typeof(Camera));
	
		reflCam = go.camera;
		// selfLayerVal is ANDed into a mask that already drops layer 4; the default -17 has every
		// bit set except bit 4, so by default every layer but 4 is rendered.
		reflCam.cullingMask = ~(1 << 4) & selfLayerVal;
		reflCam.enabled = false;
	
		go.hideFlags = HideFlags.HideAndDontSave;
	}
	
	private void OnDisable ()
	{
		Clear();
	}

	private void OnDestroy ()
	{ 
		Clear();
		enabled = false;
	}
	
	/// <summary>
	/// Besides destroying the camera and texture, switches keywords back (index 0 on, index 1 off)
	/// on materials with the reflection texture property. It also resets curCam, so the next
	/// OnEnable searches the scene again even if a camera was assigned.
	/// </summary>
	private void Clear ()
	{
		isValid = false;
		if (null != reflCam)
		{
			Destroy (reflCam.gameObject);
		}
		reflCam = null;
		curCam = null;
		
		if (null != mats)
		{
			for (int i = 0; i < mats.Length; i++)
			{
				if (null == (mats[i]) || !mats[i].HasProperty(MatParams.rtReflTex))
				{
					continue;
				}
				
				mats[i].DisableKeyword(MatParams.rtReflKws[1]);
				mats[i].EnableKeyword(MatParams.rtReflKws[0]);
			}
			
			mats = null;
		}

		if (null != reflTex)
		{
			Destroy (reflTex);
			
			reflTex = null;
		}
	}
	
	public void OnWillRenderObject()
    {		
		if (!isValid)
		{
			return;
		}
		
		if ((curCam == null) || !curCam.enabled)
		{
			return;
		}
		
		if (texSize != lastTexSize)
		{
			if (reflTex)
			{
				Destroy (reflTex);
			}
			
			CreateReflTex (texSize);
			lastTexSize = texSize;
		}
		
		if ((null == reflTex) || (null == reflCam))
		{
			return;
		}

		UpdateReflCam (curCam, reflCam);

		Vector3 planeN = transform.up;
		// The plane is n·x + d = 0, moved along its normal by planeOffset. At position (0,2,0)
		// with normal up, offset 0 gives d = -2 (plane y = 2) and offset 0.5 gives d = -2.5 (plane
		// y = 2.5).
		float planeD = -Vector3.Dot(transform.position, planeN) - planeOffset;
		Matrix4x4 reflM = Matrix4x4.zero;
		CalReflMatrix(ref reflM, planeN, planeD);
		
		reflCam.worldToCameraMatrix = curCam.worldToCameraMatrix * reflM;	
		
		Vector4 clipPlane = CalViewClipPlane (reflCam, transform.position, planeN, 1.0f);
		Matrix4x4 projM = curCam.projectionMatrix;
		CalObliqueMatrix (ref projM, clipPlane);
		reflCam.projectionMatrix = projM;	
		
		reflCam.targetTexture = reflTex;
		// Mirroring reverses triangle winding, so backface culling is inverted for this render and
		// restored right after.
		GL.SetRevertBackfacing(true);
		reflCam.transform.position = curCam.transform.position;
		reflCam.transform.rotation = curCam.transform.rotation;
		reflCam.Render();
		GL.SetRevertBackfacing(false);
		
		
		for (int i = 0; i < mats.Length; i++)
		{
			if ((null == mats[i]) || !mats[i].HasProperty(MatParams.rtReflTex))
			{
				continue;
			}
			
			mats[i].DisableKeyword(MatParams.rtReflKws[0]);
			mats[i].EnableKeyword(MatParams.rtReflKws[1]);
			mats[i].SetTexture (MatParams.rtReflTex, reflTex);
		}
    }
	
	private void UpdateReflCam (Camera curCam, Camera reflCam)
	{
        reflCam.clearFlags = curCam.clearFlags;
		reflCam.backgroundColor = RenderSettings.fogColor;
        reflCam.orthographic = curCam.orthographic;
        reflCam.fieldOfView = curCam.fieldOfView;
		
        reflCam.nearClipPlane = curCam.nearClipPlane;
        reflCam.farClipPlane = curCam.farClipPlane;
        
		reflCam.renderingPath = curCam.renderingPath;
	}
    
    /// <summary>
    /// Builds I - 2nnᵀ with translation -2nd. For n = (0,1,0) and d = -2, m11 = -1 and m13 = 4, so
    /// y maps to 4 - y and a point at y = 3 lands at y = 1, mirrored about y = 2.
    /// </summary>
    private void CalReflMatrix (ref Matrix4x4 reflM, Vector3 n, float d)
	{				/* Reflection matrix to make reflection camera pos. */
        reflM.m00 = (1F - 2F * n.x * n.x);
        reflM.m01 = (-2F * n.x * n.y);
        reflM.m02 = (-2F * n.x * n.z);
        reflM.m03 = (-2F * n.x * d);

        reflM.m10 = (-2F * n.y * n.x);
        reflM.m11 = (1F - 2F * n.y * n.y);
        reflM.m12 = (-2F * n.y * n.z);
        reflM.m13 = (-2F * n.y * d);

        reflM.m20 = (-2F * n.z * n.x);
        reflM.m21 = (-2F * n.z * n.y);
        reflM.m22 = (1F - 2F * n.z * n.z);
        reflM.m23 = (-2F * n.z * d);

        reflM.m30 = 0F;
        reflM.m31 = 0F;
        reflM.m32 = 0F;
        reflM.m33 = 1F;
    }
	
	private static float Sign (float a)
	{
		// Mathf.Sign returns 1 for zero, so zero is handled here to give 0 for the corner term.
		if (a == 0.0f)
		{
			return 0.0f;
		}
		
		return Mathf.Sign(a);
	}
	
	// This one is for projective oblique camera frustum work. 
	// The calculations are done in camera view space.
	private Vector4 CalViewClipPlane (Camera reflCam, Vector3 pos, Vector3 normal, float sideSign)
	{
		// Applies the same planeOffset shift as planeD, then moves point and normal into the
		// reflection camera's view space; w = -dot(point, normal) places the plane there.
		Vector3 offsetPos = pos + normal * planeOffset;
		
		Matrix4x4 m = reflCam.worldToCameraMatrix;
		
		Vector3 cPos = m.MultiplyPoint (offsetPos);
		Vector3 cNormal = m.MultiplyVector (normal).normalized * sideSign;

		Vector4 clipPlane = new Vector4 (cNormal.x, cNormal.y, cNormal.z, -Vector3.Dot(cPos, cNormal));
		
		return clipPlane;
	}
	
	private void CalObliqueMatrix (ref Matrix4x4 projM, Vector4 clipPlane)
	{		
		// Calculate the clip-space corner point opposite the clipping plane
        // as (sgn(clipPlane.X), sgn(clipPlane.Y), 1, 1) and
        // transform it into camera space by multiplying it
        // by the inverse of the projection matrix
        Vector4 q = projM.inverse * new Vector4 (Sign(clipPlane.x), Sign(clipPlane.y), 1.0f, 1.0f);
        
        // Calculate the scaled plane vector
        float v = Vector4.Dot (clipPlane, q);
        
		v = v != 0.0f ? v : 0.00001f;
		
        v = 2.0f / v;
				
        Vector4 c = v * clipPlane;
        
        // Replace the third row of the projection matrix
        projM[2] = c.x - projM[3];
        // Matrix4x4's single index is column-major: 2, 6, 10 and 14 form the third row and 3, 7,
        // 11, 15 the fourth. The new third row puts the near clip plane on the reflection plane.
        projM[6] = c.y - projM[7];
        projM[10] = c.z - projM[11];
        projM[14] = c.w - projM[15];
	}
}
