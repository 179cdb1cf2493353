/*
 * Shows a blurred still image of the scene behind the UI as a UITexture. OnEnable runs three steps
 * in order: it ensures the blur material exists, sizes the widget and its normalized UV rect from
 * the UI root's view size, then captures. The capture renders a named camera into a reduced-size
 * RenderTexture with four layers culled, and box-blurs it in place through repeated Blit passes.
 * When mRunTime is false, the camera's target is restored afterwards. In auto-fix mode its culling
 * mask is also set to 0, so the still image stands in for the live scene until OnDisable or
 * OnDestroy restores the saved mask.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Ext/NGUIEX Screen Texture")]
public class UIScreenTexture : UITexture {

	[SerializeField]
	[HideInInspector]
	protected bool mRunTime = false;

	[HideInInspector]
	[SerializeField]
	protected int mTrackNum = 2;
	[HideInInspector]
	[SerializeField]
	protected int mShrinkRatio = 4;
	[HideInInspector]
	[SerializeField]
	protected bool mAutoFixScreen = true;

	[SerializeField]
	[HideInInspector]
	protected bool mCutMode = true;
	[SerializeField]
	[HideInInspector]
	protected string mMainCameraName = "Main Camera";

	protected GameObject mMainCamera;	


	protected RenderTexture mRt;
	protected RenderTexture mRt_dest;
	/// <summary>
	/// Culling mask saved before capture; RestoreCameraCullingMask treats 0 as nothing to restore.
	/// </summary>
	protected int mOldMask;
	private RenderTexture mOldRenderTex;
	private RenderTexture mOldActive;

	void DestroyMaterials ()
	{
		SafeDestroyMaterial ();
	}

	void SafeDestroyMaterial ()
	{
		if (material) {
			DestroyImmediate (material);
			material = null;
		}
	}	

	bool CreateMaterials ()
	{
		
		string path = "Custom/UI/BoxBlur";
		// Status 1 (no material or shader) leads to creating one from Shader.Find. Status 2
		// (unsupported shader) returns false. Status 0 keeps the existing material.
		int status = CheckMaterialAndShader (path);

		if (status == 1) // no material
		{
			material = new Material (Shader.Find (path));
			material.hideFlags = HideFlags.DontSaveInEditor;
		} else
		if (status == 2) // bad shader
			return false;
				
		return true;
	}
	

	/// <summary>
	/// Returns 0 when usable, 1 when the material or its shader is missing, and 2 when the shader
	/// exists but the platform cannot run it.
	/// </summary>
	private int CheckMaterialAndShader (string name)
	{
		int status = 0;
		if (material == null || material.shader == null) {
			Debug.LogWarning ("Error creating " + name + " material");
			status = 1;
		} else if (!material.shader.isSupported) {
			Debug.LogWarning (name + " shader not supported on this platform");
			status = 2;
		}		
		return status;
	}
	

	/// Renders the main camera into a texture and blurs it using the predefined iteration count.
	void ScreenShot ()
	{
		string path = "Custom/UI/BoxBlur";
		int status = CheckMaterialAndShader (path);
		// Any non-zero status aborts, so capture needs the material that CreateMaterials produced
		// earlier in OnEnable.
		if (status != 0) {
			return;
		}
		int ignore = LayerMask.GetMask ("Player") 
					+ LayerMask.GetMask ("NPC") 
					+ LayerMask.GetMask ("HostPlayer") 
					+ LayerMask.GetMask ("UI2");		
		int width = Screen.width / mShrinkRatio;
		int height = Screen.height / mShrinkRatio;
		mMainCamera = GameObject.Find (mMainCameraName);
		if(mMainCamera == null)
			return;
		Camera screenCamera = mMainCamera.GetComponent<Camera> ();
		if (screenCamera != null) {

			// The render texture is created once and reused on later enables, so its size is fixed
			// by the first capture.
			if(mRt==null)
				mRt = new RenderTexture (width, height, 24);
		
			if (mTrackNum>0)
						mRt_dest = RenderTexture.GetTemporary (width, height, 24);
			
			
			mOldMask = screenCamera.cullingMask;
			screenCamera.cullingMask &= ~ignore;
			mOldRenderTex = screenCamera.targetTexture;
			screenCamera.targetTexture = mRt;
			screenCamera.Render ();			
			
			mOldActive = RenderTexture.active;
			RenderTexture.active = mRt;
			
			// One texel of the reduced width is used as the step for both passes. Each iteration
			// blurs mRt into mRt_dest vertically, then back into mRt horizontally, so the result
			// always ends in mRt.
			float uv = 1.0f / (float)width;
			for (int i = 0; i < mTrackNum; i++) {
				material.SetVector ("offsets", new Vector4 (0.0f, uv, 0.0f, 0.0f));
				Graphics.Blit (mRt, mRt_dest, material);
				material.SetVector ("offsets", new Vector4 (uv, 0.0f, 0.0f, 0.0f));
				Graphics.Blit (mRt_dest, mRt, material);
			}
			// In runtime mode the camera keeps rendering into mRt with its mask restored, and
			// OnDisable later resets its target.
			if(!mRunTime)
			{
				ReSetRenderTarget ();
				if(mAutoFixScreen)
				{
					screenCamera.cullingMask = 0; // 0 will disable the screen.  
				}
				else
					screenCamera.cullingMask = mOldMask;
			}
			else
				screenCamera.cullingMask = mOldMask;
			
			mainTexture = mRt;
			if (mRt_dest)
				RenderTexture.ReleaseTemporary (mRt_dest);
			
		}//end of if (screenCamera != null) 
	}//end of ScreenShot

	
	private void ReSetRenderTarget ()
	{
		if (mMainCamera == null)
						return;
		Camera screenCamera = mMainCamera.GetComponent<Camera> ();
		if (screenCamera != null) {
			screenCamera.targetTexture = mOldRenderTex;
			RenderTexture.active = mOldActive;
		}
	}

	public bool GetWindowSize(out Vector2 size)
	{

		// Tries two root names in turn; if neither exists, reports failure with a size of one.
		GameObject uiRoot = GameObject.Find ("UI Root(2D)");
		if(uiRoot == null)
		{
			uiRoot = GameObject.Find("UI Root");
			if(uiRoot == null)
			{
				size = Vector2.one;
				return false;
			}
		}
		size = uiRoot.GetComponent<UIPanel>().GetViewSize ();

		return true;
	}



	/// <summary>
	/// the rect values are normalized => 0->1
	/// </summary>
	protected virtual void ChangeSize()
	{
		if (mAutoFixScreen) {
			Vector2 size;
			if(!GetWindowSize(out size))
							return;
			transform.localPosition = new Vector3(0,0,0);
			
			// With auto-fix the widget is centred, fills the whole view and samples the full
			// texture.
			width = (int)(size.x * 1.001);
			height = (int)(size.y*1f);
			
			mRect.x = 0;
			mRect.y = 0;
			mRect.width = 1f;
			mRect.height = 1f;
		} else
		if(mCutMode)
		{
			Vector2 v;
			if(!GetWindowSize(out v))
							return;
			Vector3 pLocal = transform.localPosition;
			// Converts the widget's local position and size into fractions of the view, giving the
			// UV rect of the screen region beneath it. For example, in a 1280x720 view, a 640x360
			// widget at (320,0) gives a UV rect of x=0.5, y=0.25, width 0.5, height 0.5. The
			// corner is clamped at 0 and the size at 1.
			Vector2 pOffset = new Vector2(pLocal.x / (float)v.x, pLocal.y / (float)v.y);
			float _sizeX = (float)width / (float)v.x;
			float _sizeY = (float)height / (float)v.y;
			mRect.x = Mathf.Max(pOffset.x + 0.5f - _sizeX / 2.0f, 0);
			mRect.y = Mathf.Max(pOffset.y + 0.5f - _sizeY / 2.0f, 0);
			mRect.width = Mathf.Min(_sizeX, 1);
			mRect.height = Mathf.Min(_sizeY, 1);
		}
	}

	protected override void OnEnable ()
	{
		
		base.OnEnable ();
		CreateMaterials ();		
		ChangeSize ();
		ScreenShot ();
		
	}

	protected void RestoreCameraCullingMask()
	{
		// Only auto-fix mode zeroes the mask, so only that mode needs to restore it.
		if (!mAutoFixScreen)	return;
		if (mMainCamera != null) {
			Camera camera = mMainCamera.GetComponent<Camera>();
			if (camera != null)
			{
				if (mOldMask != 0)
				{
					camera.cullingMask = mOldMask;
				}
			}
		}
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		// Runtime mode left the camera targeting mRt, so disabling hands the camera's output back;
		// otherwise the mask zeroed during capture is restored.
		if(mRunTime)
			ReSetRenderTarget();
		else 
			RestoreCameraCullingMask();
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		if (mRt != null)
		{
			// Frees the persistent render texture, then puts the camera's mask back in case the
			// object is destroyed while still enabled.
			DestroyImmediate (mRt);
			mRt = null;
		}
		RestoreCameraCullingMask();
	}
}
