/*
 * Wraps one AudioSource as a single playable sound with fade-in, fade-out, a one-shot Lua
 * completion callback and an optional end handler. Play sets the loop flag, the distances and the
 * fade, then calls PlayDo, which starts the clip and, for non-looping clips, schedules
 * LifeEndNormal with Invoke. Update moves the applied volume toward the fade target on each frame
 * and ends the sound once a stop fade reaches zero. LifeEnd is the common exit: it stops the
 * source, calls and releases the Lua callback, then notifies the end handler. Lua callbacks are
 * held as registry references and released when they fire or are cleared.
 */
using LuaInterface;
using UnityEngine;

public class SoundOne : MonoBehaviour {

    /// <summary>
    /// Receives this sound and a flag. The flag is false when the sound ends through LifeEnd and
    /// true when it ends through OnDestroy.
    /// </summary>
    private SoundEventHandler m_OnLifeEnd = null;

    AudioSource m_audio = null;

    public bool m_playing = false;
    private float m_duration;
    private bool m_loop = false;
    /// <summary>
    /// Registry references to Lua functions. Each reference must be unreferenced when it is
    /// replaced, fired or cleared, so that its registry slot is released.
    /// </summary>
    private LUACALLBACKFUNC m_cbLoadedRef = null;
    private LUACALLBACKFUNC m_cbref = null;

    //音量变化相关
    private float m_volume = 1.0f; //设定的描述声音的音量
    /// <summary>
    /// The volume actually applied to the source. m_volume is the level that a fade-in aims for.
    /// </summary>
    private float m_currentVolume = 1.0f; //当前声音的音量
    private float m_fadeDestVolume = 1.0f; //淡入淡出时渐变的目标音量
    /// <summary>
    /// Measured in volume units per second. A value of 0 turns off stepping in Update.
    /// </summary>
    private float m_volumeSpeed = 1.0f; //音量淡化的速度

    private bool m_mute = false;

    public string m_type;

    public bool IsPlaying {
        get {
            return m_playing;
        }
        set {
            m_playing = value;
        }
    }

    private float m_minDistance=1.0f;
    private float m_maxDistance = 25.0f;

    void Awake() {
        if (base.audio == null) {
            m_audio = base.gameObject.AddComponent<AudioSource>();
        } else {
            m_audio = base.audio;
        }
    }

    void Update() {
        //音量变化
        if (m_volumeSpeed > 0 && m_currentVolume != m_fadeDestVolume) {
            float dir = m_fadeDestVolume - m_currentVolume > 0 ? 1 : -1;
            float off = dir * m_volumeSpeed * Time.deltaTime;
            // The volume moves by speed times frame time and snaps to the target once the
            // remaining gap is smaller than one step. For example, with speed 2, a frame time of
            // 0.1, a current volume of 0.9 and a target of 1, the step is 0.2 and the gap is 0.1,
            // so the volume becomes 1.
            if (Mathf.Abs(off) < Mathf.Abs(m_fadeDestVolume - m_currentVolume))   {
                currentVolume += off;
            } else {
                currentVolume = m_fadeDestVolume;
            }
        }

        //音效结束
        if (!IsPlaying && m_fadeDestVolume == 0 && currentVolume == 0) {
            // This is reached after a faded Stop has brought the volume to zero. Any pending
            // LifeEndNormal invocation is cancelled before LifeEnd runs.
            if (IsInvoking()) {
                CancelInvoke();
            }
            LifeEnd(false);
        }
    }
    //property===========================================
    public float duration {
        get { 
            return m_duration;
        }
    }

    public float volume {
        get {
            return m_volume;
        }
        set {
            m_volume = value;
        }
    }

    public float currentVolume {
        get { 
            return m_currentVolume;
        }
        set {
            m_currentVolume = value;
            UpdateAudioSourceVolume();
        }
    }

    public bool mute {
        get {
            return m_mute;
        }
        set {
            m_mute = value;
            UpdateAudioSourceVolume();
        }
    }

    public float minDistance {
        get {
            return m_minDistance;
        }
        set {
            m_minDistance = value;
        }
    }

    public float maxDistance {
        get {
            return m_maxDistance;
        }
        set {
            m_maxDistance = value;
        }
    }
    //==================================================
    public void SetEndHandler(SoundEventHandler handler) {
        m_OnLifeEnd = handler;
    }

    public void SetLoadedCB(LUACALLBACKFUNC cb) {
        // Setting a new callback first releases the registry reference of the earlier one.
        ClearLoadedCallback();

        m_cbLoadedRef = cb;
    }

