/*
 * Reports actors and advanced cars entering this zone to the mission assigned at runtime.
 */
using BradaNo.Tools;
using UnityEngine;

public class MissionEndZone : TriggerZone {

    protected override Color GizmoColor { get { return new Color(0.19f, 0.21f, 0.65f, 0.5f); } }

    [System.NonSerialized]
    public RRMission CorrespondingMission;

    void OnTriggerEnter(Collider other) {
        // Until code assigns a mission, entries are ignored.
        if (CorrespondingMission == null) return;

        RRActorUnchangingElements unchangingElements = other.transform.GetComponent<RRActorUnchangingElements>();
        if (unchangingElements != null) {
                // Actors are found through the marker component on the collider's transform; other
                // colliders are tried as cars through their car object.
                CorrespondingMission.EndZoneReached(unchangingElements.actor);
        }
        else {
            RRCarReferences carReferences = other.GetComponent<RRCarReferences>();
            if (carReferences) {
                RRAdvancedCar rrAdvancedCar = carReferences.myCarObject.GetComponent<RRAdvancedCar>();
                if (rrAdvancedCar) {
                    CorrespondingMission.EndZoneReached(rrAdvancedCar);
                }
            }
        }
    }
}
