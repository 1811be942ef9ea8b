/*
 * A popup that waits for the player to press an input and reports it as a binding through the
 * callback given to Show. Update polls for input while the popup is visible. The first input
 * starts the hide fade and either reports at once or, when a double tap is allowed and reported,
 * waits up to half a second for the same input again to mark the binding as a double tap. If
 * hiding completes while still waiting, GUIPopupHideCompleted reports the binding as it stands,
 * then clears the callback and disables the component.
 */
using System;
using UnityEngine;
using BradaNo.Tools.Input;
using BradaNo.Tools.Input.Unity;

/// <summary>
/// Handles rebinding dialog popup.
/// </summary>
public class GUIRebindDialog : GUIPopup
{
    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UILabel promptLabel;

    [SerializeField]
    private GameObject root;

    [SerializeField]
    private LocalizedString promptText;

    [SerializeField]
    private LocalizedString promptTextNoDoubleTap;

    // Axes which are allowed to be shorthanded.
    private Axis.Type[] allowedAxes = new Axis.Type[] { Axis.Type.Axis6, Axis.Type.Axis7 };
    /// <summary>
    /// Cleared when hiding completes, so each Show delivers its result only to the callback passed
    /// to that Show.
    /// </summary>
    private Action<InputBinding?> onComplete;
    private InputBinding keybinding;
    private bool allowMouseButtons;
    private bool allowDoubleTap;

    private bool isHiding = false;
    /// <summary>
    /// Set only after a first press that can become a double tap. Whichever comes first (the
    /// timeout, a matching second press or the end of hiding) clears it and reports, so the result
    /// is reported once.
    /// </summary>
    private bool isWaitingForDoubleTap = false;
    private float doubleTapStartTime = 0f;

    private void Update()
    {
        if(!isHiding)
        {
            bool wasDoubleTap = false;
            // Not waiting for double tap
            // Listen for inputs
            if (UnityInputProvider.Poll(allowedAxes, allowMouseButtons, out keybinding, out wasDoubleTap))
            {
                // Something was pressed/moved
                HideGUIPopup();

                // A first press is treated as a possible double tap only if Poll reported one and
                // the caller allowed it; otherwise the result is reported immediately while the
                // popup fades.
                if (wasDoubleTap && allowDoubleTap)
                {
                    // The bind process succeeded.
                    isWaitingForDoubleTap = true;
                    // The process will continue once we start hiding the GUI
                    // popup
                    doubleTapStartTime = Time.realtimeSinceStartup;
                }
                else
                {
                    // There will not be anything following this button press.
                    // Immediately complete
                    if (onComplete != null)
                    {
                        onComplete(keybinding);
                    }
                }
            }
        }
        else if (isWaitingForDoubleTap)
        {
            // realtimeSinceStartup ignores time scale, so the half-second window holds even while
            // the game is paused; a press at 10.0 s times out on the first frame after 10.5 s and
            // reports the single-press binding.
            if(Time.realtimeSinceStartup - doubleTapStartTime > 0.5f)
			{
                // We didn't get a second press.
                // Fail.

                isWaitingForDoubleTap = false;
                if(onComplete != null)
                {
                    onComplete(keybinding);
                }

                return;
            }

            InputBinding tempBind = new InputBinding();
            bool wasDoubleTap = false;
            // The second press must equal the first binding; any other input is ignored and the
            // wait continues.
            if (UnityInputProvider.Poll(allowedAxes, allowMouseButtons, out tempBind, out wasDoubleTap) && tempBind.Equals(keybinding))
			{
                keybinding.doubleTap = true;
                isWaitingForDoubleTap = false;

                if(onComplete != null)
                {
                    onComplete(keybinding);
                }
			}
        }
    }

    public void Show(int playerIndex, string titleText, bool allowMouseButtons, bool allowDoubleTap, Action<InputBinding?> onComplete)
    {
        this.allowMouseButtons = allowMouseButtons;
        this.allowDoubleTap = allowDoubleTap;
        this.onComplete = onComplete;
        keybinding = default(InputBinding);

        titleLabel.text = titleText;
        promptLabel.text = allowDoubleTap ? promptText.Value : promptTextNoDoubleTap.Value;

        this.enabled = true;
        root.SetActive(true);

        // There are five player slots, so playerIndex must be 0 to 4; only the requesting player's
        // slot is marked active for the popup.
        bool[] activePlayers = new bool[5];
        activePlayers[playerIndex] = true;
        ShowInternal(null, activePlayers, false);
    }

    public override void HideGUIPopup(bool fast = false)
    {
        isHiding = true;

        // Setting isHiding first moves Update from polling into the double-tap wait while the
        // panel is still fading.
        float duration = fast ? 0.3f : 0.5f;
        panelAlpha.Duration = duration;
        panelAlpha.Target = 0f;
    }

    protected override void GUIPopupHideCompleted()
    {
        base.GUIPopupHideCompleted();

        if (isWaitingForDoubleTap)
        {
            // There was a problem and we were allowing a double tap. Send the
            // results that we have
            isWaitingForDoubleTap = false;
            if (onComplete != null)
            {
                onComplete(keybinding);
            }
        }

        if (GUIPopup.CurrentPopup == this)
        {
            GUIPopup.CurrentPopup = null;
        }

        // The selection layer is popped only while still enabled, so a repeated hide completion
        // after the component was disabled doesn't pop a second layer.
        if (enabled)
        {
            GUIInputManager.PopSelectionLayer();
        }

        isHiding = false;
        this.enabled = false;
        onComplete = null;
        root.SetActive(false);
    }
}
