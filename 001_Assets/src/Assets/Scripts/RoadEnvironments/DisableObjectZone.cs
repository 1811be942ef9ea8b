/*
 * Declares a trigger zone type that only sets a black, half-transparent gizmo.
 */
using UnityEngine;

public class DisableObjectZone : TriggerZone {

    protected override Color GizmoColor {get {return new Color(0f, 0f, 0f, 0.5f);} }
}
