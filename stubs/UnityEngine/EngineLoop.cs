// Stand-in for UnityEngine (Unity engine): the player's frame loop. Not a Unity API: the player host and the
// tests drive it. It runs Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate, coroutines, Invoke, delayed
// Destroy and OnApplicationPause/Focus/Quit, finding the script callbacks by reflection.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // ---- settings and state ----

        // Game time that one frame advances (before Time.timeScale). Default 1/30 s, so runs are deterministic.
        public static float FixedStep { get; set; } = 1f / 30f;

        // When true, RunFrame sleeps so that a frame lasts at least FixedStep of wall time.
        public static bool Paced { get; set; }

        // When true, Debug.Log* also writes to the console (stdout for logs, stderr for warnings and errors).
        public static bool LogToConsole { get; set; } = true;

        // Set by Application.Quit; Run returns once OnApplicationQuit has been sent.
        public static bool QuitRequested { get; internal set; }

        public static int FrameCount { get { return Time.s_FrameCount; } }

        static bool s_QuitHandled;
        static int s_MainThreadId = -1;

        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<Transform> s_Roots = new List<Transform>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float rate;
            public bool cancelled;
        }

        // ---- driving ----

        // Destroys every scene object (running their OnDisable/OnDestroy) and resets time and the quit flag.
        public static void Reset()
        {
            s_MainThreadId = Thread.CurrentThread.ManagedThreadId;
            foreach (Transform root in s_Roots.ToArray())
            {
                if (Object.IsAlive(root) && Object.IsAlive(root.m_GameObject)) root.m_GameObject.DestroyNow();
            }
            s_GameObjects.Clear();
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            Action a;
            while (s_Posted.TryDequeue(out a)) { }
            QuitRequested = false;
            s_QuitHandled = false;
            Time.ResetClock();
        }

        // Runs frames until `frames` have run or Application.Quit was called; returns the number of frames run.
        public static int Run(int frames)
        {
            int n = 0;
            while (n < frames)
            {
                if (QuitRequested) break;
                RunFrame();
                n++;
            }
            if (QuitRequested && !s_QuitHandled) HandleQuit();
            return n;
        }

        // Runs one frame.
        public static void RunFrame()
        {
            s_MainThreadId = Thread.CurrentThread.ManagedThreadId;
            long startTicks = Stopwatch.GetTimestamp();
            // Each frame is given a step of FixedStep, or 1/captureFramerate when that is set,
            // whatever the wall clock did. In Unity, Time.deltaTime follows real elapsed time
            // unless captureFramerate is set, and FixedUpdate runs zero or more times a frame by
            // fixedDeltaTime. Here FixedUpdate runs exactly once a frame.
            float step = Time.captureFramerate > 0 ? 1f / Time.captureFramerate : FixedStep;
            Time.BeginFrame(step);

            RunPosted();

            // FixedUpdate (once per frame)
            CallStarted("FixedUpdate");
            ResumeCoroutines(Phase.Fixed);

            // Start, then Update
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (Ready(mb) && !mb.m_Started)
                {
                    mb.m_Started = true;
                    CallCallback(mb, "Start");
                }
            }
            CallStarted("Update");

            RunInvokes();
            ResumeCoroutines(Phase.Update);

            // Animation: playing legacy animations write their curves (see Animation.SampleAll).
            Animation.SampleAll();

            CallStarted("LateUpdate");

            // Rendering: every enabled camera sends its render callbacks (see RenderStep).
            Camera.RenderAllCameras();

            // GUI: OnGUI once a frame (the Repaint event), after rendering.
            CallStarted("OnGUI");

            ResumeCoroutines(Phase.EndOfFrame);
            // Key down/up flags and acceleration events last one frame, as on a device.
            Input.EndFrame();
            // An object handed to ScheduleDestroy with no delay is destroyed only here, after
            // rendering, OnGUI and end-of-frame coroutines. Its scripts still get OnGUI this
            // frame. Unity carries out such a Destroy after the Update loop and before rendering.
            RunPendingDestroys();
            Compact();

            if (QuitRequested && !s_QuitHandled) HandleQuit();

            if (Paced)
            {
                double elapsed = (Stopwatch.GetTimestamp() - startTicks) / (double)Stopwatch.Frequency;
                double rest = FixedStep - elapsed;
                if (rest > 0) Thread.Sleep(TimeSpan.FromSeconds(rest));
            }
        }

        // Queues an action to run on the frame loop at the start of the next frame (callable from any thread).
        public static void Post(Action action)
        {
            if (action != null) s_Posted.Enqueue(action);
        }

        // Sends OnApplicationPause(paused) to every active script.
        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

        // Sends OnApplicationFocus(focus) to every active script.
        public static void SendApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        // The scene's root objects, in order.
        public static GameObject[] GetRootGameObjects()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (Transform t in s_Roots) if (Object.IsAlive(t.m_GameObject)) r.Add(t.m_GameObject);
            return r.ToArray();
        }

        // The scripts of the scene (RenderStep reads them).
        internal static MonoBehaviour[] LiveBehaviours() { return s_Behaviours.ToArray(); }

        internal static bool IsMainThread { get { return s_MainThreadId == -1 || s_MainThreadId == Thread.CurrentThread.ManagedThreadId; } }

        static void RunPosted()
        {
            Action a;
            int n = s_Posted.Count;
            while (n-- > 0 && s_Posted.TryDequeue(out a))
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static bool Ready(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.IsLive; }

        // Sends a per-frame callback to every started, enabled script.
        static void CallStarted(string callback)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Ready(mb) && mb.m_Started) CallCallback(mb, callback);
        }

        static void Broadcast(string callback, bool value)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.IsLive) continue;
                MethodInfo m = Callbacks.Get(mb.GetType(), callback);
                if (m == null) continue;
                Call(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
        }

        /// <summary>
        /// Only OnApplicationQuit is sent, and no object is destroyed. Unity follows
        /// OnApplicationQuit with OnDisable and OnDestroy on every object. Here those come only
        /// from a later Reset.
        /// </summary>
        static void HandleQuit()
        {
            s_QuitHandled = true;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.IsLive) CallCallback(mb, "OnApplicationQuit");
        }

        // ---- registry ----

        internal static void RegisterGameObject(GameObject go)
        {
            s_GameObjects.Add(go);
            s_Roots.Add(go.m_Transform);
        }

        internal static void UnregisterGameObject(GameObject go)
        {
            s_GameObjects.Remove(go);
            s_Roots.Remove(go.m_Transform);
        }

        internal static void RootChanged(Transform t, bool isRootNow)
        {
            if (!t.m_GameObject.m_InScene) return;
            if (isRootNow) { if (!s_Roots.Contains(t)) s_Roots.Add(t); }
            else s_Roots.Remove(t);
        }

        internal static int RootIndex(Transform t) { return s_Roots.IndexOf(t); }

        internal static void SetRootIndex(Transform t, int index)
        {
            if (!s_Roots.Remove(t)) return;
            if (index < 0) index = 0;
            if (index > s_Roots.Count) index = s_Roots.Count;
            s_Roots.Insert(index, t);
        }

        internal static List<GameObject> SceneGameObjects()
        {
            List<GameObject> r = new List<GameObject>(s_GameObjects.Count);
            foreach (GameObject go in s_GameObjects) if (!go.m_Destroyed && !go.m_Constructing) r.Add(go);
            return r;
        }

        internal static List<Object> FindSceneObjects(Type type, bool includeInactive)
        {
            List<Object> r = new List<Object>();
            bool wantGo = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject go in SceneGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (wantGo) r.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) r.Add(c);
            }
            return r;
        }

        internal static void RegisterComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && c.m_GameObject.m_InScene) s_Behaviours.Add(mb);
        }

        internal static void ForgetComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            StopAllCoroutines(mb);
            CancelInvoke(mb, null);
        }

        static void Compact()
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokes.RemoveAll(i => i.cancelled);
        }

        // ---- lifecycle ----

        internal static void ActivateComponent(Component c)
        {
            if (!c.IsLive) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (mb != null) CallCallback(mb, "Awake");
            }
            if (!c.IsLive) return;
            if (c.IsEnabledForCallbacks && !c.m_EnableCalled)
            {
                c.m_EnableCalled = true;
                if (mb != null) CallCallback(mb, "OnEnable");
            }
        }

        internal static void OnGameObjectActivated(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                ActivateComponent(c);
            }
        }

        internal static void OnGameObjectDeactivated(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                MonoBehaviour mb = c as MonoBehaviour;
                if (c.m_EnableCalled)
                {
                    c.m_EnableCalled = false;
                    if (mb != null) CallCallback(mb, "OnDisable");
                }
                if (mb != null) StopAllCoroutines(mb);
            }
        }

        internal static void OnBehaviourEnabled(Behaviour b)
        {
            if (b.IsLive) ActivateComponent(b);
        }

        internal static void OnBehaviourDisabled(Behaviour b)
        {
            if (!b.m_EnableCalled) return;
            b.m_EnableCalled = false;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null) CallCallback(mb, "OnDisable");
        }

        internal static void RunDisableAndDestroy(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (c.m_EnableCalled)
            {
                c.m_EnableCalled = false;
                if (mb != null) CallCallback(mb, "OnDisable");
            }
            if (mb != null)
            {
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
            }
            if (c.m_Awoken)
            {
                c.m_Awoken = false;
                if (mb != null) CallCallback(mb, "OnDestroy");
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            obj.m_DestroyPending = true;
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        static void RunPendingDestroys()
        {
            if (s_PendingDestroy.Count == 0) return;
            float now = Time.time;
            List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                if (s_PendingDestroy[i].Value <= now)
                {
                    due.Add(s_PendingDestroy[i]);
                    s_PendingDestroy.RemoveAt(i);
                    i--;
                }
            }
            foreach (KeyValuePair<Object, float> kv in due)
            {
                if (!Object.IsAlive(kv.Key)) continue;
                try { kv.Key.DestroyNow(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---- reflection on script methods ----

        static class Callbacks
        {
            static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

            public static MethodInfo Get(Type type, string name)
            {
                Dictionary<string, MethodInfo> d;
                if (!s_Cache.TryGetValue(type, out d))
                {
                    d = new Dictionary<string, MethodInfo>();
                    s_Cache[type] = d;
                }
                MethodInfo m;
                if (!d.TryGetValue(name, out m))
                {
                    m = Find(type, name);
                    d[name] = m;
                }
                return m;
            }

            static MethodInfo Find(Type type, string name)
            {
                bool wantsBool = name == "OnApplicationPause" || name == "OnApplicationFocus";
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 0) return m;
                        if (wantsBool && ps.Length == 1 && ps[0].ParameterType == typeof(bool)) return m;
                    }
                }
                return null;
            }
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        static MethodInfo[] MessageMethods(Type type, string name)
        {
            lock (s_Messages)
            {
                Dictionary<string, MethodInfo[]> d;
                if (!s_Messages.TryGetValue(type, out d))
                {
                    d = new Dictionary<string, MethodInfo[]>();
                    s_Messages[type] = d;
                }
                MethodInfo[] ms;
                if (!d.TryGetValue(name, out ms))
                {
                    List<MethodInfo> list = new List<MethodInfo>();
                    for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.Name != name || m.IsGenericMethodDefinition) continue;
                            if (m.GetParameters().Length <= 1) list.Add(m);
                        }
                    }
                    ms = list.ToArray();
                    d[name] = ms;
                }
                return ms;
            }
        }

        // Picks the method to call for a message with the given argument (null: none), and the argument array.
        static MethodInfo PickMessageMethod(Type type, string name, object value, out object[] args)
        {
            args = null;
            MethodInfo zero = null;
            foreach (MethodInfo m in MessageMethods(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    if (zero == null) zero = m;
                    continue;
                }
                Type pt = ps[0].ParameterType;
                if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value))
                {
                    args = new object[] { value };
                    return m;
                }
            }
            return zero;
        }

        static void CallCallback(MonoBehaviour mb, string name)
        {
            MethodInfo m = Callbacks.Get(mb.GetType(), name);
            if (m == null) return;
            object r = Call(mb, m, null);
            IEnumerator e = r as IEnumerator;
            // Any callback that returns an IEnumerator is started as a coroutine, Update,
            // LateUpdate and OnGUI included. Unity runs only some callbacks, such as Start, as
            // coroutines and reports an error for per-frame ones like Update.
            if (e != null && !mb.m_Destroyed && mb.IsLive) StartCoroutine(mb, e, name);
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, mb);
            }
            catch (Exception e)
            {
                Debug.LogException(e, mb);
            }
            return null;
        }

        internal static bool InvokeMessage(MonoBehaviour mb, string methodName, object value)
        {
            object[] args;
            MethodInfo m = PickMessageMethod(mb.GetType(), methodName, value, out args);
            if (m == null) return false;
            object r = Call(mb, m, args);
            IEnumerator e = r as IEnumerator;
            if (e != null && !mb.m_Destroyed && mb.IsLive) StartCoroutine(mb, e, methodName);
            return true;
        }

        internal static IEnumerator InvokeForEnumerator(MonoBehaviour mb, string methodName, object value)
        {
            object[] args;
            MethodInfo m = PickMessageMethod(mb.GetType(), methodName, value, out args);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Call(mb, m, args) as IEnumerator;
        }

        static readonly Dictionary<string, Type> s_TypesByName = new Dictionary<string, Type>();

        // Finds a type by its name or full name in the loaded assemblies (preferring subclasses of baseType).
        internal static Type FindTypeByName(string name, Type baseType)
        {
            string key = baseType.FullName + "|" + name;
            lock (s_TypesByName)
            {
                Type found;
                if (s_TypesByName.TryGetValue(key, out found)) return found;
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                    {
                        if (t == null || (t.Name != name && t.FullName != name)) continue;
                        if (!baseType.IsAssignableFrom(t)) continue;
                        found = t;
                        break;
                    }
                    if (found != null) break;
                }
                if (found != null) s_TypesByName[key] = found;
                return found;
            }
        }

        // ---- coroutines ----

        enum Phase { Fixed, Update, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_MethodName = methodName;
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.m_Done || co.m_Running) return;
            co.m_Running = true;
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e, co.m_Owner);
                more = false;
            }
            co.m_Running = false;
            co.m_ResumeTime = Time.s_FrameCount; // frame of the last step (reused below for WaitForSeconds)
            if (!more || co.m_Done)
            {
                co.m_Done = true;
                // a routine waiting on this one resumes in the same frame, as in Unity
                foreach (Coroutine w in s_Coroutines.ToArray())
                {
                    if (!w.m_Done && !w.m_Running && ReferenceEquals(w.m_Waiting, co)
                        && w.m_Owner != null && !w.m_Owner.m_Destroyed && w.m_Owner.IsLive)
                        Step(w);
                }
                return;
            }
            SetWait(co, co.m_Routine.Current);
        }

        sealed class FrameWait
        {
            public int frame;
        }

        sealed class TimeWait
        {
            public float until;
        }

        static void SetWait(Coroutine co, object current)
        {
            if (current == null)
            {
                co.m_Waiting = new FrameWait { frame = Time.s_FrameCount };
                return;
            }
            WaitForSeconds ws = current as WaitForSeconds;
            if (ws != null)
            {
                co.m_Waiting = new TimeWait { until = Time.time + ws.m_Seconds };
                return;
            }
            if (current is WaitForEndOfFrame || current is WaitForFixedUpdate)
            {
                co.m_Waiting = current;
                co.m_ResumeTime = Time.s_FrameCount;
                return;
            }
            if (current is Coroutine)
            {
                co.m_Waiting = current;
                return;
            }
            IEnumerator nested = current as IEnumerator;
            if (nested != null)
            {
                Coroutine child = StartCoroutine(co.m_Owner, nested, null);
                co.m_Waiting = child;
                return;
            }
            // Any yielded object with a bool isDone property is polled each Update phase until it
            // reads true. Unity waits on its own yield types such as AsyncOperation and treats any
            // other object as a one-frame wait.
            if (IsDoneProperty(current.GetType()) != null)
            {
                co.m_Waiting = current;
                return;
            }
            co.m_Waiting = new FrameWait { frame = Time.s_FrameCount };
        }

        static readonly Dictionary<Type, PropertyInfo> s_IsDone = new Dictionary<Type, PropertyInfo>();

        static PropertyInfo IsDoneProperty(Type t)
        {
            PropertyInfo p;
            if (!s_IsDone.TryGetValue(t, out p))
            {
                p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (p != null && p.PropertyType != typeof(bool)) p = null;
                s_IsDone[t] = p;
            }
            return p;
        }

        static bool IsReady(Coroutine co, Phase phase)
        {
            object w = co.m_Waiting;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (w is WaitForFixedUpdate) return phase == Phase.Fixed && co.m_ResumeTime < Time.s_FrameCount;
            if (phase != Phase.Update) return false;
            FrameWait fw = w as FrameWait;
            if (fw != null) return fw.frame < Time.s_FrameCount;
            TimeWait tw = w as TimeWait;
            if (tw != null) return Time.time >= tw.until;
            Coroutine child = w as Coroutine;
            if (child != null) return child.m_Done;
            if (w == null) return true;
            PropertyInfo p = IsDoneProperty(w.GetType());
            if (p == null) return true;
            try { return (bool)p.GetValue(w, null); }
            catch (Exception e) { Debug.LogException(e); return true; }
        }

        static void ResumeCoroutines(Phase phase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Running) continue;
                MonoBehaviour owner = co.m_Owner;
                if (owner == null || owner.m_Destroyed || !owner.IsLive) { co.m_Done = true; continue; }
                if (!IsReady(co, phase)) continue;
                Step(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine, Coroutine coroutine)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Owner != owner || co.m_Done) continue;
                if (coroutine != null && !ReferenceEquals(co, coroutine)) continue;
                if (routine != null && !ReferenceEquals(co.m_Routine, routine)) continue;
                if (methodName != null && co.m_MethodName != methodName) continue;
                co.m_Done = true;
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
                if (ReferenceEquals(co.m_Owner, owner)) co.m_Done = true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            if (repeatRate == 0f)
            {
                Debug.LogError("Invoke repeat rate has to be larger than 0.00001F)");
                return;
            }
            s_Invokes.Add(new InvokeEntry { owner = owner, method = methodName, time = Time.time + Math.Max(0f, time), rate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (ReferenceEquals(e.owner, owner) && (methodName == null || e.method == methodName)) e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (!e.cancelled && ReferenceEquals(e.owner, owner) && (methodName == null || e.method == methodName)) return true;
            return false;
        }

        static void RunInvokes()
        {
            float now = Time.time;
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                int guard = 0;
                while (!e.cancelled && e.time <= now && guard++ < 16)
                {
                    if (e.owner.m_Destroyed) { e.cancelled = true; break; }
                    if (e.rate < 0f) e.cancelled = true;
                    else e.time += e.rate;
                    MethodInfo m = null;
                    foreach (MethodInfo c in MessageMethods(e.owner.GetType(), e.method))
                        if (c.GetParameters().Length == 0) { m = c; break; }
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                        e.cancelled = true;
                        break;
                    }
                    Call(e.owner, m, null);
                }
            }
        }
    }
}
