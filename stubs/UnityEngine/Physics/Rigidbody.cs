// Stand-in for Unity's UnityEngine.Rigidbody (with ForceMode, RigidbodyConstraints, RigidbodyInterpolation,
// CollisionDetectionMode): a body whose forces, torques and gravity are integrated each fixed step (see PhysicsWorld).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    /* The game only copies this value from one body to another; no member is named. */
    public enum CollisionDetectionMode
    {
    }

    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> all = new List<Rigidbody>();

        private Vector3 explicitInertia;
        private bool inertiaIsExplicit;
        internal Vector3 pendingAcceleration;
        internal Vector3 pendingAngularAcceleration;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;
        public Vector3 centerOfMass;
        public Quaternion inertiaTensorRotation = Quaternion.identity;

        public Rigidbody() { all.Add(this); }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public Vector3 worldCenterOfMass { get { return transform.position + transform.rotation * centerOfMass; } }

        /* Unless set, the tensor of a solid box as large as the body's colliders. */
        public Vector3 inertiaTensor
        {
            get { return inertiaIsExplicit ? explicitInertia : BoxInertia(); }
            set { explicitInertia = value; inertiaIsExplicit = true; }
        }

        public void ResetInertiaTensor() { inertiaIsExplicit = false; }

        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            bool perMass = mode == ForceMode.Force || mode == ForceMode.Impulse;
            Vector3 change = perMass ? ApplyInverseInertia(torque) : torque;
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
            {
                pendingAngularAcceleration += change;
            }
            else
            {
                angularVelocity += change;
            }
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * torque, mode); }

        /* Pushes away from the explosion (lowered by upwardsModifier), fading linearly to nothing at the radius. */
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 target = worldCenterOfMass;
            float distance = Vector3.Distance(target, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 direction = (target - from).normalized;
            float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForceAtPosition(direction * explosionForce * scale, target, mode);
        }

        internal Vector3 GetPointVelocity(Vector3 point)
        {
            return velocity + Vector3.Cross(angularVelocity, point - worldCenterOfMass);
        }

        private Vector3 ApplyInverseInertia(Vector3 torque)
        {
            Quaternion frame = transform.rotation * inertiaTensorRotation;
            Vector3 local = Quaternion.Inverse(frame) * torque;
            Vector3 inertia = inertiaTensor;
            local = new Vector3(SafeDivide(local.x, inertia.x), SafeDivide(local.y, inertia.y), SafeDivide(local.z, inertia.z));
            return frame * local;
        }

        private Vector3 BoxInertia()
        {
            Vector3 size = Vector3.one;
            foreach (Collider c in Collider.all)
            {
                if (c.IsLive && c.attachedRigidbody == this)
                {
                    size = c.bounds.size;
                    break;
                }
            }
            float k = mass / 12f;
            return new Vector3(k * (size.y * size.y + size.z * size.z), k * (size.x * size.x + size.z * size.z), k * (size.x * size.x + size.y * size.y));
        }

        private static float SafeDivide(float value, float divisor) { return divisor > 1e-6f ? value / divisor : 0f; }

        internal bool IsSimulated { get { return !isDestroyed && !isKinematic && gameObject.activeInHierarchy; } }

        /* One step: forces, gravity and drag change the velocities, which then move the transform. */
        internal void Integrate(float dt)
        {
            if (useGravity)
            {
                pendingAcceleration += Physics.gravity;
            }
            velocity = (velocity + pendingAcceleration * dt) * Mathf.Clamp01(1f - drag * dt);
            angularVelocity = (angularVelocity + pendingAngularAcceleration * dt) * Mathf.Clamp01(1f - angularDrag * dt);
            pendingAcceleration = Vector3.zero;
            pendingAngularAcceleration = Vector3.zero;
            Vector3 spin = Quaternion.Inverse(transform.rotation) * angularVelocity;
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0)
            {
                spin.x = 0f;
            }
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0)
            {
                spin.y = 0f;
            }
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0)
            {
                spin.z = 0f;
            }
            spin = transform.rotation * spin;
            if (spin.magnitude > maxAngularVelocity)
            {
                spin = spin.normalized * maxAngularVelocity;
            }
            angularVelocity = spin;
            transform.position += velocity * dt;
            float angle = spin.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(angle, spin) * transform.rotation;
            }
        }
    }
}
