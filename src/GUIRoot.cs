/*
 * Lazily builds a single shared UI root with its own orthographic camera, caching the pieces in
 * static fields. Every accessor calls PreCreate first, so the hierarchy is created on the first
 * access of any kind.
 */
using UnityEngine;


// 管理2d相关组件
public class GUIRoot
{
	private static GameObject m_uiRootObj = null;
	private static UIRoot m_uiRoot = null;
	private static GameObject m_cameraObj = null;
	private static Camera m_camera = null;	
	private static UICamera m_uiCamera = null;
	
	/// <summary>
	/// The null test uses Unity's overloaded ==, so a destroyed UIRoot also triggers a rebuild.
	/// </summary>
	private static void PreCreate()
	{		
		// 预先创建相机和根GameObject等
		if(m_uiRoot == null)
		{
			var layer = LayerMask.NameToLayer("UI");

			m_uiRootObj = new GameObject("UI Root(2D)");
			m_uiRootObj.layer = layer;
			m_uiRoot = m_uiRootObj.AddComponent<UIRoot>();
			m_uiRoot.scalingStyle = UIRoot.Scaling.FixedSize;
			// Aspect ratios below 1.49 use height 768, for example 1024x768 (1.33); wider screens
			// use 640, for example 1136x640 (1.78).
			if((double)Screen.width / (double)Screen.height < 1.49)
			{		
				m_uiRoot.manualHeight = 768;
			}
			else
			{
				m_uiRoot.manualHeight = 640;
			}
			
			
			m_cameraObj = new GameObject("Camera");
			m_cameraObj.transform.parent = m_uiRootObj.transform; // 第一个子节点
			m_camera = m_cameraObj.AddComponent<Camera>();
			float _camera_near = -1.0f;
			m_camera.gameObject.layer = layer;
			// Depth works out to 0.
			m_camera.depth = _camera_near + 1;
			m_camera.backgroundColor = Color.black;
			// Renders only the UI layer, within clip planes -2 to 2.
			m_camera.cullingMask = 1 << layer;
			m_camera.orthographicSize = 1;
			m_camera.orthographic = true;
			m_camera.nearClipPlane = -2f;
			m_camera.farClipPlane = 2;
			m_camera.gameObject.AddComponent<UICamera>();
			
			m_uiCamera = m_cameraObj.GetComponent<UICamera>();
			
			// add sth must have in UIPanel
			m_uiRootObj.AddComponent<UIPanel>();
			m_uiRoot = m_uiRootObj.GetComponent<UIRoot>();
		}
	}

	public static GameObject GetUIRootObj() { PreCreate(); return (GUIRoot.m_uiRootObj); }
	public static UIRoot GetUIRoot() { PreCreate(); return (GUIRoot.m_uiRoot); }
	public static GameObject GetCameraObj() { PreCreate(); return (GUIRoot.m_cameraObj); }
	public static Camera GetCamera() { PreCreate(); return (GUIRoot.m_camera); }
	public static UICamera GetUICamera() { PreCreate(); return m_uiCamera; }
}
