// Stand-in for NGUI's UIProgressBar: keeps a value 0..1 and shows it on its foreground widget
// (a sprite's fill amount).
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    private float mValue = 1f;

    public UIWidget foregroundWidget;

    public float value
    {
        get { return mValue; }
        set
        {
            mValue = Mathf.Clamp01(value);
            UISprite sprite = foregroundWidget as UISprite;
            if (sprite != null)
            {
                sprite.fillAmount = mValue;
            }
        }
    }
}
