/*
 * Shows a long list inside an NGUI scroll view by recycling a small pool of cell objects, each
 * holding segment copies of the first child, which serves as the item template. The first setCount
 * runs init, which builds a pool one larger than the view's cell count and hooks the panel's
 * clip-move event. setCellCount then fills the cells with item copies and sizes a backing widget
 * to the full content length. As the panel moves, OnClippingMoved finds the first visible cell,
 * rotates the pool so freed cells move to the other end, repositions them and calls onUpdateItem
 * for the items they now show. Clicks and drags on item colliders are forwarded through the on*
 * delegates.
 */
using UnityEngine;
using System.Collections.Generic;

using NGUI = NGUITools;
[AddComponentMenu("NGUI/Ext/Scroll List")]
public class UIScrollList : MonoBehaviour
{
	public delegate void onUpdateItemDelegate(Transform item, int idx);
	public delegate void onClickDelegate(GameObject go);
	public delegate void onPressDelegate(GameObject go, bool state);
	public delegate void onDoubleClickDelegate(GameObject go);
	public delegate void onDragDelegate(GameObject go, Vector2 delta);
	public delegate void onDragStartDelegate(GameObject go);
	public delegate void onDragEndDelegate(GameObject go);

	/// <summary>
	/// Length of one cell along the scroll axis. It is also the step used to turn scroll distance
	/// into a cell index.
	/// </summary>
	public int CellSize		= 100;
	/// <summary>
	/// Items per cell, laid side by side across the scroll axis; item index = cell index * segment
	/// + position in the cell.
	/// </summary>
	public int segment		= 1;
	public int itemCount	= 3;
	/// <summary>
	/// Cross-axis spacing of items in a cell, set in init to the view's cross size divided by
	/// segment: width 600 with segment 3 gives 200.
	/// </summary>
	float segmentSize		= 100;

	/// <summary>
	/// When true, updateItem passes every pool item to onUpdateItem, even those past the item
	/// count, instead of hiding them.
	/// </summary>
	public bool trim		= false;

	GameObject mTemplate;
	/// <summary>
	/// Pool slots in display order, where slot 0 shows cell mFirstCellIndex. mListCells2 mirrors
	/// this after each layout and holds the old order while the pool is rotated.
	/// </summary>
	GameObject[] mListCells;
	GameObject[] mListCells2;
	UIScrollView mScroll;
	bool mVertical		= true;
	float mViewSize		= 400;
	int mViewCellCount	= 0;
	int mCellCount		= -1;
	int mItemCount		= -1;
	int mFirstCellIndex	= 0;
	int mFirstCellIndexRound	= 0;
	Vector3 mV3			= new Vector3();
	Vector2 mV2			= new Vector2();
	/// <summary>
	/// Panel position and clip offset at scroll index 0, computed in init; every scroll position is
	/// these values shifted by a multiple of CellSize.
	/// </summary>
	Vector3 mFixedPosition	= Vector3.zero;								//固定东西的位置
	Vector2 mFixedOffset	= Vector2.zero;
	UIWidget mWidget		= null;
	/// <summary>
	/// Largest allowed first cell index, equal to cell count minus pool length: 20 cells with a
	/// pool of 5 give 15.
	/// </summary>
	int mFirstCellIndexMax	= 0;
	int mOldFirstCellIndex	= 0;

	//event
	public onUpdateItemDelegate onUpdateItem	= null;
	public onClickDelegate onClick				= null;
	public onPressDelegate onPress				= null;
	public onDoubleClickDelegate onDoubleClick	= null;
	public onDragDelegate onDrag				= null;
	public onDragStartDelegate onDragStart		= null;
	public onDragEndDelegate onDragEnd			= null;
	bool bInit	= false;

	void setItemCount(int count)
	{
		// An unchanged count is skipped only once initialised, so the first call always reaches
		// init.
		if ( count == mItemCount && bInit)
			return;
		if ( mScroll )
			mScroll.stopScroll();
		mItemCount = count;
		// Cells needed is the ceiling of count / segment: 7 items with segment 3 give 6 / 3 + 1 =
		// 3 cells.
		setCellCount( count <= 0 ? 0 : (count - 1) / segment + 1);
	}

