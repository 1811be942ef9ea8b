// Stand-in for Unity's UnityEngine.Physics: gravity and the queries (rays, sphere casts, sphere and box overlaps)
// tested against the simple shapes of the enabled colliders, filtered by the objects' layers.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        private const int DefaultRaycastLayers = ~(1 << 2);
        private const int AllLayers = ~0;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        /* Live colliders on the mask's layers; wheels only find the ground, queries don't see them. */
        private static IEnumerable<Collider> Candidates(int layerMask)
        {
            foreach (Collider c in Collider.all.ToArray())
            {
                if (c.IsLive && !(c is WheelCollider) && (layerMask & (1 << c.gameObject.layer)) != 0)
                {
                    yield return c;
                }
            }
        }

        private static bool CastOne(Collider c, Vector3 origin, Vector3 direction, float maxDistance, float radius, out RaycastHit hit)
        {
            hit = new RaycastHit();
            PhysicsShape shape = c.GetShape();
            float distance;
            Vector3 normal;
            if (shape.Raycast(origin, direction, maxDistance, radius, out distance, out normal))
            {
                hit = new RaycastHit { point = origin + direction * distance - normal * radius, normal = normal, distance = distance, collider = c };
                return true;
            }
            if (radius > 0f && shape.OverlapsSphere(origin, radius))
            {
                hit = new RaycastHit { point = shape.ClosestPoint(origin), normal = -direction, distance = 0f, collider = c };
                return true;
            }
            return false;
        }

        private static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float maxDistance, float radius, int layerMask, Rigidbody ignoredBody, bool hitTriggers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            direction = direction.normalized;
            if (direction == Vector3.zero)
            {
                return hits;
            }
            foreach (Collider c in Candidates(layerMask))
            {
                RaycastHit hit;
                if ((hitTriggers || !c.isTrigger) && (ignoredBody == null || c.attachedRigidbody != ignoredBody) && CastOne(c, origin, direction, maxDistance, radius, out hit))
                {
                    hits.Add(hit);
                }
            }
            return hits;
        }

        private static bool CastNearest(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, Rigidbody ignoredBody, bool hitTriggers, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit hit in CastAll(origin, direction, maxDistance, 0f, layerMask, ignoredBody, hitTriggers))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        /* The wheels' ground ray: solid colliders not belonging to the wheel's own body. */
        internal static bool RaycastIgnoringBody(Vector3 origin, Vector3 direction, float maxDistance, Rigidbody body, out RaycastHit hitInfo)
        {
            return CastNearest(origin, direction, maxDistance, DefaultRaycastLayers, body, false, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return CastNearest(origin, direction, maxDistance, layerMask, null, true, out hit);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return CastNearest(origin, direction, maxDistance, layerMask, null, true, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return CastNearest(ray.origin, ray.direction, maxDistance, layerMask, null, true, out hitInfo);
        }

        /* Fills results with up to its length of the hits, in no particular order, and answers how many. */
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = CastAll(ray.origin, ray.direction, maxDistance, 0f, layerMask, null, true);
            int count = Mathf.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, count);
            return count;
        }

        /* Every collider the sphere touches on its way; those it starts in are hit at distance 0. */
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return CastAll(origin, direction, maxDistance, radius, layerMask, null, true).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Candidates(layerMask))
            {
                if (c.GetShape().OverlapsSphere(position, radius))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.Collide)
        {
            PhysicsShape box = PhysicsShape.Box(center, halfExtents, orientation);
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Candidates(layerMask))
            {
                Vector3 normal;
                float depth;
                Vector3 point;
                if (PhysicsShape.Contact(box, c.GetShape(), out normal, out depth, out point))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layermask = DefaultRaycastLayers)
        {
            return OverlapBox(center, halfExtents, orientation, layermask).Length > 0;
        }
    }
}
