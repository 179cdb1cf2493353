// Stand-in for System.Security.SecurityElement.FromString as Mono's class library (Unity's runtime) has it:
// the XML text parsed by SecurityParser into a SecurityElement tree. .NET's own FromString returns null, so
// the game's callers use this one.
using System;
using System.Security;

namespace Mono.Xml
{
    public static class MonoSecurityElement
    {
        /// <summary>
        /// The root element of xml. Throws ArgumentNullException for null, XmlSyntaxException for
        /// empty or malformed text.
        /// </summary>
        public static SecurityElement FromString(string xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }
            if (xml.Length == 0)
            {
                throw new XmlSyntaxException("empty XML string");
            }
            try
            {
                SecurityParser parser = new SecurityParser();
                parser.LoadXml(xml);
                return parser.ToXml();
            }
            catch (Exception e)
            {
                throw new XmlSyntaxException("invalid XML: " + e.Message, e);
            }
        }
    }
}
