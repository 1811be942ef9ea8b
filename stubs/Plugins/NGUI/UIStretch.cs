// Stand-in for NGUI's UIStretch: sizes the widget on its object to its container widget (both directions).
using UnityEngine;

public class UIStretch : MonoBehaviour
{
    // In NGUI set in the inspector; here by the host.
    public UIWidget container;

    public void UpdateStretching()
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (container == null || widget == null)
        {
            return;
        }
        Vector3[] corners = container.worldCorners;
        Transform space = transform.parent;
        Vector3 bottomLeft = space != null ? space.InverseTransformPoint(corners[0]) : corners[0];
        Vector3 topRight = space != null ? space.InverseTransformPoint(corners[2]) : corners[2];
        widget.width = Mathf.RoundToInt(Mathf.Abs(topRight.x - bottomLeft.x));
        widget.height = Mathf.RoundToInt(Mathf.Abs(topRight.y - bottomLeft.y));
        widget.MarkAsChanged();
    }
}
