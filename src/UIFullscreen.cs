/*
 * Stops the main camera from rendering while any UIFullscreen is enabled. The first enable saves
 * the camera's culling mask and sets it to zero, and the last disable restores it. A static count
 * of enabled instances decides which enable is first and which disable is last. Optional static
 * callbacks run after each clear and each restore.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Ext/Full Screen")]
public class UIFullscreen : MonoBehaviour {
	
	static int						s_iActiveRef = 0;
	public static bool				IsActive
	{
		get	{return s_iActiveRef > 0;}	
	}
	/// <summary>
	/// The most recently enabled instance; the static ClearCamera and RestoreCamera do nothing when
	/// it is null.
	/// </summary>
	static UIFullscreen				s_Current = null;
	
	/// <summary>
	/// Zero means no mask is saved, so a camera whose mask is already zero is never cleared or
	/// restored.
	/// </summary>
	static int oldCullingMask = 0;
	
	static System.Action 			clearCB = null;
	static System.Action 			restoreCB = null;
	
	public static void				RestoreCamera()
	{
		if(s_Current)
			s_Current.RestoreCameraCullingMask();
	}
	
	public static void				ClearCamera()
	{
		if(s_Current)
			s_Current.ClearCameraCullingMask();
	}
	
	public static void				SetClearCallback(System.Action cb)
	{
		clearCB = cb;
	}
	
	
	public static void				SetRestoreCallback(System.Action cb)
	{
		restoreCB = cb;
	}
	
	UnityEngine.GameObject			mainCamera;
	void							OnEnable()
	{
		bool bFirstActive = IsActive;

		// Looked up by object name on every enable.
		mainCamera = UnityEngine.GameObject.Find("Main Camera");
		
		s_iActiveRef++;
		
		if(!bFirstActive && IsActive)
		{
			ClearCameraCullingMask();
		}

		
		s_Current = this;
	}
	void							OnDisable()
	{
		bool bAllActive = IsActive;
		
		s_iActiveRef--;
		if(bAllActive && !IsActive)
		{
			RestoreCameraCullingMask();
		}
		
		
		if(s_Current == this)
		{
			s_Current = null;
		}
	}
	
	
	
	void ClearCameraCullingMask()
	{
		if(mainCamera != null)
		{
			Camera camera = mainCamera.GetComponent<Camera>();
			if(camera != null)
			{
				if(oldCullingMask == 0)
				{
					oldCullingMask = camera.cullingMask;
					camera.cullingMask = 0;
					
					if(clearCB != null)
					clearCB();
				}
			}
		}
	}
	
	void RestoreCameraCullingMask()
	{
		if(mainCamera != null)
		{
			Camera camera = mainCamera.GetComponent<Camera>();
			if(camera != null)
			{
				if(oldCullingMask != 0)
				{
					camera.cullingMask = oldCullingMask;
					oldCullingMask = 0;
					
					if(restoreCB != null)
					restoreCB();
				}
			}
		}
	}
}
