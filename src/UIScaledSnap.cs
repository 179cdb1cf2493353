/*
 * Stretches and moves the attached widget's transform so it covers a container's area, without
 * changing the widget's own dimensions. The area is found the same way as in the resized variant:
 * from the container's widget bounds, a panel's clip or virtual screen area, or the bounds of the
 * widgets under it. Reposition sets localScale to the ratio of that area to the widget's size. It
 * then places the transform at the area's centre in world space, keeping the current z. Start,
 * Update and the resize handler drive it in the same one-shot pattern.
 */
using UnityEngine;

public class UIScaledSnap : MonoBehaviour
{
	public GameObject container;


	UIWidget mSelfWidget;
	Transform mTrans;
	UIRoot mRoot;
	bool mInitDone = false;
	bool mStarted = false;

	//only execute in initial
	public bool runOnlyOnce = true;




	Rect mRect = new Rect();

	#region MonoDevelop Methods
	void ScreenSizeChanged()
	{
		if (mStarted && runOnlyOnce)
		{
			Update();
		}
	}

	void Awake()
	{
		UICamera.onScreenResize += ScreenSizeChanged;
	}

	void OnDestroy()
	{
		UICamera.onScreenResize -= ScreenSizeChanged;
	}

	void Start() 
	{
		Update();
		mStarted = true;
	}
	#endregion
	void Init()
	{
		mTrans = this.transform;
		mRoot = NGUITools.FindInParents<UIRoot>(this.gameObject);
		mSelfWidget = this.GetComponent<UIWidget>();

	}





	/// <summary>
	/// 主要的修改对象, 这三个过程构造稿子
	/// 容器, 四个坐标点
	/// 最终应该是要求一个宽, 一个高; 一个中心点
	/// </summary>
	[ContextMenu("Execute")]
	public void Reposition()
	{
		if (!mInitDone)
		{
			Init();
		}

		if (mSelfWidget == null)
			return;

		UIWidget pw = (container != null) ? container.GetComponent<UIWidget>() : null;
		// A panel is consulted only when the container has no UIWidget of its own.
		UIPanel cp = (container != null && pw == null) ? container.GetComponent<UIPanel>() : null;

		if (pw != null)
		{
			Bounds b = pw.CalculateBounds(container.transform.parent);
			mRect.x = b.min.x;
			mRect.y = b.min.y;
			mRect.width = b.size.x;
			mRect.height = b.size.y;
		}
		else if (cp != null)
		{
			if (cp.clipping == UIDrawCall.Clipping.None)
			{
				// Panel has no clipping -- used the UI's virtual dimensions instead
				Vector2 size = NGUITools.screenSize;
				// With 1080 screen pixels and activeHeight 720, aspect is 0.333, so a 1920-wide
				// screen yields a centred 1280x720 rect.
				float aspect = (mRoot != null) ? mRoot.activeHeight / size.y * 0.5f : 0.5f;
				mRect.xMin = -size.x * aspect;
				mRect.yMin = -size.y * aspect;
				mRect.xMax = -mRect.xMin;
				mRect.yMax = -mRect.yMin;
			}
			else 
			{
				Vector4 clip = cp.finalClipRegion;
				// Converts the clip centre and size (x,y,z,w) into a bottom-left corner plus size.
				mRect.x = clip.x - clip.z * 0.5f;
				mRect.y = clip.y - clip.w * 0.5f;
				mRect.width = clip.z;
				mRect.height = clip.w;
			}
		}
		else if (container != null)
		{	
			Transform rt = container.transform.parent;

			Bounds b = (rt != null) ? NGUIMath.CalculateRelativeWidgetBounds(rt, container.transform) :
				NGUIMath.CalculateRelativeWidgetBounds(container.transform);
			
			mRect.x = b.min.x;
			mRect.y = b.min.y;
			mRect.width = b.size.x;
			mRect.height = b.size.y;
			
		}//end of if container not null
		else return;

		if (mRect.width < float.Epsilon && mRect.height < float.Epsilon) return;


		// Texture should occupy the entire area
		Vector3 wh = new Vector3(mRect.width / mSelfWidget.width, mRect.height / mSelfWidget.height, 1f);
		if (mTrans.localScale != wh)
			mTrans.localScale = wh;

		float cx = (mRect.xMin + mRect.xMax) * 0.5f;
		float cy = (mRect.yMin + mRect.yMax) * 0.5f;

		Vector3 vc = new Vector3(cx, cy, 0f);
		// Rounding happens in the container's local units, before the point is moved into world
		// space.
		vc.x = Mathf.Round(vc.x);
		vc.y = Mathf.Round(vc.y);
		if (cp != null)
		{
			// A panel rect is in the panel's local space; widget and bounds rects are in the
			// container parent's space, which is why the two branches use different transforms.
			vc = cp.cachedTransform.TransformPoint(vc);
		}
		else if (container != null)
		{
			Transform rt = container.transform.parent;

			if (rt != null)
			{
				vc = rt.TransformPoint(vc);
			}
		}
		// Only x and y come from the container, so the widget keeps its depth.
		vc.z = mTrans.position.z;
		if (mTrans.position != vc)
		{
			mTrans.position = vc;
		} 

	}


	void Update()
	{ 
		Reposition();

		if (runOnlyOnce && Application.isPlaying)
		{
			enabled = false;
		}
	}

}
