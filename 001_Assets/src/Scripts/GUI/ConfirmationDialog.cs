/*
 * Queues confirmation and message prompts and shows them one at a time in a single popup.
 * ShowWithChoice and Show add a Data entry to the queue and call ProcessQueue, which fills the
 * labels and layout from the entry at the head of the queue and opens the popup for that entry's
 * player only. The head entry stays queued while it is on screen. A button click or Dismiss hides
 * the popup and dequeues the entry, and GUIPopupHideCompleted calls ProcessQueue again so the next
 * entry appears. Update reads the head entry each frame to route that player's Negative input to a
 * button.
 */
using System;
using System.Collections.Generic;
using BradaNo.Tools;
using UnityEngine;
using BradaNo.Tools.Input;

public class ConfirmationDialog : GUIPopup
{
    [SerializeField] private LocalizedString yesText;
    [SerializeField] private LocalizedString noText;
    [SerializeField] private LocalizedString okText;
    [SerializeField] private Transform root;
    [SerializeField] private UILabel headerLabel;
    [SerializeField] private UISprite backgroundSprite;
    [SerializeField] private UILabel promptLabel;
    [SerializeField] private GUIInteractable affirmativeButton;
    [SerializeField] private UILabel affirmativeButtonLabel;
    [SerializeField] private GUIInteractable negativeButton;
    [SerializeField] private UILabel negativeButtonLabel;
    [SerializeField] private UIGrid buttonGrid;

    /// <summary>
    /// The head of the queue is the dialog currently on screen, and the entries behind it wait
    /// their turn.
    /// </summary>
    private Queue<Data> confirmationDataQueue = new Queue<Data>();

    /// <summary>
    /// Each constructor fills exactly one of onResponse and onFinished and sets the other to null,
    /// so the click handlers invoke whichever callback was given.
    /// </summary>
    private struct Data
    {
        public readonly int playerIndex;
        public readonly string promptText;
        public readonly string headerText;
        public readonly string affirmativeText;
        public readonly string negativeText;
        public readonly Action<Response> onResponse;
        public readonly Action onFinished;

        public Data(int playerIndex, string promptText, string headerText, string affirmativeText, string negativeText, Action<Response> onResponse)
        {
            this.playerIndex = playerIndex;
            this.promptText = promptText;
            this.affirmativeText = affirmativeText;
            this.negativeText = negativeText;
            this.onResponse = onResponse;
            this.headerText = headerText;
            onFinished = null;
        }

        public Data(int playerIndex, string promptText, string headerText, string affirmativeText, string negativeText, Action onFinished)
        {
            this.playerIndex = playerIndex;
            this.promptText = promptText;
            this.affirmativeText = affirmativeText;
            this.negativeText = negativeText;
            this.onFinished = onFinished;
            this.headerText = headerText;
            onResponse = null;
        }
    }

    public enum Response
    {
        Affirmative,
        Negative
    }

    public void Update()
    {
        // In a two-button dialog the cancel input targets the negative button. When that button is
        // hidden (Show with no negative text), cancel targets the affirmative button, so it also
        // acknowledges an OK-only message.
        GUIInteractable interactable = negativeButton.gameObject.activeInHierarchy ? negativeButton : affirmativeButton;

        // Peek relies on the head entry still being queued while the popup is active, and only
        // that entry's player's selection state is driven.
        int playerIndex = confirmationDataQueue.Peek().playerIndex;
        GUIInputManager.SelectionLayer selectionLayer = GUIInputManager.CurrentSelectionLayer;
        GUIInputManager.SelectionState state = selectionLayer.playerStates[playerIndex];
        IButton button = state.input.actions.Negative;
        state.Press(interactable, button.Pressed, button.Released, true);
    }

    protected override void AttemptInitializeGUIPopup()
    {
        base.AttemptInitializeGUIPopup();

        // Handlers are hooked up once at initialization rather than per dialog, because each
        // handler reads its callback from the queue head.
        affirmativeButton.onClick = AffirmativeButtonClicked;
        negativeButton.onClick = NegativeButtonClicked;
    }

