/*
 * Draws a configurable editor gizmo at this object's position, either only while it is selected
 * or, with alwaysDraw set, at all times by reusing the selected-state drawing.
 */
using UnityEngine;

using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class GizmoDrawer : MonoBehaviour
{
    enum Shape
    {
        Sphere,
        WireSphere,
        Cube,
        WireCube,
    }
    [SerializeField]
    private Shape shape;
    [SerializeField]
    private bool alwaysDraw;
    [SerializeField]
    private Color color = Color.white;
    [SerializeField]
    private Vector3 size = Vector3.one;


    private void OnDrawGizmosSelected()
    {
        Gizmos.color = color;
        switch (shape)
        {
            case Shape.Sphere:
                // Spheres treat size.x alone as the diameter, so size (2, 5, 5) gives radius 1 and
                // the y and z values are ignored.
                Gizmos.DrawSphere(transform.position, 0.5f * size.x);
                break;
            case Shape.WireSphere:
                Gizmos.DrawWireSphere(transform.position, 0.5f * size.x);
                break;
            case Shape.Cube:
                Gizmos.DrawCube(transform.position, size);
                break;
            case Shape.WireCube:
                Gizmos.DrawWireCube(transform.position, size);
                break;
            default:
                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", shape.GetType(), shape);
                break;
        }
    }

    void OnDrawGizmos()
    {
        if (alwaysDraw)
        {
            // Reuses the selected-state routine so both paths share one shape switch.
            OnDrawGizmosSelected();
        }
    }
}
