/*
 * Drives a star-shaped chart of six values, each clamped to 0..1, using a polygon foreground
 * sprite and six draggable thumbs. ForceUpdate writes the values into the foreground's polygon
 * factors. It also places each thumb on its axis at value times half the foreground's smaller
 * side. The axes are at 30 + 60i degrees, or 18 + 72i in five-point mode. Dragging a thumb
 * raycasts the pointer onto the widget's plane, turns the hit into a value with LocalToValue, and
 * stores it through SetValue, which redraws and fires onChange while the static current is set;
 * inspector edits and setter changes mark it dirty so Update redraws.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// A six pointed star.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Ext/NGUI Progress 6D")]
public class UIProgress6D : UIWidgetContainer
{
   /// <summary>
   /// Called with the thumb's index when that thumb is released.
   /// </summary>
   public delegate void OnDragFinished(int idx);
   public OnDragFinished onDragFinished;

	/// <summary>
	/// Current star that's being changed as a result of user input.
	/// Useful for OnChange() notification.
	/// </summary>
	public static UIProgress6D current;

	/// <summary>
	/// Background widget, such as panel or texture.
	/// </summary>

	[HideInInspector][SerializeField] protected UIWidget mBG;

	/// <summary>
	/// Foreground widget, such as panel or texture.
	/// </summary>
	[SerializeField][HideInInspector] protected UIWidget mFG;

	/// <summary>
	/// Transform that will move as the star is dragged.
	/// </summary>
	[HideInInspector][SerializeField] protected Transform thumb_1;
   [HideInInspector][SerializeField] protected Transform thumb_2;
   [HideInInspector][SerializeField] protected Transform thumb_3;
   [HideInInspector][SerializeField] protected Transform thumb_4;
   [HideInInspector][SerializeField] protected Transform thumb_5;
   [SerializeField][HideInInspector] protected Transform thumb_6;

   /// <summary>
   /// One value per axis, kept within 0..1 by ClampValue.
   /// </summary>
   [SerializeField][HideInInspector] protected float[] mValues = new float[6] { 1f, 1f, 1f, 1f, 1f, 1f };
   [SerializeField][HideInInspector] protected bool mIs5D = false;

	protected Transform mTrans;
	protected bool mIsDirty = false;
	protected Camera mCam;
	/// <summary>
	/// Per-thumb difference between the value and the pointer's value at press time. It is added
	/// back while dragging so the thumb keeps its grab point instead of jumping to the pointer.
	/// </summary>
	protected float[] mOffsets = new float[6];
	/// <summary>
	/// Value of the star, between 0 and 1.
	/// </summary>
   public float GetValue(int idx)
   {
      return mValues [idx];
   }
   protected Transform[] mThumbs = new Transform [6];
   /// <summary>
   /// Acts only on a real change: pushes the mode to both sprites when both exist, then redraws.
   /// </summary>
   public bool Is5D
   {
      get
      {
         return mIs5D;
      }
      set
      {
         if (mIs5D != value)
         {
            mIs5D = value;
            if (mFG != null && mBG != null)
            {
               UIBasicSprite fg = (mFG as UIBasicSprite);
               fg.Is5D = value;
               UIBasicSprite bg = (mBG as UIBasicSprite);
               bg.Is5D = value;
            }
            ForceUpdate();
         }
      }
   }
   /// <summary>
   /// Refills the array from the six serialized fields on every access, so reassigned thumbs are
   /// picked up.
   /// </summary>
   public Transform[] thumbs
   {
      get
      {
         mThumbs [0] = thumb_1;
         mThumbs [1] = thumb_2;
         mThumbs [2] = thumb_3;
         mThumbs [3] = thumb_4;
         mThumbs [4] = thumb_5;
         mThumbs [5] = thumb_6;
         return mThumbs;
      }
   }
	/// <summary>
	/// Transform is cached for speed and efficiency.
	/// </summary>

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Camera used by the panel (in case the star is within a UI panel).
	/// </summary>

	public Camera cachedCamera
	{
		get
		{
			// Found by this object's layer on first use; OnDragForeground replaces it with the
			// camera of the current touch.
			if (mCam == null) mCam = NGUITools.FindCameraForLayer(gameObject.layer);
			return mCam;
		}
	}

	/// <summary>
	/// Object that's being pushed as the value of the progress star changes.
	/// </summary>

	public UIWidget foregroundWidget
	{
		get
		{
			return mFG;
		}
		set
		{
			if (mFG != value)
			{
				mFG = value;
				mIsDirty = true;
			}
		}
	}

	/// <summary>
	/// Object that's being covered up by the progress star. It doesn't actually get clipped.
	/// </summary>

	public UIWidget backgroundWidget
	{
		get
		{
			return mBG;
		}
		set
		{
			if (mBG != value)
			{
				mBG = value;
				mIsDirty = true;
			}
		}
	}

	public System.Collections.Generic.List<EventDelegate> onChange = new System.Collections.Generic.List<EventDelegate>();


	/// <summary>
	/// In play mode, hooks thumb events and fires onChange once for the initial values, unless
	/// another star's handlers are running. It redraws in both play and edit mode.
	/// </summary>
	protected void Start () { if (Application.isPlaying) { OnStart(); if (current == null && onChange != null) { current = this; EventDelegate.Execute(onChange); current = null; } } ForceUpdate(); }

	protected void Update () { if (mIsDirty) ForceUpdate(); }

	/// <summary>
	/// Clamps inspector-edited values in both branches, but redraws only while the widget is
	/// active.
	/// </summary>
	protected void OnValidate ()
	{
		if (NGUITools.GetActive(this))
		{
			mIsDirty = true;
         for (int i = 0; i < 6; i ++)
         {
            float val = ClampValue(mValues[i]);
            if (mValues[i] != val)
            {
               mValues[i] = val;
            }
         }
			ForceUpdate();
		}
		else
      {
         for (int i = 0; i < 6; i ++)
         {
            float val = ClampValue(mValues[i]);
            if (mValues[i] != val)
            {
               mValues[i] = val;
            }
         }
      }
	}

	/// <summary>
	/// Initialize the star.
	/// </summary>

	protected virtual void OnStart ()
	{
      // Press and drag listeners are added only to thumbs that carry a 3D or 2D collider.
      for (int i = 0; i < 6; i ++)
      {
         Transform thumb = thumbs[i];
         if (thumb != null && (thumb.GetComponent<Collider>() != null || thumb.GetComponent<Collider2D>() != null))
         {
            UIEventListener listener = UIEventListener.Get(thumb.gameObject);
            listener.onPress += OnPressForeground;
            listener.onDrag  += OnDragForeground;
         }   
      }
	}

   /// <summary>
   /// Returns the thumb's position in thumbs, or -1 when the object is not one of them.
   /// </summary>
   private int GetThumbIndex(GameObject go)
   {
      Transform thumb = go.transform;
      for (int i = 0; i < 6; i ++)
      {
         if (thumb == thumbs[i])
         {
            return i;
         }
      }
      return -1;
   }

	/// <summary>
	/// Controller input is ignored. A press stores the grab offset, and a release reports the index
	/// through onDragFinished.
	/// </summary>
	protected void OnPressForeground (GameObject go, bool isPressed)
	{
		if (UICamera.currentScheme == UICamera.ControlScheme.Controller) return;
      int idx = GetThumbIndex(go);
		if (isPressed)
		{
			mOffsets[idx] = GetValue(idx) - ScreenToValue (idx, UICamera.lastTouchPosition);
		}
		else if (onDragFinished != null)
		{
			onDragFinished(idx);
		}
	}
	protected void OnDragForeground (GameObject go, Vector2 delta)
	{
		if (UICamera.currentScheme == UICamera.ControlScheme.Controller) return;
      int idx = GetThumbIndex(go);
		// Uses the camera that delivered this touch, so the raycast matches what the user sees.
		mCam = UICamera.currentCamera;
		SetValue(idx, mOffsets[idx] + ScreenToValue (idx, UICamera.lastTouchPosition));
	}

   private float ClampValue(float value)
   {
      return Mathf.Clamp01(value);
   }

	/// <summary>
	/// Value of the progress star. Should always be in 0-1 range.
	/// </summary>
	public void SetValue(int idx, float value)
	{
		// Clamps first, so an out-of-range input that clamps to the stored value does nothing.
		// current blocks nested onChange runs while any star's handlers are executing, and
		// handlers run only while this star is active.
		float val = ClampValue(value);
		if (mValues[idx] != val)
		{
         float oldVal = GetValue(idx);
			mValues[idx] = val;
			if (oldVal != GetValue(idx))
			{
				ForceUpdate();

				if (current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
				{
					current = this;
					EventDelegate.Execute(onChange);
					current = null;
				}
			}
		}
	}

	/// <summary>
	/// Recalculate the position of the star.
	/// </summary>

	public virtual void ForceUpdate ()
	{
		mIsDirty = false;

      if (mFG != null)
      {
         UIBasicSprite bs = (mFG as UIBasicSprite);
         // Only a polygon-type foreground receives the factors and the mode.
         if (bs.type == UIBasicSprite.Type.Polygon) {
            for (int i = 0; i < 6; i ++) {
               bs.SetPolygonFactor(i, mValues[i]);
            }
            bs.Is5D = mIs5D;
         }
      }
      if (mBG != null)
      {
         UIBasicSprite bs = (mBG as UIBasicSprite);
         if (bs.type == UIBasicSprite.Type.Polygon) {
            bs.Is5D = mIs5D;
         }
      }

      if (mFG != null && mBG != null)
      {
         Vector3[] fwc = mFG.localCorners;

         // center holds the foreground's size, so maxRadius is half its smaller side. Example: a
         // 200 x 100 foreground gives 50. In six-point mode, value 1 on axis 0 places its thumb at
         // (cos 30°, sin 30°) * 50 ≈ (43.3, 25) in foreground space.
         Vector3 center = fwc[2] - fwc[0];
         float maxRadius = ((center.x < center.y) ? center.x : center.y) * 0.5f;
         for (int i = 0; i < 6; i ++) {
            float angle = (Mathf.PI / 180.0f) * (mIs5D ? (18 + i * 72) : (30 + i * 60));
		      float x = Mathf.Cos(angle) * maxRadius * mValues[i];
            float y = Mathf.Sin(angle) * maxRadius * mValues[i];
            Transform bgTrans = (mFG != null) ? mFG.cachedTransform : mBG.cachedTransform;
            Vector3 wp = bgTrans.TransformPoint(new Vector3(x, y));
            SetThumbPosition(i, wp);
         }
      }
	}

	/// <summary>
	/// With a parent, the position is converted to parent space, X and Y are rounded to whole units
	/// and Z is flattened. It is written only when it moved more than 0.001. Without a parent, the
	/// world position is written when it moved more than 0.00001.
	/// </summary>
	protected void SetThumbPosition (int idx, Vector3 worldPos)
	{
      if (thumbs[idx] == null)
         return;
		Transform parent = thumbs[idx].parent;
		if (parent != null)
		{
			worldPos = parent.InverseTransformPoint(worldPos);
			worldPos.x = Mathf.Round(worldPos.x);
			worldPos.y = Mathf.Round(worldPos.y);
			worldPos.z = 0f;

			if (Vector3.Distance(thumbs[idx].localPosition, worldPos) > 0.001f)
			{
				thumbs[idx].localPosition = worldPos;
			}
		}
		else if (Vector3.Distance(thumbs[idx].position, worldPos) > 0.00001f)
		{
			thumbs[idx].position = worldPos;
		}
	}

	/// <summary>
	/// Determine the value based on the 2D position.
	/// </summary>
   protected float ScreenToValue (int idx, Vector2 screenPos)
	{
		// Intersects the camera ray through the pointer with the plane through this widget that
		// faces its local back. The hit is converted into this widget's local space, and a miss
		// keeps the current value.
		Transform trans = cachedTransform;
		Plane plane = new Plane(trans.rotation * Vector3.back, trans.position);
		float dist;
		Ray ray = cachedCamera.ScreenPointToRay(screenPos);
		return plane.Raycast(ray, out dist) ? LocalToValue(idx, (Vector2)trans.InverseTransformPoint(ray.GetPoint(dist))) : GetValue(idx);
	}

	/// <summary>
	/// Determine the value based on the local position.
	/// </summary>
   protected virtual float LocalToValue (int idx, Vector2 localPos)
	{
		// The value is the distance from the local origin divided by maxRadius, clamped to 0..1.
		// It counts only when the pointer lies within 90° of the thumb's axis (non-negative dot
		// product); otherwise the result is 0. The full distance is used, not its projection on
		// the axis. Example: maxRadius 50, axis at 30° and point (20, 10) give about 22.4 / 50 =
		// 0.45. Without a foreground, the value is unchanged.
		if (mFG != null)
		{
			Vector3[] fwc = mFG.localCorners;

			Vector3 center = fwc[2] - fwc[0];
			float maxRadius = ((center.x < center.y) ? center.x : center.y) * 0.5f;

         float angle = (Mathf.PI / 180.0f) * (mIs5D ? (18 + idx * 72) : (30 + idx * 60));
         Vector3 pointRadius = new Vector3(Mathf.Cos(angle) * maxRadius, Mathf.Sin(angle) * maxRadius);

         Vector3 mousePos = new Vector3(localPos.x, localPos.y);
         if (Vector3.Dot(pointRadius, mousePos) >= 0.0f) {
            return ClampValue(localPos.magnitude / maxRadius);
         } else {
            return 0.0f;
         }
		}
		return GetValue(idx);
	}
}
