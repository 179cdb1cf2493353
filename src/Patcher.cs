/*
 * Update dialogs run as coroutines. Each helper builds a dialog from a prefab through
 * ECUpdateUIManagerInstance, attaches an UpdateMsgBoxSleepControl so the device stays awake for a
 * while, and wires button clicks to closures. It then yields once per frame until a choice is
 * made. Results come back through a caller-supplied ReturnTuple, so the caller must iterate the
 * returned IEnumerable to completion before reading value_0. UpdateMessageBox.Show returns the
 * panel at once, and Pop wraps Show and waits until the panel's GameObject is inactive or
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//提示用户是否下载更新的对话框
public class UpdateChooseBox
{
    /// <summary>
    /// Result of ChooseYYBUpdateStyle; None is the value held until one of the two type buttons is
    /// clicked.
    /// </summary>
    public enum YYBUpdateStyle
    {
        None,
        InGame,
        PopYYB
    }

    /// <summary>
    /// Shows the yes/no group of the shared update-choice prefab with the given title and text;
    /// once the coroutine has finished, result.value_0 is true only if Btn_Yes was clicked.
    /// </summary>
    public static IEnumerable ChooseWhetherUpdate(string title, string content, ReturnTuple<bool> result)
    {
        string prefabName = "ui/prefab/panel_updatechoose";

        GameObject dialog = ECUpdateUIManagerInstance.Value.CreateDialog(prefabName);
        // Keeps the device awake for 30 seconds at priority 30000; the three-argument overload
        // reuses that priority for the later can-sleep controller too.
        UpdateMsgBoxSleepControl.AddSleepControl(dialog.gameObject, 30, 30000);
        var Group_UpdateTypeChoose = ECUnityHelper.FindChild(dialog, "Widget", "Group_UpdateTypeChoose");
        // Both groups live in the same prefab, so the type-choice group is hidden and only the
        // yes/no group shows.
        Group_UpdateTypeChoose.SetActive(false);
        var Group_UpdateChoose = ECUnityHelper.FindChild(dialog, "Widget", "Group_UpdateChoose");
        Group_UpdateChoose.SetActive(true);
        ECUnityHelper.FindChild(Group_UpdateChoose, "Scroll View", "Txt_UpdateMessageTitle").GetComponent<UILabel>().text = title;
        ECUnityHelper.FindChild(Group_UpdateChoose, "Scroll View", "Txt_UpdateMessage").GetComponent<UILabel>().text = content;
        bool hasChoose = false;
        // Reset before waiting so a reused tuple never carries an earlier answer.
        result.value_0 = false;
        EventDelegate.Add(ECUnityHelper.FindChild(Group_UpdateChoose, "Btn_Yes").GetComponent<UIButton>().onClick, () =>
        {
            hasChoose = true;
            result.value_0 = true;
        });
        EventDelegate.Add(ECUnityHelper.FindChild(Group_UpdateChoose, "Btn_No").GetComponent<UIButton>().onClick, () =>
        {
            hasChoose = true;
            result.value_0 = false;
        });
        // Polls once per frame; the click closures set hasChoose from the UI event, so the dialog
        // is destroyed on the next resume after a click.
        while (!hasChoose)
        {
            yield return null;
        }
        ECUpdateUIManagerInstance.Value.DestroyDialog(dialog);
    }

    /// <summary>
    /// Same flow as ChooseWhetherUpdate but shows the type-choice group: Btn_Type01 gives InGame
    /// and Btn_Type02 gives PopYYB.
    /// </summary>
    public static IEnumerable ChooseYYBUpdateStyle(ReturnTuple<YYBUpdateStyle> result)
    {
        string prefabName = "ui/prefab/panel_updatechoose";

        GameObject dialog = ECUpdateUIManagerInstance.Value.CreateDialog(prefabName);
        UpdateMsgBoxSleepControl.AddSleepControl(dialog.gameObject, 30, 30000);
        var Group_UpdateChoose = ECUnityHelper.FindChild(dialog, "Widget", "Group_UpdateChoose");
        Group_UpdateChoose.SetActive(false);
        var Group_UpdateTypeChoose = ECUnityHelper.FindChild(dialog, "Widget", "Group_UpdateTypeChoose");
        Group_UpdateTypeChoose.SetActive(true);
        bool hasChoose = false;
        result.value_0 = YYBUpdateStyle.None;
        EventDelegate.Add(ECUnityHelper.FindChild(Group_UpdateTypeChoose, "Btn_Type01").GetComponent<UIButton>().onClick,
        () =>
        {
            hasChoose = true;
            result.value_0 = YYBUpdateStyle.InGame;
        });
        EventDelegate.Add(ECUnityHelper.FindChild(Group_UpdateTypeChoose, "Btn_Type02").GetComponent<UIButton>().onClick,
        () =>
        {
            hasChoose = true;
            result.value_0 = YYBUpdateStyle.PopYYB;
        });

        while (!hasChoose)
        {
            yield return null;
        }

        ECUpdateUIManagerInstance.Value.DestroyDialog(dialog);
    }
}

/// <summary>
/// 类似 CLR 里的 MessageBox 
/// </summary>
public class UpdateMessageBox
{
    public enum MessageBoxResult
    {
        None,
        OK,
        YES,
        NO,
        CANCEL,
    }

    public enum MessageBoxType
    {
        None,
        OK,
        YES_NO,
        OK_CANCEL,
    }

    public static UIPanelUpdateMessageBox Show(string message)
    {
        return Show(message, MessageBoxType.OK);
    }

    public static UIPanelUpdateMessageBox Show(string message, MessageBoxType type)
    {
        return Show(message, type, null);
    }

    /// <summary>
    /// Creates the panel and enables the buttons for the given type. When a callback is given, each
    /// button is mapped to a result: OK gives OK, YES_NO gives YES or NO, and OK_CANCEL gives OK or
    /// CANCEL. Returns null if the dialog can't be created, and a type of None enables no buttons.
    /// Returns without waiting.
    /// </summary>
    public static UIPanelUpdateMessageBox Show(string message, MessageBoxType type, System.Action<MessageBoxResult> callback)
    {
        string prefabName = "ui/prefab/panel_updatemessagebox";

        UIPanelUpdateMessageBox dialog = ECUpdateUIManagerInstance.Value.CreateDialog<UIPanelUpdateMessageBox>(prefabName);
        if (dialog == null)
        {
            return null;
        }
        UpdateMsgBoxSleepControl.AddSleepControl(dialog.gameObject, 30, 30000);
        switch (type)
        {
            case MessageBoxType.OK:
                {
                    dialog.EnabelYes();
                    if (callback != null)
                    {
                        dialog.SetYesHandle(delegate
                        {
                            callback(MessageBoxResult.OK);
                        });
                    }
                }
                break;

            case MessageBoxType.YES_NO:
                {
                    dialog.EnabelYesNO();
                    if (callback != null)
                    {
                        dialog.SetYesHandle(delegate
                        {
                            callback(MessageBoxResult.YES);
                        });
                        dialog.SetNoHandle(delegate
                        {
                            callback(MessageBoxResult.NO);
                        });
                    }
                }
                break;

            case MessageBoxType.OK_CANCEL:
                {
                    dialog.EnableYesCancle();
                    if (callback != null)
                    {
                        dialog.SetYesHandle(delegate
                        {
                            callback(MessageBoxResult.OK);
                        });
                        dialog.SetNoHandle(delegate
                        {
                            callback(MessageBoxResult.CANCEL);
                        });
                    }
                }
                break;
        }

        // Lets the NGUI label process encoding tags inside the message text.
        dialog.Txt_Message.supportEncoding = true;
        dialog.Txt_Message.text = message;
        // Activated only after buttons and text are set, so the panel never shows half-filled.
        dialog.gameObject.SetActive(true);
        return dialog;
    }

    public static IEnumerable Pop(string message, MessageBoxType type)
    {
        return Pop(message, type, null);
    }

    /// <summary>
    /// Coroutine form of Show: result holds None until a button callback fires, then that button's
    /// result. The loop ends only once the panel's GameObject is deactivated or destroyed.
    /// </summary>
    public static IEnumerable Pop(string message, MessageBoxType type, ReturnTuple<MessageBoxResult> result)
    {
        if (result != null)
        {
            result.value_0 = MessageBoxResult.None;
        }
        var dialog = Show(message, type, (ret) =>
        {
            if (result != null)
            {
                result.value_0 = ret;
            }
        });
        var waitingGameObj = dialog.gameObject;
        // Unity's bool conversion treats a destroyed GameObject as false, so destruction also ends
        // the wait.
        while (waitingGameObj && waitingGameObj.activeSelf)
        {
            yield return null;
        }
    }
}

/// <summary>
/// Component put on a dialog's GameObject to tie sleep-timeout controllers to the dialog's
/// lifetime.
/// </summary>
public class UpdateMsgBoxSleepControl : MonoBehaviour
{
    //开启后休眠控制器
    private int m_wakeSleepId;

    //休眠结束要关掉的ID
    private int m_sleepSleepId;

    /// <summary>
    /// Waits in scaled game time; since it runs on this component, destroying the GameObject stops
    /// it before the action runs.
    /// </summary>
    IEnumerator DelayCall(float waitTime, System.Action action)
    {
        yield return new UnityEngine.WaitForSeconds(waitTime);
        action();
    }

    public static void AddSleepControl(GameObject gameObj, int wakeTime, int wakePriority)
    {
        AddSleepControl(gameObj, wakeTime, wakePriority, wakePriority);
    }

    /// <summary>
    /// Adds a new component on each call and registers a KEEPAWAKE controller at wakePriority.
    /// After wakeTime seconds it removes that controller and registers a CANSLEEPNOW controller at
    /// sleepPriority. For example, (dialog, 30, 30000) keeps the device awake 30 seconds, then
    /// allows sleep at the same priority.
    /// </summary>
    public static void AddSleepControl(GameObject gameObj, int wakeTime, int wakePriority, int sleepPriority)
    {
        UpdateMsgBoxSleepControl theSleepContrtl = gameObj.AddComponent<UpdateMsgBoxSleepControl>();

        theSleepContrtl.m_wakeSleepId = SleepTimeoutManager.Instance.addController();

        SleepTimeoutManager.Instance.setController(theSleepContrtl.m_wakeSleepId, wakePriority, (int)(SLEEPATTR.KEEPAWAKE));
        theSleepContrtl.StartCoroutine(theSleepContrtl.DelayCall(wakeTime, () =>
        {
            SleepTimeoutManager.Instance.removeController(theSleepContrtl.m_wakeSleepId);

            theSleepContrtl.m_sleepSleepId = SleepTimeoutManager.Instance.addController();
            //就需要休眠啦！
            SleepTimeoutManager.Instance.setController(theSleepContrtl.m_sleepSleepId, sleepPriority, (int)(SLEEPATTR.CANSLEEPNOW));
        }));
    }

    /// <summary>
    /// Runs when the dialog object is destroyed, so neither controller outlives the dialog.
    /// </summary>
    void OnDestroy()
    {
        //关闭对话框时，将两个锁去掉吧
        SleepTimeoutManager.Instance.removeController(m_wakeSleepId);
        SleepTimeoutManager.Instance.removeController(m_sleepSleepId);
    }
}
