// Stand-in for the HTMLEngine rich-text library: NGUIHTML, the HTML text widget for NGUI.
using UnityEngine;

/// <summary>
/// Lays out html as NGUI labels and sprites under target. The current* statics are the defaults
/// that new widgets take.
/// </summary>
public class NGUIHTML : MonoBehaviour
{
    public enum AutoScrollType
    {
        None = 0,
    }

    public static UIRoot currentRoot;
    public static int currentDepth;
    public static UILabel.Overflow currentLabelOverflow;
    public static UILabel.Crispness currentLabelCrispness;
    public static Font currentDefaultFont;

    public string _html;
    public int maxLineWidth;
    public AutoScrollType autoScroll;
    public int depth;
    public UILabel.Overflow labelOverflow;
    public UILabel.Crispness labelCrispness;
    public Font defaultFont;
    public int height;
    public int width;
    public Transform target;
    public bool forceUpdateNow;

    public string html
    {
        get { return _html; }
        set { _html = value; }
    }

    public void ForceHtmlText(string text)
    {
        throw new System.NotImplementedException("pending: [L]");
    }

    public void ForceUpdate()
    {
        throw new System.NotImplementedException("pending: [L]");
    }

    public int TotalHeight()
    {
        throw new System.NotImplementedException("pending: [L]");
    }

    public int TotalWidth()
    {
        throw new System.NotImplementedException("pending: [L]");
    }
}
