using UnityEngine;

/// <summary>
/// The fence mesh that GameUtil.CreateFencingMesh builds on an object from a list of points.
/// </summary>
public static class ECFenceingMesh
{
    public static void CreateMesh(GameObject target, Vector3[] points)
    {
        throw new System.NotImplementedException("pending: [I]");
    }
}
