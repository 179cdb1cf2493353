/*
 * Lays out child widgets of an NGUI scroll view in one row or column, each placed after the
 * previous one by its widget width or height. Every change to the list of children goes through
 * Reposition, which finds the parent panel and scroll view, sets positions and may measure item
 * sizes. WrapContent then shows only the items near the panel's clip area. Awake runs one layout
 * pass and hooks WrapContent to the panel's clip movement, so culling follows scrolling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Better Grid")]
public class UIBetterGrid : MonoBehaviour {
    /// <summary>
    /// When true, Reposition measures item sizes and WrapContent deactivates children outside the
    /// visible area; when false, WrapContent does nothing.
    /// </summary>
    public bool cullContent = false;

    [SerializeField]
    public bool ChatMode = false;

    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public OnInitializeItem onInitializeItem;

    Transform mTrans;

    UIPanel mPanel;

    UIScrollView mScroll;

    bool mHorizontal = false;

    int mHeight = 0;

    int mWidth = 0;

    /// <summary>
    /// True only while Awake runs, so WrapContent calls UpdateItem for each child just in that
    /// first pass.
    /// </summary>
    bool mFirstTime = true;

    /// <summary>
    /// Ordered list of managed children; its index order is the layout order, not the transform
    /// hierarchy order.
    /// </summary>
    BetterList<Transform> mChildren = new BetterList<Transform>();
    /// <summary>
    /// Largest and smallest item extent per axis; WrapContent widens the visible range by these.
    /// They start at 36 until CalcValidHeight or CalcValidWidth runs.
    /// </summary>
    int mVerMax = 36;
    int mVerMin = 36;
    int mHorMax = 36;
    int mHorMin = 36;

    protected virtual void Awake() 
    {        
        // Reposition caches mPanel and mScroll first, so the null check below sees the scroll view
        // found there.
        Reposition();
        WrapContent();

        if (mScroll != null)
        {
            // Any later scroll or clip move of the panel re-runs culling through OnMove.
            mScroll.GetComponent<UIPanel>().onClipMove = new UIPanel.OnClippingMoved(OnMove);
            mScroll.restrictWithinPanel = true;
        }

        mFirstTime = false;
    }

    protected virtual void OnDestroy()
    {
         mChildren.Clear();
    }

    protected virtual void OnMove (UIPanel panel) 
    {
        WrapContent();
    }

    //删除一个item
    public void Remove(Transform trans) {
        if (trans && mChildren.Remove(trans))
        {
            // Unparenting first takes the item out of the grid's hierarchy now, because Destroy
            // only takes effect at the end of the frame.
            trans.parent = null;
            GameObject.Destroy(trans.gameObject);
            Reposition();
        }
    }

    //删除index item
    public void RemoveAt( int index , bool fresh = true)
    {
        if (index >= 0 && index < mChildren.size)
        {
            Transform trans = mChildren[index];
            if (trans && trans.gameObject)
            {
                // Items whose transform is already destroyed are left in the list, so the index
                // still refers to them.
                mChildren.RemoveAt(index);
                trans.parent = null;
                GameObject.Destroy(trans.gameObject);
                if (fresh) Reposition();
            }
        }
    }

    //删除全部item
    public void RemoveAll()
    {
        // The list is cleared only after the loop, because removing entries while enumerating it
        // would change the collection.
        foreach (Transform trans in mChildren)
        {
            if(trans && trans.gameObject)
            {
                trans.parent = null;
                GameObject.Destroy(trans.gameObject);
            }
        }
        mChildren.Clear();
        Reposition();
    }

    //往后添加一个item
    public void AddChild( Transform child , bool fresh = true )
    {
		// The new child's position comes from the previous last child, so the layout stays in
		// order even when fresh is false and Reposition is put off.
		int count = mChildren.size;		
		child.parent = this.transform;
        UpdateItemSize(child);

		// The first child keeps whatever local position it had until Reposition runs.
		if (count != 0) {
			if (mHorizontal) {
				Vector3 v = mChildren[count - 1].localPosition;            
				int width = mChildren[count - 1].GetComponent<UIWidget>().width;	
				child.localPosition = new Vector3(v.x + width , v.y, 0f);
			} else {
				Vector3 v = mChildren[count - 1].localPosition;            
				int height = mChildren[count - 1].GetComponent<UIWidget>().height;	
				child.localPosition = new Vector3(v.x , v.y - height , 0f);
			}
		}

        mChildren.Add(child);
        if (fresh) Reposition();
    }
   
	//pos是在这里正确的位置
    public void InsertChild( Transform child , int pos , bool fresh = true )
    {
        int count = mChildren.size;
        child.parent = this.transform;
        UpdateItemSize(child);

        if (count != 0)
        {
			if (mHorizontal) {
				Vector3 v = mChildren[0].localPosition;            
				int width = child.GetComponent<UIWidget>().width;	
				child.localPosition = new Vector3(v.x - width, v.y, 0f);
			} else {
				Vector3 v = mChildren[0].localPosition;            
				int height = child.GetComponent<UIWidget>().height;	
				child.localPosition = new Vector3(v.x , v.y - height, 0f);
			}
        }              
        // pos must lie in 0..count; the offset from the first child set above is temporary, since
        // Reposition recomputes all positions in list order.
        mChildren.Insert(pos, child);
        if (fresh) Reposition();
    }

	public void AddChildList(Transform[] childs)
	{
	    Debug.Log("AddChildList begTime:" + Time.realtimeSinceStartup);
		foreach( Transform t in childs )
		{
			// Each add skips Reposition, and one Reposition runs after the loop, so a list of n
			// items costs one layout pass instead of n.
			AddChild(t, false );
		}
		Reposition();
        Debug.Log("AddChildList endTime:" + Time.realtimeSinceStartup);	
	}

    //获取一个child
    public Transform GetChild( int index )
    {
        if (index < 0 || index >= mChildren.size)
        {
            return null;
        }
        return mChildren[index];
    }

    public int GetChildListCount()
    {
        return mChildren.size;
    }
    
    //获取child的index
    public int GetIndex( Transform trans )
    {
        return mChildren.IndexOf(trans);
    }

    //获取所有child
    public BetterList<Transform> GetChildList()
    {
        // Returns the internal list itself, so callers that change it change the grid directly
        // without any Reposition.
        return mChildren;
    }

    //滑动到该index child
    public void DragToMakeVisible( int index,float strength )
    {
        // Does nothing without a cached scroll view or for an index outside the list.
        if (mScroll == null)
        {
            return ;
        }
        if( index < 0 || index >= mChildren.size )
        {
            return ;
        }
        Transform trans = mChildren[index];
        mScroll.DragToMakeVisible(trans, strength);
    }

    protected void UpdateItemSize(Transform trans) {}    
    
    //强制重新排序多少设置item布局
    [ContextMenu("Execute")]
    public void Reposition()
    {
        // Stops without a parent UIPanel with a UIScrollView moving only horizontally or
        // vertically; then positions and culling stay as they were.
        if (!CacheScrollView()) return;
                
        if (ChatMode)
        {
            ResetChildPositionsEx();
        }
        else
        {
            ResetChildPositions();
        }

        // Sizes are measured only along the scroll axis, and only when culling is on, because only
        // WrapContent reads them.
        if (cullContent)
        {
            if (mHorizontal)
            {
                CalcValidWidth();
            }
            else
            {
                CalcValidHeight();
            }
        }
        WrapContent();        
    }

    IEnumerator updateAutoScroll()
    {
        // Waiting for the end of the frame lets the newly placed widgets update their bounds
        // before the scroll view realigns to the bottom-left pivot.
        yield return new WaitForEndOfFrame();
        mScroll.contentPivot = UIWidget.Pivot.BottomLeft;
        mScroll.ResetPosition();
        // A second reset one frame later realigns again after the first reset has been applied.
        yield return new WaitForEndOfFrame();
        mScroll.ResetPosition();
    }

    public void AutoScrollDown() //给chatmode用的
    {
        if (null != mScroll && gameObject.activeInHierarchy)
        {
            StartCoroutine(updateAutoScroll());
        }
    }

    public void SetPivotTop()//给chatmode用的
    {
        if (null != mScroll && gameObject.activeInHierarchy)
        {
            StartCoroutine(setPivotToTop());
        }
    }
    IEnumerator setPivotToTop()
    {
        // Same two-frame realignment as updateAutoScroll, but pinned to the top pivot.
        yield return new WaitForEndOfFrame();        
        mScroll.contentPivot = UIWidget.Pivot.Top;
        mScroll.ResetPosition();
        yield return new WaitForEndOfFrame();
        mScroll.ResetPosition();
    }

    
    //缓存找scrolview组件
    protected bool CacheScrollView()
    {
        // Everything is looked up again on each call, so moving the grid under another panel or
        // changing the scroll direction is picked up on the next Reposition.
        mTrans = transform;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (mPanel == null) return false;
        mScroll = mPanel.GetComponent<UIScrollView>();
        if( mScroll == null )
            return false;
        // mHorizontal follows the scroll direction; Unrestricted or Custom movement returns false
        // and blocks layout.
        if (mScroll.movement == UIScrollView.Movement.Horizontal)
            mHorizontal = true;
        else if (mScroll.movement == UIScrollView.Movement.Vertical)
            mHorizontal = false;
        else
            return false;
        return true;
    }

    void MoveDown()
    {
        int len = mChildren.size;
        // The last child sits at y = 0 and each earlier child goes below the next one by that next
        // child's height; heights [30, 50] give child1 at 0 and child0 at -50.
        Transform trans = mChildren[len - 1];
        trans.localPosition = new Vector3(0f,  0, 0f);

        for (int i = len - 2; i >= 0; i--)
        {
            Vector3 vt = mChildren[i + 1].localPosition;
            int iHeight = mChildren[i + 1].GetComponent<UIWidget>().height;
            trans = mChildren[i];       
            trans.localPosition = new Vector3(0f, vt.y - iHeight, 0f);
        }       
    }

    void MoveUp()
    {
        int iHeight = mChildren[0].GetComponent<UIWidget>().height;
        // The first child is placed so its top lies one panel height below zero, and each later
        // child is raised by its own height; panel height 300 and heights [40, 60] give -260 and
        // -200.
        float tVal = -mScroll.panel.height + iHeight;
        Transform trans = mChildren[0];
        trans.localPosition = new Vector3(0f, tVal , 0f);
        for (int i = 1; i < mChildren.size; i++)
        {
            Vector3 vt = mChildren[i - 1].localPosition;
            iHeight = mChildren[i].GetComponent<UIWidget>().height;
            trans = mChildren[i];               
            trans.localPosition = new Vector3(0f, vt.y + iHeight, 0f);
        }
    }

    void ResetChildPositionsEx()
    {       
        // Heights are summed to choose the layout: a list shorter than the panel uses MoveDown, a
        // list that fills or overflows it uses MoveUp.
        if (mChildren.size == 0) return;
        Transform child;
        float height = 0;
        for (int i = 0; i < mChildren.size; i++)
        {
            child = mChildren[i];
            int iHeight = child.GetComponent<UIWidget>().height;
            height += iHeight;
        }

        if (height < mScroll.panel.height)
            MoveDown();
        else
            MoveUp();
    }

    //重新计算位置
    void ResetChildPositions()
    {               
        // Each child is offset from the previous one only along the scroll axis and the other axis
        // is reset to zero; vertical heights [40, 60, 20] give y = 0, -40, -100.
        for( int i = 0 ; i < mChildren.size ; i ++ )
        {
            Transform child = mChildren[i];
            if( mHorizontal )
            {
                if( i == 0)
                {
                    child.localPosition = new Vector3( 0f , 0 , 0f );
                }
                else
                {
                    Vector3 v = mChildren[i-1].localPosition;            
                    int width = mChildren[i-1].GetComponent<UIWidget>().width;	
                    child.localPosition = new Vector3(v.x + width , 0, 0f);
                }

            }
            else
            {                
                if( i == 0 ) 
                {
                    child.localPosition = new Vector3( 0f, 0, 0f );
                }
                else
                {
                    Vector3 v = mChildren[i-1].localPosition;            
                    int height = mChildren[i-1].GetComponent<UIWidget>().height;	
                    child.localPosition = new Vector3(0 , v.y - height , 0f);
                }
            }
        }

    }
    //计算高度
    void CalcValidHeight()
    {
        mHeight = 0;
        // The minimum is seeded at 20, so mVerMin never goes above 20 even when every item is
        // taller; an empty list leaves min 20 and max 0.
        mVerMin = 20;
        mVerMax = 0;
        for (int i = 0; i < mChildren.size; i++)
        {
            Transform child = mChildren[i];
            int iHeight = child.GetComponent<UIWidget>().height;
            mHeight += iHeight;

            if (iHeight > mVerMax)
            {
                mVerMax = iHeight;
            }
            if (iHeight < mVerMin)
            {
                mVerMin = iHeight;
            }
        }
    }
    //计算宽度
    void CalcValidWidth()
    {
        mWidth = 0;
        // Same seeding as the vertical case: mHorMin stays at most 20.
        mHorMin = 20;
        mHorMax = 0;
        for (int i = 0; i < mChildren.size; i++)
        {
            Transform child = mChildren[i];
            int iWidth = child.GetComponent<UIWidget>().width;
            mWidth += iWidth;
            if (iWidth > mHorMax)
            {
                mHorMax = iWidth;
            }
            if (iWidth < mHorMin)
            {
                mHorMin = iWidth;
            }
        }
    }

    /// <summary>
    /// 只显示需要显示的列表
    /// </summary>
    void WrapContent()
    {
        if (!mPanel || !cullContent)
            return;

        // The panel's world corners are moved into the grid's local space, so children's local
        // positions can be compared with them directly.
        Vector3[] corners = mPanel.worldCorners;
        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = corners[i];
            v = mTrans.InverseTransformPoint(v);
            corners[i] = v;
        }

        // Corners 0 and 2 are opposite corners, so their midpoint is the panel centre.
        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
        float min;
        float max;
        float offset;

        if (mHorizontal)
        {
            // The visible range is widened by the smallest item before the area and the largest
            // after it, so partly visible items stay active.
            min = corners[0].x - mHorMin;
            max = corners[2].x + mHorMax;

            for (int i = 0; i < mChildren.size; i++)
            {
                Transform child = mChildren[i];
                Vector3 localPos = child.localPosition;
                offset = localPos.x - center.x;

                if (mFirstTime) UpdateItem(child, i);
                
                if (cullContent)
                {
                    // Adding the clip offset and removing the grid's own local offset makes the
                    // comparison follow the current scroll position.
                    offset += mPanel.clipOffset.x - mTrans.localPosition.x;
                    // Items being pressed are never deactivated, so a drag that started on an item
                    // keeps its target.
                    if (!UICamera.IsPressed(child.gameObject))
                        NGUITools.SetActive(child.gameObject, (offset > min && offset < max) , false);
                }
            }
        }
        else
        {
            // Vertical counterpart: corner 0 gives the lower bound and corner 2 the upper bound on
            // y.
            min = corners[0].y - mVerMin;
            max = corners[2].y + mVerMax;

            for (int i = 0; i < mChildren.size; i++)
            {
                Transform child = mChildren[i];
                Vector3 localPos = child.localPosition;
                offset = localPos.y - center.y;

                if (mFirstTime) UpdateItem(child, i);

                if (cullContent)
                {
                    offset += mPanel.clipOffset.y - mTrans.localPosition.y;
                    if (!UICamera.IsPressed(child.gameObject))
                        NGUITools.SetActive(child.gameObject, (offset > min && offset < max), false);
                }
            }
        }
    }

    //初始化一个item
    protected virtual void UpdateItem(Transform item, int index)
    {
        if ( null != onInitializeItem ){}
    }
}
