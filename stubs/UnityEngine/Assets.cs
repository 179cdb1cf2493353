// Stand-in for UnityEngine (Unity engine): ScriptableObject, TextAsset, Resources, AssetBundle and the
// asynchronous requests. Resources.Load reads <project>/Assets/Resources/<path>.*: text and data files become
// TextAsset; art that is not there comes back as a blank placeholder of the asked type; a .prefab file in plain
// text ("#standin-prefab", see Placeholders.BuildPrefab) gives a GameObject tree with the named components.
// Stand-in bundle format: the bytes of a bundle are its main asset (name "1"). An optional first line
// "#standin-asset <TypeName>" names the asset's type (the rest is then the content); without it the type is
// taken from the bundle's file name (.prefab, .mat, .png, ...) or from the type the caller asks for. A component
// type (e.g. "#standin-asset FxDuration") makes the main asset a GameObject holding that component.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = EngineLoop.FindTypeByName(className, typeof(ScriptableObject));
            return t == null ? null : CreateInstance(t);
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            CallIfPresent(so, "Awake");
            CallIfPresent(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        static void CallIfPresent(ScriptableObject so, string name)
        {
            for (Type t = so.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(so, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                return;
            }
        }
    }

    public class TextAsset : Object
    {
        byte[] m_Bytes;

        public TextAsset() { m_Bytes = new byte[0]; }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        internal ResourceRequest(Object asset) : base(true) { m_Asset = asset; }
        public Object asset { get { return m_Asset; } }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        internal AssetBundleRequest(Object asset) : base(true) { m_Asset = asset; }
        public Object asset { get { return m_Asset; } }
        public Object[] allAssets { get { return m_Asset == null ? new Object[0] : new Object[] { m_Asset }; } }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        internal AssetBundleCreateRequest(AssetBundle bundle) : base(true) { m_Bundle = bundle; }
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    // Makes the blank stand-ins of assets.
    internal static class Placeholders
    {
        static readonly HashSet<string> s_TextExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".txt", ".xml", ".json", ".lua", ".bytes", ".csv", ".html", ".htm", ".yaml", ".yml", ".fnt", ".ini", ".cfg", ".dat", ".bin", ""
        };

        internal static bool IsTextExtension(string ext) { return s_TextExtensions.Contains(ext); }

        // The asset type a file name suggests (null when it suggests none).
        internal static Type TypeFromFileName(string fileName)
        {
            string f = fileName.ToLowerInvariant();
            if (f.EndsWith(".u3dext")) f = f.Substring(0, f.Length - 7);
            string ext = Path.GetExtension(f);
            switch (ext)
            {
                case ".prefab": case ".fbx": case ".obj": return typeof(GameObject);
                case ".mat": return EngineLoop.FindTypeByName("Material", typeof(Object));
                case ".png": case ".tga": case ".jpg": case ".jpeg": case ".psd": case ".dds": case ".bmp": case ".exr":
                    return EngineLoop.FindTypeByName("Texture2D", typeof(Object));
                case ".mp3": case ".ogg": case ".wav": return EngineLoop.FindTypeByName("AudioClip", typeof(Object));
                case ".anim": return EngineLoop.FindTypeByName("AnimationClip", typeof(Object));
                case ".shader": return EngineLoop.FindTypeByName("Shader", typeof(Object));
                case ".ttf": case ".otf": case ".fontsettings": return EngineLoop.FindTypeByName("Font", typeof(Object));
                case ".asset": return typeof(ScriptableObject);
            }
            if (IsTextExtension(ext)) return typeof(TextAsset);
            return null;
        }

        // A blank asset of the given type (GameObject when type is null or Object); text assets carry `bytes`.
        internal static Object Make(Type type, string name, byte[] bytes)
        {
            if (type == null || type == typeof(Object)) type = typeof(GameObject);
            Object o = null;
            if (type == typeof(GameObject))
            {
                o = GameObject.CreateAsset(name);
                if (bytes != null) BuildPrefab((GameObject)o, bytes);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Transform))
                    return type.IsAssignableFrom(typeof(Transform)) ? GameObject.CreateAsset(name).transform : null;
                GameObject holder = GameObject.CreateAsset(name);
                return holder.AddComponentNoCallbacks(type);
            }
            else if (type == typeof(TextAsset))
            {
                o = new TextAsset(bytes);
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract) type = typeof(ScriptableObject);
                o = ScriptableObject.CreateInstance(type);
            }
            else if (type == typeof(Material))
            {
                o = new Material(Shader.Find("Diffuse"));
            }
            else if (type == typeof(Cubemap))
            {
                o = new Cubemap(4, TextureFormat.RGBA32, false);
            }
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                o = Construct(type);
            }
            if (o != null) o.name = name;
            return o;
        }

        const string kPrefabHeader = "#standin-prefab";

        // A prefab in plain text: the first line "#standin-prefab", then one line per object,
        // "<path>[: Component ...]", the path of names from the root ("." is the root itself), e.g.
        // "Widget/Btn_Yes: UIButton" ("Animation=hidelogo:2" adds a default clip of that name and length). Objects
        // named on the way are made; "#" starts a comment line.
        internal static void BuildPrefab(GameObject root, byte[] bytes)
        {
            string text = Encoding.UTF8.GetString(bytes);
            if (!text.StartsWith(kPrefabHeader)) return;
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int colon = line.IndexOf(':');
                string path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                string[] comps = colon < 0 ? new string[0]
                    : line.Substring(colon + 1).Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                Transform node = root.transform;
                if (path != ".")
                {
                    foreach (string childName in path.Split('/'))
                    {
                        Transform next = node.Find(childName);
                        if (next == null)
                        {
                            GameObject child = GameObject.CreateAsset(childName);
                            child.transform.SetParent(node, false);
                            next = child.transform;
                        }
                        node = next;
                    }
                }
                foreach (string token in comps)
                {
                    // "Animation=clip:seconds" gives the animation a placeholder default clip of that length
                    int eq = token.IndexOf('=');
                    string compName = eq < 0 ? token : token.Substring(0, eq);
                    Type ct = EngineLoop.FindTypeByName(compName, typeof(Component));
                    if (ct == null || ct.IsAbstract) { Debug.LogWarning("prefab " + root.name + ": no component " + compName); continue; }
                    Component comp = node.gameObject.GetComponent(ct);
                    if (comp == null) comp = node.gameObject.AddComponentNoCallbacks(ct);
                    Animation anim = comp as Animation;
                    if (anim != null && eq > 0)
                    {
                        string[] clipArg = token.Substring(eq + 1).Split(':');
                        AnimationClip clip = new AnimationClip();
                        clip.name = clipArg[0];
                        float seconds;
                        if (clipArg.Length > 1 && float.TryParse(clipArg[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                            clip.SetLength(seconds);
                        anim.clip = clip;
                        anim.AddClip(clip, clip.name);
                    }
                }
            }
        }

        static Object Construct(Type type)
        {
            try
            {
                ConstructorInfo best = null;
                foreach (ConstructorInfo c in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    ParameterInfo[] ps = c.GetParameters();
                    if (ps.Length == 0) { best = c; break; }
                    bool allInts = true;
                    foreach (ParameterInfo p in ps) if (p.ParameterType != typeof(int)) { allInts = false; break; }
                    if (allInts && best == null) best = c;
                }
                if (best == null) return null;
                ParameterInfo[] pars = best.GetParameters();
                object[] args = new object[pars.Length];
                for (int i = 0; i < args.Length; i++) args[i] = 4;
                return (Object)best.Invoke(args);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Could not make a placeholder " + type.Name + ": " + (e.InnerException ?? e).Message);
                return null;
            }
        }
    }

    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        static string FindFile(string path)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            string exact = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                string n = Path.GetFileName(f);
                if (n.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                if (Path.GetFileNameWithoutExtension(n) == file) return f;
                // A path that still carries the file's extension also finds the file here, while
                // Unity's Resources.Load expects the extension to be left out.
                if (n == file) exact = f;
            }
            return exact;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            if (systemTypeInstance == null) systemTypeInstance = typeof(Object);
            string key = path + "|" + systemTypeInstance.FullName;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached) return cached;

            string file = FindFile(path);
            string name = Path.GetFileName(path);
            Type type = systemTypeInstance;
            byte[] bytes = null;
            if (file != null)
            {
                Type suggested = Placeholders.TypeFromFileName(file);
                if (suggested == typeof(TextAsset) || type == typeof(TextAsset))
                {
                    if (!type.IsAssignableFrom(typeof(TextAsset))) suggested = null;
                    else
                    {
                        bytes = File.ReadAllBytes(file);
                        type = typeof(TextAsset);
                    }
                }
                if (type == typeof(Object) && suggested != null) type = suggested;
                if (bytes == null && type == typeof(GameObject) && file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
                    bytes = File.ReadAllBytes(file);
            }
            else if (type == typeof(TextAsset))
            {
                return null;    // text and data are never invented
            }
            // Art with no file behind the path still comes back as a blank object of the asked
            // type, and only TextAsset gives null. Unity's Resources.Load returns null for a path
            // that holds no asset.
            Object o = Placeholders.Make(type, name, bytes);
            if (o != null && !systemTypeInstance.IsInstanceOfType(o)) o = null;
            if (o != null) s_Cache[key] = o;
            return o;
        }

        /// <summary>
        /// The asset is loaded synchronously before the request is made, so it is ready as soon as
        /// this returns, while Unity's LoadAsync loads over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }

        public static void UnloadAsset(Object assetToUnload)
        {
            // This only drops the asset from the load cache, so a later Load makes a new object.
            // The asset itself is not destroyed or freed, whereas Unity unloads it from memory.
            if (assetToUnload == null) return;
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, Object> kv in s_Cache)
                if (ReferenceEquals(kv.Value, assetToUnload)) keys.Add(kv.Key);
            foreach (string k in keys) s_Cache.Remove(k);
        }

        /// <summary>
        /// Nothing is freed here. Unity unloads every asset that is no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> r = EngineLoop.FindSceneObjects(type, true);
            foreach (Object o in s_Cache.Values)
                if (o && type.IsInstanceOfType(o) && !r.Contains(o)) r.Add(o);
            return r.ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            Object[] all = FindObjectsOfTypeAll(typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < r.Length; i++) r[i] = (T)all[i];
            return r;
        }
    }

    public sealed class AssetBundle : Object
    {
        const string kHeader = "#standin-asset ";
        const string kMainName = "1";

        byte[] m_Content;
        Type m_DeclaredType;
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        AssetBundle(byte[] data, string fileName)
        {
            m_Content = data ?? new byte[0];
            int nl = Array.IndexOf(m_Content, (byte)'\n');
            if (m_Content.Length > kHeader.Length && nl > 0 && Encoding.ASCII.GetString(m_Content, 0, kHeader.Length) == kHeader)
            {
                string typeName = Encoding.ASCII.GetString(m_Content, kHeader.Length, nl - kHeader.Length).Trim();
                m_DeclaredType = EngineLoop.FindTypeByName(typeName, typeof(Object));
                byte[] rest = new byte[m_Content.Length - nl - 1];
                Array.Copy(m_Content, nl + 1, rest, 0, rest.Length);
                m_Content = rest;
            }
            if (m_DeclaredType == null && fileName != null) m_DeclaredType = Placeholders.TypeFromFileName(fileName);
            if (fileName != null) name = Path.GetFileName(fileName);
        }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            if (binary == null) return null;
            // The bundle is built synchronously before the request is made, so it is ready at
            // once, unlike Unity's CreateFromMemory, which loads over later frames.
            return new AssetBundleCreateRequest(new AssetBundle(binary, null));
        }

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            if (binary == null) return null;
            return new AssetBundle(binary, null);
        }

        public static AssetBundle CreateFromFile(string path)
        {
            if (path == null || !File.Exists(path)) return null;
            return new AssetBundle(File.ReadAllBytes(path), path);
        }

        public static AssetBundle LoadFromFile(string path) { return CreateFromFile(path); }
        public static AssetBundle LoadFromMemory(byte[] binary) { return CreateFromMemoryImmediate(binary); }

        public Object mainAsset { get { return Load(kMainName); } }

        /// <summary>
        /// Only the main name or names already loaded count here, while Unity checks the names
        /// stored in the bundle.
        /// </summary>
        public bool Contains(string name) { return name == kMainName || m_Loaded.ContainsKey(name); }

        public Object Load(string name) { return Load(name, typeof(Object)); }

        public Object Load(string name, Type type)
        {
            EnsureAlive();
            if (name == null) return null;
            if (type == null) type = typeof(Object);
            Object o;
            if (m_Loaded.TryGetValue(name, out o) && o && type.IsInstanceOfType(o)) return o;
            Type make = type;
            if (make == typeof(Object) || make.IsAbstract)
            {
                if (m_DeclaredType != null && type.IsAssignableFrom(m_DeclaredType)) make = m_DeclaredType;
                else if (make == typeof(Object)) make = typeof(GameObject);
            }
            else if (make == typeof(GameObject) && m_DeclaredType != null && typeof(Component).IsAssignableFrom(m_DeclaredType)) make = m_DeclaredType;
            // Any asset name, not only the main one, yields an asset made from the bundle's whole
            // content. Unity returns null for a name the bundle does not hold.
            o = Placeholders.Make(make, name, m_Content);
            // a prefab's main asset is its GameObject: a declared component type gives the GameObject holding it
            if (o is Component && (type == typeof(Object) || type == typeof(GameObject))) o = ((Component)o).gameObject;
            if (o != null && !type.IsInstanceOfType(o)) o = null;
            if (o != null) m_Loaded[name] = o;
            return o;
        }

        public T Load<T>(string name) where T : Object { return Load(name, typeof(T)) as T; }

        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest(Load(name, type)); }

        public Object LoadAsset(string name) { return Load(name); }
        public Object LoadAsset(string name, Type type) { return Load(name, type); }
        public T LoadAsset<T>(string name) where T : Object { return Load(name, typeof(T)) as T; }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return LoadAsync(name, type); }

        public Object[] LoadAll() { return new Object[] { Load(kMainName) }; }
        public Object[] LoadAllAssets() { return LoadAll(); }

        public string[] GetAllAssetNames() { return new string[] { kMainName }; }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_Loaded.Values)
                    if (o) DestroyImmediate(o, true);
            }
            m_Loaded.Clear();
            DestroyImmediate(this, true);
        }
    }
}
