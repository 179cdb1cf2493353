/*
 * Handles per-frame input for the main game view. Tick runs touch, keyboard and scroll handling in
 * that order, then updates the joystick if it exists but is inactive. A one-finger drag rotates
 * the camera, and a finished unmoved tap raycasts from the screen point and reports a ground,
 * object or sky click to Lua globals or to an ECObjectComponent. Two fingers moving in different
 * directions zoom by the change in their distance. Keys added through RegisterKeyboardCheck are
 * reported to Lua, but only on Windows.
 */
using UnityEngine;

public class ECHPInputFilter : ECInputFilter { /*  角色点击移动输入过滤组件  */
  /// <summary>
  /// Holds the Time.time of the last ground tap. A ground tap less than 0.35 s after it counts as a
  /// double click: taps at 10.00 and 10.20 give 0.20 &lt; 0.35.
  /// </summary>
  private float m_fTouchBeganTime;

  public ECHPInputFilter(ECInputCtrl ctrl) : base(e_InputFilter_Type.INPUTFILTER_TYPE_HP, ctrl) { /* 构造函数 */
  }
  /// <summary>
  /// Set to true by a two-finger gesture frame and cleared only when the touch count reaches zero,
  /// so the one-finger path stays off until every finger lifts.
  /// </summary>
  private bool m_incameractrl;
  /// <summary>
  /// Key codes polled each frame by UpdateKeyboardInput; RegisterKeyboardCheck keeps them unique.
  /// </summary>
  private System.Collections.Generic.List<int> m_winListenKeyCodes = new System.Collections.Generic.List<int>(); // 监听按键
  public void RegisterKeyboardCheck(int keyCode) {
    if (m_winListenKeyCodes.IndexOf(keyCode) < 0) {
      m_winListenKeyCodes.Add(keyCode);
    }
  }
  /// <summary>
  /// The end is exclusive: (10, 13) adds 10, 11 and 12, and nothing is added when sKeyCode &gt;=
  /// eKeyCode.
  /// </summary>
  public void RegisterKeyboardRangeCheck(int sKeyCode, int eKeyCode) {
    for (int keyCode = sKeyCode; keyCode < eKeyCode; keyCode++) {
      RegisterKeyboardCheck(keyCode);
    }
  }


