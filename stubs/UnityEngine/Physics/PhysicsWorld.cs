// Part of the physics stand-in (no such type in Unity): the fixed step. It integrates the bodies, drives the wheels,
// finds the touching colliders, stops bodies from moving into what they hit, and sends
// OnTriggerEnter/Stay/Exit(Collider) and OnCollisionEnter/Stay/Exit(Collision).
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        static partial void PhysicsStep(float deltaTime) { PhysicsWorld.Step(deltaTime); }
    }

    internal static class PhysicsWorld
    {
        private sealed class Touch
        {
            public Collider a;
            public Collider b;
            public bool isTrigger;
            public Vector3 point;
            public Vector3 relativeVelocity;
        }

        private static Dictionary<long, Touch> touching = new Dictionary<long, Touch>();

        internal static void Step(float dt)
        {
            Collider.all.RemoveAll(c => c.isDestroyed);
            Rigidbody.all.RemoveAll(r => r.isDestroyed);
            ConstantForce.all.RemoveAll(f => f.isDestroyed);

            foreach (ConstantForce constant in ConstantForce.all)
            {
                Rigidbody body = constant.isActiveAndEnabled ? constant.GetComponent<Rigidbody>() : null;
                if (body != null)
                {
                    body.AddForce(constant.force);
                }
            }
            DriveWheels(dt);
            foreach (Rigidbody body in Rigidbody.all.ToArray())
            {
                if (body.IsSimulated)
                {
                    body.Integrate(dt);
                }
            }
            Dictionary<long, Touch> now = FindTouches();
            foreach (KeyValuePair<long, Touch> pair in now)
            {
                Send(pair.Value, touching.ContainsKey(pair.Key) ? "Stay" : "Enter");
            }
            foreach (KeyValuePair<long, Touch> pair in touching)
            {
                if (!now.ContainsKey(pair.Key))
                {
                    Send(pair.Value, "Exit");
                }
            }
            touching = now;
        }

        private static void DriveWheels(float dt)
        {
            Dictionary<Rigidbody, List<WheelCollider>> wheelsByBody = new Dictionary<Rigidbody, List<WheelCollider>>();
            foreach (Collider c in Collider.all)
            {
                WheelCollider wheel = c as WheelCollider;
                Rigidbody body = wheel != null && wheel.IsLive ? wheel.attachedRigidbody : null;
                if (body != null && body.IsSimulated)
                {
                    List<WheelCollider> wheels;
                    if (!wheelsByBody.TryGetValue(body, out wheels))
                    {
                        wheels = new List<WheelCollider>();
                        wheelsByBody[body] = wheels;
                    }
                    wheels.Add(wheel);
                }
            }
            foreach (KeyValuePair<Rigidbody, List<WheelCollider>> pair in wheelsByBody)
            {
                foreach (WheelCollider wheel in pair.Value)
                {
                    wheel.Drive(dt, pair.Key, pair.Value.Count);
                }
            }
        }

        /* Sweeps the colliders' world boxes along x to find the pairs that touch and need a reaction or a message. */
        private static Dictionary<long, Touch> FindTouches()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in Collider.all)
            {
                if (c.IsLive)
                {
                    live.Add(c);
                }
            }
            int n = live.Count;
            PhysicsShape[] shapes = new PhysicsShape[n];
            Bounds[] boxes = new Bounds[n];
            Rigidbody[] bodies = new Rigidbody[n];
            int[] order = new int[n];
            float[] startX = new float[n];
            for (int i = 0; i < n; i++)
            {
                shapes[i] = live[i].GetShape();
                boxes[i] = shapes[i].Bounds();
                bodies[i] = live[i].attachedRigidbody;
                order[i] = i;
                startX[i] = boxes[i].min.x;
            }
            System.Array.Sort(startX, order);

            Dictionary<long, Touch> now = new Dictionary<long, Touch>();
            for (int oi = 0; oi < n; oi++)
            {
                int i = order[oi];
                float endX = boxes[i].max.x;
                for (int oj = oi + 1; oj < n && startX[oj] <= endX; oj++)
                {
                    int j = order[oj];
                    Collider a = live[i];
                    Collider b = live[j];
                    Rigidbody ra = bodies[i];
                    Rigidbody rb = bodies[j];
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || !PhysicsShape.BoundsOverlap(boxes[i], boxes[j]))
                    {
                        continue;
                    }
                    bool isTrigger = a.isTrigger || b.isTrigger;
                    bool isWheel = a is WheelCollider || b is WheelCollider;
                    // The project's layer collision settings aren't code; in their place solid parts of one tree
                    // (a bike and its rider) don't collide with each other.
                    bool skip = isTrigger ? isWheel : !(IsDynamic(ra) || IsDynamic(rb)) || a.transform.root == b.transform.root;
                    if (skip)
                    {
                        continue;
                    }
                    Vector3 normal;
                    float depth;
                    Vector3 point;
                    if (!PhysicsShape.Contact(shapes[i], shapes[j], out normal, out depth, out point))
                    {
                        continue;
                    }
                    Vector3 relativeVelocity = Velocity(ra) - Velocity(rb);
                    if (!isTrigger)
                    {
                        Resolve(ra, rb, normal, depth);
                    }
                    if (!isWheel)
                    {
                        now[Key(a, b)] = new Touch { a = a, b = b, isTrigger = isTrigger, point = point, relativeVelocity = relativeVelocity };
                    }
                }
            }
            return now;
        }

        private static bool IsDynamic(Rigidbody body) { return body != null && !body.isKinematic; }
        private static Vector3 Velocity(Rigidbody body) { return IsDynamic(body) ? body.velocity : Vector3.zero; }

        private static long Key(Collider a, Collider b)
        {
            long x = a.GetInstanceID();
            long y = b.GetInstanceID();
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        /* An inelastic push along the normal (pointing from b to a), and the overlap moved apart by inverse mass. */
        private static void Resolve(Rigidbody ra, Rigidbody rb, Vector3 normal, float depth)
        {
            float ia = IsDynamic(ra) ? 1f / ra.mass : 0f;
            float ib = IsDynamic(rb) ? 1f / rb.mass : 0f;
            float total = ia + ib;
            if (total <= 0f)
            {
                return;
            }
            float approach = Vector3.Dot(Velocity(ra) - Velocity(rb), normal);
            if (approach < 0f)
            {
                float impulse = -approach / total;
                if (ia > 0f)
                {
                    ra.velocity += normal * (impulse * ia);
                }
                if (ib > 0f)
                {
                    rb.velocity -= normal * (impulse * ib);
                }
            }
            float separation = Mathf.Max(depth - 0.01f, 0f) / total;
            if (ia > 0f)
            {
                ra.transform.position += normal * (separation * ia);
            }
            if (ib > 0f)
            {
                rb.transform.position -= normal * (separation * ib);
            }
        }

        private static void Send(Touch touch, string phase)
        {
            if (touch.isTrigger)
            {
                SendTo(touch.a, "OnTrigger" + phase, touch.b);
                SendTo(touch.b, "OnTrigger" + phase, touch.a);
                return;
            }
            bool ended = phase == "Exit";
            SendTo(touch.a, "OnCollision" + phase, MakeCollision(touch.a, touch.b, touch.point, touch.relativeVelocity, ended));
            SendTo(touch.b, "OnCollision" + phase, MakeCollision(touch.b, touch.a, touch.point, -touch.relativeVelocity, ended));
        }

        private static Collision MakeCollision(Collider self, Collider other, Vector3 point, Vector3 relativeVelocity, bool ended)
        {
            ContactPoint[] contacts = ended ? new ContactPoint[0] : new[] { new ContactPoint { point = point, thisCollider = self, otherCollider = other } };
            return new Collision { collider = other, relativeVelocity = relativeVelocity, contacts = contacts };
        }

        /* To the behaviours on the collider's object and on its body's object; a message may also take no argument. */
        private static void SendTo(Collider self, string message, object argument)
        {
            if (self.isDestroyed || !self.gameObject.activeInHierarchy)
            {
                return;
            }
            SendToObject(self.gameObject, message, argument);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                SendToObject(body.gameObject, message, argument);
            }
        }

        private static void SendToObject(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                if (!behaviour.SendMessageToSelf(message, argument))
                {
                    behaviour.SendMessageToSelf(message);
                }
            }
        }
    }
}
