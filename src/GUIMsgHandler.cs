/*
 * Bridges UI input and component events on a hierarchy to Lua functions kept in a registry table.
 * SetMsgTable takes over two registry references: a table of handler functions, and an instance
 * that is passed as the first Lua argument. Touch walks a hierarchy and attaches a UIEventListener
 * and a GUIKeyInputDeliver to each relevant object, subscribing this handler's methods; UnTouch
 * detaches them. Each event method calls CallLuaBegin to push the function, instance and object,
 * pushes its own extra arguments, then calls CallLuaEnd with that extra count.
 */
using UnityEngine;
using LuaInterface;

public class GUIMsgHandler : MonoBehaviour
{
	// 脚本名称
	public string m_LuaFile = null;
	// 消息处理函数对应的lua表	
	private int m_luaTableRef = LuaInterface.LUAREF.LUA_NOREF;	
	// 实例对应的lua表
	private int m_luaInstanceRef = LuaInterface.LUAREF.LUA_NOREF;
	
	/// <summary>
	/// Frame interval for tick: 0 ticks every frame and N ticks on frames divisible by N. With -1,
	/// any frameCount % -1 is 0, so tick also runs every frame.
	/// </summary>
	private int m_tickCount = -1; //每几帧tick
	private class FUNCMASK
	{
		/// <summary>
		/// Bit meaning the Lua table has a tick function.
		/// </summary>
		public static int ONTICK = 1<<0;
	}
	/// <summary>
	/// All bits stay set until SetMsgTable clears ONTICK. Before a table is set, Update still
	/// reaches CallLuaBegin, which returns false because both references are LUA_NOREF.
	/// </summary>
	private int m_funcmask = int.MaxValue;

	///设置lua的实现和lua物件
	public void SetMsgTable(int msgTableRef, int instanceRef)
	{
		// Without a Lua state, nothing is released or stored, so the previous references stay in
		// place.
		if(wLua.L == null)
			return;

		var l = wLua.L.L;
		//lua对象伪引用解引用
		if(m_luaTableRef != LuaInterface.LUAREF.LUA_NOREF)
			LuaInterface.LuaStatic.lua_unref(l, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, m_luaTableRef);
		//避免重复解引用同一对象
		if(m_luaInstanceRef != m_luaTableRef
		&& m_luaInstanceRef != LuaInterface.LUAREF.LUA_NOREF)
			LuaInterface.LuaStatic.lua_unref(l, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, m_luaInstanceRef);
		// From here this component owns both references and releases them on the next SetMsgTable
		// or in OnDestroy.
		m_luaTableRef = msgTableRef;
		m_luaInstanceRef = instanceRef;
		
		m_funcmask = int.MaxValue; //先全部置位，然后根据lua情况清掉
		// Pushes the table, then its tick field; the pop of 2 below restores the stack to where it
		// started.
		LuaInterface.LuaDLL.lua_rawgeti(l, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, m_luaTableRef); //C压栈table
		LuaInterface.LuaDLL.lua_getfield(l, -1, "tick"); //函数值
		if(!LuaInterface.LuaDLL.lua_isfunction(l, -1))
		{
			// A tick that is missing or not a function clears the bit, so Update returns at once
			// each frame.
			m_funcmask &= (~FUNCMASK.ONTICK);
		}
		LuaInterface.LuaDLL.lua_pop(l, 2);
	}
	
	/// <summary>
	/// Searches the whole hierarchy, including inactive objects. An object matched by several
	/// passes, for example one with both a BoxCollider and a UITweener, is touched again. The later
	/// generic _TouchOne finds this handler as the owner and swaps only the key and custom
	/// handlers, so the collider subscriptions stay.
	/// </summary>
	public void Touch(GameObject go)
	{
		//必出
		var arrBC = go.GetComponentsInChildren<BoxCollider>(true);
		foreach(var v in arrBC)
		{
			// The BoxCollider overload wins over the generic one, because C# prefers the
			// non-generic method on an equal match.
			_TouchOne(v.gameObject, v);
		} 
		
		var arrSP = go.GetComponentsInChildren<SpringPanel>(true); 
		foreach(var v in arrSP)
		{
			// SpringPanel has no dedicated overload, so the generic _TouchOne subscribes only key
			// and custom events.
			_TouchOne(v.gameObject, v);
		} 
		
		var arrUT = go.GetComponentsInChildren<UITweener>(true); 
		foreach(var v in arrUT)
		{
			_TouchOne(v.gameObject, v);
		} 
		
		var arrUPT = go.GetComponentsInChildren<UIPlayTween>(true);
		foreach(var v in arrUPT)
		{
			_TouchOne(v.gameObject, v);
		}
		
		//组合出
		//ScrollView CenterOn
		var arrSV = go.GetComponentsInChildren<UIScrollView>(true);
		foreach(var v in arrSV)
		{
			_TouchOne(v.gameObject, v);
		}
		var arrCOC = go.GetComponentsInChildren<UICenterOnChild>(true);
		foreach(var v in arrCOC)
		{
			_TouchOne(v.gameObject, v);
		} 
		
		//UILabel
		var arrUL = go.GetComponentsInChildren<UILabel>(true); 
		foreach(var v in arrUL)
		{
			// Other labels are skipped and get no listener.
			if(v.typewriterMode)//打字机模式，才可能完成
				_TouchOne(v.gameObject, v);
		} 
	}
	
