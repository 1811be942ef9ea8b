using UnityEngine;
using System;
using System.Collections.ObjectModel;

using BradaNo.Tools;
using BradaNo.Tools.Logging;
using I2.Loc;

/// <summary>
/// One stat row: a key label and a value label; the row's height sets the grid cell height.
/// </summary>
public class GUIMissionStatListItem : MonoBehaviour
{	
	[SerializeField] private UIWidget contentWidget;
	[SerializeField] private UILabel keyLabel;
	[SerializeField] private UILabel valueLabel;
	[SerializeField] private AudioClip subtitleSound;

	public Animator animator;

	public void PlaySubtitleSound()
	{
		GUIManager.PlayGUISound(subtitleSound);
	}

	/// <summary>
	/// Read from the scene template to size every grid cell, so all rows must share this height.
	/// </summary>
	public int Height
	{
		get
		{
			return contentWidget.height;
		}
	}

	public void Initialize(string key, Color keyColor, string value, Color valueColor)
	{
		keyLabel.text = key;
		keyLabel.color = keyColor;
		valueLabel.text = value;
		valueLabel.color = valueColor;
	}

	public void UpdateValue(string value)
	{
		valueLabel.text = value;
	}
}

/// <summary>
/// End-of-mission summary. Totals are snapshotted at mission start and subtracted at mission end,
/// so each row shows what was gained during that mission.
/// </summary>
public class GUIMissionStats : MonoBehaviour 
{
	[Serializable]
	private class StatColorHolder
	{
		public Color statNameColor = Color.white;
		public Color statValueColor = Color.white;
	}

	[Serializable]
	public class MissionStat
	{
		public string key;
		public string valueTotal;
		public Color keyColor;
		public Color valueColor;
		/// <summary>
		/// Returns the stat's current value as a string. For rows 1 and up it must parse as a
		/// float, because the end handler subtracts it.
		/// </summary>
		public Func<string> obtainNewValue;
		public GUIMissionStatListItem listItem;
	}

	[SerializeField] private UILabel objectiveStatusLabel;
	[SerializeField] private LocalizedString objectiveCompleteText;
	[SerializeField] private LocalizedString objectiveFailedText;
	[SerializeField] private UILabel rewardLabel;
	[SerializeField] private LabelCounter rewardLabelCounter;

	[SerializeField] private GUIMissionStatListItem missionStatListItem;
	[SerializeField] private UIGrid grid;

	[SerializeField] private StatColorHolder CashEarnedColors;
	[SerializeField] private StatColorHolder XPEarnedColors;
	[SerializeField] private StatColorHolder RacePositionColors;
	[SerializeField] private StatColorHolder PoliceLevelColors;
	[SerializeField] private StatColorHolder TakedownsColors;
	[SerializeField] private StatColorHolder RaceTimeColors;

	[SerializeField] private Animator animator;
	[SerializeField] private AudioClip titleSound;
	[SerializeField] private AudioClip statSound;

	private bool isInitialized;
	private MissionStat[] stats;

	/// <summary>
	/// Call when you want to initialize the widget.
	/// Note: This basically "intializes" the GUI component with some predefined items (related to source code.)
	/// So tack onto this "InitializeDefaultMissionStats"
	/// Make sure to assess "Are we getting the RRStats Manager in OnAwake"
	/// </summary>
	public void Initialize()
	{
		// Only want to intialize once, since frequent calling from Edit script (for debugging purposes).
		// This might create multiple instances
		if (isInitialized)
		{
			return; 
		}

		// Set before any work so a repeated call returns early instead of cloning the rows again.
		isInitialized = true;

		var readyStat = new MissionStat
		{
			key = ScriptLocalization.GUI.GetReady,
			valueTotal = string.Empty,
			keyColor = Color.white,
			valueColor = Color.white,
			obtainNewValue = () => string.Empty
		};

		// Order is relied on. Row 0 is rebuilt per mission type and shown raw, row 1 is formatted
		// as cash, and every later row is shown as a plain float difference.
		stats = new MissionStat[]
		{
			readyStat,

			new MissionStat
			{
				key = ScriptLocalization.GUI.CashEarned,
				valueTotal = string.Empty,
				keyColor = CashEarnedColors.statNameColor,
				valueColor = CashEarnedColors.statValueColor, 
				obtainNewValue = () => (Manager<RRStats>.Instance != null) ? Manager<RRStats>.Instance.CashAmount.ToString() : 
							WarnEmptyRRStats().ToString()
			},

			new MissionStat
			{
				key = ScriptLocalization.GUI.XPEarned,
				valueTotal = string.Empty,
				keyColor = XPEarnedColors.statNameColor,
				valueColor = XPEarnedColors.statValueColor,
				obtainNewValue = () => (Manager<RRStats>.Instance != null) ? Manager<RRStats>.Instance.XPAmount.ToString() : 
					WarnEmptyRRStats().ToString()
			},
		};

		// These need to finally be created here due to the Action
		RRMission.MissionStartingAction += MissionStartHandler;
		// OnDestroy removes both handlers. Removing a handler that was never added does nothing,
		// so destroying before Initialize is harmless.
		RRMission.MissionEndingAction += MissionEndHandler;
		
		// Use the object in the scene for the first one
		stats[0].listItem = missionStatListItem;
		// Row 0 reuses the scene object; the others are clones of it.
		InitializeItem(stats[0].listItem, 0);
		
		// Then instantiate the rest and set their gameObject properties properly
		for (int i = 1; i < stats.Length; i++)
		{
			// InitializeItem parents each clone under the grid and resets its local transform
			// before the grid lays it out.
			stats[i].listItem = Instantiate(missionStatListItem);
			InitializeItem(stats[i].listItem, i);
		}
		
		// Set up the grid
		grid.cellHeight = missionStatListItem.Height;
		grid.Reposition();

		// Deactive all gameObjects
		for (int i = 0; i < stats.Length; i++)
		{
			// Rows start hidden and stay that way until the end-of-mission animation.
			stats[i].listItem.gameObject.SetActive(false);
		}
	}

