/*
 * Stores an integer and a string on a GameObject through a CustomData component, which is added
 * the first time either value is set. The getters return 0 or an empty string when the component
 * is absent.
 */
using UnityEngine;

public class CSGCObject{}

/// <summary>
/// 保存GameObject的自定义数据
/// </summary>
public class CustomData:MonoBehaviour{

     public int data;     //自定义数据
    
	public static void SetCustomData(GameObject go,int data) {
        CustomData cd = go.GetComponent<CustomData>();
        if (cd == null) {
            // Both setters share one component per object, so setting the string keeps any integer
            // already stored there, and setting the integer keeps the string.
            cd = go.AddComponent<CustomData>();
        }

        cd.data = data;
    }

    public static int GetCustomData(GameObject go) {
        CustomData cd = go.GetComponent<CustomData>();

        return (cd != null) ? cd.data : 0;
    }

    public string dataString;
    public static void SetCustomString(GameObject go, string dataString)
    {
        CustomData cd = go.GetComponent<CustomData>();
        if (cd == null)
        {
            cd = go.AddComponent<CustomData>();
        }

        cd.dataString = dataString;
    }

    public static string GetCustomString(GameObject go)
    {
        CustomData cd = go.GetComponent<CustomData>();

        return (cd != null) ? cd.dataString : string.Empty;
    }
}