	/// <summary>
	/// Hover is added only while the UI camera uses the mouse; _RemoveHandler_BoxCollider applies
	/// the same test on removal.
	/// </summary>
	protected void _AddHandler(UIEventListener eventListener, BoxCollider item)
	{
		eventListener.onClick += OnClickHandle;
		eventListener.onDoubleClick += OnDoubleClickHandle;
		eventListener.onPress += OnPressHandle;
		eventListener.onDragStart += OnDragStartHandle;
		eventListener.onDrag += OnDragHandle;
		eventListener.onDragOver += OnDragOverHandle;
		eventListener.onDragOut += OnDragOutHandle;
		eventListener.onDragEnd += OnDragEndHandle;
		eventListener.onLongPress += OnLongPressHandle;
		if(GUIRoot.GetUICamera().useMouse)
		{
			eventListener.onHover += OnHoverHandle;
		}
	}

	protected void _AddHandler(UIEventListener eventListener, UIScrollView item)
	{
		eventListener.OnScrollViewOnDragStarted += ScrollViewOnDragStartedHandle;
		eventListener.OnScrollViewOnDragFinished += ScrollViewOnDragFinishedHandle;
	}

	protected void _AddHandler(UIEventListener eventListener, UICenterOnChild item)
	{
		eventListener.onScrollViewCenterOnChild += ScrollViewCenterOnChildHandle;
	}
	
	protected void _AddCommonHandler(UIEventListener eventListener, GUIKeyInputDeliver kd)
	{
		eventListener.onKey += OnKeyHandle;
		eventListener.onCustumEvent += OnCustomEventHandle;
	}

	/// <summary>
	/// Returns true when the object already has a GUIKeyInputDeliver with a handler assigned,
	/// meaning some handler, possibly this one, subscribed earlier. Otherwise it adds the deliver
	/// component if it is missing.
	/// </summary>
	protected bool _AttachHandlerComponent(GameObject go, out UIEventListener eventListener, out GUIKeyInputDeliver kd)
	{
		bool rt = false;
		eventListener = UIEventListener.Get(go);
		kd = go.GetComponent<GUIKeyInputDeliver>();
		if(kd != null)
		{
			if(kd.msgHandler != null)
				rt = true; //曾经添加过
		}
		else
		{
			kd = go.AddComponent<GUIKeyInputDeliver>();
		}
		return rt;
	}

	protected void _TouchOne(GameObject go, BoxCollider t)
	{
		UIEventListener eventListener;
		GUIKeyInputDeliver kd;
		// Unsubscribes the previous owner's delegates first. Since -= matches both target and
		// method, this removes the old handler's methods, and when the old owner is this handler
		// it prevents double subscription on a repeated Touch.
		if(_AttachHandlerComponent(go, out eventListener, out kd))
		{
			kd.msgHandler._RemoveHandler_BoxCollider(eventListener);
			kd.msgHandler._RemoveHandler_Common(eventListener);
		}
		_AddHandler(eventListener, t);
		_AddCommonHandler(eventListener, kd);
		// Records the owner so the next Touch or UnTouch knows whose delegates to remove.
		kd.msgHandler = this;
	}
	protected void _TouchOne(GameObject go, UIScrollView t)
	{
		UIEventListener eventListener;
		GUIKeyInputDeliver kd;
		if(_AttachHandlerComponent(go, out eventListener, out kd))
		{
			kd.msgHandler._RemoveHandler_UIScrollView(eventListener);
			kd.msgHandler._RemoveHandler_Common(eventListener);
		}
		_AddHandler(eventListener, t);
		_AddCommonHandler(eventListener, kd);
		kd.msgHandler = this;
	}
	protected void _TouchOne(GameObject go, UICenterOnChild t)
	{
		UIEventListener eventListener;
		GUIKeyInputDeliver kd;
		if(_AttachHandlerComponent(go, out eventListener, out kd))
		{
			kd.msgHandler._RemoveHandler_UICenterOnChild(eventListener);
			kd.msgHandler._RemoveHandler_Common(eventListener);
		}
		_AddHandler(eventListener, t);
		_AddCommonHandler(eventListener, kd);
		kd.msgHandler = this;
	}
	protected void _TouchOne<T>(GameObject go, T t)
	{
		UIEventListener eventListener;
		GUIKeyInputDeliver kd;
		if(_AttachHandlerComponent(go, out eventListener, out kd))
		{
			// The generic case subscribes only key and custom events, so only those are removed.
			kd.msgHandler._RemoveHandler_Common(eventListener);
		}
		_AddCommonHandler(eventListener, kd);
		kd.msgHandler = this;
	}

