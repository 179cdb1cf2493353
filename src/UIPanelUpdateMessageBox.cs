using System;
using UnityEngine;

/// <summary>
/// The update message box (prefab ui/prefab/panel_updatemessagebox): message text Widget/Txt_Message
/// and the buttons Widget/Btn_Yes, Btn_No, Btn_Cancel. A button hides the box, calls its handler
/// (yes, or no for both No and Cancel) and destroys the box. With no button enabled the box stays.
/// </summary>
public class UIPanelUpdateMessageBox : MonoBehaviour
{
    public UILabel Txt_Message;

    private Action m_onYes;
    private Action m_onNo;

    private GameObject m_btnYes;
    private GameObject m_btnNo;
    private GameObject m_btnCancel;

    void Awake()
    {
        ECUnityHelper.RequireChild(gameObject, out Txt_Message, "Widget", "Txt_Message");
        m_btnYes = BindButton("Btn_Yes", () => Answer(m_onYes));
        m_btnNo = BindButton("Btn_No", () => Answer(m_onNo));
        m_btnCancel = BindButton("Btn_Cancel", () => Answer(m_onNo));
        ShowButtons(false, false, false);
    }

    private GameObject BindButton(string name, EventDelegate.Callback onClick)
    {
        UIButton button;
        ECUnityHelper.RequireChild(gameObject, out button, "Widget", name);
        if (button == null)
        {
            return null;
        }
        EventDelegate.Add(button.onClick, onClick);
        return button.gameObject;
    }

    private void ShowButtons(bool yes, bool no, bool cancel)
    {
        if (m_btnYes != null) m_btnYes.SetActive(yes);
        if (m_btnNo != null) m_btnNo.SetActive(no);
        if (m_btnCancel != null) m_btnCancel.SetActive(cancel);
    }

    private void Answer(Action handle)
    {
        gameObject.SetActive(false);
        if (handle != null)
        {
            handle();
        }
        ECUpdateUIManagerInstance.Value.DestroyDialog(gameObject);
    }

    public void EnabelYes()
    {
        ShowButtons(true, false, false);
    }

    public void EnabelYesNO()
    {
        ShowButtons(true, true, false);
    }

    public void EnableYesCancle()
    {
        ShowButtons(true, false, true);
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
