// Stand-in for Unity's UnityEngine.RectTransform: the transform of a UI object, with a size.
// The core GameObject starts with a plain Transform; a UI component (Graphic, Canvas, ...) replaces it with a
// RectTransform when it wakes or when its rectTransform is read (GameObject.EnsureRectTransform), so that
// gameObject.transform, GetComponent<RectTransform>() and Graphic.rectTransform are the same object.
// Anchors and pivot stay at the centre, so the anchored position is the local position and rect is centred on it.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); }
        }
    }

    public sealed partial class GameObject
    {
        internal RectTransform EnsureRectTransform()
        {
            RectTransform rectTransform = transform as RectTransform;
            if (rectTransform != null)
            {
                return rectTransform;
            }
            rectTransform = new RectTransform();
            rectTransform.Attach(this);
            rectTransform.TakePlaceOf(transform);
            components[components.IndexOf(transform)] = rectTransform;
            transform = rectTransform;
            return rectTransform;
        }
    }

    public partial class Transform
    {
        /* Takes the old transform's local values, its place under its parent and its children. */
        internal void TakePlaceOf(Transform old)
        {
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
            parentTransform = old.parentTransform;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            }
            children.AddRange(old.children);
            foreach (Transform child in children)
            {
                child.parentTransform = this;
            }
            old.children.Clear();
            old.parentTransform = null;
        }
    }
}