	public void setCount(int count){
		setItemCount(count);
	}

	/// <summary>
	/// Maps an item index to its pool copy, or null if that cell is not in the pool: segment 3,
	/// first cell 2, idx 10 gives cell 3, slot 1, child 1.
	/// </summary>
	public Transform getItem(int idx){
		int cellIdx = idx / segment;
		cellIdx -= mFirstCellIndex;
		if ( cellIdx < 0 || cellIdx >= mListCells.Length)
			return null;
		GameObject go = mListCells[cellIdx];
		int itemIdx = idx % segment;
		if ( itemIdx < 0 || itemIdx >= go.transform.childCount)
			return null;
		return go.transform.GetChild(itemIdx);
	}

	/// <summary>
	/// Redraws every pool cell from the current first index without moving anything.
	/// </summary>
	public void forceUpdate(){
		if ( mListCells == null)
			return;
		updateItem(mFirstCellIndex, 0, Mathf.Min(mCellCount, mListCells.Length));
	}

	/// <summary>
	/// Reruns the scroll-position check as if the panel had just moved.
	/// </summary>
	public void forceMoved(){
		OnClippingMoved(null);
	}

	/// <summary>
	/// Initialises lazily; if init fails, mListCells stays null and the method does nothing more.
	/// </summary>
	void setCellCount(int count){
		if ( !bInit)
		{
			if ( init())
				bInit  = true;
		}
		if ( mListCells == null)
			return;
		if (count <= 0)
		{
			count = 0;
			for (int i = 0; i < mListCells.Length; i++ )
			{
				GameObject oCellObj = mListCells[i];
				oCellObj.SetActive( false);
			}
		}
		else if (count <= mViewCellCount)
		{
			// When fewer cells than fit the view, only the first count slots are shown and filled,
			// and the rest are hidden.
			for (int i = 0; i < count; i++ )
			{
				GameObject oCellObj = mListCells[i];
				oCellObj.SetActive( true);
				// Item copies are made once per slot and kept; later calls reuse them.
				if (oCellObj.transform.childCount == 0)
				{
					int cellIdx = mFirstCellIndex + i;
					mV3 = Vector3.zero;
					for ( int j = 0; j < segment; j++ )
					{
						GameObject oItemObj = GameObject.Instantiate( mTemplate) as GameObject;
						oItemObj.name = mTemplate.name;
						oItemObj.transform.parent = oCellObj.transform;
						oItemObj.transform.localPosition = mV3;
						oItemObj.transform.localScale = Vector3.one;
						oItemObj.SetActive(true);
						UIScrollListItem item = oItemObj.AddComponent<UIScrollListItem>();
						item.mItemIndex = cellIdx * segment + j;
						if ( mVertical)
							mV3.x += segmentSize;
						else
							mV3.y -= segmentSize;
					}
				}
			}
			for (int i = count; i < mListCells.Length; i++ )
			{
				GameObject oCellObj = mListCells[i];
				oCellObj.SetActive( false);
			}
		}
		else
		{
			// With more cells than the view holds, every slot is used.
			for (int i = 0; i < mListCells.Length; i++ )
			{
				GameObject oCellObj = mListCells[i];
				oCellObj.SetActive(true);
				if (oCellObj.transform.childCount == 0)
				{
					int cellIdx = mFirstCellIndex + i;
					mV3 = Vector3.zero;
					for ( int j = 0; j < segment; j++ )
					{
						GameObject oItemObj = GameObject.Instantiate( mTemplate) as GameObject;
						oItemObj.name = mTemplate.name;
						oItemObj.transform.parent = oCellObj.transform;
						oItemObj.transform.localPosition = mV3;
						oItemObj.transform.localScale = Vector3.one;
						oItemObj.SetActive(true);
						UIScrollListItem item = oItemObj.AddComponent<UIScrollListItem>();
						item.mItemIndex = cellIdx * segment + j;
						if ( mVertical)
							mV3.x += segmentSize;
						else
							mV3.y -= segmentSize;
					}
				}
			}
		}
		// The widget spans the whole content so the scroll view's bounds cover all cells: 20 cells
		// of 100 give height 2000 centred at -950, from the top of cell 0 to the bottom of cell
		// 19.
		if ( mWidget)
		{
			if (mVertical)
			{
				int height = count * CellSize;
				mWidget.height = height;
				mV3 = Vector3.zero;
				mV3.y = -(height - CellSize) / 2;
				mWidget.gameObject.transform.localPosition = mV3;
			}
			else
			{
				int width = count * CellSize;
				mWidget.width = width;
				mV3 = Vector3.zero;
				mV3.x = (width - CellSize) / 2;
				mWidget.gameObject.transform.localPosition = mV3;
			}
		}
		mCellCount = count;
		mFirstCellIndexMax	= Mathf.Max(0, mCellCount - mViewCellCount - 1);
		// If the list shrank past the current first index, it scrolls back to the new last
		// position; otherwise items are refreshed in place.
		if ( mFirstCellIndex >= mFirstCellIndexMax)
			setFirstCellIndex(mFirstCellIndexMax);
		else
			updateItem(mFirstCellIndex, 0, Mathf.Min(mCellCount, mListCells.Length));
	}

