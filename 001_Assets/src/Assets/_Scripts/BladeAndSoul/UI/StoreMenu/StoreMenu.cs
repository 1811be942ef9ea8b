/*
 * Runs the store between rounds: Show decides how many slots are open, fills each from the item
 * generator matching its type, and prepares each player's region, tooltip and done button. Each
 * player marks themselves done with the secondary affirmative action, which also blocks their
 * input; once all current players are done, Update hides the menu after a short delay. Purchases
 * in any slot call RefreshPlayerRegions, which redraws every slot for every player plus the
 * currency, stats and purchased-item displays. Tooltips taken in Show are returned to the pool
 * when the hide completes.
 */
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Input;
using UnityEngine;
using XInputDotNetPure;

public class StoreMenu : GUIMenu {
    [System.Serializable]
    public struct PlayerRegion {
        public PlayerCurrencyDisplay playerCurrencyDisplay;
        public PlayerStatsDisplay playerStatsDisplay;
        public Transform purchasedItemsParent;
        public GUINavButton doneNavButton;
        public GUIAnimator doneIndicator;

        [System.NonSerializedAttribute]
        public GUIPurchasedItem[] purchasedItems;
        [System.NonSerializedAttribute]
        public GUITooltip tooltip;
        [System.NonSerializedAttribute]
        public bool isDone;
    }

    [SerializeField]
    private Transform storeItemsParent;
    [SerializeField]
    private PlayerRegion[] playerRegions;
    [SerializeField]
    private AudioClip doneSelectionSound;

    public GameObject floatingNumberPrefab;

    private GUIStoreItem[] storeItems;

    public bool isShowing;

    /// <summary>
    /// The slots opened by the last Show; slots after them are locked.
    /// </summary>
    private List<GUIStoreItem> activeStoreItems = new List<GUIStoreItem>(12);

    public PlayerRegion[] PlayerRegions {
        get { return playerRegions; }
    }

    protected override void Update() {
        base.Update();

        if (!enabled) {
            return;
        }

        // Selection states are indexed by player, with null entries for unused player slots.
        var selections = GUIInputManager.CurrentSelectionLayer.playerStates;
        for (int i = 0; i < selections.Length; i++) {
            if (selections[i] == null) {
                continue;
            }

            // The action toggles done: becoming done blocks that player's menu input, and undoing
            // it restores input.
            if (selections[i].input.actions.SecondaryAffirmative.Pressed) {
                if (!playerRegions[i].isDone) {
                    playerRegions[i].isDone = true;
                    playerRegions[i].doneIndicator.GoToState(GUIAnimator.State.Show);
                    GUIManager.PlayGUISound(doneSelectionSound);

                    selections[i].allowInput = false;
                }
                else {
                    playerRegions[i].isDone = false;
                    playerRegions[i].doneIndicator.GoToState(GUIAnimator.State.Hide);

                    selections[i].allowInput = true;
                }
            }
        }

        bool canExit = true;
        var players = RRGameMode.Current.Players;
        // Starts true, so with no players the menu exits straight away.
        for (int i = 0; i < players.Count; i++) {
            canExit &= playerRegions[i].isDone;
        }

        if (canExit) {
            SetInteractive(false);

            // The delay lets the done indicator show before the hide starts.
            MonoBehaviourProxy.ExecuteAfterDelay(0.5f, () => {
                HideGUIPopup(false);
            });
        }
    }

