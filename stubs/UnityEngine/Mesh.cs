// Stand-in for Unity's UnityEngine.Mesh and MeshFilter: a mesh keeps its vertices; nothing is rendered.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}