	public int getFirstIndex(){
		return mFirstCellIndex * segment;
	}

	/// <summary>
	/// Uses the nearest cell boundary rather than the truncated one, as set in OnClippingMoved.
	/// </summary>
	public int getFirstIndexRound(){
		return mFirstCellIndexRound * segment;
	}

	public void setFirstIndex(int idx){
		setFirstItemIndex(idx);
	}

	public void scrollToBegin(){
		//从前面往后拖的时候滚动面板有偏移，重置一下
		setFirstIndex (0);
	}

	/// <summary>
	/// Scrolls so the last cell meets the end of the view; lists that fit inside the view are left
	/// alone.
	/// </summary>
	public void scrollToEnd(){
		float max = mCellCount * CellSize - mViewSize;
		if ( max <= 0)
			return;
		if ( mScroll == null)
			return;
		Vector2 v2 = mScroll.panel.clipSoftness;
		mV2 = mFixedOffset;
		mV3 = mFixedPosition;
		if ( mVertical)
		{
			max += (int)v2.y * 2;
			mV2.y -= max;
			mV3.y += max;
		}
		else
		{
			max += (int)v2.x * 2;
			mV2.x += max;
			mV3.x -= max;
		}
		mScroll.panel.clipOffset = mV2;
		mScroll.panel.transform.localPosition = mV3;

		// Lays the pool out so it ends at the last cell: last cell 19 with a pool of 5 gives first
		// index 15.
		int idx = (mItemCount - 1) / segment;
		int count = Mathf.Min(mCellCount, mListCells.Length);
		mFirstCellIndex = idx - count + 1;
		mFirstCellIndexRound = mFirstCellIndex;
		mV3 = Vector3.zero;
		for ( int i = 0; i < mListCells.Length; i++ )
		{
			GameObject goCell = mListCells[i];
			int cellIdx = mFirstCellIndex + i;
			if ( goCell.transform.childCount > 0)
			{
				for ( int j = 0; j < segment; j++ )
				{
					goCell.transform.GetChild(j).GetComponent<UIScrollListItem>().mItemIndex = cellIdx * segment + j;
				}}
			if ( mVertical)
				mV3.y =  -cellIdx * CellSize;
			else
				mV3.x = cellIdx * CellSize;
			goCell.transform.localPosition = mV3;
			mListCells2[i] = goCell;
		}
		updateItem(mFirstCellIndex, 0, count);
	}

	/// <summary>
	/// Converts an item index to its cell and caps it at the last allowed first cell;
	/// setFirstCellIndex drops negatives.
	/// </summary>
	void setFirstItemIndex(int idx){
		int first = idx / segment;
		if ( first > mFirstCellIndexMax)
			first = mFirstCellIndexMax;
		setFirstCellIndex(first);
	}

