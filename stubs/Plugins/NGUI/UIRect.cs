// Stand-in for NGUI's UIRect: the base of widgets and panels, with alpha (its own and the final one,
// multiplied by the rects above it), anchoring and invalidation.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    // What scenes anchor this rect to (in NGUI set in the inspector; here by the host): edges flush with that widget.
    public UIWidget anchorTarget;

    public abstract float alpha { get; set; }

    public float finalAlpha
    {
        get
        {
            UIRect parentRect = transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent.gameObject) : null;
            return alpha * (parentRect != null ? parentRect.finalAlpha : 1f);
        }
    }

    public void UpdateAnchors()
    {
        if (anchorTarget != null && anchorTarget != this)
        {
            OnAnchor(anchorTarget);
        }
    }

    public void ForceAnchorUpdate()
    {
        UpdateAnchors();
    }

    protected virtual void OnAnchor(UIWidget target) { }

    /* Marks this rect's widgets (and, if asked, those below it) as changed so they recompute what they show. */
    public void Invalidate(bool includeChildren)
    {
        UIWidget[] widgets = includeChildren ? GetComponentsInChildren<UIWidget>(true) : GetComponents<UIWidget>();
        foreach (UIWidget w in widgets)
        {
            w.MarkAsChanged();
        }
    }
}
