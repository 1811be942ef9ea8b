// Stand-in for Unity's UnityEngine.Plane: a plane by its normal and distance from the origin.
namespace UnityEngine
{
    public struct Plane
    {
        private Vector3 planeNormal;
        private float planeDistance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            planeNormal = inNormal.normalized;
            planeDistance = -Vector3.Dot(planeNormal, inPoint);
        }

        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, planeNormal);
            float toPlane = -Vector3.Dot(ray.origin, planeNormal) - planeDistance;
            if (Mathf.Approximately(along, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = toPlane / along;
            return enter > 0f;
        }
    }
}
