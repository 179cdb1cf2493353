// Stand-in for Mono.Xml.SmallXmlParser (Mono class library): a SAX-style XML parser that reports
// elements, text and processing instructions to an IContentHandler. Built on System.Xml.XmlReader.
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Mono.Xml
{
    public class SmallXmlParser
    {
        public interface IContentHandler
        {
            void OnStartParsing(SmallXmlParser parser);
            void OnEndParsing(SmallXmlParser parser);
            void OnStartElement(string name, IAttrList attrs);
            void OnEndElement(string name);
            void OnProcessingInstruction(string name, string text);
            void OnChars(string text);
            void OnIgnorableWhitespace(string text);
        }

        public interface IAttrList
        {
            int Length { get; }
            string GetName(int i);
            string GetValue(int i);
            string GetValue(string name);
        }

        private class AttrList : IAttrList
        {
            public readonly List<string> names = new List<string>();
            public readonly List<string> values = new List<string>();

            public int Length
            {
                get { return names.Count; }
            }

            public string GetName(int i)
            {
                return names[i];
            }

            public string GetValue(int i)
            {
                return values[i];
            }

            public string GetValue(string name)
            {
                int i = names.IndexOf(name);
                return i < 0 ? null : values[i];
            }
        }

        /// <summary>
        /// Reads the whole document from input and reports it to handler. Comments and the XML
        /// declaration are skipped. Malformed XML throws SmallXmlParserException.
        /// </summary>
        public void Parse(TextReader input, IContentHandler handler)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.IgnoreComments = true;
            XmlReader reader = XmlReader.Create(input, settings);
            IXmlLineInfo lineInfo = reader as IXmlLineInfo;
            try
            {
                handler.OnStartParsing(this);
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                string name = reader.Name;
                                bool empty = reader.IsEmptyElement;
                                AttrList attrs = new AttrList();
                                if (reader.MoveToFirstAttribute())
                                {
                                    do
                                    {
                                        attrs.names.Add(reader.Name);
                                        attrs.values.Add(reader.Value);
                                    }
                                    while (reader.MoveToNextAttribute());
                                    reader.MoveToElement();
                                }
                                handler.OnStartElement(name, attrs);
                                if (empty)
                                {
                                    handler.OnEndElement(name);
                                }
                                break;
                            }
                        case XmlNodeType.EndElement:
                            handler.OnEndElement(reader.Name);
                            break;
                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                            handler.OnChars(reader.Value);
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.SignificantWhitespace:
                            handler.OnIgnorableWhitespace(reader.Value);
                            break;
                        case XmlNodeType.ProcessingInstruction:
                            handler.OnProcessingInstruction(reader.Name, reader.Value);
                            break;
                    }
                }
                handler.OnEndParsing(this);
            }
            catch (XmlException e)
            {
                throw new SmallXmlParserException(e.Message, e.LineNumber, e.LinePosition);
            }
            finally
            {
                reader.Close();
            }
        }
    }
}
