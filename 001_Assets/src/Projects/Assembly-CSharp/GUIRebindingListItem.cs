/*
 * A scroll-view row that shows a binding's name with its keyboard and joystick bindings and lets
 * the keyboard entry be rebound. Initialize stores the options and wires the entry's click and
 * select callbacks. A click opens the rebind dialog, and a non-null result is passed to the
 * callback given to Initialize. Reset clears those callbacks and deactivates the row so it can be
 * reused.
 */
using System;
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Input;

/// <summary>
/// Displays a rebindable keybinding button.
/// </summary>
public class GUIRebindingListItem : GUIScrollViewItem
{
    [SerializeField]
    private UILabel bindingNameLabel;

    [SerializeField]
    private GUIInteractable keyboardEntry;

    [SerializeField]
    private GUIInputBindingDisplay keyboardDisplay;

    [SerializeField]
    private GUIInputBindingDisplay joystickDisplay;

    [SerializeField]
    private GUIRebindDialog rebindDialog;

    private Action<InputBinding> itemBoundCallback;

    private bool allowMouseButtons;

    private bool allowDoubleTap;

    /// <summary>
    /// Initializes this item.
    /// </summary>
    public void Initialize(string bindingName, BindingDisplayInfo keyboardDisplayInfo, BindingDisplayInfo joystickDisplayInfo, bool isSecondary, bool startsSelected, bool allowMouseButtons, bool allowDoubleTap, Action<InputBinding> itemBoundCallback)
    {
        this.allowMouseButtons = allowMouseButtons;
        this.allowDoubleTap = allowDoubleTap;
        this.itemBoundCallback = itemBoundCallback;

        this.bindingNameLabel.text = bindingName;
        this.UpdateDisplay(keyboardDisplayInfo, joystickDisplayInfo);
        this.keyboardEntry.startsSelected = startsSelected;

        this.keyboardEntry.onClick = KeyboardBindingClicked;
        this.keyboardEntry.onSelect = KeyboardBindingSelected;

        // The sibling index prefix keeps entry names in list order; the third sibling becomes "2 -
        // " followed by the binding name.
        this.keyboardEntry.name = string.Format("{0} - {1}", keyboardEntry.transform.GetSiblingIndex(), bindingName);

        // Activation here pairs with the deactivation in Reset.
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Updates the keyboard and joystick binding displays.
    /// </summary>
    public void UpdateDisplay(BindingDisplayInfo keyboardDisplayInfo, BindingDisplayInfo joystickDisplayInfo)
    {
        keyboardDisplay.UpdateDisplay(keyboardDisplayInfo);
        joystickDisplay.UpdateDisplay(joystickDisplayInfo);
    }

    public override void SetInteractive(bool isInteractive)
    {
        keyboardEntry.IsInteractive = isInteractive;
    }

    public override void Reset()
    {
        // The entry is initialized on demand, so Reset also works on a row whose entry was never
        // initialized.
        if(!keyboardEntry.IsInitialized)
        {
            keyboardEntry.Initialize();
        }

        base.Reset();
        name = "Rebinding List Item";
        keyboardDisplay.Reset();
        joystickDisplay.Reset();
        keyboardEntry.onClick = null;
        keyboardEntry.onSelect = null;
        itemBoundCallback = null;
        gameObject.SetActive(false);
    }

    private void KeyboardBindingSelected(bool isSelected, int playerIndex)
    {
        // Selection is forwarded unchanged to the scroll-view item's selection handler.
        onItemSelected(isSelected, playerIndex);
    }

    private void KeyboardBindingClicked(int playerIndex)
    {
        // Only allow clicking if this is the current input option to rebind
        if (GUIInputManager.CurrentInput != GUIInputManager.KeyboardInput)
        {
            return;
        }

        rebindDialog.Show(playerIndex, bindingNameLabel.text, allowMouseButtons, allowDoubleTap, config =>
            {
                // A null result is ignored, so the callback is not called and no new binding is
                // passed on.
                if (config != null)
                {
                    this.itemBoundCallback(config.Value);
                }
            });
    }
}
