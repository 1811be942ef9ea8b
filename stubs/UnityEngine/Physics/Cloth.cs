// Stand-in for Unity's UnityEngine.Cloth: keeps its settings; cloth is not simulated (like rendering, it only shows).
namespace UnityEngine
{
    public class Cloth : Component
    {
        public Vector3 externalAcceleration;
        public Vector3 randomAcceleration;
        public float worldAccelerationScale = 1f;
        public float worldVelocityScale = 0.5f;

        /* No simulated cloth state exists that the transform's motion could have moved. */
        public void ClearTransformMotion()
        {
        }
    }
}