	/// <summary>
	/// Shifts the panel position and clip offset from their index-0 values by idx * CellSize in
	/// opposite directions, so the clip area stays put while content moves. It then lays the pool
	/// out in order from idx and redraws all of it.
	/// </summary>
	void setFirstCellIndex(int idx){
		if ( idx < 0  || idx > mFirstCellIndexMax)
			return;
		if ( mScroll == null)
			return;
		float cellDelta = idx * CellSize;
		mV2 = mFixedOffset;
		mV3 = mFixedPosition;
		if ( mVertical)
		{
			mV2.y -= cellDelta;
			mV3.y += cellDelta;
		}
		else
		{
			mV2.x += cellDelta;
			mV3.x -= cellDelta;
		}
		mScroll.panel.clipOffset = mV2;
		mScroll.panel.transform.localPosition = mV3;

		{
			mFirstCellIndex = idx;
			mFirstCellIndexRound = mFirstCellIndex;
			mV3 = Vector3.zero;
			for ( int i = 0; i < mListCells.Length; i++ )
			{
				GameObject goCell = mListCells[i];
				int cellIdx = mFirstCellIndex + i;
				if ( goCell.transform.childCount > 0)
				{
					for ( int j = 0; j < segment; j++ )
					{
						goCell.transform.GetChild(j).GetComponent<UIScrollListItem>().mItemIndex = cellIdx * segment + j;
					}
				}
				if ( mVertical)
					mV3.y =  -cellIdx * CellSize;
				else
					mV3.x = cellIdx * CellSize;
				goCell.transform.localPosition = mV3;
				mListCells2[i] = goCell;
			}
			updateItem(idx, 0, Mathf.Min(mCellCount, mListCells.Length));
		}
	}

	/// <summary>
	/// Logical cell itemStartIdx + i is drawn in pool slot cellStartIdx + i. Each slot in range
	/// must already hold segment children, which setCellCount creates.
	/// </summary>
	void updateItem(int itemStartIdx, int cellStartIdx, int count){
		for ( int i = 0; i < count; i++ )
		{
			int cellIdx = itemStartIdx + i;
			int cellIdx2 = cellStartIdx + i;
			GameObject goCell = mListCells[cellIdx2];
			int itemIdx	= segment * cellIdx;
			for ( int j = 0; j < segment; j++ )
			{
				Transform go = goCell.transform.GetChild(j);
				int itemIdx2 = itemIdx + j;
				if ( trim)
				{
					if ( onUpdateItem != null)
						onUpdateItem(go, itemIdx2);
				}
				else
				{
					// Items past the item count are hidden, since the last cell may be only partly
					// filled.
					if ( itemIdx2 >= mItemCount)
						go.gameObject.SetActive(false);
					else
					{
						go.gameObject.SetActive(true);
						if ( onUpdateItem != null)
							onUpdateItem(go, itemIdx2);
					}
				}
			}
		}
	}

