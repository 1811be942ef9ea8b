// Stand-in for Unity's UnityEngine.WheelCollider, WheelHit and WheelFrictionCurve: a wheel finds the ground with a
// downward ray of its radius plus suspension; when grounded its motor and brake torques push the body along the
// wheel's forward direction, its sideways friction holds the body against sliding, and its rpm follows the ground speed.
namespace UnityEngine
{
    public struct WheelFrictionCurve
    {
        public float stiffness;
    }

    public struct WheelHit
    {
        internal Vector3 point;
        public Vector3 normal;
        public Collider collider;
        public float forwardSlip;
        public float sidewaysSlip;
    }

    public class WheelCollider : Collider
    {
        /* Unity's defaults; the game never sets these itself. */
        internal float radius = 0.5f;
        internal float suspensionDistance = 0.3f;
        internal Vector3 center;
        public float motorTorque;
        public float brakeTorque;
        public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1f };
        public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1f };

        public float rpm { get; private set; }

        public bool isGrounded
        {
            get
            {
                WheelHit hit;
                return GetGroundHit(out hit);
            }
        }

        internal override PhysicsShape GetShape() { return PhysicsShape.Sphere(transform, center, radius); }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            if (!IsLive)
            {
                return false;
            }
            Vector3 origin = transform.TransformPoint(center);
            Vector3 down = -transform.up;
            RaycastHit ground;
            if (!Physics.RaycastIgnoringBody(origin, down, radius + suspensionDistance, attachedRigidbody, out ground))
            {
                return false;
            }
            hit.point = ground.point;
            hit.normal = ground.normal;
            hit.collider = ground.collider;
            Rigidbody body = attachedRigidbody;
            if (body != null)
            {
                Vector3 pointVelocity = body.GetPointVelocity(ground.point);
                Vector3 forward = transform.forward;
                Vector3 sideways = Vector3.Cross(ground.normal, forward).normalized;
                float speed = pointVelocity.magnitude;
                float wheelSpeed = rpm / 60f * 2f * Mathf.PI * radius;
                hit.forwardSlip = speed > 1e-3f ? (wheelSpeed - Vector3.Dot(pointVelocity, forward)) / Mathf.Max(speed, 1f) : 0f;
                hit.sidewaysSlip = speed > 1e-3f ? -Vector3.Dot(pointVelocity, sideways) / Mathf.Max(speed, 1f) : 0f;
            }
            return true;
        }

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            WheelHit hit;
            Vector3 origin = transform.TransformPoint(center);
            pos = GetGroundHit(out hit) ? hit.point + transform.up * radius : origin - transform.up * suspensionDistance;
            quat = transform.rotation;
        }

        /* Called by the physics step for each wheel of a simulated body; an airborne wheel keeps its rpm. */
        internal void Drive(float dt, Rigidbody body, int wheelsOnBody)
        {
            WheelHit hit;
            if (!GetGroundHit(out hit))
            {
                return;
            }
            Vector3 forward = transform.forward;
            forward = (forward - hit.normal * Vector3.Dot(forward, hit.normal)).normalized;
            Vector3 sideways = Vector3.Cross(hit.normal, forward).normalized;
            Vector3 pointVelocity = body.GetPointVelocity(hit.point);
            float forwardSpeed = Vector3.Dot(pointVelocity, forward);
            rpm = forwardSpeed / (2f * Mathf.PI * radius) * 60f;
            float push = motorTorque / radius * forwardFriction.stiffness;
            float brake = brakeTorque / radius;
            float brakeToStop = Mathf.Abs(forwardSpeed) * body.mass / (dt * wheelsOnBody);
            push -= Mathf.Sign(forwardSpeed) * Mathf.Min(brake, brakeToStop);
            float grip = Mathf.Clamp01(sidewaysFriction.stiffness);
            Vector3 sideImpulse = -sideways * (Vector3.Dot(pointVelocity, sideways) * body.mass * grip / wheelsOnBody);
            // Applied level with the centre of mass: they turn the body about its up axis but don't roll it over.
            Vector3 at = hit.point + hit.normal * Vector3.Dot(body.worldCenterOfMass - hit.point, hit.normal);
            body.AddForceAtPosition(forward * push, at, ForceMode.Force);
            body.AddForceAtPosition(sideImpulse, at, ForceMode.Impulse);
        }
    }
}
