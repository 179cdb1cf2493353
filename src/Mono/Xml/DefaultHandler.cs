/*
 * Implements each SmallXmlParser.IContentHandler callback with an empty body, so every parse event
 * is received and ignored.
 */
namespace Mono.Xml
{
    //
    // Simple Default Handler for SmallXmlParser events
    //
    class DefaultHandler : SmallXmlParser.IContentHandler
    {

        public void OnStartParsing(SmallXmlParser parser)
        {
        }

        public void OnEndParsing(SmallXmlParser parser)
        {
        }

        public void OnStartElement(string name, SmallXmlParser.IAttrList attrs)
        {
        }

        public void OnEndElement(string name)
        {
        }

        /// <summary>
        /// Character data and ignorable whitespace are dropped alike.
        /// </summary>
        public void OnChars(string s)
        {
        }

        public void OnIgnorableWhitespace(string s)
        {
        }

        public void OnProcessingInstruction(string name, string text)
        {
        }
    }
}
