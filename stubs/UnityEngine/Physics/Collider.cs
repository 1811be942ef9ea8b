// Stand-in for Unity's UnityEngine.Collider and its BoxCollider, SphereCollider, CapsuleCollider and MeshCollider:
// each gives a simple world shape (a box turned with its transform, or a sphere) that queries and contacts test.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();

        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;

        public Collider() { all.Add(this); }

        internal bool IsLive { get { return enabled && !isDestroyed && gameObject.activeInHierarchy; } }

        /* The body on this object or the nearest parent. */
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public Bounds bounds { get { return GetShape().Bounds(); } }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = bounds;
            Vector3 min = b.min;
            Vector3 max = b.max;
            return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
        }

        internal virtual PhysicsShape GetShape() { return PhysicsShape.Box(transform, Vector3.zero, Vector3.one); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override PhysicsShape GetShape() { return PhysicsShape.Box(transform, center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override PhysicsShape GetShape() { return PhysicsShape.Sphere(transform, center, radius); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        /* The box around the capsule: 2*radius across, height long along its direction axis (0 x, 1 y, 2 z). */
        internal override PhysicsShape GetShape()
        {
            Vector3 size = Vector3.one * (2f * radius);
            float length = Mathf.Max(height, 2f * radius);
            if (direction == 0)
            {
                size.x = length;
            }
            else if (direction == 1)
            {
                size.y = length;
            }
            else
            {
                size.z = length;
            }
            return PhysicsShape.Box(transform, center, size);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;

        /* The box around the mesh's vertices, or a unit box without a mesh. */
        internal override PhysicsShape GetShape()
        {
            if (sharedMesh == null || sharedMesh.vertices.Length == 0)
            {
                return PhysicsShape.Box(transform, Vector3.zero, Vector3.one);
            }
            Vector3 min = sharedMesh.vertices[0];
            Vector3 max = min;
            foreach (Vector3 v in sharedMesh.vertices)
            {
                min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
            }
            return PhysicsShape.Box(transform, (min + max) * 0.5f, max - min);
        }
    }
}
