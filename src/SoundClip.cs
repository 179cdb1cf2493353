/*
 * Holds one named audio clip that is loaded asynchronously and hands it to SoundOne objects.
 * InitWithPrefab starts the load. Sounds touched while loading are queued; when the load returns
 * they get the clip and are restarted if already playing. Touch throttles and caps users, counts
 * them, and registers OnSoundLifeEnd. That handler lowers the count, stamps lastReleaseTime and
 * returns the sound to the SoundCacheMan pool unless it is being destroyed. SoundCacheMan reads
 * the count and release time to evict idle clips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundClip : MonoBehaviour
{
    public string SoundName
    {
        set
        {
            m_name = value;
        }

        get
        {
            return m_name;
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// Lets the load callback ignore a result that arrives after this object is gone.
    /// </summary>
    private void OnDestroy()
    { m_destroy = true; }
    public void InitWithPrefab(string name)
    {
        m_name = name;
        System.Action<UnityEngine.Object> cb =
            delegate(UnityEngine.Object asset)
            {
                m_loading = false;
               // On a failed load or after destruction, queued sounds are dropped without a clip.
               // Loading is now false and the clip null, so every later Touch fails.
               if (asset == null || m_destroy)
               {
                   m_deferGetSounds.Clear();
                   return;
               }
                
                    m_clip = asset as AudioClip;
                foreach (SoundOne s in m_deferGetSounds)
                {
                    if (s == null)
                        continue;
                    GameObject go = s.gameObject;
                    AudioSource souceOne = go.audio;
                    souceOne.clip = m_clip;

                    // Sounds already started before the clip arrived are restarted through PlayDo
                    // now that the clip is set.
                    if (s.IsPlaying)
                    {
                        s.PlayDo();
                    }
                }
                m_deferGetSounds.Clear();
            };
        AssetUtility.ResourceManager.AsyncLoadResourceAndCleanUp(name, false, false, cb);
    }

    public bool Touch( SoundOne soundone )
    {
        // The clip and end handler are cleared first, so a refused sound returns to the pool with
        // neither.
        soundone.audio.clip = null;
        soundone.SetEndHandler(null);
        // Checks run in order: time since the last successful touch (default 0.2 s), user cap
        // (default 5), failed load. Example: a touch at t=1.0 succeeded, so one at t=1.1 is
        // refused because 0.1 < 0.2.
        if (Time.time - m_lastTouchTime < m_touchGap)
        {
            return false;
        }
        if ( m_usedCount >= m_maxInstanceCount )
        {
            return false;
        }
        if (m_loading == false && m_clip == null)
        {
            return false;
        }
        if (m_loading)
        {
            m_deferGetSounds.Add(soundone);
        }
        else
        {
            soundone.audio.clip = m_clip;
        }

        soundone.gameObject.name = SoundName;
        soundone.SetEndHandler(OnSoundLifeEnd);
        ++m_usedCount;
        Transform trans = soundone.transform;
        // The caller has already parented the sound under its type group, so this places it at the
        // group's origin.
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;

        m_lastTouchTime = Time.time;

        return true;
    }

    private void OnSoundLifeEnd(SoundOne soundone, bool isDestroy)
    {
        // One decrement per ended sound; a negative count is only logged.
        --m_usedCount;
        if (m_usedCount < 0)
            Debug.Log("OnSoundLifeEnd: m_usedCount < 0!!");
        
        lastReleaseTime = Time.time;
        soundone.audio.clip = null;
        soundone.SetEndHandler(null);
        if (false == isDestroy)
            SoundCacheMan.Instance.GiveBack(soundone);
    }
    
    public string m_name;
    private bool m_loading = true;
    public AudioClip m_clip = null;
    private float m_lastTouchTime = -1;
    public float m_touchGap = 0.2f;
    private List<SoundOne> m_deferGetSounds = new List<SoundOne>();
    private bool m_destroy = false;
    
    [NonSerialized]
    public int m_maxInstanceCount = 5;
    [NonSerialized]
    public int m_usedCount = 0;
    [NonSerialized]
    public float lastReleaseTime = 0.0f;
}
