/*
 * Runs an on-screen virtual joystick and reports its press and release to Lua, and also lets tilt
 * or key input set the stick value. On a press, OnPress records where the touch began and moves
 * the joystick widgets there. OnPress and OnDrag then call UpdateJoyStickPos, which moves the
 * handle, rotates the direction arrow and stores a unit JoyStickValue. The Send methods raise the
 * C# events and then call the Lua global OnJoystickPress with a flag. Update sends the press again
 * every half second while input is held. The two reset methods recenter the handle and clear
 * IsPressed.
 */
using LuaInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIJoystick : MonoBehaviour
{
	public delegate void EventHandler ();

	public static UIJoystick instance;
	/// <summary>
	/// Largest distance the handle may sit from its parent's origin, in local units; JoyStickValue
	/// is taken after clamping to this.
	/// </summary>
	public float radius = 50f;
	public float fadeOutDelay = 0.2f;
	
	public Transform handle;
	public Transform dir;
	
	/// <summary>
	/// World point, with z set to 0, where the current press began; UpdateJoyStickPos measures the
	/// drag from here.
	/// </summary>
	public Vector3 userInitTouchPos;
	public  UIWidget[] widgetsToFade;

	public Transform JoyStickHandle;
	public Transform JoyStickbase;

    /// <summary>
    /// Copy of JoyStickValue taken just before a reset zeroes it, so the last direction can still
    /// be read after release.
    /// </summary>
    public Vector3 LastJoyStickValue;
	public Vector3 JoyStickValue;

    public bool IsPressed;
	
	/// <summary>
	/// Set once a drag, key or tilt movement occurs; Update resends the press only while it is set.
	/// </summary>
	bool bRealMoved = false;
	bool bKeyboardMoving = false;
    /// <summary>
    /// Decided on press and reused on release, so the ride button gets a matching Pressed and
    /// Normal pair.
    /// </summary>
    bool bCanRide = false;

    bool HostIsGliding = false;

    /// <summary>
    /// Time.time of the last press message, used by Update to space resends more than 0.5 s apart.
    /// </summary>
    float lastPressMsgSend = 0;

    /// <summary>
    /// Real time of the last press; a release within 0.2 s of it counts as a tap on the ride
    /// button.
    /// </summary>
    float lastPressTime = 0.0f;

	public event UIJoystick.EventHandler JoystickPress;
	public event UIJoystick.EventHandler JoystickRelease;

	void SendMsgJoystickPress()
	{
		if(JoystickPress != null)
			JoystickPress();
		// The Lua global is pushed before its argument, and Call(1) runs it with that one boolean.
		LuaDLL.lua_getglobal(wLua.L.L, "OnJoystickPress");
		LuaDLL.lua_pushboolean(wLua.L.L, true);
		wLua.L.Call(1);
        lastPressMsgSend = Time.time;
	}
	void SendMsgJoystickRelease()
	{
        if (JoystickRelease != null)
			JoystickRelease();
		// Same Lua global as the press, but passed false, and it does not touch lastPressMsgSend.
		LuaDLL.lua_getglobal(wLua.L.L, "OnJoystickPress");
		LuaDLL.lua_pushboolean(wLua.L.L, false);
		wLua.L.Call(1);
	}

	void Awake()
	{
		this.transform.localPosition = new Vector3(75, 75, 0);
		userInitTouchPos = Vector3.zero;
        IsPressed = false;

        // Sets HostIsGliding from the event payload; bool.Parse throws unless the text is true or
        // false, ignoring case.
        NativeLuaBridge.RegisterLuaEvent(10002, (data) =>
        {
            HostIsGliding = bool.Parse(data["host_is_gliding"].ToString());

        });
		
		instance = this;
	}

    void OnDestroy()
    {
        // Drops the handler so event 10002 no longer reaches this destroyed component.
        NativeLuaBridge.UnregisterLuaEvent(10002);
    }
	
	void Start()
	{
        UICamera.Raycast(UnityEngine.Vector3.zero);
		// Make sure the joystick gets faded in the beginning
		foreach (UIWidget w in widgetsToFade)
		{
			w.color = new Color(w.color.r,w.color.g,w.color.b,0.5f);
		}
		// The tween raises alpha to 1 after fadeOutDelay, so it runs after the SwitchJoyStickMode
		// call below has set alpha to 0.5.
		StartCoroutine(fadeOutJoystick());
		SwitchJoyStickMode( true );
	}

	void SetJoysitckToDefaultValue( bool asFixedJoyStick )
	{
        // Only fixed mode restores half alpha; with false the widgets stay at the alpha 0 set by
        // HideJoystickImmediately.
        if (asFixedJoyStick)
        {
            foreach (UIWidget w in widgetsToFade)
            {
                w.color = new Color(w.color.r, w.color.g, w.color.b, 0.5f);
            }

            ResetJoystickImmediate();

        }
	}
	
	public void SwitchJoyStickMode( bool FixedJoyStick )
	{
		// Hiding comes first, so only fixed mode makes the widgets visible again.
		HideJoystickImmediately();
		SetJoysitckToDefaultValue( FixedJoyStick );
	}
	
	IEnumerator fadeOutJoystick()
	{
		yield return new WaitForSeconds(fadeOutDelay);
		foreach (UIWidget widget in widgetsToFade)
		{
			Color lastColor = widget.color;
			Color newColor = lastColor;
			newColor.a = 1f;
			// Tweens each widget to full alpha over 0.5 s, keeping its colour.
			TweenColor.Begin(widget.gameObject, 0.5f, newColor).method = UITweener.Method.EaseOut;
		}
	}

	public void HideJoystickImmediately()
	{
		foreach (UIWidget w in widgetsToFade)
		{
			w.color = new Color(w.color.r, w.color.g, w.color.b, 0f);
		}
	}

    /// <summary>
    /// True only if Btn_Ride is active in the hierarchy and the last touch, converted to its
    /// parent's pixel space, lies inside its widget bounds; z is set to the bounds' centre z so
    /// depth never fails the test.
    /// </summary>
    bool CanClickRide()
    {
        Vector2 touchPos = UICamera.lastTouchPosition;
        GameObject rideBtn = LuaStatic.FindChild(gameObject, "Btn_Ride");
        if (!rideBtn.activeInHierarchy)
            return false;

        Vector2 pos = NGUIMath.ScreenToParentPixels(UICamera.lastTouchPosition, rideBtn.transform);
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(rideBtn.transform, true);
        Vector3 absolutePos = new Vector3(pos.x, pos.y, b.center.z);
        return b.Contains(absolutePos);
    }

	public void OnPress( bool pressed )
	{
        Vector2 touchPos = UICamera.lastTouchPosition;
		// Set even on release; there ResetJoystick clears it again when a handle exists.
		IsPressed = true;
        if (pressed)
		{
			lastPressTime = Time.realtimeSinceStartup;
		}

        if (pressed)
        {
            bCanRide = CanClickRide();
        }

        if (bCanRide)
        {
            GameObject go = LuaStatic.FindChild(gameObject, "Btn_Ride");
            UIButton btn = go.GetComponent<UIButton>();
            btn.SetState(pressed ? UIButtonColor.State.Pressed : UIButtonColor.State.Normal, false);
            // Example: a press at 10.00 s and a release at 10.15 s gives 0.15 < 0.2, so Lua is
            // called with (false, true).
            if (!pressed && (Time.realtimeSinceStartup - lastPressTime) < 0.2f)
            {
                LuaDLL.lua_getglobal(wLua.L.L, "OnJoystickPress");
                LuaDLL.lua_pushboolean(wLua.L.L, false);
                LuaDLL.lua_pushboolean(wLua.L.L, true);
                wLua.L.Call(2);
            }
        }
		
		bool bDragStart = false;
		if( handle != null ) 
		{
			if (pressed)
			{
				// Stops any pending fadeOutJoystick so its delayed tween does not run during this
				// press.
				StopAllCoroutines();

                Vector3 initTouchPos = Vector3.zero;

                Ray worldRay = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
                float distance = 0.0f;
                // A distance of 0 gives the ray origin, which is the touch point in world space.
                initTouchPos = worldRay.GetPoint(distance);
                initTouchPos.z = 0;
                
				userInitTouchPos = initTouchPos; // record initial touch point
                var msg = LuaStatic.FindChild(gameObject, "Btn_Ride");
                Transform tran = msg.transform;
                Vector3 vec = tran.InverseTransformPoint(initTouchPos);
				// Compares Btn_Ride's world position with the touch point in the button's local
				// space; a gap over 40 decides whether a press or a release message is sent below.
				if( (tran.position - vec).magnitude > 40 )
				{
					bDragStart = true;
				}

                foreach(var uiWidget in widgetsToFade)
				{
					
					Color lastColor = uiWidget.color;
					Color newColor = lastColor;
					newColor.a = 1f;
					TweenColor.Begin(uiWidget.gameObject, 0.1f, newColor).method = UITweener.Method.EaseIn;
					
					// Moves every faded widget under the finger so the joystick appears where the
					// touch began.
					uiWidget.transform.position = initTouchPos;
				}

				//fake drag
				UpdateJoyStickPos();
            }
			else
			{
				LastJoyStickValue = JoyStickValue;
				ResetJoystick();
			}
		}

        // Every release, and every press that is not flagged as a drag start, sends a release
        // message.
        if (pressed && bDragStart != false)
		{
			SendMsgJoystickPress();
            bRealMoved = true;
		}
		else
		{
			SendMsgJoystickRelease();
		}
        // Cleared after every press or release, so the first OnDrag of the next gesture sends a
        // press.
        bRealMoved = false;
	}
	
	void OnDrag( Vector2 delta )
	{
        // The press is sent only on the first drag after bRealMoved was cleared, not on every
        // drag.
        bool bwasRealMoved = bRealMoved;
		bRealMoved = true;
        UpdateJoyStickPos();
		if (IsPressed && bwasRealMoved == false)
		{
            SendMsgJoystickPress();
		}
	}

	/// <summary>
	/// Example with radius 50: the handle at local (80,60) has magnitude 100, is clamped to
	/// (40,30), divided to (0.8,0.6), and normalized to (0.8,0.6). A zero position gives a zero
	/// value.
	/// </summary>
	void UpdateJoyStickPos()
	{
		Ray worldRay = UICamera.currentCamera.ScreenPointToRay( UICamera.lastTouchPosition );
        float distance = 0.0f;
        Vector3 initTouchPos= worldRay.GetPoint(distance);
        Vector3 dragAmt = initTouchPos - userInitTouchPos;
        if (dragAmt.x != 0 || dragAmt.y != 0)
        {
            dragAmt = handle.transform.InverseTransformDirection(dragAmt);
            dragAmt.Scale(Vector3.one);
            dragAmt = handle.transform.TransformDirection(dragAmt);
            dragAmt.z = 0;
        }
			
		// This is our origo
		Vector3 newPos = userInitTouchPos + dragAmt;	
		// Keeps the handle's own z, so only x and y follow the touch.
		handle.position = new Vector3(newPos.x,newPos.y,handle.position.z);
		// We allow the joystick handle to drag outside of the draggable area, we restrict
		// its position when we calculate the joystick value
			
		Vector3 relPos = handle.localPosition;
		
		float angle = Vector3.Angle(Vector3.right,handle.localPosition);
		// Vector3.Angle gives 0 to 180 degrees; negating it below the x axis makes local (0,-10)
		// give -90 instead of 90.
		if (relPos.y < 0)
            angle = -angle;
			
		dir.localRotation = Quaternion.Euler(0,0,angle);
		
		float mag = handle.localPosition.magnitude;
		if (mag > radius)
		{
			handle.localPosition = Vector3.ClampMagnitude(handle.localPosition, radius);
		}
        Vector3 joystickValue = handle.localPosition / radius;

        JoyStickValue = Vector3.Normalize(joystickValue);
	}

    /// <summary>
    /// Tilt steers only while the host is gliding and a HostPlayer with ECObjectComponent exists.
    /// Example: acceleration x 0.3 gives (1,0,0), while x 0.05 counts as no movement.
    /// </summary>
    void HandleAccelerationInput()
    {
        var hostPlayer = GameObject.Find("HostPlayer");
        if (hostPlayer == null)
            return;

        ECObjectComponent ec = hostPlayer.GetComponent<ECObjectComponent>();
        if (ec == null)
            return;

        //只有苍鹰俯冲时,才允许用加速度计控制.
        if (HostIsGliding == false)
        {
            // Not gliding: a tilt or key gesture still in progress is ended, sending one release.
            if (bKeyboardMoving && IsPressed)
            {
                bRealMoved = false;
                bKeyboardMoving = false;
                LastJoyStickValue = JoyStickValue;
                ResetJoystick();
                SendMsgJoystickRelease();
            }
            return;
        }

        bool moved = false;
        Vector3 keyboardMoveNormalDir = Vector3.zero;
        var inputValue = Input.acceleration;

        if (inputValue.x > 0.1f)
        {
            keyboardMoveNormalDir += Vector3.right;
            moved = true;
        }
        else if (Input.acceleration.x < -0.1f)
        {
            keyboardMoveNormalDir -= Vector3.right;
            moved = true;
        }

        if (moved)
        {
            // No press is sent here; setting IsPressed and bRealMoved lets Update's throttled
            // resend send it.
            bKeyboardMoving = true;
            IsPressed = true;
            bRealMoved = true;
            JoyStickValue = keyboardMoveNormalDir;
        }
        else
        {
            if (bKeyboardMoving && IsPressed)
            {
                bRealMoved = false;
                bKeyboardMoving = false;
                LastJoyStickValue = JoyStickValue;
                ResetJoystick();
                SendMsgJoystickRelease();
            }
        }
    }

    void HandleKeyboardInput()
    {
        bool moved = false;
        Vector3 keyboardMoveNormalDir = Vector3.zero;

        // Skips all key handling while an IME composition is on, so typing does not move the
        // player.
        bool isInput = Input.imeCompositionMode == IMECompositionMode.On;

        if (isInput)
            return;

        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            keyboardMoveNormalDir += Vector3.up;
            moved = true;
        }
        if ( Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            keyboardMoveNormalDir -= Vector3.right;
            moved = true;
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            keyboardMoveNormalDir -= Vector3.up;
            moved = true;
        }
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            keyboardMoveNormalDir += Vector3.right;
            moved = true;
        }

        // Opposite keys cancel out, so W with S still counts as movement but gives a zero value.
        // Diagonals are not normalized: W with D gives (1,1,0).
        if (moved)
        {
            bKeyboardMoving = true;
            IsPressed = true;
            bRealMoved = true;
            JoyStickValue = keyboardMoveNormalDir;
        }
        else
        {
            if (bKeyboardMoving && IsPressed)
            {
                bRealMoved = false;
                bKeyboardMoving = false;
                LastJoyStickValue = JoyStickValue;
                ResetJoystick();
                SendMsgJoystickRelease();
            }
        }
    }

    void Update()
    {
        HandleAccelerationInput();
        // Example: with the last send at 3.0 s, the next press goes out on the first frame after
        // 3.5 s.
        if (IsPressed && bRealMoved && (Time.time - lastPressMsgSend) > 0.5f)
            SendMsgJoystickPress();
    }

    /// <summary>
    /// Lets other code run the same per-frame step when Unity is not calling Update.
    /// </summary>
    public void UpdateWhenInactive()
    {
        Update();
    }

    void FixedUpdate()
    {

    }

	void ResetJoystick()
	{
		// The joystick is automatically self centering
		handle.localPosition = new Vector3(0f, 0f, handle.position.z);
		JoyStickValue = Vector3.zero;
        IsPressed = false;

        // Starts the alpha tween only on an active, enabled component, because StartCoroutine
        // cannot run on an inactive object.
        if (isActiveAndEnabled)
        {
            StartCoroutine(fadeOutJoystick());
        }
	}

	void ResetJoystickImmediate()
	{
		// Without a handle nothing is reset, IsPressed included.
		if (handle == null)
			return;
		
		handle.localPosition = new Vector3(0f, 0f, handle.position.z);
		JoyStickValue = Vector3.zero;
		
		// A release is sent only if a press is active, so repeated calls send at most one release.
		if (IsPressed) {
			SendMsgJoystickRelease();
			IsPressed = false;
		}
		
		IsPressed = false;
	}

	public void Disable()
	{
        gameObject.SetActive(false);
	}

	public void OnDisable()
	{
		// Disabling the object, for example through Disable, ends any active press with a release
		// message.
		ResetJoystickImmediate();
	}
}
