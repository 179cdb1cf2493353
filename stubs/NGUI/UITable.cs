// Stand-in for NGUI (UI asset): UITable, lays its children out in rows and columns sized by their widgets
// (project members sortNamePrefix, children, center, SortByNumberSuffix included).
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Direction
    {
        Down,
        Up,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public bool keepWithinPanel = false;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;

    /// <summary>Project members: the name prefix before the number used to order children, and whether the
    /// laid-out block is centred horizontally on the table.</summary>
    public string sortNamePrefix = "";
    public bool center = false;

    protected UIPanel mPanel;
    protected bool mInitDone = false;
    protected bool mReposition = false;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    /// <summary>Project member: the children that are laid out, in layout order.</summary>
    public IEnumerable<Transform> children { get { return GetChildList(); } }

    public List<Transform> GetChildList()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || (t && NGUITools.GetActive(t.gameObject))) list.Add(t);
        }
        if (sorting != Sorting.None)
        {
            if (sorting == Sorting.Alphabetic)
            {
                // With a non-empty sortNamePrefix, Alphabetic, and Custom without a delegate,
                // order children by the number after the prefix. Stock NGUI has no prefix and
                // sorts Alphabetic by name.
                if (!string.IsNullOrEmpty(sortNamePrefix)) list.Sort(SortByNumberSuffix);
                else list.Sort(UIGrid.SortByName);
            }
            else if (sorting == Sorting.Horizontal) list.Sort(UIGrid.SortHorizontal);
            else if (sorting == Sorting.Vertical) list.Sort(UIGrid.SortVertical);
            else if (onCustomSort != null) list.Sort(onCustomSort);
            else if (!string.IsNullOrEmpty(sortNamePrefix)) list.Sort(SortByNumberSuffix);
            else Sort(list);
        }
        return list;
    }

    protected virtual void Sort(List<Transform> list) { list.Sort(UIGrid.SortByName); }

    /// <summary>Project member: orders children by the number after sortNamePrefix in their names
    /// (names without the prefix or a number come after, by name).</summary>
    public int SortByNumberSuffix(Transform a, Transform b)
    {
        long na, nb;
        bool ha = TryGetNumber(a.name, out na);
        bool hb = TryGetNumber(b.name, out nb);
        if (ha && hb)
        {
            int c = na.CompareTo(nb);
            return (c != 0) ? c : string.CompareOrdinal(a.name, b.name);
        }
        if (ha) return -1;
        if (hb) return 1;
        return string.CompareOrdinal(a.name, b.name);
    }

    bool TryGetNumber(string name, out long value)
    {
        value = 0;
        if (name == null) return false;
        string rest = name;
        if (!string.IsNullOrEmpty(sortNamePrefix))
        {
            if (!name.StartsWith(sortNamePrefix)) return false;
            rest = name.Substring(sortNamePrefix.Length);
        }
        int end = 0;
        while (end < rest.Length && char.IsDigit(rest[end])) ++end;
        if (end == 0) return false;
        return long.TryParse(rest.Substring(0, end), out value);
    }

    protected virtual void Start()
    {
        Init();
        Reposition();
        enabled = false;
    }

    protected virtual void Init()
    {
        mInitDone = true;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
    }

    protected virtual void LateUpdate()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    void OnValidate() { if (!Application.isPlaying && NGUITools.GetActive(this)) Reposition(); }

    struct Box
    {
        public float minX, minY, maxX, maxY;
        public bool set;

        public void Add(float x0, float y0, float x1, float y1)
        {
            if (!set)
            {
                minX = x0; minY = y0; maxX = x1; maxY = y1;
                set = true;
                return;
            }
            if (x0 < minX) minX = x0;
            if (y0 < minY) minY = y0;
            if (x1 > maxX) maxX = x1;
            if (y1 > maxY) maxY = y1;
        }

        public float width { get { return set ? maxX - minX : 0f; } }
        public float height { get { return set ? maxY - minY : 0f; } }
    }

    /// <summary>Places each child: columns as wide as their widest cell, rows as tall as their tallest.</summary>
    protected void RepositionVariableSize(List<Transform> list)
    {
        int count = list.Count;
        int cols = columns > 0 ? Mathf.Min(columns, count) : count;
        int rows = columns > 0 ? (count + columns - 1) / columns : (count > 0 ? 1 : 0);
        Box[] cells = new Box[count];
        Box[] colBox = new Box[Mathf.Max(cols, 1)];
        Box[] rowBox = new Box[Mathf.Max(rows, 1)];

        for (int i = 0; i < count; ++i)
        {
            Transform t = list[i];
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, !hideInactive);
            Vector3 scale = t.localScale;
            float x0 = b.min.x * scale.x, x1 = b.max.x * scale.x;
            float y0 = b.min.y * scale.y, y1 = b.max.y * scale.y;
            if (x1 < x0) { float tmp = x0; x0 = x1; x1 = tmp; }
            if (y1 < y0) { float tmp = y0; y0 = y1; y1 = tmp; }
            cells[i].Add(x0, y0, x1, y1);
            int c = columns > 0 ? i % columns : i;
            int r = columns > 0 ? i / columns : 0;
            colBox[c].Add(0f, 0f, x1 - x0, 0f);
            rowBox[r].Add(0f, 0f, 0f, y1 - y0);
        }

        float totalWidth = 0f;
        for (int c = 0; c < cols; ++c) totalWidth += colBox[c].width + padding.x * 2f;

        float yOffset = 0f;
        for (int r = 0; r < rows; ++r)
        {
            float xOffset = 0f;
            float rowHeight = rowBox[r].height;
            for (int c = 0; c < cols; ++c)
            {
                int i = (columns > 0) ? r * columns + c : c;
                if (i >= count) break;
                Transform t = list[i];
                Box b = cells[i];
                Vector3 pos = t.localPosition;
                pos.x = xOffset + padding.x - b.minX;
                if (direction == Direction.Down) pos.y = -yOffset - padding.y - b.maxY;
                else pos.y = yOffset + padding.y - b.minY;
                if (center) pos.x -= totalWidth * 0.5f;
                t.localPosition = pos;
                xOffset += colBox[c].width + padding.x * 2f;
            }
            yOffset += rowHeight + padding.y * 2f;
        }
    }

    /// <summary>Lays the children out now.</summary>
    [ContextMenu("Execute")]
    public virtual void Reposition()
    {
        if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this)) Init();
        mReposition = false;
        Transform myTrans = transform;
        List<Transform> ch = GetChildList();
        if (ch.Count > 0) RepositionVariableSize(ch);
        if (keepWithinPanel && mPanel != null)
        {
            mPanel.ConstrainTargetToBounds(myTrans, true);
            UIScrollView sv = mPanel.GetComponent<UIScrollView>();
            if (sv != null) sv.UpdateScrollbars(true);
        }
        if (onReposition != null) onReposition();
    }
}
