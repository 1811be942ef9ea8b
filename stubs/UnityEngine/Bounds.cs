// Stand-in for Unity's UnityEngine.Bounds: an axis-aligned box.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        private Vector3 boundsCenter;
        private Vector3 boundsExtents;

        public Bounds(Vector3 center, Vector3 size)
        {
            boundsCenter = center;
            boundsExtents = size * 0.5f;
        }

        public Vector3 center { get { return boundsCenter; } set { boundsCenter = value; } }
        public Vector3 size { get { return boundsExtents * 2f; } set { boundsExtents = value * 0.5f; } }
        public Vector3 extents { get { return boundsExtents; } set { boundsExtents = value; } }
        public Vector3 min { get { return boundsCenter - boundsExtents; } }
        public Vector3 max { get { return boundsCenter + boundsExtents; } }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3Min(min, point), Vector3Max(max, point));
        }

        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.min);
            Encapsulate(bounds.max);
        }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            boundsExtents = (max - min) * 0.5f;
            boundsCenter = min + boundsExtents;
        }

        private static Vector3 Vector3Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        private static Vector3 Vector3Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
    }
}
