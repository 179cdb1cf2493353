/*
 * Panel script that finds its announcement label on Awake and drops the reference when destroyed.
 */
using UnityEngine;

public class UIPanelMaintenanceInfo : MonoBehaviour {

    public UILabel reason_text = null;
    
	// Use this for initialization
	void Awake () {
        ECUnityHelper.RequireChild(gameObject, out reason_text, "Widget", "Txt_Announcement");
    }
    
	void OnDestroy() {
		reason_text = null;
	}

	void Start () {
	
	}
}