	/// <summary>
	/// The object's component type is unknown here, so every delegate group of the recorded owner
	/// is removed. Removing a delegate that was never added leaves the event unchanged.
	/// </summary>
	protected void _UnTouchOne(GameObject go)
	{
		var eventListener = UIEventListener.Get(go);
		var kd = go.GetComponent<GUIKeyInputDeliver>();
		if(kd != null && kd.msgHandler != null)
		{
			kd.msgHandler._RemoveHandler(eventListener);
			kd.msgHandler = null;
		}
	}

	/// <summary>
	/// Visits the same component types and label filter as Touch, so each touched object is
	/// released.
	/// </summary>
	public void UnTouch(GameObject go)
	{
		//必出
		var arrBC = go.GetComponentsInChildren<BoxCollider>(true);
		foreach (var v in arrBC)
		{
			_UnTouchOne(v.gameObject);
		} 
		var arrSP = go.GetComponentsInChildren<SpringPanel>(true); 
		foreach(var v in arrSP)
		{
			_UnTouchOne(v.gameObject);
		} 
		var arrUT = go.GetComponentsInChildren<UITweener>(true); 
		foreach(var v in arrUT)
		{
			_UnTouchOne(v.gameObject);
		} 
		var arrUPT = go.GetComponentsInChildren<UIPlayTween>(true);
		foreach(var v in arrUPT)
		{
			_UnTouchOne(v.gameObject);
		}
		//组合出
		//ScrollView CenterOn
		var arrSV = go.GetComponentsInChildren<UIScrollView>(true);
		foreach(var v in arrSV)
		{
			_UnTouchOne(v.gameObject);
		}
		var arrCOC = go.GetComponentsInChildren<UICenterOnChild>(true);
		foreach(var v in arrCOC)
		{
			_UnTouchOne(v.gameObject);
		} 
		//UILabel
		var arrUL = go.GetComponentsInChildren<UILabel>(true); 
		foreach(var v in arrUL)
		{
			if(v.typewriterMode)//打字机模式，才可能完成
				_UnTouchOne(v.gameObject);
		} 
	}

	protected void _RemoveHandler_BoxCollider(UIEventListener eventListener)
	{
		eventListener.onClick -= OnClickHandle;
		eventListener.onDoubleClick -= OnDoubleClickHandle;
		eventListener.onPress -= OnPressHandle;
		eventListener.onDragStart -= OnDragStartHandle;
		eventListener.onDrag -= OnDragHandle;
		eventListener.onDragOver -= OnDragOverHandle;
		eventListener.onDragOut -= OnDragOutHandle;
		eventListener.onDragEnd -= OnDragEndHandle;
		eventListener.onLongPress -= OnLongPressHandle;
		if(GUIRoot.GetUICamera().useMouse)
		{
			eventListener.onHover -= OnHoverHandle;
		}
	}

	protected void _RemoveHandler_UIScrollView(UIEventListener eventListener)
	{
		eventListener.OnScrollViewOnDragStarted -= ScrollViewOnDragStartedHandle;
		eventListener.OnScrollViewOnDragFinished -= ScrollViewOnDragFinishedHandle;
	}

	protected void _RemoveHandler_UICenterOnChild(UIEventListener eventListener)
	{
		eventListener.onScrollViewCenterOnChild -= ScrollViewCenterOnChildHandle;
	}
	
