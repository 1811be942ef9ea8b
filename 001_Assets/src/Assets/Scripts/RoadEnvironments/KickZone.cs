/*
 * Flags an AI bike as inside a kicking zone on entry and clears the flag on exit.
 */
using UnityEngine;

public class KickZone : TriggerZone {

    protected override Color GizmoColor { get { return new Color(1f, 0f, 0f, 0.3f); } }

    void OnTriggerExit(Collider other) {
        RRBike rrBike = other.transform.GetComponent<RRBike>();
        if (rrBike != null) {
            // No overlap count is kept, so leaving one of two overlapping zones clears the flag.
            rrBike.AIBikeController.IsAIInKickingZone = false;
        }
    }

    void OnTriggerEnter(Collider other) {
        RRBike rrBike = other.transform.GetComponent<RRBike>();
        if (rrBike != null) {
            rrBike.AIBikeController.IsAIInKickingZone = true;
        }
    }
}
