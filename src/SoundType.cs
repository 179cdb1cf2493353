using UnityEngine;
/// <summary>
/// 声音类型对象，去worklist用
/// 保存声音类型的参数：是否静音，最大播放数量等
/// </summary>
public class SoundType : MonoBehaviour {
       
    /// <summary>
    /// Per-type settings: mute flag and the cap on sounds of this type.
    /// </summary>
    public bool m_mute=false;
    public int m_maxCount;

}
