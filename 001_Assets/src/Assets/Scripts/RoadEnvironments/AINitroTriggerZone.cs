/*
 * Switches AI bikes into nitro mode and turns off their rubberbanding while they pass through
 * slowly enough, and turns rubberbanding back on when they leave. A static list of bike instance
 * IDs, shared by every zone of this type, counts overlapping zones so a bike keeps its flags until
 * it has left all of them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class AINitroTriggerZone : TriggerZone {

    [SerializeField]
    private float TriggerNitroWhenForwardSpeedIsBelowThisAmount = 77f;

    private static List<int> whoIsInThisZone = new List<int>();
    public static ReadOnlyCollection<int> WhoIsInThisZone {
        get { return whoIsInThisZone.AsReadOnly(); }
    }
    protected override Color GizmoColor { get { return new Color(0, 1f, 1f, 0.3f); } }

    void OnTriggerExit(Collider other) {
        RRBike rrBike = other.transform.GetComponent<RRBike>();
        if (rrBike != null) {
            whoIsInThisZone.Remove(rrBike.GetInstanceID());
            if (!whoIsInThisZone.Contains(rrBike.GetInstanceID())) {
                rrBike.AIBikeController.inNitroZone = false;
                rrBike.AIBikeController.applyRubberbanding = true;
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        RRBike rrBike = other.transform.GetComponent<RRBike>();
        if (rrBike != null) {
            // The ID is recorded even when the bike is too fast to trigger nitro, so the exit
            // count stays balanced.
            whoIsInThisZone.Add(rrBike.GetInstanceID());
            if (rrBike.ForwardSpeed < TriggerNitroWhenForwardSpeedIsBelowThisAmount) {
                rrBike.AIBikeController.inNitroZone = true;
                rrBike.AIBikeController.applyRubberbanding = false;
            }
        }

    }
}
