// Stand-in for Unity's UnityEngine.UI.Mask, Outline, Scrollbar, InputField and VerticalLayoutGroup:
// they keep their values; the layout group stacks its active children from the top, each by its height.
namespace UnityEngine.UI
{
    public class Mask : MonoBehaviour
    {
        public bool showMaskGraphic = true;
    }

    public class Outline : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }

    public class Scrollbar : MonoBehaviour
    {
        private float scrollValue;

        public float value
        {
            get { return scrollValue; }
            set { scrollValue = Mathf.Clamp01(value); }
        }
    }

    public class InputField : MonoBehaviour
    {
        private static InputField selected;
        private string fieldText = string.Empty;
        internal bool focused;

        public Color selectionColor = new Color(0.65f, 0.8f, 1f, 0.75f);

        public string text
        {
            get { return fieldText; }
            set { fieldText = value ?? string.Empty; }
        }

        /* The selected field is the one that gets focus; selecting another one takes it away. */
        public void Select()
        {
            if (selected != null && selected != this)
            {
                selected.focused = false;
            }
            selected = this;
        }

        public void ActivateInputField()
        {
            focused = selected == this && isActiveAndEnabled;
        }
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        internal override void Awoken()
        {
            gameObject.EnsureRectTransform();
            base.Awoken();
        }

        /* Places each active child below the previous one, inside the padding, centred across. */
        internal void Layout()
        {
            RectTransform own = gameObject.EnsureRectTransform();
            float top = own.sizeDelta.y * 0.5f - padding.top;
            float centreX = (padding.left - padding.right) * 0.5f;
            for (int i = 0; i < own.childCount; i++)
            {
                GameObject child = own.GetChild(i).gameObject;
                if (!child.activeSelf)
                {
                    continue;
                }
                RectTransform rect = child.EnsureRectTransform();
                rect.anchoredPosition = new Vector2(centreX, top - rect.sizeDelta.y * 0.5f);
                top -= rect.sizeDelta.y;
            }
        }
    }
}
