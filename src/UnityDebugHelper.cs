using System.Text;
using UnityEngine;

/// <summary>
/// Debug helpers: the debug-build flag EntryPoint sets at start, assertions that log, and text
/// dumps of the object hierarchy.
/// </summary>
public static class UnityDebugHelper
{
    public static bool DebugBuildFlag { get; set; }

    /// <summary>
    /// Logs an error when condition is false.
    /// </summary>
    public static void Assert(bool condition)
    {
        if (!condition)
            Debug.LogError("Assertion failed");
    }

    /// <summary>
    /// Every root object of the scene with its subtree, one object a line (see FormatObjectTree).
    /// With showPath each line holds the object's full path instead of its indented name.
    /// </summary>
    public static string DumpSceneTree(bool showPath)
    {
        StringBuilder sb = new StringBuilder();
        foreach (Object o in Object.FindObjectsOfType(typeof(GameObject)))
        {
            GameObject go = o as GameObject;
            if (go != null && go.transform.parent == null)
                AppendTree(sb, go.transform, 0, showPath ? go.name : null);
        }
        return sb.ToString();
    }

    /// <summary>
    /// go and its subtree, one object a line, each child indented two spaces under its parent.
    /// An inactive object is marked " (inactive)".
    /// </summary>
    public static string FormatObjectTree(GameObject go)
    {
        if (go == null)
            return string.Empty;
        StringBuilder sb = new StringBuilder();
        AppendTree(sb, go.transform, 0, null);
        return sb.ToString();
    }

    // path is null for indented names, else the object's path from the root.
    private static void AppendTree(StringBuilder sb, Transform t, int depth, string path)
    {
        if (path == null)
            sb.Append(' ', depth * 2).Append(t.name);
        else
            sb.Append(path);
        if (!t.gameObject.activeSelf)
            sb.Append(" (inactive)");
        sb.Append('\n');
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            AppendTree(sb, child, depth + 1, path == null ? null : path + "/" + child.name);
        }
    }
}
