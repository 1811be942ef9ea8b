using UnityEngine;

/*
 * Occasionally, objects will collide with the player or will collide with eachother. This cause a physically
 * smooth, but visually unfavorable motion. This script sends objects (typically with triggers) flying when they are
 * interacted with. This script must persist in the scene for this script's instance to work properly.
 */

[RequireComponent(typeof (Rigidbody))]
public class CollisionHelper : MonoBehaviour
{
    private const float CameraShakeAmount = 0.07f;
    
    private Rigidbody thisRigidbody;
    /// <summary>
    /// True until the object has been launched once or found kinematic; it limits the launch to a
    /// single hit.
    /// </summary>
    private bool first = true;

    private void Awake()
    {
        thisRigidbody = GetComponent<Rigidbody>();
        enabled = true;
    }

    private void Update()
    {
        // A kinematic body turns this off for good, and rotation stays locked on X and Z.
        if (thisRigidbody.isKinematic)
        {
            enabled = false;
            first = false;
            thisRigidbody.constraints = RigidbodyConstraints.FreezeRotationX
                                        | RigidbodyConstraints.FreezeRotationZ;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Unity still sends collision messages to disabled components.
        if (!enabled)
        {
            return;
        }

        if (first && !thisRigidbody.isKinematic && collision.rigidbody)
        {
            var bike = collision.rigidbody.GetComponent<RRBike>();
            if (bike != null)
            {
                if (bike.AssociatedActor.IsPlayer)
                {
                    var shake = bike.AssociatedActor.AssociatedPlayer.rrCamera.CameraShake;
                    if (shake != null)
                    {
                        shake.DoShakeSimple(5, Vector3.one, CameraShakeAmount, 67.3f, 0.4f);
                    }
                }
            }
            else if (!collision.rigidbody.GetComponent<TAGVehicle>())
            {
                // Only bikes and TAGVehicle bodies launch the object.
                return;
            }


            thisRigidbody.constraints = RigidbodyConstraints.None;
            // Launched at 110% of the hitter's velocity, e.g. a 10 m/s hit gives 11 m/s.
            thisRigidbody.velocity = collision.rigidbody.velocity * 1.1f;
            first = false;

            //Enable to continue to knock the cabinet down
            enabled = true;
        }
    }
}
