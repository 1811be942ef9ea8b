using UnityEngine;

namespace Pathfinding
{
    /// <summary>
    /// Road maths for the riders' AI: where a position lies across the road, measured from the road's center line
    /// (the line through the road node behind and the road node in front).
    /// </summary>
    public static class Mathfx
    {
        /// <summary>
        /// Distance from the position to the road's center line (never negative). directionToRoadCenter is set to
        /// the unit direction from the position to its nearest point on that line (zero when on the line).
        /// </summary>
        public static float getDistanceFromRoadCenter(Vector3 roadNodeBehind, Vector3 roadNodeInFront, Vector3 position, ref Vector3 directionToRoadCenter)
        {
            Vector3 toCenter = NearestPointOnLine(roadNodeBehind, roadNodeInFront, position) - position;
            directionToRoadCenter = toCenter.normalized;
            return toCenter.magnitude;
        }

        /// <summary>
        /// Distance of the position to the right of the road's center line, looking from the node behind to the node
        /// in front (negative when on the left). directionToRightOfRoadCenter is set to the road's right direction,
        /// level with the ground.
        /// </summary>
        public static float getDistanceFromRightOfRoadCenter(Vector3 roadNodeBehind, Vector3 roadNodeInFront, Vector3 position, ref Vector3 directionToRightOfRoadCenter)
        {
            Vector3 roadDirection = roadNodeInFront - roadNodeBehind;
            directionToRightOfRoadCenter = Vector3.Cross(Vector3.up, new Vector3(roadDirection.x, 0f, roadDirection.z)).normalized;
            Vector3 fromCenter = position - NearestPointOnLine(roadNodeBehind, roadNodeInFront, position);
            return Vector3.Dot(fromCenter, directionToRightOfRoadCenter);
        }

        static Vector3 NearestPointOnLine(Vector3 lineStart, Vector3 lineEnd, Vector3 position)
        {
            Vector3 line = lineEnd - lineStart;
            float lengthSquared = line.sqrMagnitude;
            if (lengthSquared < 1e-6f)
            {
                return lineStart;
            }
            return lineStart + line * (Vector3.Dot(position - lineStart, line) / lengthSquared);
        }
    }
}
