/*
 * Narrows or widens the road radius an AI bike steers within while inside the zone. Once the bike
 * has left every zone of this type, it restores the main road's base width, counting overlaps
 * through a shared static ID list.
 */
using BradaNo.Tools;
using System.Collections.Generic;
using UnityEngine;

public class RadiusChangeTriggerZone : TriggerZone {

    [Tooltip("When true, will force radius change on AI no matter what.  By default, this will only effect alternate paths.")]
    [SerializeField]
    private bool forceRadiusChangeOnAllPaths;

    private float roadRadius;
    public float Radius = 10f;

    protected override Color GizmoColor { get { return new Color(1f, 0f, 0f, 0.3f); } }

    private static List<int> whoIsInThisZone = new List<int>();

    void Start() {
        roadRadius = Manager<RRSceneManager>.Instance.mainRoad.baseRoadWidth;
    }

    void OnTriggerExit(Collider other) {
        RRBike rrBike = other.transform.GetComponent<RRBike>();
        if (rrBike != null) {
            whoIsInThisZone.Remove(rrBike.GetInstanceID());
            if (!whoIsInThisZone.Contains(rrBike.GetInstanceID())) {
                // With two overlapping zones the bike holds two entries; leaving the first keeps
                // the last-entered radius, and leaving the second restores the base width.
                rrBike.AIBikeController.RecalculateRoadRadius(roadRadius, forceRadiusChangeOnAllPaths);
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        RRBike rrBike = other.transform.GetComponent<RRBike>();
        if (rrBike != null) {
            whoIsInThisZone.Add(rrBike.GetInstanceID());
            rrBike.AIBikeController.RecalculateRoadRadius(Radius, forceRadiusChangeOnAllPaths);
        }

    }
}