	public void PlayTitleSound()
	{
		GUIManager.PlayGUISound(titleSound);
	}

	public void PlayStatSound()
	{
		GUIManager.PlayGUISound(statSound);
	}

	public ReadOnlyCollection<MissionStat> Stats
	{
		get
		{
			return stats.AsReadOnly();
		}
	}

	private void OnDestroy()
	{
		RRMission.MissionStartingAction -= MissionStartHandler;
		RRMission.MissionEndingAction -= MissionEndHandler;
	}

	private void InitializeItem(GUIMissionStatListItem item, int statsIndex)
	{
		if (item != null)
		{
			item.transform.SetParent(grid.transform);
			item.transform.localPosition = Vector3.zero;
			item.transform.localRotation = Quaternion.identity;
			item.transform.localScale = Vector3.one;
			// Every row starts by showing "0" until the mission end fills in real values.
			item.Initialize(stats[statsIndex].key, stats[statsIndex].keyColor, "0", stats[statsIndex].valueColor);
		}
	}

	/// <summary>
	/// Returns 0 so the value still parses as a number while the missing manager gets logged.
	/// </summary>
	private static int WarnEmptyRRStats()
	{
		PDLogger.LogWarning("RRStats.Instance is null. There is not an instance in the scene and there should be.");
		return 0;
	}
	
	#region Event Handlers
	
	/// <summary>
	/// Skips row 0, whose value is not a running total. The end handler parses valueTotal as a
	/// float, so this must run before a mission ends; an empty valueTotal makes float.Parse throw.
	/// </summary>
	private void MissionStartHandler()
	{
		for (int i = 1; i < stats.Length; i++)
		{
			string value = stats[i].obtainNewValue().ToString();
			stats[i].valueTotal = value;
		}
	}
	
