/*
 * Covers a rectangle of size mSize with nine child UITexture widgets in a 3x3 grid. The rectangle
 * is centered on this object's origin, with y pointing up. The middle cell matches mHoleRect and
 * shows the hole texture, and the eight cells around it show the black texture. Changing Size or
 * HoleRect first clips the hole to the window and then lays the nine cells out again. Changing
 * either texture only reassigns textures. While enabled, the component hooks UICamera raycasts
 * with a test of whether a touch lands inside the hole.
 */
using UnityEngine;

[AddComponentMenu ("NGUI/Ext/NGUI FilterCover")]
[ExecuteInEditMode]
public class UIFilterCover : MonoBehaviour {
	
	[SerializeField]
	[HideInInspector]
	protected Texture				mBlackTex;
	
	[SerializeField]
	[HideInInspector]
	protected Texture				mHoleTex;
	
	[HideInInspector]
	[SerializeField]
	protected Vector2				mSize = new Vector2(0, 0);
	
	[SerializeField]
	[HideInInspector]
	protected RECT					mHoleRect = new RECT(0, 0, 0, 0);
	
	[SerializeField]
	[HideInInspector]
	protected UITexture[]			mChildSprites;
	
	[System.Serializable]
    public struct RECT
    {
		public float l, t, r, b;
		
        public RECT (float _left, float _top, float _width, float _height)
        {
			l = _left;
			t = _top;
			r = l + _width;
			b = t - _height;
        }
		
			
		/// <summary>
		/// Various X parameters.
		/// </summary>
		public float xMax
		{
			get { return r; }
			set { r = value; }
		}
		
		public float xMin
		{
			get { return l; }
			set { l = value; }
		}
		/// <summary>
		/// Various Y parameters.
		/// </summary>
		public float yMax
		{
			get { return t; }
			set { t = value; }
		}
		
		public float yMin
		{
			get { return b; }
			set { b = value; }
		}
		/// <summary>
		/// Position parameters.
		/// </summary>
		public float x
		{
			get { return l; }
			// Moving x or y shifts the opposite edge too, so width or height is kept; setting
			// width or height moves only r or b.
			set { float w = this.width; l = value; r = l + w;}
		}
	
		public float y
		{
			get { return t; }
			set { float h = this.height; t = value; b = t - h; }
		}
		/// <summary>
		/// Size.
		/// </summary>
		public float width
		{
			get { return r - l; }
			set { r = l + value; }
		}
	
		public float height
		{
			get { return t - b; }
			set { b = t - value; }
		}
		
		/// <summary>
		/// Points lying on an edge count as inside.
		/// </summary>
		public bool Contains (Vector3 pt)
        {
            if (pt.x < xMin) return false;
            if (pt.x > xMax) return false;

            if (pt.y < yMin) return false;
            if (pt.y > yMax) return false;

            return true;
        }
		
		/// <summary>
		/// Returns an all-zero rect when either input has zero width or height, or when the two
		/// only touch or miss. Otherwise it keeps the inner edges, e.g. (0,10,10,10) and
		/// (5,5,10,10) give l=5, t=5, r=10, b=0.
		/// </summary>
		static public RECT  RectIntersect (RECT rc1, RECT rc2)
		{
			RECT rect = new RECT(0, 0, 0, 0);
			if (rc1.width == 0f || rc1.height == 0 || rc2.width == 0 || rc2.height == 0)
			{
				return rect;
			}
			if (rc1.xMin >= rc2.xMax || rc1.yMin >= rc2.yMax || rc1.xMax <= rc2.xMin || rc1.yMax <= rc2.yMin)
			{
				return rect;
			}
			
			rect.xMin = rc2.xMin < rc1.xMin ? rc1.xMin : rc2.xMin;
			rect.yMin = rc2.yMin < rc1.yMin ? rc1.yMin : rc2.yMin;
			
			rect.xMax = rc2.xMax < rc1.xMax ? rc2.xMax : rc1.xMax;
			rect.yMax = rc2.yMax < rc1.yMax ? rc2.yMax : rc1.yMax;
			
			return rect;
		}

