// Stand-in for NGUI's UIAnchor: keeps its object at the centre of its container widget.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    // In NGUI set in the inspector; here by the host.
    public UIWidget container;

    public void UpdateAnchoring()
    {
        if (container == null)
        {
            return;
        }
        Vector3[] corners = container.worldCorners;
        Vector3 centre = (corners[0] + corners[2]) * 0.5f;
        Vector3 local = transform.parent != null ? transform.parent.InverseTransformPoint(centre) : centre;
        transform.localPosition = new Vector3(local.x, local.y, transform.localPosition.z);
    }
}
