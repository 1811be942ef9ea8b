/*
 * Turns off AI rubberbanding for bikes that enter below a speed threshold and turns it back on
 * when they leave. A static ID list shared by all zones of this type counts overlaps.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class IgnoreRubberbandingTriggerZone : TriggerZone {

    [SerializeField]
    private float TriggerIgnoreRubberbandingWhenForwardSpeedIsBelowThisAmount = 80f;

    private static List<int> whoIsInThisZone = new List<int>();
    public static ReadOnlyCollection<int> WhoIsInThisZone {
        get { return whoIsInThisZone.AsReadOnly(); }
    }
    protected override Color GizmoColor { get { return new Color(.5f, 0f, 1f, 0.3f); } }

    void OnTriggerExit(Collider other) {
        RRBike rrBike = other.transform.GetComponent<RRBike>();
        if (rrBike != null) {
            if (whoIsInThisZone.Contains(rrBike.GetInstanceID())) whoIsInThisZone.Remove(rrBike.GetInstanceID());
            // Runs for any exiting bike with no entries left, so a bike that entered too fast to
            // be recorded still gets rubberbanding switched on.
            if (!whoIsInThisZone.Contains(rrBike.GetInstanceID())) {
                rrBike.AIBikeController.applyRubberbanding = true;
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        RRBike rrBike = other.transform.GetComponent<RRBike>();
        if (rrBike != null && rrBike.ForwardSpeed < TriggerIgnoreRubberbandingWhenForwardSpeedIsBelowThisAmount) {
            whoIsInThisZone.Add(rrBike.GetInstanceID());
            rrBike.AIBikeController.applyRubberbanding = false;
        }

    }
}
