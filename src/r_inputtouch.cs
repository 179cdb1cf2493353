/*
 * Collects up to five touches per frame that are not over UI into a fixed array of TouchState
 * slots. Init must run first to allocate the slots. Tick then saves the previous count and refills
 * the slots from index 0. When the first touch begins, it calls the Lua global OnClickScreen with
 * its position.
 */
using UnityEngine;

public class r_inputtouch {

	public const int MaxTouchCount = 5;

	private int m_iLastTouchCount;
	private int m_iTouchCount;
	private bool m_bHasMouseTouch;
	private Touch3 m_mouseTouch3;
	
	public TouchState[] TouchStates = new TouchState[MaxTouchCount];
	public int LastTouchCount {
		get {
			return m_iLastTouchCount;
		}
		set {
			m_iLastTouchCount = value;
		}
	}
	
	public int TouchCount {
		get {
			return m_iTouchCount;
		}
		set {
			// Capped at MaxTouchCount; there is no lower bound.
			m_iTouchCount = (value > MaxTouchCount) ? MaxTouchCount : value;
		}
	}
	
	public bool Init() {
		for (int i = 0; i < MaxTouchCount; ++i) {
			TouchStates[i] = new TouchState();
		}
		
		return true;
	}
	
	public bool Tick(float fDeltaTime) {
		bool res = true;
		
		if (!TickTouchStates(fDeltaTime)) {
			res = false;
		}
		
		return res;
	}
	
	private void UpdateMouseTouch() {
		// The mouse counts only when the cursor is off UI and a button is held or released this
		// frame. The phase is Began on the press frame, Ended on the release frame, and Moved
		// otherwise.
		m_bHasMouseTouch = (!UICamera.isTouchHitUI(-1) && (Input2.GetMouseButton(0) || Input2.GetMouseButtonUp(0) || Input2.GetMouseButton(1) || Input2.GetMouseButtonUp(1)));
		if (!m_bHasMouseTouch) { return; }
	
		m_mouseTouch3.isMoushTouch = true;
		m_mouseTouch3.mouseTouch.fingerId = -1;
		m_mouseTouch3.mouseTouch.position = new Vector2(Input2.mousePosition.x, Input2.mousePosition.y);
		if (Input2.GetMouseButtonDown(0) || Input2.GetMouseButtonDown(1))
		{
			m_mouseTouch3.mouseTouch.phase = TouchPhase.Began;
		}
		else if (Input2.GetMouseButtonUp(0) || Input2.GetMouseButtonUp(1))
		{
			m_mouseTouch3.mouseTouch.phase = TouchPhase.Ended;
		}
		else
		{
			m_mouseTouch3.mouseTouch.phase = TouchPhase.Moved;
		}
	}
	
	private bool TickTouchStates(float fDeltaTime) {
		LastTouchCount = TouchCount;
		TouchCount = 0;
		
		// Touches over UI are skipped and take no slot, so a slot index can differ from the input
		// index; the loop stops once five slots are filled.
		for (int i = 0, t = Input2.touchCount; i < t; ++i) {
			if (TouchCount >= MaxTouchCount) { break; }
			
			Touch2 touch2 = Input2.GetTouch(i);
			TouchPhase touchPhase = touch2.phase;
			if (UICamera.isTouchHitUI(touch2.fingerId)) { continue; }
			
			Vector2 bgn_pos;
			// Only raw input index 0 can fire OnClickScreen, and not when it is over UI, since
			// that test ran first.
			if (i == 0 && touchPhase == TouchPhase.Began)
			{
				bgn_pos = touch2.position;
				LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "OnClickScreen");
				LuaInterface.LuaStatic.WriteVector2ToLua(wLua.L.L, bgn_pos);
				wLua.L.Call(1);
			}
			
			Touch3 touch3 = default(Touch3);
			touch3.touch2 = touch2;
			touch3.ForceEndState = false;
			
			// Slots are chosen by order among accepted touches, not by fingerId, so a finger may
			// land in a different slot if an earlier touch is dropped.
			TouchStates[TouchCount].Switch();
			TouchStates[TouchCount].ThisTouch = touch3;
			TouchStates[TouchCount].Update();
			
			TouchCount += 1;
		}
		
		return true;
	}
}
