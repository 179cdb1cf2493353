// Stand-in for the HTMLEngine rich-text library: the engine's colour value.
using System;
using System.Globalization;

namespace HTMLEngine
{
    public struct HtColor
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public HtColor(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        /// <summary>
        /// Reads "#RRGGBB" (opaque) or "#RRGGBBAA"; the '#' is optional.
        /// </summary>
        public static HtColor Parse(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            string hex = text.StartsWith("#") ? text.Substring(1) : text;
            if (hex.Length != 6 && hex.Length != 8)
            {
                throw new FormatException("bad colour: " + text);
            }
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            byte a = hex.Length == 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) : (byte)255;
            return new HtColor(r, g, b, a);
        }
    }
}
