// Stand-in for Unity's UnityEngine.Mesh and MeshFilter: a mesh keeps its vertices, triangles (by sub-mesh), uvs,
// normals, bone weights and bind poses; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private readonly List<int[]> subMeshes = new List<int[]> { new int[0] };

        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public BoneWeight[] boneWeights = new BoneWeight[0];
        public Matrix4x4[] bindposes = new Matrix4x4[0];

        public int subMeshCount
        {
            get { return subMeshes.Count; }
            set
            {
                while (subMeshes.Count < value)
                {
                    subMeshes.Add(new int[0]);
                }
                subMeshes.RemoveRange(value, subMeshes.Count - value);
            }
        }

        /* All the triangles, of every sub-mesh; setting them makes one sub-mesh. */
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                subMeshes.ForEach(all.AddRange);
                return all.ToArray();
            }
            set
            {
                subMeshes.Clear();
                subMeshes.Add((int[])value.Clone());
            }
        }

        public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }

        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh >= subMeshes.Count)
            {
                subMeshCount = submesh + 1;
            }
            subMeshes[submesh] = (int[])triangles.Clone();
        }

        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0)
                {
                    return new Bounds();
                }
                Bounds b = new Bounds(vertices[0], Vector3.zero);
                foreach (Vector3 v in vertices)
                {
                    b.Encapsulate(v);
                }
                return b;
            }
        }

        /* Each vertex's normal: the normalized sum of the normals of the triangles that use it. */
        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[vertices.Length];
            int[] tris = triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 n = Vector3.Cross(vertices[tris[i + 1]] - vertices[tris[i]], vertices[tris[i + 2]] - vertices[tris[i]]);
                sums[tris[i]] += n;
                sums[tris[i + 1]] += n;
                sums[tris[i + 2]] += n;
            }
            for (int i = 0; i < sums.Length; i++)
            {
                sums[i] = sums[i].normalized;
            }
            normals = sums;
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh instance;

        public Mesh sharedMesh;

        /* This filter's own copy of the shared mesh, made on first use. */
        public Mesh mesh
        {
            get
            {
                if (instance == null && sharedMesh != null)
                {
                    instance = Instantiate(sharedMesh);
                    sharedMesh = instance;
                }
                return instance;
            }
            set { instance = sharedMesh = value; }
        }
    }
}
