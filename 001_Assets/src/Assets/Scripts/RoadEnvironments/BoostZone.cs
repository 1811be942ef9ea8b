/*
 * Starts a 0.3 boost-zone push coroutine for each bike that enters; this zone's component runs the
 * coroutine.
 */
using UnityEngine;

public class BoostZone : TriggerZone {

    protected override Color GizmoColor { get { return new Color(0.4f, 0f, 1f, 0.3f); } }

    void OnTriggerEnter(Collider other) {
        RRBike rrBike = other.transform.GetComponent<RRBike>();
        if (rrBike != null) {
            StartCoroutine(rrBike.BoostZonePush(0.3f));
        }
    }
}
