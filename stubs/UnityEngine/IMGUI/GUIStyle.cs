// Stand-in for Unity's immediate-mode GUI styles: GUIStyle, GUIStyleState, GUIContent, GUISkin, TextClipping.
// Styles keep their settings; CalcSize measures text with a plain fixed-width font model
// (each character 0.6 of the font size wide, each line 1.25 of it high), plus the padding.
namespace UnityEngine
{
    public enum TextClipping
    {
        Overflow = 0
    }

    public sealed class GUIContent
    {
        public string text;
        public string tooltip;

        public GUIContent(string text) : this(text, string.Empty) { }

        public GUIContent(string text, string tooltip)
        {
            this.text = text;
            this.tooltip = tooltip;
        }
    }

    public sealed class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public sealed class GUIStyle
    {
        private const int DefaultFontSize = 13;
        private static readonly GUIStyle noStyle = new GUIStyle();

        internal string styleName = string.Empty;

        public int fontSize;
        public RectOffset padding = new RectOffset();
        public RectOffset margin = new RectOffset();
        public TextClipping clipping;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            styleName = other.styleName;
            fontSize = other.fontSize;
            padding = CopyOffset(other.padding);
            margin = CopyOffset(other.margin);
            clipping = other.clipping;
            normal.textColor = other.normal.textColor;
        }

        public static GUIStyle none { get { return noStyle; } }

        /* A style named by a string, as in GUILayout.BeginVertical("box"). */
        public static implicit operator GUIStyle(string styleName)
        {
            GUIStyle style = new GUIStyle();
            style.styleName = styleName;
            return style;
        }

        public Vector2 CalcSize(GUIContent content)
        {
            float size = fontSize > 0 ? fontSize : DefaultFontSize;
            string[] lines = (content.text ?? string.Empty).Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Mathf.Max(longest, line.Length);
            }
            return new Vector2(longest * size * 0.6f + padding.left + padding.right, lines.Length * size * 1.25f + padding.top + padding.bottom);
        }

        private static RectOffset CopyOffset(RectOffset from)
        {
            RectOffset copy = new RectOffset();
            copy.left = from.left;
            copy.right = from.right;
            copy.top = from.top;
            copy.bottom = from.bottom;
            return copy;
        }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }
}
