// Stand-in for Unity's UnityEngine.Joint: the base of the physics joints; its settings are kept (joints are not solved).
namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public float breakForce = Mathf.Infinity;
        public float breakTorque = Mathf.Infinity;
        public bool enableCollision;
        public bool enablePreprocessing = true;
        public Vector3 anchor;
        public Vector3 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }
}
