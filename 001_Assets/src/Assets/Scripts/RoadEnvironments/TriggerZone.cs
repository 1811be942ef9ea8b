using UnityEngine;

/// <summary>
/// Base of the zones placed along the road: a trigger collider that reacts to what drives into it.
/// Each kind of zone shows in the editor as a box of its own colour.
/// </summary>
public abstract class TriggerZone : MonoBehaviour {

    protected virtual Color GizmoColor { get { return new Color(1f, 1f, 1f, 0.3f); } }

    void OnDrawGizmos() {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Gizmos.color = GizmoColor;
        Gizmos.DrawCube(transform.TransformPoint(box.center), Vector3.Scale(box.size, transform.lossyScale));
    }
}
