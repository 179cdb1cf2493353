// Stand-in for the HTMLEngine rich-text library: base of components attached to HTML elements.
using UnityEngine;

namespace HTMLEngine.NGUI
{
    /// <summary>
    /// A component the engine attaches to an element; param is the element's parameter text.
    /// </summary>
    public class NGUIHtmlComponent : MonoBehaviour
    {
        public string param;
    }
}