	protected void _RemoveHandler_Common(UIEventListener eventListener)
	{
		eventListener.onKey -= OnKeyHandle;
		eventListener.onCustumEvent -= OnCustomEventHandle;
	}

	/// <summary>
	/// Used by _UnTouchOne to strip all groups at once.
	/// </summary>
	protected void _RemoveHandler(UIEventListener eventListener)
	{
		_RemoveHandler_BoxCollider(eventListener);
		_RemoveHandler_UIScrollView(eventListener);
		_RemoveHandler_UICenterOnChild(eventListener);
		_RemoveHandler_Common(eventListener);
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		//继续tick
		if((m_funcmask & FUNCMASK.ONTICK) == 0)
			return;
		// With m_tickCount 5, frames 10 and 15 tick while frame 12 returns.
		if(m_tickCount != 0 //0代表实时
		&& (Time.frameCount % m_tickCount) != 0)
			return;
		// Tick passes the owner object's name, as checkObjFunc is false.
		if(!CallLuaBegin(this.gameObject, "tick"))
			return;
		CallLuaEnd(0);
	}
	
	void OnDestroy()
	{
		if(wLua.L == null)
			return;
		var l = wLua.L.L;
		//lua对象伪引用解引用
		if(m_luaTableRef != LuaInterface.LUAREF.LUA_NOREF)
			LuaInterface.LuaStatic.lua_unref(l, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, m_luaTableRef);
		//避免重复解引用同一对象
		if(m_luaInstanceRef != m_luaTableRef
		&& m_luaInstanceRef != LuaInterface.LUAREF.LUA_NOREF)
			LuaInterface.LuaStatic.lua_unref(l, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, m_luaInstanceRef);
		// With both references back to LUA_NOREF, any later event that reaches CallLuaBegin
		// returns false.
		m_luaInstanceRef = m_luaTableRef = LuaInterface.LUAREF.LUA_NOREF;
	}
	
	/// <summary>
	/// On true, it leaves the stack as registry table, function, instance, object argument, so
	/// callers push extras only after true. On false, it restores the saved top. With checkObjFunc
	/// it first looks up luafunc plus "Obj" (e.g. onClickObj) and passes the GameObject itself;
	/// failing that, it uses luafunc and passes go.name.
	/// </summary>
	private bool CallLuaBegin(GameObject go, string luafunc, bool checkObjFunc = false)
	{
		if(wLua.L == null)
			return false;
		//角色没有被设置lua处理函数的——直接放弃
		if(m_luaTableRef == LuaInterface.LUAREF.LUA_NOREF || (m_luaInstanceRef == LuaInterface.LUAREF.LUA_NOREF))
			return false;
		var l = wLua.L.L;
		
		// Stays true only when the Obj-suffixed function was found, and so selects how the object
		// is pushed.
		bool checkLuaFunction = checkObjFunc; //记录结果
		int oldTop = LuaInterface.LuaDLL.lua_gettop(l); //记录"栈位置"，结束时恢复
		LuaInterface.LuaDLL.lua_rawgeti(l, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, m_luaTableRef); //C压栈table
		LuaInterface.LuaDLL.lua_getfield(l, -1, !checkObjFunc?(luafunc):(luafunc + "Obj")); //函数值
		// Only nil counts as absent.
		if(LuaInterface.LuaDLL.lua_isnil(l, -1))
		{
			if(!checkObjFunc)
			{
				LuaInterface.LuaDLL.lua_settop(l, oldTop);
				return false;
			}
			//回落测试一次，无Obj后缀的
			checkLuaFunction = false;
			// Pops just the nil, keeping the table at -1 for the second lookup.
			LuaInterface.LuaDLL.lua_pop(l, 1); //弹掉错误的函数
			LuaInterface.LuaDLL.lua_getfield(l, -1, luafunc); //函数值
			if(LuaInterface.LuaDLL.lua_isnil(l, -1))
			{
				LuaInterface.LuaDLL.lua_settop(l, oldTop);
				return false;
			}
		}
		LuaInterface.LuaDLL.lua_rawgeti(l, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, m_luaInstanceRef); //C压栈instance
		//压栈所有参数
		if(!checkLuaFunction)
		{	//使用名字传递对象
			LuaInterface.LuaDLL.lua_pushstring(l, go.name);
		}
		else
		{	//使用当前对象
			LuaInterface.LuaStatic.addGameObject2Lua(l, go, "GameObject");
		}
		return true;
	}

