/*
 * Damps a player's bike against cars: when it touches an object carrying a TAGVehicle, contact
 * enter and stay zero the bike's angular velocity, enter freezes its Y rotation and exit lifts the
 * freeze. Each step is gated by its own toggle. Start removes the component from anything that
 * isn't a player's bike.
 */
using UnityEngine;
using BradaNo.Tools;

public class AdditionalPlayerPhysics : MonoBehaviour
{
    
    #region Variables

    [SerializeField] private RRBike bike;
    [Tooltip("If true, we'll kill our bike's angular velocity when it collides with a car. This will hopefully deal with the issue of the plyaer bouncing wildly off of a car on collisions.")]
    [SerializeField] private bool DBzeroAngularVelOnCarCollision = true;
    [Tooltip("If true, we'll constrain our bike's ability to rotate around its Y axis when it collides with a car. This will hopefully deal with the issue of the plyaer bouncing wildly off of a car on collisions.")]
    [SerializeField] private bool DBfreezeYRotationOnCarCollision = true;

    #endregion

    #region Unity Functions (Awake() to OnDestroy() alphabetically)

    /// <summary>
    /// Without a bike, an associated actor or a player actor, the component destroys itself, so the
    /// collision handlers only run for a player's bike.
    /// </summary>
    void Start()
    {
        if (bike == null || bike.AssociatedActor == null) { Destroy(this); return; }

        if (!bike.AssociatedActor.IsPlayer ) { Destroy(this); }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.rigidbody != null && collision.rigidbody.GetComponent<TAGVehicle>() != null)
        {
            if (DBzeroAngularVelOnCarCollision)
            {
                bike.Rigidbody.angularVelocity = Vector3.zero;
            }
            if (DBfreezeYRotationOnCarCollision)
            {
                // Assigning instead of OR-ing replaces every other constraint flag on the
                // Rigidbody until exit resets them all to None.
                bike.Rigidbody.constraints = RigidbodyConstraints.FreezeRotationY;
            }
        }
    }

    void OnCollisionStay(Collision collision)
    {
        // Runs every physics step while contact lasts, so spin picked up during a long scrape
        // keeps getting cleared.
        if (collision.gameObject.GetComponent<TAGVehicle>() != null)
        {
            if (DBzeroAngularVelOnCarCollision)
            {
                bike.Rigidbody.angularVelocity = Vector3.zero;
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.rigidbody != null && collision.rigidbody.GetComponent<TAGVehicle>() != null)
        {
            if (DBzeroAngularVelOnCarCollision)
            {
                bike.Rigidbody.angularVelocity = Vector3.zero;
            }
            if (DBfreezeYRotationOnCarCollision)
            {
                bike.Rigidbody.constraints = RigidbodyConstraints.None;
            }
        }
    }

    #endregion

}
