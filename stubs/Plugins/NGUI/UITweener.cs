// Stand-in for NGUI's UITweener: moves a value from its start to its end over duration seconds of real time
// (after delay), in Update. A factor 0..1 goes forward or back; style Once stops at the end, disables the tween and
// runs onFinished, Loop starts over, PingPong turns round. Subclasses apply the factor in OnUpdate.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private float sign = 1f;
    private bool started;
    private float delayLeft;

    public Direction direction { get { return sign < 0f ? Direction.Reverse : Direction.Forward; } }

    protected abstract void OnUpdate(float factor, bool isFinished);

    private void Update()
    {
        float delta = RealTime.deltaTime;
        if (!started)
        {
            started = true;
            delayLeft = delay;
        }
        if (delayLeft > 0f)
        {
            delayLeft -= delta;
            if (delayLeft > 0f)
            {
                return;
            }
            delta = -delayLeft;
        }
        factor += (duration > 0f ? delta / duration : 1f) * sign;
        if (style == Style.Loop && factor > 1f)
        {
            factor -= Mathf.Floor(factor);
        }
        else if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            factor = factor > 1f ? 2f - factor : -factor;
            factor = Mathf.Clamp01(factor);
            sign = -sign;
        }
        if (style == Style.Once && (duration <= 0f || (sign > 0f ? factor >= 1f : factor <= 0f)))
        {
            factor = Mathf.Clamp01(factor);
            OnUpdate(factor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        OnUpdate(factor, false);
    }

    public void PlayForward() { Play(1f); }
    public void PlayReverse() { Play(-1f); }

    private void Play(float newSign)
    {
        sign = newSign;
        enabled = true;
    }

    /* Back to the start of the current direction (the end when reversing), delay included. */
    public void ResetToBeginning()
    {
        started = false;
        factor = sign < 0f ? 1f : 0f;
        OnUpdate(factor, false);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    /* Starts a fresh forward run of the tween: used by the Begin helpers. */
    protected void Restart(float newDuration)
    {
        duration = newDuration;
        sign = 1f;
        started = false;
        factor = 0f;
        enabled = true;
        if (newDuration <= 0f)
        {
            factor = 1f;
            OnUpdate(1f, true);
            enabled = false;
        }
    }
}
