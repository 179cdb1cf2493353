// Stand-in for UnityEngine (Unity engine): terrain (a MonoBehaviour in this API era) and its data.
// The data keeps a height map (all zero unless set) and alpha maps; heights are sampled for real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TerrainRenderFlags { heightmap = 1, trees = 2, details = 4, all = 7 }
    public enum DetailRenderMode { GrassBillboard = 0, VertexLit = 1, Grass = 2 }

    public sealed class DetailPrototype
    {
        public GameObject prototype;
        public Texture2D prototypeTexture;
        public float minWidth = 1f;
        public float maxWidth = 2f;
        public float minHeight = 1f;
        public float maxHeight = 2f;
        public float noiseSpread = 0.1f;
        public float bendFactor = 0.1f;
        public Color healthyColor = new Color(0.26f, 0.98f, 0.16f, 1f);
        public Color dryColor = new Color(0.8f, 0.74f, 0.1f, 1f);
        public DetailRenderMode renderMode = DetailRenderMode.Grass;
        public bool usePrototypeMesh;
    }

    public sealed class SplatPrototype
    {
        public Texture2D texture;
        public Texture2D normalMap;
        public Vector2 tileSize = new Vector2(15f, 15f);
        public Vector2 tileOffset;
    }

    public sealed class TreePrototype
    {
        public GameObject prefab;
        public float bendFactor;
    }

    public struct TreeInstance
    {
        public Vector3 position;
        public float widthScale;
        public float heightScale;
        public Color color;
        public Color lightmapColor;
        public int prototypeIndex;
    }

    /// <summary>Stand-in terrain data (see the file comment).</summary>
    public sealed class TerrainData : Object
    {
        int m_heightmapResolution = 33;
        float[,] m_heights = new float[33, 33];
        Vector3 m_size = new Vector3(1000f, 600f, 1000f);
        int m_alphamapResolution = 16;
        float[,,] m_alphamaps = new float[16, 16, 1];
        SplatPrototype[] m_splats = new SplatPrototype[0];
        int m_detailResolution = 1024;
        readonly List<TreeInstance> m_trees = new List<TreeInstance>();

        public TerrainData() { }

        public int heightmapWidth { get { return m_heightmapResolution; } }
        public int heightmapHeight { get { return m_heightmapResolution; } }

        public int heightmapResolution
        {
            get { return m_heightmapResolution; }
            set
            {
                m_heightmapResolution = Math.Max(2, value);
                m_heights = new float[m_heightmapResolution, m_heightmapResolution];
            }
        }

        public Vector3 size { get { return m_size; } set { m_size = value; } }
        public Vector3 heightmapScale { get { float d = m_heightmapResolution - 1; return new Vector3(m_size.x / d, m_size.y, m_size.z / d); } }

        public PhysicMaterial physicMaterial;
        public float wavingGrassStrength = 0.5f;
        public float wavingGrassAmount = 0.5f;
        public float wavingGrassSpeed = 0.5f;
        public Color wavingGrassTint = new Color(0.7f, 0.6f, 0.5f, 1f);
        public DetailPrototype[] detailPrototypes = new DetailPrototype[0];
        public TreePrototype[] treePrototypes = new TreePrototype[0];
        public int baseMapResolution = 1024;

        public int detailWidth { get { return m_detailResolution; } }
        public int detailHeight { get { return m_detailResolution; } }
        public int detailResolution { get { return m_detailResolution; } }
        /// <summary>
        /// The resolutionPerPatch argument is ignored here, while Unity uses it to size its detail
        /// patches.
        /// </summary>
        public void SetDetailResolution(int detailResolution, int resolutionPerPatch) { m_detailResolution = detailResolution; }

        public TreeInstance[] treeInstances
        {
            get { return m_trees.ToArray(); }
            set { m_trees.Clear(); if (value != null) m_trees.AddRange(value); }
        }

        internal void AddTree(TreeInstance t) { m_trees.Add(t); }

        public SplatPrototype[] splatPrototypes
        {
            get { return (SplatPrototype[])m_splats.Clone(); }
            set
            {
                m_splats = value != null ? (SplatPrototype[])value.Clone() : new SplatPrototype[0];
                m_alphamaps = new float[m_alphamapResolution, m_alphamapResolution, Math.Max(1, m_splats.Length)];
            }
        }

        public int alphamapLayers { get { return m_alphamaps.GetLength(2); } }
        public int alphamapWidth { get { return m_alphamapResolution; } }
        public int alphamapHeight { get { return m_alphamapResolution; } }

        public int alphamapResolution
        {
            get { return m_alphamapResolution; }
            set
            {
                m_alphamapResolution = Math.Max(1, value);
                m_alphamaps = new float[m_alphamapResolution, m_alphamapResolution, alphamapLayers];
            }
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            int layers = alphamapLayers;
            float[,,] r = new float[height, width, layers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < layers; l++)
                    {
                        int yy = y + j, xx = x + i;
                        if (yy >= 0 && xx >= 0 && yy < m_alphamapResolution && xx < m_alphamapResolution)
                            r[j, i, l] = m_alphamaps[yy, xx, l];
                    }
            return r;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            if (map == null)
                return;
            for (int j = 0; j < map.GetLength(0); j++)
                for (int i = 0; i < map.GetLength(1); i++)
                    for (int l = 0; l < map.GetLength(2) && l < alphamapLayers; l++)
                    {
                        int yy = y + j, xx = x + i;
                        if (yy >= 0 && xx >= 0 && yy < m_alphamapResolution && xx < m_alphamapResolution)
                            m_alphamaps[yy, xx, l] = map[j, i, l];
                    }
        }

        /// <summary>Height in world units at a height map sample.</summary>
        public float GetHeight(int x, int y)
        {
            x = Math.Max(0, Math.Min(m_heightmapResolution - 1, x));
            y = Math.Max(0, Math.Min(m_heightmapResolution - 1, y));
            return m_heights[y, x] * m_size.y;
        }

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            float[,] r = new float[height, width];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    r[j, i] = m_heights[Math.Min(m_heightmapResolution - 1, yBase + j), Math.Min(m_heightmapResolution - 1, xBase + i)];
            return r;
        }

        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            if (heights == null)
                return;
            for (int j = 0; j < heights.GetLength(0); j++)
                for (int i = 0; i < heights.GetLength(1); i++)
                {
                    int yy = yBase + j, xx = xBase + i;
                    if (yy < m_heightmapResolution && xx < m_heightmapResolution)
                        m_heights[yy, xx] = heights[j, i];
                }
        }

        /// <summary>Bilinear height (world units) at normalized coordinates.</summary>
        public float GetInterpolatedHeight(float x, float y)
        {
            float d = m_heightmapResolution - 1;
            float fx = Math.Max(0f, Math.Min(1f, x)) * d, fy = Math.Max(0f, Math.Min(1f, y)) * d;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            int x1 = Math.Min(x0 + 1, m_heightmapResolution - 1), y1 = Math.Min(y0 + 1, m_heightmapResolution - 1);
            float tx = fx - x0, ty = fy - y0;
            float a = m_heights[y0, x0] + (m_heights[y0, x1] - m_heights[y0, x0]) * tx;
            float b = m_heights[y1, x0] + (m_heights[y1, x1] - m_heights[y1, x0]) * tx;
            return (a + (b - a) * ty) * m_size.y;
        }

        public Vector3 GetInterpolatedNormal(float x, float y)
        {
            float e = 1f / Math.Max(1, m_heightmapResolution - 1);
            float hx = GetInterpolatedHeight(x + e, y) - GetInterpolatedHeight(x - e, y);
            float hz = GetInterpolatedHeight(x, y + e) - GetInterpolatedHeight(x, y - e);
            Vector3 n = new Vector3(-hx / (2f * e * m_size.x), 1f, -hz / (2f * e * m_size.z));
            return n.normalized;
        }

        public float GetSteepness(float x, float y)
        {
            Vector3 n = GetInterpolatedNormal(x, y);
            return (float)(Math.Acos(Math.Max(-1f, Math.Min(1f, n.y))) * 180.0 / Math.PI);
        }

        public int[] GetSupportedLayers(int xBase, int yBase, int totalWidth, int totalHeight)
        {
            // Every detail prototype index is returned whatever the area asked for, while Unity
            // returns only the layers present in that patch.
            int[] r = new int[detailPrototypes.Length];
            for (int i = 0; i < r.Length; i++) r[i] = i;
            return r;
        }

        /// <summary>
        /// Detail layers always read back as all zeros and writes are dropped, while Unity stores
        /// per-cell detail densities and returns them.
        /// </summary>
        public int[,] GetDetailLayer(int xBase, int yBase, int width, int height, int layer) { return new int[height, width]; }
        public void SetDetailLayer(int xBase, int yBase, int layer, int[,] details) { }
        /// <summary>
        /// Nothing is reloaded here, while Unity rebuilds its prototype data from the current tree,
        /// detail and splat prototypes.
        /// </summary>
        public void RefreshPrototypes() { }
    }

    /// <summary>Stand-in terrain (see the file comment).</summary>
    public sealed class Terrain : MonoBehaviour
    {
        static readonly List<Terrain> s_all = new List<Terrain>();

        public Terrain()
        {
            lock (s_all)
                s_all.Add(this);
        }

        static List<Terrain> Live()
        {
            lock (s_all)
            {
                s_all.RemoveAll(t => t == null);
                List<Terrain> r = new List<Terrain>();
                foreach (Terrain t in s_all)
                    if (t.isActiveAndEnabled)
                        r.Add(t);
                return r;
            }
        }

        public static Terrain activeTerrain { get { List<Terrain> l = Live(); return l.Count > 0 ? l[0] : null; } }
        public static Terrain[] activeTerrains { get { return Live().ToArray(); } }

        public TerrainData terrainData;
        public TerrainRenderFlags editorRenderFlags = TerrainRenderFlags.all;
        public float treeDistance = 5000f;
        public float treeBillboardDistance = 50f;
        public float treeCrossFadeLength = 5f;
        public int treeMaximumFullLODCount = 50;
        public float detailObjectDistance = 80f;
        public float detailObjectDensity = 1f;
        public float heightmapPixelError = 5f;
        public int heightmapMaximumLOD;
        public float basemapDistance = 1000f;
        public int lightmapIndex = -1;
        public bool castShadows = true;
        public Material materialTemplate;
        public bool collectDetailPatches = true;

        public Vector3 GetPosition() { return transform.position; }

        /// <summary>Height of the terrain surface (relative to the terrain's own y) under a world position.</summary>
        public float SampleHeight(Vector3 worldPosition)
        {
            if (terrainData == null)
                return 0f;
            Vector3 p = worldPosition - transform.position;
            Vector3 s = terrainData.size;
            return terrainData.GetInterpolatedHeight(s.x != 0f ? p.x / s.x : 0f, s.z != 0f ? p.z / s.z : 0f);
        }

        public void AddTreeInstance(TreeInstance instance) { if (terrainData != null) terrainData.AddTree(instance); }
        /// <summary>
        /// Neighbors are not recorded and Flush does nothing, while Unity links neighbors to match
        /// seams and Flush pushes pending changes to the renderer.
        /// </summary>
        public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom) { }
        public void Flush() { }

        public static GameObject CreateTerrainGameObject(TerrainData assignTerrain)
        {
            GameObject go = new GameObject("Terrain");
            Terrain t = go.AddComponent<Terrain>();
            t.terrainData = assignTerrain;
            TerrainCollider c = go.AddComponent<TerrainCollider>();
            c.terrainData = assignTerrain;
            return go;
        }
    }
}
