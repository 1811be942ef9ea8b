using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

/// <summary>
/// Drives an Animator through Show, Idle and Hide on layer 0, detecting completion through the
/// "Show" and "Hide" state tags.
/// </summary>
public class GUIAnimator : MonoBehaviour
{
    [SerializeField] private AnimatorStateReference showAnimation;
    [SerializeField] private AnimatorStateReference showReverseAnimation;
    [SerializeField] private AnimatorStateReference idleAnimation;
    [SerializeField] private AnimatorStateReference hideAnimation;
    [SerializeField] private AnimatorStateReference hideReverseAnimation;
    [SerializeField] private RuntimeAnimatorController animController;

    // Cached Components
    private Animator animator;
    private Animator Animator
    {
        get
        {
            if (animator == null)
            {
                animator = this.GetOrAddComponent<Animator>();
            }

            return animator;
        }
    }

    private UIWidget widget;
    private UIWidget Widget
    {
        get
        {
            if (widget == null)
            {
                widget = this.GetOrAddComponent<UIWidget>();
            }

            return widget;
        }
    }

    private GUIRelativeTranslation relativeTranslation;
    private GUIRelativeTranslation RelativeTranslation
    {
        get
        {
            if (relativeTranslation == null)
            {
                relativeTranslation = this.GetOrAddComponent<GUIRelativeTranslation>();
            }

            return relativeTranslation;
        }
    }

    public enum State
    {
        None,
        Show,
        Idle,
        Hide,
    }

    public State CurrentState { get; private set; }
    private Coroutine currentCoroutine;
    private bool doHideImmediate;

    /// <summary>
    /// Runs in the editor to configure the required components. Unscaled time lets the animations
    /// play while Time.timeScale is 0.
    /// </summary>
    private void OnValidate()
    {
        Animator.runtimeAnimatorController = animController;
        Animator.updateMode = AnimatorUpdateMode.UnscaledTime;

        Widget.enabled = true;
        Widget.width = 2;
        Widget.height = 2;

        RelativeTranslation.enabled = true;
    }

    void Reset()
    {
        OnValidate();
    }

    void Update()
    {
        // NOTE: we only look at layer 0 here. This code doesn't really support multi-layer animations because the animator
        // layer could be finishing with the new state while the widget is still in the 'show' state because the animation
        // hasn't finished yet.
        AnimatorStateInfo info = Animator.GetCurrentAnimatorStateInfo(0);

        if (info.tagHash == 0)
        {
            // This animation is not sitting on a state with a tag. Completion is probably handled elsewhere,
            // so bail and let the outside code handle it.
            return;
        }

        // Invalidates the widget every frame so NGUI picks up the animated alpha and transform.
        Widget.Invalidate(true);

        // normalizedTime above 1 means the tagged state has played through once.
        if (info.normalizedTime > 1)
        {
            if (info.tagHash == ShowTagHash)
            {
                GoToState(State.Idle);
            }
            else if (info.tagHash == HideTagHash)
            {
                // NOTE: there is currently no way to interrupt a hide_reverse animation prior to its completion, but that should
                // be possible to support if we include the code to go back to the 'Show' state when finished.
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// State tags are compared against these hashes. "None" is the state played on disable to clear
    /// the pose.
    /// </summary>
    private static int NoneAnimHash = Animator.StringToHash("None");
    private static int ShowTagHash = Animator.StringToHash("Show");
    private static int HideTagHash = Animator.StringToHash("Hide");

    void LateUpdate()
    {
        if (doHideImmediate)
        {
            doHideImmediate = false;
            GoToState(State.Hide, true, true);
        }
    }

    private void OnDisable()
    {
        if (!Animator.isInitialized)
        {
            PDLogger.LogError(this, "GUIAnimator is being disabled, but the associated Animator.isInitialized is already false. This may be caused by the Animator Component being above the GUIAnimator.");
            return;
        }

        // This is the workaround for the animator state staying on whatever its last pose was prior to being disabled even when it's disabled
        // https://feedback.unity3d.com/suggestions/animator-in-parent-s-disabled-child-objects-remain-in-last-animator-state
        animator.Play(NoneAnimHash, 0, 0);

        // The tiny updates apply the None state's pose before the component goes inactive.
        animator.Update(float.Epsilon);
        animator.Update(float.Epsilon);

        // Restores the resting alpha, translation and transform so the next enable does not start
        // from the last animated pose.
        Widget.alpha = 1;
        RelativeTranslation.translationFactor = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
    }

    public void GoToState(State newState, bool forward = true, bool immediate = false, float delay = 0)
    {
        // Repeated requests for the current state are ignored unless immediate is set.
        if (CurrentState == newState && immediate == false)
        {
            return;
        }

        // Cancels any delayed transition or queued immediate hide, so the latest call wins.
        CancelPendingAnimations();

        if (delay > 0)
        {
            // CurrentState is unchanged until the delay elapses and this re-enters with no delay.
            currentCoroutine = MonoBehaviourProxy.ExecuteAfterDelay(delay, () => GoToState(newState, forward, immediate, 0));
            return;
        }

        // Set before the immediate branches return, so an immediate Show or Hide still updates
        // CurrentState.
        CurrentState = newState;

        AnimatorStateReference asr;
        switch (newState)
        {
            case State.Show:
                if (immediate)
                {
                    gameObject.SetActive(true);
                    return;
                }

                asr = forward ? showAnimation : showReverseAnimation;
                break;
            case State.Hide:
                if (immediate)
                {
                    gameObject.SetActive(false);
                    return;
                }

                asr = forward ? hideAnimation : hideReverseAnimation;
                break;
            case State.Idle:
                asr = idleAnimation;
                break;
            // None only records the state and plays nothing.
            case State.None:
                return;
            default:
                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", newState.GetType(), newState);
                return;
        }

        PlayAnimation(asr);
    }

    public void CancelPendingAnimations()
    {
        doHideImmediate = false;

        if (currentCoroutine != null)
        {
            MonoBehaviourProxy.HaltCoroutine(currentCoroutine);
            StopCoroutine(currentCoroutine);
            currentCoroutine = null;
        }
    }

    public void PlayAnimation(AnimatorStateReference animatorStateReference)
    {
        gameObject.SetActive(true);

        // A zero hash means no state is referenced. The Animator is still updated without a Play.
        if (animatorStateReference.nameHash != 0)
        {
            Animator.Play(animatorStateReference.nameHash, 0, 0);
        }

        // A zero-length update evaluates the first frame now, so the previous pose is not shown
        // for a frame.
        Animator.Update(float.Epsilon);
        Widget.Invalidate(true);
    }

    void HideImmediateAnim()
    {
        // The immediate hide is deferred to LateUpdate rather than deactivating the object here.
        doHideImmediate = true;
    }
}
