/*
 * Holds designer-set configuration for each game mode as a Unity asset. The two campaign variants
 * share the campaign subclass, which adds a level sequence, story text and a retry index. The
 * other modes use the base settings class. Callers read everything through getter properties, and
 * the playthrough result entries are handed out as a read-only view created on first use.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class GameModeDataContainer : ScriptableObject
{
	[SerializeField]
	private GameModeData_CampaignNormal campaignNormalData;
	public GameModeData_CampaignNormal CampaignNormalData { get { return campaignNormalData; } }

	[SerializeField]
	private GameModeData_CampaignNormal campaignHalloweenData;
	public GameModeData_CampaignNormal CampaignHalloweenData { get { return campaignHalloweenData; } }

	[SerializeField]
	private GameModeData campaignPlusData;
	public GameModeData CampaignPlusData { get { return campaignPlusData; } }

	[SerializeField]
	private GameModeData quickRaceData;
	public GameModeData QuickRaceData { get { return quickRaceData; } }

	[SerializeField]
	private GameModeData debugData;
	public GameModeData DebugData { get { return debugData; } }

	[Serializable]
	public class GameModeData
	{
		[SerializeField]
		private LocalizedString toBeContinuedText;
		public string ToBeContinuedText { get { return toBeContinuedText.Value; } }

		[SerializeField]
		private bool useSkillTree = false;
		public bool UseSkillTree { get{ return useSkillTree; } }

		[SerializeField]
		private bool startWithRandomWeapons = false;
		public bool StartWithRandomWeapons { get { return startWithRandomWeapons; } }

		[SerializeField]
		private PlaythroughResultType[] playthroughResultsEntries;
		/// <summary>
		/// Cached wrapper built on the first read of PlaythroughResultsEntries. It stays bound to
		/// the array instance present at that read, so element edits show through but a later
		/// replacement of the whole array does not.
		/// </summary>
		private ReadOnlyCollection<PlaythroughResultType> playthroughResultsEntriesRO;

		public ReadOnlyCollection<PlaythroughResultType> PlaythroughResultsEntries
		{
			get {
				if (playthroughResultsEntriesRO == null)
				{
					playthroughResultsEntriesRO = Array.AsReadOnly(playthroughResultsEntries);
				}
				return playthroughResultsEntriesRO;
			}
		}
	}

	[Serializable]
	public class GameModeData_CampaignNormal : GameModeData
	{
		[Tooltip("The order in which the player(s) will experience levels. Multiple 'levels' will take place in the same unity scene. Each level will draw a random mission from a single group of missions in that scene for the player to experience.")]
		public RRLevel[] levelSequence;
		[SerializeField]
		private LocalizedString storyText;
		public string StoryText { get { return storyText.Value; } }

		[Tooltip("This is the assassin fight mission.  Index of level to replay when failed")]
		public int AssassinMissionLevelIndexToRepeatWhenFailed;
	}


	/// <summary>
	/// Values run 0 to 5 in declaration order (Takedowns is 1, XPMultiplier is 5). Unity stores
	/// enum fields by number, so inserting or reordering members changes what already saved entries
	/// mean.
	/// </summary>
	public enum PlaythroughResultType
	{
		LevelReached = 0,
		Takedowns,
		CashEarned,
		XPEarnedTotal,
		XPEarnedFromCash,
		XPMultiplier
	}
}
