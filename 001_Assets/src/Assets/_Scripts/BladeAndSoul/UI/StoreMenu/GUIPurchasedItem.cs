/*
 * Shows one slot of a player's purchased-items row in the store: the enhancement at a fixed
 * position in that player's current enhancement list, with a tooltip of its description while
 * selected. Initialize binds the slot to its player, list position and shared tooltip, and
 * RefreshDisplay must run afterwards to fill in the item.
 */
using UnityEngine;
using BradaNo.Tools.Input;

public class GUIPurchasedItem : GUIInteractable {
    private GUITooltip tooltip;

    private int playerIndex;
    private StoreItemBase displayedItem;
    private int inventoryIndex;
    private BoxCollider tooltipPositionCollider;

    [SerializeField]
    private UISprite itemSprite;
    [SerializeField]
    private GUIAnimator animator;
    public void Initialize(int playerIndex, int inventoryIndex, GUITooltip tooltip, BoxCollider tooltipPositionCollider) {
        onSelect = OnSelect;
        this.tooltip = tooltip;
        this.playerIndex = playerIndex;
        this.inventoryIndex = inventoryIndex;
        this.tooltipPositionCollider = tooltipPositionCollider;

        // Only the owning player may select this slot; all other players' states are marked not
        // allowed.
        for (int i = 0; i < playerStates.Length; i++) {
            playerStates[i].isAllowed = i == playerIndex;
        }
    }
    public void RefreshDisplay() {
        // A player index past the current player count, or a list position outside the enhancement
        // list, empties and hides the slot so it can't be selected.
        if (playerIndex < RRGameMode.Current.Players.Count) {
            RRPlayer player = RRGameMode.Current.Players[playerIndex];
            if (inventoryIndex >= 0 && inventoryIndex < player.actor.currentPlayerEnhancementList.Count) {
                displayedItem = player.actor.currentPlayerEnhancementList[inventoryIndex];
                IsInteractive = true;

                itemSprite.Set(displayedItem.Sprite);
                // The show animation is only replayed when the animator is not idle.
                if (animator.CurrentState != GUIAnimator.State.Idle) {
                    animator.GoToState(GUIAnimator.State.Show);
                }
            }
            else {
                displayedItem = null;
                IsInteractive = false;

                // The two trailing true arguments are also passed by StoreMenu when it hides its
                // done indicators on show.
                animator.GoToState(GUIAnimator.State.Hide, true, true);
            }
        }
        else {
            displayedItem = null;
            IsInteractive = false;

            animator.GoToState(GUIAnimator.State.Hide, true, true);
        }
    }
    private void OnSelect(bool isSelected, int playerIndex) {
        if (isSelected) {
            // Uses the item stored by the last RefreshDisplay, so selection only works after a
            // refresh has found an item.
            tooltip.Show(tooltipPositionCollider, displayedItem.Description, GUITooltip.Side.Top);
        }
        else {
            tooltip.Hide();
        }
    }
}
