/*
 * Exposes localized menu and HUD text as static string properties, grouped into nested classes
 * under ScriptLocalization, so callers write ScriptLocalization.GUI_Option.MusicVolume instead of
 * repeating a term key. Every getter passes one fixed key literal to the enclosing class's Get and
 * returns the result as is, with no caching, so each read does a new lookup. The classes share no
 * state and need no call order. A class name follows its key path, with slashes and spaces turned
 * into underscores. In the GUI_ classes, the comment above each property repeats its key without
 * the leading "GUI/" segment.
 */
namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
		public static partial class GUI_Loading
		{
			// Loading/StoreHintTitle
			public static string StoreHintTitle { get {  return Get("GUI/Loading/StoreHintTitle"); }}

			// Loading/TakedownsHint
			public static string TakedownsHint { get {  return Get("GUI/Loading/TakedownsHint"); }}

			// Loading/TakedownsTitle
			public static string TakedownsTitle { get {  return Get("GUI/Loading/TakedownsTitle"); }}

			// Loading/TasersHint
			public static string TasersHint { get {  return Get("GUI/Loading/TasersHint"); }}

			// Loading/TasersTitle
			public static string TasersTitle { get {  return Get("GUI/Loading/TasersTitle"); }}

			// Loading/WeaponUpgradesHint
			public static string WeaponUpgradesHint { get {  return Get("GUI/Loading/WeaponUpgradesHint"); }}

			// Loading/WeaponUpgradesTitle
			public static string WeaponUpgradesTitle { get {  return Get("GUI/Loading/WeaponUpgradesTitle"); }}
		}

		/// <summary>
		/// Holds the single key under "GUI/Loading/Game Input/". The space in that path segment
		/// stays in the key but becomes an underscore in the class name. Its RearViewMirror is not
		/// the same as the ones in GUI_Loading_Gamepad_Input and GUI_Option. The three share a
		/// property name but look up three different keys, so the class a caller qualifies with
		/// decides which term comes back.
		/// </summary>
		public static class GUI_Loading_Game_Input
		{
			// Loading/Game Input/RearViewMirror
			public static string RearViewMirror { get {  return Get("GUI/Loading/Game Input/RearViewMirror"); }}
		}

		/// <summary>
		/// Getters for keys under "GUI/Loading/Gamepad Input/". The property name equals the last
		/// key segment, so GamepadGraphicHeader reads "GUI/Loading/Gamepad
		/// Input/GamepadGraphicHeader". Header here and Header in GUI_Multiplayer_Find_Server_Menu
		/// don't collide, because each sits in its own nested class, and callers must qualify it.
		/// Renaming a property breaks its callers at compile time but leaves the lookup unchanged,
		/// since only the string literal picks the term.
		/// </summary>
		public static class GUI_Loading_Gamepad_Input
		{
			// Loading/Gamepad Input/AttackLeft
			public static string AttackLeft { get {  return Get("GUI/Loading/Gamepad Input/AttackLeft"); }}

			// Loading/Gamepad Input/AttackRight
			public static string AttackRight { get {  return Get("GUI/Loading/Gamepad Input/AttackRight"); }}

			// Loading/Gamepad Input/CenterCamera
			public static string CenterCamera { get {  return Get("GUI/Loading/Gamepad Input/CenterCamera"); }}

			// Loading/Gamepad Input/Deflect
			public static string Deflect { get {  return Get("GUI/Loading/Gamepad Input/Deflect"); }}

			// Loading/Gamepad Input/GamepadGraphicHeader
			public static string GamepadGraphicHeader { get {  return Get("GUI/Loading/Gamepad Input/GamepadGraphicHeader"); }}

			// Loading/Gamepad Input/GrabRider
			public static string GrabRider { get {  return Get("GUI/Loading/Gamepad Input/GrabRider"); }}

			// Loading/Gamepad Input/Handbrake
			public static string Handbrake { get {  return Get("GUI/Loading/Gamepad Input/Handbrake"); }}

			// Loading/Gamepad Input/Header
			public static string Header { get {  return Get("GUI/Loading/Gamepad Input/Header"); }}

			// Loading/Gamepad Input/JumpJets
			public static string JumpJets { get {  return Get("GUI/Loading/Gamepad Input/JumpJets"); }}

			// Loading/Gamepad Input/Kick
			public static string Kick { get {  return Get("GUI/Loading/Gamepad Input/Kick"); }}

			// Loading/Gamepad Input/Nitro
			public static string Nitro { get {  return Get("GUI/Loading/Gamepad Input/Nitro"); }}

			// Loading/Gamepad Input/RearViewMirror
			public static string RearViewMirror { get {  return Get("GUI/Loading/Gamepad Input/RearViewMirror"); }}

			// Loading/Gamepad Input/Shoot
			public static string Shoot { get {  return Get("GUI/Loading/Gamepad Input/Shoot"); }}

			// Loading/Gamepad Input/Throttle
			public static string Throttle { get {  return Get("GUI/Loading/Gamepad Input/Throttle"); }}

			// Loading/Gamepad Input/WeaponSelect
			public static string WeaponSelect { get {  return Get("GUI/Loading/Gamepad Input/WeaponSelect"); }}
		}

		/// <summary>
		/// Menu titles under "GUI/Menu Title/". The key path keeps the space in "Menu Title" while
		/// the class name uses an underscore. Nothing builds the key from the class name at run
		/// time, so editing one doesn't affect the other. UnlockSubtitleFormat is returned raw,
		/// like every other getter here. Any filling of placeholders in that text happens at the
		/// caller.
		/// </summary>
		public static class GUI_Menu_Title
		{
			// Menu Title/BikeSelection
			public static string BikeSelection { get {  return Get("GUI/Menu Title/BikeSelection"); }}

			// Menu Title/CreditsMenu
			public static string CreditsMenu { get {  return Get("GUI/Menu Title/CreditsMenu"); }}

			// Menu Title/InputOptions
			public static string InputOptions { get {  return Get("GUI/Menu Title/InputOptions"); }}

			// Menu Title/KickPlayer
			public static string KickPlayer { get {  return Get("GUI/Menu Title/KickPlayer"); }}

			// Menu Title/MainOptions
			public static string MainOptions { get {  return Get("GUI/Menu Title/MainOptions"); }}

			// Menu Title/MissionDetails
			public static string MissionDetails { get {  return Get("GUI/Menu Title/MissionDetails"); }}

			// Menu Title/MultiplayerJoin
			public static string MultiplayerJoin { get {  return Get("GUI/Menu Title/MultiplayerJoin"); }}

			// Menu Title/OnlinePause
			public static string OnlinePause { get {  return Get("GUI/Menu Title/OnlinePause"); }}

			// Menu Title/PauseMenu
			public static string PauseMenu { get {  return Get("GUI/Menu Title/PauseMenu"); }}

			// Menu Title/PlaythroughResults
			public static string PlaythroughResults { get {  return Get("GUI/Menu Title/PlaythroughResults"); }}

			// Menu Title/QuickRaceResults
			public static string QuickRaceResults { get {  return Get("GUI/Menu Title/QuickRaceResults"); }}

			// Menu Title/Rebinding
			public static string Rebinding { get {  return Get("GUI/Menu Title/Rebinding"); }}

			// Menu Title/SoundOptions
			public static string SoundOptions { get {  return Get("GUI/Menu Title/SoundOptions"); }}

			// Menu Title/Store
			public static string Store { get {  return Get("GUI/Menu Title/Store"); }}

			// Menu Title/Story
			public static string Story { get {  return Get("GUI/Menu Title/Story"); }}

			// Menu Title/ToBeContinued
			public static string ToBeContinued { get {  return Get("GUI/Menu Title/ToBeContinued"); }}

			// Menu Title/UnlockReport
			public static string UnlockReport { get {  return Get("GUI/Menu Title/UnlockReport"); }}

			// Menu Title/UnlockSubtitleFormat
			public static string UnlockSubtitleFormat { get {  return Get("GUI/Menu Title/UnlockSubtitleFormat"); }}

			// Menu Title/Upgrades
			public static string Upgrades { get {  return Get("GUI/Menu Title/Upgrades"); }}

			// Menu Title/VideoOptions
			public static string VideoOptions { get {  return Get("GUI/Menu Title/VideoOptions"); }}

			// Menu Title/WeaponSelection
			public static string WeaponSelection { get {  return Get("GUI/Menu Title/WeaponSelection"); }}
		}

		/// <summary>
		/// Result and score labels under "GUI/Multiplayer/". Each property reads the literal
		/// "GUI/Multiplayer/" followed by its own name; for example, DamageDone reads
		/// "GUI/Multiplayer/DamageDone" and TtoalScore reads "GUI/Multiplayer/TtoalScore". The
		/// literal, not the identifier, selects the term, so renaming a property alone keeps the
		/// same lookup. KillsFormat and RoundCompleteFormat come back unformatted, and the caller
		/// supplies any values.
		/// </summary>
		public static class GUI_Multiplayer
		{
			// Multiplayer/AverageRacePosition
			public static string AverageRacePosition { get {  return Get("GUI/Multiplayer/AverageRacePosition"); }}

			// Multiplayer/CarClosePasses
			public static string CarClosePasses { get {  return Get("GUI/Multiplayer/CarClosePasses"); }}

			// Multiplayer/CopKills
			public static string CopKills { get {  return Get("GUI/Multiplayer/CopKills"); }}

			// Multiplayer/DamageDone
			public static string DamageDone { get {  return Get("GUI/Multiplayer/DamageDone"); }}

			// Multiplayer/Deaths
			public static string Deaths { get {  return Get("GUI/Multiplayer/Deaths"); }}

			// Multiplayer/GunAccuracy
			public static string GunAccuracy { get {  return Get("GUI/Multiplayer/GunAccuracy"); }}

			// Multiplayer/KillsFormat
			public static string KillsFormat { get {  return Get("GUI/Multiplayer/KillsFormat"); }}

			// Multiplayer/KillStreakBest
			public static string KillStreakBest { get {  return Get("GUI/Multiplayer/KillStreakBest"); }}

			// Multiplayer/MeleeAccuracy
			public static string MeleeAccuracy { get {  return Get("GUI/Multiplayer/MeleeAccuracy"); }}

			// Multiplayer/NextGameBeginsIn
			public static string NextGameBeginsIn { get {  return Get("GUI/Multiplayer/NextGameBeginsIn"); }}

			// Multiplayer/PlayerKills
			public static string PlayerKills { get {  return Get("GUI/Multiplayer/PlayerKills"); }}

			// Multiplayer/RacePositionBest
			public static string RacePositionBest { get {  return Get("GUI/Multiplayer/RacePositionBest"); }}

			// Multiplayer/RaceTime
			public static string RaceTime { get {  return Get("GUI/Multiplayer/RaceTime"); }}

			// Multiplayer/RaceTimeBest
			public static string RaceTimeBest { get {  return Get("GUI/Multiplayer/RaceTimeBest"); }}

			// Multiplayer/RoundCompleteFormat
			public static string RoundCompleteFormat { get {  return Get("GUI/Multiplayer/RoundCompleteFormat"); }}

			// Multiplayer/TeamKillScore
			public static string TeamKillScore { get {  return Get("GUI/Multiplayer/TeamKillScore"); }}

			// Multiplayer/TeamRacePlacementScore
			public static string TeamRacePlacementScore { get {  return Get("GUI/Multiplayer/TeamRacePlacementScore"); }}

			// Multiplayer/TotalTeamRoundScore
			public static string TotalTeamRoundScore { get {  return Get("GUI/Multiplayer/TotalTeamRoundScore"); }}

			// Multiplayer/TtoalScore
			public static string TtoalScore { get {  return Get("GUI/Multiplayer/TtoalScore"); }}

			// Multiplayer/YourKillScore
			public static string YourKillScore { get {  return Get("GUI/Multiplayer/YourKillScore"); }}

			// Multiplayer/YourRacePositionScore
			public static string YourRacePositionScore { get {  return Get("GUI/Multiplayer/YourRacePositionScore"); }}
		}

		/// <summary>
		/// Keys one level below GUI_Multiplayer, starting with "GUI/Multiplayer/Find Server Menu/",
		/// with the path flattened into the class name. It is declared directly inside
		/// ScriptLocalization, beside GUI_Multiplayer rather than within it. Callers therefore
		/// reach it as ScriptLocalization.GUI_Multiplayer_Find_Server_Menu.Header, not through
		/// GUI_Multiplayer.
		/// </summary>
		public static class GUI_Multiplayer_Find_Server_Menu
		{
			// Multiplayer/Find Server Menu/Header
			public static string Header { get {  return Get("GUI/Multiplayer/Find Server Menu/Header"); }}

			// Multiplayer/Find Server Menu/ScheduledEventMessage
			public static string ScheduledEventMessage { get {  return Get("GUI/Multiplayer/Find Server Menu/ScheduledEventMessage"); }}

			// Multiplayer/Find Server Menu/SeatsNeeded
			public static string SeatsNeeded { get {  return Get("GUI/Multiplayer/Find Server Menu/SeatsNeeded"); }}
		}

		/// <summary>
		/// Goes one segment further than GUI_Multiplayer_Find_Server_Menu, into ".../Button/". The
		/// last key segment, "Find Server", holds a space, which a C# identifier cannot. So the
		/// property is named Find_Server while the literal keeps the space: reading Find_Server
		/// passes "GUI/Multiplayer/Find Server Menu/Button/Find Server" to Get.
		/// </summary>
		public static class GUI_Multiplayer_Find_Server_Menu_Button
		{
			// Multiplayer/Find Server Menu/Button/Find Server
			public static string Find_Server { get {  return Get("GUI/Multiplayer/Find Server Menu/Button/Find Server"); }}
		}

		/// <summary>
		/// Single key whose last segment, "Instruction Text", contains a space. The property
		/// Instruction_Text maps it with an underscore, the same rule used for Find_Server. The key
		/// string itself still carries the space.
		/// </summary>
		public static class GUI_Multiplayer_Kick_Player_Menu
		{
			// Multiplayer/Kick Player Menu/Instruction Text
			public static string Instruction_Text { get {  return Get("GUI/Multiplayer/Kick Player Menu/Instruction Text"); }}
		}

		/// <summary>
		/// Two keys under "GUI/Multiplayer/SwitchTeams/". Their final segments contain spaces and
		/// are mapped to underscored property names. The confirmation and the notification are
		/// distinct terms fetched by distinct calls, so showing both costs two lookups.
		/// </summary>
		public static class GUI_Multiplayer_SwitchTeams
		{
			// Multiplayer/SwitchTeams/Switch Teams Confirmation
			public static string Switch_Teams_Confirmation { get {  return Get("GUI/Multiplayer/SwitchTeams/Switch Teams Confirmation"); }}

			// Multiplayer/SwitchTeams/Switch Teams Notification
			public static string Switch_Teams_Notification { get {  return Get("GUI/Multiplayer/SwitchTeams/Switch Teams Notification"); }}
		}

		/// <summary>
		/// Team display names. BlueTeam and RedTeam look up keys of their own, separate from
		/// TeamListHeaderBlue and TeamListHeaderRed in GUI_MultiplayerJoin. The text shown for a
		/// team and the header of its list can therefore differ.
		/// </summary>
		public static class GUI_Multiplayer_Team
		{
			// Multiplayer/Team/BlueTeam
			public static string BlueTeam { get {  return Get("GUI/Multiplayer/Team/BlueTeam"); }}

			// Multiplayer/Team/RedTeam
			public static string RedTeam { get {  return Get("GUI/Multiplayer/Team/RedTeam"); }}
		}

		/// <summary>
		/// Keys under "GUI/MultiplayerJoin/". That is one path segment written without a space, not
		/// a child of "GUI/Multiplayer", so the class name has no underscore between Multiplayer
		/// and Join. Three TeamListHeader getters cover Blue, Red and Undecided. Code that shows a
		/// list header has to pick one by team itself, because no getter takes a team argument.
		/// </summary>
		public static class GUI_MultiplayerJoin
		{
			// MultiplayerJoin/BaseWeapons
			public static string BaseWeapons { get {  return Get("GUI/MultiplayerJoin/BaseWeapons"); }}

			// MultiplayerJoin/ChooseBike
			public static string ChooseBike { get {  return Get("GUI/MultiplayerJoin/ChooseBike"); }}

			// MultiplayerJoin/ChooseRide
			public static string ChooseRide { get {  return Get("GUI/MultiplayerJoin/ChooseRide"); }}

			// MultiplayerJoin/ChooseTeam
			public static string ChooseTeam { get {  return Get("GUI/MultiplayerJoin/ChooseTeam"); }}

			// MultiplayerJoin/QuitConfirmation
			public static string QuitConfirmation { get {  return Get("GUI/MultiplayerJoin/QuitConfirmation"); }}

			// MultiplayerJoin/TeamFullMessage
			public static string TeamFullMessage { get {  return Get("GUI/MultiplayerJoin/TeamFullMessage"); }}

			// MultiplayerJoin/TeamListHeaderBlue
			public static string TeamListHeaderBlue { get {  return Get("GUI/MultiplayerJoin/TeamListHeaderBlue"); }}

			// MultiplayerJoin/TeamListHeaderRed
			public static string TeamListHeaderRed { get {  return Get("GUI/MultiplayerJoin/TeamListHeaderRed"); }}

			// MultiplayerJoin/TeamListHeaderUndecided
			public static string TeamListHeaderUndecided { get {  return Get("GUI/MultiplayerJoin/TeamListHeaderUndecided"); }}
		}

		/// <summary>
		/// Error texts under "GUI/Online/". Each getter only fetches a message. Which condition
		/// leads to which message, and when it is shown, is decided by the callers.
		/// </summary>
		public static class GUI_Online
		{
			// Online/NoEmptySeatsError
			public static string NoEmptySeatsError { get {  return Get("GUI/Online/NoEmptySeatsError"); }}

			// Online/NoServersError
			public static string NoServersError { get {  return Get("GUI/Online/NoServersError"); }}

			// Online/ServersFullError
			public static string ServersFullError { get {  return Get("GUI/Online/ServersFullError"); }}

			// Online/SteamConnectionError
			public static string SteamConnectionError { get {  return Get("GUI/Online/SteamConnectionError"); }}

			// Online/SteamServersError
			public static string SteamServersError { get {  return Get("GUI/Online/SteamServersError"); }}

			// Online/UpdateClientError
			public static string UpdateClientError { get {  return Get("GUI/Online/UpdateClientError"); }}
		}

		/// <summary>
		/// Options screen text under "GUI/Option/". Every Setting* getter is a separate term, one
		/// per level word (Low, Lowest, Medium, Middle, Near, Far and so on). Nothing here maps a
		/// stored option value to one of them, so the code that shows a setting must choose the
		/// getter. DisplayNumberFormat, like the rest, is returned without any values inserted.
		/// </summary>
		public static class GUI_Option
		{
			// Option/AntialiasingName
			public static string AntialiasingName { get {  return Get("GUI/Option/AntialiasingName"); }}

			// Option/AntialiasingValue
			public static string AntialiasingValue { get {  return Get("GUI/Option/AntialiasingValue"); }}

			// Option/ControllerAutoCenterCamera
			public static string ControllerAutoCenterCamera { get {  return Get("GUI/Option/ControllerAutoCenterCamera"); }}

			// Option/ControllerInvertYName
			public static string ControllerInvertYName { get {  return Get("GUI/Option/ControllerInvertYName"); }}

			// Option/ControllerRumbleName
			public static string ControllerRumbleName { get {  return Get("GUI/Option/ControllerRumbleName"); }}

			// Option/ControllerSensitivityXName
			public static string ControllerSensitivityXName { get {  return Get("GUI/Option/ControllerSensitivityXName"); }}

			// Option/ControllerSensitivityYName
			public static string ControllerSensitivityYName { get {  return Get("GUI/Option/ControllerSensitivityYName"); }}

			// Option/Display
			public static string Display { get {  return Get("GUI/Option/Display"); }}

			// Option/DisplayNumberFormat
			public static string DisplayNumberFormat { get {  return Get("GUI/Option/DisplayNumberFormat"); }}

			// Option/FoVName
			public static string FoVName { get {  return Get("GUI/Option/FoVName"); }}

			// Option/FullscreenName
			public static string FullscreenName { get {  return Get("GUI/Option/FullscreenName"); }}

			// Option/FullscreenValue
			public static string FullscreenValue { get {  return Get("GUI/Option/FullscreenValue"); }}

			// Option/LanguageName
			public static string LanguageName { get {  return Get("GUI/Option/LanguageName"); }}

			// Option/MasterVolume
			public static string MasterVolume { get {  return Get("GUI/Option/MasterVolume"); }}

			// Option/ModelDetailName
			public static string ModelDetailName { get {  return Get("GUI/Option/ModelDetailName"); }}

			// Option/MouseAutoCenterCamera
			public static string MouseAutoCenterCamera { get {  return Get("GUI/Option/MouseAutoCenterCamera"); }}

			// Option/MouseInvertYName
			public static string MouseInvertYName { get {  return Get("GUI/Option/MouseInvertYName"); }}

			// Option/MouseSensitivityXName
			public static string MouseSensitivityXName { get {  return Get("GUI/Option/MouseSensitivityXName"); }}

			// Option/MouseSensitivityYName
			public static string MouseSensitivityYName { get {  return Get("GUI/Option/MouseSensitivityYName"); }}

			// Option/MusicVolume
			public static string MusicVolume { get {  return Get("GUI/Option/MusicVolume"); }}

			// Option/QualityName
			public static string QualityName { get {  return Get("GUI/Option/QualityName"); }}

			// Option/RearViewMirror
			public static string RearViewMirror { get {  return Get("GUI/Option/RearViewMirror"); }}

			// Option/RearViewName
			public static string RearViewName { get {  return Get("GUI/Option/RearViewName"); }}

			// Option/ResolutionName
			public static string ResolutionName { get {  return Get("GUI/Option/ResolutionName"); }}

			// Option/RestartPrompt
			public static string RestartPrompt { get {  return Get("GUI/Option/RestartPrompt"); }}

			// Option/SettingFar
			public static string SettingFar { get {  return Get("GUI/Option/SettingFar"); }}

			// Option/SettingFarther
			public static string SettingFarther { get {  return Get("GUI/Option/SettingFarther"); }}

			// Option/SettingFarthest
			public static string SettingFarthest { get {  return Get("GUI/Option/SettingFarthest"); }}

			// Option/SettingHigh
			public static string SettingHigh { get {  return Get("GUI/Option/SettingHigh"); }}

			// Option/SettingHighest
			public static string SettingHighest { get {  return Get("GUI/Option/SettingHighest"); }}

			// Option/SettingLow
			public static string SettingLow { get {  return Get("GUI/Option/SettingLow"); }}

			// Option/SettingLowest
			public static string SettingLowest { get {  return Get("GUI/Option/SettingLowest"); }}

			// Option/SettingMedium
			public static string SettingMedium { get {  return Get("GUI/Option/SettingMedium"); }}

			// Option/SettingMiddle
			public static string SettingMiddle { get {  return Get("GUI/Option/SettingMiddle"); }}

			// Option/SettingNear
			public static string SettingNear { get {  return Get("GUI/Option/SettingNear"); }}

			// Option/SettingNearest
			public static string SettingNearest { get {  return Get("GUI/Option/SettingNearest"); }}

			// Option/SFXVolume
			public static string SFXVolume { get {  return Get("GUI/Option/SFXVolume"); }}

			// Option/ShadowDistance
			public static string ShadowDistance { get {  return Get("GUI/Option/ShadowDistance"); }}

			// Option/TextureQualityName
			public static string TextureQualityName { get {  return Get("GUI/Option/TextureQualityName"); }}

			// Option/VoiceOverVolume
			public static string VoiceOverVolume { get {  return Get("GUI/Option/VoiceOverVolume"); }}

			// Option/VSyncName
			public static string VSyncName { get {  return Get("GUI/Option/VSyncName"); }}

			// Option/WindowedValue
			public static string WindowedValue { get {  return Get("GUI/Option/WindowedValue"); }}
		}

		/// <summary>
		/// Four keys, P1 to P4, under "GUI/PlayersNumbers/". They are plain properties rather than
		/// an indexed lookup. Code holding a player index must choose among them itself, for
		/// example index 2 to P2 if numbering starts at 1, and there is no getter for a fifth
		/// player.
		/// </summary>
		public static class GUI_PlayersNumbers
		{
			// PlayersNumbers/P1
			public static string P1 { get {  return Get("GUI/PlayersNumbers/P1"); }}

			// PlayersNumbers/P2
			public static string P2 { get {  return Get("GUI/PlayersNumbers/P2"); }}

			// PlayersNumbers/P3
			public static string P3 { get {  return Get("GUI/PlayersNumbers/P3"); }}

			// PlayersNumbers/P4
			public static string P4 { get {  return Get("GUI/PlayersNumbers/P4"); }}
		}

		/// <summary>
		/// Seven terms: Custom plus Level0 through Level5. The keys are fixed literals, so turning
		/// a numeric quality level into text is the caller's job; for example, level 3 needs
		/// Level3, which reads "GUI/Quality Setting/Level3". The space in "Quality Setting" becomes
		/// an underscore only in the class name.
		/// </summary>
		public static class GUI_Quality_Setting
		{
			// Quality Setting/Custom
			public static string Custom { get {  return Get("GUI/Quality Setting/Custom"); }}

			// Quality Setting/Level0
			public static string Level0 { get {  return Get("GUI/Quality Setting/Level0"); }}

			// Quality Setting/Level1
			public static string Level1 { get {  return Get("GUI/Quality Setting/Level1"); }}

			// Quality Setting/Level2
			public static string Level2 { get {  return Get("GUI/Quality Setting/Level2"); }}

			// Quality Setting/Level3
			public static string Level3 { get {  return Get("GUI/Quality Setting/Level3"); }}

			// Quality Setting/Level4
			public static string Level4 { get {  return Get("GUI/Quality Setting/Level4"); }}

			// Quality Setting/Level5
			public static string Level5 { get {  return Get("GUI/Quality Setting/Level5"); }}
		}

		/// <summary>
		/// Labels under "GUI/QuickRaceSelect/". Each value comes straight from Get. Any time, rank
		/// or track name shown next to these labels is not produced here.
		/// </summary>
		public static class GUI_QuickRaceSelect
		{
			// QuickRaceSelect/BestTime
			public static string BestTime { get {  return Get("GUI/QuickRaceSelect/BestTime"); }}

			// QuickRaceSelect/GlobalRank
			public static string GlobalRank { get {  return Get("GUI/QuickRaceSelect/GlobalRank"); }}

			// QuickRaceSelect/Track
			public static string Track { get {  return Get("GUI/QuickRaceSelect/Track"); }}
		}

		/// <summary>
		/// One key, "GUI/SkillTree/UpgradeItemMaxedOutText", read fresh from Get on every access.
		/// </summary>
		public static class GUI_SkillTree
		{
			// SkillTree/UpgradeItemMaxedOutText
			public static string UpgradeItemMaxedOutText { get {  return Get("GUI/SkillTree/UpgradeItemMaxedOutText"); }}
		}

		/// <summary>
		/// Splash screen keys under "GUI/Splash Screen/"; the space in that segment becomes the
		/// underscore in GUI_Splash_Screen. Headers and body text are separate terms, so
		/// StreamersHeader and StreamersText are fetched by two independent calls.
		/// </summary>
		public static class GUI_Splash_Screen
		{
			// Splash Screen/CopyrightText
			public static string CopyrightText { get {  return Get("GUI/Splash Screen/CopyrightText"); }}

			// Splash Screen/DevelopersHeader
			public static string DevelopersHeader { get {  return Get("GUI/Splash Screen/DevelopersHeader"); }}

			// Splash Screen/PublishersHeader
			public static string PublishersHeader { get {  return Get("GUI/Splash Screen/PublishersHeader"); }}

			// Splash Screen/StreamersHeader
			public static string StreamersHeader { get {  return Get("GUI/Splash Screen/StreamersHeader"); }}

			// Splash Screen/StreamersText
			public static string StreamersText { get {  return Get("GUI/Splash Screen/StreamersText"); }}
		}

		/// <summary>
		/// Stat labels under "GUI/Stats/", each with its own key, so no two properties in this
		/// class share a term. C4Kills begins with a letter and needs no prefix on its identifier.
		/// Compare _1UpUsed in HUD, where the key segment starts with a digit.
		/// </summary>
		public static class GUI_Stats
		{
			// Stats/BatKills
			public static string BatKills { get {  return Get("GUI/Stats/BatKills"); }}

			// Stats/C4Kills
			public static string C4Kills { get {  return Get("GUI/Stats/C4Kills"); }}

			// Stats/CashGain
			public static string CashGain { get {  return Get("GUI/Stats/CashGain"); }}

			// Stats/CrashResist
			public static string CrashResist { get {  return Get("GUI/Stats/CrashResist"); }}

			// Stats/CritChance
			public static string CritChance { get {  return Get("GUI/Stats/CritChance"); }}

			// Stats/CritDamage
			public static string CritDamage { get {  return Get("GUI/Stats/CritDamage"); }}

			// Stats/EnemiesDisarmed
			public static string EnemiesDisarmed { get {  return Get("GUI/Stats/EnemiesDisarmed"); }}

			// Stats/FallResist
			public static string FallResist { get {  return Get("GUI/Stats/FallResist"); }}

			// Stats/HealthGain
			public static string HealthGain { get {  return Get("GUI/Stats/HealthGain"); }}

			// Stats/NitroGain
			public static string NitroGain { get {  return Get("GUI/Stats/NitroGain"); }}

			// Stats/QuickRaceBestTimeLabel
			public static string QuickRaceBestTimeLabel { get {  return Get("GUI/Stats/QuickRaceBestTimeLabel"); }}

			// Stats/ShootingKills
			public static string ShootingKills { get {  return Get("GUI/Stats/ShootingKills"); }}

			// Stats/SledgehammerKills
			public static string SledgehammerKills { get {  return Get("GUI/Stats/SledgehammerKills"); }}

			// Stats/TotalKills
			public static string TotalKills { get {  return Get("GUI/Stats/TotalKills"); }}

			// Stats/VehicleAcceleration
			public static string VehicleAcceleration { get {  return Get("GUI/Stats/VehicleAcceleration"); }}

			// Stats/VehicleBoost
			public static string VehicleBoost { get {  return Get("GUI/Stats/VehicleBoost"); }}

			// Stats/VehicleDurability
			public static string VehicleDurability { get {  return Get("GUI/Stats/VehicleDurability"); }}

			// Stats/VehicleGrip
			public static string VehicleGrip { get {  return Get("GUI/Stats/VehicleGrip"); }}

			// Stats/VehicleMaxSpeed
			public static string VehicleMaxSpeed { get {  return Get("GUI/Stats/VehicleMaxSpeed"); }}

			// Stats/VehicleSteering
			public static string VehicleSteering { get {  return Get("GUI/Stats/VehicleSteering"); }}

			// Stats/XPGain
			public static string XPGain { get {  return Get("GUI/Stats/XPGain"); }}
		}

		/// <summary>
		/// Unlock messages under "GUI/Unlocks/". ApocaplypseNow passes "GUI/Unlocks/ApocaplypseNow"
		/// to Get exactly as written, and GenericUnlockedFormat comes back raw. The HUD class after
		/// this one works differently: its keys start at "HUD/" with no "GUI/" segment, and its
		/// _1UpUsed property has a leading underscore because a C# identifier cannot begin with the
		/// digit in "1UpUsed".
		/// </summary>
		public static class GUI_Unlocks
		{
			// Unlocks/AmericasRuinsUnlock
			public static string AmericasRuinsUnlock { get {  return Get("GUI/Unlocks/AmericasRuinsUnlock"); }}

			// Unlocks/ApocaplypseNow
			public static string ApocaplypseNow { get {  return Get("GUI/Unlocks/ApocaplypseNow"); }}

			// Unlocks/BikeUnlocked
			public static string BikeUnlocked { get {  return Get("GUI/Unlocks/BikeUnlocked"); }}

			// Unlocks/DangerZoneUnlock
			public static string DangerZoneUnlock { get {  return Get("GUI/Unlocks/DangerZoneUnlock"); }}

			// Unlocks/DesertAllianceUnlock
			public static string DesertAllianceUnlock { get {  return Get("GUI/Unlocks/DesertAllianceUnlock"); }}

			// Unlocks/DevilsBridgeUnlock
			public static string DevilsBridgeUnlock { get {  return Get("GUI/Unlocks/DevilsBridgeUnlock"); }}

			// Unlocks/GenericUnlockedFormat
			public static string GenericUnlockedFormat { get {  return Get("GUI/Unlocks/GenericUnlockedFormat"); }}

			// Unlocks/IceTheCopsUnlock
			public static string IceTheCopsUnlock { get {  return Get("GUI/Unlocks/IceTheCopsUnlock"); }}

			// Unlocks/ImminentDeathUnlock
			public static string ImminentDeathUnlock { get {  return Get("GUI/Unlocks/ImminentDeathUnlock"); }}

			// Unlocks/ImperialWheels
			public static string ImperialWheels { get {  return Get("GUI/Unlocks/ImperialWheels"); }}

			// Unlocks/OutraceThe666Unlock
			public static string OutraceThe666Unlock { get {  return Get("GUI/Unlocks/OutraceThe666Unlock"); }}

			// Unlocks/QuickPlayLevelUnlocked
			public static string QuickPlayLevelUnlocked { get {  return Get("GUI/Unlocks/QuickPlayLevelUnlocked"); }}

			// Unlocks/RiderUnlocked
			public static string RiderUnlocked { get {  return Get("GUI/Unlocks/RiderUnlocked"); }}

			// Unlocks/RidgeRampageUnlock
			public static string RidgeRampageUnlock { get {  return Get("GUI/Unlocks/RidgeRampageUnlock"); }}

			// Unlocks/SIGMAChillUnlock
			public static string SIGMAChillUnlock { get {  return Get("GUI/Unlocks/SIGMAChillUnlock"); }}
		}

		public static partial class HUD
		{
			// HUD/1UpUsed
			public static string _1UpUsed { get {  return Get("HUD/1UpUsed"); }}

			// HUD/BonusKillMessageCrash
			public static string BonusKillMessageCrash { get {  return Get("HUD/BonusKillMessageCrash"); }}

			// HUD/BonusKillMessageDecapFormat
			public static string BonusKillMessageDecapFormat { get {  return Get("HUD/BonusKillMessageDecapFormat"); }}

			// HUD/CarRainWarning
			public static string CarRainWarning { get {  return Get("HUD/CarRainWarning"); }}

			// HUD/ChemicalZoneMessage
			public static string ChemicalZoneMessage { get {  return Get("HUD/ChemicalZoneMessage"); }}

			// HUD/CrazyModeWarning
			public static string CrazyModeWarning { get {  return Get("HUD/CrazyModeWarning"); }}

			// HUD/CritAttackTutorial
			public static string CritAttackTutorial { get {  return Get("HUD/CritAttackTutorial"); }}

			// HUD/DangerEnemiesIncoming
			public static string DangerEnemiesIncoming { get {  return Get("HUD/DangerEnemiesIncoming"); }}

			// HUD/DefyDeathActiveMessage
			public static string DefyDeathActiveMessage { get {  return Get("HUD/DefyDeathActiveMessage"); }}

			// HUD/DPadLocalization
			public static string DPadLocalization { get {  return Get("HUD/DPadLocalization"); }}

			// HUD/Escaped
			public static string Escaped { get {  return Get("HUD/Escaped"); }}

			// HUD/GameOver
			public static string GameOver { get {  return Get("HUD/GameOver"); }}

			// HUD/GameOverMsg1
			public static string GameOverMsg1 { get {  return Get("HUD/GameOverMsg1"); }}

			// HUD/GameOverMsg2
			public static string GameOverMsg2 { get {  return Get("HUD/GameOverMsg2"); }}

			// HUD/GameOverMsg3
			public static string GameOverMsg3 { get {  return Get("HUD/GameOverMsg3"); }}

			// HUD/GameOverMsg4
			public static string GameOverMsg4 { get {  return Get("HUD/GameOverMsg4"); }}

			// HUD/KilledAllyMessage
			public static string KilledAllyMessage { get {  return Get("HUD/KilledAllyMessage"); }}

			// HUD/KillsToWin
			public static string KillsToWin { get {  return Get("HUD/KillsToWin"); }}

			// HUD/LifeRemaining
			public static string LifeRemaining { get {  return Get("HUD/LifeRemaining"); }}

			// HUD/LivesRemaining
			public static string LivesRemaining { get {  return Get("HUD/LivesRemaining"); }}
		}
	}
}
