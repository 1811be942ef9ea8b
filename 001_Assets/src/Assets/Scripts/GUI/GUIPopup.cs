/*
 * Base behaviour for popups that fade their UIPanel through an AnimatedFloat while
 * TransitionIntoView moves them into view. InitializeGUIPopup must run first, because it builds
 * panelAlpha. The panelAlpha callback writes the panel alpha and, one frame after the alpha
 * reaches 0 or 1, calls GUIPopupHideCompleted or GUIPopupShowCompleted. ShowInternal pushes a
 * GUIInputManager selection layer, sets the static CurrentPopup and targets alpha 1. HideGUIPopup
 * pops the layer, runs the one-shot hide callback and targets alpha 0, and each method subscribes
 * or unsubscribes the handler that replays the transition on display changes.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System;
using UnityEngine;

[RequireComponent(typeof(TransitionIntoView))]
[RequireComponent(typeof(TweenAlpha))]
public class GUIPopup : MonoBehaviour
{
    [SerializeField]
    protected TransitionIntoView transitionScript;

    [SerializeField]
    protected UIPanel panel;

    /// <summary>
    /// Input masks for PushSelectionLayer, with one flag per input slot; index 4 is the slot
    /// GUISlider ties to system input, so SystemInputOnly allows just that slot.
    /// </summary>
    public static readonly bool[] SystemInputOnly = new[] { false, false, false, false, true };

    public static readonly bool[] NoInput = new bool[5];

    public static readonly bool[] AllInput = new[] { true, true, true, true, true };

    /// <summary>
    /// Filled on first access, including inactive children; ButtonLayoutChanged clears it so the
    /// next access rescans the hierarchy.
    /// </summary>
    private GUIInteractable[] interactables;

    public GUIInteractable[] Interactables
    {
        get
        {
            if (interactables == null)
            {
                interactables = GetComponentsInChildren<GUIInteractable>(true);
            }
            return interactables;
        }
    }

    protected Action onHideCallback;

    public static GUIPopup CurrentPopup { get; protected set; }

    protected AnimatedFloat panelAlpha;

    private Coroutine transitionCompleteCoroutine;

    private bool isInitialized;

    private void OnValidate()
    {
        PDValidate.IsNotNull(transitionScript, "TransitionScript is missing", this);
        PDValidate.IsNotNull(panel, "UIPanel is missing", this);

        // Popups start non-interactive, and SetInteractive turns the component back on.
        enabled = false;
    }

    private void Reset()
    {
        OnValidate();
    }

    protected virtual void ShowInternal(Action onHide, bool[] allowInputForPlayerIndices, bool fast = false)
    {
        // Showing the current popup again does nothing, so its callback and selection layer are
        // not replaced or pushed twice.
        if (CurrentPopup == this)
        {
            return;
        }

        onHideCallback = onHide;

        // Menus are not recorded as CurrentPopup.
        if (!(this is GUIMenu))
        {
            CurrentPopup = this;
        }

        GUIInputManager.PushSelectionLayer(this, allowInputForPlayerIndices);
        gameObject.SetActive(true);

        if (Time.unscaledDeltaTime >= 0.5f)
        {
            PDLogger.LogWarning(this, "Starting tweening when Time.unscaledDeltaTime is very large. This will cause tweening to hiccup.");
        }

        // Halts a completion call still pending from an earlier show or hide, so it cannot fire
        // against the new target.
        if (transitionCompleteCoroutine != null)
        {
            MonoBehaviourProxy.HaltCoroutine(transitionCompleteCoroutine);
            transitionCompleteCoroutine = null;
        }

        // Uses 0.3 s when fast and 0.5 s otherwise; a LoadingScreen keeps whatever duration
        // panelAlpha already has, for both the fade and the transition.
        float time = fast ? 0.3f : 0.5f;
        if (this is LoadingScreen) // special exception for the loading screen
        {
            time = panelAlpha.Duration;
        }
        panelAlpha.Duration = time;
        panelAlpha.Target = 1.0f;

        transitionScript.CancelCurrentTransition();
        transitionScript.Transition(time);

        DisplayUtility.DisplayConfigurationChanged += DisplayConfigurationChangedHandler;
    }

    public virtual void HideGUIPopup(bool fast = false)
    {
        if (CurrentPopup == this)
        {
            CurrentPopup = null;
        }

        var selectionLayer = GUIInputManager.CurrentSelectionLayer;
        // The pop happens even when this popup is not on top, so a mismatch only logs a warning.
        if (selectionLayer == null || selectionLayer.popup != this)
        {
            PDLogger.LogWarningFormat(this, "'{0}' is trying to pop the selection layer, but it is not the current popup. Bug?", name);
        }
        GUIInputManager.PopSelectionLayer();

        DisplayUtility.DisplayConfigurationChanged -= DisplayConfigurationChangedHandler;

        if (onHideCallback != null)
        {
            // The field is cleared before the call, so the callback runs once and may set a new
            // one, for example by showing the popup again.
            var callback = onHideCallback;
            onHideCallback = null;
            callback();
        }

        if (transitionCompleteCoroutine != null)
        {
            MonoBehaviourProxy.HaltCoroutine(transitionCompleteCoroutine);
            transitionCompleteCoroutine = null;
        }

        float time = fast ? 0.3f : 0.5f;
        if (this is LoadingScreen) // special exception for the loading screen
        {
            time = panelAlpha.Duration;
        }

        panelAlpha.Duration = time;
        // Fading to 0 makes the panelAlpha callback schedule GUIPopupHideCompleted, which
        // deactivates the object.
        panelAlpha.Target = 0.0f;
    }

    /// <summary>
    /// Called when the GUI popup has completed its show animation
    /// </summary>
    protected virtual void GUIPopupShowCompleted()
    {
    }

    /// <summary>
    /// Called when the GUI popup has completed its hide animation
    /// </summary>
    protected virtual void GUIPopupHideCompleted()
    {
        gameObject.SetActive(false);
    }

    public void InitializeGUIPopup()
    {
        if (isInitialized)
        {
            return;
        }

        AttemptInitializeGUIPopup();
        isInitialized = true;
    }

    protected virtual void AttemptInitializeGUIPopup()
    {
        panelAlpha = new AnimatedFloat(panel.alpha, (float alpha) =>
        {
            panel.alpha = alpha;

            // isInitialized is still false while AttemptInitializeGUIPopup sets the starting
            // value, so that first update schedules nothing.
            if (isInitialized && panelAlpha.Value == panelAlpha.Target)
            {
                if (transitionCompleteCoroutine != null)
                {
                    MonoBehaviourProxy.HaltCoroutine(transitionCompleteCoroutine);
                    transitionCompleteCoroutine = null;
                }

                if (panelAlpha.Target == 0.0f)
                {
                    // Completion runs one frame later through a coroutine, which ShowInternal and
                    // HideGUIPopup halt when the direction changes.
                    transitionCompleteCoroutine = MonoBehaviourProxy.ExecuteAfterFrames(1, GUIPopupHideCompleted);
                }
                else if (panelAlpha.Target == 1.0f)
                {
                    transitionCompleteCoroutine = MonoBehaviourProxy.ExecuteAfterFrames(1, GUIPopupShowCompleted);
                }
            }
        }, 0.5f);

        for (int i = 0; i < Interactables.Length; i++)
        {
            Interactables[i].Initialize();
        }

        SetInteractive(false);

        // Starts fully transparent and inactive; the hide completion is called directly because
        // the callback skips it before isInitialized is set.
        panelAlpha.Value = 0.0f;
        GUIPopupHideCompleted();
    }

    public virtual void SetGUIMode(GUIManager.GUIMode guiMode)
    {
        // In online multiplayer, mode switches leave popup visibility unchanged.
        if(OnlineMultiplayerController.onlineModeOn)
        {
            return;
        }
        switch (guiMode)
        {
            case GUIManager.GUIMode.None:
                break;
            case GUIManager.GUIMode.MainMenu:
                if (!(this is LoadingScreen))
                {
                    gameObject.SetActive(false);
                }
                break;
            case GUIManager.GUIMode.Gameplay:
            case GUIManager.GUIMode.Disabled:
                // Keeps the active popup or menu and any popup still fading, and deactivates the
                // rest.
                if (CurrentPopup != this && GUIMenu.CurrentMenu != this && !panelAlpha.IsAnimating)
                {
                    gameObject.SetActive(false);
                }
                break;
            default:
                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", guiMode.GetType(), guiMode);
                break;
        }
    }

    public virtual void SetInteractive(bool isInteractive)
    {
        enabled = isInteractive;
        for (int i = 0; i < Interactables.Length; i++)
        {
            Interactables[i].enabled = isInteractive;
        }
    }

    protected void ButtonLayoutChanged()
    {
        interactables = null;
    }

    protected void DisplayConfigurationChangedHandler()
    {
        // Replays the transition over 0.5 s with forceCameraMove, so the camera moves to this
        // popup whatever the GUI mode.
        transitionScript.Transition(0.5f, true);
    }
}
