/*
 * Singleton that pools sound objects and caches loaded clips by name. RequestSound finds the
 * per-type group (created on demand), enforces that type's limit on concurrent sounds by priority,
 * gets or creates the SoundClip for the name, takes a pooled SoundOne or makes a new one, parents
 * it under the group, and lets SoundClip.Touch bind the clip. Failures return null and can report
 * false to a Lua callback. Finished sounds come back through GiveBack into the unused pool. Every
 * 60 frames Update evicts at most one long-idle clip and trims the pool to maxUnusedSoundCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundCacheMan : MonoBehaviour
{
	/// <summary>
	/// Instance uses this cache, else an existing component in the scene, else a new "SoundMan"
	/// object.
	/// </summary>
	private static SoundCacheMan s_instance;
    /// <summary>
    /// Template cloned for new sound objects; it is built lazily on the first pool miss.
    /// </summary>
    public static GameObject staticPrefab;
    private class REC
    {
        public GameObject go;
        public REC(GameObject go_)
        {
            go = go_;
        }
    }
    private Dictionary<string, SoundClip> m_SoundClips = new Dictionary<string, SoundClip>();
    private Dictionary<String, SoundType> m_SoundTypes = new Dictionary<string, SoundType>();
	/// <summary>
	/// Cap on idle pooled sound objects; the setter ignores values of zero or below.
	/// </summary>
	private int m_maxUnusedSoundone = 10;
    /// <summary>
    /// Scratch list refilled by each RequestSound with the type's playing sounds.
    /// </summary>
    private List<SoundOne> activeList = new List<SoundOne>();
	private Transform m_unusedSoundOne;
	private Transform m_clips;
	
	public static SoundCacheMan Instance
	{
		get
		{
			if ( null == s_instance )
			{
				s_instance = FindObjectOfType( typeof (SoundCacheMan) ) as SoundCacheMan;
				if ( null == s_instance )
				{
					s_instance = new GameObject("SoundMan").AddComponent<SoundCacheMan>();
				}
			}
			return s_instance;
		}
	}
	
	public int maxUnusedSoundCount
	{
		get
		{
			return m_maxUnusedSoundone;
		}
		
		set
		{
			if ( value > 0 ) m_maxUnusedSoundone = value;
		}
	}
	
	private void Awake()
	{
        // Awake builds the two containers that Update, GiveBack and GetAudioSourceFromCache rely
        // on: idle sound objects, and SoundClip objects.
        GameObject aGO = new GameObject("unused SoundOne");
        m_unusedSoundOne = aGO.transform;
        m_unusedSoundOne.parent = transform;

        aGO = new GameObject("clips");
        m_clips = aGO.transform;
        m_clips.parent = transform;
    }
	
	private void Start()
	{
	}
	
	// Update is called once per frame
	private void Update()
	{
		if( Time.frameCount % 60 == 0 )
        {
			// At most one clip is evicted per pass: one with no users whose last release was over
			// 10 seconds ago. It leaves the name map first, so a later request builds a fresh
			// SoundClip, and the audio asset itself is destroyed.
			for ( int i=0; i<m_clips.childCount; ++i )
			{
				Transform clip = m_clips.GetChild(i);
				SoundClip soundClip = clip.GetComponent<SoundClip>();
				if ( soundClip.m_usedCount <= 0 )
				{
					if ( Time.time - soundClip.lastReleaseTime > 10.0f )
					{
						RemoveSound( soundClip.SoundName );
                        DestroyImmediate(soundClip.m_clip, true);
                        Destroy( soundClip.gameObject );
                        
                        break;
					}
				}
			}
            
            // Surplus idle objects are gathered first and then destroyed, taking the lowest child
            // indexes. Reuse takes from the end. Example: 14 idle with a cap of 10 destroys
            // children 0 to 3.
            int nDelSound = m_unusedSoundOne.childCount - m_maxUnusedSoundone;
            if ( nDelSound > 0 )
            {
                GameObject[] delArray = new GameObject[nDelSound];
                for (int i = 0; i < nDelSound; ++i)
                {
                    Transform trans = m_unusedSoundOne.GetChild(i);
                    delArray[i] = trans.gameObject;
                }
                foreach (GameObject go in delArray)
                {
                    Destroy(go);
                }
            }
        }
	}
	
    public SoundOne RequestSound(string name, string soundType, int priority, LuaInterface.LUACALLBACKFUNC cbLoadedRef = null)
    {
        SoundType soundTypeObj = GetSoundType(soundType);

        Transform typeTr = soundTypeObj.transform;
        int count = typeTr.childCount;
        activeList.Clear();
        // Among the type's playing sounds, this tracks the one with the largest
        // AudioSource.priority value, which Unity treats as the least important. It stays at -1
        // when none is playing.
        int maxPriority = -1;
        SoundOne theOneToStop = null;
        for (int i = 0; i < count; i++)
        {
            Transform t = typeTr.GetChild(i);
            SoundOne s = t.GetComponent<SoundOne>();
            if (s.IsPlaying)
            {
                activeList.Add(s);
                if (s.audio.priority > maxPriority)
                {
                    maxPriority = s.audio.priority;
                    theOneToStop = s;
                }
            }
        }

        // At the limit, a request whose priority value exceeds every playing one is refused;
        // otherwise Stop(1.0f) is called on the largest-valued one and the request goes on.
        // Example: limit 2, playing 64 and 128: a request at 200 is refused, and one at 100 stops
        // the 128 sound.
        if (activeList.Count >= soundTypeObj.m_maxCount)
        {
            if ( priority > maxPriority )
            {
                if (wLua.L != null && cbLoadedRef != null)
                {
                    // Pushes the registered Lua function, releases its registry reference, then
                    // calls it with false.
                    LuaInterface.LuaDLL.lua_rawgeti(wLua.L.L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, cbLoadedRef.funcRef);
                    LuaInterface.LuaStatic.lua_unref(wLua.L.L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, cbLoadedRef.funcRef);
                    LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, false);
                    wLua.L.Call(1);
                }
                return null;
            }
            else
            {
                theOneToStop.Stop(1.0f);
            }
        }

        SoundClip soundClip = null;
        if (!m_SoundClips.TryGetValue(name, out soundClip))
        {
            // A new clip is parented under the clips container and registered under its name
            // before its asynchronous load starts, so Touch may see it still loading.
            soundClip = new GameObject(name).AddComponent<SoundClip>();
            soundClip.transform.parent = m_clips;
            m_SoundClips[name] = soundClip;
            soundClip.InitWithPrefab(name);
            soundClip.gameObject.SetActive(false);
        }
        SoundOne soundOne = GetAudioSourceFromCache();
        if (soundOne == null)
        {
            if (wLua.L != null && cbLoadedRef != null)
            {
                LuaInterface.LuaDLL.lua_rawgeti(wLua.L.L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, cbLoadedRef.funcRef);
                LuaInterface.LuaStatic.lua_unref(wLua.L.L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, cbLoadedRef.funcRef);
                LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, false);
                wLua.L.Call(1);
            }
            return null;
        }
        // The type's mute flag is copied here; SetMute without instant reaches only later
        // requests.
        soundOne.mute = soundTypeObj.m_mute;
        soundOne.audio.priority = priority;
        soundOne.m_type = soundType;

        // set parent
        soundOne.transform.parent = soundTypeObj.transform;

        //注册通用的声源加载完毕回调
        soundOne.SetLoadedCB(cbLoadedRef);

        // If Touch refuses (too soon after the last touch, too many users, or a failed load), the
        // object goes straight back to the pool.
        if (false == soundClip.Touch(soundOne))
        {
            GiveBack(soundOne);
            return null;
        }

        return soundOne;
    }

	private SoundOne GetAudioSourceFromCache()
	{
        SoundOne res = null;
        // With an empty pool the template is cloned; otherwise the last pooled child is reused.
        // Exceptions are logged and turned into null.
        if (m_unusedSoundOne.childCount == 0)
        {
            try
            {
                if (null == staticPrefab)
                {
                    staticPrefab = new GameObject("sound");
                    staticPrefab.AddComponent<SoundOne>();
                }
                GameObject obj = Instantiate(staticPrefab) as GameObject;
                res = obj.GetComponent<SoundOne>();
            }
            catch (System.ArgumentException e)
            {
                Debug.LogWarning("SoundCacheMan: GetAudioSourceFromCache ArgumentException! " + e.ToString());
                return null;
            }
            catch (Exception e2)
            {
                Debug.LogWarning("SoundCacheMan: GetAudioSourceFromCache Exception_0! "+e2.ToString());
                return null;
            }
        }
        else if (m_unusedSoundOne.childCount > 0)
        {
            try
            {
                Transform soundTrans = m_unusedSoundOne.GetChild(m_unusedSoundOne.childCount - 1);
                res = soundTrans.GetComponent<SoundOne>();
            }
            catch (System.ArgumentException e)
            {
                Debug.LogWarning("SoundCacheMan: GetAudioSourceFromCache ArgumentException_1! " + e.ToString());
                return null;
            }
            catch (Exception e2)
            {
                Debug.LogWarning("SoundCacheMan: GetAudioSourceFromCache Exception_1! "+e2.ToString());
                return null;
            }
        }
        else
        {
            return null;
        }
        // Pooled objects are stored inactive, so the object and its AudioSource are switched back
        // on here.
        try
        {
            res.gameObject.SetActive(true);
            res.audio.enabled = true;
        }
        catch (Exception e)
        {
            Debug.LogWarning("SoundCacheMan: GetAudioSourceFromCache Exception_2! "+e.ToString());
            return null;
        }
        return res;
    }

    public void GiveBack(SoundOne soundone)
    {
        // The object is reset, renamed, moved under the pool container and deactivated; it stays
        // alive for reuse until Update trims the pool.
        soundone.OnCached();
        soundone.gameObject.name = "sound";
		soundone.transform.parent = m_unusedSoundOne;
        soundone.gameObject.SetActive(false);
    }

	public void RemoveSound( string name )
	{
		m_SoundClips.Remove( name );
	}

    public bool GetMute( string soundType )
    {
        SoundType s = GetSoundType( soundType );
        return s.m_mute;
    }

    public void SetMute(string soundType, bool bMute, bool instant)
    {
        SoundType s = GetSoundType(soundType);
        s.m_mute = bMute;
        // With instant, every current child of the type group, playing or not, gets the flag too.
        if (instant)
        {
            Transform trans = s.transform;
            int count = trans.childCount;
            for (int j = 0; j < count; j++)
            {
                Transform tr = trans.GetChild(j);
                SoundOne soundone = tr.GetComponent<SoundOne>();
                AudioSource _aud = soundone.GetComponent<AudioSource>();
                soundone.mute = bMute;
            }
        }
    }

    public void SetVolumeMaxCount( string soundType, int maxCount )
    {
        SoundType s = GetSoundType(soundType);
        s.m_maxCount = maxCount;
    }

    private SoundType GetSoundType(string soundType)
    {
        SoundType st;
        // An unknown type name creates an unmuted group with a limit of 1, so by default a type
        // plays one sound at a time.
        if (!m_SoundTypes.TryGetValue(soundType, out st))
        {
            GameObject go = new GameObject(soundType);
            st = go.AddComponent<SoundType>();
            go.transform.parent = transform;
            st.m_mute = false;
            st.m_maxCount = 1;
            m_SoundTypes[soundType] = st;
        }
        return st;
    }

}
