/*
 * Runs the upgrades screen for the first player. On Show it initializes every GUIUpgradeItem child
 * with that player, a pooled tooltip, and RefreshDisplay as the purchase callback, so each
 * purchase refreshes the currency, stats, items and locks. Leaving saves the player's XP and
 * settles recent unlocks. If some upgrade can still be bought, the player may be asked to confirm
 * first. isAnimating blocks leaving while the show or hide transition runs.
 */
using UnityEngine;

public class UpgradesMenu : GUIMenu
{
	[SerializeField]
	private PlayerCurrencyDisplay playerCurrencyDisplay;
	[SerializeField]
	private PlayerStatsDisplay playerStatsDisplay;
	[SerializeField]
	private LocalizedString leaveConfirmationText; 
	[SerializeField]
	private LocalizedString leaveText; 
	[SerializeField]
	private LocalizedString stayText; 

	[SerializeField]
	private UpgradeLockControl[] locks;

	private GUIUpgradeItem[] guiUpgradeItems;

	private GUITooltip tooltip;

	public bool isShowing = false;
	private bool isAnimating = false;

	protected override void AttemptInitializeGUIPopup ()
	{
		base.AttemptInitializeGUIPopup();
		// Includes inactive children, so hidden items are also initialized and refreshed.
		guiUpgradeItems = GetComponentsInChildren<GUIUpgradeItem>(true);
	}

	public void Show(System.Action onHide)
	{
		isAnimating = true;
		bool[] buttons = new bool[5];
		buttons[0] = true;
		ShowInternal(onHide, buttons, false);
		playerCurrencyDisplay.Initialize(0);
		playerCurrencyDisplay.RefreshDisplay();
		playerStatsDisplay.Initialize(0);
		playerStatsDisplay.RefreshDisplay();

		// Taken from the shared pool here and returned when hiding completes.
		tooltip = GUIManager.TooltipPool.GetFree();

		RRPlayer player = RRGameMode.Current.Players[0];

		for (int i = 0; i < guiUpgradeItems.Length; i++)
		{ 
			guiUpgradeItems[i].InitializeItem(player, RefreshDisplay, tooltip);
		}

		RefreshDisplay();

		isShowing = true;
	}

	public override void HideGUIPopup(bool fast = false)
	{
		base.HideGUIPopup(fast);
		isAnimating = true;
		playerCurrencyDisplay.enabled = false;
	}

	protected override void GUIPopupHideCompleted ()
	{
		base.GUIPopupHideCompleted ();
		GUIManager.TooltipPool.Recycle(ref tooltip);
		isShowing = false;
		isAnimating = false;
	}

	protected override void GUIPopupShowCompleted ()
	{
		base.GUIPopupShowCompleted ();
		isAnimating = false;
	}

	void SaveAndLeaveMenu()
	{
		// Save upgrades when leaving
		SavedDataManager.CurrentProfileSave.amountOfXPAtDeath = RRGameMode.Current.Players[0].stats.currentXP;
		// The XP is written into the profile first, so the save includes the remaining XP.
		SavedDataManager.SaveCurrentProfileSaveAsync();

		// Recent unlocks are updated and then cleared before the menu hides.
		BradaNo.Tools.Manager<RROverseer>.Instance.UnlockablesTracker.UpdateRecentlyUnlocked();
		BradaNo.Tools.Manager<RROverseer>.Instance.UnlockablesTracker.ClearRecentlyUnlocked();

		HideGUIPopup(false);
	}

	public void RefreshDisplay(int playerIndex = 0)
	{
		playerCurrencyDisplay.RefreshDisplay();
		playerStatsDisplay.RefreshDisplay();
		for (int i = 0; i < guiUpgradeItems.Length; i++)
		{
			guiUpgradeItems[i].CheckForStateChange();
		}

		// Update the lock state
		for (int i = 0; i < locks.Length; i++)
		{
			locks[i].Refresh();
		}
	}

	protected override void DoneClicked(int playerIndex)
	{
		if (isAnimating)
		{
			return;
		}

		bool showConfirmation = false;
		for (int i = 0; i < guiUpgradeItems.Length; i++)
		{
			// Asks for confirmation only when some item could be bought right now: affordable, not
			// maxed, not locked and not disabled.
			if (guiUpgradeItems[i].CanAfford && !guiUpgradeItems[i].IsMaxed && !guiUpgradeItems[i].IsLocked && !guiUpgradeItems[i].IsDisabled)
			{
				showConfirmation = true;
				break;
			}
		}
		// Don't show the confirmation if we've turned on keeping xp
		if (showConfirmation && SavedDataManager.CurrentProfileSave.keepXPWhenRestartingRank == 0)
		{
			GUIManager.ConfirmationDialog.ShowWithChoice(playerIndex, leaveConfirmationText.Value, null, leaveText.Value, stayText.Value,
				(ConfirmationDialog.Response response)=>{
					if (response == ConfirmationDialog.Response.Affirmative)
					{
						SaveAndLeaveMenu();
					}
				});
		}
		else
		{
			SaveAndLeaveMenu();
		}
	}
}
