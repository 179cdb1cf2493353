/*
 * On Start, finds Img_Char under UI Root(2D)/Charactor/SubPanel_Char and shows pic through its
 * UITexture. Each lookup step throws if the named object is missing.
 */
using UnityEngine;

public class RTT : MonoBehaviour {

    public RenderTexture pic;

    GameObject go;
    GameObject root;


    // Use this for initialization
    void Start()
    {

        //寻找对应位置
        root = GameObject.Find("UI Root(2D)");

        
        GameObject panel = root.transform.Find("Charactor").gameObject;
        GameObject subPanel = panel.transform.Find("SubPanel_Char").gameObject;
        go = subPanel.transform.FindChild("Img_Char").gameObject;
        go.GetComponent<UITexture>().mainTexture = pic;


        //SubPanel_Char/Img_Char


    }
	

}
