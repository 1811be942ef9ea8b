/*
 * Sets the pull-over flag on any car entering this zone whose AI controller is not an
 * RRAdvancedCarAIController; cars without an AI controller are ignored.
 */
using UnityEngine;

public class TrafficPullOverZone : TriggerZone {
    protected override Color GizmoColor { get { return new Color(0f, 0f, 250f, 0.3f); } }

    void OnTriggerEnter(Collider other) {
        RRCarReferences carReferences = other.transform.GetComponent<RRCarReferences>();
        if (carReferences != null && carReferences.RRCar.AIController != null && !(carReferences.RRCar.AIController is RRAdvancedCarAIController)) {
            carReferences.RRCar.AIController.shouldIPullOverIfIAmANonAdvancedCar = true;
        }
    }
}
