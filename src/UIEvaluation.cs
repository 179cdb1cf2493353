/*
 * Uses a process-wide static flag to switch objects on or off when a component starts. When the
 * flag is on, Start shows or hides the listed objects, or this object if the list is empty, and
 * moves them to layer 5 when shown or layer 31 when hidden.
 */
using UnityEngine;
public class UIEvaluation : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance; it must be set before an instance's Start runs, since later
    /// changes are not applied to instances that have already started.
    /// </summary>
    static bool m_EvaluationMode = false;

    public static bool EvaluationMode
    {
        get { return m_EvaluationMode; }
        set { m_EvaluationMode = value; }
    }

    public bool show = false;
    public GameObject[] objects;
	
	void Start(){
        if (m_EvaluationMode)
        {
            if (objects != null && objects.Length > 0)
            {
                foreach (GameObject obj in objects)
                {
                    if (obj != null)
                    {
                        SetObjectShow(obj,show);
                    }
                }
            }
            else
            {
                // An empty or missing list falls back to the object this component is on.
                SetObjectShow(gameObject, show);
            }
        }
	}

    void SetObjectShow(GameObject obj, bool bShow)
    {
        obj.SetActive(bShow);
        if (bShow)
            obj.layer = 5;
        else
            obj.layer = 31;
    }
}
