// Stand-in for the HTMLEngine rich-text library: the markup reader handed to ReaderDelegate.
// Splits html into text pieces (entities decoded) and tags (name, closing flag, attributes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace HTMLEngine.Core
{
    internal class Reader
    {
        private readonly string m_source;
        private int m_pos;

        public Reader(string source)
        {
            m_source = source ?? string.Empty;
        }

        /// <summary>
        /// True when the last Read gave a tag; otherwise it gave Text.
        /// </summary>
        public bool IsTag { get; private set; }

        public string Text { get; private set; }

        /// <summary>
        /// Lower-case tag name, without the '/' of a closing tag.
        /// </summary>
        public string TagName { get; private set; }

        public bool IsClosing { get; private set; }

        public Dictionary<string, string> Attributes { get; private set; }

        /// <summary>
        /// Reads the next piece; false at the end. A '&lt;' that starts no tag is text.
        /// </summary>
        public bool Read()
        {
            if (m_pos >= m_source.Length)
            {
                return false;
            }
            if (m_source[m_pos] == '<' && ReadTag())
            {
                return true;
            }
            int next = m_source.IndexOf('<', m_pos + 1);
            if (next < 0)
            {
                next = m_source.Length;
            }
            IsTag = false;
            Text = Decode(m_source.Substring(m_pos, next - m_pos));
            m_pos = next;
            return true;
        }

        private bool ReadTag()
        {
            int end = m_source.IndexOf('>', m_pos + 1);
            if (end < 0)
            {
                return false;
            }
            string body = m_source.Substring(m_pos + 1, end - m_pos - 1).Trim();
            bool closing = body.StartsWith("/");
            if (closing)
            {
                body = body.Substring(1).TrimStart();
            }
            if (body.EndsWith("/"))
            {
                body = body.Substring(0, body.Length - 1).TrimEnd();
            }
            int nameEnd = 0;
            while (nameEnd < body.Length && !char.IsWhiteSpace(body[nameEnd]))
            {
                ++nameEnd;
            }
            if (nameEnd == 0 || !char.IsLetter(body[0]))
            {
                return false;
            }
            IsTag = true;
            IsClosing = closing;
            TagName = body.Substring(0, nameEnd).ToLowerInvariant();
            Attributes = ReadAttributes(body.Substring(nameEnd));
            m_pos = end + 1;
            return true;
        }

        /// <summary>
        /// name=value pairs; the value may be in double or single quotes or bare.
        /// </summary>
        private static Dictionary<string, string> ReadAttributes(string text)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            int i = 0;
            while (i < text.Length)
            {
                while (i < text.Length && char.IsWhiteSpace(text[i]))
                {
                    ++i;
                }
                int nameStart = i;
                while (i < text.Length && text[i] != '=' && !char.IsWhiteSpace(text[i]))
                {
                    ++i;
                }
                string name = text.Substring(nameStart, i - nameStart).ToLowerInvariant();
                while (i < text.Length && char.IsWhiteSpace(text[i]))
                {
                    ++i;
                }
                string value = string.Empty;
                if (i < text.Length && text[i] == '=')
                {
                    ++i;
                    while (i < text.Length && char.IsWhiteSpace(text[i]))
                    {
                        ++i;
                    }
                    if (i < text.Length && (text[i] == '"' || text[i] == '\''))
                    {
                        char quote = text[i];
                        int close = text.IndexOf(quote, i + 1);
                        if (close < 0)
                        {
                            close = text.Length;
                        }
                        value = text.Substring(i + 1, close - i - 1);
                        i = Math.Min(close + 1, text.Length);
                    }
                    else
                    {
                        int valueStart = i;
                        while (i < text.Length && !char.IsWhiteSpace(text[i]))
                        {
                            ++i;
                        }
                        value = text.Substring(valueStart, i - valueStart);
                    }
                }
                if (name.Length > 0)
                {
                    result[name] = Decode(value);
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces the entities &amp;lt; &amp;gt; &amp;amp; &amp;quot; &amp;apos; &amp;nbsp; and
        /// &amp;#N; / &amp;#xN;; anything else stays as written.
        /// </summary>
        private static string Decode(string text)
        {
            if (text.IndexOf('&') < 0)
            {
                return text;
            }
            StringBuilder sb = new StringBuilder(text.Length);
            int i = 0;
            while (i < text.Length)
            {
                int semi = text[i] == '&' ? text.IndexOf(';', i + 1) : -1;
                if (semi > i + 1 && semi - i <= 10)
                {
                    string entity = text.Substring(i + 1, semi - i - 1);
                    string decoded = DecodeEntity(entity);
                    if (decoded != null)
                    {
                        sb.Append(decoded);
                        i = semi + 1;
                        continue;
                    }
                }
                sb.Append(text[i]);
                ++i;
            }
            return sb.ToString();
        }

        private static string DecodeEntity(string entity)
        {
            switch (entity)
            {
                case "lt": return "<";
                case "gt": return ">";
                case "amp": return "&";
                case "quot": return "\"";
                case "apos": return "'";
                case "nbsp": return " ";
            }
            int code = -1;
            if (entity.StartsWith("#x") || entity.StartsWith("#X"))
            {
                int.TryParse(entity.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code);
            }
            else if (entity.StartsWith("#"))
            {
                int.TryParse(entity.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out code);
            }
            if (code > 0 && code <= 0x10FFFF && (code < 0xD800 || code > 0xDFFF))
            {
                return char.ConvertFromUtf32(code);
            }
            return null;
        }
    }
}
