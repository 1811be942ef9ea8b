/*
 * Collects the opposing-allegiance bikes and advanced cars inside this trigger as candidate
 * targets for an AI projectile weapon controller, and answers which candidate is nearest a point.
 * Entry adds a candidate and prompts the controller to recheck targets; exit and the global death
 * events remove it. The allegiance and controller fields are set from code rather than the
 * inspector and must be assigned before an opposing participant enters, since entry reads both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIProjectileTargetFinderZone : TriggerZone {

    [NonSerialized]
    public RRParticipant.Allegiance allegiance;
    [NonSerialized]
    public List<RRParticipant> potentialTargets = new List<RRParticipant>();
    [NonSerialized]
    public AIProjectileWeaponCombatController currentAIProjectileWeaponController;

    /// <summary>
    /// List.Add does not check for an entry already present, so a participant whose colliders enter
    /// twice is listed twice and each exit removes a single copy.
    /// </summary>
    void OnTriggerEnter(Collider colliderThatEnteredTrigger) {
        RRBike bikeScriptOfCollider = colliderThatEnteredTrigger.GetComponent<RRBike>();
        if (bikeScriptOfCollider != null) {
            // The controller is prompted only after the list grows, so its target check sees the
            // new candidate.
            if (bikeScriptOfCollider.AssociatedActor.allegiance != allegiance) {
                potentialTargets.Add(bikeScriptOfCollider.AssociatedActor);
                currentAIProjectileWeaponController.CheckForTargets();
            }
        }
        else {
            RRCarReferences rrCarReferences = colliderThatEnteredTrigger.GetComponent<RRCarReferences>();
            if (rrCarReferences != null) {
               RRAdvancedCar rrAdvancedCar = rrCarReferences.RRCar.GetComponent<RRAdvancedCar>();
                    if (rrAdvancedCar != null && rrAdvancedCar.allegiance != allegiance) {
                    potentialTargets.Add(rrAdvancedCar);
                    currentAIProjectileWeaponController.CheckForTargets();
                }
            }
        }
    }

    void OnTriggerExit(Collider colliderThatExitedTrigger) {
        RRBike bikeScriptOfCollider = colliderThatExitedTrigger.GetComponent<RRBike>();
        if (bikeScriptOfCollider != null) {
            // Removal skips the allegiance check; removing a participant that was never added
            // leaves the list unchanged.
            potentialTargets.Remove(bikeScriptOfCollider.AssociatedActor);
        }
        else {
            RRCarReferences rrCarReferences = colliderThatExitedTrigger.GetComponent<RRCarReferences>();
            if (rrCarReferences != null) {
                RRAdvancedCar rrAdvancedCar = rrCarReferences.RRCar.GetComponent<RRAdvancedCar>();
                if (rrAdvancedCar != null) {
                    potentialTargets.Remove(rrAdvancedCar);
                }
            }
        }
        
    }

    /// <summary>
    /// Subscribes to the static death events so dead participants leave the list even without a
    /// trigger exit.
    /// </summary>
    void Awake() {
        ActorHealthTracker.ActorDied_Event += ActorHealthTracker_ActorDied_Event;
        AdvancedCarHealthTracker.AdvancedCarDied_Event += AdvancedCarHealthTracker_AdvancedCarDied_Event;
    }

    void OnDisable() {
        ActorHealthTracker.ActorDied_Event -= ActorHealthTracker_ActorDied_Event;
        AdvancedCarHealthTracker.AdvancedCarDied_Event -= AdvancedCarHealthTracker_AdvancedCarDied_Event;
    }

    void AdvancedCarHealthTracker_AdvancedCarDied_Event(RRAdvancedCar car, RRActor actorWhoKilledThem) {
        if (potentialTargets.Contains(car)) potentialTargets.Remove(car);
    }

    void ActorHealthTracker_ActorDied_Event(RRActor actorWhoDied, RRActor actorWhoKilledThem) {
        if (potentialTargets.Contains(actorWhoDied)) potentialTargets.Remove(actorWhoDied);
    }


    public Transform GetClosestTargetToPosition(Vector3 positionToCheck) {
        Transform closestTarget = null;
        // Distances are compared squared, so this sentinel admits targets within one million
        // units; with no candidates the method returns null.
        float distanceToClosestTarget = 1000000000000f;

        for (int i = 0; i < potentialTargets.Count; i++) {
            float distToThisTarget = (potentialTargets[i].VehicleTransform.position - positionToCheck).sqrMagnitude;
            if (distToThisTarget < distanceToClosestTarget) {
                distanceToClosestTarget = distToThisTarget;
                closestTarget = potentialTargets[i].VehicleTransform;
            }
        }

        return closestTarget;
    }
    
    public RRParticipant GetClosestRRParticipantToPosition(Vector3 positionToCheck) {
        Transform closestTransform = GetClosestTargetToPosition(positionToCheck);
        // Maps the nearest transform back to a participant, trying the actor marker component
        // first and then the advanced car component.
        RRActorUnchangingElements actorUnchangingElements = closestTransform.GetComponent<RRActorUnchangingElements>();
        if (actorUnchangingElements != null) return actorUnchangingElements.actor;
        RRAdvancedCar rrAdvancedCar = closestTransform.GetComponent<RRAdvancedCar>();
        if (rrAdvancedCar != null) return rrAdvancedCar;
        return null;
    }
}