	void OnClippingMoved (UIPanel panel)
	{
		if ( mScroll == null)
			return;
		float pos = mVertical ? mScroll.panel.transform.localPosition.y : mScroll.panel.transform.localPosition.x;
		float offset = Mathf.Abs(pos);
		// Distance scrolled from the index-0 position: with fixed y 150 and panel y 420 this is
		// 270, giving cellIdx 2 and cellIdx2 3.
		float offset2 = offset - (mVertical ? Mathf.Abs(mFixedPosition.y) : Mathf.Abs(mFixedPosition.x));
		int cellIdx = (int)(offset2 / CellSize);
		int cellIdx2 = Mathf.RoundToInt(offset2 / CellSize);
		// The int cast truncates toward zero, so only an overscroll of a full cell or more before
		// the start gives a negative index.
		if ( cellIdx < 0)
			return;
		// Past the last allowed first index the pool is pinned there; once already pinned, nothing
		// changes.
		if ( cellIdx > mFirstCellIndexMax)
		{
			if ( mFirstCellIndex >= mFirstCellIndexMax)
				return;
			cellIdx = mFirstCellIndexMax;
		}
		mOldFirstCellIndex = mFirstCellIndex;
		mFirstCellIndex = cellIdx;
		mFirstCellIndexRound = Mathf.Clamp(cellIdx2, 0, mFirstCellIndexMax + 1);
		
		int delta	= cellIdx - mOldFirstCellIndex;
		// A move of a pool length or more shares no cells with the old layout, so everything is
		// redrawn below instead of rotated.
		bool jump	= Mathf.Abs(delta) >= mListCells.Length;
		delta %= mListCells.Length;
		// When scrolling forward, slots 0 to delta-1 leave the view and are refilled with cells
		// just past the old pool end: with a pool of 5 moving from 2 to 4, cells 7 and 8 go into
		// slots 0 and 1.
		if (jump)
			delta = 0;
		else if (delta > 0)
			updateItem( mOldFirstCellIndex + mListCells.Length, 0, delta);
		else if (delta < 0){
			// When scrolling back, the last -delta slots take the newly exposed cells, and delta
			// becomes the rotation that brings them to the front: moving from 4 to 2 with a pool
			// of 5 puts cells 2 and 3 into slots 3 and 4, and delta becomes 3.
			updateItem( mOldFirstCellIndex + delta, mListCells.Length + delta, -delta);
			delta = mListCells.Length + delta;
		}

		if ( delta != 0 || jump)
		{
			// Rotates the old order by delta so refilled slots land where their cells belong:
			// delta 2 gives old slots 2,3,4,0,1, so old slot 0 ends at position 3, which shows
			// cell 4 + 3 = 7.
			for ( int i = 0; i < mListCells.Length; i++ )
			{
				int idx2 = (i + delta)%mListCells.Length;
				mListCells[i] = mListCells2[idx2];
			}

			mV3 = Vector3.zero;
			// Positions and item indices follow the new order, and mListCells2 is brought back in
			// line for the next rotation.
			for ( int i = 0; i < mListCells.Length; i++ )
			{
				GameObject goCell = mListCells[i];
				int cellIdx3 = mFirstCellIndex + i;
				if ( goCell.transform.childCount > 0)
				{
					for ( int j = 0; j < segment; j++ )
					{
						goCell.transform.GetChild(j).GetComponent<UIScrollListItem>().mItemIndex = cellIdx3 * segment + j;
					}
				}
				if ( mVertical)
					mV3.y = -cellIdx3 * CellSize;
				else
					mV3.x = cellIdx3 * CellSize;
				goCell.transform.localPosition = mV3;
				mListCells2[i] = goCell;
			}
			if ( jump)
				updateItem(mFirstCellIndex, 0, Mathf.Min(mCellCount, mListCells.Length));
		}
	}

