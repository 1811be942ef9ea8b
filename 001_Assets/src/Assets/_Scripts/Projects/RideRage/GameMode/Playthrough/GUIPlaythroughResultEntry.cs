/*
 * Shows one end-of-run result row. Initialize picks, by result type, a localized caption, a format
 * string and a function that reads the value from the first player, then writes both labels. An
 * unknown type logs an error and shows the enum name with an empty value. Outside play mode the
 * value is a random integer, so the row can be previewed in the editor.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class GUIPlaythroughResultEntry : MonoBehaviour {

	#region Classes
	/// <summary>
	/// Pairs a caption with the format string that is applied to whatever valueFunc returns.
	/// </summary>
	private class ResultData {
		public string description;
		public string format;
		public Func<RRPlayer,object> valueFunc;

		public ResultData(string description, string format, Func<RRPlayer,object> valueFunc) {
			this.description = description;
			this.format = format;
			this.valueFunc = valueFunc;
		}
	}
	#endregion

	[SerializeField] private UIWidget boundsWidget = null;
	[SerializeField] private UILabel descriptionLabel = null;
	[SerializeField] private UILabel valueLabel = null;

	/// <summary>
	/// Maps each result type to its row data; the table is built anew on every Initialize call.
	/// </summary>
	private Dictionary<GameModeDataContainer.PlaythroughResultType, ResultData> resultFuncs;

	public Vector2 Size => this.boundsWidget.localSize;

	public void Initialize(GameModeDataContainer.PlaythroughResultType resultType) {
		this.resultFuncs = new Dictionary<GameModeDataContainer.PlaythroughResultType, ResultData>() {
			{
				GameModeDataContainer.PlaythroughResultType.LevelReached,
				new ResultData(
					ScriptLocalization.GUI.LevelReached,
					"{0}",
					actor => {
						// CurrentLevelIndex is zero-based, so index 2 shows "3", or "3+" in
						// Campaign_Plus.
						return (RRGameMode.Current.GameType == RRGameMode.Type.Campaign_Plus) ?
							(RRGameMode.Current.CurrentLevelIndex + 1) + "+" :
							(RRGameMode.Current.CurrentLevelIndex + 1).ToString();
					}
				)
			},
			{
				GameModeDataContainer.PlaythroughResultType.Takedowns,
				new ResultData(
					ScriptLocalization.GUI.Takedown,
					"{0}",
					kills => {
						return Manager<RRStats>.Instance.GameKillCount;
					}
				)
			},
			{
				GameModeDataContainer.PlaythroughResultType.CashEarned,
				new ResultData(
					ScriptLocalization.GUI.CashEarned,
					ScriptLocalization.Misc.CashAmountFormat,
					player => {
						return player.stats.totalMoneyOverEntireRun;
					}
				)
			},
			{
				GameModeDataContainer.PlaythroughResultType.XPEarnedFromCash,
				new ResultData(
					ScriptLocalization.GUI.XPEarnedFromCash,
					ScriptLocalization.Misc.XPAmountFormat,
					player => {
						// XP from cash is a tenth of the run's total money, rounded up: 1234 gives
						// 123.4, shown as 124.
						return Mathf.CeilToInt(player.stats.totalMoneyOverEntireRun * 0.1f);
					}
				)
			},
			{
				GameModeDataContainer.PlaythroughResultType.XPMultiplier,
				new ResultData(
					ScriptLocalization.GUI.XPMultiplier,
					"{0:N2}",
					player => {
						// Shown with two decimals under "{0:N2}", so 1.5 reads "1.50".
						return player.stats.ExperienceMultiplier;
					}
				)
			},
			{
				GameModeDataContainer.PlaythroughResultType.XPEarnedTotal,
				new ResultData(
					ScriptLocalization.GUI.XPEarned,
					"{0:N0}",
					player => {
						return player.stats.currentXP;
					}
				)
			},
		};

		if (!this.resultFuncs.ContainsKey(resultType)) {
			PDLogger.LogErrorFormat(this, "PlaythroughResultEntry.Initialize - Missing Func for ResultType '{0}'.", resultType);
			this.descriptionLabel.text = resultType.ToString();
			this.valueLabel.text = string.Empty;
			return;
		}

		// The lookup cannot fail here because the missing-key case returned above.
		var resultData = this.resultFuncs[resultType];
		this.descriptionLabel.text = resultData.description;

		object resultValue;
		if (Application.isPlaying) {
			// Every row reads from player 0, whatever the player count.
			var player = RRGameMode.Current.Players[0];
			resultValue = resultData.valueFunc(player);
		}
		else {
			// Random.Range with int bounds excludes the maximum, so previews show 0 to 999.
			resultValue = UnityEngine.Random.Range(0, 1000);
		}

		this.valueLabel.text = string.Format(resultData.format, resultValue);
	}
}
