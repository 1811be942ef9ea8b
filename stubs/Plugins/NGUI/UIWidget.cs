// Stand-in for NGUI's UIWidget: a rectangle of width x height around its pivot, with colour, alpha and depth.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        Left,
        Center,
        Right,
        Top,
    }

    public delegate bool HitCheck(Vector3 worldPos);

    public HitCheck hitCheck;
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
    public Pivot rawPivot = Pivot.Center;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = Mathf.Clamp01(value); }
    }

    /* Changing the pivot keeps the widget where it is on screen: the transform moves by the pivot's shift. */
    public Pivot pivot
    {
        get { return rawPivot; }
        set
        {
            if (value == rawPivot)
            {
                return;
            }
            Vector2 shift = PivotOffset(value) - PivotOffset(rawPivot);
            Vector3 local = new Vector3(shift.x * width, shift.y * height, 0f);
            transform.localPosition += transform.localRotation * Vector3.Scale(transform.localScale, local);
            rawPivot = value;
        }
    }

    public Vector2 localSize { get { return new Vector2(width, height); } }

    public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }

    /* Bottom-left, top-left, top-right, bottom-right, in the widget's own space. */
    public Vector3[] localCorners
    {
        get
        {
            Vector2 offset = PivotOffset(rawPivot);
            float x0 = -offset.x * width;
            float y0 = -offset.y * height;
            float x1 = x0 + width;
            float y1 = y0 + height;
            return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }

    /* The same corners in world space. */
    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] corners = localCorners;
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = transform.TransformPoint(corners[i]);
            }
            return corners;
        }
    }

    public virtual void MarkAsChanged() { }

    public void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
        Vector3 s = transform.localScale;
        transform.localScale = new Vector3(Mathf.Sign(s.x), Mathf.Sign(s.y), 1f);
    }

    /* Fills the target widget: same size, same centre. */
    protected override void OnAnchor(UIWidget target)
    {
        Vector3[] corners = target.worldCorners;
        Transform parentTransform = transform.parent;
        Vector3 bottomLeft = parentTransform != null ? parentTransform.InverseTransformPoint(corners[0]) : corners[0];
        Vector3 topRight = parentTransform != null ? parentTransform.InverseTransformPoint(corners[2]) : corners[2];
        width = Mathf.RoundToInt(Mathf.Abs(topRight.x - bottomLeft.x));
        height = Mathf.RoundToInt(Mathf.Abs(topRight.y - bottomLeft.y));
        Vector2 offset = PivotOffset(rawPivot);
        transform.localPosition = new Vector3(Mathf.Lerp(bottomLeft.x, topRight.x, offset.x), Mathf.Lerp(bottomLeft.y, topRight.y, offset.y), transform.localPosition.z);
        MarkAsChanged();
    }

    /* Where the pivot sits in the rectangle, 0..1 from the left and from the bottom. */
    internal static Vector2 PivotOffset(Pivot pivot)
    {
        switch (pivot)
        {
            case Pivot.Left: return new Vector2(0f, 0.5f);
            case Pivot.Right: return new Vector2(1f, 0.5f);
            case Pivot.Top: return new Vector2(0.5f, 1f);
            default: return new Vector2(0.5f, 0.5f);
        }
    }
}
