// Stand-in for the A* Pathfinding Project's Polygon utilities: the segment intersection test, in the XZ plane.
using UnityEngine;

namespace Pathfinding
{
    public static class Polygon
    {
        /* True if segment start1-end1 crosses or touches segment start2-end2 (heights ignored). */
        public static bool Intersects(Vector3 start1, Vector3 end1, Vector3 start2, Vector3 end2)
        {
            float side1 = Side(start2, end2, start1);
            float side2 = Side(start2, end2, end1);
            float side3 = Side(start1, end1, start2);
            float side4 = Side(start1, end1, end2);
            if (((side1 > 0f && side2 < 0f) || (side1 < 0f && side2 > 0f)) &&
                ((side3 > 0f && side4 < 0f) || (side3 < 0f && side4 > 0f)))
            {
                return true;
            }
            return (side1 == 0f && Within(start2, end2, start1)) || (side2 == 0f && Within(start2, end2, end1)) ||
                (side3 == 0f && Within(start1, end1, start2)) || (side4 == 0f && Within(start1, end1, end2));
        }

        /* The cross product of a-b and a-p in the XZ plane: its sign tells on which side of line a-b p lies. */
        private static float Side(Vector3 a, Vector3 b, Vector3 p)
        {
            return (b.x - a.x) * (p.z - a.z) - (b.z - a.z) * (p.x - a.x);
        }

        /* For p on line a-b: whether it lies between a and b. */
        private static bool Within(Vector3 a, Vector3 b, Vector3 p)
        {
            return Mathf.Min(a.x, b.x) <= p.x && p.x <= Mathf.Max(a.x, b.x) && Mathf.Min(a.z, b.z) <= p.z && p.z <= Mathf.Max(a.z, b.z);
        }
    }
}
