/*
 * Records microphone speech, compresses it, and plays back received compressed speech, reporting
 * results to Lua. StartRecording opens the microphone and, outside the editor, first asks the
 * Android activity for record permission. StopRecording reads the recorded samples, denoises and
 * compresses them, then hands the bytes to the Lua method onSpeechStop, or calls onSpeechCancel
 * instead. These Lua calls go through a table registered by SetLuaCallback, opened by
 * CallMethodBegin and finished by CallMethodEnd. PlayDo's counterpart here, PlayAudio,
 * decompresses the data, applies the gain and clipping returned by the Lua function RaiseAudio,
 * and plays the result on the AudioSource added in Awake.
 */
using System;
using System.Security.Cryptography;
using System.Linq;
using System.Net.Sockets;
using System.IO;
using UnityEngine;
using LuaInterface;

//对应c#的SpeechChat.cs
public class SpeechChat : MonoBehaviour
{
    private bool m_isRecording = false;
    private float m_beginTime = 0f;
    private AudioClip m_clip = null;

    /// <summary>
    /// Only one instance is allowed; Awake throws when a second one appears.
    /// </summary>
    static SpeechChat s_inst = null; // My Instance

    void Awake() {
        if (s_inst != null) {
            throw new Exception("found 2 SpeechChat instances");
        }
        s_inst = this;
        AudioSource source = base.gameObject.AddComponent<AudioSource>();
        source.loop = false;
    }

    public float GetVolume(string device) {
        if (m_isRecording && m_clip) {
            if (String.IsNullOrEmpty(device))
                device = null;

            const int sampleSize = 128;
            // The window ends one sample before the write position so that only samples already
            // written are read. For example, position 1000 reads samples 871 to 998, and any
            // position below 129 returns 0.
            int micPosition = Microphone.GetPosition(device) - (sampleSize + 1);
            if (micPosition < 0) {
                return 0;
            }

            float[] sample = new float[sampleSize];
            m_clip.GetData(sample, micPosition);
            // Getting a peak on the last 128 samples
            float maxlevel = 0f;
            for (int i = 0; i < sampleSize; i++) {
                float cur = sample[i];
                if (maxlevel < cur) maxlevel = cur;
            }

            // Only positive samples can raise the peak, so samples up to 1.0 give a result between
            // 0 and 99.
            return maxlevel * 99;
        } else {
            return 0;
        }
    }

