/*
 * Exposes a static handler that takes an OctetsStream and does nothing with it.
 */
using UnityEngine;
using LuaInterface;

//现实接收的网络协议管理器，实例是挂在模块Remote_plus下面的CommLib
public class TssSendData : MonoBehaviour{

    public static void OnPrtc_TssData(LANRAREL.Common.OctetsStream os) {
    }
}
