using System.Collections.Generic;
using UnityEngine;
using System;
using BradaNo.Tools;

/// <summary>
/// Displays a number of page indicators indicating how many pages the player can scroll through, and the current page index.
/// I.e. in the case of a bike page, the pagination would show five page indicators, one for each of the different bikes the player can scroll through.
/// </summary>
public class GUIPagination : MonoBehaviour
{
	/// <summary>
	/// The template "GUIPaginationPageIndicator" that will be used to indicate the number of pages and which page we are currently on.
	/// </summary>
	[Tooltip("The template \"GUIPaginationPageIndicator\" that will be used to indicate the number of pages and which page we are currently on.")]
	[SerializeField]
	GUIPaginationPageIndicator pageIndicatorTemplate;
	/// <summary>
	/// An optional interactable that triggers a "previous page" action.
	/// </summary>
	[Tooltip("An optional interactable that triggers a \"previous page\" action.")]
	[SerializeField]
	GUIInteractable goLeftButton;
	public GUIInteractable LeftButton { get { return goLeftButton; } }

	/// <summary>
	/// An optional interactable that triggers a "next page" action.
	/// </summary>
	[Tooltip("An optional interactable that triggers a \"next page\" action.")]
	[SerializeField]
	GUIInteractable goRightButton;
	public GUIInteractable RightButton { get { return goRightButton; } }

	// displayed at center of pagination widget
	[SerializeField]
	UIGrid pageIndicatorGrid;
	[SerializeField]
	UIWidget contentWidget;

	// List of current page indicator GUI entries.
	readonly List<GUIPaginationPageIndicator> currentPageIndicators = new List<GUIPaginationPageIndicator>(10);
	GameObjectPool<GUIPaginationPageIndicator> pageIndicatorPool;

	public int currentPageIndex;

	bool isInitialized;

	void Awake()
	{
		// Stays enabled only if Initialize already ran before Awake; otherwise the component
		// starts disabled.
		enabled &= isInitialized;
	}

	/// <summary>
	/// Initializes the pagination for the provided number of pages.
	/// </summary>
	public void Initialize(int currentPage, int numTotalPages, int playerIndex, bool allowSystemInput, Action<int> onPageSelected, Action<int> onLeftClicked, Action<int> onRightClicked)
	{
		// Lazy-init pool
		if (!isInitialized)
		{
			// The pool is created once; later calls reuse it.
			isInitialized = true;
			pageIndicatorPool = new GameObjectPool<GUIPaginationPageIndicator>(pageIndicatorTemplate, 10, 10);
		}

		// Set interactibility of back/forward buttons
		for (int i = 0; i < goLeftButton.playerStates.Length; i++)
			goLeftButton.playerStates[i].isAllowed = i == playerIndex;
		for (int i = 0; i < goRightButton.playerStates.Length; i++)
			goRightButton.playerStates[i].isAllowed = i == playerIndex;

		// Populate pagination with enough entries to point out each page
		currentPageIndicators.Clear();
		pageIndicatorPool.RecycleAll();
		currentPageIndex = currentPage;
		for (int i = 0; i < numTotalPages; i++)
		{
			// Get a clean GUIPaginationPageIndicator
			// (the pageIndex data is not recycleable, so we have to re-initialize each time -- we might as well reset states that we're going to set anyways, too)
			// Also have to manage our own actives, since the GUIPaginationPageIndicator doesn't handle activity toggling unless they're enabled in a parent widget (which they're not).
			var pageIndicator = pageIndicatorPool.GetFree();
			currentPageIndicators.Add(pageIndicator);
			// Keeps only the first four characters before appending, so a reused indicator is
			// renamed rather than gathering suffixes. The name must have at least four characters.
			pageIndicator.name = pageIndicator.name.Substring(0, 4) + "Page Indicator " + i; // All the cloned components are named "(Clone) Page Indicator #X", just give it number so that we can see them all in the editor.
			pageIndicator.gameObject.SetActive(true);
			// If currentPage lies outside 0..numTotalPages-1, no indicator starts selected.
			bool isSelected = i == currentPage;
			// Every indicator starts unlocked; locks are applied afterwards through
			// SetIndicatorLocked.
			bool isLocked = false;
			for (int j = 0; j < pageIndicator.playerStates.Length; j++)
				pageIndicator.playerStates[j].isAllowed = j == playerIndex;
			// Must come after the per-player loop, which also writes slot 4.
			pageIndicator.playerStates[4].isAllowed = allowSystemInput;
			pageIndicator.Initialize(i, onPageSelected, isSelected, isLocked);
		}
		// The grid is repositioned once, after all indicators are active.
		pageIndicatorGrid.Reposition();

		// The index of each page indicator is sent directly back to us via the client-provided "onPageSelected" callback method.
		goLeftButton.onClick = onLeftClicked;
		goRightButton.onClick = onRightClicked;
		goLeftButton.playerStates[4].isAllowed = allowSystemInput;
		goRightButton.playerStates[4].isAllowed = allowSystemInput;
	}

	/// <summary>
	/// The client should call this in their "onPageSelected" handler to ensure that the new paginated skin pops.
	/// Useful in the scenario where the client wants to pop the skin on forward/back clicked as well, i.e. in BikeStorePopup.
	/// </summary>
	public void SetCurrentPage(int newPage)
	{
		// Selecting the current page does nothing. Both the old and new index must be valid
		// positions in currentPageIndicators, or the indexing throws.
		if (newPage != currentPageIndex)
		{
			int oldIndex = currentPageIndex;
			currentPageIndex = newPage;
			currentPageIndicators[oldIndex].SetIsSelected(false);
			currentPageIndicators[newPage].SetIsSelected(true);
		}
	}

	/// <summary>
	/// Sets whether the page specified by index should appear locked in the GUI.
	/// </summary>
	public void SetIndicatorLocked(int index, bool isLocked)
	{
		if (index < 0 || index >= currentPageIndicators.Count)
		{
			Debug.LogErrorFormat(this, "Index {0} is out of range ([0, {1}])", index, currentPageIndicators.Count - 1);
			return;
		}
		// While all riders are unlocked, lock state is never changed here.
		if (RRDebug.UnlockAllRiders)
			return;
		currentPageIndicators[index].SetIsLocked(isLocked);
	}

	public void SetInteractive(bool isInteractive)
	{
		// At 0.2 alpha the widget looks dimmed; disabling stops its Update as well.
		contentWidget.alpha = isInteractive ? 1f : 0.2f;
		enabled = isInteractive;
		goLeftButton.IsInteractive = isInteractive;
		goRightButton.IsInteractive = isInteractive;
		for (int i = 0; i < currentPageIndicators.Count; i++)
			currentPageIndicators[i].IsInteractive = isInteractive;
	}
}
