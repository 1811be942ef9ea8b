/*
 * Fills one row of the quick-race results table from a RaceResult: racer name, ordinal place,
 * finish time, and a colour and sprite chosen by position. Rows for human players also get a "P"
 * number. When a player's time is at least as good as the saved best for the current mission, the
 * row also gets a best marker. Reset clears everything and hides the row for reuse.
 */
using System;
using I2.Loc;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class GUIQuickRaceResultsEntry : MonoBehaviour, IResetable {
	[Serializable]
	public class FinishPositionStyle {
		public SpriteReference sprite;
		public Color color = Color.white;
	}

	[SerializeField] private UILabel racerNameLabel = null;
	[SerializeField] private UILabel finishPositionLabel = null;
	[SerializeField] private UISprite finishPositionSprite = null;
	[SerializeField] private UILabel finishTimeLabel = null;
	[SerializeField] private UILabel playerNumberLabel = null;
	[SerializeField] private UILabel bestLabel = null;

	[Tooltip("The last style will be used for all positions that follow.")]
	[SerializeField] private FinishPositionStyle[] positionStyles = new FinishPositionStyle[4];

	public void Initialize(RaceResult result) {
		this.racerNameLabel.text = result.participant.participantName;
		// finishPosition is zero-based. The localized ordinal is preferred, and the integer
		// extension is the fallback when it comes back empty.
		var finishPosition = LocalizationUtility.GetOrdinal(result.finishPosition + 1);
		if(!string.IsNullOrEmpty(finishPosition))
			this.finishPositionLabel.text = finishPosition;
		else
			this.finishPositionLabel.text = (result.finishPosition + 1).GetOrdinal();
			

		// A finish time of -1 marks a racer without a time and shows the placeholder.
		this.finishTimeLabel.text = (result.finishTime != -1f) ?
			result.finishTime.SecondsToGUIString_Hundreths() :
			"--:--:--";

		if (positionStyles.Length > 0) {
			// Positions past the array reuse the last style: with four styles, index 6 gets the
			// fourth.
			var style = result.finishPosition < positionStyles.Length ?
				positionStyles[result.finishPosition] :
				positionStyles.Last();

			this.finishPositionLabel.color = style.color;
			// A style with no sprite name leaves the sprite as Reset left it, disabled.
			if (!string.IsNullOrEmpty(style.sprite.name)) {
				this.finishPositionSprite.Set(style.sprite);
				this.finishPositionSprite.enabled = true;
			}
		}
		else {
			PDLogger.LogWarning(this, "There are no styles configured for quick race result entries.");
		}

		var playerIndex = -1;
		var players = RRGameMode.Current.Players;
		// Matches the participant against each player's actor to find a human player's index.
		for (int i = 0; i < players.Count; i++) {
			if (result.participant == players[i].actor) {
				playerIndex = i;
				break;
			}
		}

		if (playerIndex != -1) {
			this.playerNumberLabel.gameObject.SetActive(true);
			this.playerNumberLabel.text = "P" + (playerIndex + 1);

			if (result.finishTime != -1f) {
				var bestResults = SavedDataManager.CurrentProfileSave.quickRaceResults;
				var missionID = RRGameMode.Current.CurrentMission.ID;
				var containsMission = bestResults.ContainsKey(missionID);
				// An equal time also counts, so a run matching the saved best gets the marker.
				if (containsMission && result.finishTime <= bestResults[missionID].finishTime) {
					this.bestLabel.gameObject.SetActive(true);
				}
			}
		}

		this.gameObject.SetActive(true);
	}

	public void Reset() {
		this.racerNameLabel.text = null;
		this.finishPositionLabel.text = null;
		this.finishPositionSprite.enabled = false;
		this.finishPositionSprite.spriteName = null;
		this.finishTimeLabel.text = null;
		// These are only ever switched on in Initialize, so Reset must hide them for a reused row.
		this.bestLabel.gameObject.SetActive(false);
		this.playerNumberLabel.gameObject.SetActive(false);
		this.gameObject.SetActive(false);
	}

}
