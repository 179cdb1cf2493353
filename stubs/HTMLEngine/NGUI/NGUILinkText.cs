// Stand-in for the HTMLEngine rich-text library: the component on a link's text object.
using UnityEngine;

namespace HTMLEngine.NGUI
{
    public class NGUILinkText : MonoBehaviour
    {
    }
}
