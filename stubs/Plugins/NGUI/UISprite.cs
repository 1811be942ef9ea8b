// Stand-in for NGUI's UISprite: a widget that shows a named sprite of an atlas, filled to fillAmount.
using UnityEngine;

public class UISprite : UIWidget
{
    private float mFillAmount = 1f;

    public UIAtlas atlas;
    public string spriteName;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
