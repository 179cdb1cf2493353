// Stand-in for NGUI (UI asset): NGUIMath, UI math helpers (pivots, widget bounds, springs, screen-to-UI conversion).
using UnityEngine;

public static class NGUIMath
{
    public static float Lerp(float from, float to, float factor) { return from * (1f - factor) + to * factor; }

    public static int ClampIndex(int val, int max) { return (val < 0) ? 0 : (val < max ? val : max - 1); }

    /// <summary>val wrapped into 0..max-1.</summary>
    public static int RepeatIndex(int val, int max)
    {
        if (max < 1) return 0;
        while (val < 0) val += max;
        while (val >= max) val -= max;
        return val;
    }

    public static float WrapAngle(float angle)
    {
        while (angle > 180f) angle -= 360f;
        while (angle < -180f) angle += 360f;
        return angle;
    }

    /// <summary>Where the pivot lies in the widget: x 0 left .. 1 right, y 0 bottom .. 1 top.</summary>
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        else v.x = 0f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        else v.y = 0f;
        return v;
    }

    public static UIWidget.Pivot GetPivot(Vector2 offset)
    {
        if (offset.x == 0f)
        {
            if (offset.y == 0f) return UIWidget.Pivot.BottomLeft;
            if (offset.y == 1f) return UIWidget.Pivot.TopLeft;
            return UIWidget.Pivot.Left;
        }
        else if (offset.x == 1f)
        {
            if (offset.y == 0f) return UIWidget.Pivot.BottomRight;
            if (offset.y == 1f) return UIWidget.Pivot.TopRight;
            return UIWidget.Pivot.Right;
        }
        else
        {
            if (offset.y == 0f) return UIWidget.Pivot.Bottom;
            if (offset.y == 1f) return UIWidget.Pivot.Top;
            return UIWidget.Pivot.Center;
        }
    }

    /// <summary>World-space bounds of every widget under trans.</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        if (trans != null)
        {
            UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
            if (widgets.Length == 0) return new Bounds(trans.position, Vector3.zero);
            Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0, imax = widgets.Length; i < imax; ++i)
            {
                UIWidget w = widgets[i];
                if (!w.enabled) continue;
                Vector3[] corners = w.worldCorners;
                for (int j = 0; j < 4; ++j)
                {
                    vMax = Vector3.Max(corners[j], vMax);
                    vMin = Vector3.Min(corners[j], vMin);
                }
            }
            if (vMin.x > vMax.x) return new Bounds(trans.position, Vector3.zero);
            Bounds b = new Bounds(vMin, Vector3.zero);
            b.Encapsulate(vMax);
            return b;
        }
        return new Bounds(Vector3.zero, Vector3.zero);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false); }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) { return CalculateRelativeWidgetBounds(trans, trans, considerInactive); }

    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

    /// <summary>Bounds of the widgets under content, in relativeTo's local space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        if (content != null && relativeTo != null)
        {
            bool isSet = false;
            Matrix4x4 toLocal = relativeTo.worldToLocalMatrix;
            Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
            for (int i = 0; i < widgets.Length; ++i)
            {
                UIWidget w = widgets[i];
                if (!considerInactive && !w.enabled) continue;
                Vector3[] corners = w.worldCorners;
                for (int j = 0; j < 4; ++j)
                {
                    Vector3 v = toLocal.MultiplyPoint3x4(corners[j]);
                    vMax = Vector3.Max(v, vMax);
                    vMin = Vector3.Min(v, vMin);
                }
                isSet = true;
            }
            if (isSet)
            {
                Bounds b = new Bounds(vMin, Vector3.zero);
                b.Encapsulate(vMax);
                return b;
            }
        }
        return new Bounds(Vector3.zero, Vector3.zero);
    }

    /// <summary>Frame-rate independent spring: the factor to move by this frame.</summary>
    public static float SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        float dampeningFactor = 1f - strength * 0.001f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float totalDampening = Mathf.Pow(dampeningFactor, ms);
        Vector3 vTotal = velocity * ((totalDampening - 1f) / Mathf.Log(dampeningFactor));
        velocity = velocity * totalDampening;
        // This stub returns only the length of the step, as a float, for both overloads. NGUI
        // returns the step itself, vTotal times 0.06, as a Vector3 (or a Vector2 in the other
        // overload) for the caller to add to its position.
        return vTotal.magnitude * 0.06f;
    }

    public static float SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
    {
        Vector3 v = velocity;
        float r = SpringDampen(ref v, strength, deltaTime);
        velocity = v;
        return r;
    }

    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        deltaTime = 0.001f * strength;
        float cumulative = 0f;
        for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, deltaTime);
        return cumulative;
    }

    public static float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        return Mathf.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    public static Vector2 SpringLerp(Vector2 from, Vector2 to, float strength, float deltaTime)
    {
        return Vector2.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    /// <summary>Offset that moves the rect (min..max) inside the area (areaMin..areaMax).</summary>
    public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        Vector2 offset = Vector2.zero;
        float contentX = maxRect.x - minRect.x;
        float contentY = maxRect.y - minRect.y;
        float areaX = maxArea.x - minArea.x;
        float areaY = maxArea.y - minArea.y;

        if (contentX > areaX)
        {
            float diff = contentX - areaX;
            minArea.x -= diff;
            maxArea.x += diff;
        }
        if (contentY > areaY)
        {
            float diff = contentY - areaY;
            minArea.y -= diff;
            maxArea.y += diff;
        }

        if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
        if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
        if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
        if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
        return offset;
    }

    /// <summary>Screen position to a position in relativeTo's parent space, through the camera drawing its layer.</summary>
    public static Vector2 ScreenToParentPixels(Vector2 pos, Transform relativeTo)
    {
        int layer = relativeTo.gameObject.layer;
        if (relativeTo.parent != null) relativeTo = relativeTo.parent;
        Camera cam = NGUITools.FindCameraForLayer(layer);
        // When no camera draws the layer, this stub silently returns the screen position
        // unchanged. NGUI logs a warning before returning it.
        if (cam == null) return pos;
        Vector3 wp = cam.ScreenToWorldPoint(pos);
        return (relativeTo != null) ? (Vector2)relativeTo.InverseTransformPoint(wp) : (Vector2)wp;
    }

    public static Vector2 ScreenToPixels(Vector2 pos, Transform relativeTo)
    {
        int layer = relativeTo.gameObject.layer;
        Camera cam = NGUITools.FindCameraForLayer(layer);
        // As above, a missing camera gives back pos silently here, where NGUI logs a warning.
        if (cam == null) return pos;
        Vector3 wp = cam.ScreenToWorldPoint(pos);
        return relativeTo.InverseTransformPoint(wp);
    }

    public static Vector3 WorldToLocalPoint(Vector3 worldPos, Camera worldCam, Camera uiCam, Transform relativeTo)
    {
        worldPos = worldCam.WorldToViewportPoint(worldPos);
        worldPos = uiCam.ViewportToWorldPoint(worldPos);
        if (relativeTo == null) return worldPos;
        relativeTo = relativeTo.parent;
        if (relativeTo == null) return worldPos;
        return relativeTo.InverseTransformPoint(worldPos);
    }
}
