/*
 * Lays out copies of its first child in a grid, using that child as a template. Raising the count
 * clones the template until there are enough children, placing item n at column n % colCount and
 * row n / colCount. Children are never destroyed; a smaller count only hides the extra ones.
 * Clicks, presses and double clicks on BoxCollider descendants of the template go to the list's
 * public delegates.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Ext/Fixed List")]
public class UIFixedList : MonoBehaviour
{
	public    int itemWidth  = 30;
	public    int itemHeight = 20;
	
	public int rowCount = 4;
	public int colCount = 3;
	public int rowGap = 0; // 横向间隔
	public int colGap = 0; // 纵向间隔
	
	private int mItemCount = 0;
	
	private bool bInit = false;
	
	private GameObject mTemplate = null;
	
	public onClickDelegate onClick = null;
	
	public onPressDelegate onPress = null;
	
	public onDoubleClickDelegate onDoubleClick = null;
	
	public delegate void onClickDelegate(GameObject go);
	public delegate void onPressDelegate(GameObject go, bool state);
	public delegate void onDoubleClickDelegate(GameObject go);
	
	public class UIFixedListItem : MonoBehaviour {
		public int mItemIndex = 0;
	};
	
	/// <summary>
	/// Added to template descendants in init, so every clone carries a copy; Start hooks its own
	/// UIEventListener events to the owning list.
	/// </summary>
	public class UIFixedListEventListener : UIEventListener
	{
		public	UIFixedList mUIFixedList		= null;
		
		void Start()
		{
			if(mUIFixedList)
			{
				onClick += mUIFixedList._onClick;
				onPress += mUIFixedList._onPress;
				onDoubleClick += mUIFixedList._onDoubleClick;
			}
		}
	};
	
	public void setCount(int count)
	{
		setItemCount(count);
	}
	
	public int getCount()
	{
		return mItemCount;
	}
	
	/// <summary>
	/// Indexes children directly, so hidden items are returned as well.
	/// </summary>
	public Transform getItem(int index)
	{
		if(index < 0 || index >= gameObject.transform.childCount)
			return null;
		
		return gameObject.transform.GetChild(index);
	}
	
	void setItemCount(int count)
	{
		if(mItemCount == count)
			return;
		
		if(!bInit)
		{
			init();
			bInit = true;
		}
		
		// A zero or negative count hides every child, the template included, and is stored as
		// zero.
		if(count <= 0)
		{
			count = 0;
			for(int i = 0 ;i< gameObject.transform.childCount;i++)
				gameObject.transform.GetChild(i).gameObject.SetActive(false);
		
		}
		else if(gameObject.transform.childCount < count)
		{
			// 先显示 模板gameObject
			mTemplate.SetActive(true);
			// Every existing child is shown before cloning, and the template is active, so clones
			// start active.
			for(int i = 0 ;i < gameObject.transform.childCount; i++)
				gameObject.transform.GetChild(i).gameObject.SetActive(true);
			
			Vector3 v;
			v = new Vector3();
			
			
			Vector3 pos = mTemplate.transform.localPosition;
			
			int begin = gameObject.transform.childCount;
			// The template is index 0 and its local position is the grid origin. With colCount 3,
			// itemWidth 30, itemHeight 20 and no gaps, index 4 lands at row 1, col 1, at pos +
			// (30, -20).
			int cl = count - gameObject.transform.childCount;
			for(int i = 0 ; i < cl; i++)
			{
				GameObject obj = (GameObject)Object.Instantiate(mTemplate);
				obj.name = mTemplate.name;
				
				obj.transform.parent = gameObject.transform;
				
				int index = begin + i;
				obj.GetComponent<UIFixedListItem>().mItemIndex = index;
				
				int row = index / colCount;
				int col = index % colCount;
				
				v.x = pos.x + col * (itemWidth + rowGap);
				v.y = pos.y - row * (itemHeight + colGap);
				obj.transform.localPosition = v;
				obj.transform.localScale = Vector3.one;

			}
		
		
		}
		else
		{	
			// Existing children are reused: the first count are shown and the rest hidden.
			for(int i = 0 ;i < gameObject.transform.childCount; i++)
			{
				if(i < count)
					gameObject.transform.GetChild(i).gameObject.SetActive(true);
				else
					gameObject.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		
		mItemCount = count;
	}
	
	/// <summary>
	/// Runs once, on the first count change. The BoxCollider on the template itself gets no
	/// listener, and all children start hidden.
	/// </summary>
	void init()
	{
		if(gameObject.transform.childCount > 0)
		{
			mTemplate = gameObject.transform.GetChild(0).gameObject;
		
			foreach(BoxCollider boxItem in mTemplate.GetComponentsInChildren<BoxCollider>(true))
			{
				if(boxItem.gameObject != mTemplate)
				{
					boxItem.gameObject.AddComponent<UIFixedListEventListener>().mUIFixedList = this;
				}
			}
			
			mTemplate.AddComponent<UIFixedListItem>();
			
			for(int i = 0 ;i < gameObject.transform.childCount; i++)
			{
				gameObject.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
	
     void Awake ()
     {
		 
		// Starts with one full grid of rowCount * colCount items.
		setItemCount(colCount * rowCount);
				
     }
	
	/// <summary>
	/// Relays from the nested listener to the public delegate when one is set.
	/// </summary>
	void _onClick( GameObject go)
	{
		if(onClick != null)
		{
			onClick(go);
		}
	}
	
	void _onPress( GameObject go, bool state)
	{
		if(onPress != null)
		{
			onPress(go, state);
		}
	}
	
	void _onDoubleClick( GameObject go)
	{
		if(onDoubleClick != null)
		{
			onDoubleClick(go);
		}
	} 
}
