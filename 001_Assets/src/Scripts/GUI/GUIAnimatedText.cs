/*
 * Plays a one-shot scale, rotation and alpha animation on a label and swaps its text partway
 * through. SetText stores the target text and enables the component. Update then samples the
 * inspector curves from the normalized elapsed time, writes the new text once the switch point is
 * crossed, and disables the component when the animation ends. Time comes from
 * realtimeSinceStartup, so the animation runs regardless of time scale.
 */
using BradaNo.Tools;
using UnityEngine;

public class GUIAnimatedText : MonoBehaviour
{
    [SerializeField] UILabel countdownLabel;
    [SerializeField] private AnimationCurve xScaleCurve = AnimationCurve.Linear(0, 1, 1, 1);
    [SerializeField] private AnimationCurve yScaleCurve = AnimationCurve.Linear(0, 1, 1, 1);
    [SerializeField] private AnimationCurve zRotationCurve = AnimationCurve.Linear(0, 0, 1, 0);
    [SerializeField] private AnimationCurve alphaCurve = AnimationCurve.Linear(0, 1, 1, 1);
    [SerializeField] private float animDuration = 0.5f;
    [Range(0, 1), Tooltip("The point in the animation when the text changes to the new value. This a normalized fraction of the animation duration, so 0.5 means halfway.")]
    [SerializeField] private float textSwitchPoint = 0.5f;

    private UILabel animatedLabel;
    private UILabel AnimatedLabel
    {
        get
        {
            if (animatedLabel == null)
            {
                animatedLabel = GetComponent<UILabel>();
            }

            return animatedLabel;
        }
    }

    /// <summary>
    /// Text to apply at the switch point, which stays pending until Update reaches that point.
    /// </summary>
    private string targetText;
    private float animStartTime;
    private bool hasTextSwitched = false;

    // Whether this label is currently performing an animation.
    public bool IsAnimating { get; private set; }

    void Update()
    {
        // Factor runs from 0 to 1 over animDuration. With a 0.5 s duration, 0.25 s after the start
        // gives 0.5, which meets the default switch point.
        float factor = Mathf.Clamp01((Time.realtimeSinceStartup - animStartTime) / animDuration);
        Sample(factor);

        if (!hasTextSwitched && factor >= textSwitchPoint)
        {
            hasTextSwitched = true;
            countdownLabel.text = targetText;
        }

        IsAnimating = factor < 1.0f;
        // Disabling the component stops Update calls until SetText enables it again.
        enabled = IsAnimating;
    }

    // Set the text to be displayed. Returns immediately if animate is false, otherwise over the course of
    // animDuration will animate this label by following the settings in the inspector.
    public void SetText(string text, bool animate = true)
    {
        targetText = text;

        // Snaps to the first frame only when idle, so a running animation keeps its current pose.
        if (!IsAnimating)
        {
            Sample(0);
        }

        if (animate)
        {
            hasTextSwitched = false;

            // A call during an animation keeps the original start time, so the animation
            // continues. The newest text is written at the switch point, or on the next Update if
            // that point has already passed.
            if (!IsAnimating)
            {
                animStartTime = Time.realtimeSinceStartup;
            }
        }
        else
        {
            countdownLabel.text = text;
        }

        IsAnimating = animate;
        enabled = IsAnimating;
    }

    public void Hide()
    {
        // Hiding plays the same animation and clears the text at the switch point.
        SetText(null, true);
    }

    private void Sample(float factor)
    {
        transform.localScale = new Vector3(xScaleCurve.Evaluate(factor), yScaleCurve.Evaluate(factor), 1);
        transform.localRotation = Quaternion.Euler(0, 0, zRotationCurve.Evaluate(factor));
        countdownLabel.alpha = alphaCurve.Evaluate(factor);
    }
}
