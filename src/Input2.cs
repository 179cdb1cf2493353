using UnityEngine;

/// <summary>
/// The game's input front: keys, mouse and touches from UnityEngine.Input, or the touches of
/// Win8TouchInput when isWin8 is set (Touch2 reads the matching source), and the motion sensor.
/// Touch2 and Touch3 are in Input2.cs.
/// </summary>
public static class Input2
{
    public static bool isWin8 = false;

    public static bool GetKey(KeyCode key)
    {
        return Input.GetKey(key);
    }

    public static bool GetKeyDown(KeyCode key)
    {
        return Input.GetKeyDown(key);
    }

    public static bool GetMouseButton(int button)
    {
        return Input.GetMouseButton(button);
    }

    public static bool GetMouseButtonDown(int button)
    {
        return Input.GetMouseButtonDown(button);
    }

    public static bool GetMouseButtonUp(int button)
    {
        return Input.GetMouseButtonUp(button);
    }

    public static Vector3 mousePosition
    {
        get { return Input.mousePosition; }
    }

    public static int touchCount
    {
        get { return isWin8 ? Win8TouchInput.touchCount : Input.touchCount; }
    }

    public static Touch2 GetTouch(int index)
    {
        Touch2 touch2 = default(Touch2);
        if (isWin8)
            touch2.win8Touch = Win8TouchInput.GetTouch(index);
        else
            touch2.touch = Input.GetTouch(index);
        return touch2;
    }

    /// <summary>
    /// The device motion as yaw (x), pitch (y) and roll (z), as the Android side last sent it to
    /// SensorManager.
    /// </summary>
    public static Vector3 motion
    {
        get { return SensorManager.GetCurMotion(); }
    }

    // The scene's SensorManager (the Android motion sensor); without one there is no motion.
    private static SensorManager Sensor
    {
        get { return Object.FindObjectOfType<SensorManager>(); }
    }

    public static bool IsMotionAvailable()
    {
        SensorManager sensor = Sensor;
        return sensor != null && sensor.IsMotionAvailable();
    }

    public static bool IsMotionActive()
    {
        SensorManager sensor = Sensor;
        return sensor != null && sensor.IsMotionActive();
    }

    public static void StartMotion()
    {
        SensorManager sensor = Sensor;
        if (sensor != null)
            sensor.StartMotion();
    }

    public static void StopMotion()
    {
        SensorManager sensor = Sensor;
        if (sensor != null)
            sensor.StopMotion();
    }

    public static void SetMotionUpdateInterval(float fInterval)
    {
        SensorManager sensor = Sensor;
        if (sensor != null)
            sensor.SetMotionUpdateInterval(fInterval);
    }
}
