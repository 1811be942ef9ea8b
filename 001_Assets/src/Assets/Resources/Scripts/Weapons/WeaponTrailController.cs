using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the slash trail behind a melee weapon's tip during a (critical) attack. The trail points are kept relative to the
/// bike we're riding, so the trail swings with the rider instead of streaking out behind him at high speed.
/// </summary>
public class WeaponTrailController : MonoBehaviour {
    [Tooltip("The tip of the weapon. The trail follows this point.")]
    public Transform trailTip;

    [Tooltip("The line that draws the trail.")]
    public LineRenderer trailRenderer;

    [Tooltip("How many seconds a point of the trail lasts before it disappears.")]
    public float trailPointLifetime = 0.2f;

    private struct TrailPoint {
        public Vector3 localPosition;
        public float momentAdded;
    }

    private readonly List<TrailPoint> trailPoints = new List<TrailPoint>();
    private Transform actorToFollow;
    private bool isDrawingTrail;

    void Awake() {
        if (trailTip == null)
            trailTip = transform;
        if (trailRenderer == null)
            trailRenderer = GetComponentInChildren<LineRenderer>(true);
        if (trailRenderer != null)
            trailRenderer.enabled = false;
        enabled = false;
    }

    public void SetActorToFollow(Transform actorTransform) {
        actorToFollow = actorTransform;
        trailPoints.Clear();
    }

    public void StartDrawingCritAttackTrail() {
        isDrawingTrail = true;
        trailPoints.Clear();
        if (trailRenderer != null)
            trailRenderer.enabled = true;
    }

    public void StopDrawingTrailImmediately() {
        isDrawingTrail = false;
        trailPoints.Clear();
        if (trailRenderer != null) {
            trailRenderer.SetVertexCount(0);
            trailRenderer.enabled = false;
        }
        enabled = false;
    }

    void LateUpdate() {
        if (isDrawingTrail)
            trailPoints.Add(new TrailPoint { localPosition = ToTrailSpace(trailTip.position), momentAdded = Time.time });

        //Old points fall off the end of the trail
        while (trailPoints.Count > 0 && Time.time > trailPoints[0].momentAdded + trailPointLifetime)
            trailPoints.RemoveAt(0);

        if (!isDrawingTrail && trailPoints.Count == 0) {
            StopDrawingTrailImmediately();
            return;
        }

        if (trailRenderer != null) {
            trailRenderer.SetVertexCount(trailPoints.Count);
            for (int i = 0; i < trailPoints.Count; i++)
                trailRenderer.SetPosition(i, FromTrailSpace(trailPoints[i].localPosition));
        }
    }

    Vector3 ToTrailSpace(Vector3 worldPosition) {
        return actorToFollow != null ? actorToFollow.InverseTransformPoint(worldPosition) : worldPosition;
    }

    Vector3 FromTrailSpace(Vector3 trailPosition) {
        return actorToFollow != null ? actorToFollow.TransformPoint(trailPosition) : trailPosition;
    }
}
