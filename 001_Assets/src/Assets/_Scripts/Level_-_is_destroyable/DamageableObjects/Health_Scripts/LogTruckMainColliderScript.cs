using UnityEngine;

public class LogTruckMainColliderScript : CarMainColliderScript
{
    private const float MinCollisionSpeedForLogRelease = 40f;

    [Tooltip("The door that holds in our logs. When this logtruck gets in a highspeed collision, we'll let the logs loose by damaging the door.")]
    [SerializeField]
    private LogHolderHealthTracker logCageDoorHealthScript;
    
    protected override void HandleCollisions(Collision collision)
    {
        base.HandleCollisions(collision);
        // Hits faster than 40 relative speed send 999999 damage to the door tracker, which
        // releases the logs. A null door skips this.
        if (collision.relativeVelocity.magnitude > MinCollisionSpeedForLogRelease 
            && logCageDoorHealthScript != null) //if someone forgot to assign it just ignored the condition to free all the logs instead of crashing
        {
            logCageDoorHealthScript.DamageDealtAttempt(999999, null, null, null, false);
        }
    }
}
