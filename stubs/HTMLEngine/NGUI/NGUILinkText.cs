// Stand-in for the HTMLEngine rich-text library: the component on a link's text object.
using UnityEngine;

namespace HTMLEngine.NGUI
{
    public class NGUILinkText : MonoBehaviour
    {
        /// <summary>
        /// The link's parameter (href of its &lt;a&gt; tag).
        /// </summary>
        internal string href;

        /// <summary>
        /// NGUI click: the link function (HtEngine.LinkFunctionName) is sent up the hierarchy with
        /// the parameter.
        /// </summary>
        void OnClick()
        {
            if (!string.IsNullOrEmpty(HtEngine.LinkFunctionName))
            {
                SendMessageUpwards(HtEngine.LinkFunctionName, href, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
