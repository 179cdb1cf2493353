// Stand-in for NGUI (UI asset): NGUIText, text settings and a plain size estimate (no glyph layout).
using UnityEngine;

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
        Justified,
    }

    public enum SymbolStyle
    {
        None,
        Normal,
        Colored,
    }

    public static int fontSize = 16;
    public static float fontScale = 1f;
    public static FontStyle fontStyle = FontStyle.Normal;
    public static Alignment alignment = Alignment.Left;
    public static Color tint = Color.white;
    public static int rectWidth = 1000000;
    public static int rectHeight = 1000000;
    public static int maxLines = 0;
    public static bool encoding = false;
    public static float spacingX = 0f;
    public static float spacingY = 0f;

    /// <summary>Text without [RRGGBB], [-], [b] style markup.</summary>
    public static string StripSymbols(string text)
    {
        if (string.IsNullOrEmpty(text)) return text;
        System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
        int i = 0;
        while (i < text.Length)
        {
            char c = text[i];
            if (c == '[')
            {
                int close = text.IndexOf(']', i + 1);
                // Markup is stripped only when the text inside the brackets is at most eight
                // characters, so a [url=...] tag with a link longer than four characters stays in.
                // NGUI strips a [url=...] tag of any length.
                if (close > i && close - i <= 9 && IsMarkup(text.Substring(i + 1, close - i - 1)))
                {
                    i = close + 1;
                    continue;
                }
            }
            sb.Append(c);
            ++i;
        }
        return sb.ToString();
    }

    static bool IsMarkup(string s)
    {
        if (s == "-" || s == "b" || s == "/b" || s == "i" || s == "/i" || s == "u" || s == "/u" ||
            s == "s" || s == "/s" || s == "sub" || s == "/sub" || s == "sup" || s == "/sup" || s == "c" || s == "/c" || s == "/url")
            return true;
        if (s.StartsWith("url=")) return true;
        if (s.Length == 6 || s.Length == 8)
        {
            foreach (char ch in s)
            {
                if (!System.Uri.IsHexDigit(ch)) return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>Size of the text in pixels: half the font size per narrow character, the full size per wide one.</summary>
    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        if (encoding) text = StripSymbols(text);
        float size = fontSize * fontScale;
        float maxW = 0f;
        float w = 0f;
        int lines = 1;
        foreach (char c in text)
        {
            if (c == '\n')
            {
                if (w > maxW) maxW = w;
                w = 0f;
                ++lines;
                continue;
            }
            // Each character below U+2E80 counts as half the scaled font size and any other as the
            // full size. At size 16, "Hi" is 16 wide. NGUI measures the actual glyphs.
            float cw = (c < 0x2E80 ? size * 0.5f : size) + spacingX;
            if (rectWidth > 0 && rectWidth < 1000000 && w + cw > rectWidth && w > 0f)
            {
                if (w > maxW) maxW = w;
                w = 0f;
                ++lines;
            }
            w += cw;
        }
        if (w > maxW) maxW = w;
        if (maxLines > 0 && lines > maxLines) lines = maxLines;
        float h = lines * size + (lines - 1) * spacingY;
        return new Vector2(Mathf.Ceil(maxW), Mathf.Ceil(h));
    }
}
