/*
 * A UITweener that lerps the clip region of the UIPanel on the same object from from to to by the
 * tween factor, fetching the panel on first use.
 */
using UnityEngine;

public class TweenClipping : UITweener
{
    private UIPanel mPanel;
    public Vector4 from = new Vector4(0, 0, 0, 0);
    public Vector4 to = new Vector4(0, 0, 400, 400);

    public UIPanel cachedPanel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    public Vector4 value { get { return cachedPanel.baseClipRegion; } set { cachedPanel.baseClipRegion = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = Vector4.Lerp(from, to, factor); }
}
