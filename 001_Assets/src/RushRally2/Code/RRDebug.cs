/*
 * Holds the game's debug switches as static flags behind properties. Most getters AND the flag
 * with IsEditorOrDebugBuild, so a release player reads false whatever was set, while a few
 * properties return the raw value in any build. The static constructor starts the nested GUI
 * class, which hooks Update and OnGUI on MonoBehaviourProxy. Outside the editor it also logs the
 * version and system info, and it hooks Application.logMessageReceived so engine messages with
 * known bad prefixes freeze time and pause. DumpGameState builds a one-shot text report from game
 * mode state, player state and any DumpingGameState subscribers, then logs it and breaks. GUI
 * keeps named tabs shown as a selection grid while ShowDebugInfo is on, and runs the static
 * constructors of EntryAttribute static classes so they can add their own tabs.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class RRDebug
{
	/// <summary>
	/// Backing fields have no initializers, so every flag starts false. Setters store values in any
	/// build, and most getters mask them outside the editor or a debug build.
	/// </summary>
	private static bool alwaysWinMissions;
	private static bool neverDie;
	private static bool infiniteAmmo;
	private static bool infiniteNitro;
	private static bool infiniteCrit;
	private static bool canJumpJet;
	private static bool infiniteJumpJetFuel;
	private static bool unlockAllRiders;
	private static bool invincibleEnemies;
	private static bool player1Autopilot;
	private static bool player2Autopilot;
	private static bool player3Autopilot;
	private static bool player4Autopilot;
	private static bool autoRetryQuickRaceMissions;
	private static bool forceShowStory;
	private static bool forceShowStore;
	private static bool forceShowUnlocks;
	private static bool forceShowToBeContinued;
	private static bool skipMissionDetails;
	private static bool skipBikeSelection;
	private static bool pauseOnMissionEnd;
	private static bool pauseOnPlayerDeath;
	private static bool enableRandomRiderChoice;
	private static bool enableCrashStateSaving;
	private static bool disableFog;
	private static bool allowModifiedTreePrototypes;
	private static bool showParticipantPrefabOverrides;
	private static bool showDebugInfo;
	private static bool showEventAndMouseInfo;
	private static bool showJoystickInfo;
	private static bool showGUIInputInfo;
	private static bool showGameplayInputInfo;
	private static bool showGameModeInfo;
	private static bool showGameStateInfo;
	private static bool showSceneInfo;
	private static bool showFrameTimeInfo;
	private static bool showGUIStateInfo;
	private static bool showCrashOptions;
	private static bool disableMusic;
	private static bool disableSpawnPoolInitSetup;
	private static bool disableObjectCutup;
	private static bool disableApplySavedQualitySettings;
	private static bool disableVerboseLogging;
	private static bool disableLocalization;
	private static bool disableCursorHiding;
	private static bool disableHUDElements;
	private static bool disableDebugHUD;
	private static bool lockAssemblyReloadsWhenPlaying;
	private static bool useSphericalClipping;
	private static bool ignoreGameModeStartingWeapons;
	private static bool disableImpactEffects;
	/// <summary>
	/// Nullable flags: their getters treat null the same as false, so an unset value reads as off.
	/// </summary>
	private static bool? showBikeAIPathing;
	private static bool? showCarAIPathing;
	private static bool? showAIStates;
	private static bool? showAIMagneting;
	private static bool? hideMissionGizmos;
	private static bool? debugCollisions;
	/// <summary>
	/// Plain enum fields with no build gating; they hold the enum's default value until set.
	/// </summary>
	private static RRGameMode.Type defaultGameType;
	private static RRMission.Group defaultMissionGroup;
	private static bool? dontShowCutscene;
	private static bool? useNewMultiplayerLoadOut;
	/// <summary>
	/// Set by the first DumpGameState call and never cleared, so only one dump is produced per run
	/// of the domain.
	/// </summary>
	private static bool hasDumpedState;

	/// <summary>
	/// Raised by DumpGameState after the built-in sections are written, so subscribers append their
	/// own lines to the same builder before it is cleaned and logged.
	/// </summary>
	public static event Action<StringBuilder> DumpingGameState;

	/// <summary>
	/// Typical gated property: the setter stores unconditionally, but the getter returns false
	/// unless IsEditorOrDebugBuild, so setting true in a release player still reads false.
	/// </summary>
	public static bool AlwaysWinMissions
	{
		get
		{
			return IsEditorOrDebugBuild && alwaysWinMissions;
		}
		set
		{
			alwaysWinMissions = value;
		}
	}

	/// <summary>
	/// Not gated by IsEditorOrDebugBuild: the stored value is returned in every build, as with
	/// InfiniteAmmo, InfiniteNitro, DisableHUDElements, IgnoreGameModeStartingWeapons and the two
	/// default enum properties.
	/// </summary>
	public static bool NeverDie
	{
		get
		{
			return neverDie;
		}
		set
		{
			neverDie = value;
		}
	}

	public static bool InfiniteAmmo
	{
		get
		{
			return infiniteAmmo;
		}
		set
		{
			infiniteAmmo = value;
		}
	}

	public static bool InfiniteNitro
	{
		get
		{
			return infiniteNitro;
		}
		set
		{
			infiniteNitro = value;

		}
	}

	public static bool InfiniteCrit
	{
		get
		{
			return IsEditorOrDebugBuild && infiniteCrit;
		}
		set
		{
			infiniteCrit = value;
		}
	}

	public static bool CanJumpJet
	{
		get
		{
			return IsEditorOrDebugBuild && canJumpJet;
		}
		set
		{
			canJumpJet = value;
		}
	}

	public static bool InfiniteJumpJetFuel
	{
		get
		{
			return IsEditorOrDebugBuild && infiniteJumpJetFuel;
		}
		set
		{
			infiniteJumpJetFuel = value;
		}
	}

	public static bool UnlockAllRiders
	{
		get
		{
			return IsEditorOrDebugBuild && unlockAllRiders;
		}
		set
		{
			unlockAllRiders = value;
		}
	}

	public static bool InvincibleEnemies
	{
		get
		{
			return IsEditorOrDebugBuild && invincibleEnemies;
		}
		set
		{
			invincibleEnemies = value;
		}
	}

	public static bool Player1Autopilot
	{
		get
		{
			return IsEditorOrDebugBuild && player1Autopilot;
		}
		set
		{
			player1Autopilot = value;
		}
	}

	public static bool Player2Autopilot
	{
		get
		{
			return IsEditorOrDebugBuild && player2Autopilot;
		}
		set
		{
			player2Autopilot = value;
		}
	}

	public static bool Player3Autopilot
	{
		get
		{
			return IsEditorOrDebugBuild && player3Autopilot;
		}
		set
		{
			player3Autopilot = value;
		}
	}

	public static bool Player4Autopilot
	{
		get
		{
			return IsEditorOrDebugBuild && player4Autopilot;
		}
		set
		{
			player4Autopilot = value;
		}
	}

	public static bool AutoRetryQuickRaceMissions
	{
		get
		{
			return IsEditorOrDebugBuild && autoRetryQuickRaceMissions;
		}
		set
		{
			autoRetryQuickRaceMissions = value;
		}
	}

	public static bool ForceShowStory
	{
		get
		{
			return IsEditorOrDebugBuild && forceShowStory;
		}
		set
		{
			forceShowStory = value;
		}
	}

	public static bool ForceShowStore
	{
		get
		{
			return IsEditorOrDebugBuild && forceShowStore;
		}
		set
		{
			forceShowStore = value;
		}
	}

	public static bool ForceShowUnlocks
	{
		get
		{
			return IsEditorOrDebugBuild && forceShowUnlocks;

		}
		set
		{
			forceShowUnlocks = value;
		}
	}

	public static bool ForceShowToBeContinued
	{
		get
		{
			return IsEditorOrDebugBuild && forceShowToBeContinued;
		}
		set
		{
			forceShowToBeContinued = value;
		}
	}

	public static bool SkipMissionDetails
	{
		get
		{
			return IsEditorOrDebugBuild && skipMissionDetails;
		}
		set
		{
			skipMissionDetails = value;
		}
	}

	public static bool SkipBikeSelection
	{
		get
		{
			return IsEditorOrDebugBuild && skipBikeSelection;
		}
		set
		{
			skipBikeSelection = value;
		}
	}

	public static bool PauseOnMissionEnd
	{
		get
		{
			return IsEditorOrDebugBuild && pauseOnMissionEnd;
		}
		set
		{
			pauseOnMissionEnd = value;
		}
	}

	public static bool PauseOnPlayerDeath
	{
		get
		{
			return IsEditorOrDebugBuild && pauseOnPlayerDeath;
		}
		set
		{
			pauseOnPlayerDeath = value;
		}
	}

	public static bool EnableRandomRiderChoice
	{
		get
		{
			return IsEditorOrDebugBuild && enableRandomRiderChoice;
		}
		set
		{
			enableRandomRiderChoice = value;
		}
	}

	public static bool EnableCrashStateSaving
	{
		get
		{
			return IsEditorOrDebugBuild && enableCrashStateSaving;
		}
		set
		{
			enableCrashStateSaving = value;
		}
	}

	public static bool DisableFog
	{
		get
		{
			return IsEditorOrDebugBuild && disableFog;
		}
		set
		{
			disableFog = value;

		}
	}

	public static bool AllowModifiedTreePrototypes
	{
		get
		{
			return IsEditorOrDebugBuild && allowModifiedTreePrototypes;
		}
		set
		{
			allowModifiedTreePrototypes = value;
		}
	}

	public static bool ShowParticipantPrefabOverrides
	{
		get
		{
			return IsEditorOrDebugBuild && showParticipantPrefabOverrides;
		}
		set
		{
			showParticipantPrefabOverrides = value;
		}
	}

	public static bool ShowDebugInfo
	{
		get
		{
			return IsEditorOrDebugBuild && showDebugInfo;
		}
		set
		{
			showDebugInfo = value;
		}
	}

	public static bool ShowEventAndMouseInfo
	{
		get
		{
			return IsEditorOrDebugBuild && showEventAndMouseInfo;
		}
		set
		{
			showEventAndMouseInfo = value;
		}
	}

	public static bool ShowJoystickInfo
	{
		get
		{
			return IsEditorOrDebugBuild && showJoystickInfo;
		}
		set
		{
			showJoystickInfo = value;
		}
	}

	public static bool ShowGUIInputInfo
	{
		get
		{
			return IsEditorOrDebugBuild && showGUIInputInfo;
		}
		set
		{
			showGUIInputInfo = value;
		}
	}

	public static bool ShowGameplayInputInfo
	{
		get
		{
			return IsEditorOrDebugBuild && showGameplayInputInfo;
		}
		set
		{
			showGameplayInputInfo = value;
		}
	}

	public static bool ShowGameModeInfo
	{
		get
		{
			return IsEditorOrDebugBuild && showGameModeInfo;
		}
		set
		{
			showGameModeInfo = value;
		}
	}

	public static bool ShowGameStateInfo
	{
		get
		{
			return IsEditorOrDebugBuild && showGameStateInfo;
		}
		set
		{
			showGameStateInfo = value;
		}
	}

	public static bool ShowSceneInfo
	{
		get
		{
			return IsEditorOrDebugBuild && showSceneInfo;
		}
		set
		{
			showSceneInfo = value;

		}
	}

	public static bool ShowFrameTimeInfo
	{
		get
		{
			return IsEditorOrDebugBuild && showFrameTimeInfo;
		}
		set
		{
			showFrameTimeInfo = value;
		}
	}

	public static bool ShowGUIStateInfo
	{
		get
		{
			return IsEditorOrDebugBuild && showGUIStateInfo;
		}
		set
		{
			showGUIStateInfo = value;
		}
	}

	public static bool ShowCrashOptions
	{
		get
		{
			return IsEditorOrDebugBuild && showCrashOptions;
		}
		set
		{
			showCrashOptions = value;
		}
	}

	public static bool DisableMusic
	{
		get
		{
			return IsEditorOrDebugBuild && disableMusic;
		}
		set
		{
			disableMusic = value;
		}
	}

	public static bool DisableSpawnPoolInitSetup
	{
		get
		{
			return IsEditorOrDebugBuild && disableSpawnPoolInitSetup;
		}
		set
		{
			disableSpawnPoolInitSetup = value;
		}
	}

	public static bool DisableObjectCutup
	{
		get
		{
			return IsEditorOrDebugBuild && disableObjectCutup;
		}
		set
		{
			disableObjectCutup = value;
		}
	}

	public static bool DisableApplySavedQualitySettings
	{
		get
		{
			return IsEditorOrDebugBuild && disableApplySavedQualitySettings;
		}
		set
		{
			disableApplySavedQualitySettings = value;
		}
	}

	/// <summary>
	/// The static constructor reads this once, while every flag is still at its default. A later
	/// set does not change PDLogger.logMode from here.
	/// </summary>
	public static bool DisableVerboseLogging
	{
		get
		{
			return IsEditorOrDebugBuild && disableVerboseLogging;
		}
		set
		{
			disableVerboseLogging = value;
		}
	}

	public static bool DisableLocalization
	{
		get
		{
			return IsEditorOrDebugBuild && disableLocalization;
		}
		set
		{
			disableLocalization = value;
		}
	}

	public static bool DisableCursorHiding
	{
		get
		{
			return IsEditorOrDebugBuild && disableCursorHiding;
		}
		set
		{
			disableCursorHiding = value;
		}
	}

	public static bool DisableHUDElements
	{
		get
		{
			return disableHUDElements;
		}
		set
		{
			disableHUDElements = value;

		}
	}

	public static bool DisableDebugHUD
	{
		get
		{
			return IsEditorOrDebugBuild && disableDebugHUD;
		}
		set
		{
			disableDebugHUD = value;
		}
	}

	public static bool LockAssemblyReloadsWhenPlaying
	{
		get
		{
			return IsEditorOrDebugBuild && lockAssemblyReloadsWhenPlaying;
		}
		set
		{
			lockAssemblyReloadsWhenPlaying = value;
		}
	}

	/// <summary>
	/// Unlike the other setters, this one acts on a change right away by reapplying the player
	/// quality settings after storing the flag.
	/// </summary>
	public static bool UseSphericalClipping
	{
		get
		{
			return IsEditorOrDebugBuild && useSphericalClipping;
		}
		set
		{
			useSphericalClipping = value;
			QualitySettingsManager.ApplyPlayerSettings(null);
		}
	}

	public static bool IgnoreGameModeStartingWeapons
	{
		get
		{
			return ignoreGameModeStartingWeapons;
		}
		set
		{
			ignoreGameModeStartingWeapons = value;

		}
	}

	public static bool DisableImpactEffects
	{
		get
		{
			return IsEditorOrDebugBuild && disableImpactEffects;
		}
		set
		{
			disableImpactEffects = value;
		}
	}

	/// <summary>
	/// Gated like the plain flags, and additionally false while the backing nullable has no value.
	/// </summary>
	public static bool ShowBikeAIPathing
	{
		get
		{
			return IsEditorOrDebugBuild && showBikeAIPathing.HasValue && showBikeAIPathing.Value;
		}
		set
		{
			showBikeAIPathing = value;
		}
	}

	public static bool ShowCarAIPathing
	{
		get
		{
			return IsEditorOrDebugBuild && showCarAIPathing.HasValue && showCarAIPathing.Value;
		}
		set
		{
			showCarAIPathing = value;
		}
	}

	public static bool ShowAIStates
	{
		get
		{
			return IsEditorOrDebugBuild && showAIStates.HasValue && showAIStates.Value;
		}
		set
		{
			showAIStates = value;
		}
	}

	public static bool ShowAIMagneting
	{
		get
		{
			return IsEditorOrDebugBuild && showAIMagneting.HasValue && showAIMagneting.Value;
		}
		set
		{
			showAIMagneting = value;
		}
	}

	public static bool HideMissionGizmos
	{
		get
		{
			return IsEditorOrDebugBuild && hideMissionGizmos.HasValue && hideMissionGizmos.Value;
		}
		set
		{
			hideMissionGizmos = value;
		}
	}

	public static bool DebugCollisions
	{
		get
		{
			return IsEditorOrDebugBuild && debugCollisions.HasValue && debugCollisions.Value;
		}
		set
		{
			debugCollisions = value;
		}
	}

	public static RRGameMode.Type DefaultGameType
	{
		get
		{
			return defaultGameType;

		}
		set
		{
			defaultGameType = value;
		}
	}

	public static RRMission.Group DefaultMissionGroup
	{
		get
		{
			return defaultMissionGroup;
		}
		set
		{
			defaultMissionGroup = value;
		}
	}

	public static bool DontShowCutscene
	{
		get
		{
			return IsEditorOrDebugBuild && dontShowCutscene.HasValue && dontShowCutscene.Value;
		}
		set
		{
			dontShowCutscene = value;
		}
	}

	public static bool UseNewMultiplayerLoadOut
	{
		get
		{
			return IsEditorOrDebugBuild && useNewMultiplayerLoadOut.HasValue && useNewMultiplayerLoadOut.Value;
		}
		set
		{
			useNewMultiplayerLoadOut = value;
		}
	}

	/// <summary>
	/// True in the Unity editor or in a player built as a development build; this is the single
	/// gate that nearly all getters and the debug GUI depend on.
	/// </summary>
	public static bool IsEditorOrDebugBuild
	{
		get
		{
			return Application.isEditor || Debug.isDebugBuild;
		}
	}

	/// <summary>
	/// Runs before the first use of any RRDebug member. Touching GUI.Initialize first triggers
	/// GUI's own static constructor, which registers tabs in debug builds, before the Update and
	/// OnGUI hooks are added.
	/// </summary>
	static RRDebug()
	{
		GUI.Initialize();

		if (DisableVerboseLogging)
		{
			PDLogger.logMode = PDLogger.LogMode.default_only;
		}
		// Version and system info are only logged in players; in the editor these lines are
		// skipped.
		if (!Application.isEditor)
		{
			LogVersionNumber();
			LogSystemInfo();
		}

		// Subscribed after criticalMessages exists: static field initializers run before the
		// static constructor body regardless of where they appear in the class.
		Application.logMessageReceived += LogMessageReceivedHandler;
	}

	/// <summary>
	/// Writes an error entry saying a crash is forced; the crash buttons in the debug GUI call it
	/// with each CrashType value.
	/// </summary>
	public static void Crash(CrashType type = CrashType.Crash)
	{
		PDLogger.LogError("Forcing a crash");
	}

	/// <summary>
	/// Walks RROverseer.Instance, then GeneralData, then GameVersion. It logs a specific error and
	/// stops at the first missing link, so the version is only written when the whole chain exists.
	/// </summary>
	private static void LogVersionNumber()
	{
		if (RROverseer.Instance == null)
		{
			PDLogger.LogError("Failed to log version number: unable to find RROverseer.");
			return;
		}

		GeneralDataContainer generalData = RROverseer.Instance.GeneralData;
		if(generalData == null)
		{
			PDLogger.LogError("Failed to log version number: unable to find GeneralData.");
			return;
		}

		if(generalData.GameVersion == null)
		{
			PDLogger.LogError("Failed to log version number: GameVersion is null.");
			return;
		}

		PDLogger.LogAlways(generalData.GameVersion);
	}

	/// <summary>
	/// Builds one multi-line report: a header, then tab-indented lines. Most of them come from
	/// PDUtility.GetMemberString on a lambda naming one Application or SystemInfo property. The 300
	/// passed to the builder is only its starting capacity.
	/// </summary>
	private static void LogSystemInfo()
	{
		StringBuilder finalStr = new StringBuilder(300);
		finalStr.AppendLine("System Info");
		finalStr.AppendLine("\tCurrent Time (UTC): " + DateTime.UtcNow);
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => Application.platform));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.deviceUniqueIdentifier));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.operatingSystem));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.systemMemorySize));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.processorType));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.processorCount));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.graphicsDeviceID));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.graphicsDeviceName));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.graphicsDeviceVendor));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.graphicsDeviceVersion));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.graphicsMemorySize));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.maxTextureSize));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.graphicsShaderLevel));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.supportedRenderTargetCount));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.supports3DTextures));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.supportsComputeShaders));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.supportsImageEffects));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.supportsInstancing));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.supportsRawShadowDepthSampling));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.supportsRenderTextures));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.supportsRenderToCubemap));
		finalStr.AppendLine("\t" + PDUtility.GetMemberString(() => SystemInfo.supportsSparseTextures));
		// Three explicit render texture format support checks, each appended as true or false.
		finalStr.AppendLine("\tSupported Render Texture Format ARGB32: " + SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB32));
		finalStr.AppendLine("\tSupported Render Texture Format ARGB4444: " + SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB4444));
		finalStr.AppendLine("\tSupported Render Texture Format ARGB1555: " + SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB1555));
		finalStr.AppendFormat("\tScreen.currentResolution (display resolution): {0}", Screen.currentResolution.ToStringDescription());
		finalStr.AppendLine();
		finalStr.AppendFormat("\tScreen.width x height (window resolution): {0}x{1}", Screen.width, Screen.height);
		finalStr.AppendLine();
		// Lists every display with its rendering and system size. For two displays the lines read
		// "0: Render Res: WxH, System Res: WxH (Main)" and then "1: ..." without the suffix.
		Display[] displays = Display.displays;
		// These lines end with a literal "\n" while AppendLine uses the platform newline;
		// CleanStringBuilder below makes the endings uniform.
		finalStr.AppendFormat("\tDisplays ({0})\n", displays.Length);
		for (int i = 0; i < displays.Length; i++)
		{
			finalStr.AppendFormat("\t\t{0}: Render Res: {1}x{2}, System Res: {3}x{4}{5}\n",
				i,
				displays[i].renderingWidth,
				displays[i].renderingHeight,
				displays[i].systemWidth,
				displays[i].systemHeight,
				displays[i] == Display.main ? " (Main)" : string.Empty);
		}
		CleanStringBuilder(finalStr);
		PDLogger.LogAlways(finalStr);
	}

	/// <summary>
	/// Builds a key from the member a lambda refers to: () =&gt; neverDie gives "RRDebug_neverDie".
	/// The cast throws InvalidCastException if the lambda body is not a plain member access.
	/// </summary>
	private static string GetPrefName<T>(Expression<Func<T>> expression)
	{
		return "RRDebug_" + ((MemberExpression)expression.Body).Member.Name;
	}

	/// <summary>
	/// Produces at most one dump per run, because hasDumpedState is never reset. The order is stack
	/// trace, game mode section, player section, then DumpingGameState subscribers. The text goes
	/// out as an error log, and execution pauses with Debug.Break.
	/// </summary>
	public static void DumpGameState()
	{
		if(hasDumpedState)
		{
			return;
		}
		hasDumpedState = true;

		StringBuilder strBuilder = new StringBuilder(1000);

		strBuilder.AppendLine("Dumping Game State");
		strBuilder.AppendLine("Stack Trace:");
		// Environment.StackTrace captures the call chain at the moment of the dump, including the
		// GUI button path when triggered from the debug panel.
		strBuilder.AppendLine(Environment.StackTrace);
		AppendGameModeState(strBuilder);
		AppendPlayerState(strBuilder);

		if(RRDebug.DumpingGameState != null)
		{
			RRDebug.DumpingGameState(strBuilder);
		}

		// Cleaning happens after subscribers have written, so their line endings are normalised
		// too.
		RRDebug.CleanStringBuilder(strBuilder);
		UnityEngine.Debug.LogError(strBuilder);
		UnityEngine.Debug.LogError("PAUSING GAME BECAUSE WE'RE DUMPING GAME STATE!");
		// Debug.Break pauses the editor's play mode, which freezes the game right after the report
		// is logged.
		UnityEngine.Debug.Break();
	}

	/// <summary>
	/// Normalises "\r\n" to "\n", then removes the final character only if it is a newline. For
	/// example "a\r\nb\r\n" becomes "a\nb\n" and then "a\nb". Expects a non-empty builder, since
	/// the range starts at Length - 1.
	/// </summary>
	public static void CleanStringBuilder(StringBuilder strBuilder)
	{
		strBuilder.Replace("\r\n", "\n");
		strBuilder.Replace("\n", string.Empty, strBuilder.Length - 1, 1);
	}

	/// <summary>
	/// Writes three game mode values when a current mode exists, otherwise a single placeholder
	/// line, so the section header is always present.
	/// </summary>
	private static void AppendGameModeState(StringBuilder strBuilder)
	{
		strBuilder.AppendLine("RRGameMode Info:");
		if (RRGameMode.Current != null)
		{
			strBuilder.AppendLine("\t" + PDUtility.GetMemberString(() => RRGameMode.Current.GameType));
			strBuilder.AppendLine("\t" + PDUtility.GetMemberString(() => RRGameMode.Current.PlaythroughStatus));
			strBuilder.AppendLine("\t" + PDUtility.GetMemberString(() => RRGameMode.Current.CurrentLevelIndex));
		}
		else
		{
			strBuilder.AppendLine("\tRRGameMode.Current == null");
		}
	}

	/// <summary>
	/// Writes one block per player index with bike motion values and health values. When a player's
	/// Bike or health is missing, that error goes to PDLogger rather than into the builder, so the
	/// report simply lacks those lines.
	/// </summary>
	private static void AppendPlayerState(StringBuilder strBuilder)
	{
		if(RRGameMode.Current != null)
		{
			var players = RRGameMode.Current.Players;
			if (players != null)
			{
				strBuilder.AppendLine("Player Info:");
				// An empty player list and a null player list each get their own explanatory line,
				// so the report shows which case occurred.
				if (players.Count > 0)
				{
					for (int i = 0; i < players.Count; i++)
					{
						strBuilder.AppendLine("\tPlayer: " + i);
						var player = players[i];
						if (player.actor.Bike != null)
						{
							strBuilder.AppendLine("\t\t" + PDUtility.GetMemberString(() => player.actor.Bike.ForwardSpeed));
							strBuilder.AppendLine("\t\t" + PDUtility.GetMemberString(() => player.actor.Bike.localVelocity));
							strBuilder.AppendLine("\t\t" + PDUtility.GetMemberString(() => player.actor.Bike.transform.position));
							strBuilder.AppendLine("\t\t" + PDUtility.GetMemberString(() => player.actor.Bike.IsKnockedOffBike));
						}
						else
						{
							PDLogger.LogError("\t\tplayer.BikeScript == null");
						}

						if (player.health != null)
						{
							strBuilder.AppendLine("\t\t" + PDUtility.GetMemberString(() => player.health.isAlive));
							strBuilder.AppendLine("\t\t" + PDUtility.GetMemberString(() => player.health.CurrentHealth));
						}
						else
						{
							PDLogger.LogError("\t\tplayer.HealthTrackerScript == null");
						}
					}
				}
				else
				{
					strBuilder.AppendLine("\tOverseer.PlayerActors.Count == 0");
				}
			}
			else
			{
				strBuilder.AppendLine("\tOverseer.PlayerActors == null");
			}
		}
		else
		{
			strBuilder.AppendLine("\tRROverseer.Overseer == null");
		}
	}

	/// <summary>
	/// Runs for every Unity log message, but does nothing outside the editor or a debug build. A
	/// match against a criticalMessages prefix stops time and pauses. Error, Exception and Assert
	/// messages also log the frame number.
	/// </summary>
	private static void LogMessageReceivedHandler(string message, string stackTrace, LogType type)
	{
		if (IsEditorOrDebugBuild)
		{
			// The listed prefixes are distinct and none begins another, so at most one can match a
			// given message.
			for (int i = 0; i < criticalMessages.Length; i++)
			{
				if (message.StartsWith(criticalMessages[i]))
				{
					string alertMessage = "Detected a NaN related engine message. Immediately stop what you are doing and investigate. Wake up a programmer in the middle of the night if the game is still running.";
					// Setting timeScale to 0 halts scaled time at once, before the warning and
					// error are logged and RRUtility.ErrorPause is called.
					Time.timeScale = 0f;
					PDLogger.LogWarning("NaN message type: " + type);
					PDLogger.LogError(alertMessage);
					RRUtility.ErrorPause();
				}
			}

			switch (type)
			{
				case LogType.Error:
				case LogType.Exception:
				case LogType.Assert:
					// The frame line is written only for non-empty messages whose first character
					// is not a digit. It is logged at normal level, so when it comes back through
					// this handler it does not hit this switch again.
					if (message.Length > 0 && !char.IsDigit(message[0]))
					{
						BradaNo.Tools.Logging.PDLogger.Log("Error occurred on frame: " + Time.frameCount);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Prefixes compared with StartsWith against each incoming log message in
	/// LogMessageReceivedHandler.
	/// </summary>
	private static readonly string[] criticalMessages = new string[]
	{
		"Infinity or nan floating point numbers appear",
		"Look rotation viewing vector is zero",
		"Attempt to set pitch to infinite",
		"Rotation quaternions must be unit length",
		"Supplied NxActorDesc is not valid",
	};

	/// <summary>
	/// IMGUI debug panel. guiTabs holds the tab objects, and guiTabNames mirrors their names for
	/// SelectionGrid; RefreshTabNames keeps the two in step after every add or remove.
	/// </summary>
	public static class GUI
	{
		/// <summary>
		/// Holds a copy of the last non-layout, non-repaint event so DrawEventAndMouseInfo can keep
		/// showing it across frames.
		/// </summary>
		private static Event lastEvent = new Event();
		private static int selectedTabIndex;
		private static List<IMGUITab> guiTabs = new List<IMGUITab>();
		private static string[] guiTabNames = new string[0];

		/// <summary>
		/// Marks a static class whose static constructor ConstructGUIEntries should force to run.
		/// It is not inherited and can be applied only once per type.
		/// </summary>
		[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
		public sealed class EntryAttribute : Attribute
		{
		}

		/// <summary>
		/// In release players this returns early, leaving the tab list empty; in debug builds
		/// "General" is registered first, so it sits at index 0.
		/// </summary>
		static GUI()
		{
			if (!IsEditorOrDebugBuild)
			{
				return;
			}

			RegisterOnGUI(DrawDebugTab, "General");
			ConstructGUIEntries();
		}

		/// <summary>
		/// Each call adds another pair of subscriptions to MonoBehaviourProxy; RRDebug's static
		/// constructor makes the one call.
		/// </summary>
		public static void Initialize()
		{
			MonoBehaviourProxy.onUpdate += Update;
			MonoBehaviourProxy.onGUI += OnGUI;
		}

		/// <summary>
		/// Both checks carry Conditional attributes, so the calls are compiled away unless
		/// UNITY_PS4 or UNITY_ANDROID is defined.
		/// </summary>
		private static void Update()
		{
			CheckForDebugInput_PS4();
			CheckForDebugInput_Android();
		}

		/// <summary>
		/// Draws the tab grid and the selected tab only while ShowDebugInfo reads true. In release
		/// that getter is false, so the empty tab list is never indexed here.
		/// </summary>
		private static void OnGUI()
		{
			if (ShowDebugInfo)
			{
				// Uses at most four columns per row: with six tabs the grid is 4 + 2, and with two
				// tabs it is a single row of 2.
				int columns = Mathf.Min(4, guiTabNames.Length);
				selectedTabIndex = GUILayout.SelectionGrid(
					selectedTabIndex,
					guiTabNames,
					columns,
					GUILayout.MinWidth(400f)
				);

				IMGUITab tabData = guiTabs[selectedTabIndex];
				// The scroll position is read from the tab and the value returned by
				// BeginScrollView is stored back on it before the tab's own drawing callback runs.
				tabData.scrollPosition = GUILayout.BeginScrollView(
					tabData.scrollPosition,
					"box"
				);
				tabData.onGUI();

				GUILayout.EndScrollView();
			}

			// Checked on every OnGUI pass even while the panel is hidden, so the toggle key can
			// open it.
			CheckForDebugInput();
		}

		/// <summary>
		/// Content of the "General" tab. Each section draws its own toggle button and shows details
		/// only while its flag is on.
		/// </summary>
		private static void DrawDebugTab()
		{
			DrawEventAndMouseInfo();
			DrawJoystickInfo();
			DrawGUIInputInfo();
			DrawGameplayInputInfo();
			DrawGameModeInfo();
			DrawGameStateInfo();
			DrawSceneInfo();
			DrawFrameTimeInfo();
			DrawGUIStateInfo();
			DrawCrashButtons();
			RRDebug.LockAssemblyReloadsWhenPlaying = false;
		}

		private static void DrawEventAndMouseInfo()
		{
			if (GUILayout.Button("Toggle Event and Mouse Info"))
			{
				RRDebug.ShowEventAndMouseInfo = !RRDebug.ShowEventAndMouseInfo;
			}

			if (RRDebug.ShowEventAndMouseInfo)
			{
				GUILayout.Label("Cursor.visible: " + Cursor.visible);
				GUILayout.Label("Cursor.lockState: " + Cursor.lockState);
				GUILayout.Space(10);
				DrawAxisValue("Mouse Vertical");
				DrawAxisValue("Mouse Horizontal");
				DrawAxisValue("Mouse Scrollwheel");
				GUILayout.Label("Mouse Present: " + Input.mousePresent);
				GUILayout.Label("Mouse Position: " + Input.mousePosition);
				GUILayout.Label("Any Key: " + Input.anyKey);
				GUILayout.Label("Input String: " + Input.inputString);
				GUILayout.Label("Touch Count: " + Input.touchCount);
				GUILayout.Space(10);
				// Layout and Repaint events arrive on every GUI pass; skipping them keeps the
				// shown event the last real input. It is copied so later events do not change what
				// is displayed.
				if (Event.current.rawType != EventType.Repaint && Event.current.rawType != EventType.Layout)
				{
					lastEvent = new Event(Event.current);
				}
				GUILayout.Label("Last Event: ");
				GUILayout.Label("\ttype: " + lastEvent.type);
				GUILayout.Label("\trawType: " + lastEvent.rawType);
				GUILayout.Label("\tisKey: " + lastEvent.isKey);
				GUILayout.Label("\tnumeric: " + lastEvent.numeric);
				GUILayout.Label("\talt: " + lastEvent.alt);
				GUILayout.Label("\tcontrol: " + lastEvent.control);
				GUILayout.Label("\tshift: " + lastEvent.shift);
				GUILayout.Label("\tcapsLock: " + lastEvent.capsLock);
				GUILayout.Label("\tfunctionKey: " + lastEvent.functionKey);
				GUILayout.Label("\tcharacter: " + lastEvent.character);
				GUILayout.Label("\tkeyCode: " + lastEvent.keyCode);
				GUILayout.Label("\tisMouse: " + lastEvent.isMouse);
				GUILayout.Label("\tbutton: " + lastEvent.button);
				GUILayout.Label("\tclickCount: " + lastEvent.clickCount);
				GUILayout.Label("\tmousePosition: " + lastEvent.mousePosition);
				GUILayout.Label("\tdelta: " + lastEvent.delta);
				GUILayout.Label("\tcommand: " + lastEvent.command);
				GUILayout.Label("\tcommandName: " + lastEvent.commandName);
			}
		}

		private static void DrawJoystickInfo()
		{
			if (GUILayout.Button("Toggle Joystick Info"))
			{
				RRDebug.ShowJoystickInfo = !RRDebug.ShowJoystickInfo;
			}
			if (RRDebug.ShowJoystickInfo)
			{
				string[] joystickNames = Input.GetJoystickNames();
				GUILayout.Label("Connected Joysticks: " + joystickNames.Length);
				for (int i = 0; i < joystickNames.Length; i++)
				{
					GUILayout.Label("\t" + (i + 1) + " " + joystickNames[i]);
				}

				GUILayout.BeginHorizontal();
				GUILayout.BeginVertical();
				// Shows JoystickButton0 to JoystickButton19 in two columns of ten: the column
				// breaks when the index reaches JoystickButton10.
				int start = (int)(KeyCode.JoystickButton0);
				int keyboardCutoff = (int)(KeyCode.JoystickButton10);
				for (int index = start; index <= (int)KeyCode.JoystickButton19; index++)
				{
					if (index == keyboardCutoff)
					{
						GUILayout.EndVertical();
						GUILayout.BeginVertical();
					}

					GUILayout.Label(((KeyCode)index) + ": " + Input.GetKey((KeyCode)index), GUILayout.Width(156));
				}
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();

				GUILayout.Label("(no deadzones)");
				GUILayout.BeginHorizontal();
				GUILayout.BeginVertical();
				// Axis names JoyAxisX, JoyAxisY and JoyAxis3 to JoyAxis20 must exist in the input
				// settings, as Input.GetAxis rejects unknown names. The column breaks at 11,
				// giving X, Y and 3 to 10 on the left and 11 to 20 on the right.
				string axisNamePrefix = "JoyAxis";
				DrawAxisValue(axisNamePrefix + "X");
				DrawAxisValue(axisNamePrefix + "Y");
				for (int i = 3; i < 21; i++)
				{
					if (i == 11)
					{
						GUILayout.EndVertical();
						GUILayout.BeginVertical();
					}
					string axisName = axisNamePrefix + i;
					DrawAxisValue(axisName);
				}
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
			}
		}

		private static void DrawGUIInputInfo()
		{
			if (GUILayout.Button("Toggle GUIInput Info"))
			{
				RRDebug.ShowGUIInputInfo = !RRDebug.ShowGUIInputInfo;
			}
			if (RRDebug.ShowGUIInputInfo)
			{
				// Shows joystick connection state and the current actions only once the input
				// manager reports it is initialized; otherwise only a notice is shown.
				if (GUIInputManager.Instance.IsRRInitializedForApplication)
				{
					GUILayout.Label("Joystick 1 Connected: " + GUIInputManager.Joystick1Input.provider.IsConnected);
					GUILayout.Label("Joystick 2 Connected: " + GUIInputManager.Joystick2Input.provider.IsConnected);
					GUILayout.Label("Joystick 3 Connected: " + GUIInputManager.Joystick3Input.provider.IsConnected);
					GUILayout.Label("Joystick 4 Connected: " + GUIInputManager.Joystick4Input.provider.IsConnected);
					GUILayout.Space(12);

					GUIInputManager.InputData input = GUIInputManager.CurrentInput;
					// Identifies the active source by reference against the five known inputs. If
					// none match, no source line is drawn, but the action states below still are.
					if (input == GUIInputManager.KeyboardInput)
					{
						GUILayout.Label("Active input source: Keyboard");
					}
					else if (input == GUIInputManager.Joystick1Input)
					{
						GUILayout.Label("Active input source: Joystick 1");
					}
					else if (input == GUIInputManager.Joystick2Input)
					{
						GUILayout.Label("Active input source: Joystick 2");
					}
					else if (input == GUIInputManager.Joystick3Input)
					{
						GUILayout.Label("Active input source: Joystick 3");
					}
					else if (input == GUIInputManager.Joystick4Input)
					{
						GUILayout.Label("Active input source: Joystick 4");
					}

					DallaLia.GUIInputActions actions = GUIInputManager.CurrentInput.actions;
					GUILayout.Label("Type: " + input);
					GUILayout.Label("Up: " + actions.Up.IsDown);
					GUILayout.Label("Down: " + actions.Down.IsDown);
					GUILayout.Label("Left: " + actions.Left.IsDown);
					GUILayout.Label("Right: " + actions.Right.IsDown);
					GUILayout.Label("Affirmative: " + actions.Affirmative.IsDown);
					GUILayout.Label("Negative: " + actions.Negative.IsDown);
					GUILayout.Label("SecondaryAffirmative: " + actions.SecondaryAffirmative.IsDown);
					GUILayout.Label("SecondaryNegative: " + actions.SecondaryNegative.IsDown);
					GUILayout.Label("LeftTab: " + actions.LeftTab.IsDown);
					GUILayout.Label("RightTab: " + actions.RightTab.IsDown);
				}
				else
				{
					GUILayout.Label("GUIInputManager not initialized.");
				}
			}
		}

		/// <summary>
		/// Only the first player is inspected. Analog values use two decimals, digital ones show
		/// IsDown, and the two buttons switch that player's control method.
		/// </summary>
		private static void DrawGameplayInputInfo()
		{
			if (GUILayout.Button("Toggle GameplayInput Info"))
			{
				RRDebug.ShowGameplayInputInfo = !RRDebug.ShowGameplayInputInfo;
			}
			if (RRDebug.ShowGameplayInputInfo)
			{
				if (RRGameMode.Current != null)
				{
					GUILayout.Label("Player 0:");
					if (RRGameMode.Current.Players.Count > 0)
					{
						RRPlayer player = RRGameMode.Current.Players[0];
						
						RRActorController actorController = player.actor.ActorController;
						GUILayout.Label("Provider type: " + actorController.ProviderType);

						GUILayout.BeginHorizontal();
						GUILayout.BeginVertical(GUILayout.Width(150));
						DrawRoundedValue("Steering", actorController.Steering.Value);
						DrawRoundedValue("Camera Horizontal", actorController.Camera.Horizontal.Value);
						DrawRoundedValue("Camera Vertical", actorController.Camera.Vertical.Value);
						DrawRoundedValue("Gas", actorController.Gas.Value);
						DrawRoundedValue("Reverse", actorController.Reverse.Value);
						DrawRoundedValue("Brake", actorController.Brake.Value);
						GUILayout.Label("Nitro: " + actorController.Nitro.IsDown);
						GUILayout.Label("Fire: " + actorController.Fire.IsDown);
						GUILayout.Label("AttackLeft: " + actorController.AttackLeft.IsDown);
						GUILayout.Label("AttackRight: " + actorController.AttackRight.IsDown);
						GUILayout.Label("Kick: " + actorController.Kick.IsDown);
						GUILayout.EndVertical();

						GUILayout.BeginVertical(GUILayout.Width(190));
						GUILayout.Label("Deflect: " + actorController.Deflect.IsDown);
						GUILayout.Label("Grab: " + actorController.Grab.IsDown);
						GUILayout.Label("RecenterCamera: " + actorController.RecenterCamera.IsDown);
						GUILayout.Label("JumpJets: " + actorController.JumpJets.IsDown);
						GUILayout.Label("Pause: " + actorController.Pause.IsDown);
						GUILayout.Label("SelectWeaponLeft: " + actorController.SelectWeaponLeft.IsDown);
						GUILayout.Label("SelectWeaponUp: " + actorController.SelectWeaponUp.IsDown);
						GUILayout.Label("SelectWeaponRight: " + actorController.SelectWeaponRight.IsDown);
						GUILayout.Label("SelectWeaponDown: " + actorController.SelectWeaponDown.IsDown);
						GUILayout.Label("SelectWeaponNext: " + actorController.SelectWeaponNext.IsDown);
						GUILayout.Label("SelectWeaponPrevious: " + actorController.SelectWeaponPrevious.IsDown);
						GUILayout.EndVertical();
						GUILayout.EndHorizontal();

						if (GUILayout.Button("Switch To Keyboard"))
						{
							player.SetControlMethod(ControlMethod.MouseAndKeyboard);
						}
						if (GUILayout.Button("Switch To Controller"))
						{
							player.SetControlMethod(ControlMethod.Joystick);
						}
					}
					else
					{
						GUILayout.Label("null");
					}
				}
				else
				{
					GUILayout.Label("No active GameMode");
				}
			}
		}

		private static void DrawGameModeInfo()
		{
			if (GUILayout.Button("Toggle GameMode Info"))
			{
				RRDebug.ShowGameModeInfo = !RRDebug.ShowGameModeInfo;
			}
			if (RRDebug.ShowGameModeInfo)
			{
				if (RRGameMode.Current != null)
				{
					// Hands drawing over to the current game mode's own OnGUI while this section
					// is open.
					RRGameMode.Current.OnGUI();
				}
				else
				{
					GUILayout.Label("No active RRGameMode");
				}
			}
		}

		private static void DrawGameStateInfo()
		{
			if (GUILayout.Button("Toggle Game State Info"))
			{
				RRDebug.ShowGameStateInfo = !RRDebug.ShowGameStateInfo;
			}
			if (RRDebug.ShowGameStateInfo)
			{
				GUILayout.Label("Game Version: " + Application.version);
				GUILayout.Label("IsGamePaused: " + RROverseer.IsGamePaused);
				GUILayout.Label("IsGUIModeActive: " + RROverseer.IsGUIModeActive);
				GUILayout.Label("IsGameplayModeActive: " + RROverseer.IsGameplayModeActive);
				GUILayout.Label("HasAMissionBeenLoadedInThisScene: " + RROverseer.Instance.HasAMissionBeenLoadedInThisScene);

				if (GUILayout.Button("Dump State To Log"))
				{
					// Goes through DumpGameState, so only the first click in a run produces a dump
					// and pause; later clicks return at once.
					RRDebug.DumpGameState();
				}
			}
		}

		private static void DrawSceneInfo()
		{
			if (GUILayout.Button("Toggle Scene Info"))
			{
				RRDebug.ShowSceneInfo = !RRDebug.ShowSceneInfo;
			}
			if (RRDebug.ShowSceneInfo)
			{
				GUILayout.Label("Current Scene: " + SceneManager.GetActiveScene().name);
				if (RRGameMode.Current == null)
				{
					GUILayout.Label("No current GameMode");
				}
				else
				{
					if (RRGameMode.Current.Players.Count == 0)
					{
						GUILayout.Label("Player 1 Camera: No Player 1");
					}
					else
					{
						// Shows only player index 0's camera, and only when at least one player
						// exists.
						GUILayout.Label("Player 1 Camera: " + RRGameMode.Current.Players[0].rrCamera.NullSafeName());
					}
					if (RRGameMode.Current.CurrentMission == null)
					{
						GUILayout.Label("Mission: null");
					}
					else
					{
						GUILayout.Label("Mission: " + RRGameMode.Current.CurrentMission.Name.Value);
					}
				}
			}
		}

		private static void DrawFrameTimeInfo()
		{
			if (GUILayout.Button("Toggle Frame Time Info"))
			{
				RRDebug.ShowFrameTimeInfo = !RRDebug.ShowFrameTimeInfo;
			}
			if (RRDebug.ShowFrameTimeInfo)
			{
				GUILayout.Label("Frame Times:");
				GUILayout.Label("\tTime.frameCount: " + Time.frameCount);
				// N3 formats to three decimals with the current culture's separators, for example
				// 12.3456 shows as 12.346.
				GUILayout.Label("\tTime.time: " + Time.time.ToString("N3"));
				GUILayout.Label("\tTime.deltaTime: " + Time.deltaTime.ToString("N3"));
				GUILayout.Label("\tTime.unscaledTime: " + Time.unscaledTime.ToString("N3"));
				GUILayout.Label("\tTime.unscaledDeltaTime: " + Time.unscaledDeltaTime.ToString("N3"));
				GUILayout.Label("\tTime.realtimeSinceStartup: " + Time.realtimeSinceStartup.ToString("N3"));
			}
		}

		private static void DrawGUIStateInfo()
		{
			if (GUILayout.Button("Toggle GUI State Info"))
			{
				RRDebug.ShowGUIStateInfo = !RRDebug.ShowGUIStateInfo;
			}
			if (RRDebug.ShowGUIStateInfo)
			{
				GUILayout.Label("GUI Mode:\t\t" + GUIManager.CurrentGUIMode);
				GUILayout.Label("Current Menu:\t" + GUIMenu.CurrentMenu.NullSafeName());
				GUILayout.Label("Current Popup:\t" + GUIPopup.CurrentPopup.NullSafeName());

				// Walks the current selection layer's per-player states and shows only the first
				// non-null one; the break ends the loop after it.
				GUIInputManager.SelectionLayer layer = GUIInputManager.CurrentSelectionLayer;
				if (layer != null)
				{
					GUILayout.Label("Selected Popup:\t" + layer.popup.NullSafeName());
					for (int i = 0; i < layer.playerStates.Length; i++)
					{
						GUIInputManager.SelectionState state = layer.playerStates[i];
						if (state != null)
						{
							GUILayout.Label("Selected:\t\t" + state.selected.NullSafeName());
							GUILayout.Label("Last Selected:\t" + state.lastSelected.NullSafeName());

							if (state.mouseState != null)
							{
								GUILayout.Label("Hovered:\t\t" + state.mouseState.hoveredInteractable.NullSafeName());
								GUILayout.Label("\t\t" + state.mouseState.hoveredCollider.NullSafeName());
								GUILayout.Label("Last Hovered:\t" + state.mouseState.lastHoveredInteractable.NullSafeName());
								GUILayout.Label("\t\t" + state.mouseState.lastHoveredCollider.NullSafeName());
							}
							else
							{
								GUILayout.Label("Mouse not active");
							}
							break;
						}
					}
				}
				else
				{
					GUILayout.Label("GUIInputManager.SystemSelection is null");
				}
			}
		}

		private static void DrawCrashButtons()
		{
			if (GUILayout.Button("Toggle Crash Options"))
			{
				RRDebug.ShowCrashOptions = !RRDebug.ShowCrashOptions;
			}

			if (RRDebug.ShowCrashOptions)
			{
				if (GUILayout.Button("Exception"))
				{
					// Thrown from inside the GUI pass, so it propagates out of the OnGUI callback
					// and reaches the log as LogType.Exception.
					throw new Exception("Test exception");
				}
				if (GUILayout.Button("Crash"))
				{
					RRDebug.Crash(CrashType.Crash);
				}
				if (GUILayout.Button("FatalError"))
				{
					RRDebug.Crash(CrashType.FatalError);
				}
				if (GUILayout.Button("Abort"))
				{
					RRDebug.Crash(CrashType.Abort);
				}
			}
		}

		/// <summary>
		/// Scans only the executing assembly. For every type that is both static and marked with
		/// EntryAttribute, it runs the static constructor, so any tab registration done there
		/// happens during GUI setup.
		/// </summary>
		private static void ConstructGUIEntries()
		{
			var assemblies = new List<Assembly>(2);
			assemblies.Add(Assembly.GetExecutingAssembly());

			for (int c = 0; c < assemblies.Count; c++)
			{
				var assembly = assemblies[c];
				Type[] assemblyTypes;
				try
				{
					assemblyTypes = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					// On a partial load failure, e.Types still lists the types that loaded and has
					// null entries for the rest; the loader messages are logged as warnings, and
					// the null entries are skipped below.
					assemblyTypes = e.Types;
					BradaNo.Tools.Logging.PDLogger.LogWarning("Failed to load types:");
					for (int d = 0; d < e.LoaderExceptions.Length; d++)
					{
						BradaNo.Tools.Logging.PDLogger.LogWarning(e.LoaderExceptions[d].Message);
					}
				}

				for (int i = 0; i < assemblyTypes.Length; i++)
				{
					if (assemblyTypes[i] == null)
					{
						continue;
					}
					bool hasEntryAttribute = assemblyTypes[i].IsDefined(typeof(EntryAttribute), false);
					// A C# static class appears in metadata as both abstract and sealed, so this
					// test picks out static classes.
					bool isStaticClass = assemblyTypes[i].IsAbstract && assemblyTypes[i].IsSealed;
					if (hasEntryAttribute && isStaticClass)
					{
						// init static constructor
						RuntimeHelpers.RunClassConstructor(assemblyTypes[i].TypeHandle);
					}
				}
			}
		}

		private static void DrawAxisValue(string axisName)
		{
			// Reads the named input axis and shows it with two decimals, for example 0.456 as
			// "0.46".
			GUILayout.Label(axisName + ": " + Input.GetAxis(axisName).ToString("N2"));
		}

		private static void DrawRoundedValue(string name, float value)
		{
			GUILayout.Label(name + ": " + value.ToString("N2"));
		}

		/// <summary>
		/// Toggles the panel on a backquote KeyDown. Because the setter stores the raw flag, this
		/// changes what the gated getter returns only in the editor or a debug build.
		/// </summary>
		private static void CheckForDebugInput()
		{
			if (Event.current.type == EventType.KeyDown)
			{
				switch (Event.current.keyCode)
				{
					case KeyCode.BackQuote:
					{
						RRDebug.ShowDebugInfo = !RRDebug.ShowDebugInfo;
						break;
					}
				}
			}
		}

		[System.Diagnostics.Conditional("UNITY_PS4")]
		private static void CheckForDebugInput_PS4()
		{
			// Fires on the frame one of buttons 8 and 9 goes down while the other is already held,
			// in either order; holding both toggles only once.
			if (Input.GetKeyDown(KeyCode.JoystickButton8) && Input.GetKey(KeyCode.JoystickButton9)
				||
				Input.GetKeyDown(KeyCode.JoystickButton9) && Input.GetKey(KeyCode.JoystickButton8))
			{
				RRDebug.ShowDebugInfo = !RRDebug.ShowDebugInfo;
			}
		}

		[System.Diagnostics.Conditional("UNITY_ANDROID")]
		private static void CheckForDebugInput_Android()
		{
			if (Input.GetKeyDown(KeyCode.JoystickButton8) && Input.GetKey(KeyCode.JoystickButton9)
				||
				Input.GetKeyDown(KeyCode.JoystickButton9) && Input.GetKey(KeyCode.JoystickButton8))
			{
				RRDebug.ShowDebugInfo = !RRDebug.ShowDebugInfo;
			}
		}

		/// <summary>
		/// Appends a tab and rebuilds the name array; the same callback or name can be added more
		/// than once.
		/// </summary>
		public static void RegisterOnGUI(Action onGUI, string tabName)
		{
			guiTabs.Add(new IMGUITab(tabName, onGUI));
			RefreshTabNames();
		}

		/// <summary>
		/// Finds the first tab whose delegate hash code equals the given one, removes it and
		/// refreshes names; returns false when no tab matches.
		/// </summary>
		public static bool UnregisterOnGUI(Action onGUI)
		{
			int code = onGUI.GetHashCode();
			int index = guiTabs.FindIndex((IMGUITab tab) => tab.onGUI.GetHashCode() == code);
			if (index >= 0)
			{
				guiTabs.RemoveAt(index);
				RefreshTabNames();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rebuilds guiTabNames from guiTabs and clamps the selection. With three tabs, index 2 and
		/// one tab removed, the index becomes 1; an emptied list leaves it at -1.
		/// </summary>
		private static void RefreshTabNames()
		{
			guiTabNames = new string[guiTabs.Count];
			for (int i = 0; i < guiTabNames.Length; i++)
			{
				guiTabNames[i] = guiTabs[i].name;
			}
			if (selectedTabIndex >= guiTabs.Count)
			{
				selectedTabIndex = guiTabs.Count - 1;
			}
		}
	}

	/// <summary>
	/// Passed to Crash by the three crash buttons in the debug panel.
	/// </summary>
	public enum CrashType
	{
		Crash,
		FatalError,
		Abort,
	}
}
