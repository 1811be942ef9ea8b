/*
 * Shows the end-of-run results popup. Show opens it, builds one row per result type listed in the
 * current game data, and picks the title from how the playthrough ended. Rows are pooled clones of
 * a template entry: the pool grows as needed, surplus rows are hidden, and the rows are laid out
 * in a grid sized from the template. A context-menu action fills every result type for an editor
 * preview. isShowing is set on show and cleared once hiding completes.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using BradaNo.Tools;
using UnityEngine;

public class PlaythroughResultsMenu : GUIMenu {

	[SerializeField] private UIGrid resultsGrid = null;
	[SerializeField] private GUIPlaythroughResultEntry templateEntry = null;
	[SerializeField] private UILabel titleLabel = null;

	[Header("Localized Strings")]
	[SerializeField] private LocalizedString winText;
	[SerializeField] private LocalizedString diedText;
	[SerializeField] private LocalizedString defaultText;

	/// <summary>
	/// Serialized, so clones created in the editor stay referenced after the object is saved and
	/// reloaded.
	/// </summary>
	[SerializeField][HideInInspector] private List<GUIPlaythroughResultEntry> instantiatedEntries = null;
	public bool isShowing = false;

	public void Show(Action onHide) {
		base.ShowInternal(onHide, GUIPopup.SystemInputOnly, false);
		var entryTypes = RRGameMode.Current.GameData.PlaythroughResultsEntries;

		this.Initialize(entryTypes);

		if (RRGameMode.Current.PlaythroughStatus == RRGameMode.Status.Completed) {
			this.titleLabel.text = this.winText.Value;
		}
		else if (RRGameMode.Current.PlaythroughStatus == RRGameMode.Status.FailedDied) {
			this.titleLabel.text = this.diedText.Value;
		}
		else {
			this.titleLabel.text = this.defaultText.Value;
		}

		this.isShowing = true;
	}

	[ContextMenu("Show Dummy Data")]
	public void InitializeDummyData() {
		var entryTypes = (GameModeDataContainer.PlaythroughResultType[])Enum.GetValues(typeof(GameModeDataContainer.PlaythroughResultType));
		this.Initialize(entryTypes);
	}

	private void Initialize(IList<GameModeDataContainer.PlaythroughResultType> entryTypes) {
		// Drops entries whose objects were destroyed, which Unity compares equal to null, before
		// the list is counted.
		this.instantiatedEntries.RemoveAll(e => e == null);

		// In edit mode every clone is removed with DestroyImmediate, which Unity requires outside
		// play mode, so each preview starts from fresh copies of the template.
		if (!Application.isPlaying) {
			for (int i = 0; i < this.instantiatedEntries.Count; i++) {
				DestroyImmediate(this.instantiatedEntries[i].gameObject);
			}
			this.instantiatedEntries.Clear();
		}

		// Example: with 2 pooled entries and 6 types, 4 clones are made under the template's
		// parent. With 5 entries and 3 types, entries 3 and 4 are hidden by the loop below.
		while (this.instantiatedEntries.Count < entryTypes.Count) {
			var newEntry = Instantiate(this.templateEntry);
			this.templateEntry.transform.parent.AddChild(newEntry.transform, true);
			this.instantiatedEntries.Add(newEntry);
		}

		for (int i = entryTypes.Count; i < this.instantiatedEntries.Count; i++) {
			this.instantiatedEntries[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < entryTypes.Count; i++) {
			var entry = this.instantiatedEntries[i];
			var resultType = entryTypes[i];
			entry.name = $"Playthrough Results Entry {i} - {resultType}";

			entry.Initialize(resultType);
			entry.gameObject.SetActive(true);
		}

		// The template stays visible only in the editor, so it never shows as an extra row at
		// runtime.
		this.templateEntry.gameObject.SetActive(!Application.isPlaying);
		this.templateEntry.name = "00 - Results Entry Template";

		// Grid cells take the template's size, so every row must share the template's bounds.
		this.resultsGrid.cellWidth = this.templateEntry.Size.x;
		this.resultsGrid.cellHeight = this.templateEntry.Size.y;
		this.resultsGrid.Reposition();
	}

	protected override void ContinueClicked(int playerIndex) {
		base.HideGUIPopup(false);
	}

	protected override void GUIPopupHideCompleted() {
		base.GUIPopupHideCompleted();
		this.isShowing = false;
	}

}
