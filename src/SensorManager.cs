/*
 * Wraps a Java sensor class through static calls. Awake binds the class, and the public methods
 * start, stop and query motion. A comma-separated "x,y,z" string passed to SetMotionDataForAndroid
 * is parsed with invariant culture into a static vector that GetCurMotion returns.
 */
using UnityEngine;

public class SensorManager : MonoBehaviour
{
    private static Vector3 CurMotion = Vector3.zero;
    public static Vector3 GetCurMotion()
    {
        return CurMotion;
    }
    private static AndroidJavaClass m_jc; 
    public bool IsMotionAvailable()
    {
        return m_jc.CallStatic<bool>("IsMotionAvailable"); 
    }
    public void SetMotionUpdateInterval(float fInterval)
    {
    }
    public bool IsMotionActive()
    {
        return m_jc.CallStatic<bool>("IsMotionActive"); 
    }
    public void StartMotion()
    {
        m_jc.CallStatic("StartMotion");
    }
    public void StopMotion()
    {
        m_jc.CallStatic("StopMotion");
    }
	// Use this for initialization
    void Awake()
    {
        m_jc = new AndroidJavaClass("com.velvadex.fantasy.AngelicaSensorManager");
    }

	void OnDestroy () {
	
	}

    void SetMotionDataForAndroid(string data)
    {
        string[] values = data.Split(',');
        // Input with fewer than three fields is ignored; a parse failure throws after the earlier
        // components have already been updated.
        if (values.Length >= 3)
        {
            CurMotion.x = float.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture);
            CurMotion.y = float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
            CurMotion.z = float.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture);
        }
    }

}