	/// <summary>
	/// Needs a UIScrollView above with a panel and at least one child to use as template; otherwise
	/// it returns false and is tried again on the next count.
	/// </summary>
	bool init(){
		mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		if ( mScroll && mScroll.panel && transform.childCount > 0)
		{
			mVertical = mScroll.movement == UIScrollView.Movement.Vertical;
			Vector2 v2 = mScroll.panel.GetViewSize();
			mViewSize = mVertical ? v2.y : v2.x;
			segmentSize = (mVertical ? v2.x : v2.y) / segment;
			mTemplate = transform.GetChild(0).gameObject;
			// Listeners go on the template's colliders, so every copy made later carries one that
			// still points to this list.
			BoxCollider[] colliders = mTemplate.GetComponentsInChildren<BoxCollider>(true);
			foreach ( BoxCollider collider in colliders)
			{
				if ( collider.gameObject.GetComponent<UIFixedList.UIFixedListEventListener>() == null)
				{
					UIScrollListEventListener listener = (UIScrollListEventListener)collider.gameObject.AddComponent<UIScrollListEventListener>();
					listener.mScrollList = this;
				}
			}

			for ( int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
			// Cells visible in the view are rounded up unless the fraction is under 0.1: 400 / 100
			// gives 4 and 430 / 100 gives 5. The pool holds one more cell so a partly scrolled
			// view is still covered.
			mViewCellCount = (int)(mViewSize / (float)CellSize + 0.9f);
			mListCells = new GameObject[mViewCellCount + 1];
			mListCells2 = new GameObject[mViewCellCount + 1];
			mV3 = Vector3.zero;
			for (int i = 0; i < mListCells.Length; i++ )
			{
				GameObject go = new GameObject();
				go.transform.parent = transform;
				if ( mVertical)
					mV3.y = -i * CellSize;
				else
					mV3.x = i * CellSize;
				go.transform.localPosition = mV3;
				go.transform.localScale = Vector3.one;
				go.name = i.ToString();
				
				UIWidget widget = go.AddComponent<UIWidget>();
				widget.gameObject.layer = mScroll.panel.gameObject.layer;
				if ( mVertical)
				{
					widget.width = (int)v2.x;
					widget.height = CellSize;
				}
				else
				{
					widget.height = (int)v2.y;
					widget.width = CellSize;
				}
				mListCells[i] = go;
				mListCells2[i] = go;
			}
			mScroll.GetComponent<UIPanel>().onClipMove += OnClippingMoved;
			// Puts cell 0, centred on local zero, at the leading edge of the view inside the
			// softness: view 400, cell 100 and no softness give offset 150, moving the panel up
			// 150 and the clip down 150.
			int offset = (int)((mViewSize - CellSize) / 2);
			Vector2 v3  = mScroll.panel.clipSoftness;
			if ( mVertical)
				offset -= (int) v3.y;
			else
				offset -= (int) v3.x;
			mFixedPosition = Vector3.zero;
			mFixedOffset = Vector2.zero;
			if (mVertical)
			{
				mFixedOffset.y = -offset ;
				mFixedPosition.y = offset;
			}
			else
			{
				mFixedOffset.x = offset;
				mFixedPosition.x = -offset;
			}
			mScroll.panel.transform.localPosition = mFixedPosition;
			mScroll.panel.clipOffset = mFixedOffset;
			// A backing widget is made only when the scroll view has a scroll bar; setCellCount
			// sizes it along the scroll axis.
			if (mScroll.horizontalScrollBar != null || mScroll.verticalScrollBar != null)
			{
				GameObject go = new GameObject();
				go.layer = mScroll.panel.gameObject.layer;
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.name = "scrollbar";
				mWidget = go.AddComponent<UIWidget>();
				if ( mVertical)
					mWidget.width = (int)v2.x;
				else
					mWidget.height = (int)v2.y;
			}
			// Detaching the template keeps it out of the list's children, which is why OnDestroy
			// has to destroy it.
			mTemplate.transform.parent = null;
			return true;
		}
		return false;
	}

	void OnDestroy()
	{
		if ( mTemplate != null)
			GameObject.Destroy(mTemplate);
	}

	/// <summary>
	/// These _on* handlers forward events from item listeners to the public delegates when they are
	/// set.
	/// </summary>
	void _onClick(GameObject go){
		if ( onClick != null)
			onClick(go);
	}

	void _onPress(GameObject go, bool state){
		if ( onPress != null)
			onPress(go, state);
	}

	void _onDoubleClick(GameObject go){
		if ( onDoubleClick != null)
			onDoubleClick(go);
	}

	void _onDrag(GameObject go, Vector2 delta){
		if ( onDrag != null)
			onDrag(go, delta);
	}

	void _onDragStart(GameObject go){
		if ( onDragStart != null)
			onDragStart(go);
	}

	void _onDragEnd(GameObject go){
		if ( onDragEnd != null)
			onDragEnd(go);
	}

	public class UIScrollListItem: MonoBehaviour
	{
		/// <summary>
		/// Item index this copy currently shows, rewritten whenever its cell moves.
		/// </summary>
		public int mItemIndex = 0;
	}

	public class UIScrollListEventListener : UIEventListener
	{
		public UIScrollList mScrollList = null;
		
		/// <summary>
		/// Subscribes in Start, so mScrollList must be set before then; init sets it right after
		/// AddComponent.
		/// </summary>
		void Start()
		{
			if ( mScrollList)
			{
				onClick					+= mScrollList._onClick;
				onPress					+= mScrollList._onPress;
				onDoubleClick			+= mScrollList._onDoubleClick;
				onDrag					+= mScrollList._onDrag;
				onDragStart				+= mScrollList._onDragStart;
				onDragEnd				+= mScrollList._onDragEnd;
			}
		}
	}
}
