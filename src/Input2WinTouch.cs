/*
 * Touch source that Input2 reads when its isWin8 flag is set. The private Win8Touch_ functions
 * report success and zero touches and leave a passed touch unchanged. So touchCount is 0, touches
 * is empty and GetTouch yields a default Win8Touch.
 */
using UnityEngine;



public class Win8TouchInput : object
{
  private static bool Win8Touch_Init(int iRunTimeType, bool bEnableMouseInPointer, int iGameViewWndIdx)
  {
    return true;
  }

  private static bool Win8Touch_Release()
  {
    return true;
  }

  private static bool Win8Touch_Update()
  {
    return true;
  }

  private static int Win8Touch_GetTouchCount()
  {
    return 0;
  }

  private static bool Win8Touch_GetTouch(int iIndex, ref Win8Touch win8Touch)
  {
    return true;
  }

  public static bool Init()
  {
    int iRunTimeType = -1;
    int iGameViewWndIdx = -1;

    // Editor platforms use runtime type 0 and window index 4, and player platforms use 1 and 0.
    // Any other platform logs an error, and Init returns false without initialising.
    switch (Application.platform)
    {
      case RuntimePlatform.OSXEditor:
      case RuntimePlatform.WindowsEditor:
        iRunTimeType = 0;
        iGameViewWndIdx = 4;
        break;

      case RuntimePlatform.OSXPlayer:
      case RuntimePlatform.WindowsPlayer:
      case RuntimePlatform.IPhonePlayer:
      case RuntimePlatform.Android:
        iRunTimeType = 1;
        iGameViewWndIdx = 0;
        break;

      default:
        Debug.LogError("Bad runtime platform!");
        return false;
    }

    bool bEnableMouseInPointer = false;

    return Win8Touch_Init(iRunTimeType, bEnableMouseInPointer, iGameViewWndIdx);
  }

  public static bool Release()
  {
    return Win8Touch_Release();
  }

  public static bool Update()
  {
    return Win8Touch_Update();
  }

  public static int touchCount { get { return Win8Touch_GetTouchCount(); } }

  public static Win8Touch[] touches
  {
    get
    {
      int iTouchCount = touchCount;
      Win8Touch[] touches = new Win8Touch[iTouchCount];

      for (int iTouchIndex = 0; iTouchIndex < iTouchCount; ++iTouchIndex)
      {
        // A failed read is logged and its slot keeps the default Win8Touch, so the array length
        // always equals the count read at the start.
        if (!Win8Touch_GetTouch(
          iTouchIndex, ref touches[iTouchIndex]))
          Debug.LogError("Win8Touch_GetTouch error!");
      }

      return touches;
    }
  }

  public static Win8Touch GetTouch(int index)
  {
    Win8Touch win8Touch = new Win8Touch();

    // On failure the default touch is still returned after the log entry.
    if (!Win8Touch_GetTouch(index, ref win8Touch))
      Debug.LogError("Win8Touch_GetTouch error!");

    return win8Touch;
  }
}
