/*
 * Draws one quick-race mission row in a scroll list: its name, its best saved finish time, and a
 * trophy or lock icon, styled for the locked or unlocked state. Initialize stores the mission and
 * two callbacks and wires the row's button to them. RefreshState rereads the current profile save
 * and can be called again to update the row. Reset returns the pooled row to a hidden state with
 * no callbacks.
 */
using System;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class GUIQuickRaceListItem : GUIScrollViewItem {
	[Serializable]
	private class LabelStyle {
		public UILabel.Effect effect;
		public Color fontColor = Color.white;
		public Vector2 effectSize = Vector2.one;
	}

	[SerializeField] private LabelStyle unlockedStyle = null;
	[SerializeField] private LabelStyle lockedStyle = null;
	[SerializeField] private GUIInteractable missionButton = null;
	[SerializeField] private UILabel missionNameLabel = null;
	[SerializeField] private UISprite backgroundSprite = null;
	[SerializeField] private UISprite trophySprite = null;
	[SerializeField] private UILabel finishTimeLabel = null;
	[SerializeField] private UILabel globalRankLabel = null;

	[Header("Trophy Sprites")]
	[SerializeField] private SpriteReference lockSpriteReference = null;
	[SerializeField] private SpriteReference noTrophySpriteReference = null;
	[SerializeField] private SpriteReference goldTrophySpriteReference = null;
	[SerializeField] private SpriteReference silverTrophySpriteReference = null;
	[SerializeField] private SpriteReference bronzeTrophySpriteReference = null;

	private RaceResult bestRaceResult;
	private MissionReference missionReference;
	private Action<MissionReference> onItemSelect;
	private Action<MissionReference> onItemClick;

	[SerializeField] private Color highlightColor = Color.white;
	[SerializeField] private Color unhighlightColor = Color.gray;

	private bool IsLocked {
		get {
			// Trailer builds show every mission as unlocked, regardless of its lock condition.
			if (Manager<RROverseer>.Instance.isTrailerBuild) return false;
			// A mission with no lock condition counts as unlocked.
			return (missionReference.LockCondition != null) && (missionReference.LockCondition.IsLocked);
		}
	}

	public GUIInteractable MissionButton { get { return missionButton; } }

	public void Initialize(
		MissionReference missionReference,
		bool startsSelected,
		Action<MissionReference> onItemSelect,
		Action<MissionReference> onItemClick) {

		// A null mission would throw later when RefreshState reads its MissionID, so the row logs
		// an error and hides itself instead.
		if (missionReference == null) {
			PDLogger.LogErrorFormat(this, "Quick Race Entry '{0}' was given a null mission reference.", this.name);
			this.gameObject.SetActive(false);
			return;
		}

		this.missionReference = missionReference;

		this.onItemSelect = onItemSelect;
		this.onItemClick = onItemClick;
		this.missionButton.startsSelected = startsSelected;
		// Button events go through OnSelect and OnClick, which pass this row's mission to the
		// stored callbacks.
		this.missionButton.onSelect = this.OnSelect;
		this.missionButton.onClick = this.OnClick;

		this.missionNameLabel.text = missionReference.Name;
		this.RefreshState();
		this.gameObject.SetActive(true);
	}

	public void RefreshState() {
		var currentSave = SavedDataManager.CurrentProfileSave;
		// TryGetValue must assign its out argument, so bestRaceResult is overwritten on every
		// refresh rather than keeping an earlier value.
		currentSave.quickRaceResults.TryGetValue(this.missionReference.MissionID, out this.bestRaceResult);

		var playerTrophy = QuickRaceTrophy.None;
		if (this.bestRaceResult != null) {
			// The trophy follows the best finishing position; with no saved result it stays None.
			playerTrophy = TrophyUtility.GetTrophyFromPosition(this.bestRaceResult.finishPosition);
		}

		// Locked rows cannot be clicked, hide the time and rank labels, and show the lock icon
		// instead of a trophy.
		if (IsLocked) {
			this.missionButton.IsClickable = false;
			this.finishTimeLabel.enabled = false;
			this.globalRankLabel.enabled = false;
			this.missionNameLabel.color = lockedStyle.fontColor;
			this.missionNameLabel.effectStyle = lockedStyle.effect;
			this.missionNameLabel.effectDistance = lockedStyle.effectSize;
			this.trophySprite.Set(lockSpriteReference);
		}
		else {
			this.missionButton.IsClickable = true;
			this.finishTimeLabel.enabled = true;
			this.globalRankLabel.enabled = true;
			this.missionNameLabel.color = unlockedStyle.fontColor;
			this.missionNameLabel.effectStyle = unlockedStyle.effect;
			this.missionNameLabel.effectDistance = unlockedStyle.effectSize;
			// A mission never finished shows the "--:--:--" placeholder instead of a time.
			this.finishTimeLabel.text = this.bestRaceResult != null ? this.bestRaceResult.finishTime.SecondsToGUIString_Hundreths() : this.finishTimeLabel.text = "--:--:--";

			switch (playerTrophy) {
			case QuickRaceTrophy.None:
				this.trophySprite.Set(this.noTrophySpriteReference);
				break;
			case QuickRaceTrophy.Bronze:
				this.trophySprite.Set(this.bronzeTrophySpriteReference);
				break;
			case QuickRaceTrophy.Silver:
				this.trophySprite.Set(this.silverTrophySpriteReference);
				break;
			case QuickRaceTrophy.Gold:
				this.trophySprite.Set(this.goldTrophySpriteReference);
				break;
			// An unhandled trophy value logs an error and clears the sprite, rather than leaving
			// the previous icon.
			default:
				PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", playerTrophy.GetType(), playerTrophy);
				this.trophySprite.spriteName = string.Empty;
				break;
			}
		}
	}

	public override void SetInteractive(bool isInteractive) {
		this.missionButton.IsInteractive = isInteractive;
	}

	public override void Reset() {
		// The button is initialized first if it has not been yet, so the reset can run before any
		// other setup of this row.
		if (!missionButton.IsInitialized) {
			missionButton.Initialize();
		}

		base.Reset();
		this.gameObject.SetActive(false);
		// Clearing the callbacks keeps a pooled row from invoking a previous owner's handlers.
		this.onItemClick = null;
		this.onItemSelect = null;
	}

	private void OnSelect(bool isSelected, int playerIndex) {
		// The background colour tracks selection, and the select callback fires on both selection
		// and deselection, with this row's mission.
		this.backgroundSprite.color = isSelected ? highlightColor : unhighlightColor;

		this.onItemSelect?.Invoke(this.missionReference);

		this.onItemSelected(isSelected, playerIndex);
	}

	private void OnClick(int playerIndex) {
		this.onItemClick?.Invoke(this.missionReference);
	}

}
