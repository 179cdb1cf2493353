// Stand-in for UnityEngine (Unity engine): fonts, glyph info, 3D text and the legacy GUI text elements.
// Fonts rasterise nothing: a requested character gets a plain square glyph of the asked size, so text
// layout code has numbers to work with.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
    public enum FontRenderingMode { Smooth = 0, HintedSmooth = 1, HintedRaster = 2, OSDefault = 3 }

    public struct CharacterInfo
    {
        public int index;
        public Rect uv;
        public Rect vert;
        public float width;
        public int size;
        public FontStyle style;
        public bool flipped;

        public int advance { get { return (int)Math.Round(width); } set { width = value; } }
        public int glyphWidth { get { return (int)vert.width; } }
        public int glyphHeight { get { return (int)Math.Abs(vert.height); } }
        public int minX { get { return (int)vert.x; } }
        public int maxX { get { return (int)(vert.x + vert.width); } }
        public int minY { get { return (int)(vert.y + vert.height); } }
        public int maxY { get { return (int)vert.y; } }
        public Vector2 uvBottomLeft { get { return new Vector2(uv.x, uv.y); } }
        public Vector2 uvBottomRight { get { return new Vector2(uv.x + uv.width, uv.y); } }
        public Vector2 uvTopLeft { get { return new Vector2(uv.x, uv.y + uv.height); } }
        public Vector2 uvTopRight { get { return new Vector2(uv.x + uv.width, uv.y + uv.height); } }
    }

    /// <summary>Stand-in font (see the file comment).</summary>
    public sealed class Font : Object
    {
        readonly Dictionary<long, CharacterInfo> m_glyphs = new Dictionary<long, CharacterInfo>();

        public delegate void FontTextureRebuildCallback();

        public Font() { }
        public Font(string name) { this.name = name; }

        public Material material;
        public string[] fontNames = new string[0];
        public FontTextureRebuildCallback textureRebuildCallback;
        public static event Action<Font> textureRebuilt;

        public bool dynamic { get { return true; } }
        /// <summary>
        /// The font size, ascent and line height are fixed numbers here, while Unity reports the
        /// values of the loaded font.
        /// </summary>
        public int fontSize { get { return 16; } }
        public int ascent { get { return 13; } }
        public int lineHeight { get { return 16; } }

        public CharacterInfo[] characterInfo
        {
            get { return new List<CharacterInfo>(m_glyphs.Values).ToArray(); }
            set
            {
                m_glyphs.Clear();
                if (value != null)
                    foreach (CharacterInfo ci in value)
                        m_glyphs[Key((char)ci.index, ci.size, ci.style)] = ci;
            }
        }

        static long Key(char ch, int size, FontStyle style) { return ((long)ch << 32) | ((long)(size & 0xFFFFFF) << 8) | (long)style; }

        /// <summary>
        /// The size argument is ignored in both overloads here, while Unity creates the font at
        /// that size.
        /// </summary>
        public static Font CreateDynamicFontFromOSFont(string fontname, int size)
        {
            Font f = new Font(fontname);
            f.fontNames = new string[] { fontname };
            return f;
        }

        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size)
        {
            Font f = new Font(fontnames != null && fontnames.Length > 0 ? fontnames[0] : "");
            f.fontNames = fontnames ?? new string[0];
            return f;
        }

        /// <summary>
        /// This always gives an empty list here, while Unity lists the fonts installed on the
        /// system.
        /// </summary>
        public static string[] GetOSInstalledFontNames() { return new string[0]; }

        /// <summary>
        /// Every character counts as present here, while Unity checks whether the font can draw it.
        /// </summary>
        public bool HasCharacter(char c) { return true; }

        public void RequestCharactersInTexture(string characters) { RequestCharactersInTexture(characters, 0, FontStyle.Normal); }
        public void RequestCharactersInTexture(string characters, int size) { RequestCharactersInTexture(characters, size, FontStyle.Normal); }

        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
            if (characters == null)
                return;
            if (size <= 0)
                size = fontSize;
            foreach (char ch in characters)
            {
                long k = Key(ch, size, style);
                if (m_glyphs.ContainsKey(k))
                    continue;
                CharacterInfo ci = new CharacterInfo();
                ci.index = ch;
                ci.size = size;
                ci.style = style;
                float w = ch == ' ' ? size * 0.3f : ch < 0x2E80 ? size * 0.6f : size;
                ci.width = (float)Math.Round(w);
                ci.vert = new Rect(0f, 0f, (float)Math.Round(w), -size);
                ci.uv = new Rect(0f, 0f, 0f, 0f);
                m_glyphs[k] = ci;
            }
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, 0, FontStyle.Normal); }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            if (size <= 0)
                size = fontSize;
            return m_glyphs.TryGetValue(Key(ch, size, style), out info);
        }

        /// <summary>Calls the rebuild callbacks, as the engine does when its glyph texture is rebuilt.</summary>
        public void RaiseTextureRebuilt()
        {
            if (textureRebuildCallback != null)
                textureRebuildCallback();
            Action<Font> h = textureRebuilt;
            if (h != null)
                h(this);
        }
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public int fontSize;
        public FontStyle fontStyle = FontStyle.Normal;
        public float offsetZ;
        public TextAlignment alignment = TextAlignment.Left;
        public TextAnchor anchor = TextAnchor.UpperLeft;
        public float characterSize = 1f;
        public float lineSpacing = 1f;
        public float tabSize = 4f;
        public bool richText = true;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class GUIElement : Behaviour
    {
        /// <summary>
        /// Hit tests always miss and the screen rect is always empty here, while Unity tests
        /// against the element's real rectangle on screen.
        /// </summary>
        public bool HitTest(Vector3 screenPosition) { return false; }
        public bool HitTest(Vector3 screenPosition, Camera camera) { return false; }
        public Rect GetScreenRect() { return new Rect(0f, 0f, 0f, 0f); }
        public Rect GetScreenRect(Camera camera) { return new Rect(0f, 0f, 0f, 0f); }
    }

    public sealed class GUIText : GUIElement
    {
        public string text = "";
        public Material material;
        public Vector2 pixelOffset;
        public Font font;
        public TextAlignment alignment;
        public TextAnchor anchor;
        public float lineSpacing = 1f;
        public float tabSize = 4f;
        public int fontSize;
        public FontStyle fontStyle;
        public bool richText = true;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public sealed class GUITexture : GUIElement
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
        public Rect pixelInset;
        public RectOffset border;
    }

    public class RectOffset
    {
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int left;
        public int right;
        public int top;
        public int bottom;
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }
}
