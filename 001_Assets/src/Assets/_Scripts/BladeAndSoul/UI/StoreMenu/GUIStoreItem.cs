/*
 * Drives one store slot: Initialize fills it with a StoreItemBase (or locks it when given null)
 * and resets who has bought it, selection and click callbacks from the input layer swap icon for
 * description and attempt a purchase, and RefreshSelectionAppearance redraws each player's owned
 * and can't-afford indicators. Ownership is tracked per player in purchasedByPlayer, indexed like
 * the game mode's player list and like selectionInfo. After a purchase the onItemPurchased
 * callback lets the owning menu refresh every slot. Weapon-group items also get a row of level
 * stars, created on demand under the icon and reused on later refreshes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BradaNo.Tools.Input;
using BradaNo.Tools.Logging;

public class GUIStoreItem : GUIInteractable {
    [System.Serializable]
    struct SelectionInfo {
        public GUIAnimator animator;
        public GameObject cantAffordIndicatorParent;
        public GameObject alreadyOwnedIndicatorParent;
    }
    /// <summary>
    /// InstantUse is numbered 2, so the members after it run 3, 4 and 5 and no member has the value
    /// 1.
    /// </summary>
    public enum ItemTypeEnum {
        Enhancement,
        InstantUse = 2,
        LotteryTicket,
        PlayerRespawn,
        SmallHealthItem
    }

    [SerializeField]
    private SelectionInfo[] selectionInfo;
    [SerializeField]
    private ItemTypeEnum itemType;

    [SerializeField]
    private AnimatorStateReference cantAffordAnimation;
    [SerializeField]
    private AnimatorStateReference alreadyOwnedAnimation;
    [SerializeField]
    private AnimatorStateReference purchasedAnimation;

    [SerializeField]
    private AudioClip purchasedSound;
    [SerializeField]
    private AudioClip cantAffordSound;
    [SerializeField]
    private AudioClip alreadyOwnedSound;

    [SerializeField]
    private UILabel itemNameLabel;
    [SerializeField]
    private UISprite itemIcon;
    [SerializeField]
    private GUIAnimator itemIconAnimator;
    [SerializeField]
    private UILabel itemDescription;
    [SerializeField]
    private GUIAnimator itemDescriptionAnimator;
    [SerializeField]
    private UILabel itemCostLabel;

    [SerializeField]
    private UISprite emptyWeaponLevelSprite;
    [SerializeField]
    private UISprite fullWeaponLevelSprite;

    private Action onItemPurchased;

    private StoreItemBase displayedItem;
    /// <summary>
    /// Sized to the player count on every Initialize, which clears all earlier purchases.
    /// </summary>
    private bool[] purchasedByPlayer;

    private bool isOneTimeInitDone;

    [SerializeField]
    private UISprite itemDisplaySprite;

    [SerializeField]
    private Transform unlockedParent;
    [SerializeField]
    private Transform lockedParent;
    [SerializeField]
    private LocalizedString cashAmountFormatText;
    [SerializeField]
    private Color singlePlayerCantAffordColor;
    [SerializeField]
    private Vector3 animatedCashLabelOffset = new Vector3(-0.025f, 0.05f, 0);

    /// <summary>
    /// Stars created so far; the list only grows, and extra stars are disabled rather than
    /// destroyed.
    /// </summary>
    List<UISprite> weaponGroupLevelStars = new List<UISprite>();

    private WeaponGroupUpEnhancement weaponGroupEnhancement;

    public ItemTypeEnum ItemType {
        get { return itemType; }
    }

    public void Initialize(StoreItemBase item, Action onItemPurchased) {
        // Callbacks are hooked only on the first call, so repeated Initialize calls keep the same
        // handlers.
        if(!isOneTimeInitDone) {
            isOneTimeInitDone = true;

            onSelect = OnSelect;
            onClick = OnClick;
        }

        this.onItemPurchased = onItemPurchased;

        purchasedByPlayer = new bool[RRGameMode.Current.Players.Count];
        displayedItem = item;
        if(item != null) {
            weaponGroupEnhancement = item.GetComponent<WeaponGroupUpEnhancement>();
            itemNameLabel.text = item.ItemName;
            itemDescription.text = item.Description;
            itemIcon.Set(item.Sprite);
            RRPlayer player = RRGameMode.Current.Players[0];
            // The shown price is player 0's price, even when other players may be charged
            // differently at purchase.
            itemCostLabel.text = string.Format(cashAmountFormatText.Value, item.GetPriceForPlayer(player));

            lockedParent.gameObject.SetActive(false);
            unlockedParent.gameObject.SetActive(true);
            IsInteractive = true;
            emptyWeaponLevelSprite.enabled = false;
            fullWeaponLevelSprite.enabled = false;
        }
        else {
            lockedParent.gameObject.SetActive(true);
            unlockedParent.gameObject.SetActive(false);
            IsInteractive = false;
        }
    }
    public void RefreshSelectionAppearance(int playerIndex) {
        if (playerIndex < 0 || playerIndex >= RRGameMode.Current.Players.Count) {
            return;
        }

        // An owned item shows only the owned indicator; the can't-afford indicator is updated only
        // while the item is not owned.
        if (purchasedByPlayer[playerIndex]) {
            selectionInfo[playerIndex].alreadyOwnedIndicatorParent.SetActive(true);
        }
        else {
            selectionInfo[playerIndex].alreadyOwnedIndicatorParent.SetActive(false);

            RRPlayer player = RRGameMode.Current.Players[playerIndex];
            bool canAfford = displayedItem.CanPlayerAfford(player);
            selectionInfo[playerIndex].cantAffordIndicatorParent.SetActive(!canAfford);
        }

        // With a single player the whole card is tinted when it can't be bought, whether for cost
        // or ownership, and reset to white otherwise.
        if(RRGameMode.Current.Players.Count == 1) {
            bool canAfford = displayedItem.CanPlayerAfford(RRGameMode.Current.Players[0]);
            if(!canAfford || purchasedByPlayer[0]) {
                unlockedParent.GetComponent<UISprite>().color = singlePlayerCantAffordColor;
            }
            else {
                unlockedParent.GetComponent<UISprite>().color = Color.white;
            }
        }

        if (weaponGroupEnhancement != null) {
            DisplayWeaponGroupLevel(weaponGroupEnhancement);
        }
        else {
            for (int i = 0; i < weaponGroupLevelStars.Count; i++) {
                weaponGroupLevelStars[i].enabled = false;
            }
        }
    }
    /// <summary>
    /// Draws maxLevel + 1 stars: empty ones first, then full ones. Example: stored level 0 and max
    /// 3 give currentLevel 1, so stars 0 and 1 are empty and stars 2 and 3 are full.
    /// </summary>
    private void DisplayWeaponGroupLevel(WeaponGroupUpEnhancement weaponGroup) {
        PlayerStats stats = RRGameMode.Current.Players[0].stats;
        // The level is read from player 0 only.
        int currentLevel = stats.GetLevelValueForWeaponGroup(weaponGroup.weaponGroupToEnhance) + 1;
        int maxLevel = weaponGroup.MaxAllowedAmountOfEnhancement;

        // Once the level passes the maximum it is clamped there and the item counts as owned by
        // every player, so it can't be bought again.
        if (currentLevel > maxLevel) {
            currentLevel = maxLevel;
            for (int i = 0; i < purchasedByPlayer.Length; i++) {
                purchasedByPlayer[i] = true;
            }
        }

        int weaponGroupLevelStarCount = weaponGroupLevelStars.Count;
        // Creates stars until there are maxLevel + 1 of them; each new star sits one star width
        // further left of the icon's top-right corner than the one before.
        for (int i = weaponGroupLevelStarCount; i <= maxLevel; i++) {
            UISprite star = UISprite.Instantiate(emptyWeaponLevelSprite);
            star.transform.parent = itemIcon.transform;
            star.transform.localPosition = new Vector3((itemIcon.width / 2) - (emptyWeaponLevelSprite.width / 2) - (weaponGroupLevelStarCount * emptyWeaponLevelSprite.width),
                (itemIcon.height / 2) - (emptyWeaponLevelSprite.height / 2), 0);
            star.transform.localRotation = Quaternion.identity;
            star.transform.localScale = Vector3.one;
            // The pre-increment makes the name one-based and advances the count used for the next
            // star's position.
            star.name = "Level " + ++weaponGroupLevelStarCount + " Indicator";
            weaponGroupLevelStars.Add(star);
        }

        int emptyStarsToDraw = maxLevel - currentLevel;
        for (int i = 0; i < emptyStarsToDraw; i++) {
            weaponGroupLevelStars[i].enabled = true;
            weaponGroupLevelStars[i].spriteName = emptyWeaponLevelSprite.spriteName;
        }

        int fullStarsStartIndex = emptyStarsToDraw;
        for (int i = 0; i <= currentLevel; i++) {
            weaponGroupLevelStars[fullStarsStartIndex + i].enabled = true;
            weaponGroupLevelStars[fullStarsStartIndex + i].spriteName = fullWeaponLevelSprite.spriteName;
        }

        // Stars past the maxLevel + 1 in use, left over from an item with a higher maximum, are
        // hidden.
        fullStarsStartIndex += maxLevel + 1;
        for (int i = fullStarsStartIndex; i < weaponGroupLevelStarCount; i++) {
            weaponGroupLevelStars[i].enabled = false;
        }
    }
    private void OnSelect(bool isSelected, int playerIndex) {
        bool atLeastOnePlayerSelected = false;
        // The icon and description swap depends on whether any player is still selecting this
        // slot, not only the player whose selection just changed.
        for (int i = 0; i < playerStates.Length; i++) {
            atLeastOnePlayerSelected |= playerStates[i].isSelected;
        }

        if (atLeastOnePlayerSelected) {
            itemIconAnimator.GoToState(GUIAnimator.State.Hide);
            itemDescriptionAnimator.GoToState(GUIAnimator.State.Show);
        }
        else {
            itemIconAnimator.GoToState(GUIAnimator.State.Show);
            itemDescriptionAnimator.GoToState(GUIAnimator.State.Hide);
        }

        if (isSelected) {
            RefreshSelectionAppearance(playerIndex);
        }
    }
    private void OnClick(int playerIndex) {
        RRPlayer player = RRGameMode.Current.Players[playerIndex];
        // The checks run in order: owned, then affordable and allowed to buy, otherwise a
        // can't-afford response.
        if (purchasedByPlayer[playerIndex]) {
            selectionInfo[playerIndex].animator.PlayAnimation(alreadyOwnedAnimation);
            GUIManager.PlayGUISound(alreadyOwnedSound);
        }
        else if (displayedItem.CanPlayerAfford(player) && displayedItem.CanPlayerBuy(player)) {
            // The price is read before the item is added so the popup shows what was charged.
            int price = displayedItem.GetPriceForPlayer(player);
            // Marked owned before AddItemToPlayer and the purchase callback, so the refresh that
            // callback triggers already shows the item as owned.
            purchasedByPlayer[playerIndex] = true;
            displayedItem.AddItemToPlayer(player);
            onItemPurchased();

            selectionInfo[playerIndex].animator.PlayAnimation(purchasedAnimation);
            GUIManager.PlayGUISound(purchasedSound);
            player.rrHUD.UpdateCashDisplay(false);

            // A red negative amount floats up from this player's money label in the store menu.
            PopupNumber.CreateNewPopup(GUIManager.StoreMenu.PlayerRegions[playerIndex].playerCurrencyDisplay.MoneyLabel.transform.position + animatedCashLabelOffset, "-" + price.ToString(), Color.red, false);
        }
        else {
            selectionInfo[playerIndex].animator.PlayAnimation(cantAffordAnimation);
            GUIManager.PlayGUISound(cantAffordSound);
        }
    }
}
