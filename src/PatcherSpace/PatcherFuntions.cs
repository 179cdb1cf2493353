/*
 * Holds a translation lookup loaded from XML, where each child element's origin and translation
 * attributes form a pair and strings with no entry fall back to themselves. Also holds a helper
 * that appends a random query parameter to a URL.
 */
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;

namespace PatcherSpace
{
    /// <summary>
    /// 只供访问翻译表用的类
    /// </summary>
    public class StringTable
    {
        private Dictionary<string, string> m_stringMap = null;

        public StringTable()
        {
        }

        /// <summary>
        /// Replaces any earlier map before parsing, so an exception partway through leaves an empty
        /// or partial map. Returns false on an XML syntax error, a null root or a null reference. A
        /// later duplicate origin overwrites the earlier translation, and elements missing either
        /// attribute are skipped.
        /// </summary>
        public bool LoadText(string content)
        {
            m_stringMap = new Dictionary<string, string>();
            
            try
            {
                var root = Mono.Xml.MonoSecurityElement.FromString(content);
                if (root == null)
                {
                    return false;
                }
                
                var stringList = root.Children;
                if (stringList != null)
                {
                    foreach (SecurityElement e in stringList)
                    {
                        var origin = e.Attributes["origin"];
                        var translation = e.Attributes["translation"];
                        if (origin != null && translation != null)
                        {
                            m_stringMap[origin.ToString()] = translation.ToString();
                        }
                    }
                }
            }
            catch (XmlSyntaxException)
            {
                return false;
            }
            catch (NullReferenceException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns origin unchanged when nothing is loaded or no entry matches, e.g. an unmapped
        /// "OK" comes back as "OK".
        /// </summary>
        public string this[string origin]
        {
            get
            {
                string result;
                if (m_stringMap != null && m_stringMap.TryGetValue(origin, out result))
                {
                    return result;
                }
                else
                {
                    return origin;
                }
            }
        }
    }
    
    //全局函数
    public class Utility
    {
        //构造url
        public static string AddRandomParamToUrl(string url)
        {
            // Picks '&' when the URL already has a query, e.g. page?x=1 becomes page?x=1&r=123,
            // while page becomes page?r=123.
            char joinWord = url.IndexOf('?') < 0 ? '?' : '&';
            string value = new System.Random().Next().ToString();
            return  url + joinWord + "r=" + value;
        }
    }
    
}
