/*
 * Fades a GUI overlay in and out with its TweenAlpha. While it is shown, offsetRoot is kept at the
 * GUI offset for the current display. Show activates the object, subscribes to display changes and
 * plays the tween forward. Hide plays the tween in reverse and unsubscribes, and Disable
 * deactivates the object once the reverse tween finishes.
 */
using BradaNo.Tools;
using UnityEngine;

[RequireComponent(typeof(TweenAlpha))]
public class GUIOverlay : MonoBehaviour
{
    [SerializeField]

    private UnityEngine.Transform offsetRoot;

    private TweenAlpha tweenAlpha;

    protected TweenAlpha TweenAlpha
    {
        get
        {
            if (tweenAlpha == null)
            {
                tweenAlpha = GetComponent<TweenAlpha>();
            }
            return tweenAlpha;
        }
    }

    private void Awake()
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    public virtual void Show(float duration)
    {
        Show();
        MonoBehaviourProxy.ExecuteAfterDelay(duration, Hide);
    }

    public virtual void Show()
    {
        DisplayConfigurationChangedHandler();
        DisplayUtility.DisplayConfigurationChanged += DisplayConfigurationChangedHandler;

        // Drops a Disable queued by an earlier Hide, so an overlay shown again mid-fade-out is not
        // switched off when its tween finishes.
        TweenAlpha.onFinished.Clear();
        gameObject.SetActive(true);
        TweenAlpha.PlayForward();
    }

    protected virtual void Hide()
    {
        TweenAlpha.onFinished.Clear();
        // One-shot finish handler, so the object deactivates only after the fade-out completes.
        EventDelegate.Add(TweenAlpha.onFinished, Disable, true);
        TweenAlpha.PlayReverse();

        DisplayUtility.DisplayConfigurationChanged -= DisplayConfigurationChangedHandler;
    }

    public virtual void Disable()
    {
        gameObject.SetActive(false);
    }

    protected void DisplayConfigurationChangedHandler()
    {
        Vector3 offset = DisplayUtility.CalculateGUIOffset();
        offsetRoot.localPosition = offset;
    }
}