	/// <summary>
	/// The count given to Call is the instance and object argument plus the caller's extras;
	/// OnPopupListHandle pushes two and passes 2, giving 4. The final pop removes one value, which
	/// matches the registry table left under the function if Call consumes the function and its
	/// arguments.
	/// </summary>
	private void CallLuaEnd(int exteraParamCount)
	{
		var l = wLua.L.L;
		wLua.L.Call(2 + exteraParamCount); //调用C函数
		LuaInterface.LuaDLL.lua_pop(l, 1); //弹出原先入栈的table
	}
	
	//GameObject事件消息
	public void OnClickHandle(GameObject go)
	{
		// Lua onClickObj(instance, gameObject) is preferred; otherwise onClick(instance, name) is
		// called.
		if(!CallLuaBegin(go, "onClick", true))
			return;
		CallLuaEnd(0);
	}
	
	public void OnDoubleClickHandle(GameObject go)
	{
		if(!CallLuaBegin(go, "onDoubleClick"))
			return;
		CallLuaEnd(0);
	}
	
	public void OnPressHandle(GameObject go, bool state)
	{
		if(!CallLuaBegin(go, "onPress", true))
			return;
		var l = wLua.L.L;
		// The press state becomes the third Lua argument.
		LuaInterface.LuaDLL.lua_pushboolean(l, state);
		CallLuaEnd(1);
	}
	
	public void OnLongPressHandle(GameObject go, bool isFinished)
	{
		if(!CallLuaBegin(go, "onLongPress", true))
			return;
		var l = wLua.L.L;
		LuaInterface.LuaDLL.lua_pushboolean(l, isFinished);
		CallLuaEnd(1);
	}
	
	//ScrollView CenterOn
	public void ScrollViewOnDragStartedHandle(GameObject go, bool bDoRestrict)
	{
		if(!CallLuaBegin(go, "ScrollViewOnDragStarted", true))
			return;
		var l = wLua.L.L;
		LuaInterface.LuaDLL.lua_pushboolean(l, bDoRestrict);
		CallLuaEnd(1);
	}
	
	public void ScrollViewOnDragFinishedHandle(GameObject go, bool bDoRestrict)
	{
		if(!CallLuaBegin(go, "ScrollViewOnDragFinished", true))
			return;
		var l = wLua.L.L;
		LuaInterface.LuaDLL.lua_pushboolean(l, bDoRestrict);
		CallLuaEnd(1);
	}

	public void ScrollViewCenterOnChildHandle(GameObject go, GameObject centerObject)
	{
		if(!CallLuaBegin(go, "ScrollViewCenterOnChild", true))
			return;
		var l = wLua.L.L;
		// Passes the centered child's name rather than the object.
		LuaInterface.LuaDLL.lua_pushstring(l, centerObject.name);
		CallLuaEnd(1);
	}
	
	public void OnCustomEventHandle(GameObject go, string param)
	{
		if(!CallLuaBegin(go, "onCustomEvent", true))
			return;
		var l = wLua.L.L;
		LuaInterface.LuaDLL.lua_pushstring(l, param);
		CallLuaEnd(1);
	}

	//C#发动
	public void OnKeyHandle(GameObject go, KeyCode key)
	{
		if(!CallLuaBegin(go, "onKey"))
			return;
		var l = wLua.L.L;
		// KeyCode reaches Lua as its integer value.
		LuaInterface.LuaDLL.lua_pushnumber(l, ((int)key));
		CallLuaEnd(1);
	}

	public void OnHoverHandle(GameObject go, bool isHover)
	{
		// Hover is only logged, and only when UI debugging is on; no Lua function is called.
		if(EntryPoint.Instance.IsUIDebugToggle())
		{
			if(isHover)
			{
				Debug.Log("GUI OnHover : "+this.name+" 's "+go.name, go);
			}
		}
	}
	
	//各种GUIControl之不同 
	internal void OnSubmitHandle(UIInput textControl)
	{
		var go = textControl.gameObject;
		if(!CallLuaBegin(go, "onSubmit"))
			return;
		var l = wLua.L.L;
		// onSubmit receives the UIInput component after the object's name.
		LuaInterface.LuaStatic.addGameObject2Lua(l, textControl, "UIInput");
		CallLuaEnd(1);
	}

	internal void OnTextChangeHandle(UIInput textControl)
	{
		var go = textControl.gameObject;
		if(!CallLuaBegin(go, "onTextChange"))
			return;

		var l = wLua.L.L;
		LuaDLL.lua_pushstring(l, textControl.value);
		CallLuaEnd(1);
	}

