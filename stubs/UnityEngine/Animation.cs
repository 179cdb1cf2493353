// Stand-in for UnityEngine (Unity engine): legacy Animation with its states and clips, Animator, and
// AnimationCurve. Nothing is posed; states keep their play flags and times, curves evaluate for real
// (Hermite interpolation between keys, as the engine does), and each frame the playing clips write their
// curves into the fields they name (SampleAll).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Animation turns clips into AnimationState objects and adds the default clip on the first
    /// Play or Blend that names it; Play, Blend and the queued calls set the states' enabled flags
    /// and weights at once, and a state's time moves on from Time.time each time it is read.
    /// Animations that start playing join a static list, and SampleAll walks that list each frame
    /// and drops those that have stopped. Animator only stores its parameters and the hash of the
    /// state it was last told to play.
    /// </summary>
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, BasedOnRenderers = 1 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
            tangentMode = 0;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
            tangentMode = 0;
        }

        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
        public int tangentMode;
    }

    public class AnimationCurve
    {
        List<Keyframe> m_keys = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys != null)
                foreach (Keyframe k in keys)
                    Insert(k);
        }

        public WrapMode preWrapMode = WrapMode.ClampForever;
        public WrapMode postWrapMode = WrapMode.ClampForever;

        public Keyframe[] keys
        {
            get { return m_keys.ToArray(); }
            set
            {
                m_keys.Clear();
                if (value != null)
                    foreach (Keyframe k in value)
                        Insert(k);
            }
        }

        public int length { get { return m_keys.Count; } }
        public Keyframe this[int index] { get { return m_keys[index]; } }

        int Insert(Keyframe key)
        {
            int i = 0;
            while (i < m_keys.Count && m_keys[i].time < key.time)
                i++;
            if (i < m_keys.Count && m_keys[i].time == key.time)
                return -1;
            m_keys.Insert(i, key);
            return i;
        }

        public int AddKey(Keyframe key) { return Insert(key); }
        public int AddKey(float time, float value) { return Insert(new Keyframe(time, value)); }

        public int MoveKey(int index, Keyframe key)
        {
            m_keys.RemoveAt(index);
            int r = Insert(key);
            return r >= 0 ? r : index;
        }

        public void RemoveKey(int index) { m_keys.RemoveAt(index); }

        /// <summary>
        /// The weight argument is ignored and both tangents become the slope between the
        /// neighbouring keys, while Unity applies the weight; the first and last keys are left
        /// unchanged.
        /// </summary>
        public void SmoothTangents(int index, float weight)
        {
            if (index <= 0 || index >= m_keys.Count - 1)
                return;
            Keyframe a = m_keys[index - 1], b = m_keys[index + 1];
            float dt = b.time - a.time;
            float slope = dt != 0f ? (b.value - a.value) / dt : 0f;
            Keyframe k = m_keys[index];
            k.inTangent = slope;
            k.outTangent = slope;
            m_keys[index] = k;
        }

        static float Wrap(float t, float start, float end, WrapMode mode)
        {
            float len = end - start;
            if (len <= 0f)
                return start;
            if (mode == WrapMode.Loop)
            {
                float x = (t - start) % len;
                if (x < 0f) x += len;
                return start + x;
            }
            if (mode == WrapMode.PingPong)
            {
                float x = (t - start) % (2f * len);
                if (x < 0f) x += 2f * len;
                return x <= len ? start + x : start + 2f * len - x;
            }
            return t < start ? start : t > end ? end : t;
        }

        public float Evaluate(float time)
        {
            int n = m_keys.Count;
            if (n == 0)
                return 0f;
            if (n == 1)
                return m_keys[0].value;
            float start = m_keys[0].time, end = m_keys[n - 1].time;
            if (time < start)
                time = Wrap(time, start, end, preWrapMode);
            else if (time > end)
                time = Wrap(time, start, end, postWrapMode);
            if (time <= start)
                return m_keys[0].value;
            if (time >= end)
                return m_keys[n - 1].value;
            int i = 1;
            while (i < n - 1 && m_keys[i].time < time)
                i++;
            Keyframe k0 = m_keys[i - 1], k1 = m_keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
                return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
                return k0.value;
            float s = (time - k0.time) / dt;
            float s2 = s * s, s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }

    public sealed class AnimationEvent
    {
        public AnimationEvent() { }
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public string functionName = "";
        public float time;
        public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;
        public AnimationState animationState { get; internal set; }
        public AnimationInfo animationInfo { get { return new AnimationInfo(); } }
    }

    public struct AnimationInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    /// <summary>Stand-in clip: name, length, events and curves kept.</summary>
    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
        readonly Dictionary<string, AnimationCurve> m_curves = new Dictionary<string, AnimationCurve>();
        float m_length;

        public AnimationClip() { }

        public float frameRate = 30f;
        public WrapMode wrapMode = WrapMode.Default;
        public Bounds localBounds;
        public bool legacy = true;

        public float length
        {
            get
            {
                float len = m_length;
                foreach (AnimationCurve c in m_curves.Values)
                    if (c.length > 0)
                        len = Math.Max(len, c[c.length - 1].time);
                return len;
            }
        }

        /// <summary>Sets the length of a placeholder clip (the stand-in loads no animation data).</summary>
        public void SetLength(float seconds) { m_length = seconds; }

        public AnimationEvent[] events
        {
            get { return m_events.ToArray(); }
            set { m_events.Clear(); if (value != null) m_events.AddRange(value); }
        }

        public void AddEvent(AnimationEvent evt) { if (evt != null) m_events.Add(evt); }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            string key = relativePath + "|" + (type != null ? type.Name : "") + "|" + propertyName;
            if (curve == null)
                m_curves.Remove(key);
            else
                m_curves[key] = curve;
        }

        public void ClearCurves() { m_curves.Clear(); }
        /// <summary>
        /// Does nothing in this stub, while Unity rewrites rotation keys so that neighbouring
        /// quaternions take the shorter path.
        /// </summary>
        public void EnsureQuaternionContinuity() { }

        /// <summary>
        /// Writes the curves' values at time into the fields or properties they name: the component
        /// of the curve's type on the child at its path (a name such as "_RimColor.r" sets one
        /// member of a Color or Vector field). Curves whose target is missing are skipped.
        /// </summary>
        public void SampleAnimation(GameObject go, float time)
        {
            if (go == null)
                return;
            foreach (KeyValuePair<string, AnimationCurve> kv in m_curves)
            {
                string[] parts = kv.Key.Split('|');
                Transform t = parts[0].Length == 0 ? go.transform : go.transform.Find(parts[0]);
                if (t == null)
                    continue;
                object target = null;
                if (parts[1] == "GameObject")
                    target = t.gameObject;
                else
                {
                    foreach (Component c in t.gameObject.GetComponents<Component>())
                    {
                        if (c != null && c.GetType().Name == parts[1])
                        {
                            target = c;
                            break;
                        }
                    }
                }
                if (target != null)
                    SetMember(target, parts[2], kv.Value.Evaluate(time));
            }
        }

        static void SetMember(object target, string propertyName, float value)
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            int dot = propertyName.IndexOf('.');
            string head = dot < 0 ? propertyName : propertyName.Substring(0, dot);
            System.Reflection.FieldInfo f = target.GetType().GetField(head, flags);
            System.Reflection.PropertyInfo p = f == null ? target.GetType().GetProperty(head, flags) : null;
            if (f == null && (p == null || !p.CanRead || !p.CanWrite))
                return;
            Type memberType = f != null ? f.FieldType : p.PropertyType;
            object v;
            if (dot < 0)
            {
                if (memberType == typeof(float)) v = value;
                else if (memberType == typeof(int)) v = (int)Math.Round(value);
                else if (memberType == typeof(bool)) v = value != 0f;
                else return;
            }
            else
            {
                v = f != null ? f.GetValue(target) : p.GetValue(target, null);
                System.Reflection.FieldInfo sub = v != null ? v.GetType().GetField(propertyName.Substring(dot + 1)) : null;
                if (sub == null || sub.FieldType != typeof(float))
                    return;
                sub.SetValue(v, value);
            }
            if (f != null)
                f.SetValue(target, v);
            else
                p.SetValue(target, v, null);
        }
    }

    /// <summary>Stand-in state: play flags, time and weights kept.</summary>
    public sealed class AnimationState : TrackedReference
    {
        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            m_owner = owner;
            this.clip = clip;
            this.name = name;
            wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }

        readonly Animation m_owner;
        bool m_enabled;
        float m_time;
        float m_stamp;

        // States move on with the engine clock: the time passed since the last look is added when
        // read. A state that does not loop stops (and rewinds) once it passes the end of its clip.
        void Sync()
        {
            float now = Time.time;
            float dt = now - m_stamp;
            m_stamp = now;
            if (!m_enabled || dt <= 0f)
                return;
            m_time += dt * speed;
            WrapMode mode = wrapMode == WrapMode.Default && m_owner != null ? m_owner.wrapMode : wrapMode;
            float len = length;
            if (mode == WrapMode.ClampForever)
            {
                if (m_time > len) m_time = len;
            }
            else if (mode != WrapMode.Loop && mode != WrapMode.PingPong && m_time >= len)
            {
                m_enabled = false;
                m_time = 0f;
            }
        }

        public bool enabled
        {
            get { Sync(); return m_enabled; }
            set { Sync(); m_enabled = value; }
        }

        public float weight;
        public WrapMode wrapMode;

        public float time
        {
            get { Sync(); return m_time; }
            set { Sync(); m_time = value; }
        }

        public float speed = 1f;
        public int layer;
        public AnimationBlendMode blendMode = AnimationBlendMode.Blend;
        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }

        public float normalizedTime
        {
            get { float l = length; return l > 0f ? time / l : 0f; }
            set { time = value * length; }
        }

        public float normalizedSpeed
        {
            get { float l = length; return l > 0f ? speed / l : 0f; }
            set { speed = value * length; }
        }

        /// <summary>
        /// Mixing transforms are ignored here, so a state always writes every curve of its clip,
        /// whereas Unity limits it to the given transform (and its children when recursive).
        /// </summary>
        public void AddMixingTransform(Transform mix) { }
        public void AddMixingTransform(Transform mix, bool recursive) { }
        public void RemoveMixingTransform(Transform mix) { }
    }

    /// <summary>Base of engine objects compared by reference (stand-in).</summary>
    public class TrackedReference
    {
        /// <summary>
        /// Only a null reference counts as false here, while Unity also treats a reference whose
        /// engine object is gone as false.
        /// </summary>
        public static implicit operator bool(TrackedReference exists) { return !ReferenceEquals(exists, null); }
    }

    /// <summary>
    /// Stand-in legacy animation component: clips become states; Play/CrossFade/Blend set the state
    /// flags; the states' time follows the engine clock (see AnimationState).
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();

        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;
        public bool animatePhysics;
        public bool animateOnlyIfVisible = true;
        public AnimationCullingType cullingType = AnimationCullingType.AlwaysAnimate;
        public Bounds localBounds;

        public AnimationState this[string name] { get { return Find(name); } }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in m_states)
                if (s.name == name)
                    return s;
            return null;
        }

        AnimationState FindOrDefault(string name)
        {
            AnimationState s = Find(name);
            if (s == null && clip != null && (name == null || name == clip.name))
            {
                AddClip(clip, clip.name);
                s = Find(clip.name);
            }
            return s;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_states)
                    if (s.enabled)
                        return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.enabled;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null || newName == null)
                return;
            RemoveClip(newName);
            m_states.Add(new AnimationState(this, clip, newName));
        }

        /// <summary>
        /// The frame range and loop frame are ignored, so the new state plays the whole clip,
        /// whereas Unity cuts a new clip from those frames.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) { AddClip(clip, newName); }

        public void RemoveClip(string clipName) { m_states.RemoveAll(s => s.name == clipName); }
        public void RemoveClip(AnimationClip clip) { m_states.RemoveAll(s => s.clip == clip); }
        public int GetClipCount() { return m_states.Count; }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = Find(name);
            return s != null ? s.clip : null;
        }

        void StopOthers(AnimationState keep, PlayMode mode)
        {
            foreach (AnimationState s in m_states)
                if (s != keep && (mode == PlayMode.StopAll || s.layer == keep.layer))
                {
                    s.enabled = false;
                    s.weight = 0f;
                }
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { return clip != null && Play(clip.name, mode); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = FindOrDefault(animation);
            if (s == null)
                return false;
            Track();
            StopOthers(s, mode);
            if (!s.enabled)
                s.time = 0f;
            s.enabled = true;
            s.weight = 1f;
            return true;
        }

        /// <summary>
        /// There is no fade: the state starts at full weight at once and the other states are
        /// stopped, where Unity fades the weights over fadeLength.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
        public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }

        /// <summary>
        /// fadeLength is ignored, so the weight jumps to targetWeight at once, where Unity moves it
        /// there over fadeLength.
        /// </summary>
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState s = FindOrDefault(animation);
            if (s == null)
                return;
            Track();
            s.enabled = true;
            s.weight = targetWeight;
        }

        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
        public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }

        /// <summary>
        /// Nothing is queued in this stub: with CompleteOthers while any state plays, the call only
        /// returns the state, and the state never starts later; Unity queues a copy of the state to
        /// play when the others finish and returns that copy.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            AnimationState s = FindOrDefault(animation);
            if (s != null && (queue == QueueMode.PlayNow || !isPlaying))
                Play(animation, mode);
            return s;
        }

        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue, mode); }

        public void Stop()
        {
            foreach (AnimationState s in m_states)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = Find(name);
            if (s != null)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState s in m_states)
                s.time = 0f;
        }

        public void Rewind(string name)
        {
            AnimationState s = Find(name);
            if (s != null)
                s.time = 0f;
        }

        /// <summary>Writes the playing states' curves (lower layers first) into their targets.</summary>
        public void Sample()
        {
            List<AnimationState> playing = new List<AnimationState>();
            foreach (AnimationState s in m_states)
                if (s.enabled && s.clip != null)
                    playing.Add(s);
            // Weights play no part: each playing state writes its values in turn, so a state
            // sampled later overwrites the earlier ones, whereas Unity blends them by weight.
            playing.Sort((a, b) => a.layer.CompareTo(b.layer));
            foreach (AnimationState s in playing)
                s.clip.SampleAnimation(gameObject, s.time);
        }

        // Animations that played since they last stopped: the frame loop samples them (SampleAll).
        static readonly List<Animation> s_tracked = new List<Animation>();

        void Track()
        {
            if (!s_tracked.Contains(this))
                s_tracked.Add(this);
        }

        /// <summary>The frame's animation step: every enabled animation samples its playing states.</summary>
        internal static void SampleAll()
        {
            foreach (Animation a in s_tracked.ToArray())
            {
                if (a == null || !a.isPlaying)
                {
                    s_tracked.Remove(a);
                    continue;
                }
                if (a.isActiveAndEnabled)
                    a.Sample();
            }
        }
        public void SyncLayer(int layer) { }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states).GetEnumerator(); }
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>
        /// Always empty here, while Unity lists the clips that the controller uses.
        /// </summary>
        public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
    }

    public struct AnimatorStateInfo
    {
        internal int m_NameHash;
        internal float m_NormalizedTime;
        internal bool m_Loop;

        public int nameHash { get { return m_NameHash; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        /// <summary>
        /// length and tagHash are always 0 and IsTag is always false here, unlike Unity, which
        /// reports the state's clip length and tag.
        /// </summary>
        public float length { get { return 0f; } }
        public bool loop { get { return m_Loop; } }
        public int tagHash { get { return 0; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == m_NameHash; }
        public bool IsTag(string tag) { return false; }
    }

    /// <summary>Stand-in animator: keeps its parameters and the state last asked to play.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        int m_stateHash;

        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public AnimatorCullingMode cullingMode = AnimatorCullingMode.AlwaysAnimate;
        public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
        public int layerCount { get { return 1; } }

        public static int StringToHash(string name)
        {
            if (name == null)
                return 0;
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name)
                    h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void SetBool(string name, bool value) { m_params[name] = value; }
        public bool GetBool(string name) { object v; return m_params.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetFloat(string name, float value) { m_params[name] = value; }
        /// <summary>
        /// Damping is ignored: the value is stored at once, where Unity moves the parameter toward
        /// it over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_params[name] = value; }
        public float GetFloat(string name) { object v; return m_params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public void SetInteger(string name, int value) { m_params[name] = value; }
        public int GetInteger(string name) { object v; return m_params.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        /// <summary>
        /// A trigger is stored as true and stays set until ResetTrigger, because no transition here
        /// consumes it; GetBool on its name reads true.
        /// </summary>
        public void SetTrigger(string name) { m_params[name] = true; }
        public void ResetTrigger(string name) { m_params.Remove(name); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        /// <summary>
        /// Only the hash of the state name is kept; layer and normalizedTime are ignored, and
        /// nothing is evaluated.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { m_stateHash = StringToHash(stateName); }
        public void Play(int stateNameHash) { m_stateHash = stateNameHash; }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName); }
        public void Rebind() { }
        public void Update(float deltaTime) { }

        /// <summary>
        /// Only nameHash is filled in; normalizedTime stays 0 and loop stays false however much
        /// time passes, and layerIndex is ignored.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo i = new AnimatorStateInfo();
            i.m_NameHash = m_stateHash;
            return i;
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }
    }
}
