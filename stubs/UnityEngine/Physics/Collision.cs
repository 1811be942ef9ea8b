// Stand-in for Unity's UnityEngine.RaycastHit, Collision, ContactPoint and QueryTriggerInteraction:
// what a query or a contact found.
namespace UnityEngine
{
    /* Queries hit triggers unless told otherwise, so Collide is also what they do by default. */
    public enum QueryTriggerInteraction
    {
        Collide = 2
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        internal float distance { get; set; }
        public Collider collider { get; internal set; }

        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

        /* The hit body's transform, or the collider's where it has no body. */
        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                return body != null ? body.transform : (collider != null ? collider.transform : null);
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    /* Sent with OnCollision*: describes the other collider from the receiver's side. */
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }

        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }

        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }
    }
}
