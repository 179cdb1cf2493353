// Stand-in for the HTMLEngine rich-text library: NGUIHTML, the HTML text widget for NGUI.
// Plain layout: text runs become UILabels placed left to right, wrapped at maxLineWidth; tags
// <font color=#RRGGBB>, <a href="param" component="NGUIHtmlComponent subclass"> and <br> are read,
// other tags are skipped (their text stays).
using System.Collections.Generic;
using System.Text;
using HTMLEngine;
using HTMLEngine.Core;
using HTMLEngine.NGUI;
using UnityEngine;

/// <summary>
/// Lays out html as NGUI labels under target. The current* statics are the defaults that new
/// widgets take.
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

    private readonly List<GameObject> m_items = new List<GameObject>();
    private string m_laidOutHtml;
    private bool m_laidOut;
    private int m_totalWidth;
    private int m_totalHeight;

    /// <summary>
    /// Setting it lays the text out at once.
    /// </summary>
    public string html
    {
        get { return _html; }
        set
        {
            _html = value;
            Layout();
        }
    }

    void Awake()
    {
        depth = currentDepth;
        labelOverflow = currentLabelOverflow;
        labelCrispness = currentLabelCrispness;
        defaultFont = currentDefaultFont;
    }

    void Update()
    {
        // _html set directly (or forceUpdateNow) is laid out on the next frame.
        if (forceUpdateNow || !m_laidOut || _html != m_laidOutHtml)
        {
            forceUpdateNow = false;
            Layout();
        }
    }

    public void ForceHtmlText(string text)
    {
        html = text;
    }

    public void ForceUpdate()
    {
        Layout();
    }

    public int TotalHeight()
    {
        if (!m_laidOut || _html != m_laidOutHtml)
        {
            Layout();
        }
        return m_totalHeight;
    }

    public int TotalWidth()
    {
        if (!m_laidOut || _html != m_laidOutHtml)
        {
            Layout();
        }
        return m_totalWidth;
    }

    /// <summary>
    /// A piece of text with one look: colour, and the link (href, component) it belongs to.
    /// </summary>
    private class Run
    {
        public string text;
        public Color color;
        public bool hasColor;
        public int linkIndex = -1;
        public string href;
        public string component;
        public bool lineBreak;
    }

    private static List<Run> Parse(string source)
    {
        List<Run> runs = new List<Run>();
        List<Color> colors = new List<Color>();
        int linkCount = 0;
        Run link = null;
        Reader reader = new Reader(source);
        while (reader.Read())
        {
            if (!reader.IsTag)
            {
                string[] lines = reader.Text.Replace("\r\n", "\n").Split('\n');
                for (int i = 0; i < lines.Length; ++i)
                {
                    if (i > 0)
                    {
                        runs.Add(new Run { lineBreak = true });
                    }
                    if (lines[i].Length == 0)
                    {
                        continue;
                    }
                    Run run = new Run { text = lines[i] };
                    if (colors.Count > 0)
                    {
                        run.hasColor = true;
                        run.color = colors[colors.Count - 1];
                    }
                    if (link != null)
                    {
                        run.linkIndex = link.linkIndex;
                        run.href = link.href;
                        run.component = link.component;
                    }
                    runs.Add(run);
                }
                continue;
            }
            switch (reader.TagName)
            {
                case "br":
                    runs.Add(new Run { lineBreak = true });
                    break;
                case "font":
                    if (reader.IsClosing)
                    {
                        if (colors.Count > 0)
                        {
                            colors.RemoveAt(colors.Count - 1);
                        }
                    }
                    else
                    {
                        string colorText;
                        Color color = colors.Count > 0 ? colors[colors.Count - 1] : Color.white;
                        if (reader.Attributes.TryGetValue("color", out colorText))
                        {
                            try
                            {
                                HtColor c = HtColor.Parse(colorText);
                                color = new Color32(c.R, c.G, c.B, c.A);
                            }
                            catch (System.FormatException)
                            {
                                Log(HtLogLevel.Warning, "bad font color: " + colorText);
                            }
                        }
                        colors.Add(color);
                    }
                    break;
                case "a":
                    if (reader.IsClosing)
                    {
                        link = null;
                    }
                    else
                    {
                        link = new Run { linkIndex = linkCount++ };
                        reader.Attributes.TryGetValue("href", out link.href);
                        reader.Attributes.TryGetValue("component", out link.component);
                    }
                    break;
            }
        }
        return runs;
    }

    private static void Log(HtLogLevel level, string message)
    {
        if (HtEngine.Logger != null)
        {
            HtEngine.Logger.Log(level, message);
        }
    }

    private void Clear()
    {
        foreach (GameObject go in m_items)
        {
            if (go != null)
            {
                Object.DestroyImmediate(go);
            }
        }
        m_items.Clear();
    }

    private void Layout()
    {
        Clear();
        m_laidOut = true;
        m_laidOutHtml = _html;
        m_totalWidth = 0;
        m_totalHeight = 0;

        Transform parent = target != null ? target : transform;
        int x = 0;
        int y = 0;
        int lineHeight = 0;
        foreach (Run run in Parse(_html))
        {
            if (run.lineBreak)
            {
                y += lineHeight > 0 ? lineHeight : LineHeightOfEmptyLine();
                x = 0;
                lineHeight = 0;
                continue;
            }
            string rest = run.text;
            while (rest.Length > 0)
            {
                UILabel label = NewLabel(parent, run);
                label.text = rest;
                int runWidth = Mathf.RoundToInt(label.printedSize.x);
                if (maxLineWidth > 0 && x + runWidth > maxLineWidth)
                {
                    int fit = LongestFit(label, rest, maxLineWidth - x);
                    if (fit == 0 && x > 0)
                    {
                        // Nothing fits after what the line holds: go on with a new line.
                        Object.DestroyImmediate(label.gameObject);
                        m_items.RemoveAt(m_items.Count - 1);
                        y += lineHeight;
                        x = 0;
                        lineHeight = 0;
                        continue;
                    }
                    fit = Mathf.Max(fit, 1);
                    label.text = rest.Substring(0, fit);
                    rest = rest.Substring(fit);
                    runWidth = Mathf.RoundToInt(label.printedSize.x);
                }
                else
                {
                    rest = string.Empty;
                }
                label.cachedTransform.localPosition = new Vector3(x, -y, 0f);
                if (run.linkIndex >= 0)
                {
                    // NGUI sends OnClick to the object under the touch that has a collider.
                    NGUITools.AddWidgetCollider(label.gameObject);
                }
                x += runWidth;
                lineHeight = Mathf.Max(lineHeight, Mathf.RoundToInt(label.printedSize.y));
                m_totalWidth = Mathf.Max(m_totalWidth, x);
                if (rest.Length > 0)
                {
                    y += lineHeight;
                    x = 0;
                    lineHeight = 0;
                }
            }
        }
        m_totalHeight = y + lineHeight;
    }

    private int LineHeightOfEmptyLine()
    {
        return m_items.Count > 0 ? Mathf.RoundToInt(m_items[m_items.Count - 1].GetComponent<UILabel>().printedSize.y) : 0;
    }

    /// <summary>
    /// How many leading chars of text fit in room pixels.
    /// </summary>
    private static int LongestFit(UILabel label, string text, int room)
    {
        int fit = 0;
        for (int n = 1; n <= text.Length; ++n)
        {
            label.text = text.Substring(0, n);
            if (label.printedSize.x > room)
            {
                break;
            }
            fit = n;
        }
        return fit;
    }

    private UILabel NewLabel(Transform parent, Run run)
    {
        GameObject go = NGUITools.AddChild(parent.gameObject);
        go.name = run.linkIndex >= 0 ? "link" + run.linkIndex : "text" + m_items.Count;
        m_items.Add(go);

        UILabel label = go.AddComponent<UILabel>();
        label.pivot = UIWidget.Pivot.TopLeft;
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        label.keepCrispWhenShrunk = labelCrispness;
        label.depth = depth + m_items.Count;
        if (defaultFont != null)
        {
            label.trueTypeFont = defaultFont;
        }
        if (run.hasColor)
        {
            label.color = run.color;
        }
        if (run.linkIndex >= 0)
        {
            NGUILinkText linkText = go.AddComponent<NGUILinkText>();
            linkText.href = run.href;
            if (!string.IsNullOrEmpty(run.component))
            {
                NGUIHtmlComponent component = go.AddComponent(run.component) as NGUIHtmlComponent;
                if (component != null)
                {
                    component.param = run.href;
                }
                else
                {
                    Log(HtLogLevel.Error, "no NGUIHtmlComponent named " + run.component);
                }
            }
        }
        return label;
    }
}