    public void ShowWithChoice(int playerIndex, string promptText, string headerText = null, string affirmativeText = null, string negativeText = null, Action<Response> onResponse = null)
    {
        // Missing button texts fall back to the localized yes and no strings.
        confirmationDataQueue.Enqueue(new Data(playerIndex, promptText, headerText, affirmativeText ?? yesText.Value, negativeText ?? noText.Value, onResponse));
        ProcessQueue();
    }

    public void Show(int playerIndex, string promptText, string headerText = null, string affirmativeText = null, Action onFinished = null)
    {
        // Negative text is null here, so ProcessQueue hides the negative button and shows only the
        // affirmative button, labelled with the localized OK string by default.
        confirmationDataQueue.Enqueue(new Data(playerIndex, promptText, headerText, affirmativeText ?? okText.Value, null, onFinished));
        ProcessQueue();
    }

    protected override void ShowInternal(Action onHide, bool[] allowInputForPlayerIndices, bool fast = false)
    {
        // Root is activated before the base show runs and is deactivated again once hiding
        // completes.
        root.gameObject.SetActive(true);

        base.ShowInternal(onHide, allowInputForPlayerIndices, fast);
    }

    protected override void GUIPopupHideCompleted()
    {
        base.GUIPopupHideCompleted();

        root.gameObject.SetActive(false);

        // Once the previous dialog has fully hidden, the next queued entry, if any, is shown.
        ProcessQueue();
    }

    public void Dismiss()
    {
        // Dismiss closes the current dialog without invoking either callback.
        HideGUIPopup(false);
        confirmationDataQueue.Dequeue();
    }

    private void ProcessQueue()
    {
        if (confirmationDataQueue.Count == 0)
        {
            return;
        }

        Data data = confirmationDataQueue.Peek();
        
        promptLabel.text = data.promptText;
        headerLabel.text = data.headerText;
        affirmativeButtonLabel.text = data.affirmativeText;
        negativeButtonLabel.text = data.negativeText;

        // Integer division of label height by font size approximates the line count. For example,
        // height 80 with size 20 gives 4, so the text is justified, while height 79 gives 3 and
        // stays centered.
        bool promptTextIsBig = promptLabel.height / promptLabel.fontSize > 3;

        promptLabel.alignment = promptTextIsBig ? NGUIText.Alignment.Justified : NGUIText.Alignment.Center;

        backgroundSprite.UpdateAnchors();
        // After the background re-anchors to the new text, the root is shifted by half the
        // background's offset in the opposite direction. For example, a background at y 40 puts
        // the root at y -20.
        root.SetLocalY(-0.5f * backgroundSprite.transform.localPosition.y);

        // An empty or null negative text means a single-button message, and the initial selection
        // falls on whichever button remains.
        bool wantsNegativeButton = !string.IsNullOrEmpty(data.negativeText);
        negativeButton.gameObject.SetActive(wantsNegativeButton);

        negativeButton.startsSelected = wantsNegativeButton;
        affirmativeButton.startsSelected = !wantsNegativeButton;

        // Only the requesting player may interact, so playerIndex must lie between 0 and 4 or the
        // indexing throws.
        bool[] playerArray = new bool[5];
        playerArray[data.playerIndex] = true;
        ShowInternal(null, playerArray);

        // Repositioning runs after showing, so the grid layout reflects whether the negative
        // button is active.
        buttonGrid.Reposition();
    }

    private void AffirmativeButtonClicked(int playerIndex)
    {
        HideGUIPopup(false);

        // The entry is dequeued before the callbacks run, so a dialog queued from inside a
        // callback can become the head and be shown right away.
        Data data = confirmationDataQueue.Dequeue();
        if (data.onResponse != null)
        {
            data.onResponse(Response.Affirmative);
        }
        if (data.onFinished != null)
        {
            data.onFinished();
        }
    }

    private void NegativeButtonClicked(int playerIndex)
    {
        HideGUIPopup(false);

        // Follows the same order as the affirmative path but reports Response.Negative.
        Data data = confirmationDataQueue.Dequeue();
        if (data.onResponse != null)
        {
            data.onResponse(Response.Negative);
        }
        if (data.onFinished != null)
        {
            data.onFinished();
        }
    }
}
