// Stand-in for the iTween third-party script (tweening and path helpers): only what the game's code calls.
using UnityEngine;

/// <summary>
/// Path sampling on a Catmull-Rom spline through the given points, and a timed scale tween.
/// The spline passes through every point; the two end tangents come from mirroring the second and
/// the second-to-last point, so a two-point path is a straight line. A path of n points has n - 1
/// sections, each taking an equal share of the 0..1 parameter.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// The point at fraction t (0..1) of the path. Values outside 0..1 continue the first or last
    /// section's curve.
    /// </summary>
    public static Vector3 PointOnPath(Vector3[] path, float t)
    {
        if (path == null || path.Length == 0)
        {
            return Vector3.zero;
        }
        if (path.Length == 1)
        {
            return path[0];
        }
        int sections = path.Length - 1;
        float scaled = t * sections;
        int section = Mathf.FloorToInt(scaled);
        if (section < 0)
        {
            section = 0;
        }
        else if (section > sections - 1)
        {
            section = sections - 1;
        }
        float u = scaled - section;
        return CatmullRom(ControlPoint(path, section - 1), path[section], path[section + 1],
            ControlPoint(path, section + 2), u);
    }

    /// <summary>
    /// Measures the spline through path and writes, for each point, the fraction of the whole
    /// length from the first point up to it (first 0, last 1). Returns the whole length.
    /// </summary>
    public static float PathLength(Vector3[] path, float[] pointPercents)
    {
        if (path == null || path.Length == 0)
        {
            return 0;
        }
        int sections = path.Length - 1;
        float[] cumulative = new float[path.Length];
        float total = 0;
        for (int s = 0; s < sections; ++s)
        {
            Vector3 a = ControlPoint(path, s - 1);
            Vector3 b = path[s];
            Vector3 c = path[s + 1];
            Vector3 d = ControlPoint(path, s + 2);
            Vector3 prev = b;
            for (int k = 1; k <= SamplesPerSection; ++k)
            {
                Vector3 p = CatmullRom(a, b, c, d, (float)k / SamplesPerSection);
                total += Vector3.Distance(prev, p);
                prev = p;
            }
            cumulative[s + 1] = total;
        }
        if (pointPercents != null)
        {
            int n = Mathf.Min(pointPercents.Length, path.Length);
            for (int i = 0; i < n; ++i)
            {
                pointPercents[i] = total > 0 ? cumulative[i] / total : (sections > 0 ? (float)i / sections : 0);
            }
        }
        return total;
    }

    /// <summary>
    /// Scales target's local scale to scale over time seconds (at once when time is 0 or less).
    /// A newer ScaleTo on the same object replaces a running one.
    /// </summary>
    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        if (target == null)
        {
            return;
        }
        if (time <= 0)
        {
            target.transform.localScale = scale;
            return;
        }
        iTween tween = target.GetComponent<iTween>();
        if (tween == null)
        {
            tween = target.AddComponent<iTween>();
        }
        tween.mFrom = target.transform.localScale;
        tween.mTo = scale;
        tween.mDuration = time;
        tween.mElapsed = 0;
        tween.enabled = true;
    }

    const int SamplesPerSection = 20;

    Vector3 mFrom;
    Vector3 mTo;
    float mDuration;
    float mElapsed;

    void Update()
    {
        mElapsed += Time.deltaTime;
        float k = mDuration > 0 ? Mathf.Clamp01(mElapsed / mDuration) : 1;
        // ease out: fast start, gentle arrival
        float e = 1 - (1 - k) * (1 - k);
        transform.localScale = Vector3.Lerp(mFrom, mTo, e);
        if (k >= 1)
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Path point i; one step before the first or after the last point is the mirrored neighbour.
    /// </summary>
    static Vector3 ControlPoint(Vector3[] path, int i)
    {
        int last = path.Length - 1;
        if (i < 0)
        {
            return path[0] + (path[0] - path[1]);
        }
        if (i > last)
        {
            return path[last] + (path[last] - path[last - 1]);
        }
        return path[i];
    }

    /// <summary>
    /// Uniform Catmull-Rom segment from b (u = 0) to c (u = 1); a and d shape the tangents:
    /// tangent at b = (c - a) / 2, tangent at c = (d - b) / 2.
    /// </summary>
    static Vector3 CatmullRom(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float u)
    {
        float u2 = u * u;
        float u3 = u2 * u;
        return 0.5f * ((2f * b) + (c - a) * u + (2f * a - 5f * b + 4f * c - d) * u2 + (3f * b - a - 3f * c + d) * u3);
    }
}
