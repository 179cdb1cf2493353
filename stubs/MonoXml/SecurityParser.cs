// Stand-in for Mono.Xml.SecurityParser (Mono class library): parses an XML string into a tree of
// System.Security.SecurityElement (attribute values and text kept escaped, as SecurityElement
// expects).
using System.Collections.Generic;
using System.IO;
using System.Security;

namespace Mono.Xml
{
    public class SecurityParser : SmallXmlParser, SmallXmlParser.IContentHandler
    {
        private SecurityElement m_root;
        private readonly Stack<SecurityElement> m_stack = new Stack<SecurityElement>();

        public void LoadXml(string xml)
        {
            m_root = null;
            m_stack.Clear();
            xml = xml ?? string.Empty;
            if (xml.Length > 0 && xml[0] == '\ufeff')
            {
                xml = xml.Substring(1);
            }
            Parse(new StringReader(xml), this);
        }

        public SecurityElement ToXml()
        {
            return m_root;
        }

        public void OnStartParsing(SmallXmlParser parser)
        {
        }

        public void OnEndParsing(SmallXmlParser parser)
        {
        }

        public void OnStartElement(string name, SmallXmlParser.IAttrList attrs)
        {
            SecurityElement element = new SecurityElement(name);
            for (int i = 0; i < attrs.Length; i++)
            {
                element.AddAttribute(attrs.GetName(i), SecurityElement.Escape(attrs.GetValue(i)));
            }
            if (m_root == null)
            {
                m_root = element;
            }
            else if (m_stack.Count > 0)
            {
                m_stack.Peek().AddChild(element);
            }
            m_stack.Push(element);
        }

        public void OnEndElement(string name)
        {
            if (m_stack.Count > 0)
            {
                m_stack.Pop();
            }
        }

        public void OnProcessingInstruction(string name, string text)
        {
        }

        public void OnChars(string text)
        {
            if (m_stack.Count > 0)
            {
                SecurityElement current = m_stack.Peek();
                current.Text = SecurityElement.Escape((current.Text ?? string.Empty) + text);
            }
        }

        public void OnIgnorableWhitespace(string text)
        {
        }
    }
}