	internal void OnToggleHandle(UIToggle toggle)
	{
		var go = toggle.gameObject;
		if(!CallLuaBegin(go, "onToggle"))
			return;

		var l = wLua.L.L;
		LuaInterface.LuaDLL.lua_pushboolean(l, toggle.value);

		CallLuaEnd(1);
	}

	internal void OnToggleExHandle(UIToggleEx toggle)
	{
		var go = toggle.gameObject;
		// UIToggleEx routes to the same onToggle Lua function as UIToggle.
		if(!CallLuaBegin(go, "onToggle"))
			return;

		var l = wLua.L.L;
		LuaInterface.LuaDLL.lua_pushboolean(l, toggle.value);

		CallLuaEnd(1);
	}

	internal void OnProgressBarHandle(UIProgressBar progressBar)
	{
		var go = progressBar.gameObject;
		// The progress bar value goes to onScroll as a number.
		if(!CallLuaBegin(go, "onScroll"))
			return;

		var l = wLua.L.L;
		LuaInterface.LuaDLL.lua_pushnumber(l, progressBar.value);

		CallLuaEnd(1);
	}

	internal void OnPopupListHandle(UIPopupList list)
	{
		var go = list.gameObject;
		if(!CallLuaBegin(go, "onSelect"))
			return;

		var l = wLua.L.L;
		LuaDLL.lua_pushstring(l, list.value);
		LuaDLL.lua_pushinteger(l, list.selectIndex);

		CallLuaEnd(2);
	}

	internal void OnSpringPanelHandle(SpringPanel spring, int type, Vector3 pos)
	{
		var go = spring.gameObject;
		if(!CallLuaBegin(go, "onSpringFinish"))
			return;

		var l = wLua.L.L;
		// Lua receives instance, name, then the GameObject, type and position, hence 3 extras.
		LuaInterface.LuaStatic.addGameObject2Lua(l, go, "GameObject");
		LuaDLL.lua_pushnumber(l, type);
		LuaInterface.LuaStatic.WriteVector3ToLua(l, pos);
		CallLuaEnd(3);
	}

	//拖拽
	//target是除它以外的一切
	public void OnDragStartHandle(GameObject go)
	{
		if(!CallLuaBegin(go, "onDragStart", true))
			return;
		CallLuaEnd(0);
	}
	
	public void OnDragHandle(GameObject go, Vector2 delta)
	{
		if(!CallLuaBegin(go, "onDrag", true))
			return;
		var l = wLua.L.L;
		LuaInterface.LuaDLL.lua_pushnumber(l, delta.x);
		LuaInterface.LuaDLL.lua_pushnumber(l, delta.y);
		CallLuaEnd(2);
	}
	
	private void OnDragOverHandle(GameObject go, GameObject draggedGo)
	{
		// The dragged object is passed as a GameObject after the target's name.
		if(!CallLuaBegin(go, "onDragOver"))
			return;
		var l = wLua.L.L;
		LuaInterface.LuaStatic.addGameObject2Lua(l, draggedGo, "GameObject");
		CallLuaEnd(1);
	}
	
	internal void OnDragOutHandle(GameObject go, GameObject draggedGo)
	{
		if(!CallLuaBegin(go, "onDragOut"))
			return;
		var l = wLua.L.L;
		LuaInterface.LuaStatic.addGameObject2Lua(l, draggedGo, "GameObject");
		CallLuaEnd(1);
	}
	
	public void OnDragEndHandle(GameObject go)
	{
		if(!CallLuaBegin(go, "onDragEnd", true))
			return;
		CallLuaEnd(0);
	}
	
	internal void OnTweenerFinishHandle(UITweener tweener)
	{
		var go = tweener.gameObject;
		if(!CallLuaBegin(go, "onTweenerFinish"))
			return;

		var l = wLua.L.L;
		// Lua gets the tweener's identity string, which tells apart several tweeners on one
		// object.
		LuaInterface.LuaDLL.lua_pushstring(l, tweener.identity);
		CallLuaEnd(1);
	}
	
	internal void OnPlayTweenFinishHandle(UIPlayTween playTween)
	{
		var go = playTween.gameObject;
		if(!CallLuaBegin(go, "onPlayTweenFinish"))
			return;

		// onPlayTweenFinish receives only the instance and name.
		CallLuaEnd(0);
	}
}
