/*
 * Looks up the scene object named Terrain to answer two queries at a world position: which splat
 * layer dominates there and how high the ground is. Both return a sentinel, -1 or 0, when the
 * object or its Terrain component is missing.
 */
using UnityEngine;

public class TerrainUtil{

    public static int GetTerrainMaterial(float x, float z)
    {
        GameObject terrain = GameObject.Find ("Terrain");
        if (terrain == null)
            return -1;
        Terrain terra = terrain.GetComponent<Terrain> ();
        if (terra == null)
            return -1;
        TerrainData terraData = terra.terrainData;
        // Treats x and z as relative to a terrain centred on the origin: for size 1000 and a 512
        // alphamap, x = 0 gives 500 and pixel 256. Results are clamped to the map edge.
        float terrainX = x + terraData.size.x * 0.5f;
        float terrainZ = z + terraData.size.z * 0.5f;
        int pixelX = (int)(terrainX / terraData.size.x * terraData.alphamapWidth);
        int pixelZ = (int)(terrainZ / terraData.size.z * terraData.alphamapHeight);
        if (pixelX < 0)
            pixelX = 0;
        if (pixelX >= terraData.alphamapWidth)
            pixelX = terraData.alphamapWidth - 1;
        if (pixelZ < 0)
            pixelZ = 0;
        if (pixelZ >= terraData.alphamapHeight)
            pixelZ = terraData.alphamapHeight - 1;
        if (UnityDebugHelper.DebugBuildFlag)
            UnityDebugHelper.Assert (pixelZ >= 0 && pixelZ < terraData.alphamapHeight);
        float[,,] splatArgs = terraData.GetAlphamaps(pixelX, pixelZ, 1, 1);
        if (UnityDebugHelper.DebugBuildFlag)
            UnityDebugHelper.Assert (splatArgs.Length - (2 + terraData.alphamapLayers) == 0);
        // Layers with zero weight never win, so the result is the dominant layer index plus 1, or
        // 0 when every weight is 0.
        float maxSpaltLevel = 0;
        int maxSplatIndex = -1;
        for (int i = 0; i < terraData.alphamapLayers; ++i)
        {
            float splat = splatArgs[0, 0, i];
            if (splat > maxSpaltLevel)
            {
                maxSplatIndex = i;
                maxSpaltLevel = splat;
            }
        }
        return maxSplatIndex + 1;
    }

    public static float GetTerrainHeight(Vector3 worldPosition)
    {
        GameObject terrain = GameObject.Find("Terrain");
        if (terrain == null)
            return 0f;
        Terrain terra = terrain.GetComponent<Terrain>();
        if (terra == null)
            return 0f;
        return terra.SampleHeight(worldPosition);

    }
}
