/*
 * Each frame, sets the widget's width to the x distance, in its own local space, from its pivot to
 * the screen's right edge minus UIAnchor.RightIndent of the screen width. When the width changes,
 * it makes the parent UIProgressBar redraw.
 */
using UnityEngine;
public  class ZLRightAlign : MonoBehaviour{
	private UIWidget host;
	private Camera uiCamera;
	private UIProgressBar processBar;
	private int oldWidth;
	private void Start()
	{
		host = GetComponent<UIWidget>();
		if( uiCamera==null)
		uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		processBar = NGUITools.FindInParents<UIProgressBar>(gameObject);
	}
	private void Update()
	{
		if (host==null) return;
		if(uiCamera==null)
		uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		var screenCoordinate = uiCamera.pixelRect;
		Vector3 localPosition = new Vector3(screenCoordinate.xMax - UIAnchor.RightIndent * screenCoordinate.width, 0,0);
		localPosition = uiCamera.ScreenToWorldPoint(localPosition);
		localPosition = transform.InverseTransformPoint(localPosition);
		int width = (int)localPosition.x;
		// Width is truncated to an int and written only when it changes, so the bar redraws only
		// then.
		if( width !=oldWidth){
			oldWidth = width;
			
			host.width = width;
			if (processBar!=null) {
				processBar.ForceUpdate();
			}
		}
	}
}
