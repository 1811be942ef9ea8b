/*
 * Bike selection menu that drives one join region per player. Show opens the popup and actuates
 * each region with its index, Update refreshes enabled regions while the menu is enabled, and hide
 * completion deactuates them all. StartGame creates each region's player before hiding, and Quit
 * drops the callback passed to Show before hiding.
 */
using UnityEngine;

public class BikeSelectionMenu : GUIMenu
{
	[SerializeField]
	GUIPlayerJoinRegion[] playerRegions;

	#region Multiplayer Support

	protected override void Update()
	{
		base.Update();
		if (!enabled)
			return;
		for (int i = 0; i < playerRegions.Length; i++)
			if (playerRegions[i].enabled)
				playerRegions[i].UpdateState();
	}

	#endregion

	public void Show(System.Action onHide)
	{
		ShowInternal(onHide, GUIPopup.SystemInputOnly, false);
		for (int i = 0; i < playerRegions.Length; i++)
			playerRegions[i].RRActuatePlayerJoin(i, playerRegions);
	}

	#region Hide Functionality

	protected override void GUIPopupHideCompleted()
	{
		base.GUIPopupHideCompleted();
		for (int i = 0; i < playerRegions.Length; i++)
			playerRegions[i].RRDeactuatePlayerJoin();
	}

	public void StartGame()
	{
		for (int i = 0; i < playerRegions.Length; i++)
			playerRegions[i].CreatePlayer();
		HideGUIPopup(false);
	}

	public void Quit()
	{
		onHideCallback = null;
		HideGUIPopup(false);
		RRGameMode.Current.PlayerQuit();
	}

	/// <summary>
	/// A back press from any player is routed to the first region.
	/// </summary>
	protected override void BackClicked(int playerIndex)
	{
		playerRegions[0].BackClicked();
	}

	#endregion
}
