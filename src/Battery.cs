/*
 * Keeps one battery ratio in a static field that every instance shares. The ratio is read through
 * the static getter or the value property, and it is set by parsing the string given to
 * SetBatteryByAndroid.
 */
using UnityEngine;

public class Battery : MonoBehaviour{

    private static int m_CurBatteryRatio = 0;
    private static AndroidJavaClass m_jc;
    private static AndroidJavaObject m_jo;
    public static int GetCurBatteryRatio()
    {
        return m_CurBatteryRatio;
    }
    public int value
    {
        get
        {
            return m_CurBatteryRatio;
        }
    }
    void Awake()
    {
        m_jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
        m_jo = m_jc.GetStatic<AndroidJavaObject>("currentActivity"); 
    }

    void SetBatteryByAndroid(string str)
    {
        // int.Parse throws on empty or non-numeric text, which leaves the previous ratio in place;
        // the ratio stays 0 until the first update.
        m_CurBatteryRatio = int.Parse(str);
    }

    void OnDestroy()
    {
    }
}
