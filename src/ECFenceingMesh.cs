using UnityEngine;

/// <summary>
/// The fence mesh that GameUtil.CreateFencingMesh builds on an object from a list of points.
/// </summary>
public static class ECFenceingMesh
{
    /// <summary>
    /// Height of the fence above the points, in metres.
    /// </summary>
    public static float FenceHeight = 2.0f;

    /// <summary>
    /// Builds a vertical wall of FenceHeight along the points (world positions, in order) and puts
    /// it on target's MeshFilter, adding a MeshFilter and a MeshRenderer when missing; a
    /// MeshCollider on target gets the same mesh. Each point gives a bottom and a top vertex; each
    /// segment gives two quads, one per side, so the fence shows from both sides. u runs from 0 to
    /// 1 along the fence, v from 0 at the bottom to 1 at the top. Fewer than two points give an
    /// empty mesh.
    /// </summary>
    public static void CreateMesh(GameObject target, Vector3[] points)
    {
        if (target == null)
            return;
        if (points == null)
            points = new Vector3[0];

        Transform t = target.transform;
        int n = points.Length;
        Vector3[] vertices = new Vector3[n * 2];
        Vector2[] uv = new Vector2[n * 2];

        float total = 0f;
        for (int i = 1; i < n; i++)
            total += Vector3.Distance(points[i - 1], points[i]);

        float along = 0f;
        for (int i = 0; i < n; i++)
        {
            if (i > 0)
                along += Vector3.Distance(points[i - 1], points[i]);
            float u = total > 0f ? along / total : 0f;
            vertices[i * 2] = t.InverseTransformPoint(points[i]);
            vertices[i * 2 + 1] = t.InverseTransformPoint(points[i] + Vector3.up * FenceHeight);
            uv[i * 2] = new Vector2(u, 0f);
            uv[i * 2 + 1] = new Vector2(u, 1f);
        }

        int segments = n > 1 ? n - 1 : 0;
        int[] triangles = new int[segments * 12];
        for (int i = 0; i < segments; i++)
        {
            int b0 = i * 2, t0 = i * 2 + 1, b1 = i * 2 + 2, t1 = i * 2 + 3;
            int k = i * 12;
            // front side
            triangles[k] = b0; triangles[k + 1] = t0; triangles[k + 2] = b1;
            triangles[k + 3] = b1; triangles[k + 4] = t0; triangles[k + 5] = t1;
            // back side (reversed winding)
            triangles[k + 6] = b0; triangles[k + 7] = b1; triangles[k + 8] = t0;
            triangles[k + 9] = b1; triangles[k + 10] = t1; triangles[k + 11] = t0;
        }

        Mesh mesh = new Mesh();
        mesh.name = "FencingMesh";
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        MeshFilter mf = target.GetComponent<MeshFilter>();
        if (mf == null)
            mf = target.AddComponent<MeshFilter>();
        mf.sharedMesh = mesh;
        if (target.GetComponent<MeshRenderer>() == null)
            target.AddComponent<MeshRenderer>();

        MeshCollider mc = target.GetComponent<MeshCollider>();
        if (mc != null)
            mc.sharedMesh = mesh;
    }
}
