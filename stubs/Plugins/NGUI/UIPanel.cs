// Stand-in for NGUI's UIPanel: the rect that groups widgets, with its own alpha and a clip region
// (centre x, y and size z, w in the panel's space, moved by clipOffset).
using UnityEngine;

public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 baseClipRegion = Vector4.zero;
    public Vector2 clipOffset = Vector2.zero;
    public Vector2 clipSoftness = new Vector2(4f, 4f);

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Vector4 finalClipRegion
    {
        get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
    }

    public float height { get { return baseClipRegion.w; } }

    /* Whether a world point falls inside the clip region (always, when the panel doesn't clip). */
    internal bool Contains(Vector3 worldPoint)
    {
        if (clipping == UIDrawCall.Clipping.None)
        {
            return true;
        }
        Vector4 region = finalClipRegion;
        Vector3 local = transform.InverseTransformPoint(worldPoint);
        return Mathf.Abs(local.x - region.x) <= region.z * 0.5f && Mathf.Abs(local.y - region.y) <= region.w * 0.5f;
    }
}
