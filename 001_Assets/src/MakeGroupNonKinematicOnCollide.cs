using System.Collections;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;
using UnityEngine;

/// <summary>
/// Keeps the listed bodies kinematic with their solid colliders off until a car or bike enters this
/// object's trigger. Then it lets them fall, and later puts them back once slow and off camera.
/// </summary>
public class MakeGroupNonKinematicOnCollide : MonoBehaviour {

    private const float TimeAfterCollisionToWaitUntilMakeKinematicAgain = 5.0f;

    [SerializeField]
    [HelpBox("This script is for prototyping only. This is not for use in shipping content.", HelpBoxAttribute.MessageType.Info)]
    Collider[] nonTriggerColliders;
    [SerializeField]
    Rigidbody[] rigidbodiesToEnable;

    void Awake()
    {
        //Clean our list of null entries.
        nonTriggerColliders = nonTriggerColliders.RemoveNullEntries();
        rigidbodiesToEnable = rigidbodiesToEnable.RemoveNullEntries();

        // If either list is empty after null removal, the component disables itself and every
        // trigger entry is then ignored.
        if (rigidbodiesToEnable.Length == 0 || nonTriggerColliders.Length==0)
        {
            enabled = false;
            
            PDLogger.LogWarning(this,
                "Asset-This prop object is not properly configured with one or more Rigidbodies and one or more colliders");
        }
        else
        {
            enabled = true;
            //If enabled, set all rigidbodies to kinematic.
            for (int i = 0; i < rigidbodiesToEnable.Length; i++)
            {
                rigidbodiesToEnable[i].isKinematic = true;
            }

            //disable all non-trigger colliders
            for (int i = 0; i < nonTriggerColliders.Length; i++)
            {
                nonTriggerColliders[i].enabled = false;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!enabled)
        {
            return;
        }

        Rigidbody otherRigidbody = other.GetComponent<Rigidbody>();

        //This may have been parented with a rigidbody and the collider is on the child.
        if(otherRigidbody==null && other.transform.parent != null)
        {
            // Only one parent level is searched.
            otherRigidbody = other.transform.parent.GetComponent<Rigidbody>();
        }

        bool isCar = false;

        if (other.GetComponent<TAGVehicle>() != null)
        {  // might be a vehicle
            // For a car, the body comes from RRCarReferences and replaces any found above.
            RRCarReferences carReferences = other.GetComponent<RRCarReferences>();

            if (carReferences != null)
            {
                otherRigidbody = carReferences.Rigidbody;
                isCar = true;
            }
        }

        if (otherRigidbody != null)
        {
            if (isCar || otherRigidbody.GetComponent<RRBike>() != null) // is colliding an object that should wake up this thing
            {
                for (int i = 0; i < rigidbodiesToEnable.Length; i++)
                {
                    // Each still-kinematic body starts its own coroutine, so waking three bodies
                    // runs three coroutines.
                    if (rigidbodiesToEnable[i].isKinematic)
                    {
                        //Disable the trigger collider on this object.
                        GetComponent<Collider>().enabled = false;
                        //enable all non-trigger colliders
                        for (int idx = 0; idx < nonTriggerColliders.Length; idx ++) { 
                            nonTriggerColliders[idx].enabled = true;
                        }
                    
                        //Wake up this rigidbody.
                        rigidbodiesToEnable[i].isKinematic = false;

                        //Wait for a set amount of time before making this kinematic again.
                        StartCoroutine(WaitAndThenMakeKinematicAgain());
                    }
                }
            }
        }
    }

    private IEnumerator WaitAndThenMakeKinematicAgain()
    {
        while (true)
        {
            yield return new WaitForSeconds(TimeAfterCollisionToWaitUntilMakeKinematicAgain);

            bool areAnyRigidbodiesStillMoving = false;

            // Loop through the set of listed rigidbodies (those that are parented directly to this object or its children)
            for (int i = 0; i < rigidbodiesToEnable.Length; i++)
            {
                // Squared speed above 1 means speed above 1 m/s, since 1 squared is 1.
                if (rigidbodiesToEnable[i].velocity.sqrMagnitude > 1.0f) //If the velocity is above 1m/s
                {
                    areAnyRigidbodiesStillMoving = true;
                }
                else if (RRUtility.IsPointNotOnCamera_Simple(transform.position)) // if they're not on camera then make them kinematic
                {
                    //Reset collider to its initial state.
                    for (int j = 0; j < nonTriggerColliders.Length; j++)
                    {
                        nonTriggerColliders[j].enabled = false;
                    }
                    GetComponent<Collider>().enabled = true;
                    rigidbodiesToEnable[i].isKinematic = true;
                }
            }

            // The loop ends after the first pass, five seconds apart, in which every body is at or
            // under 1 m/s. A slow body still on camera then stays non-kinematic.
            if (!areAnyRigidbodiesStillMoving)
            {
                //I can stop waiting.
                yield break;
            }
        }
    }
}
