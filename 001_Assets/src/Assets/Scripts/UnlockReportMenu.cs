/*
 * Shows recently unlocked items as a horizontal strip, one item per page, which the player moves
 * through with arrow buttons or nav-bar tabs. Show reads the tracker's recently unlocked list,
 * builds the nav buttons, lays pooled item widgets side by side and plays a sound for the first
 * item. Paging slides the grid with a tween. canClickArrows blocks further paging until the
 * tween's finish callback re-enables it and refreshes the arrows. Hiding returns every pooled
 * widget.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System.Collections.ObjectModel;
using System.Collections.Generic;

public class UnlockReportMenu : GUIMenu
{
	[SerializeField]
	private GUIInteractable leftArrowButton;
	[SerializeField]
	private GUIInteractable rightArrowButton;
	[SerializeField]
	private GUIUnlockedItem unlockedItemTemplate;
	[SerializeField]
	private AudioSource unlockAudioSource;
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private TweenPosition gridTweener;
	[SerializeField]
	private UILabel subtitleLabel;
	[SerializeField]
	private LocalizedString subtitleText;
	[SerializeField]
	private AudioClip bikeNoise;
	[SerializeField]
	private AudioClip riderNoise;
	[SerializeField]
	private AudioClip weaponNoise;
	/// <summary>
	/// Pool of item widgets, created with a starting size of 4. All of them are recycled once
	/// hiding completes.
	/// </summary>
	private GameObjectPool<GUIUnlockedItem> objPool;
	private int numUnlocksToShow;
	private int currentUnlockIndex;
	/// <summary>
	/// One flag per unlock. A flag is set once its sound has played on a right-arrow visit, so
	/// going back to that item does not play the sound again.
	/// </summary>
	private List<bool> noiseMade;
	private ReadOnlyCollection<IUnlockable> unlockedList;

	/// <summary>
	/// False while the grid tween runs. Arrow clicks clear it, and it is restored by the tween's
	/// finish callback, or by UpdateGridPosition when the grid does not need to move.
	/// </summary>
	private bool canClickArrows = true;

	protected override void AttemptInitializeGUIPopup()
	{
		objPool = new GameObjectPool<GUIUnlockedItem>(unlockedItemTemplate, 4);

		// Registered once here, so every finished slide re-enables paging and updates which arrows
		// can be used.
		gridTweener.AddOnFinished(()=> {
			canClickArrows = true;
			RefreshButtonStates();
		});
		leftArrowButton.onClick = LeftArrowClicked;
		rightArrowButton.onClick = RightArrowClicked;
		base.AttemptInitializeGUIPopup();
	}

	/// <summary>
	/// <para>Shows the unlock report menu if there are unlocks to show</para>
	/// <para>Otherwise it calls onHide and does not show the menu</para>
	/// </summary>
	/// <param name="onHide"></param>
	public void Show(System.Action onHide, bool closePreviousWindow = true)
	{
		UnlockablesTracker tracker = Manager<RROverseer>.Instance.UnlockablesTracker;

		// If there are no unlocks to show, just hide immediately
		if (tracker.RecentlyUnlocked.Count == 0)
		{
			onHide();
			return;
		}
		else if (tracker.RecentlyUnlocked.Count == 1)
		{
			// If we only have 1 unlock now, use the DoneButton instead of left/right to go through
			navBarButtons = new GUINavBar.NavType[]{ GUINavBar.NavType.Done };
		}
		else
		{
			// With several unlocks, previous and next buttons are added. Their tab handlers
			// forward to the arrow methods, so they obey the same paging lock.
			navBarButtons = new GUINavBar.NavType[]{ GUINavBar.NavType.Done, GUINavBar.NavType.Previous_Instruction, GUINavBar.NavType.Next_Instruction };
		}

		navButtonData = new GUINavBar.ButtonData[ navBarButtons.Length ];
		// Maps each nav type to a style name and a handler. For this menu only the Done, previous
		// and next cases are reached.
		for (int i = 0; i < navBarButtons.Length; i++)
		{
			GUINavBar.NavType button = navBarButtons[i];
			navButtonData[i].navType = button;
			switch( button )
			{
			case GUINavBar.NavType.Back:
			case GUINavBar.NavType.Cancel_Instruction:
			case GUINavBar.NavType.Leave_Game:
				navButtonData[i] = new GUINavBar.ButtonData(button, "Negative", BackClicked);
				break;
			case GUINavBar.NavType.Continue:
			case GUINavBar.NavType.Select_Instruction:
			case GUINavBar.NavType.Toggle_Instruction:
				navButtonData[i] = new GUINavBar.ButtonData(button, "Affirmative", ContinueClicked);
				break;
			case GUINavBar.NavType.Retry:
			case GUINavBar.NavType.RestoreDefaults_Instruction:
				navButtonData[i] = new GUINavBar.ButtonData(button, "SecondaryNegative", RetryClicked);
				break;			
			case GUINavBar.NavType.Done:
			case GUINavBar.NavType.Skip:
				navButtonData[i] = new GUINavBar.ButtonData(button, "SecondaryAffirmative", DoneClicked);
				break;			
			case GUINavBar.NavType.TabLeft_Instruction: 
			case GUINavBar.NavType.Previous_Instruction:
				navButtonData[i] = new GUINavBar.ButtonData(button, "LeftTab", LeftTabClicked);
				break;			
			case GUINavBar.NavType.TabRight_Instruction:
			case GUINavBar.NavType.Next_Instruction:
				navButtonData[i] = new GUINavBar.ButtonData(button, "RightTab", RightTabClicked);
				break;			
			default:
				PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", button.GetType(), button);
				break;
			}
		}

		ShowInternalWithOption(onHide, SystemInputOnly, false, closePreviousWindow);
		
		ReadOnlyCollection<IUnlockable> newUnlockablesList = Manager<RROverseer>.Instance.UnlockablesTracker.RecentlyUnlocked;

		numUnlocksToShow = newUnlockablesList.Count;
		noiseMade = new List<bool>(numUnlocksToShow);
		unlockedList = newUnlockablesList;

		subtitleLabel.text = string.Format(subtitleText.Value, numUnlocksToShow);
		
		for (int i = 0; i < newUnlockablesList.Count; i++)
		{
			GUIUnlockedItem newUnlockedItem = objPool.GetFree();
			noiseMade.Add(false);
			newUnlockedItem.name = string.Format("Unlocked Item {0} - {1}", i, newUnlockablesList[i].ItemName);
			newUnlockedItem.Initialize(newUnlockablesList[i]);
			// Item i sits i cell widths to the right, and UpdateGridPosition moves the grid i
			// widths to the left, so the current item lands at the origin. For example, with a
			// cell width of 300, item 2 sits at x=600 and the grid moves to x=-600.
			newUnlockedItem.transform.localPosition = i * grid.cellWidth * Vector3.right;
						
		}

		currentUnlockIndex = 0;
		canClickArrows = true;
		UpdateGridPosition(currentUnlockIndex, grid, gridTweener);

		// Later checks win. An unlock that matches none of these types keeps whatever clip the
		// audio source last had.
		if(unlockedList[currentUnlockIndex] is GarageRider || unlockedList[currentUnlockIndex] is OnlineRider)
		{
			unlockAudioSource.clip = riderNoise;
		}
		if(unlockedList[currentUnlockIndex] is OnlineWeapon)
		{
			unlockAudioSource.clip = weaponNoise;
		}
		if(unlockedList[currentUnlockIndex] is GarageBike || unlockedList[currentUnlockIndex] is OnlineBike)
		{
			unlockAudioSource.clip = bikeNoise;
		}

		unlockAudioSource.Play();
		RefreshButtonStates();
	}

	public override void HideGUIPopup (bool fast = false)
	{
		base.HideGUIPopup (fast);
	}
	protected override void GUIPopupHideCompleted ()
	{
		base.GUIPopupHideCompleted ();
		// Returns all item widgets to the pool, so the next Show lays out only the new unlocks.
		objPool.RecycleAll();
	}

	private void UpdateGridPosition(int positionIndex, UIGrid grid, TweenPosition tweener)
	{
		// If the grid is already at the target (on the first show, or after a clamped click at
		// either end), no tween runs and its finish callback would never fire. Paging is
		// re-enabled here in that case.
		Vector3 newPos = (positionIndex * grid.cellWidth )* Vector3.left;

		if (grid.transform.localPosition == newPos)
		{
			canClickArrows = true;
			return;
		}

		tweener.from = grid.transform.localPosition;
		tweener.to = newPos;
		tweener.ResetToBeginning();
		tweener.PlayForward();
	}

	/// <summary>
	/// Left is unusable on the first item and right on the last. With a single unlock, both are
	/// off.
	/// </summary>
	private void RefreshButtonStates()
	{
		leftArrowButton.IsInteractive = true;
		rightArrowButton.IsInteractive = true;
		if (currentUnlockIndex == 0)
		{
			leftArrowButton.IsInteractive = false; 
		}
		if (currentUnlockIndex == numUnlocksToShow - 1)
		{
			rightArrowButton.IsInteractive = false;
		}
	}
	private void DoneButtonClicked(int playerIndex)
	{
		HideGUIPopup(false);
	}
	protected override void LeftTabClicked(int playerIndex)
	{
		LeftArrowClicked(playerIndex);
	}
	
	protected override void DoneClicked(int playerIndex)
	{
		HideGUIPopup(false);
	}
	
	protected override void RightTabClicked(int playerindex)
	{
		RightArrowClicked(playerindex);
	}

	private void LeftArrowClicked(int playerIndex)
	{
		if (!canClickArrows)
			return;

		// Clamped at 0. Clicking left on the first item only re-runs UpdateGridPosition, which
		// re-enables paging straight away.
		currentUnlockIndex--;
		if (currentUnlockIndex < 0)
		{
			currentUnlockIndex = 0;
		}
		canClickArrows = false;
		UpdateGridPosition(currentUnlockIndex, grid, gridTweener);
	}

	private void RightArrowClicked(int playerIndex)
	{
		if (!canClickArrows)
			return;
		
		currentUnlockIndex++;
		// Clamped to the last index. For example, with 3 unlocks, a right click at index 2 stays
		// at index 2.
		if(currentUnlockIndex > numUnlocksToShow - 1)
		{
			currentUnlockIndex = numUnlocksToShow - 1;
		}

		// Only the first right-arrow arrival at an item plays its sound.
		if (!noiseMade[currentUnlockIndex])
		{
			if(unlockedList[currentUnlockIndex] is GarageRider || unlockedList[currentUnlockIndex] is OnlineRider)
			{
				unlockAudioSource.clip = riderNoise;
			}
			if(unlockedList[currentUnlockIndex] is OnlineWeapon)
			{
				unlockAudioSource.clip = weaponNoise;
			}
			if(unlockedList[currentUnlockIndex] is GarageBike || unlockedList[currentUnlockIndex] is OnlineBike)
			{
				unlockAudioSource.clip = bikeNoise;
			}
			
			unlockAudioSource.Play();
		}
		
		noiseMade[currentUnlockIndex] = true;
		canClickArrows = false;
		UpdateGridPosition(currentUnlockIndex, grid, gridTweener);
	}
}
