// Stand-in for UnityEngine (Unity engine): GameObject with its component list, active flags, tag and layer,
// Find/FindWithTag, SendMessage and the Unity 4 component shortcuts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;
        internal bool m_Constructing;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            Init(name, true);
        }

        public GameObject(string name, params Type[] components)
        {
            Init(name, true);
            if (components != null)
                foreach (Type t in components) AddComponent(t);
        }

        GameObject(string name, bool inScene)
        {
            Init(name, inScene);
        }

        void Init(string name, bool inScene)
        {
            SetNameInternal(name);
            m_InScene = inScene;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inScene) EngineLoop.RegisterGameObject(this);
        }

        // A template object (prefab asset): not part of the scene, its scripts get no callbacks.
        internal static GameObject CreateAsset(string name) { return new GameObject(name, false); }

        internal bool IsLiveActive { get { return m_InScene && !m_Constructing && !m_Destroyed && activeInHierarchy; } }

        public Transform transform { get { EnsureAlive(); return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        [Obsolete("use activeSelf/activeInHierarchy")]
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public bool isStatic { get; set; }

        public int layer
        {
            get { return m_Layer; }
            set
            {
                if (value < 0 || value > 31) { Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); return; }
                m_Layer = value;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any non-empty string is stored here, and null or empty becomes "Untagged". Unity
            // instead reports an error for a tag that is not defined in its tag list.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        /// <summary>
        /// This is a plain string comparison, so an undefined tag just gives false. Unity logs an
        /// error when the tag passed is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public void SetActive(bool value)
        {
            EnsureAlive();
            if (m_ActiveSelf == value) return;
            List<KeyValuePair<GameObject, bool>> before = SnapshotLive(this);
            m_ActiveSelf = value;
            ApplyActivation(before);
        }

        [Obsolete("use SetActive")]
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in m_Transform.Subtree()) t.m_GameObject.SetActive(state);
        }

        internal static List<KeyValuePair<GameObject, bool>> SnapshotLive(GameObject root)
        {
            List<KeyValuePair<GameObject, bool>> list = new List<KeyValuePair<GameObject, bool>>();
            foreach (Transform t in root.m_Transform.Subtree())
                list.Add(new KeyValuePair<GameObject, bool>(t.m_GameObject, t.m_GameObject.IsLiveActive));
            return list;
        }

        internal static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (KeyValuePair<GameObject, bool> kv in before)
            {
                GameObject go = kv.Key;
                if (go.m_Destroyed) continue;
                bool now = go.IsLiveActive;
                if (now == kv.Value) continue;
                if (now) EngineLoop.OnGameObjectActivated(go);
                else EngineLoop.OnGameObjectDeactivated(go);
            }
        }

        // ---- components ----

        public Component AddComponent(Type componentType)
        {
            EnsureAlive();
            if (componentType == null) throw new ArgumentNullException("componentType");
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type '" + componentType.FullName + "'");
                return null;
            }
            if (componentType == typeof(Transform)) return m_Transform;
            foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent rc = (RequireComponent)a;
                foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null && !req.IsAbstract) AddComponent(req);
            }
            Component c = AddComponentNoCallbacks(componentType);
            if (IsLiveActive) EngineLoop.ActivateComponent(c);
            return c;
        }

        internal Component AddComponentNoCallbacks(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineLoop.RegisterComponent(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            Type t = EngineLoop.FindTypeByName(className, typeof(Component));
            if (t == null)
            {
                Debug.LogError("AddComponent: class '" + className + "' not found");
                return null;
            }
            return AddComponent(t);
        }

        internal void RemoveComponentInternal(Component c) { m_Components.Remove(c); }

        static bool NameMatches(Type t, string typeName)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                if (t.Name == typeName || t.FullName == typeName) return true;
            return false;
        }

        public Component GetComponent(Type type)
        {
            EnsureAlive();
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            EnsureAlive();
            foreach (Component c in m_Components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(string type)
        {
            EnsureAlive();
            foreach (Component c in m_Components)
                if (NameMatches(c.GetType(), type)) return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }

        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            GetComponents<T>(r);
            return r.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
                if (c is T) results.Add((T)(object)c);
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> result, bool firstOnly)
        {
            foreach (Transform t in m_Transform.Subtree())
            {
                GameObject go = t.m_GameObject;
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                        if (firstOnly) return;
                    }
                }
            }
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            CollectInChildren(type, includeInactive, r, true);
            return r.Count > 0 ? r[0] : null;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component c = GetComponentInChildren(typeof(T), includeInactive);
            return c == null ? default(T) : (T)(object)c;
        }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            CollectInChildren(type, includeInactive, r, false);
            return r.ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> r = new List<T>();
            GetComponentsInChildren<T>(includeInactive, r);
            return r.ToArray();
        }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren<T>(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            List<Component> r = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, r, false);
            results.Clear();
            foreach (Component c in r) results.Add((T)(object)c);
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_GameObject.m_Components)
                    if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>()
        {
            Component c = GetComponentInParent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
        }

        public Component[] GetComponentsInParent(Type type) { return GetComponentsInParent(type, false); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_GameObject.m_Components)
                    if (type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            Component[] cs = GetComponentsInParent(typeof(T), includeInactive);
            T[] r = new T[cs.Length];
            for (int i = 0; i < cs.Length; i++) r[i] = (T)(object)cs[i];
            return r;
        }

        // Unity 4 shortcuts
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public ConstantForce constantForce { get { return GetComponent<ConstantForce>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }

        public void SampleAnimation(AnimationClip clip, float time)
        {
            // nothing is animated in the stand-in
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            EnsureAlive();
            bool found = DeliverMessage(methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            EnsureAlive();
            bool found = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                found |= t.m_GameObject.DeliverMessage(methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            EnsureAlive();
            bool found = false;
            foreach (Transform t in m_Transform.Subtree())
                found |= t.m_GameObject.DeliverMessage(methodName, parameter);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        bool DeliverMessage(string methodName, object value)
        {
            if (m_Destroyed || !activeInHierarchy) return false;
            bool found = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (EngineLoop.InvokeMessage(mb, methodName, value)) found = true;
            }
            return found;
        }

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            string last = parts[parts.Length - 1];
            foreach (GameObject go in EngineLoop.SceneGameObjects())
            {
                if (!go.activeInHierarchy || go.GetNameInternal() != last) continue;
                Transform t = go.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.m_GameObject.GetNameInternal() != parts[i]) { ok = false; break; }
                }
                if (ok && rooted && t.m_Parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        /// <summary>
        /// An undefined tag just finds nothing here and gives null. Unity throws a UnityException
        /// for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.SceneGameObjects())
                if (go.activeInHierarchy && go.m_Tag == tag) return go;
            return null;
        }

        /// <summary>
        /// An undefined tag gives an empty array here. Unity throws a UnityException instead.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in EngineLoop.SceneGameObjects())
                if (go.activeInHierarchy && go.m_Tag == tag) r.Add(go);
            return r.ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // the rendering and physics components are looked up by name (they live in other files of the stand-in)
            go.AddComponent("MeshFilter");
            // The MeshFilter gets no mesh and the MeshRenderer no material here. Unity fills both
            // with its built-in primitive mesh and default material.
            go.AddComponent("MeshRenderer");
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent("SphereCollider"); break;
                case PrimitiveType.Capsule: go.AddComponent("CapsuleCollider"); break;
                case PrimitiveType.Cylinder: go.AddComponent("CapsuleCollider"); break;
                case PrimitiveType.Cube: go.AddComponent("BoxCollider"); break;
                default: go.AddComponent("MeshCollider"); break;
            }
            return go;
        }

        // ---- destruction and cloning ----

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            List<Transform> subtree = new List<Transform>(m_Transform.Subtree());
            foreach (Transform t in subtree)
            {
                t.m_GameObject.m_DestroyPending = true;
                foreach (Component c in t.m_GameObject.m_Components.ToArray())
                    EngineLoop.RunDisableAndDestroy(c);
            }
            if (m_Transform.m_Parent != null) m_Transform.DetachFromParent();
            foreach (Transform t in subtree)
            {
                GameObject go = t.m_GameObject;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    EngineLoop.ForgetComponent(c);
                }
                go.m_Destroyed = true;
                EngineLoop.UnregisterGameObject(go);
            }
        }

        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneNode(src, null, map, pairs);
            foreach (KeyValuePair<Component, Component> kv in pairs)
            {
                CopyFields(kv.Key, kv.Value, map);
                Behaviour sb = kv.Key as Behaviour;
                if (sb != null) ((Behaviour)kv.Value).m_Enabled = sb.m_Enabled;
                kv.Value.hideFlags = kv.Key.hideFlags;
            }
            return root;
        }

        static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.GetNameInternal(), false);
            go.m_Constructing = true;
            go.m_InScene = true;
            EngineLoop.RegisterGameObject(go);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Tag = src.m_Tag;
            go.m_Layer = src.m_Layer;
            go.isStatic = src.isStatic;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            Transform st = src.m_Transform, dt = go.m_Transform;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            if (parent != null) dt.SetParentNoActivation(parent, false);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = go.AddComponentNoCallbacks(c.GetType());
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in st.m_Children.ToArray())
                CloneNode(child.m_GameObject, dt, map, pairs);
            return go;
        }

        internal static void ActivateClone(GameObject root)
        {
            List<Transform> subtree = new List<Transform>(root.m_Transform.Subtree());
            foreach (Transform t in subtree) t.m_GameObject.m_Constructing = false;
            foreach (Transform t in subtree)
            {
                GameObject go = t.m_GameObject;
                if (go.IsLiveActive) EngineLoop.OnGameObjectActivated(go);
            }
        }
    }
}
