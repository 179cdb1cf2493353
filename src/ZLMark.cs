/*
 * Each frame, slides this object along x in its parent's space between offset and the screen's
 * right edge, minus UIAnchor.RightIndent of the screen width. Index 0 sits at offset and index
 * equal to maxIndex sits at that edge, with linear steps in between.
 */
using UnityEngine;
public  class ZLMark : MonoBehaviour{
	private UIWidget host;
	private Camera uiCamera;
	public int index;
	public int offset;
	public int maxIndex = 1;
	private void Start()
	{
		host = GetComponent<UIWidget>();
		uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}
	private void Update()
	{
		if (host==null) 
		return;
		if(uiCamera==null)
		uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		var screenCoordinate = uiCamera.pixelRect;
		Vector3 localPosition = new Vector3(screenCoordinate.xMax - UIAnchor.RightIndent * screenCoordinate.width, 0,0);
		localPosition = uiCamera.ScreenToWorldPoint(localPosition);
		localPosition = transform.parent.InverseTransformPoint(localPosition);
		Vector3 rightPosition = transform.localPosition;
		transform.localPosition = new Vector3((localPosition.x -offset )*index / maxIndex + offset , rightPosition.y , rightPosition.z);
	}
}
