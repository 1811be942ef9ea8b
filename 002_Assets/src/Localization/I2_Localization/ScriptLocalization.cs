/*
 * Exposes translated game text as typed C# properties, so callers read something like
 * ScriptLocalization.GUI_Button.Ok instead of passing raw key strings. Each property getter hands
 * one fixed term string to Get, and Get passes it on to LocalizationManager.GetTermTranslation.
 * Nested static classes group the terms by the category path in the key, and terms with no
 * category sit directly on ScriptLocalization. Nothing here stores or caches a result, so every
 * property read goes back to the manager and returns whatever it gives at that moment. The class
 * is declared partial, so the compiler merges any other ScriptLocalization declaration into this
 * one, and member names must stay unique across all of them.
 */
using UnityEngine;

namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		/// <summary>
		/// Single entry point that every property below goes through. The defaults mean a plain
		/// call asks for no right-to-left fix and passes a maximum line length of 0. No property in
		/// this class passes other values. A caller that needs the right-to-left handling must call
		/// Get directly with FixForRTL set to true, and can add a line length limit.
		/// </summary>
		public static string Get( string Term, bool FixForRTL = false, int maxLineLengthForRTL = 0 )
		{
			// Passes all three arguments on unchanged and returns the manager's result as is.
			// There is no null check, fallback or caching here, so the behaviour for an unknown or
			// null term is whatever GetTermTranslation does. Example: reading GUI_Button.Ok calls
			// Get("GUI/Button/Ok"), which becomes GetTermTranslation("GUI/Button/Ok", false, 0).
			return LocalizationManager.GetTermTranslation( Term, FixForRTL, maxLineLengthForRTL );
		}

		/// <summary>
		/// The class name comes from the key's category path "Game Mode/Campaign", with the space
		/// and the slash both turned into underscores. Each property name is the last part of its
		/// key. The string literal decides which translation is looked up, so renaming a property
		/// is harmless, but editing the literal points the property at a different entry.
		/// </summary>
		public static class Game_Mode_Campaign
		{
			public static string CampaignName { get { return ScriptLocalization.Get( "Game Mode/Campaign/CampaignName" ); } }
			public static string ContinueCampaignName { get { return ScriptLocalization.Get( "Game Mode/Campaign/ContinueCampaignName" ); } }
			/// <summary>
			/// MissionNumberFormat also exists in Game_Mode_CampaignPlus, but it reads a different
			/// key there. The getter returns the translated text without filling anything in, so
			/// any number must be inserted by the caller after the lookup.
			/// </summary>
			public static string MissionNumberFormat { get { return ScriptLocalization.Get( "Game Mode/Campaign/MissionNumberFormat" ); } }
			public static string StoryText { get { return ScriptLocalization.Get( "Game Mode/Campaign/StoryText" ); } }
			/// <summary>
			/// ToBeContinued appears in Campaign, CampaignPlus and Halloween. Each copy reads its
			/// own key under its own category, so the three can be translated differently and are
			/// not interchangeable.
			/// </summary>
			public static string ToBeContinued { get { return ScriptLocalization.Get( "Game Mode/Campaign/ToBeContinued" ); } }
		}

		/// <summary>
		/// Same pattern for the "Game Mode/CampaignPlus" category: four properties, each a fresh
		/// lookup through Get every time it is read.
		/// </summary>
		public static class Game_Mode_CampaignPlus
		{
			public static string CampaignPlusName { get { return ScriptLocalization.Get( "Game Mode/CampaignPlus/CampaignPlusName" ); } }
			public static string MissionNumberFormat { get { return ScriptLocalization.Get( "Game Mode/CampaignPlus/MissionNumberFormat" ); } }
			public static string ToBeContinued { get { return ScriptLocalization.Get( "Game Mode/CampaignPlus/ToBeContinued" ); } }
			public static string UnlockHint { get { return ScriptLocalization.Get( "Game Mode/CampaignPlus/UnlockHint" ); } }
		}

		/// <summary>
		/// Both properties read keys under "Game Mode/ClassicMode". As everywhere in this class,
		/// the property name matches the last part of its key exactly.
		/// </summary>
		public static class Game_Mode_ClassicMode
		{
			public static string ClassicModeDescription { get { return ScriptLocalization.Get( "Game Mode/ClassicMode/ClassicModeDescription" ); } }
			public static string ClassicModeName { get { return ScriptLocalization.Get( "Game Mode/ClassicMode/ClassicModeName" ); } }
		}

		/// <summary>
		/// Keys under "Game Mode/Halloween". Its ToBeContinued is separate from the two campaign
		/// versions above.
		/// </summary>
		public static class Game_Mode_Halloween
		{
			public static string HalloweenName { get { return ScriptLocalization.Get( "Game Mode/Halloween/HalloweenName" ); } }
			public static string ToBeContinued { get { return ScriptLocalization.Get( "Game Mode/Halloween/ToBeContinued" ); } }
		}

		/// <summary>
		/// Keys under "Game Mode/Online". GO here reads "Game Mode/Online/GO", which is not the
		/// same key as GUI.Go ("GUI/Go"). Property names differ only by letter case, and the keys
		/// differ by both case and path.
		/// </summary>
		public static class Game_Mode_Online
		{
			public static string GO { get { return ScriptLocalization.Get( "Game Mode/Online/GO" ); } }
			public static string hasEnteredTheRace { get { return ScriptLocalization.Get( "Game Mode/Online/hasEnteredTheRace" ); } }
			public static string hasLeftTheGame { get { return ScriptLocalization.Get( "Game Mode/Online/hasLeftTheGame" ); } }
			/// <summary>
			/// The key's last part contains a space ("Online Name"). A C# identifier cannot hold a
			/// space, so it becomes an underscore in the property name while the literal keeps the
			/// space.
			/// </summary>
			public static string Online_Name { get { return ScriptLocalization.Get( "Game Mode/Online/Online Name" ); } }
			public static string Ready { get { return ScriptLocalization.Get( "Game Mode/Online/Ready" ); } }
			/// <summary>
			/// The key string is used exactly as written. Any change to its spelling, even to match
			/// the property name, changes which entry is looked up.
			/// </summary>
			public static string SomeoneComittedSuicide { get { return ScriptLocalization.Get( "Game Mode/Online/SomeoneComittedSuicide" ); } }
			public static string SomeoneWasKilledBySomeoneElsesWeapon { get { return ScriptLocalization.Get( "Game Mode/Online/SomeoneWasKilledBySomeoneElsesWeapon" ); } }
			public static string WaitingForPlayers { get { return ScriptLocalization.Get( "Game Mode/Online/WaitingForPlayers" ); } }
			public static string YouBlewUp { get { return ScriptLocalization.Get( "Game Mode/Online/YouBlewUp" ); } }
			public static string YouFinished { get { return ScriptLocalization.Get( "Game Mode/Online/YouFinished" ); } }
			public static string YouGained { get { return ScriptLocalization.Get( "Game Mode/Online/YouGained" ); } }
			public static string YouKilled { get { return ScriptLocalization.Get( "Game Mode/Online/YouKilled" ); } }
			public static string YouWereBlownUpBy { get { return ScriptLocalization.Get( "Game Mode/Online/YouWereBlownUpBy" ); } }
			public static string YouWereKilledBy { get { return ScriptLocalization.Get( "Game Mode/Online/YouWereKilledBy" ); } }
		}

		/// <summary>
		/// The category "Game Mode/Quick Race" contains a space, which is why the class name has
		/// underscores in three places.
		/// </summary>
		public static class Game_Mode_Quick_Race
		{
			public static string QuickRaceName { get { return ScriptLocalization.Get( "Game Mode/Quick Race/QuickRaceName" ); } }
		}

		/// <summary>
		/// Keys with the single-level category "GUI/". More deeply nested GUI keys live in the
		/// separate GUI_ classes below, such as GUI_Button for "GUI/Button/...".
		/// </summary>
		public static class GUI
		{
			public static string AnyButtonToJoin { get { return ScriptLocalization.Get( "GUI/AnyButtonToJoin" ); } }
			public static string ApplyChangesPrompt { get { return ScriptLocalization.Get( "GUI/ApplyChangesPrompt" ); } }
			public static string CashEarned { get { return ScriptLocalization.Get( "GUI/CashEarned" ); } }
			public static string GetReady { get { return ScriptLocalization.Get( "GUI/GetReady" ); } }
			public static string Go { get { return ScriptLocalization.Get( "GUI/Go" ); } }
			public static string InputToggleController { get { return ScriptLocalization.Get( "GUI/InputToggleController" ); } }
			/// <summary>
			/// The key ends in "M&amp;K". The ampersand is not allowed in an identifier, so the
			/// property name uses an underscore in its place, while the literal keeps "&amp;" for
			/// the lookup.
			/// </summary>
			public static string InputToggleM_K { get { return ScriptLocalization.Get( "GUI/InputToggleM&K" ); } }
			public static string LeaveUpgradesConfirmation { get { return ScriptLocalization.Get( "GUI/LeaveUpgradesConfirmation" ); } }
			public static string LevelReached { get { return ScriptLocalization.Get( "GUI/LevelReached" ); } }
			/// <summary>
			/// This and the other names ending in Format (MissionLossHealthFormat,
			/// MissionWinMoneyFormat, PlayerNumberFormat) return only the translated text. Any
			/// values that go into it must be inserted by the caller.
			/// </summary>
			public static string LevelSkipButtonFormat { get { return ScriptLocalization.Get( "GUI/LevelSkipButtonFormat" ); } }
			public static string Locked { get { return ScriptLocalization.Get( "GUI/Locked" ); } }
			public static string MissionLossHealthFormat { get { return ScriptLocalization.Get( "GUI/MissionLossHealthFormat" ); } }
			public static string MissionWinMoneyFormat { get { return ScriptLocalization.Get( "GUI/MissionWinMoneyFormat" ); } }
			public static string ObjectiveComplete { get { return ScriptLocalization.Get( "GUI/ObjectiveComplete" ); } }
			public static string ObjectiveFailed { get { return ScriptLocalization.Get( "GUI/ObjectiveFailed" ); } }
			public static string Off { get { return ScriptLocalization.Get( "GUI/Off" ); } }
			public static string On { get { return ScriptLocalization.Get( "GUI/On" ); } }
			public static string Or { get { return ScriptLocalization.Get( "GUI/Or" ); } }
			public static string PlayerNumberFormat { get { return ScriptLocalization.Get( "GUI/PlayerNumberFormat" ); } }
			public static string PoliceLevel { get { return ScriptLocalization.Get( "GUI/PoliceLevel" ); } }
			public static string Position { get { return ScriptLocalization.Get( "GUI/Position" ); } }
			public static string PurchasedItems { get { return ScriptLocalization.Get( "GUI/PurchasedItems" ); } }
			public static string QuickRaceSplitFinishText { get { return ScriptLocalization.Get( "GUI/QuickRaceSplitFinishText" ); } }
			public static string QuitPlaythroughConfirmation { get { return ScriptLocalization.Get( "GUI/QuitPlaythroughConfirmation" ); } }
			public static string RaceTime { get { return ScriptLocalization.Get( "GUI/RaceTime" ); } }
			public static string RebindingControllerNameColumn { get { return ScriptLocalization.Get( "GUI/RebindingControllerNameColumn" ); } }
			public static string RebindingDeviceNameColumn { get { return ScriptLocalization.Get( "GUI/RebindingDeviceNameColumn" ); } }
			public static string RebindingDialogPrompt { get { return ScriptLocalization.Get( "GUI/RebindingDialogPrompt" ); } }
			/// <summary>
			/// This key and RebindingDialogPrompt are separate entries. Choosing between them is up
			/// to the caller; nothing here picks one based on input state.
			/// </summary>
			public static string RebindingDialogPromptNoDoubleTap { get { return ScriptLocalization.Get( "GUI/RebindingDialogPromptNoDoubleTap" ); } }
			public static string RebindingGameplayTabName { get { return ScriptLocalization.Get( "GUI/RebindingGameplayTabName" ); } }
			public static string RebindingMenusTabName { get { return ScriptLocalization.Get( "GUI/RebindingMenusTabName" ); } }
			public static string RebindingNameColumn { get { return ScriptLocalization.Get( "GUI/RebindingNameColumn" ); } }
			public static string RebindingResetDefaultsPrompt { get { return ScriptLocalization.Get( "GUI/RebindingResetDefaultsPrompt" ); } }
			public static string ResetDataConfirmation { get { return ScriptLocalization.Get( "GUI/ResetDataConfirmation" ); } }
			public static string StoreNote { get { return ScriptLocalization.Get( "GUI/StoreNote" ); } }
			/// <summary>
			/// GUI.Takedown reads "GUI/Takedown". There is also a top-level
			/// ScriptLocalization.Takedown that reads the uncategorised key "Takedown".
			/// </summary>
			public static string Takedown { get { return ScriptLocalization.Get( "GUI/Takedown" ); } }
			public static string UpgradesNote { get { return ScriptLocalization.Get( "GUI/UpgradesNote" ); } }
			public static string XPEarned { get { return ScriptLocalization.Get( "GUI/XPEarned" ); } }
			public static string XPEarnedFromCash { get { return ScriptLocalization.Get( "GUI/XPEarnedFromCash" ); } }
			public static string XPMultiplier { get { return ScriptLocalization.Get( "GUI/XPMultiplier" ); } }
		}

		/// <summary>
		/// The two-level category "GUI/Button" gives the class name GUI_Button. CREDITS keeps its
		/// upper case because the property name copies the key's last part exactly.
		/// </summary>
		public static class GUI_Button
		{
			public static string Apply { get { return ScriptLocalization.Get( "GUI/Button/Apply" ); } }
			public static string Back { get { return ScriptLocalization.Get( "GUI/Button/Back" ); } }
			public static string Cancel { get { return ScriptLocalization.Get( "GUI/Button/Cancel" ); } }
			public static string Continue { get { return ScriptLocalization.Get( "GUI/Button/Continue" ); } }
			public static string CREDITS { get { return ScriptLocalization.Get( "GUI/Button/CREDITS" ); } }
			public static string DefaultKeybindings { get { return ScriptLocalization.Get( "GUI/Button/DefaultKeybindings" ); } }
			public static string Done { get { return ScriptLocalization.Get( "GUI/Button/Done" ); } }
			public static string ExitGame { get { return ScriptLocalization.Get( "GUI/Button/ExitGame" ); } }
			public static string GoToInputOptions { get { return ScriptLocalization.Get( "GUI/Button/GoToInputOptions" ); } }
			public static string GoToKeybindings { get { return ScriptLocalization.Get( "GUI/Button/GoToKeybindings" ); } }
			public static string GoToSoundOptions { get { return ScriptLocalization.Get( "GUI/Button/GoToSoundOptions" ); } }
			public static string GoToVideoOptions { get { return ScriptLocalization.Get( "GUI/Button/GoToVideoOptions" ); } }
			public static string InviteFriends { get { return ScriptLocalization.Get( "GUI/Button/InviteFriends" ); } }
			public static string KickPlayer { get { return ScriptLocalization.Get( "GUI/Button/KickPlayer" ); } }
			public static string Leave { get { return ScriptLocalization.Get( "GUI/Button/Leave" ); } }
			public static string LeaveGame { get { return ScriptLocalization.Get( "GUI/Button/LeaveGame" ); } }
			public static string Next { get { return ScriptLocalization.Get( "GUI/Button/Next" ); } }
			public static string No { get { return ScriptLocalization.Get( "GUI/Button/No" ); } }
			public static string Ok { get { return ScriptLocalization.Get( "GUI/Button/Ok" ); } }
			public static string PlaceOnTrack { get { return ScriptLocalization.Get( "GUI/Button/PlaceOnTrack" ); } }
			public static string Play { get { return ScriptLocalization.Get( "GUI/Button/Play" ); } }
			public static string Previous { get { return ScriptLocalization.Get( "GUI/Button/Previous" ); } }
			public static string QuitPlaythrough { get { return ScriptLocalization.Get( "GUI/Button/QuitPlaythrough" ); } }
			public static string ResetPlayerData { get { return ScriptLocalization.Get( "GUI/Button/ResetPlayerData" ); } }
			public static string RestoreDefaults { get { return ScriptLocalization.Get( "GUI/Button/RestoreDefaults" ); } }
			public static string Resume { get { return ScriptLocalization.Get( "GUI/Button/Resume" ); } }
			public static string Retry { get { return ScriptLocalization.Get( "GUI/Button/Retry" ); } }
			public static string Select { get { return ScriptLocalization.Get( "GUI/Button/Select" ); } }
			public static string Skip { get { return ScriptLocalization.Get( "GUI/Button/Skip" ); } }
			public static string StartGame { get { return ScriptLocalization.Get( "GUI/Button/StartGame" ); } }
			public static string StartMission { get { return ScriptLocalization.Get( "GUI/Button/StartMission" ); } }
			public static string StartPlaythrough { get { return ScriptLocalization.Get( "GUI/Button/StartPlaythrough" ); } }
			public static string Stay { get { return ScriptLocalization.Get( "GUI/Button/Stay" ); } }
			public static string SwitchTeams { get { return ScriptLocalization.Get( "GUI/Button/SwitchTeams" ); } }
			public static string TabLeft { get { return ScriptLocalization.Get( "GUI/Button/TabLeft" ); } }
			public static string TabRight { get { return ScriptLocalization.Get( "GUI/Button/TabRight" ); } }
			public static string Toggle { get { return ScriptLocalization.Get( "GUI/Button/Toggle" ); } }
			public static string WeaponSelect { get { return ScriptLocalization.Get( "GUI/Button/WeaponSelect" ); } }
			public static string Yes { get { return ScriptLocalization.Get( "GUI/Button/Yes" ); } }
		}

		/// <summary>
		/// This class, GUI_Cutscene and GUI_EndReasons each hold only a few keys. They follow the
		/// same naming rule, so a new key under one of these categories belongs in the matching
		/// class.
		/// </summary>
		public static class GUI_Confirmation
		{
			public static string KickPlayerConfirmation { get { return ScriptLocalization.Get( "GUI/Confirmation/KickPlayerConfirmation" ); } }
		}

		public static class GUI_Cutscene
		{
			public static string TextOverlay1 { get { return ScriptLocalization.Get( "GUI/Cutscene/TextOverlay1" ); } }
		}

		/// <summary>
		/// Keys under "GUI/EndReasons". Which one applies is decided by whoever reads these
		/// properties, not here.
		/// </summary>
		public static class GUI_EndReasons
		{
			public static string CampaignWon { get { return ScriptLocalization.Get( "GUI/EndReasons/CampaignWon" ); } }
			public static string Default { get { return ScriptLocalization.Get( "GUI/EndReasons/Default" ); } }
			public static string PlayerDied { get { return ScriptLocalization.Get( "GUI/EndReasons/PlayerDied" ); } }
		}

		public static class GUI_Label
		{
			/// <summary>
			/// The keys in this category contain spaces ("Find Server Error"). The property names
			/// swap each space for an underscore, and the literals keep the spaces for the lookup.
			/// </summary>
			public static string Find_Server { get { return ScriptLocalization.Get( "GUI/Label/Find Server" ); } }
			public static string Find_Server_Error { get { return ScriptLocalization.Get( "GUI/Label/Find Server Error" ); } }
			public static string Find_Servers_Message { get { return ScriptLocalization.Get( "GUI/Label/Find Servers Message" ); } }
			/// <summary>
			/// The literal must match the stored key character for character. Correcting its
			/// spelling here alone would make the property look up a different entry.
			/// </summary>
			public static string Multiplayer_Battle_Countown_Message { get { return ScriptLocalization.Get( "GUI/Label/Multiplayer Battle Countown Message" ); } }
			public static string Multiplayer_Join_Text_Details { get { return ScriptLocalization.Get( "GUI/Label/Multiplayer Join Text Details" ); } }
			public static string Multiplayer_Join_Text_Header { get { return ScriptLocalization.Get( "GUI/Label/Multiplayer Join Text Header" ); } }
			public static string OnlineGameModeDetails { get { return ScriptLocalization.Get( "GUI/Label/OnlineGameModeDetails" ); } }
			public static string ServerDetails { get { return ScriptLocalization.Get( "GUI/Label/ServerDetails" ); } }
			public static string ServerInstructionsHeader { get { return ScriptLocalization.Get( "GUI/Label/ServerInstructionsHeader" ); } }
		}

		public static partial class GUI_Loading
		{
			/// <summary>
			/// GUI_Loading is declared partial, unlike the other nested classes, so the compiler
			/// merges any other declaration of it into this one. Most keys here come in pairs: a
			/// ...Hint text with a matching ...Title or ...HintTitle key. The pairing exists only
			/// in the names; nothing in this file links the two.
			/// </summary>
			public static string CampaignHint { get { return ScriptLocalization.Get( "GUI/Loading/CampaignHint" ); } }
			public static string CampaignTitle { get { return ScriptLocalization.Get( "GUI/Loading/CampaignTitle" ); } }
			public static string CritAttackHint { get { return ScriptLocalization.Get( "GUI/Loading/CritAttackHint" ); } }
			public static string CritAttacksTitle { get { return ScriptLocalization.Get( "GUI/Loading/CritAttacksTitle" ); } }
			public static string DecapitationHint { get { return ScriptLocalization.Get( "GUI/Loading/DecapitationHint" ); } }
			public static string DecapitationTitle { get { return ScriptLocalization.Get( "GUI/Loading/DecapitationTitle" ); } }
			public static string DeflectHint { get { return ScriptLocalization.Get( "GUI/Loading/DeflectHint" ); } }
			public static string DeflectTitle { get { return ScriptLocalization.Get( "GUI/Loading/DeflectTitle" ); } }
			public static string EnergyWeaponsHint { get { return ScriptLocalization.Get( "GUI/Loading/EnergyWeaponsHint" ); } }
			public static string EnergyWeaponsTitle { get { return ScriptLocalization.Get( "GUI/Loading/EnergyWeaponsTitle" ); } }
			public static string EnvironmentKillsHint { get { return ScriptLocalization.Get( "GUI/Loading/EnvironmentKillsHint" ); } }
			public static string EnvironmentKillsTitle { get { return ScriptLocalization.Get( "GUI/Loading/EnvironmentKillsTitle" ); } }
			public static string GrabsHint { get { return ScriptLocalization.Get( "GUI/Loading/GrabsHint" ); } }
			public static string GrabsTitle { get { return ScriptLocalization.Get( "GUI/Loading/GrabsTitle" ); } }
			public static string GrapplingHookHint { get { return ScriptLocalization.Get( "GUI/Loading/GrapplingHookHint" ); } }
			public static string GrapplingHookTitle { get { return ScriptLocalization.Get( "GUI/Loading/GrapplingHookTitle" ); } }
			public static string HelmetsHint { get { return ScriptLocalization.Get( "GUI/Loading/HelmetsHint" ); } }
			public static string HelmetsTitle { get { return ScriptLocalization.Get( "GUI/Loading/HelmetsTitle" ); } }
			public static string JumpJetsHint { get { return ScriptLocalization.Get( "GUI/Loading/JumpJetsHint" ); } }
			public static string JumpJetsTitle { get { return ScriptLocalization.Get( "GUI/Loading/JumpJetsTitle" ); } }
			public static string LoadingText { get { return ScriptLocalization.Get( "GUI/Loading/LoadingText" ); } }
			public static string MissionStatsHeader { get { return ScriptLocalization.Get( "GUI/Loading/MissionStatsHeader" ); } }
			/// <summary>
			/// Returns the translated text only. Any mission number must be placed into it by the
			/// caller.
			/// </summary>
			public static string MissionXCompleteFormat { get { return ScriptLocalization.Get( "GUI/Loading/MissionXCompleteFormat" ); } }
			public static string OnlineEarnPointsHint { get { return ScriptLocalization.Get( "GUI/Loading/OnlineEarnPointsHint" ); } }
			public static string OnlineEarnPointsHintTitle { get { return ScriptLocalization.Get( "GUI/Loading/OnlineEarnPointsHintTitle" ); } }
			public static string OnlineFinishRaceHint { get { return ScriptLocalization.Get( "GUI/Loading/OnlineFinishRaceHint" ); } }
			public static string OnlineFinishRaceHintTitle { get { return ScriptLocalization.Get( "GUI/Loading/OnlineFinishRaceHintTitle" ); } }
			public static string OnlineGainNitroHint { get { return ScriptLocalization.Get( "GUI/Loading/OnlineGainNitroHint" ); } }
			public static string OnlineGainNitroHintTitle { get { return ScriptLocalization.Get( "GUI/Loading/OnlineGainNitroHintTitle" ); } }
			public static string OnlinePoliceHelmetHint { get { return ScriptLocalization.Get( "GUI/Loading/OnlinePoliceHelmetHint" ); } }
			public static string OnlinePoliceHelmetHintTitle { get { return ScriptLocalization.Get( "GUI/Loading/OnlinePoliceHelmetHintTitle" ); } }
			public static string OnlineUnhelmetedRiderHint { get { return ScriptLocalization.Get( "GUI/Loading/OnlineUnhelmetedRiderHint" ); } }
			public static string OnlineUnhelmetedRiderHintTitle { get { return ScriptLocalization.Get( "GUI/Loading/OnlineUnhelmetedRiderHintTitle" ); } }
			public static string PickupsHint { get { return ScriptLocalization.Get( "GUI/Loading/PickupsHint" ); } }
			public static string PickupsTitle { get { return ScriptLocalization.Get( "GUI/Loading/PickupsTitle" ); } }
			public static string PowerShieldsHint { get { return ScriptLocalization.Get( "GUI/Loading/PowerShieldsHint" ); } }
			public static string PowerShieldsTitle { get { return ScriptLocalization.Get( "GUI/Loading/PowerShieldsTitle" ); } }
			public static string SkillTreeHint { get { return ScriptLocalization.Get( "GUI/Loading/SkillTreeHint" ); } }
			public static string SkillTreeHintTitle { get { return ScriptLocalization.Get( "GUI/Loading/SkillTreeHintTitle" ); } }
			/// <summary>
			/// StoreHint has no matching title property in this class, unlike most hints above it.
			/// </summary>
			public static string StoreHint { get { return ScriptLocalization.Get( "GUI/Loading/StoreHint" ); } }
		}

		/// <summary>
		/// Keys under "DLC". These are plain lookups like the rest; none of them does any checking
		/// or validation.
		/// </summary>
		public static class DLC
		{
			public static string CharacterNameLabel { get { return ScriptLocalization.Get( "DLC/CharacterNameLabel" ); } }
			public static string ConnectionFailed { get { return ScriptLocalization.Get( "DLC/ConnectionFailed" ); } }
			public static string DatabaseAccessFailed { get { return ScriptLocalization.Get( "DLC/DatabaseAccessFailed" ); } }
			public static string EmailAddressInvalid { get { return ScriptLocalization.Get( "DLC/EmailAddressInvalid" ); } }
			public static string EmailOffer { get { return ScriptLocalization.Get( "DLC/EmailOffer" ); } }
			public static string EmailPlaceholder { get { return ScriptLocalization.Get( "DLC/EmailPlaceholder" ); } }
			public static string EmailSubmitted { get { return ScriptLocalization.Get( "DLC/EmailSubmitted" ); } }
			public static string NameSubmitted { get { return ScriptLocalization.Get( "DLC/NameSubmitted" ); } }
			public static string PlaceholderText { get { return ScriptLocalization.Get( "DLC/PlaceholderText" ); } }
			public static string ProhibitedName { get { return ScriptLocalization.Get( "DLC/ProhibitedName" ); } }
			/// <summary>
			/// SteamAuthFailed and ConnectionFailed only return message text. Deciding when to show
			/// them is up to the code that reads them.
			/// </summary>
			public static string SteamAuthFailed { get { return ScriptLocalization.Get( "DLC/SteamAuthFailed" ); } }
			public static string Submit { get { return ScriptLocalization.Get( "DLC/Submit" ); } }
		}

		/// <summary>
		/// One key per gang name under "Gang". Each read is a separate lookup, so the name shown
		/// follows whatever GetTermTranslation returns at that moment.
		/// </summary>
		public static class Gang
		{
			public static string Imperial { get { return ScriptLocalization.Get( "Gang/Imperial" ); } }
			public static string Jackals { get { return ScriptLocalization.Get( "Gang/Jackals" ); } }
			public static string Sigma { get { return ScriptLocalization.Get( "Gang/Sigma" ); } }
			public static string Sixer { get { return ScriptLocalization.Get( "Gang/Sixer" ); } }
		}

		public static class Early_Access
		{
			/// <summary>
			/// The category "Early Access" has a space, which becomes an underscore in the class
			/// name. Like the other Format properties, this one returns text that the caller must
			/// fill in.
			/// </summary>
			public static string SendCrashReportFormat { get { return ScriptLocalization.Get( "Early Access/SendCrashReportFormat" ); } }
		}

		/// <summary>
		/// One key per bike under "Bike". The property names copy the key's last part exactly,
		/// including digits and letter case such as BMGR695.
		/// </summary>
		public static class Bike
		{
			public static string Armored { get { return ScriptLocalization.Get( "Bike/Armored" ); } }
			public static string BMGR695 { get { return ScriptLocalization.Get( "Bike/BMGR695" ); } }
			public static string BPST1000 { get { return ScriptLocalization.Get( "Bike/BPST1000" ); } }
			public static string BravisoCC9 { get { return ScriptLocalization.Get( "Bike/BravisoCC9" ); } }
			public static string ClassicChopper { get { return ScriptLocalization.Get( "Bike/ClassicChopper" ); } }
			public static string CyberBike { get { return ScriptLocalization.Get( "Bike/CyberBike" ); } }
			public static string CyberBikeGold { get { return ScriptLocalization.Get( "Bike/CyberBikeGold" ); } }
			public static string Dozer { get { return ScriptLocalization.Get( "Bike/Dozer" ); } }
			public static string Grutale800 { get { return ScriptLocalization.Get( "Bike/Grutale800" ); } }
			public static string HardleyDavidson { get { return ScriptLocalization.Get( "Bike/HardleyDavidson" ); } }
			public static string HundoCBD { get { return ScriptLocalization.Get( "Bike/HundoCBD" ); } }
			public static string HunyadiCBR { get { return ScriptLocalization.Get( "Bike/HunyadiCBR" ); } }
			public static string KawabungaDirtbike { get { return ScriptLocalization.Get( "Bike/KawabungaDirtbike" ); } }
			public static string LeeroyChopper { get { return ScriptLocalization.Get( "Bike/LeeroyChopper" ); } }
			public static string Manicotti800s { get { return ScriptLocalization.Get( "Bike/Manicotti800s" ); } }
			public static string Manicotti900s { get { return ScriptLocalization.Get( "Bike/Manicotti900s" ); } }
			public static string ManOWar { get { return ScriptLocalization.Get( "Bike/ManOWar" ); } }
			public static string PoliceCruiser { get { return ScriptLocalization.Get( "Bike/PoliceCruiser" ); } }
			public static string ShovelChopper { get { return ScriptLocalization.Get( "Bike/ShovelChopper" ); } }
			public static string Snowblower5000 { get { return ScriptLocalization.Get( "Bike/Snowblower5000" ); } }
			public static string StuntChopper { get { return ScriptLocalization.Get( "Bike/StuntChopper" ); } }
			public static string TheDuke { get { return ScriptLocalization.Get( "Bike/TheDuke" ); } }
		}

		/// <summary>
		/// Keys with no category path are exposed directly on ScriptLocalization rather than in a
		/// nested class. Spaces in the key become underscores in the property name.
		/// </summary>
		public static string Find_Full_Servers_Secondary_Message { get { return ScriptLocalization.Get( "Find Full Servers Secondary Message" ); } }
		/// <summary>
		/// These GUI_Font_ and HUD_Font_ entries are read through Get just like text keys, so each
		/// returns whatever string the manager has for that key. Nothing here turns it into any
		/// other type.
		/// </summary>
		public static string GUI_Font_DCCAsh_36pt { get { return ScriptLocalization.Get( "GUI_Font_DCCAsh_36pt" ); } }
		public static string GUI_Font_GoodbyeLullaby_24pt { get { return ScriptLocalization.Get( "GUI_Font_GoodbyeLullaby_24pt" ); } }
		public static string GUI_Font_GoodbyeLullaby_30pt { get { return ScriptLocalization.Get( "GUI_Font_GoodbyeLullaby_30pt" ); } }
		public static string GUI_Font_MyriadPro_Regular_22pt { get { return ScriptLocalization.Get( "GUI_Font_MyriadPro_Regular_22pt" ); } }
		public static string GUI_Font_MyriadPro_Regular_24pt { get { return ScriptLocalization.Get( "GUI_Font_MyriadPro_Regular_24pt" ); } }
		public static string GUI_Font_MyriadPro_Regular_30pt { get { return ScriptLocalization.Get( "GUI_Font_MyriadPro_Regular_30pt" ); } }
		public static string GUI_Font_SimSun_22pt_SeparateAtlas { get { return ScriptLocalization.Get( "GUI_Font_SimSun_22pt_SeparateAtlas" ); } }
		public static string HUD_Font_DCCAsh_80pt { get { return ScriptLocalization.Get( "HUD_Font_DCCAsh_80pt" ); } }
		public static string HUD_Font_Title { get { return ScriptLocalization.Get( "HUD_Font_Title" ); } }
		public static string HUD_Tutorial_CriticalStrike { get { return ScriptLocalization.Get( "HUD_Tutorial_CriticalStrike" ); } }
		/// <summary>
		/// The key contains a hyphen, which is not allowed in an identifier, so the property name
		/// uses an underscore in its place.
		/// </summary>
		public static string MYRIADPRO_REGULAR { get { return ScriptLocalization.Get( "MYRIADPRO-REGULAR" ); } }
		public static string PutBackOnTrackMessage { get { return ScriptLocalization.Get( "PutBackOnTrackMessage" ); } }
		public static string ShortSwords { get { return ScriptLocalization.Get( "ShortSwords" ); } }
		/// <summary>
		/// This reads the uncategorised key "Takedown", which is separate from GUI.Takedown
		/// ("GUI/Takedown"). The two can hold different translations.
		/// </summary>
		public static string Takedown { get { return ScriptLocalization.Get( "Takedown" ); } }
		/// <summary>
		/// Last uncategorised key. Like every property here, it calls Get with the default
		/// arguments, so it asks for no right-to-left fix and passes a line length of 0.
		/// </summary>
		public static string TooLateToFinish { get { return ScriptLocalization.Get( "TooLateToFinish" ); } }
	
	}
}
