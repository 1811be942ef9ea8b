// Stand-in for NGUI's UIButtonColor: tints the widget on its object by state: its own colour when normal,
// grey when disabled.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Disabled,
    }

    private static readonly Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    private State mState = State.Normal;
    private bool hasDefaultColor;
    private Color defaultColor;

    public void SetState(State state, bool instant)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null && !hasDefaultColor)
        {
            defaultColor = widget.color;
            hasDefaultColor = true;
        }
        mState = state;
        if (widget != null)
        {
            widget.color = mState == State.Disabled ? disabledColor : defaultColor;
        }
    }
}
