// Stand-in for UnityEngine (Unity engine): device information (SystemInfo), static batching, the legacy
// Profiler, Gizmos and the immediate-mode GUI. Device values come from this machine where .NET can tell
// them; the GUI draws nothing (buttons are never pressed).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    /// <summary>Stand-in device information (see the file comment).</summary>
    public sealed class SystemInfo
    {
        static string s_uid;
        static int s_memory = -1;

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        /// <summary>
        /// Gives an architecture name such as X64 or Arm64, not the processor model string Unity
        /// reports.
        /// </summary>
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }

        /// <summary>Memory in MB, from /proc/meminfo (2048 when it cannot be read).</summary>
        public static int systemMemorySize
        {
            get
            {
                // The value is read once and cached in s_memory. Only Linux has /proc/meminfo, so
                // elsewhere it stays 2048 MB instead of the real total Unity gives. For example,
                // "MemTotal: 16384000 kB" gives 16000.
                if (s_memory < 0)
                {
                    s_memory = 2048;
                    try
                    {
                        foreach (string line in File.ReadAllLines("/proc/meminfo"))
                        {
                            if (!line.StartsWith("MemTotal:"))
                                continue;
                            string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            long kb;
                            if (parts.Length >= 2 && long.TryParse(parts[1], out kb))
                                s_memory = (int)(kb / 1024);
                            break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return s_memory;
            }
        }

        /// <summary>
        /// The graphics and hardware values below are fixed and say nothing about this machine,
        /// unlike Unity, which reports the actual device; deviceType stays Handheld even on a
        /// desktop.
        /// </summary>
        public static int graphicsMemorySize { get { return 512; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
        public static string graphicsDeviceVendor { get { return "stand-in"; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 3.0 (stand-in)"; } }
        public static int graphicsShaderLevel { get { return 30; } }
        public static int graphicsPixelFillrate { get { return -1; } }
        public static bool supportsShadows { get { return true; } }
        public static bool supportsRenderTextures { get { return true; } }
        public static bool supportsRenderToCubemap { get { return true; } }
        public static bool supportsImageEffects { get { return true; } }
        public static bool supports3DTextures { get { return false; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsInstancing { get { return false; } }
        public static bool supportsSparseTextures { get { return false; } }
        public static int supportedRenderTargetCount { get { return 1; } }
        public static int supportsStencil { get { return 1; } }
        public static bool supportsVertexPrograms { get { return true; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
        public static int maxTextureSize { get { return 4096; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
        public static bool supportsVibration { get { return false; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string deviceModel { get { return "stand-in"; } }
        public static string deviceName { get { return Environment.MachineName; } }

        /// <summary>Stable per machine: a hash of the machine id (or host name).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                // Computed once per process and cached in s_uid; the result is 40 lowercase hex
                // characters.
                if (s_uid == null)
                {
                    string seed = Environment.MachineName;
                    try
                    {
                        if (File.Exists("/etc/machine-id"))
                            seed = File.ReadAllText("/etc/machine-id").Trim();
                    }
                    catch (Exception)
                    {
                    }
                    byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes("stand-in:" + seed));
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in h)
                        sb.Append(b.ToString("x2"));
                    s_uid = sb.ToString();
                }
                return s_uid;
            }
        }

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
    }

    public sealed class StaticBatchingUtility
    {
        /// <summary>Marks the mesh renderers under the root as part of a static batch (nothing is merged).</summary>
        public static void Combine(GameObject staticBatchRoot)
        {
            if (staticBatchRoot == null)
                return;
            foreach (MeshRenderer r in staticBatchRoot.GetComponentsInChildren<MeshRenderer>(true))
                r.m_staticBatched = true;
        }

        /// <summary>
        /// staticBatchRoot is ignored here, though Unity uses it as the batch root; only each
        /// listed object's own MeshRenderer is flagged.
        /// </summary>
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
        {
            if (gos == null)
                return;
            foreach (GameObject go in gos)
            {
                MeshRenderer r = go != null ? go.GetComponent<MeshRenderer>() : null;
                if (r != null)
                    r.m_staticBatched = true;
            }
        }
    }

    /// <summary>Legacy profiler (UnityEngine namespace, uint sizes); memory figures come from the .NET runtime.</summary>
    public sealed class Profiler
    {
        public static bool enabled;
        public static string logFile;
        public static bool enableBinaryLog;
        /// <summary>
        /// Always false, and the sample calls below do nothing, so no profiling data is recorded.
        /// </summary>
        public static bool supported { get { return false; } }

        /// <summary>
        /// Saturates instead of wrapping: a negative value gives 0, and 5,000,000,000 bytes becomes
        /// uint.MaxValue (4,294,967,295).
        /// </summary>
        static uint Clamp(long v) { return v < 0 ? 0u : v > uint.MaxValue ? uint.MaxValue : (uint)v; }

        /// <summary>
        /// These are managed GC figures, not Unity's engine allocator; used, Mono used and total
        /// allocated all return the same GC.GetTotalMemory value.
        /// </summary>
        public static uint usedHeapSize { get { return Clamp(GC.GetTotalMemory(false)); } }
        public static uint GetMonoUsedSize() { return Clamp(GC.GetTotalMemory(false)); }
        public static uint GetMonoHeapSize() { return Clamp(GC.GetGCMemoryInfo().HeapSizeBytes); }
        public static uint GetTotalAllocatedMemory() { return Clamp(GC.GetTotalMemory(false)); }
        /// <summary>
        /// The process working set stands in for reserved memory. Unused reserved is the working
        /// set minus managed memory, clamped to 0 when negative.
        /// </summary>
        public static uint GetTotalReservedMemory() { return Clamp(Process.GetCurrentProcess().WorkingSet64); }

        public static uint GetTotalUnusedReservedMemory()
        {
            long r = Process.GetCurrentProcess().WorkingSet64 - GC.GetTotalMemory(false);
            return Clamp(r);
        }

        public static int GetRuntimeMemorySize(Object o) { return 0; }
        public static void BeginSample(string name) { }
        public static void BeginSample(string name, Object targetObject) { }
        public static void EndSample() { }
        public static void AddFramesFromFile(string file) { }
    }

    /// <summary>Editor gizmos: the stand-in keeps the color and draws nothing.</summary>
    public sealed class Gizmos
    {
        public static Color color = new Color(1f, 1f, 1f, 1f);
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }

    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
        Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, DragExited = 15, Ignore = 11, Used = 12,
        ValidateCommand = 13, ExecuteCommand = 14, ContextClick = 16
    }

    public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }

    /// <summary>IMGUI event: the stand-in's current event is a Repaint.</summary>
    public sealed class Event
    {
        static Event s_current = new Event();

        public Event() { type = EventType.Repaint; }

        public EventType type;
        public Vector2 mousePosition;
        public Vector2 delta;
        public int button;
        public EventModifiers modifiers;
        public KeyCode keyCode;
        public char character;
        public int clickCount;
        public string commandName = "";
        public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
        public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
        public bool alt { get { return (modifiers & EventModifiers.Alt) != 0; } }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
        public bool isMouse { get { return type >= EventType.MouseDown && type <= EventType.MouseDrag; } }

        /// <summary>
        /// Assigning null installs a fresh Repaint event, so current is never null here; in Unity
        /// it is null outside GUI event handling.
        /// </summary>
        public static Event current { get { return s_current; } set { s_current = value ?? new Event(); } }
        public void Use() { type = EventType.Used; }
    }

    public class GUIStyleState
    {
        public Color textColor = new Color(0f, 0f, 0f, 1f);
        public Texture2D background;
    }

    public class GUIContent
    {
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public string text = "";
        public Texture image;
        public string tooltip = "";
        public static GUIContent none { get { return new GUIContent(""); } }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }

        /// <summary>
        /// Copies only the name, font settings, alignment, wrapping, rich text and normal state,
        /// unlike Unity, which copies the whole style; sizes, other states and offsets keep their
        /// defaults.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            if (other == null)
                return;
            name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle;
            alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText;
            normal.textColor = other.normal.textColor; normal.background = other.normal.background;
        }

        public string name = "";
        public Font font;
        public int fontSize;
        public FontStyle fontStyle = FontStyle.Normal;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public bool wordWrap;
        public bool richText = true;
        public float fixedWidth;
        public float fixedHeight;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public GUIStyleState focused = new GUIStyleState();
        public RectOffset padding = new RectOffset();
        public RectOffset margin = new RectOffset();
        public RectOffset border = new RectOffset();

        public static GUIStyle none { get { return new GUIStyle(); } }
        /// <summary>
        /// Makes a new empty style carrying the name; Unity looks the name up in the current skin
        /// instead.
        /// </summary>
        public static implicit operator GUIStyle(string str) { GUIStyle s = new GUIStyle(); s.name = str; return s; }

        public Vector2 CalcSize(GUIContent content)
        {
            // A rough estimate, not glyph measurement: each character is 0.6 × the font size wide
            // and the height is 1.2 × the size, using 13 when fontSize is 0. So "Hello" at the
            // default gives 39 × 15.6.
            int size = fontSize > 0 ? fontSize : 13;
            string t = content != null ? content.text ?? "" : "";
            return new Vector2(t.Length * size * 0.6f, size * 1.2f);
        }
    }

    public sealed class GUISkin : Object
    {
        public Font font = new Font("Stand-in GUI Font");
        public GUIStyle box = new GUIStyle();
        public GUIStyle label = new GUIStyle();
        public GUIStyle textField = new GUIStyle();
        public GUIStyle textArea = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle toggle = new GUIStyle();
        public GUIStyle window = new GUIStyle();
    }

    /// <summary>Immediate-mode GUI: accepts the calls, draws nothing, no button is ever pressed.</summary>
    public class GUI
    {
        static GUISkin s_skin;

        public static GUISkin skin
        {
            get
            {
                if (s_skin == null)
                    s_skin = new GUISkin();
                return s_skin;
            }
            set { s_skin = value; }
        }

        public static Color color = new Color(1f, 1f, 1f, 1f);
        public static Color backgroundColor = new Color(1f, 1f, 1f, 1f);
        public static Color contentColor = new Color(1f, 1f, 1f, 1f);
        public static bool enabled = true;
        public static int depth;
        public static bool changed;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, Texture image) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static string TextField(Rect position, string text) { return text; }
        public static string TextField(Rect position, string text, GUIStyle style) { return text; }
        public static bool Toggle(Rect position, bool value, string text) { return value; }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
    }

    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
        internal readonly string kind;
        internal readonly float value;
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("MinHeight", minHeight); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand ? 1f : 0f); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand ? 1f : 0f); }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return text; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
    }
}
