// Stand-in for UnityEngine (Unity engine): the base Object with instance ids, names and the
// "destroyed compares equal to null" rule; Destroy, Instantiate and the FindObject helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID;

        int m_InstanceID;
        string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_DestroyPending;
        internal bool m_DontDestroyOnLoad;
        HideFlags m_HideFlags;

        public Object()
        {
            m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
        }

        public int GetInstanceID() { return m_InstanceID; }

        internal virtual string GetNameInternal() { return m_Name; }
        internal virtual void SetNameInternal(string value) { m_Name = value; }

        public string name
        {
            get { EnsureAlive(); return GetNameInternal(); }
            set { EnsureAlive(); SetNameInternal(value); }
        }

        public HideFlags hideFlags
        {
            get { return m_HideFlags; }
            set { m_HideFlags = value; }
        }

        internal void EnsureAlive()
        {
            if (m_Destroyed)
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        public override string ToString()
        {
            if (m_Destroyed) return "null";
            return GetNameInternal() + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, o);
        }

        public override int GetHashCode() { return m_InstanceID; }

        static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = !IsAlive(a);
            bool bNull = !IsAlive(b);
            if (aNull && bNull) return true;
            if (aNull || bNull) return false;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return IsAlive(exists); }

        // ---- destruction ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj)) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            obj.DestroyNow();
        }

        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        // Runs the destruction of this object (callbacks included); overridden by GameObject and Component.
        internal virtual void DestroyNow()
        {
            m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (!IsAlive(target)) return;
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
            target.m_DontDestroyOnLoad = true;
        }

        // ---- instantiate ----

        public static Object Instantiate(Object original)
        {
            CheckNullArgument(original, "The Object you want to instantiate is null.");
            return CloneObject(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            CheckNullArgument(original, "The Object you want to instantiate is null.");
            return CloneObject(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            CheckNullArgument(original, "The Object you want to instantiate is null.");
            return CloneObject(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            CheckNullArgument(original, "The Object you want to instantiate is null.");
            return (T)CloneObject(original, null, false, Vector3.zero, Quaternion.identity);
        }

        static void CheckNullArgument(object arg, string message)
        {
            if (arg == null || (arg is Object && !IsAlive((Object)arg)))
                throw new ArgumentException(message);
        }

        static Object CloneObject(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcComp != null) srcGo = srcComp.gameObject;
            if (srcGo != null)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                GameObject clone = GameObject.CloneTree(srcGo, map);
                clone.SetNameInternal(srcGo.GetNameInternal() + "(Clone)");
                Transform t = clone.transform;
                if (parent != null) t.SetParentNoActivation(parent, false);
                if (placed)
                {
                    t.position = position;
                    t.rotation = rotation;
                }
                GameObject.ActivateClone(clone);
                if (srcComp != null) return map[srcComp];
                return clone;
            }
            Object copy = (Object)original.MemberwiseClone();
            copy.m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
            copy.m_Name = original.GetNameInternal() + "(Clone)";
            copy.m_Destroyed = false;
            copy.m_DestroyPending = false;
            // the copy gets its own arrays and collections
            CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
            return copy;
        }

        // Copies the instance fields of src into dst (for fields declared below the engine's base classes),
        // remapping references to objects of the cloned tree and copying arrays and lists.
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                     && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                // Every instance field that is not a constant is copied here, including private
                // and [NonSerialized] fields and dictionaries and hash sets. Unity's Instantiate
                // copies only serialized fields, so in Unity the other fields of the clone keep
                // the values the constructor and field initializers give them.
                foreach (FieldInfo f in FieldCache.Get(t))
                {
                    object v = f.GetValue(src);
                    f.SetValue(dst, RemapValue(v, map));
                }
            }
        }

        static object RemapValue(object v, Dictionary<Object, Object> map) { return RemapValue(v, map, 0); }

        // Unity copies serialized plain classes ([Serializable], the game's own) by value; so does the clone.
        static bool IsSerializablePlainClass(Type t)
        {
            if (!t.IsClass || t == typeof(string) || typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t)) return false;
            if (!t.IsSerializable || t.Assembly == typeof(object).Assembly) return false;
            string ns = t.Namespace ?? "";
            return !ns.StartsWith("System") && !ns.StartsWith("Microsoft");
        }

        static object RemapValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (depth > 8) return v;
            Object uo = v as Object;
            if (uo != null)
            {
                Object mapped;
                if (map.TryGetValue(uo, out mapped)) return mapped;
                return v;
            }
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = (Array)arr.Clone();
                Type et = arr.GetType().GetElementType();
                if (arr.Rank == 1 && !et.IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(RemapValue(copy.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(vt);
                Type et = vt.GetGenericArguments()[0];
                bool remap = !et.IsValueType;
                foreach (object e in src) copy.Add(remap ? RemapValue(e, map, depth + 1) : e);
                return copy;
            }
            if (IsSerializablePlainClass(vt))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
                for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in FieldCache.Get(t))
                        f.SetValue(copy, RemapValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            if (vt.IsGenericType)
            {
                Type def = vt.GetGenericTypeDefinition();
                if (def == typeof(Dictionary<,>) || def == typeof(HashSet<>))
                {
                    object comparer = vt.GetProperty("Comparer").GetValue(v, null);
                    try { return Activator.CreateInstance(vt, v, comparer); }
                    catch (MissingMethodException) { return v; }
                }
            }
            return v;
        }

        static class FieldCache
        {
            static readonly Dictionary<Type, FieldInfo[]> s_Cache = new Dictionary<Type, FieldInfo[]>();
            public static FieldInfo[] Get(Type t)
            {
                lock (s_Cache)
                {
                    FieldInfo[] fields;
                    if (!s_Cache.TryGetValue(t, out fields))
                    {
                        List<FieldInfo> list = new List<FieldInfo>();
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (f.IsLiteral) continue;
                            list.Add(f);
                        }
                        fields = list.ToArray();
                        s_Cache[t] = fields;
                    }
                    return fields;
                }
            }
        }

        // ---- find ----

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindSceneObjects(type, false).ToArray(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> list = EngineLoop.FindSceneObjects(typeof(T), false);
            T[] r = new T[list.Count];
            for (int i = 0; i < r.Length; i++) r[i] = (T)list[i];
            return r;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }

    public class MissingComponentException : Exception
    {
        public MissingComponentException() { }
        public MissingComponentException(string message) : base(message) { }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
