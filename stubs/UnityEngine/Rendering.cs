// Stand-in for UnityEngine (Unity engine): cameras, materials, shaders, textures, meshes, renderers,
// lights and the global render settings. Nothing is drawn; every object keeps the values it is given,
// and the camera projections compute for real from the transform and the camera settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }
    public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }
    public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum ColorSpace { Uninitialized = -1, Gamma = 0, Linear = 1 }
    public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }
    public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }
    public enum ShadowProjection { CloseFit = 0, StableFit = 1 }
    public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }
    public enum SkinQuality { Auto = 0, Bone1 = 1, Bones2 = 2, Bones4 = 4 }
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }
    public enum NPOTSupport { None = 0, Restricted = 1, Full = 2 }
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    /// <summary>Stand-in: a shader is a name and a few flags.</summary>
    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        static readonly Dictionary<string, object> s_globals = new Dictionary<string, object>();
        static readonly HashSet<string> s_keywords = new HashSet<string>();

        public static int globalMaximumLOD = 1000;
        public int maximumLOD = 1000;

        public Shader() { }
        Shader(string shaderName) { name = shaderName; }

        /// <summary>
        /// Always true here; Unity reports false when the shader cannot run on the current graphics
        /// hardware.
        /// </summary>
        public bool isSupported { get { return true; } }
        /// <summary>
        /// Fixed at 2000 here, while Unity gives the queue set by the shader's Queue tag.
        /// </summary>
        public int renderQueue { get { return 2000; } }

        /// <summary>Returns a placeholder keeping the asked name (the stand-in has every shader).</summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            // Any non-empty name yields a new Shader object on every call. Unity returns null when
            // no shader has that name, and the same shader asset on repeated calls.
            return new Shader(name);
        }

        public static int PropertyToID(string name)
        {
            lock (s_ids)
            {
                int id;
                if (!s_ids.TryGetValue(name, out id))
                {
                    id = s_ids.Count + 1;
                    s_ids[name] = id;
                }
                return id;
            }
        }

        public static void SetGlobalVector(string propertyName, Vector4 vec) { s_globals[propertyName] = vec; }
        public static void SetGlobalColor(string propertyName, Color color) { s_globals[propertyName] = color; }
        public static void SetGlobalFloat(string propertyName, float value) { s_globals[propertyName] = value; }
        public static void SetGlobalInt(string propertyName, int value) { s_globals[propertyName] = value; }
        public static void SetGlobalTexture(string propertyName, Texture tex) { s_globals[propertyName] = tex; }
        public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat) { s_globals[propertyName] = mat; }
        public static void EnableKeyword(string keyword) { s_keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return s_keywords.Contains(keyword); }
        /// <summary>
        /// Does nothing here; Unity loads all shaders ahead of use on this call.
        /// </summary>
        public static void WarmupAllShaders() { }

        /// <summary>Value last set by one of the SetGlobal* calls, or null (for tests).</summary>
        public static object GetGlobal(string propertyName)
        {
            object v;
            return s_globals.TryGetValue(propertyName, out v) ? v : null;
        }
    }

    /// <summary>Stand-in material: keeps every property in dictionaries.</summary>
    public class Material : Object
    {
        Dictionary<string, object> m_props = new Dictionary<string, object>();
        Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();
        List<string> m_keywords = new List<string>();
        Shader m_shader;
        int m_renderQueue = -1;
        // Instantiate copies objects field by field: a copy takes its own tables on its first change.
        object m_tablesOwner;

        void OwnTables()
        {
            if (ReferenceEquals(m_tablesOwner, this))
                return;
            m_props = new Dictionary<string, object>(m_props);
            m_offsets = new Dictionary<string, Vector2>(m_offsets);
            m_scales = new Dictionary<string, Vector2>(m_scales);
            m_keywords = new List<string>(m_keywords);
            m_tablesOwner = this;
        }

        public Material(Shader shader)
        {
            m_shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            if (source != null)
            {
                m_shader = source.m_shader;
                name = source.name;
                CopyPropertiesFromMaterial(source);
                m_renderQueue = source.m_renderQueue;
            }
        }

        /// <summary>Legacy constructor from shader source text: the stand-in keeps a placeholder shader.</summary>
        public Material(string contents)
        {
            // The source text is ignored and no name is set from it; Unity builds the material's
            // shader from that text.
            m_shader = Shader.Find("Stand-in/Material from source");
        }

        public Shader shader { get { return m_shader; } set { m_shader = value; } }
        /// <summary>
        /// Always one pass, so SetPass accepts only pass 0; Unity reports the shader's real pass
        /// count.
        /// </summary>
        public int passCount { get { return 1; } }
        /// <summary>
        /// With no queue set, 2000 comes back here, where Unity would return the shader's own
        /// queue.
        /// </summary>
        public int renderQueue { get { return m_renderQueue >= 0 ? m_renderQueue : 2000; } set { m_renderQueue = value; } }

        public string[] shaderKeywords
        {
            get { return m_keywords.ToArray(); }
            set { OwnTables(); m_keywords.Clear(); if (value != null) m_keywords.AddRange(value); }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        /// <summary>
        /// Any non-null name counts as present, and any ID in the overload below. Unity answers
        /// true only for properties the shader declares.
        /// </summary>
        public bool HasProperty(string propertyName) { return propertyName != null; }
        public bool HasProperty(int nameID) { return true; }

        T Get<T>(string propertyName, T fallback)
        {
            object v;
            if (propertyName != null && m_props.TryGetValue(propertyName, out v) && v is T)
                return (T)v;
            return fallback;
        }

        void Set(string propertyName, object value)
        {
            OwnTables();
            if (propertyName != null)
                m_props[propertyName] = value;
        }

        public void SetFloat(string propertyName, float value) { Set(propertyName, value); }
        public float GetFloat(string propertyName)
        {
            object v;
            if (propertyName != null && m_props.TryGetValue(propertyName, out v))
            {
                if (v is float) return (float)v;
                if (v is int) return (int)v;
            }
            return 0f;
        }
        public void SetInt(string propertyName, int value) { Set(propertyName, (float)value); }
        public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
        public void SetColor(string propertyName, Color color) { Set(propertyName, color); }
        public Color GetColor(string propertyName)
        {
            object v;
            if (propertyName != null && m_props.TryGetValue(propertyName, out v))
            {
                if (v is Color) return (Color)v;
                if (v is Vector4) { Vector4 x = (Vector4)v; return new Color(x.x, x.y, x.z, x.w); }
            }
            return new Color(1f, 1f, 1f, 1f);
        }
        public void SetVector(string propertyName, Vector4 vector) { Set(propertyName, vector); }
        public Vector4 GetVector(string propertyName)
        {
            object v;
            if (propertyName != null && m_props.TryGetValue(propertyName, out v))
            {
                if (v is Vector4) return (Vector4)v;
                if (v is Color) { Color c = (Color)v; return new Vector4(c.r, c.g, c.b, c.a); }
            }
            return new Vector4(0f, 0f, 0f, 0f);
        }
        public void SetTexture(string propertyName, Texture texture) { Set(propertyName, texture); }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetMatrix(string propertyName, Matrix4x4 matrix) { Set(propertyName, matrix); }
        public Matrix4x4 GetMatrix(string propertyName) { return Get<Matrix4x4>(propertyName, Matrix4x4.identity); }
        public void SetBuffer(string propertyName, ComputeBuffer buffer) { Set(propertyName, buffer); }

        public void SetTextureOffset(string propertyName, Vector2 offset) { OwnTables(); if (propertyName != null) m_offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return propertyName != null && m_offsets.TryGetValue(propertyName, out v) ? v : new Vector2(0f, 0f);
        }
        public void SetTextureScale(string propertyName, Vector2 scale) { OwnTables(); if (propertyName != null) m_scales[propertyName] = scale; }
        public Vector2 GetTextureScale(string propertyName)
        {
            Vector2 v;
            return propertyName != null && m_scales.TryGetValue(propertyName, out v) ? v : new Vector2(1f, 1f);
        }

        /// <summary>
        /// Both overloads skip the shader's tags: the first always gives defaultValue and the
        /// second an empty string. Unity looks the tag up in the shader.
        /// </summary>
        public string GetTag(string tag, bool searchFallbacks, string defaultValue) { return defaultValue; }
        public string GetTag(string tag, bool searchFallbacks) { return ""; }

        public void EnableKeyword(string keyword) { OwnTables(); if (!m_keywords.Contains(keyword)) m_keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { OwnTables(); m_keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_keywords.Contains(keyword); }

        public bool SetPass(int pass) { return pass >= 0 && pass < passCount; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null)
                return;
            OwnTables();
            foreach (KeyValuePair<string, object> kv in mat.m_props) m_props[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Vector2> kv in mat.m_offsets) m_offsets[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, Vector2> kv in mat.m_scales) m_scales[kv.Key] = kv.Value;
            m_keywords.Clear();
            m_keywords.AddRange(mat.m_keywords);
        }

        /// <summary>Blends the float and color properties the two materials share.</summary>
        public void Lerp(Material start, Material end, float t)
        {
            if (start == null || end == null)
                return;
            OwnTables();
            foreach (KeyValuePair<string, object> kv in start.m_props)
            {
                object e;
                if (!end.m_props.TryGetValue(kv.Key, out e))
                    continue;
                if (kv.Value is float && e is float)
                    m_props[kv.Key] = Mathf.Lerp((float)kv.Value, (float)e, t);
                else if (kv.Value is Color && e is Color)
                    m_props[kv.Key] = Color.Lerp((Color)kv.Value, (Color)e, t);
            }
        }
    }

    /// <summary>Stand-in GPU buffer: only a count and a stride.</summary>
    public class ComputeBuffer : IDisposable
    {
        public ComputeBuffer(int count, int stride) { this.count = count; this.stride = stride; }
        public int count { get; private set; }
        public int stride { get; private set; }
        public void Release() { }
        public void Dispose() { }
    }

    public class Texture : Object
    {
        protected int m_width;
        protected int m_height;

        public virtual int width { get { return m_width; } set { m_width = value; } }
        public virtual int height { get { return m_height; } set { m_height = value; } }
        public FilterMode filterMode = FilterMode.Bilinear;
        public int anisoLevel = 1;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
        public float mipMapBias;
        public Vector2 texelSize { get { return new Vector2(m_width > 0 ? 1f / m_width : 0f, m_height > 0 ? 1f / m_height : 0f); } }

        public static void SetGlobalAnisotropicFilteringLimits(int forcedMin, int globalMax) { }
        /// <summary>
        /// Always IntPtr.Zero; Unity returns the texture's native graphics API handle.
        /// </summary>
        public IntPtr GetNativeTexturePtr() { return IntPtr.Zero; }
    }

    /// <summary>Stand-in 2D texture: keeps its pixels as a Color32 array (row 0 at the bottom).</summary>
    public class Texture2D : Texture
    {
        Color32[] m_pixels;
        TextureFormat m_format;
        bool m_mipmap;
        // Instantiate copies objects field by field: a copy takes its own pixels on its first change.
        object m_pixelsOwner;

        Color32[] OwnPixels()
        {
            if (!ReferenceEquals(m_pixelsOwner, this))
            {
                m_pixels = (Color32[])m_pixels.Clone();
                m_pixelsOwner = this;
            }
            return m_pixels;
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_width = Math.Max(0, width);
            m_height = Math.Max(0, height);
            m_format = format;
            m_mipmap = mipmap;
            m_pixels = new Color32[m_width * m_height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }

        public TextureFormat format { get { return m_format; } }
        public int mipmapCount { get { return m_mipmap ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(m_width, m_height)), 2)) : 1; } }
        public override int width { get { return m_width; } set { } }
        public override int height { get { return m_height; } set { } }

        public static Texture2D whiteTexture
        {
            get
            {
                // Each read builds a new 4×4 texture, so two reads give different objects; Unity
                // returns one shared built-in texture.
                Texture2D t = new Texture2D(4, 4);
                for (int i = 0; i < t.m_pixels.Length; i++) t.m_pixels[i] = new Color32(255, 255, 255, 255);
                return t;
            }
        }

        public static Texture2D blackTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                for (int i = 0; i < t.m_pixels.Length; i++) t.m_pixels[i] = new Color32(0, 0, 0, 255);
                return t;
            }
        }

        static byte ToByte(float f) { return (byte)Math.Round(Math.Min(1f, Math.Max(0f, f)) * 255f); }
        static Color32 ToColor32(Color c) { return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a)); }
        static Color ToColor(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height)
                return;
            OwnPixels()[y * m_width + x] = ToColor32(color);
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped here, whatever wrapMode says. Unity
            // clamps or repeats them by wrap mode, so on a 4-wide texture with Repeat, x = 5 reads
            // column 1 there but column 3 here.
            if (m_width == 0 || m_height == 0)
                return new Color(0f, 0f, 0f, 0f);
            x = Math.Min(m_width - 1, Math.Max(0, x));
            y = Math.Min(m_height - 1, Math.Max(0, y));
            return ToColor(m_pixels[y * m_width + x]);
        }

        public Color GetPixelBilinear(float u, float v)
        {
            // Sampling clamps at the edges through GetPixel whatever wrapMode is, where Unity
            // wraps by wrap mode. For u = 0 on a 4-wide texture, fx = -0.5 and x0 = -1, and both
            // samples clamp to column 0.
            if (m_width == 0 || m_height == 0)
                return new Color(0f, 0f, 0f, 0f);
            float fx = u * m_width - 0.5f, fy = v * m_height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(a, b, ty);
        }

        public Color[] GetPixels()
        {
            Color[] r = new Color[m_pixels.Length];
            for (int i = 0; i < r.Length; i++) r[i] = ToColor(m_pixels[i]);
            return r;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null)
                return;
            OwnPixels();
            for (int i = 0; i < colors.Length && i < m_pixels.Length; i++) m_pixels[i] = ToColor32(colors[i]);
        }

        public Color32[] GetPixels32() { return (Color32[])m_pixels.Clone(); }
        /// <summary>
        /// The mip level is ignored and the full-size pixels come back; Unity returns that level's
        /// smaller image.
        /// </summary>
        public Color32[] GetPixels32(int miplevel) { return GetPixels32(); }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null)
                return;
            Array.Copy(colors, OwnPixels(), Math.Min(colors.Length, m_pixels.Length));
        }

        /// <summary>
        /// The mip level is ignored and the colors go into the full-size image; Unity writes them
        /// into that mip level.
        /// </summary>
        public void SetPixels32(Color32[] colors, int miplevel) { SetPixels32(colors); }

        /// <summary>
        /// Apply, even with makeNoLongerReadable, and Compress do nothing, so the pixels stay
        /// readable and the format is unchanged. Unity uploads the pixels, can drop the CPU copy,
        /// and Compress switches to a compressed format.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public void Compress(bool highQuality) { }

        public bool Resize(int width, int height)
        {
            m_width = Math.Max(0, width);
            m_height = Math.Max(0, height);
            m_pixels = new Color32[m_width * m_height];
            return true;
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            m_format = format;
            m_mipmap = hasMipMap;
            return Resize(width, height);
        }

        /// <summary>The stand-in screen is black: reading it yields opaque black pixels.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            ReadPixels(source, destX, destY, true);
        }

        /// <summary>
        /// The rectangle's position and RenderTexture.active are not used. Only its width and
        /// height decide which pixels turn opaque black, while Unity copies those pixels from the
        /// active render target or the screen.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            int w = (int)source.width, h = (int)source.height;
            OwnPixels();
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int px = destX + x, py = destY + y;
                    if (px >= 0 && py >= 0 && px < m_width && py < m_height)
                        m_pixels[py * m_width + px] = new Color32(0, 0, 0, 255);
                }
        }

        /// <summary>
        /// Always four bytes per pixel in r, g, b, a order, whatever the format; Unity returns the
        /// bytes in the texture's own format, compressed ones included.
        /// </summary>
        public byte[] GetRawTextureData()
        {
            byte[] r = new byte[m_pixels.Length * 4];
            for (int i = 0; i < m_pixels.Length; i++)
            {
                r[i * 4] = m_pixels[i].r; r[i * 4 + 1] = m_pixels[i].g; r[i * 4 + 2] = m_pixels[i].b; r[i * 4 + 3] = m_pixels[i].a;
            }
            return r;
        }

        /// <summary>Writes a real PNG (8-bit RGBA) of the kept pixels.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = m_height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < m_width; x++)
                {
                    Color32 c = m_pixels[y * m_width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
                raw.WriteTo(zs);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            PutBE(ihdr, 0, (uint)m_width);
            PutBE(ihdr, 4, (uint)m_height);
            ihdr[8] = 8; ihdr[9] = 6;
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", z.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Reads a PNG (8-bit, RGB or RGBA, not interlaced); other data leaves the texture as is and returns false.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                if (data == null || data.Length < 33 || data[0] != 0x89 || data[1] != 0x50)
                    return false;
                int pos = 8, w = 0, h = 0, colorType = 0, bitDepth = 0, interlace = 0;
                MemoryStream idat = new MemoryStream();
                while (pos + 8 <= data.Length)
                {
                    int len = (int)GetBE(data, pos);
                    string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                    if (type == "IHDR")
                    {
                        w = (int)GetBE(data, pos + 8);
                        h = (int)GetBE(data, pos + 12);
                        bitDepth = data[pos + 16];
                        colorType = data[pos + 17];
                        interlace = data[pos + 20];
                    }
                    else if (type == "IDAT")
                        idat.Write(data, pos + 8, len);
                    else if (type == "IEND")
                        break;
                    pos += 12 + len;
                }
                // Only 8-bit color types 2 and 6 get through. Grayscale, palette and 16-bit PNGs
                // fail here, and JPG data fails at the first check; Unity's LoadImage decodes
                // these too.
                int bpp = colorType == 6 ? 4 : colorType == 2 ? 3 : 0;
                if (w <= 0 || h <= 0 || bitDepth != 8 || bpp == 0 || interlace != 0)
                    return false;
                idat.Position = 0;
                MemoryStream raw = new MemoryStream();
                using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress))
                    zs.CopyTo(raw);
                byte[] buf = raw.ToArray();
                int stride = w * bpp;
                byte[] prev = new byte[stride], cur = new byte[stride];
                Color32[] pixels = new Color32[w * h];
                int p = 0;
                for (int row = 0; row < h; row++)
                {
                    int filter = buf[p++];
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                        int x = buf[p++], v;
                        switch (filter)
                        {
                            case 1: v = x + a; break;
                            case 2: v = x + b; break;
                            case 3: v = x + ((a + b) >> 1); break;
                            case 4:
                                int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
                                v = x + (pa <= pb && pa <= pc ? a : pb <= pc ? b : c);
                                break;
                            default: v = x; break;
                        }
                        cur[i] = (byte)v;
                    }
                    int y = h - 1 - row;
                    for (int xx = 0; xx < w; xx++)
                        pixels[y * w + xx] = new Color32(cur[xx * bpp], cur[xx * bpp + 1], cur[xx * bpp + 2], bpp == 4 ? cur[xx * bpp + 3] : (byte)255);
                    byte[] t = prev; prev = cur; cur = t;
                }
                m_width = w;
                m_height = h;
                m_pixels = pixels;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static void PutBE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static uint GetBE(byte[] b, int o) { return ((uint)b[o] << 24) | ((uint)b[o + 1] << 16) | ((uint)b[o + 2] << 8) | b[o + 3]; }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            PutBE(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(t, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            crc = Crc(crc, t);
            crc = Crc(crc, data);
            byte[] c = new byte[4];
            PutBE(c, 0, crc ^ 0xFFFFFFFF);
            s.Write(c, 0, 4);
        }

        static uint Crc(uint crc, byte[] data)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }

    /// <summary>Stand-in render target: size and format only.</summary>
    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_pool = new List<RenderTexture>();
        static RenderTexture s_active;
        bool m_created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_width = width;
            m_height = height;
            this.depth = depth;
            this.format = format;
        }

        /// <summary>
        /// readWrite is ignored and sRGB always reads false, whereas in Unity sRGB depends on this
        /// setting.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }

        public int depth;
        public RenderTextureFormat format;
        public int antiAliasing = 1;
        public bool enableRandomWrite;
        public bool generateMips;
        public bool useMipMap;
        public bool isCubemap;
        public bool isVolume;
        public int volumeDepth;
        public bool sRGB { get { return false; } }
        public bool isPowerOfTwo
        {
            get { return Mathf.IsPowerOfTwo(m_width) && Mathf.IsPowerOfTwo(m_height); }
            set { }
        }
        public RenderBuffer colorBuffer { get { return new RenderBuffer(); } }
        public RenderBuffer depthBuffer { get { return new RenderBuffer(); } }

        public static RenderTexture active { get { return s_active; } set { s_active = value; } }
        public static bool enabled = true;

        public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0, RenderTextureFormat.Default); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default); }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            // Pooled textures are matched on size, depth and format only, and they stay in the
            // pool until reused. Unity also matches other settings and frees temporaries left
            // unused for a few frames.
            lock (s_pool)
            {
                for (int i = 0; i < s_pool.Count; i++)
                {
                    RenderTexture rt = s_pool[i];
                    if (rt.m_width == width && rt.m_height == height && rt.depth == depthBuffer && rt.format == format)
                    {
                        s_pool.RemoveAt(i);
                        return rt;
                    }
                }
            }
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            return GetTemporary(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null)
                return;
            lock (s_pool)
            {
                if (!s_pool.Contains(temp))
                    s_pool.Add(temp);
            }
        }

        /// <summary>
        /// Create only sets a flag that no other call sets, so IsCreated stays false for a texture
        /// that was only made active or blitted to; Unity creates the texture on first use.
        /// </summary>
        public bool Create() { m_created = true; return true; }
        public void Release() { m_created = false; }
        public bool IsCreated() { return m_created; }
        public void DiscardContents() { }
        public void DiscardContents(bool discardColor, bool discardDepth) { }
        public void MarkRestoreExpected() { }
        public void SetGlobalShaderProperty(string propertyName) { Shader.SetGlobalTexture(propertyName, this); }
        public static bool SupportsStencil(RenderTexture rt) { return true; }
    }

    public class Cubemap : Texture
    {
        public Cubemap(int size, TextureFormat format, bool mipmap) { m_width = size; m_height = size; }
    }

    public struct RenderBuffer
    {
        public IntPtr GetNativeRenderBufferPtr() { return IntPtr.Zero; }
    }

    public struct BoneWeight
    {
        public int boneIndex0;
        public int boneIndex1;
        public int boneIndex2;
        public int boneIndex3;
        public float weight0;
        public float weight1;
        public float weight2;
        public float weight3;
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    /// <summary>Stand-in mesh: keeps its arrays; bounds and normals are computed.</summary>
    public class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];
        Vector3[] m_normals = new Vector3[0];
        Vector4[] m_tangents = new Vector4[0];
        Vector2[] m_uv = new Vector2[0];
        Vector2[] m_uv2 = new Vector2[0];
        Color[] m_colors = new Color[0];
        Color32[] m_colors32 = new Color32[0];
        BoneWeight[] m_boneWeights = new BoneWeight[0];
        Matrix4x4[] m_bindposes = new Matrix4x4[0];
        List<int[]> m_subMeshes = new List<int[]> { new int[0] };

        public Mesh() { }

        public Bounds bounds;
        /// <summary>
        /// Always readable here, even after UploadMeshData(true), which in Unity makes the mesh
        /// unreadable.
        /// </summary>
        public bool isReadable { get { return true; } }
        /// <summary>
        /// Always zero; Unity counts the blend shapes stored in the mesh.
        /// </summary>
        public int blendShapeCount { get { return 0; } }
        public int vertexCount { get { return m_vertices.Length; } }

        /// <summary>
        /// Setting vertices recalculates the bounds here and setting triangles does not; in Unity
        /// it is assigning triangles that recalculates them.
        /// </summary>
        public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; RecalculateBounds(); } }
        public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
        public Vector4[] tangents { get { return (Vector4[])m_tangents.Clone(); } set { m_tangents = value != null ? (Vector4[])value.Clone() : new Vector4[0]; } }
        public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
        public Vector2[] uv2 { get { return (Vector2[])m_uv2.Clone(); } set { m_uv2 = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
        public Color[] colors { get { return (Color[])m_colors.Clone(); } set { m_colors = value != null ? (Color[])value.Clone() : new Color[0]; } }
        public Color32[] colors32 { get { return (Color32[])m_colors32.Clone(); } set { m_colors32 = value != null ? (Color32[])value.Clone() : new Color32[0]; } }
        public BoneWeight[] boneWeights { get { return (BoneWeight[])m_boneWeights.Clone(); } set { m_boneWeights = value != null ? (BoneWeight[])value.Clone() : new BoneWeight[0]; } }
        public Matrix4x4[] bindposes { get { return (Matrix4x4[])m_bindposes.Clone(); } set { m_bindposes = value != null ? (Matrix4x4[])value.Clone() : new Matrix4x4[0]; } }

        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] s in m_subMeshes) all.AddRange(s);
                return all.ToArray();
            }
            set
            {
                m_subMeshes = new List<int[]> { value != null ? (int[])value.Clone() : new int[0] };
            }
        }

        public int subMeshCount
        {
            get { return m_subMeshes.Count; }
            set
            {
                while (m_subMeshes.Count < value) m_subMeshes.Add(new int[0]);
                while (m_subMeshes.Count > Math.Max(1, value)) m_subMeshes.RemoveAt(m_subMeshes.Count - 1);
            }
        }

        public int[] GetTriangles(int submesh) { return submesh >= 0 && submesh < m_subMeshes.Count ? (int[])m_subMeshes[submesh].Clone() : new int[0]; }
        public int[] GetIndices(int submesh) { return GetTriangles(submesh); }

        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh < 0)
                return;
            subMeshCount = Math.Max(subMeshCount, submesh + 1);
            m_subMeshes[submesh] = triangles != null ? (int[])triangles.Clone() : new int[0];
        }

        /// <summary>
        /// The topology is ignored and the indices are stored as triangles, so GetTriangles returns
        /// line or point indices too; Unity keeps each submesh's topology.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) { SetTriangles(indices, submesh); }

        public void Clear() { Clear(true); }

        public void Clear(bool keepVertexLayout)
        {
            m_vertices = new Vector3[0]; m_normals = new Vector3[0]; m_tangents = new Vector4[0];
            m_uv = new Vector2[0]; m_uv2 = new Vector2[0]; m_colors = new Color[0]; m_colors32 = new Color32[0];
            m_boneWeights = new BoneWeight[0];
            m_subMeshes = new List<int[]> { new int[0] };
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Vector3 min = m_vertices[0], max = m_vertices[0];
            foreach (Vector3 v in m_vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_vertices.Length];
            int[] tris = triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                if (a >= n.Length || b >= n.Length || c >= n.Length)
                    continue;
                Vector3 f = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_normals = n;
        }

        public void Optimize() { }
        public void MarkDynamic() { }
        public void UploadMeshData(bool markNoLogerReadable) { }

        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }

        /// <summary>
        /// Only positions and indices are merged, always into one submesh. Normals, UVs, colors and
        /// bone data of the parts are dropped and mergeSubMeshes is ignored; Unity merges every
        /// vertex channel and keeps one submesh per part when mergeSubMeshes is false.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            List<Vector3> verts = new List<Vector3>();
            List<int> tris = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null)
                    continue;
                int baseIndex = verts.Count;
                foreach (Vector3 v in ci.mesh.m_vertices)
                    verts.Add(useMatrices ? ci.transform.MultiplyPoint(v) : v);
                foreach (int t in ci.mesh.GetTriangles(Math.Max(0, ci.subMeshIndex)))
                    tris.Add(baseIndex + t);
            }
            vertices = verts.ToArray();
            triangles = tris.ToArray();
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_mesh;
        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
        public Mesh mesh
        {
            get
            {
                // Returns the shared mesh itself, creating an empty one only when none is set, so
                // edits reach every user of that mesh. Unity's mesh getter first gives the filter
                // its own copy.
                if (m_mesh == null)
                    m_mesh = new Mesh();
                return m_mesh;
            }
            set { m_mesh = value; }
        }
    }

    /// <summary>Stand-in renderer: keeps its materials and settings; bounds come from the transform.</summary>
    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];
        // The copies this renderer made of its materials: reading material(s) copies every other one.
        readonly HashSet<Material> m_instances = new HashSet<Material>(ReferenceEqualityComparer.Instance);
        bool m_enabled = true;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool castShadows = true;
        public bool receiveShadows = true;
        public int lightmapIndex = -1;
        public Vector4 lightmapTilingOffset = new Vector4(1f, 1f, 0f, 0f);
        public bool useLightProbes;
        public Transform lightProbeAnchor;
        public int sortingOrder;
        public int sortingLayerID;
        public string sortingLayerName = "Default";
        internal bool m_staticBatched;
        public bool isPartOfStaticBatch { get { return m_staticBatched; } }
        /// <summary>
        /// Follows enabled only; in Unity isVisible is true only while some camera sees the
        /// renderer.
        /// </summary>
        public bool isVisible { get { return m_enabled; } }
        public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }
        public Matrix4x4 worldToLocalMatrix { get { return transform.worldToLocalMatrix; } }

        /// <summary>
        /// Renderers without an override here (skinned, line, trail, sprite) report an empty box at
        /// the transform's position; Unity gives the world-space box around what they draw.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, new Vector3(0f, 0f, 0f)); } }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set
            {
                if (m_materials.Length == 0)
                    m_materials = new Material[1];
                m_materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// <summary>Reading gives this renderer its own copies of the materials it did not copy yet, as the engine does.</summary>
        public Material material
        {
            get
            {
                MakeInstances();
                return m_materials.Length > 0 ? m_materials[0] : null;
            }
            set
            {
                sharedMaterial = value;
            }
        }

        public Material[] materials
        {
            get
            {
                MakeInstances();
                return (Material[])m_materials.Clone();
            }
            set
            {
                m_materials = value != null ? (Material[])value.Clone() : new Material[0];
            }
        }

        // Materials not made by this renderer are replaced by its own copies (kept until replaced).
        void MakeInstances()
        {
            for (int i = 0; i < m_materials.Length; i++)
            {
                if (m_materials[i] != null && !m_instances.Contains(m_materials[i]))
                {
                    Material copy = new Material(m_materials[i]);
                    copy.name = m_materials[i].name + " (Instance)";
                    m_instances.Add(copy);
                    m_materials[i] = copy;
                }
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                if (mf == null || mf.sharedMesh == null)
                    return base.bounds;
                Bounds local = mf.sharedMesh.bounds;
                return Bounds.OfBox(transform.localToWorldMatrix, local.center, local.extents);
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
        public Mesh sharedMesh;
        public Bounds localBounds;
        public SkinQuality quality = SkinQuality.Auto;
        public bool updateWhenOffscreen;
        readonly Dictionary<int, float> m_blendWeights = new Dictionary<int, float>();

        /// <summary>
        /// Copies the shared mesh's positions, normals, UVs and triangles as they are, with no
        /// bones or blend-shape weights applied; Unity bakes the currently deformed pose.
        /// </summary>
        public void BakeMesh(Mesh mesh)
        {
            if (mesh == null || sharedMesh == null)
                return;
            mesh.Clear();
            mesh.vertices = sharedMesh.vertices;
            mesh.normals = sharedMesh.normals;
            mesh.uv = sharedMesh.uv;
            mesh.triangles = sharedMesh.triangles;
        }

        public float GetBlendShapeWeight(int index)
        {
            float w;
            return m_blendWeights.TryGetValue(index, out w) ? w : 0f;
        }

        public void SetBlendShapeWeight(int index, float value) { m_blendWeights[index] = value; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];
        public bool useWorldSpace = true;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = new Color(1f, 1f, 1f, 1f);
        public Color endColor = new Color(1f, 1f, 1f, 1f);

        public int positionCount { get { return m_positions.Length; } }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetVertexCount(int count) { Array.Resize(ref m_positions, Math.Max(0, count)); }
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < m_positions.Length) m_positions[index] = position; }
        public Vector3 GetPosition(int index) { return index >= 0 && index < m_positions.Length ? m_positions[index] : new Vector3(0f, 0f, 0f); }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public bool autodestruct;
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Texture2D texture;
        public Vector4 border;
        public Bounds bounds;
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            // The pivot is stored as given, and bounds and pixelsPerUnit keep their defaults.
            // Unity takes the pivot normalized to the rect, reports Sprite.pivot in pixels and
            // computes bounds from rect, pivot and pixels per unit.
            s.pivot = pivot;
            return s;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public float intensity = 1f;
        public float range = 10f;
        public float spotAngle = 30f;
        public LightShadows shadows = LightShadows.None;
        public float shadowStrength = 1f;
        public float shadowBias = 0.05f;
        public float shadowSoftness = 4f;
        public int cullingMask = -1;
        public LightRenderMode renderMode = LightRenderMode.Auto;
        public Texture cookie;
        public Flare flare;
    }

    public class Flare : Object { }

    public class LightmapData
    {
        public Texture2D lightmapFar;
        public Texture2D lightmapNear;
    }

    public class LightProbes : Object
    {
        public Vector3[] positions = new Vector3[0];
        public int count { get { return positions.Length; } }
    }

    public enum LightmapsMode { Single = 0, Dual = 1, Directional = 2 }

    public sealed class LightmapSettings : Object
    {
        static LightmapData[] s_lightmaps = new LightmapData[0];
        public static LightmapData[] lightmaps { get { return s_lightmaps; } set { s_lightmaps = value ?? new LightmapData[0]; } }
        public static LightProbes lightProbes;
        public static LightmapsMode lightmapsMode = LightmapsMode.Single;
    }

    public class Projector : Behaviour
    {
        public Material material;
        public float nearClipPlane = 0.1f;
        public float farClipPlane = 100f;
        public float fieldOfView = 60f;
        public float aspectRatio = 1f;
        public bool orthographic;
        public float orthographicSize = 10f;
        public int ignoreLayers;
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class LensFlare : Behaviour
    {
        public Flare flare;
        public float brightness = 1f;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>Stand-in camera: keeps its settings; the projections compute for real.</summary>
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_cameras = new List<Camera>();
        static Camera s_current;

        float m_aspect = -1f;
        bool m_customProjection;
        Matrix4x4 m_projection;
        bool m_customWorldToCamera;
        Matrix4x4 m_worldToCamera;

        public Camera()
        {
            lock (s_cameras)
                s_cameras.Add(this);
        }

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public int eventMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public DepthTextureMode depthTextureMode = DepthTextureMode.None;
        public bool hdr;
        public bool useOcclusionCulling = true;
        public float[] layerCullDistances = new float[32];
        public bool layerCullSpherical;
        public TransparencySortMode transparencySortMode = TransparencySortMode.Default;
        public float stereoConvergence = 10f;
        public float stereoSeparation = 0.022f;
        public bool stereoEnabled { get { return false; } }
        /// <summary>
        /// Always zero; Unity derives the camera's world-space velocity from its motion.
        /// </summary>
        public Vector3 velocity { get { return new Vector3(0f, 0f, 0f); } }

        /// <summary>Replacement shader kept from SetReplacementShader (for tests).</summary>
        public Shader replacementShader { get; private set; }
        public string replacementTag { get; private set; }
        /// <summary>Number of Render / RenderWithShader calls (for tests).</summary>
        public int renderCount { get; private set; }

        public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }

        public RenderingPath actualRenderingPath
        {
            // UsePlayerSettings always becomes Forward here; Unity uses the player settings and
            // what the hardware supports.
            get { return renderingPath == RenderingPath.UsePlayerSettings ? RenderingPath.Forward : renderingPath; }
        }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Live())
                    if (c.isActiveAndEnabled && c.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        public static Camera current { get { return s_current; } }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> r = new List<Camera>();
                foreach (Camera c in Live())
                    if (c.isActiveAndEnabled)
                        r.Add(c);
                return r.ToArray();
            }
        }

        public static int allCamerasCount { get { return allCameras.Length; } }

        static List<Camera> Live()
        {
            lock (s_cameras)
            {
                s_cameras.RemoveAll(c => c == null);
                List<Camera> r = new List<Camera>(s_cameras);
                r.Sort((a, b) => a.depth.CompareTo(b.depth));
                return r;
            }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
            set
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                if (w > 0f && h > 0f)
                    rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        public float aspect
        {
            get
            {
                if (m_aspect > 0f)
                    return m_aspect;
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { m_aspect = value; }
        }

        public void ResetAspect() { m_aspect = -1f; }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                if (m_customWorldToCamera)
                    return m_worldToCamera;
                // view space looks down -z: flip z of the camera's local space (scale ignored)
                Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1f, 1f, 1f)).inverse;
                m.m20 = -m.m20; m.m21 = -m.m21; m.m22 = -m.m22; m.m23 = -m.m23;
                return m;
            }
            set { m_worldToCamera = value; m_customWorldToCamera = true; }
        }

        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

        public void ResetWorldToCameraMatrix() { m_customWorldToCamera = false; }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_customProjection)
                    return m_projection;
                Matrix4x4 p = Matrix4x4.zero;
                float n = nearClipPlane, f = farClipPlane;
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    p.m00 = 1f / w;
                    p.m11 = 1f / h;
                    p.m22 = -2f / (f - n);
                    p.m23 = -(f + n) / (f - n);
                    p.m33 = 1f;
                }
                else
                {
                    float t = 1f / (float)Math.Tan(fieldOfView * Math.PI / 360.0);
                    p.m00 = t / aspect;
                    p.m11 = t;
                    p.m22 = -(f + n) / (f - n);
                    p.m23 = -2f * f * n / (f - n);
                    p.m32 = -1f;
                }
                return p;
            }
            set { m_projection = value; m_customProjection = true; }
        }

        public void ResetProjectionMatrix() { m_customProjection = false; }

        // view-space point for a viewport point (x, y in 0..1, z = distance in front of the camera)
        Vector3 ViewportToView(Vector3 v)
        {
            float nx = v.x * 2f - 1f, ny = v.y * 2f - 1f;
            if (orthographic)
                return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, -v.z);
            float t = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return new Vector3(nx * v.z * t * aspect, ny * v.z * t, -v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 view = worldToCameraMatrix.MultiplyPoint(position);
            Matrix4x4 p = projectionMatrix;
            float cx = p.m00 * view.x + p.m01 * view.y + p.m02 * view.z + p.m03;
            float cy = p.m10 * view.x + p.m11 * view.y + p.m12 * view.z + p.m13;
            float cw = p.m30 * view.x + p.m31 * view.y + p.m32 * view.z + p.m33;
            if (cw == 0f)
                cw = 1e-6f;
            return new Vector3((cx / cw + 1f) * 0.5f, (cy / cw + 1f) * 0.5f, -view.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return cameraToWorldMatrix.MultiplyPoint(ViewportToView(position));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 a = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 b = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(a, (b - a).normalized);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

        public void CopyFrom(Camera other)
        {
            if (other == null)
                return;
            // Only these settings are copied: layerCullDistances, layerCullSpherical,
            // transparencySortMode and the stereo values stay as they were, while Unity copies all
            // of the camera's settings.
            fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
            orthographic = other.orthographic; orthographicSize = other.orthographicSize; depth = other.depth;
            cullingMask = other.cullingMask; eventMask = other.eventMask; clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor; rect = other.rect; targetTexture = other.targetTexture;
            renderingPath = other.renderingPath; depthTextureMode = other.depthTextureMode; hdr = other.hdr;
            useOcclusionCulling = other.useOcclusionCulling; m_aspect = other.m_aspect;
            m_customProjection = other.m_customProjection; m_projection = other.m_projection;
            m_customWorldToCamera = other.m_customWorldToCamera; m_worldToCamera = other.m_worldToCamera;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        /// <summary>Shader of the last Render (null) or RenderWithShader call, and the culling mask it rendered (for tests).</summary>
        public Shader lastRenderShader { get; private set; }
        public int lastRenderCullingMask { get; private set; }

        public void Render() { RenderNow(null); }

        /// <summary>
        /// replacementTag is ignored and not stored, and the shader is only recorded in
        /// lastRenderShader; Unity renders this one frame with the replacement shader.
        /// </summary>
        public void RenderWithShader(Shader shader, string replacementTag) { RenderNow(shader); }

        void RenderNow(Shader shader)
        {
            renderCount++;
            lastRenderShader = shader;
            lastRenderCullingMask = cullingMask;
            Camera prev = s_current;
            s_current = this;
            try
            {
                RenderStep.Render(this);
            }
            finally
            {
                s_current = prev;
            }
        }

        /// <summary>The frame's render step: each enabled camera renders, by depth.</summary>
        internal static void RenderAllCameras()
        {
            foreach (Camera c in allCameras)
                c.RenderNow(c.replacementShader);
        }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            replacementShader = shader;
            this.replacementTag = replacementTag;
        }

        public void ResetReplacementShader()
        {
            replacementShader = null;
            replacementTag = null;
        }

        /// <summary>
        /// Neither overload renders or sends callbacks, yet both return true; Unity renders the six
        /// faces and returns false when it cannot.
        /// </summary>
        public bool RenderToCubemap(Cubemap cubemap) { return true; }
        public bool RenderToCubemap(RenderTexture cubemap) { return true; }
        public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer) { }
    }

    /// <summary>Stand-in of the draw calls: draws nothing; a blit sets the active render texture and is recorded.</summary>
    public class Graphics
    {
        /// <summary>One Blit call: its material and pass (-1: all passes).</summary>
        public struct BlitCall
        {
            public Texture source;
            public RenderTexture dest;
            public Material material;
            public int pass;
        }

        /// <summary>The last Blit calls (at most 1024), in order (for tests; cleared by them).</summary>
        public static readonly List<BlitCall> blits = new List<BlitCall>();

        public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null, -1); }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest, mat, -1); }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
            BlitCall call;
            call.source = source;
            call.dest = dest;
            call.material = mat;
            call.pass = pass;
            lock (blits)
            {
                if (blits.Count >= 1024)
                    blits.RemoveAt(0);
                blits.Add(call);
            }
            RenderTexture.active = dest;
        }

        public static void Blit(Texture source, Material mat) { Blit(source, null, mat, -1); }
        public static void Blit(Texture source, Material mat, int pass) { Blit(source, null, mat, pass); }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color, Material mat) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
        public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
        public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
    }

    /// <summary>Stand-in of the low-level drawing calls: they are accepted and do nothing.</summary>
    public sealed class GL
    {
        public const int TRIANGLES = 4;
        public const int TRIANGLE_STRIP = 5;
        public const int QUADS = 7;
        public const int LINES = 1;

        public static bool wireframe;
        /// <summary>
        /// A plain field that PushMatrix, LoadIdentity and MultMatrix never change; in Unity it
        /// reflects the current modelview matrix that those calls alter.
        /// </summary>
        public static Matrix4x4 modelview = Matrix4x4.identity;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void LoadIdentity() { }
        public static void LoadProjectionMatrix(Matrix4x4 mat) { }
        public static void MultMatrix(Matrix4x4 mat) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Vertex(Vector3 v) { }
        public static void TexCoord2(float x, float y) { }
        public static void TexCoord(Vector3 v) { }
        public static void Color(Color c) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { }
        public static void Viewport(Rect pixelRect) { }
        public static void SetRevertBackfacing(bool revertBackFaces) { }
        public static void IssuePluginEvent(int eventID) { }
        public static void InvalidateState() { }
    }

    /// <summary>Stand-in quality settings: values kept; six levels as in a default project.</summary>
    public sealed class QualitySettings : Object
    {
        static readonly string[] s_names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int s_level = 3;

        public static string[] names { get { return (string[])s_names.Clone(); } }
        public static QualityLevel currentLevel { get { return (QualityLevel)s_level; } set { s_level = (int)value; } }
        public static int pixelLightCount = 2;
        public static ShadowProjection shadowProjection = ShadowProjection.StableFit;
        public static int shadowCascades = 1;
        public static float shadowDistance = 40f;
        public static int masterTextureLimit;
        public static AnisotropicFiltering anisotropicFiltering = AnisotropicFiltering.Enable;
        public static float lodBias = 1f;
        public static int maximumLODLevel;
        public static int particleRaycastBudget = 256;
        public static bool softVegetation = true;
        public static int maxQueuedFrames = 2;
        public static int vSyncCount = 1;
        public static int antiAliasing;
        /// <summary>
        /// Both always report Gamma; Unity reports the color space chosen in the player settings.
        /// </summary>
        public static ColorSpace desiredColorSpace { get { return ColorSpace.Gamma; } }
        public static ColorSpace activeColorSpace { get { return ColorSpace.Gamma; } }
        public static BlendWeights blendWeights = BlendWeights.TwoBones;

        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        /// <summary>
        /// Only the index changes, clamped to the six levels, and applyExpensiveChanges is ignored.
        /// pixelLightCount, shadowDistance and the other values stay as they were, while Unity
        /// applies the chosen level's settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = Math.Max(0, Math.Min(s_names.Length - 1, index)); }
        public static void IncreaseLevel() { IncreaseLevel(false); }
        public static void IncreaseLevel(bool applyExpensiveChanges) { SetQualityLevel(s_level + 1); }
        public static void DecreaseLevel() { DecreaseLevel(false); }
        public static void DecreaseLevel(bool applyExpensiveChanges) { SetQualityLevel(s_level - 1); }
    }

    /// <summary>Stand-in of the scene's render settings: values kept.</summary>
    public sealed class RenderSettings : Object
    {
        public static bool fog;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity = 0.01f;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float haloStrength = 0.5f;
        public static float flareStrength = 1f;
        public static float flareFadeSpeed = 3f;
        public static Material skybox;
    }
}