  private void UpdateToHandleInput() {
    MainCamera mainCam = ECGameInst.Instance.MainCamera;

    if (Ctrl.TouchCount == 0) {
      if (m_incameractrl) {
        m_incameractrl = false;
      }

      // Manual camera control ends once, on the first frame with no touches after a frame that had
      // some.
      if (Ctrl.LastTouchCount > 0) {
        mainCam.EndManualControl();
      }
    }
    else // Ctrl.TouchCount >= 1
    {
      // 旋转镜头
      if (Ctrl.TouchCount == 1 && !m_incameractrl) {
        TouchState state = Ctrl.TouchStates[0]; // 获得当前点击的手指id
        Vector2 pos = state.ThisTouch.position;
        Vector3 pos3 = new Vector3(pos.x, pos.y); // 屏幕位置坐标

        if (state.HasMoved == false &&
             state.ThisTouch.phase == TouchPhase.Began) {
          mainCam.OnGestureYawPitch(GESTURE_STATE.BEGIN, 0.0f, 0.0f);
        }
        // A drag frame is one where the finger has moved since its Began frame. The delta runs
        // from last frame's position to this one, and Y is negated for pitch. On the login camera
        // the raw deltas go to Lua instead.
        if (state.ThisTouch.phase != TouchPhase.Began && state.HasMoved == true &&
             state.BeginTouch.phase == TouchPhase.Began) {
          float deltaX = state.ThisTouch.position.x - state.LastTouch.position.x;
          float deltaY = state.ThisTouch.position.y - state.LastTouch.position.y;
          if (mainCam.IsLoginCam) {
            LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "OnLoginDragOne");
            LuaInterface.LuaDLL.lua_pushnumber(wLua.L.L, deltaX);
            LuaInterface.LuaDLL.lua_pushnumber(wLua.L.L, deltaY);
            wLua.L.Call(2);
          }
          else if(deltaX != 0 || deltaY != 0) {
            mainCam.OnGestureYawPitch(GESTURE_STATE.CHANGE, deltaX, -deltaY);
          }
        }
        else if (Cam)
        {
          // Taps are handled only on frames that are not drag frames and while Camera.main exists.
          // A tap counts when the finger lifts without having moved.
          RaycastHit hit = new RaycastHit();
          Ray ray = Cam.ScreenPointToRay(pos3);
          if (state.HasMoved == false &&
               state.ThisTouch.phase == TouchPhase.Ended &&
               state.BeginTouch.phase == TouchPhase.Began) {
            if (Physics.Raycast(ray, out hit)) {
              Collider coll = hit.collider;
              if (coll != null) {
                // Layers 8 and 9 go to the ground handlers. Any other collider goes to the nearest
                // ECObjectComponent among its parents, or else to Lua with the object, its layer
                // and the hit point.
                if (coll.gameObject.layer == 8 || coll.gameObject.layer == 9) {
                  // terrain
                  if ((Time.time - m_fTouchBeganTime) < 0.35f) {
                    Vector3 hitPos = hit.point;
                    LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "OnDblClkGround");
                    LuaInterface.LuaStatic.WriteVector3ToLua(wLua.L.L, hitPos);
                    wLua.L.Call(1);
                  }
                  else
                  {
                    Vector3 hitPos = hit.point;
                    LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "OnClickGround");
                    LuaInterface.LuaStatic.WriteVector3ToLua(wLua.L.L, hitPos);
                    wLua.L.Call(1);
                  }
                  // The time is stamped after either ground handler, so a third quick tap after a
                  // double click also counts as a double click.
                  m_fTouchBeganTime = Time.time;
                }
                else
                {
                  ECObjectComponent raycastComponent = coll.gameObject.GetComponentInParent<ECObjectComponent>();
                  if (raycastComponent != null) {
                    raycastComponent.OnClick();
                  }
                  else
                  {
                    Vector3 hitPos = hit.point;
                    LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "OnClickUserObject");
                    LuaInterface.LuaStatic.addGameObject2Lua(wLua.L.L, coll.gameObject, "GameObject");
                    LuaInterface.LuaDLL.lua_pushinteger(wLua.L.L, coll.gameObject.layer);
                    LuaInterface.LuaStatic.WriteVector3ToLua(wLua.L.L, hitPos);
                    wLua.L.Call(3);
                  }
                }
              }
            }
            else
            {
              // This runs for a completed tap whose raycast hits no collider.
              LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "OnClickSky");
              wLua.L.Call(0);
            }
          }
        }
      }
      // 缩放镜头
      else if (Ctrl.TouchCount >= 2) {
        TouchState state = Ctrl.TouchStates[0]; // 获得当前点击的手指id
        TouchState state2 = Ctrl.TouchStates[1]; // 获得当前点击的手指id
        // Frames where either finger is on its Began frame are skipped, and m_incameractrl is left
        // unchanged on them.
        if (state.ThisTouch.phase != UnityEngine.TouchPhase.Began &&
              state2.ThisTouch.phase != UnityEngine.TouchPhase.Began) {
          Vector2 tempFirstDir = (state.ThisTouch.position - state.LastTouch.position);
          Vector2 firstDir = tempFirstDir.normalized;
          Vector2 tempSecDir = (state2.ThisTouch.position - state2.LastTouch.position);
          Vector2 secDir = tempSecDir.normalized;

          //先计算出上一次两点之间的距离（注意这里是两个向量相减，得到的结果是一个向量，所以要取出大小）
          float str1;
          Vector2 temp1 = state2.LastTouch.position - state.LastTouch.position;
          str1 = temp1.magnitude;
          //再计算出这一次两点之间的距离；
          float strTemp = (state2.ThisTouch.position - state.ThisTouch.position).magnitude;
          // The value is positive when the fingers move closer. For fingers 300 px apart last
          // frame and 250 now on a 1920 x 1080 screen, str = 50, which is past the 10 px dead
          // zone, so deltaZoom = 50 / 1920 ≈ 0.026.
          float str = str1 - strTemp;
          int iFirstDir = judgeDir(firstDir);
          int iSecondDir = judgeDir(secDir);
          // Fingers moving the same way are not treated as a pinch and leave the zoom unchanged.
          // This includes both fingers having no clear direction (-1).
          if (iFirstDir == iSecondDir) {
          }
          else if (str > 10 || str < -10) {
            float deltaZoom = str / ((Screen.width <= Screen.height ? Screen.height : Screen.width));
          	mainCam.OnGestureZoom(GESTURE_STATE.CHANGE, deltaZoom);
          }
          // This is set whether or not zoom was applied, so rotation and taps are blocked until
          // every finger lifts.
          m_incameractrl = true; // 缩放后相机状态设置为真
        }
      }
    }
  }
  /// <summary>
  /// Maps a normalized direction to 0 right, 2 left, 1 up or 3 down, and to -1 when no component
  /// passes 0.7. X is tested first, so (0.707, 0.707) gives 0, and a zero vector gives -1.
  /// </summary>
  private int judgeDir(Vector2 dir) {
    if (dir.x > (0.7f)) {
      return 0; /* 向右 */
    }
    else if (dir.x < (-0.7f)) {
      return 2; /* 向左 */
    }
    else if (dir.y > (0.7f)) {
      return 1; /* 向上 */
    }
    else if (dir.y < (-0.7f)) {
      return 3; /* 向下 */
    }
    return -1;
  }

  private void UpdateKeyboardInput() {
    bool bAlt = false;
    bool bShift = false;
    bool bCtrl = false;

    bool bIME = Input.imeCompositionMode == IMECompositionMode.On;
    // PageUp and PageDown zoom by a fixed 0.1 each frame they are held. While either is held, the
    // listened keys are not polled.
    if (Input.GetKey(KeyCode.PageUp))
      MainCamera.s_OnGestureZoom(GESTURE_STATE.CHANGE, -0.1f);
    else if (Input.GetKey(KeyCode.PageDown))
      MainCamera.s_OnGestureZoom(GESTURE_STATE.CHANGE, 0.1f);
    else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
      // Listened keys are skipped while IME composition is on. The modifier states are read once
      // per frame and shared by all keys.
      if (!bIME)
      {
        // 注册键盘事件
        bAlt = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
        bShift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        bCtrl = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        for (int i = 0, list_length = m_winListenKeyCodes.Count; i < list_length; i++) {
          KeyCode keyValue = (KeyCode)m_winListenKeyCodes[i];
          if (Input.GetKeyDown(keyValue)) {
            CallLuaKeyboard((int)keyValue, true, bAlt, bShift, bCtrl);
          }
          if (Input.GetKeyUp(keyValue)) {
            CallLuaKeyboard((int)keyValue, false, bAlt, bShift, bCtrl);
          }
        }
      }
    }
  }

  private void CallLuaKeyboard(int k, bool press,
                                                      bool altPress, bool shiftPress, bool ctrlPress) {
    // The Lua function is pushed first, then five arguments in this order; Call(5) must match that
    // count.
    LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "OnKeyboard");
    LuaInterface.LuaDLL.lua_pushinteger(wLua.L.L, k);
    LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, press);
    LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, altPress);
    LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, shiftPress);
    LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, ctrlPress);
    wLua.L.Call(5);
  }

  private void UpdateMouseScrollInput() {
    float mouseScroll = Input.GetAxis("Mouse ScrollWheel");
    if (mouseScroll != 0)
      MainCamera.s_OnGestureZoom(GESTURE_STATE.CHANGE, -mouseScroll);
  }

  public override bool Tick(float fDeltaTime) {
    // Stops if the base filter declines the tick; the ECInputFilter base returns true.
    if (!base.Tick(fDeltaTime))
      return false;

    UpdateToHandleInput();
    UpdateKeyboardInput();
    UpdateMouseScrollInput();
    // 虚拟摇杆
    if (UIJoystick.instance != null &&
      !UIJoystick.instance.isActiveAndEnabled) {
      UIJoystick.instance.UpdateWhenInactive();
    }
    return true;
  }
}
