using System.Collections;
using UnityEngine;
using BradaNo.Tools;

/// <summary>
/// Tracks the cargo door. Breaking it detaches the door and releases every log in logs.
/// </summary>
public class LogHolderHealthTracker : CarPartHealthTracker
{
    private const float DurationThatWePushLogsOffTruck = 4f;
    private const float LogPushBackForce = 35f;
    
    [SerializeField]
    [Tooltip("These logs will go from kinematic to full rigidbody when this piece of the truck breaks off")]
    private LogController[] logs;

    /// <summary>
    /// Returns false without touching the logs if base initialization fails.
    /// </summary>
    protected override bool AttemptRRInitializeHealthTracker(RRParticipant participant)
    {
        if (!base.AttemptRRInitializeHealthTracker(participant))
            return false;

        //make the logs kinematic until the rest of the cargo bed breaks off, so that the network or the physics engine won't move the logs to the wrong place when it breaks off
        for (int i = 0; i < logs.Length; i++)
        {
            var log = logs[i].GetComponent<Rigidbody>();
            if (log != null)
            {
                log.isKinematic = true;
                // Logs stay kinematic and uninterpolated while they ride the truck. ReleaseTheLogs
                // switches them to dynamic and Interpolate.
                log.interpolation = RigidbodyInterpolation.None;
            }
            else
            {
                Debug.LogWarning("Asset-One of your logs in the log truck does not have a rigidbody!", gameObject);
                // A missing rigidbody only warns and pauses. Initialization still returns true.
                RRUtility.ErrorPause();
            }
        }

        return true;
    }

    protected override void MakeAssociatedDamagedMeshFallOff()
    {
        // The truck velocity is read before unparenting so the door leaves with the truck's
        // motion.
        Vector3 velocityOfTruck = carRigidbody.velocity;

        //unparent the log door and make it physical
        damagedMesh.transform.parent = null;
        damagedMesh.GetComponent<Collider>().enabled = true;
        damagedMeshRigidbody.isKinematic = false;
        // layer takes a single layer index, not a mask.
        damagedMesh.layer = RRUtility.GetHighestSetBit((int)Manager<RRTrafficManager>.Instance.DamageLayer);
        Manager<RRTrafficManager>.Instance.activeCarMeshList.Add(damagedMesh);

        DamagedCarPart damageControllingScript = damagedMeshRigidbody.GetComponent<DamagedCarPart>();
        damageControllingScript.enabled = true;

        damagedMeshRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        damagedMeshRigidbody.velocity = velocityOfTruck;
        // VelocityChange ignores mass. The door gets a random tumble of 7 and a push of 5 away
        // from the truck centre.
        damagedMeshRigidbody.AddTorque(Random.onUnitSphere * 7, ForceMode.VelocityChange);
        damagedMeshRigidbody.AddForce((transform.position - carRigidbody.position).normalized * 5, ForceMode.VelocityChange);
        
        //Unparent and make the logs into a physics object
        ReleaseTheLogs();
    }

    private void ReleaseTheLogs()
    {
        Vector3 velocityOfTruck = carRigidbody.velocity;
        for (int i = 0; i < logs.Length; i++)
        {
            // Starts each log's own auto-cull timer.
            logs[i].ReleasedFromLogTruck();

            //unparent
            logs[i].transform.parent = null;

            //make them into physics
            Rigidbody log = logs[i].GetComponent<Rigidbody>();
            log.isKinematic = false;
            log.interpolation = RigidbodyInterpolation.Interpolate;

            //Make them go the same direction at the same speed as the vehicle rightfully should
            log.velocity = velocityOfTruck;
        }

        //After 8s, if they havent been pushed off by now (fell to death, still sitting on the truck bed) then clean up then log door      
        StartCoroutine(WaitAndCleanUpLogDoor());

        //If the truck is moving, give it a 4s strong push so that the logs roll right off the truck
        if (carRigidbody.velocity.magnitude > 3f)
        {
            // The backward push runs only if the truck is still moving faster than 3.
            StartCoroutine(SlowlyPushLogsOffTruck());
        }
    }

    private IEnumerator WaitAndCleanUpLogDoor()
    {
        // After 8 s the door loses its collider and freezes in place. It is not removed.
        yield return new WaitForSeconds(8f);

        damagedMesh.GetComponent<Collider>().enabled = false;
        damagedMeshRigidbody.isKinematic = true;
    }

    private IEnumerator SlowlyPushLogsOffTruck()
    {
        Transform carTransform = carRigidbody.transform;
        float momentCoroutineStarted = Time.time;
        Rigidbody[] logRigidbodies = new Rigidbody[logs.Length];
        for (int i = 0; i < logs.Length; i++)
        {
            logRigidbodies[i] = logs[i].GetComponent<Rigidbody>();
        }

        // Pushes for 4 s along the truck's current backward direction, re-read every step as the
        // truck turns. Acceleration mode ignores log mass.
        while (Time.time < momentCoroutineStarted + DurationThatWePushLogsOffTruck)
        {
            Vector3 directionToPushLogs = -carTransform.forward;
            for (int i = 0; i < logRigidbodies.Length; i++)
            {
                if (logRigidbodies[i] != null)
                    logRigidbodies[i].AddForce(directionToPushLogs * LogPushBackForce, ForceMode.Acceleration);
            }
            // Forces are applied once per physics step.
            yield return new WaitForFixedUpdate();
        }
        //Now they get pushed to wherever physics decides
    }
}
