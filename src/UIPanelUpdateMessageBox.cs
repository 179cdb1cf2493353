using System;
using UnityEngine;

/// <summary>
/// The update message box (prefab ui/prefab/panel_updatemessagebox): message text and the
/// yes / no / cancel buttons.
/// </summary>
public class UIPanelUpdateMessageBox : MonoBehaviour
{
    public UILabel Txt_Message;

    private Action m_onYes;
    private Action m_onNo;

    public void EnabelYes()
    {
        throw new System.NotImplementedException("pending: [G]");
    }

    public void EnabelYesNO()
    {
        throw new System.NotImplementedException("pending: [G]");
    }

    public void EnableYesCancle()
    {
        throw new System.NotImplementedException("pending: [G]");
    }

    public void SetYesHandle(Action handle)
    {
        m_onYes = handle;
    }

    public void SetNoHandle(Action handle)
    {
        m_onNo = handle;
    }
}