    protected override void AttemptInitializeGUIPopup() {
        base.AttemptInitializeGUIPopup();

        // Store slots are collected including inactive children, in hierarchy order, which sets
        // which slots stay open in Show.
        storeItems = storeItemsParent.GetComponentsInChildren<GUIStoreItem>(true);

        for (int i = 0; i < playerRegions.Length; i++) {
            playerRegions[i].playerCurrencyDisplay.Initialize(i);
            playerRegions[i].playerStatsDisplay.Initialize(i);
            playerRegions[i].purchasedItems = playerRegions[i].purchasedItemsParent.GetComponentsInChildren<GUIPurchasedItem>(true);
        }

        floatingNumberPrefab.SetActive(false);
    }
    public void Show(System.Action onHide) {
        int playerCount = RRGameMode.Current.Players.Count;
        bool[] growSidebarForPlayer = new bool[5];
        for (int i = 0; i < playerCount; i++) {
            growSidebarForPlayer[i] = true;
        }

        ShowInternal(onHide, growSidebarForPlayer, false);

        //Activate more store items depending on the 'hasAdditionalStoreItems' save flag
        int validStoreItemCount = storeItems.Length;
        if (SavedDataManager.CurrentProfileSave.hasAdditionalStoreItems == 0) {
            // Example with 12 slots: flag 0 opens 6, flag 1 opens 12 minus 3 = 9, and any other
            // value opens all 12.
            validStoreItemCount = Mathf.CeilToInt(validStoreItemCount / 2.0f);
        }
        else if (SavedDataManager.CurrentProfileSave.hasAdditionalStoreItems == 1) {
            validStoreItemCount -= Mathf.CeilToInt(0.25f * validStoreItemCount);
        }

        activeStoreItems.Clear();
        for (int i = 0; i < validStoreItemCount; i++) {
            activeStoreItems.Add(storeItems[i]);
        }

        for (int i = validStoreItemCount; i < storeItems.Length; i++) {
            // Slots past the open count are initialized with no item, which shows them locked and
            // non-interactive.
            storeItems[i].Initialize(null, RefreshPlayerRegions);
        }

        // Called before any slot asks it for an item.
        RROverseer.Instance.EnhancementStoreGenerator.Initialize();

        for (int i = 0; i < activeStoreItems.Count; i++) {
            var storeItem = activeStoreItems[i];

            StoreItemBase item = null;
            // With no players the item stays null and the slot is shown locked.
            if(RRGameMode.Current.Players.Count > 0) {
                RRPlayer player = RRGameMode.Current.Players[0];
                switch(storeItem.ItemType) {
                    case GUIStoreItem.ItemTypeEnum.Enhancement:
                        // Items are chosen for player 0 only, so every player sees the same stock.
                        item = RROverseer.Instance.EnhancementStoreGenerator.GetItemToPutInStore(player);
                        break;
                    case GUIStoreItem.ItemTypeEnum.InstantUse:
                        item = RROverseer.Instance.InstantUseItemStoreGenerator.GetItemToPutInStore(player);
                        break;
                    case GUIStoreItem.ItemTypeEnum.LotteryTicket:
                        item = RROverseer.Instance.InstantUseItemStoreGenerator.LotteryTicket;
                        break;
                    case GUIStoreItem.ItemTypeEnum.SmallHealthItem:
                        item = RROverseer.Instance.InstantUseItemStoreGenerator.SmallHealthItem;
                        break;
                    case GUIStoreItem.ItemTypeEnum.PlayerRespawn:
                        item = RROverseer.Instance.InstantUseItemStoreGenerator.GetItemToPutInStore(player);
                        break;
                    default:
                        PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", storeItem.ItemType.GetType(), storeItem.ItemType);
                        activeStoreItems.Remove(storeItem);
                        return;
                }
            }
            
            storeItem.Initialize(item, RefreshPlayerRegions);
        }

        var selections = GUIInputManager.CurrentSelectionLayer.playerStates;
        for (int i = 0; i < playerRegions.Length; i++) {
            playerRegions[i].isDone = false;
            playerRegions[i].doneIndicator.GoToState(GUIAnimator.State.Hide, true, true);
            
            // Each region takes one tooltip from the pool, shared by all its purchased-item slots
            // and recycled in GUIPopupHideCompleted.
            playerRegions[i].tooltip = GUIManager.TooltipPool.GetFree();

            for (int j = 0; j < playerRegions[i].purchasedItems.Length; j++) {
                playerRegions[i].purchasedItems[j].Initialize(i, j, playerRegions[i].tooltip, playerRegions[i].purchasedItems[2].selectionCollider);
            }

            // Only players with an active selection state get a done button, showing the binding
            // of their own input device.
            if (selections[i] != null) {
                var action = DallaLia.GUIInputActions.SecondaryAffirmativeDesc;
                var navType = GUINavBar.NavType.Done;
                GUINavBar.ButtonData navData = new GUINavBar.ButtonData(navType, action.saveKey, null);
                navData.inputSource = selections[i].input.source;
                navData.bindingDisplayInfo = selections[i].input.provider.GetDisplayInfo(action.saveKey);
                navData.isClickable = false;
                navData.isPressable = false;

                string doneLabel = I2.Loc.ScriptLocalization.GUI_Button.Done;
                playerRegions[i].doneNavButton.Show(doneLabel, ref navData);
            }
            else {
                playerRegions[i].doneNavButton.Hide();
            }
        }

        // Runs after every slot and purchased-item slot is initialized, since it reads them all.
        RefreshPlayerRegions();

        isShowing = true;
        
        // With a pending Steam invite the store hides as soon as it has shown, and the completed
        // hide then quits the player.
        if (MainMenuFindServerPopup.recievedSteamInvite) {
            HideGUIPopup(false);
        }
    }
    protected override void GUIPopupHideCompleted() {
        base.GUIPopupHideCompleted();

        for (int i = 0; i < playerRegions.Length; i++) {
            GUIManager.TooltipPool.Recycle(ref playerRegions[i].tooltip);
        }

        isShowing = false;

        if (MainMenuFindServerPopup.recievedSteamInvite) {
            RRGameMode.Current.PlayerQuit();
        }
    }
    private void RefreshPlayerRegions() {
        for (int i = 0; i < activeStoreItems.Count; i++) {
            // Covers player indexes One to Four; RefreshSelectionAppearance ignores indexes beyond
            // the current player count.
            for (int playerIndex = (int)PlayerIndex.One; playerIndex <= (int)PlayerIndex.Four; playerIndex++) {
                activeStoreItems[i].RefreshSelectionAppearance(playerIndex);
            }
        }

        for (int i = 0; i < playerRegions.Length; i++) {
            playerRegions[i].playerCurrencyDisplay.RefreshDisplay();
            playerRegions[i].playerStatsDisplay.RefreshDisplay();
            for(int j = 0; j < playerRegions[i].purchasedItems.Length; j++) {
                playerRegions[i].purchasedItems[j].RefreshDisplay();
            }
        }
    }

    protected override void BackClicked(int playerIndex) {
        // Back only clears a done mark and its indicator; it leaves the player's input flag as it
        // is.
        if (playerRegions[playerIndex].isDone) {
            playerRegions[playerIndex].isDone = false;
            playerRegions[playerIndex].doneIndicator.GoToState(GUIAnimator.State.Hide);
        }
    }
}
