// Stand-in for Unity's Canvas, RenderMode, CanvasGroup, CanvasRenderer and UnityEngine.UI.CanvasScaler:
// they keep their settings; nothing is drawn.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100f;

        internal override void Awoken() { gameObject.EnsureRectTransform(); }
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float groupAlpha = 1f;

        public float alpha
        {
            get { return groupAlpha; }
            set { groupAlpha = Mathf.Clamp01(value); }
        }

        internal override void Awoken() { gameObject.EnsureRectTransform(); }
    }

    /* Holds the alpha that Graphic.CrossFadeAlpha fades over time. */
    public sealed class CanvasRenderer : Component
    {
        private float fadeFrom = 1f;
        private float fadeTo = 1f;
        private float fadeStart;
        private float fadeDuration;
        private bool fadeUnscaled;

        internal float alpha
        {
            get
            {
                if (fadeDuration <= 0f)
                {
                    return fadeTo;
                }
                float now = fadeUnscaled ? Time.unscaledTime : Time.time;
                return Mathf.Lerp(fadeFrom, fadeTo, (now - fadeStart) / fadeDuration);
            }
        }

        internal void FadeTo(float target, float duration, bool ignoreTimeScale)
        {
            fadeFrom = alpha;
            fadeTo = target;
            fadeUnscaled = ignoreTimeScale;
            fadeStart = ignoreTimeScale ? Time.unscaledTime : Time.time;
            fadeDuration = duration;
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }
}
