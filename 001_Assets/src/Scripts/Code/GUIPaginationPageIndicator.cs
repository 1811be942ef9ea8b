using System;
using BradaNo.Tools;
using UnityEngine;

/// <summary>
/// An individual page indicator that makes up part of a GUIPagination.
/// </summary>
public class GUIPaginationPageIndicator : GUIInteractable, IResetable
{
	[SerializeField]
	GameObject unlockedUnselectedParent;
	[SerializeField]
	GameObject unlockedSelectedParent;

	[SerializeField]
	GameObject lockedUnselectedParent;
	[SerializeField]
	GameObject lockedSelectedParent;

	/// <summary>
	/// Initializes the GUIPaginationPageIndicator with the page index that it indicates selection for.
	/// We need to do this because the GUIButton's playerID is the player that we want to map things to, so we need some other identifying number for the page indicator. 
	/// </summary>
	public void Initialize(int pageIndex, Action<int> onItemClick, bool isSelected = false, bool isLocked = false)
	{
		// The button's click receives a player index. OnClick turns that into this indicator's
		// page index.
		onClick = OnClick;
		this.pageIndex = pageIndex;
		this.onItemClick = onItemClick;
		this.isLocked = isLocked;
		SetIsSelected(isSelected);
	}

	/// <summary>
	/// Sets whether the page index that this page indicator indicates is locked.
	/// </summary>
	public void SetIsLocked(bool isLocked)
	{
		this.isLocked = isLocked;
		// Reapplies the current selection so that the locked visuals update.
		SetIsSelected(isSelected); // To update state.
	}

	/// <summary>
	/// Sets whether this page indicator is selected or not.
	/// </summary>
	public void SetIsSelected(bool isSelected)
	{
		// Exactly one of the four parents ends up active, one for each locked/selected
		// combination.
		this.isSelected = isSelected;
		// Update props.
		lockedUnselectedParent.SetActive(isLocked && !isSelected);
		lockedSelectedParent.SetActive(isLocked && isSelected);
		unlockedUnselectedParent.SetActive(!isLocked && !isSelected);
		unlockedSelectedParent.SetActive(!isLocked && isSelected);
	}

	/// <summary>
	/// Called when the page indicator is activated.
	/// </summary>
	void OnClick(int playerIndex)
	{
		// Clicking the page that is already selected raises nothing.
		if (!isSelected && onItemClick != null)
			onItemClick(pageIndex);
	}

	public void Reset()
	{
		if (!IsInitialized) // Ensure init before resetting events.
			Initialize();

		// Dropping both callbacks and deactivating means a reused indicator keeps no handlers from
		// its previous use.
		onClick = null;
		onItemClick = null;
		gameObject.SetActive(false);
	}

	// The index of the page that this pagination indicates.
	int pageIndex;
	// Whether the page that this pagination indicates is locked or not.
	bool isLocked;
	// Whether the page that this pagination indicates is currently the selected page.
	bool isSelected;

	Action<int> onItemClick;
}
