// Stand-in for NGUI's UICamera: the UI event camera. The game only asks whether a world point on an object
// is visible, i.e. inside the clip region of every clipping panel above that object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static bool IsVisible(Vector3 worldPoint, GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            UIPanel panel = t.GetComponent<UIPanel>();
            if (panel != null && !panel.Contains(worldPoint))
            {
                return false;
            }
        }
        return true;
    }
}
