// Stand-in for NGUI's UIButtonScale: while enabled, scales its object up when selected (1.1) or pressed (1.05),
// on the OnSelect/OnPress messages the game sends; back to its own scale otherwise and when disabled.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
    private static readonly Vector3 hoverScale = new Vector3(1.1f, 1.1f, 1.1f);
    private static readonly Vector3 pressedScale = new Vector3(1.05f, 1.05f, 1.05f);

    private bool hasBaseScale;
    private Vector3 baseScale;
    private bool isSelected;

    private void OnSelect(bool selected)
    {
        if (enabled)
        {
            isSelected = selected;
            ScaleTo(selected ? hoverScale : Vector3.one);
        }
    }

    private void OnPress(bool isPressed)
    {
        if (enabled)
        {
            ScaleTo(isPressed ? pressedScale : (isSelected ? hoverScale : Vector3.one));
        }
    }

    private void OnDisable()
    {
        if (hasBaseScale)
        {
            transform.localScale = baseScale;
        }
        isSelected = false;
    }

    private void ScaleTo(Vector3 factor)
    {
        if (!hasBaseScale)
        {
            baseScale = transform.localScale;
            hasBaseScale = true;
        }
        transform.localScale = Vector3.Scale(baseScale, factor);
    }
}
