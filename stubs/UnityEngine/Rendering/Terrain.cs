// Stand-in for Unity's UnityEngine.Terrain, TerrainData, TreePrototype and DetailPrototype: the terrain's
// distances and prototypes and a height map, kept; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        private static readonly List<Terrain> enabledTerrains = new List<Terrain>();

        /* The first enabled terrain of the scene. */
        public static Terrain activeTerrain { get { return enabledTerrains.Count > 0 ? enabledTerrains[0] : null; } }

        internal override void BecameEnabled() { enabledTerrains.Add(this); }
        internal override void BecameDisabled() { enabledTerrains.Remove(this); }

        public TerrainData terrainData { get; set; } = new TerrainData();
        public float basemapDistance { get; set; } = 1000f;
        public float detailObjectDistance { get; set; } = 80f;
        public bool drawTreesAndFoliage { get; set; } = true;
        public float treeDistance { get; set; } = 5000f;
        public float treeBillboardDistance { get; set; } = 50f;
        public float treeCrossFadeLength { get; set; } = 5f;
        public int treeMaximumFullLODCount { get; set; } = 50;
    }

    public sealed class TerrainData : Object
    {
        private float[,] heights = new float[0, 0];

        public TreePrototype[] treePrototypes { get; set; } = new TreePrototype[0];
        public DetailPrototype[] detailPrototypes { get; set; } = new DetailPrototype[0];

        /* Heights are indexed [y, x] as in Unity; points outside the stored map read as 0. */
        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            float[,] result = new float[height, width];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int sy = yBase + y;
                    int sx = xBase + x;
                    result[y, x] = sy < heights.GetLength(0) && sx < heights.GetLength(1) ? heights[sy, sx] : 0f;
                }
            }
            return result;
        }

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            int needY = yBase + values.GetLength(0);
            int needX = xBase + values.GetLength(1);
            if (needY > heights.GetLength(0) || needX > heights.GetLength(1))
            {
                float[,] grown = new float[Mathf.Max(needY, heights.GetLength(0)), Mathf.Max(needX, heights.GetLength(1))];
                for (int y = 0; y < heights.GetLength(0); y++)
                {
                    for (int x = 0; x < heights.GetLength(1); x++)
                    {
                        grown[y, x] = heights[y, x];
                    }
                }
                heights = grown;
            }
            for (int y = 0; y < values.GetLength(0); y++)
            {
                for (int x = 0; x < values.GetLength(1); x++)
                {
                    heights[yBase + y, xBase + x] = values[y, x];
                }
            }
        }
    }

    public sealed class TreePrototype
    {
        public GameObject prefab { get; set; }
    }

    public sealed class DetailPrototype
    {
        public GameObject prototype { get; set; }
    }
}