        /// <summary>
        /// A rect with zero width or height is treated as empty, so the other one is returned
        /// unchanged.
        /// </summary>
        static public RECT  RectUnion (RECT rc1, RECT rc2)
		{
			if (rc1.width == 0f || rc1.height == 0f)
			{
				return rc2;
			}
			else if (rc2.width == 0f || rc2.height == 0f)
			{
				return rc1;
			}
			
			RECT rect = new RECT();
			rect.xMin = rc1.xMin < rc2.xMin ? rc1.xMin : rc2.xMin;
			rect.yMin = rc1.yMin < rc2.yMin ? rc1.yMin : rc2.yMin;
			
			rect.xMax = rc1.xMax > rc2.xMax ? rc1.xMax : rc2.xMax;
			rect.yMax = rc1.yMax > rc2.yMax ? rc1.yMax : rc2.yMax;
			
			return rect;
		}
		
		/// <summary>
		/// Compares all four edges exactly; the HoleRect setter uses this to skip relayout when
		/// nothing changed.
		/// </summary>
		static public bool operator != (RECT lhs, RECT rhs)
		{
			return lhs.l != rhs.l || lhs.t != rhs.t || lhs.r != rhs.r || lhs.b != rhs.b;
		}
		
		static public bool operator == (RECT lhs, RECT rhs)
		{
			return lhs.l == rhs.l && lhs.t == rhs.t && lhs.r == rhs.r && lhs.b == rhs.b;
		}
    }
	
	protected bool					mDirty = false;
	
	[SerializeField]
	[HideInInspector]
	protected bool					mInited = false;
	
	public Texture					BlackTex
	{
		get {return mBlackTex;}
		set 
		{
			if(mBlackTex != value)
			{
				mBlackTex = value;
				UpdateTextures();
			}
		}	
	}
	
	public Texture					HoleTex
	{
		get {return mHoleTex;}
		set 
		{
			if(mHoleTex != value)
			{
				mHoleTex = value;
				UpdateTextures();
			}
		}	
	}
	
	/// <summary>
	/// The stored rect is clipped to the window right after it is set, so reading it back can give
	/// a smaller or all-zero rect.
	/// </summary>
	public RECT						HoleRect
	{
		get {return mHoleRect;}
		set 
		{
			if(mHoleRect != value)
			{
				mHoleRect = value;
				CalcHoleRect();
				UpdateSprites();
			}
		}
	}
	
	/// <summary>
	/// A new size reclips the current, already clipped hole, so shrinking and then growing the
	/// window does not bring back the part that was cut off.
	/// </summary>
	public Vector2					Size
	{
		get {return mSize;}
		set 
		{
			if(mSize != value)
			{
				mSize = value;
				CalcHoleRect();
				UpdateSprites();
			}
		}
	}
	
	void CalcHoleRect()
	{
		// 计算 洞在 界外的 部分
		RECT rcWin = new RECT(-mSize.x/2, mSize.y/2, mSize.x, mSize.y);
		// The window spans -w/2..w/2 across and h/2 down to -h/2; a hole wholly outside it becomes
		// an all-zero rect.
		RECT rcInter = RECT.RectIntersect(rcWin, mHoleRect);
		
		mHoleRect = rcInter;
		
	}
	