    public bool StartRecording(string device, bool loop, int maxTime, int freq) {
        if (m_isRecording) {
            // Starting again while already recording reports success without restarting the
            // microphone.
            return true;
        }
        if (String.IsNullOrEmpty(device))
            device = null;

        m_isRecording = true;
        m_beginTime = Time.realtimeSinceStartup;

        bool ret = true;
        // In the editor only the flag and start time are set and no clip is captured, so GetVolume
        // returns 0 there.
        if (!Application.isEditor) {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                    jo.Call("grantRecordPermission");
                }
            }
            // loop and maxTime are passed on as the clip's looping flag and its length in seconds.
            m_clip = Microphone.Start(device, loop, maxTime, freq);
            if (m_clip == null) {
                Debug.Log("rec: start error");
                m_isRecording = false;
                ret = false;
            }      
        }

        return ret;
    }

    public byte[] StopRecording(string device, float delta) {
        if (!m_isRecording) {
            Debug.Log("rec:not recording now");
            return null;
        }

        if (String.IsNullOrEmpty(device))
            device = null;

        m_isRecording = false;
        
        int endPos=0;

        // The position is read before End and is used as the number of recorded samples per
        // channel.
        endPos = Microphone.GetPosition(device);
        Microphone.End(device);

        float t = Time.realtimeSinceStartup - m_beginTime;
        // A negative delta cancels the recording: the clip is destroyed and onSpeechCancel is
        // called with no arguments.
        if (delta < 0) {        
            GameObject.DestroyImmediate(m_clip, true);
            m_clip = null;

           if (CallMethodBegin("onSpeechCancel")) {
               CallMethodEnd(0, 0);
           }
           return null;
        }

        if (endPos == 0) {
            // When no samples were recorded, onSpeechStop receives nil and 0.
            if (CallMethodBegin("onSpeechStop")) {
                LuaDLL.lua_pushnil(wLua.L.L);
                LuaDLL.lua_pushinteger(wLua.L.L, 0);
                CallMethodEnd(2, 0);
            }
            return null;
        }

        // The buffer covers every channel; for example, 16000 positions in stereo need 32000
        // floats.
        float[] sampledata = new float[endPos * m_clip.channels];
        m_clip.GetData(sampledata, 0);
        // filter, run noise extraction
        AudioCode.float_denoise(sampledata, 8000, 160);

        // encode
        byte[] compressData = AudioCode.Compress(sampledata, 0, 7);
        
        GameObject.DestroyImmediate(m_clip, true);
        m_clip = null;
        // On success the data is passed to Lua as a ByteArray along with its length, and is also
        // returned. On null or empty output, Lua receives nil and the length, and the method
        // returns null.
        if (compressData!=null && compressData.Length > 0) {
            if (CallMethodBegin("onSpeechStop")) {
                ByteArray ba = new ByteArray(compressData);
                LuaStatic.addGameObject2Lua(wLua.L.L, ba, "ByteArray");
                LuaDLL.lua_pushinteger(wLua.L.L, compressData.Length);
                CallMethodEnd(2, 0);
            }
            return compressData;
        } else {
            if (compressData == null) {
                Debug.Log("rec: null data");
            } else if (compressData.Length == 0) {
                Debug.Log("rect: 0 data");
            }
            if (CallMethodBegin("onSpeechStop")) {
                LuaDLL.lua_pushnil(wLua.L.L);
                LuaDLL.lua_pushinteger(wLua.L.L, compressData == null ? 0 : compressData.Length);
                CallMethodEnd(2, 0);
            }
        }
        compressData = null;
        return null;
    }

    protected int luaRef = LUAREF.LUA_NOREF;
    /// <summary>
    /// The reference points to the Lua table holding the onSpeech methods. Setting a new one
    /// releases the previous registry reference.
    /// </summary>
    public void SetLuaCallback(int nRef) {
        if (wLua.L == null) {
            return;
        }

        IntPtr L = wLua.L.L;
        if (luaRef != LUAREF.LUA_NOREF) {
            LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, luaRef);
        }
        luaRef = nRef;
    }

    /// <summary>
    /// 这个是从MarshalManager中倒过来的
    /// </summary>
    /// <param name="funcname"></param>
    /// <returns></returns>
    protected bool CallMethodBegin(string funcname) {
        if (wLua.L == null) {
            return false;
        }
        IntPtr L = wLua.L.L;
        LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, luaRef);
        if (!LuaDLL.lua_istable(L, -1)) {
            LuaDLL.lua_pop(L, 1);
            Debug.LogWarning("can not find method table");
            return false;
        }
        LuaDLL.lua_getfield(L, -1, funcname);
        if (LuaDLL.lua_isnoneornil(L, -1)) {
            // Pops both the table and the nil that replaced the missing method.
            LuaDLL.lua_pop(L, 2);
            Debug.LogWarning("can not find method: " + funcname);
            return false;
        }

        // On success the table and the function are left on the stack. The caller pushes the
        // arguments and then must call CallMethodEnd.
        return true;
    }
    
    protected void CallMethodEnd(int args, int results = 0) {
        if (wLua.L == null) {
            return;
        }
        IntPtr L = wLua.L.L;
        LuaDLL.lua_pcall(L, args, results, 0);
        // Because no results are requested, this pop removes the method table that CallMethodBegin
        // left on the stack.
        LuaDLL.lua_pop(L, 1);
    }

    //end from MarshalManager

    void OnDestroy() {
        if (wLua.L == null) {
            return;
        }
        IntPtr L = wLua.L.L;
        if (luaRef != LUAREF.LUA_NOREF) {
            LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, luaRef);
        }
        // Resetting to LUA_NOREF stops a later SetLuaCallback from releasing the same reference a
        // second time.
        luaRef = LUAREF.LUA_NOREF;
    }

	private float scale_factor = 1.25f;
	public float ScaleFactor {
		get { return scale_factor; }
		set { scale_factor = value; }
	}
	private float up = 1.0f;
	public float Up {
		get { return up; }
		set { up = value; }
	}

	private float low = -1.0f;
	public float Low {
		get { return low; }
		set { low = value; }
	}

	/// <summary>
	/// Calls the global Lua function RaiseAudio for three values: gain, upper clip limit and lower
	/// clip limit, in that order. If the call fails, only the single error value is popped and the
	/// current settings are kept.
	/// </summary>
	public bool CallLuaForFactor() {
        LuaDLL.lua_getglobal(wLua.L.L, "RaiseAudio");
        if (LuaDLL.lua_pcall(wLua.L.L, 0, 3, 0) == 0) {
            ScaleFactor = LuaDLL.lua_tofloat(wLua.L.L, -3);
            Up = LuaDLL.lua_tofloat(wLua.L.L, -2);
            Low = LuaDLL.lua_tofloat(wLua.L.L, -1);
            LuaDLL.lua_pop(wLua.L.L, 3);
            return true;
        }
        LuaDLL.lua_pop(wLua.L.L, 1);
        return false;
    }

	/// <summary>
	/// If the Lua call fails, the samples are left untouched. Otherwise each sample is scaled and
	/// clamped; for example, with gain 1.25 and Up 1.0, a sample of 0.9 becomes 1.125 and is
	/// clipped to 1.0.
	/// </summary>
	public void RaiseAudio(ref float[] buf, uint size) {
		if (!CallLuaForFactor())
            return;

		for (int i = 0; i < (int)size; ++i) {
			buf[i] *= ScaleFactor;
            if (buf[i] < Low) {
                buf[i] = Low;
            } else if (buf[i] > Up) {
                buf[i] = Up;
            }
        }
	}

    //返回播放时间
    public float PlayAudio(byte[] compressData, int freq) {
        // Any current playback stops first, and -1 is returned on each failure.
        StopAudio();

        if (compressData == null) {
            Debug.Log("compressData is null");
            return -1f;
        }

        uint len = 0;
        float[] buff = AudioCode.Decompress(compressData, ref len);
        if (buff == null) {
            Debug.Log("rec: decompress data is null");
            return -1f;
        }

        RaiseAudio(ref buff, len);

        // The clip is mono and holds len samples, so it plays for len divided by freq seconds; for
        // example, 16000 samples at 8000 Hz last 2 s.
        AudioClip myClip1 = AudioClip.Create("AMR", (int)len, 1, freq, false, false);
        if (myClip1 == null) {
            Debug.Log("SpeechChat: AudioClip.Create: ret is null");
            return -1.0f;
        }
        try {
            myClip1.SetData(buff, 0);
        } catch (ArgumentException e) {
            Debug.Log("SpeechChat: AudioAmr.SetData: Argument Exception caught: " + e.Message);
            // The clip is destroyed when its data cannot be set, so a failed call leaves no clip
            // behind.
            GameObject.DestroyImmediate(myClip1, true);
            return -1f;
        } catch (Exception e) {
            Debug.Log("SpeechChat: AudioAmr.SetData: Exception caught: " + e.Message);
            GameObject.DestroyImmediate(myClip1, true);
            return -1f;
        }
        audio.clip = myClip1;
        audio.Play();
        return myClip1.length;
    }

    public void StopAudio() {
        audio.Stop();
    }

    public static byte[] ReadSoundData(string FullPath, int type) {
        //1: wav
        IntPtr ptr = IntPtr.Zero;
        int size;
        uint head = 0;
        // For wav input the 44-byte header is skipped; any other type is read from byte 0.
        if (type == 1)
            head = 44;//wav 的文件头

        bool ret = AFileWrapper.af_ReadSepFileAllBytes(FullPath, out ptr, out size);
        if (!ret) {
            Debug.Log("loader failed to read file with path: " + FullPath);
            return null;
        }

        // A file no larger than its header holds no samples, so it is released and rejected.
        if (size <= head) {
            Debug.Log("size of file is not enough :" + FullPath);
            AFileWrapper.exp_af_ReleaseFileBuffer(ptr);
            return null;
        }

        // The sample count assumes 2 bytes per sample; for example, a 16044-byte wav gives (16044
        // - 44) / 2 = 8000 samples.
        byte[] compressData = AudioCode.Compress_PCM(ptr, head, (uint)((size - head) / 2), 7);
        if (compressData != null) {
            string debugstr = string.Format("rec: compressed data from {0} -> {1}", size, compressData.Length);
            Debug.Log(debugstr);
            AFileWrapper.exp_af_ReleaseFileBuffer(ptr);
            return compressData;
        }
        if (compressData == null) {
            Debug.Log("rec: null data");
        }
        // Every path after a successful read releases the native buffer exactly once.
        AFileWrapper.exp_af_ReleaseFileBuffer(ptr);
        return null;
    }

    public static bool WriteFile(byte[] data, string FullPath) {
        try {
            string directoryName = Path.GetDirectoryName(FullPath);
            if (!String.IsNullOrEmpty(directoryName)) {
                Directory.CreateDirectory(directoryName);
            }
            // FileMode.Create truncates any existing file at this path.
            FileStream cacheFile = System.IO.File.Open(FullPath, FileMode.Create);
            if (cacheFile == null) {
                return false;
            }
            cacheFile.Write(data, 0, data.Length);
            cacheFile.Close();
            return true;
        } catch (System.IO.IsolatedStorage.IsolatedStorageException e) {
            string strexp = String.Format("WriteFile Exception {0},reason:{1}", FullPath, e.Message);
            Debug.LogWarning(strexp);
            return false;
        } catch (System.IO.IOException e) {
            string strexp = String.Format("WriteFile Exception {0},reason:{1}", FullPath, e.Message);
            Debug.LogWarning(strexp);
            return false;
        }
    }

    public static byte[] ReadFile(string FullPath)
    {
        try
        {
            // Any exception is logged and turned into a null return.
            byte[] bytes = System.IO.File.ReadAllBytes(FullPath);
            return bytes;
        }
        catch (Exception e)
        {
            string strexp = String.Format("ReadFile Exception {0},reason:{1}", FullPath, e.Message);
            Debug.LogWarning(strexp);
            return null;
        }
    }

    /// <summary>
    /// Deletes only files directly inside dir and leaves subdirectories in place. It returns false
    /// when dir does not exist, and it stops at the first failed delete.
    /// </summary>
    public static bool EmptyFolder(string dir) {
        try {
            if (!Directory.Exists(dir))
                return false;

            string[] entries = Directory.GetFileSystemEntries(dir);
            foreach (string ent in entries)
            {
                // Directory entries are also listed, but this check skips them.
                if (File.Exists(ent))
                {
                    try
                    {
                        File.Delete(ent);
                    }
                    catch (Exception e)
                    {
                        string strexp = String.Format("Delete File Exception {0},reason:{1}", ent, e.Message);
                        Debug.LogWarning(strexp);
                        return false;
                    }
                }
            }
            return true;
        }
        catch (Exception e) {
            string strexp = String.Format("Access Directory Exception {0},reason:{1}", dir, e.Message);
            Debug.LogWarning(strexp);
            return false;
        }
    }
}
