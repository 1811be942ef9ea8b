/*
 * Puts slow, actuated bikes into an AI floating state with a capped fall speed and, for non-player
 * riders, starts their jump jets; leaving the zone clears the state and stops the jets.
 */
using UnityEngine;

public class AIVerticalBoost : TriggerZone {

    [SerializeField]
    private float MaxFallSpeedInFloatZone = -1f;

    [SerializeField]
    private float TriggerFloatWhenForwardSpeedIsBelowThisAmount = 70f;

    protected override Color GizmoColor { get { return new Color(1f, 1f, 0f, 0.3f); } }

    void OnTriggerExit(Collider other) {
        RRBike rrBike = other.transform.GetComponent<RRBike>();
        if (rrBike != null) {
            // Cleared on every exit without checking whether entry set it.
            rrBike.AIBikeController.IsAIInFloatingZone = false;
            if (!rrBike.AssociatedActor.IsPlayer && rrBike.AssociatedActor.jumpJets != null) rrBike.AssociatedActor.jumpJets.DisableAIJumpJets(); 
        }
    }

    void OnTriggerEnter(Collider other) {
        RRBike rrBike = other.transform.GetComponent<RRBike>();
        if (rrBike != null && rrBike.IsRRBikeRRActuated && rrBike.ForwardSpeed < TriggerFloatWhenForwardSpeedIsBelowThisAmount) {
            // Zero means never kicked; otherwise floating waits 3.5 s after a kick, so a kick at
            // 10.0 blocks entries until after 13.5.
            if (rrBike.momentWhenKickedLast == 0f || Time.time > rrBike.momentWhenKickedLast + 3.5f) {
                rrBike.AIBikeController.IsAIInFloatingZone = true;
                rrBike.AIBikeController.AIFloatZoneMaxFallSpeed = MaxFallSpeedInFloatZone;
                if (!rrBike.AssociatedActor.IsPlayer && rrBike.AssociatedActor.jumpJets != null) rrBike.AssociatedActor.jumpJets.PlayAIJumpJets(); 
            }
        }
    }
}