	/// <summary>
	/// Cells go row by row from the top, left to right, so 0-2 are the top row, 3-5 the middle, 6-8
	/// the bottom, and 4 is the hole. Each call passes a cell's left edge, its lower edge, width
	/// and height. With Size (200,100) and a hole at x=-20, y=10, 40 by 20, the columns are 80, 40
	/// and 80 wide and the rows span 10..50, -10..10 and -50..-10.
	/// </summary>
	void UpdateSprites()
	{
		float l = 0f, t = 0f, w = 0f, h = 0f;
		
		Vector2 v = mSize;
		
		l = -v.x/2;
		t = mHoleRect.y;
		w = mHoleRect.x + v.x/2;
		h = v.y/2 - mHoleRect.y;
		mChildSprites[0].SetRect(l, t, w, h);
		
		
		l += w;
		w = mHoleRect.width;
		mChildSprites[1].SetRect(l, t, w, h);
		
		
		l += w;
		w = v.x/2 - mHoleRect.xMax;
		mChildSprites[2].SetRect(l, t, w, h);
		
		
		l = -v.x/2;
		w = mHoleRect.x + v.x/2;
		h = mHoleRect.height;
		// Stepping t down by the new row's height moves from one row's lower edge to the next
		// row's.
		t = t - h;
		mChildSprites[3].SetRect(l, t, w, h);
		
		l += w;
		w = mHoleRect.width;
		mChildSprites[4].SetRect(l, t, w, h);
		
		l += w;
		w = v.x/2 - mHoleRect.xMax;
		mChildSprites[5].SetRect(l, t, w, h);
		
		
		l = -v.x/2;
		w = mHoleRect.x + v.x/2;
		// yMin is the hole's bottom, so this is the distance from it down to -v.y/2.
		h = v.y/2 + mHoleRect.yMin;
		t = t - h;
		mChildSprites[6].SetRect(l, t, w, h);
		
		
		l += w;
		w = mHoleRect.width;
		mChildSprites[7].SetRect(l, t, w, h);
		
		
		l += w;
		w = v.x/2 - mHoleRect.xMax;
		mChildSprites[8].SetRect(l, t, w, h);
		
	}
	
	void UpdateTextures()
	{
		// Assumes the nine entries Awake creates; null entries are skipped.
		for(int i = 0 ; i < 9 ; i++)
		{
			if(mChildSprites[i] == null)
				continue;
			
			UITexture tex = mChildSprites[i].GetComponent<UITexture>();
			
			// Index 4 is the middle cell, the hole.
			if(i == 4)
				tex.mainTexture = mHoleTex;
			else 
				tex.mainTexture = mBlackTex;
		}
	}
	
	void Awake()
	{
		// mInited and mChildSprites are serialized, so once the nine children exist they are kept
		// rather than built again. With ExecuteInEditMode this can first happen in the editor.
		if(!mInited)
		{
			mChildSprites = new UITexture[9];
			for(int i = 0 ; i < 9 ; i++)
			{
				GameObject obj = new GameObject(i.ToString());
				obj.transform.parent = transform;
				mChildSprites[i] = obj.AddComponent<UITexture>();
				mChildSprites[i].pivot = UIWidget.Pivot.TopLeft;
			}
			
			UpdateSprites();
			UpdateTextures();
			
			mInited = true;
		}
	}
	
	/// <summary>
	/// Unity screen coordinates start at the bottom-left. Subtracting half the screen size moves
	/// the origin to the center, the space mHoleRect uses. The halves use integer division, e.g.
	/// 1281/2 = 640.
	/// </summary>
	bool BlockTouchHook (Vector3 vTouchPos)
	{
		// 转换为以　屏幕正中心为原点的坐标
		vTouchPos.x = vTouchPos.x - Screen.width / 2;
		vTouchPos.y = vTouchPos.y - Screen.height / 2;
		return (mHoleRect.Contains(vTouchPos));
		
	}
	
	void OnEnable()
	{
		UICamera.raycastHook += BlockTouchHook;
		// Makes this object UICamera's generic event handler while enabled; OnDisable sets it back
		// to null.
		UICamera.genericEventHandler = gameObject;	
		
		// The child cells are shown and hidden together with the component.
		if(mChildSprites != null)
		{
			for(int i = 0; i < mChildSprites.Length; i++)
			{
				(mChildSprites[i]).gameObject.SetActive(true);
			}
		}
		
	}
	
	void OnDisable()
	{
		UICamera.raycastHook -= BlockTouchHook;
		UICamera.genericEventHandler = null;	
		
		if(mChildSprites != null)
		{
			for(int i = 0; i < mChildSprites.Length; i++)
			{
				(mChildSprites[i]).gameObject.SetActive(false);
			}
		}
		
	}
	
	public void SetDirty()
	{
		mDirty = true;
	}
	
	void Update ()
	{
	}
	
	void OnDestroy ()
	{
		if(mChildSprites == null)
			return;
		
		// Destroys the nine child objects along with the cover.
		for(int i = 0; i < mChildSprites.Length; i++)
		{
			Destroy((mChildSprites[i]).gameObject);
			mChildSprites[i] = null;
		}
	}
	
	
	
}