    private void ClearLoadedCallback() {
        if (m_cbLoadedRef != null) {
            LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_cbLoadedRef.funcRef);
            m_cbLoadedRef = null;
        }
    }

    private void ClearPlayCallback()
    {
        if (m_cbref != null)
        {
            // Unlike ClearLoadedCallback, this accepts a missing Lua state and simply drops the
            // reference.
            if (wLua.L != null)
                LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_cbref.funcRef);
            
            m_cbref = null;
        }
    }

    public void ApplyLoadedCB() {
        if (wLua.L != null && m_cbLoadedRef != null) {
            // The function is pushed and its reference released before it is called with true, so
            // this callback fires at most once.
            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_cbLoadedRef.funcRef);
            LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_cbLoadedRef.funcRef);
            m_cbLoadedRef = null;

            LuaDLL.lua_pushboolean(wLua.L.L, true);
            wLua.L.Call(1);
        }
    }

    //interface=====================================
    public void Play(float fadeTime, bool loop, LUACALLBACKFUNC cbref = null) {
        //clear last cb
        if (m_cbref != null) {
            LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_cbref.funcRef);
            m_cbref = null;
        }

        m_playing = true;
        m_loop = loop;

        m_audio.loop = m_loop;
        // The distances come from the properties, so set minDistance and maxDistance before
        // calling Play.
        m_audio.maxDistance = maxDistance;
        m_audio.minDistance = minDistance;

        //开始渐变
        if (fadeTime > 0) {
            currentVolume = 0f;
            // The rate lets the volume reach its target in fadeTime seconds. For example, a volume
            // of 0.8 over 2 s gives a rate of 0.4 per second.
            m_volumeSpeed = volume / fadeTime;
            m_fadeDestVolume = volume;
        } else {
            currentVolume = volume;
            m_volumeSpeed = 0;
            m_fadeDestVolume = volume;
        }
        
        // Looping sounds never get a LifeEndNormal timer, so a completion callback passed with
        // them is released here instead of being stored.
        if (m_loop && cbref != null) {
            Debug.LogError("Loop sound should not be set over callback!");
            LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, cbref.funcRef);
            cbref = null;
        }
        m_cbref = cbref;
        
        PlayDo();
    }

    public void PlayDo() {

        if (m_audio.clip != null) {
            // Any pending loaded callback is fired before playback starts.
            ApplyLoadedCB();

            bool clipLoaded = m_audio.clip.isReadyToPlay;
            if (clipLoaded) {
                m_audio.Play();
            }
            if (IsInvoking()) {
                CancelInvoke();
            }
            if (clipLoaded) {
                m_duration = m_audio.clip.length;
                if (!m_loop) {
                    Invoke("LifeEndNormal", m_duration);
                }
            } else {
                // When the clip is not ready it is not played, but LifeEndNormal is still
                // scheduled using the m_duration stored earlier, which is 0 until a ready clip has
                // set it.
                Invoke("LifeEndNormal", m_duration);
            }
        }
    }

    public void Stop(float fadeTime) {
        ApplyLoadedCB();

        // After the loaded callback has fired, a Stop on a sound that is not playing does nothing
        // more.
        if (!IsPlaying) {
            return;
        }

        IsPlaying = false;
        if (fadeTime <= 0)
        {
            //cancel invoke
            if (IsInvoking())
            {
                CancelInvoke();
            }
            
            LifeEnd(false);
        }
        else
        {
            // The fade-out rate is based on the current volume; for example, 0.6 over 3 s gives
            // 0.2 per second. Update then ends the sound once the volume reaches zero.
            m_volumeSpeed = currentVolume / fadeTime;
            m_fadeDestVolume = 0;
        }
    }

    protected void LifeEnd(bool isOver) {
        ApplyLoadedCB();

        // The playing flag is cleared before any callback runs, so the callbacks see the sound as
        // stopped.
        IsPlaying = false;
        m_audio.Stop();
        if (m_cbref != null && wLua.L != null) {
            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_cbref.funcRef);
            LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_cbref.funcRef);
            m_cbref = null;

            LuaDLL.lua_pushboolean(wLua.L.L, isOver);
            wLua.L.Call(1);
        }

        if (m_OnLifeEnd != null) {
            m_OnLifeEnd(this, false);
        }
    }

    protected void LifeEndNormal() {
        // When the timer fires after a normal play, IsPlaying is still true, so the Lua callback
        // receives true. If Stop has already cleared the flag, the callback receives false.
        LifeEnd(IsPlaying);
    }

    void OnApplicationPause(bool pauseStatus) {
        if (!pauseStatus) {
            // When the application resumes, the applied volume drops to 0.1. Update moves it back
            // toward the target only while m_volumeSpeed is above zero.
            currentVolume = 0.1f;
        }
    }

    //SoundMgr调用
    public void OnCached() {
        // The pending loaded callback is fired and the play callback is released, so neither
        // carries over into a later use of this object.
        ApplyLoadedCB();

        ClearPlayCallback();
    }

    void OnDestroy() {
        ClearLoadedCallback();

        if (!IsPlaying) {
            return;
        }

        IsPlaying = false;
        if (IsInvoking()) {
            CancelInvoke();
        }
        //cb释放     
        ClearPlayCallback();
        
        //因为外部引用了SoundOne，这时候destroy已为时过晚，所有属性将被释放掉，加载引导处理
        if (m_OnLifeEnd != null) {
            // The handler receives true so it can tell destruction apart from a normal end.
            m_OnLifeEnd(this, true);
        }
    }

    private void UpdateAudioSourceVolume() {
        if (base.audio != null) {
            // Muting writes 0 to the source but leaves m_currentVolume unchanged, so unmuting
            // restores the previous level.
            base.audio.volume = m_mute ? 0 : m_currentVolume;
        }
    }
}
