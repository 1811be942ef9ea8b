// Part of the physics stand-in (no such type in Unity): a collider's world shape, a turned box or a sphere,
// with the ray, overlap and contact tests the queries and the step use.
namespace UnityEngine
{
    internal struct PhysicsShape
    {
        public Vector3 center;
        public Quaternion rotation;
        public Vector3 halfExtents;
        public float radius;
        public bool isSphere;

        public static PhysicsShape Box(Transform t, Vector3 localCenter, Vector3 size)
        {
            Vector3 scale = t.lossyScale;
            Vector3 half = Vector3.Scale(size, scale) * 0.5f;
            return new PhysicsShape
            {
                center = t.TransformPoint(localCenter),
                rotation = t.rotation,
                halfExtents = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z))
            };
        }

        public static PhysicsShape Sphere(Transform t, Vector3 localCenter, float radius)
        {
            Vector3 scale = t.lossyScale;
            float largest = Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            return new PhysicsShape { center = t.TransformPoint(localCenter), rotation = Quaternion.identity, radius = radius * largest, isSphere = true };
        }

        public static PhysicsShape Box(Vector3 center, Vector3 halfExtents, Quaternion rotation)
        {
            return new PhysicsShape { center = center, rotation = rotation, halfExtents = halfExtents };
        }

        /* The world-aligned box around the shape. */
        public Bounds Bounds()
        {
            if (isSphere)
            {
                return new Bounds(center, Vector3.one * (2f * radius));
            }
            Vector3 ax = rotation * new Vector3(halfExtents.x, 0f, 0f);
            Vector3 ay = rotation * new Vector3(0f, halfExtents.y, 0f);
            Vector3 az = rotation * new Vector3(0f, 0f, halfExtents.z);
            Vector3 extents = new Vector3(
                Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return new Bounds(center, extents * 2f);
        }

        /* Where a ray from outside first enters the shape grown by inflate; a ray starting inside hits nothing. */
        public bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, float inflate, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if (isSphere)
            {
                float r = radius + inflate;
                Vector3 toOrigin = origin - center;
                float b = Vector3.Dot(toOrigin, direction);
                float c = toOrigin.sqrMagnitude - r * r;
                if (c <= 0f)
                {
                    return false;
                }
                float disc = b * b - c;
                if (disc < 0f)
                {
                    return false;
                }
                distance = -b - Mathf.Sqrt(disc);
                if (distance < 0f || distance > maxDistance)
                {
                    return false;
                }
                normal = (origin + direction * distance - center).normalized;
                return true;
            }
            Quaternion inverse = Quaternion.Inverse(rotation);
            Vector3 o = inverse * (origin - center);
            Vector3 d = inverse * direction;
            Vector3 h = halfExtents + Vector3.one * inflate;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            Vector3 nearNormal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = Get(o, axis);
                float da = Get(d, axis);
                float ha = Get(h, axis);
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa < -ha || oa > ha)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-ha - oa) / da;
                float t2 = (ha - oa) / da;
                float enter = Mathf.Min(t1, t2);
                float exit = Mathf.Max(t1, t2);
                if (enter > near)
                {
                    near = enter;
                    nearNormal = Axis(axis, da > 0f ? -1f : 1f);
                }
                far = Mathf.Min(far, exit);
            }
            if (near > far || near < 0f || near > maxDistance)
            {
                return false;
            }
            distance = near;
            normal = rotation * nearNormal;
            return true;
        }

        /* The point of the shape nearest to p (p itself when inside). */
        public Vector3 ClosestPoint(Vector3 p)
        {
            if (isSphere)
            {
                Vector3 offset = p - center;
                return offset.magnitude <= radius ? p : center + offset.normalized * radius;
            }
            Vector3 local = Quaternion.Inverse(rotation) * (p - center);
            local = new Vector3(Mathf.Clamp(local.x, -halfExtents.x, halfExtents.x), Mathf.Clamp(local.y, -halfExtents.y, halfExtents.y), Mathf.Clamp(local.z, -halfExtents.z, halfExtents.z));
            return center + rotation * local;
        }

        public bool OverlapsSphere(Vector3 sphereCenter, float sphereRadius)
        {
            return (ClosestPoint(sphereCenter) - sphereCenter).sqrMagnitude <= sphereRadius * sphereRadius;
        }

        public static bool BoundsOverlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        /* Whether a and b touch; the normal points from b towards a, depth is how far they overlap along it. */
        public static bool Contact(PhysicsShape a, PhysicsShape b, out Vector3 normal, out float depth, out Vector3 point)
        {
            normal = Vector3.up;
            depth = 0f;
            point = a.center;
            if (a.isSphere && b.isSphere)
            {
                Vector3 d = a.center - b.center;
                depth = a.radius + b.radius - d.magnitude;
                normal = d.sqrMagnitude > 1e-10f ? d.normalized : Vector3.up;
                point = b.center + normal * b.radius;
                return depth >= 0f;
            }
            if (a.isSphere || b.isSphere)
            {
                PhysicsShape sphere = a.isSphere ? a : b;
                PhysicsShape box = a.isSphere ? b : a;
                point = box.ClosestPoint(sphere.center);
                Vector3 d = sphere.center - point;
                if (d.sqrMagnitude > 1e-10f)
                {
                    depth = sphere.radius - d.magnitude;
                    normal = d.normalized;
                }
                else
                {
                    box.Penetration(sphere.center, out normal, out depth);
                    depth += sphere.radius;
                }
                if (!a.isSphere)
                {
                    normal = -normal;
                }
                return depth >= 0f;
            }
            Bounds ab = a.Bounds();
            Bounds bb = b.Bounds();
            if (!BoundsOverlap(ab, bb))
            {
                return false;
            }
            Vector3 overlapMin = Max(ab.min, bb.min);
            Vector3 overlapMax = Min(ab.max, bb.max);
            Vector3 overlap = overlapMax - overlapMin;
            point = (overlapMin + overlapMax) * 0.5f;
            int axisOfLeast = overlap.x < overlap.y ? (overlap.x < overlap.z ? 0 : 2) : (overlap.y < overlap.z ? 1 : 2);
            depth = Get(overlap, axisOfLeast);
            normal = Axis(axisOfLeast, Get(ab.center, axisOfLeast) >= Get(bb.center, axisOfLeast) ? 1f : -1f);
            return true;
        }

        /* For a point inside the box: the nearest face's outward normal and the distance to it. */
        private void Penetration(Vector3 p, out Vector3 normal, out float depth)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - center);
            depth = float.PositiveInfinity;
            normal = Vector3.up;
            for (int axis = 0; axis < 3; axis++)
            {
                float toFace = Get(halfExtents, axis) - Mathf.Abs(Get(local, axis));
                if (toFace < depth)
                {
                    depth = toFace;
                    normal = rotation * Axis(axis, Get(local, axis) >= 0f ? 1f : -1f);
                }
            }
        }

        private static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : (axis == 1 ? v.y : v.z); }
        private static Vector3 Axis(int axis, float sign) { return axis == 0 ? new Vector3(sign, 0f, 0f) : (axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign)); }
        private static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z)); }
        private static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z)); }
    }
}
