// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget or panel on its object from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private float ownAlpha = 1f;

    /* The alpha of the rect on this object; kept here when there is none. */
    private float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : ownAlpha;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = value;
            }
            ownAlpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    /* Fades the object's alpha from its current value to `alpha` over `duration` seconds. */
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = NGUITools.AddMissingComponent<TweenAlpha>(go);
        tween.from = tween.value;
        tween.to = alpha;
        tween.Restart(duration);
        return tween;
    }
}