	/// <summary>
	/// Obtain the stats, calculate the difference and move them accordingly.
	/// </summary>
	private void MissionEndHandler(bool didWin)
	{
		// Set win/lose Labels
		objectiveStatusLabel.text = didWin ? objectiveCompleteText.Value : objectiveFailedText.Value;
		rewardLabel.color = didWin ? Color.green : Color.red;

		rewardLabelCounter.Reset();
		rewardLabelCounter.StartCountdown();
		rewardLabelCounter.endAtThis = RRGameMode.Current.CurrentMission.MissionRewardNumber;
		rewardLabelCounter.displayFormat = RRGameMode.Current.CurrentMission.MissionRewardUnformatted;

		// Attempt to set up the stats needed at every level (label name and initial value)
		if (RRGameMode.Current.CurrentMission != null)
		{
			// Row 0 is rebound to whichever stat fits this mission type, and the same list item is
			// reused for it.
			switch (RRGameMode.Current.CurrentMission.MissionType)
			{
				case RRMission.TypeOfMission.Race:
					stats[0].key = ScriptLocalization.GUI.Position;
					stats[0].valueTotal = string.Empty;
					stats[0].keyColor = RacePositionColors.statNameColor;
					stats[0].valueColor = RacePositionColors.statValueColor;
					// Returns null when the player is not found in the results.
					stats[0].obtainNewValue = () =>
					{
						RaceMission race = (RaceMission)RRGameMode.Current.CurrentMission;
						
						for (int i = 0; i < race.Results.Count; i++) 
						{
							if (race.Results[i].participant.IsPlayer) 
							{
								int position = race.Results[i].finishPosition;
				
								// finishPosition is zero-based: 0 becomes GetOrdinal(1).
								return LocalizationUtility.GetOrdinal(position + 1);
							}
						}
						return null;
					};
					break;
				
				case RRMission.TypeOfMission.AttractPolice:
					stats[0].key = ScriptLocalization.GUI.PoliceLevel;
					stats[0].valueTotal = string.Empty;
					stats[0].keyColor = PoliceLevelColors.statNameColor;
					stats[0].valueColor = PoliceLevelColors.statValueColor;
					stats[0].obtainNewValue = () =>
					{
						AttractPoliceMission attractPoliceMission = (AttractPoliceMission)RRGameMode.Current.CurrentMission;
						// Shown as current/target, e.g. "3/5".
						return string.Format("{0}/{1}", attractPoliceMission.CurrentPoliceLevel, attractPoliceMission.PoliceLevelToWin);
					};
					break;
				
				case RRMission.TypeOfMission.TimedTakedown:
					stats[0].key = ScriptLocalization.GUI.Takedown;
					stats[0].valueTotal = string.Empty;
					stats[0].keyColor = TakedownsColors.statNameColor;
					stats[0].valueColor = TakedownsColors.statValueColor;
					stats[0].obtainNewValue = () =>
					{
						KillEnemiesBeforeTimeMission killEnemiesBeforeTimeMission = (KillEnemiesBeforeTimeMission)RRGameMode.Current.CurrentMission;
						return string.Format("{0}/{1}", killEnemiesBeforeTimeMission.numKilled, killEnemiesBeforeTimeMission.NumEnemiesToWin);
					};
					break;
				
				case RRMission.TypeOfMission.Takedown:
					stats[0].key = ScriptLocalization.GUI.Takedown;
					stats[0].valueTotal = string.Empty;
					stats[0].keyColor = TakedownsColors.statNameColor;
					stats[0].valueColor = TakedownsColors.statValueColor;
					stats[0].obtainNewValue = () =>
					{
						KillEnemiesBeforeTheyEscapeMission killEnemiesBeforeTheyEscapeMission = (KillEnemiesBeforeTheyEscapeMission)RRGameMode.Current.CurrentMission;
						return string.Format("{0}/{1}", killEnemiesBeforeTheyEscapeMission.NumKilled, killEnemiesBeforeTheyEscapeMission.NumEnemiesToWin);
					};
					break;
				
				// Any other mission type shows the elapsed mission time.
				default:
	
					stats[0].key = ScriptLocalization.GUI.RaceTime;
					stats[0].valueTotal = string.Empty;
					stats[0].keyColor = RaceTimeColors.statNameColor;
					stats[0].valueColor = RaceTimeColors.statValueColor;
					stats[0].obtainNewValue = () =>
					{
						RRMission mission = RRGameMode.Current.CurrentMission;
						return RRUtility.SecondsToGUIString_Hundreths(mission.MissionTime);
					};
					break;
			}
		}

		// Init stat 0: "Objective Complete!" with potential initial value.
		stats[0].listItem.Initialize(stats[0].key, stats[0].keyColor, "0", stats[0].valueColor);

		// Form the stats that occurred in the mission-play
		for (int i = 0; i < stats.Length; i++)
		{
			// Obtain the end value for this stat at this point in time
			string oldTotalStr = stats[i].obtainNewValue();
			string statString;

			// Special case, stat 0 is always "Objective Complete!
			if (i == 0) // i == Ready!
			{
				// Shown as-is, with no subtraction.
				statString = oldTotalStr; // oldTotalStr is probably empty
			}
			else if (i == 1)
			{
				// Special Case, the first numeric one (cash earned) is a float UNTIL changed
				statString = string.Format(ScriptLocalization.Misc.CashAmountFormat, float.Parse(oldTotalStr) - float.Parse(stats[i].valueTotal));
			}
			else
			{
				// E.g. XP was 400 at start and is 450 now, so the row shows "50".
				statString = (float.Parse(oldTotalStr) - float.Parse(stats[i].valueTotal)).ToString();
			}

			// Update this new value on the ListItem
			stats[i].listItem.UpdateValue(statString);
			
			// Make the initial value this one
			stats[i].valueTotal = oldTotalStr;
		}

		// Set various animation settings
		animator.SetTrigger("Reset");

		// Make all the stat-items animators refresh
		for (int i = 0; i < stats.Length; i++)
		{
			// Deactivates each row's animator object and resets its trigger, so the rows replay
			// from their start.
			stats[i].listItem.animator.gameObject.SetActive(false);
			stats[i].listItem.animator.SetTrigger("Reset");
		}

		// Refresh the grid
		grid.Reposition();
	}

	#endregion
}
