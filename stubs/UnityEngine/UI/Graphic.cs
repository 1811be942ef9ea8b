// Stand-in for Unity's UnityEngine.UI.Graphic, Image, RawImage and Text:
// they keep colour, sprite, texture, fill amount, text and font; CrossFadeAlpha fades the CanvasRenderer's
// alpha over time. Nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        private Color graphicColor = Color.white;

        public virtual Color color
        {
            get { return graphicColor; }
            set { graphicColor = value; }
        }

        public RectTransform rectTransform { get { return gameObject.EnsureRectTransform(); } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer found = GetComponent<CanvasRenderer>();
                return found != null ? found : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.FadeTo(alpha, duration, ignoreTimeScale);
        }

        internal override void Awoken()
        {
            gameObject.EnsureRectTransform();
            base.Awoken();
        }
    }

    public class Image : Graphic
    {
        private float fill = 1f;

        public Sprite sprite;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
    }
}
