/*
 * Defines the abstract game-mode base. It holds the single static Current mode, builds a concrete
 * mode from a Type, and drives the flow at the end of a mission and of a playthrough. The
 * lifecycle hooks from RRPlaythroughInitializableBase are overridden to require a scene manager,
 * subscribe to mission endings, pick a scene camera and forward initialize, actuate, deactuate and
 * teardown to CurrentMission. When a mission ends, MissionEnding saves stats and routes to the
 * MissionWon or MissionFailed hooks. End and EndInternal raise the static won, failed and ending
 * events at most once per instance, tear the overseer down from gameplay out to playthrough, then
 * either start a new mode or load the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using System.Text;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public abstract class RRGameMode : RRPlaythroughInitializableBase
{
	#region Constants

	/// <summary>
	/// Delay handed to ExecuteAfterDelay before EndMissionWithDelay starts the slow motion and
	/// blur; DefaultPostMissionDelay is the further delay before players are resurrected and the
	/// callback runs.
	/// </summary>
	protected const float DelayBeforePostMissionBlur = 1f;
	protected const float DefaultPostMissionDelay = 1f;

	#endregion

	#region Nested Types

	/// <summary>
	/// Each value is mapped to one concrete subclass in SetCurrentGameMode; a value outside these
	/// six reaches its default branch, where it is logged and rejected.
	/// </summary>
	public enum Type
	{
		Campaign_Normal,
		Campaign_Plus,
		Campaign_Halloween,
		Debug,
		QuickRace,
		PerformanceTesting
	}

	public enum Status
	{
		None,
		InProgress,
		Failed,
		Completed,
		FailedDied
	}

	#endregion

	#region Fields
	
	/// <summary>
	/// Cleared at the end of each successful playthrough initialization.
	/// </summary>
	public bool ForceReturnToMainMenu;
	/// <summary>
	/// One-shot guards for the static won, failed and ending events; they are set but never cleared
	/// here, so each instance raises each event at most once, and a fresh instance from
	/// SetCurrentGameMode starts with all three false.
	/// </summary>
	private bool hasEndingEventBeenRaised;
	private bool hasFailedEventBeenRaised;
	private bool hasWonEventBeenRaised;
	/// <summary>
	/// Created lazily by SlowMoAndBlurGameplay and reused, so repeated calls retarget the same
	/// animation of Time.timeScale.
	/// </summary>
	private AnimatedFloat timeScaleAnimatedFloat;

	#endregion
	
	#region Events
	
	/// <summary>
	/// Static, so subscribers hear these from whichever mode is Current without rebinding when
	/// SetCurrentGameMode swaps the instance.
	/// </summary>
	public static event Action GameModeBeginningAction;
	public static event Action GameModeWonAction;
	public static event Action GameModeFailedAction;
	public static event Action GameModeEndingAction;

	#endregion
	
	#region Properties

	/// <summary>
	/// Assigned by SetCurrentGameMode and FallbackToDebugGameMode; playthrough teardown clears it
	/// only when the instance being torn down is still Current.
	/// </summary>
	public static RRGameMode Current {get; protected set;}
	/// <summary>
	/// False both when no mode exists and when a mode has been created but not yet initialized for
	/// a playthrough.
	/// </summary>
	public static bool IsCurrentPlaythroughInitialized
	{
		get
		{
			return Current != null && Current.IsGameModeRRInitializedForPlaythrough;
		}
	}

	public virtual int CurrentLevelIndex {get; protected set;}
	public virtual RRMission CurrentMission {get; protected set;}
	public abstract RRScene TargetScene {get;}

	public abstract bool IsNextLevelPreloaded {get;}
	public abstract bool IsFirstMissionOfPlaythrough {get;}
	public virtual bool IsRestartedMission {get; protected set;}
	public abstract Status PlaythroughStatus {get;}

	public RRCamera SceneCamera {get; protected set;}
	public bool IsPlayingFromRandomScene {get; protected set;}
	public abstract ReadOnlyCollection<RRPlayer> Players {get;}
	public abstract Type GameType {get;}
	public abstract GameModeDataContainer.GameModeData GameData { get; }
	public abstract int NumberOfLevels { get; }
	/// <summary>
	/// These four virtual properties read straight from GameData, so a subclass only needs to
	/// supply GameData unless it overrides one.
	/// </summary>
	public virtual bool UseSkillTree
	{
		get
		{
			return GameData.UseSkillTree;
		}
	}
	public virtual bool StartWithRandomWeapons
	{
		get
		{
			return GameData.StartWithRandomWeapons;
		}
	}
	public virtual string ToBeContinuedText
	{
		get
		{
			return GameData.ToBeContinuedText;
		}
	}
	public virtual ReadOnlyCollection<GameModeDataContainer.PlaythroughResultType> PlaythroughResultsEntries
	{
		get
		{
			return GameData.PlaythroughResultsEntries;
		}
	}

    #endregion

    #region Overrides

    /// <summary>
    /// Order matters: the base hook runs first, then the Current check, so an instance that is no
    /// longer Current never subscribes to mission endings. The scene-manager requirement is waived
    /// only on menu scenes. The wrapper's already-initialized guard keeps the MissionEnding
    /// subscription from being added twice.
    /// </summary>
    protected override bool AttemptRRInitializeForPlaythrough_GameMode ()
	{
		if(!base.AttemptRRInitializeForPlaythrough_GameMode ())
		{
			return false;
		}

		if(Current != this)
		{
			return false;
		}

		if(Manager<RRSceneManager>.Instance == null && !RRSceneExtensions.GetCurrent().IsMenu())
		{
			throw new ActivationException("RRGameMode relies on RRSceneManager to choose a mission.");
		}

		RRMission.MissionEndingAction += MissionEnding;
		Manager<RROverseer>.Instance.GarageData.ReconcileBikeList();

		if(GameModeBeginningAction != null)
		{
			GameModeBeginningAction();
		}

		ForceReturnToMainMenu = false;

		return true;
	}

	protected override bool AttemptRRTeardownForPlaythrough_GameMode ()
	{
		if(!base.AttemptRRTeardownForPlaythrough_GameMode ())
		{
			return false;
		}
		
		// Removes the handler added in playthrough initialization before dropping Current, so a
		// torn-down mode no longer receives mission results.
		RRMission.MissionEndingAction -= MissionEnding;

		// Guarded so that tearing down a stale instance doesn't clear a newer Current.
		if(Current == this)
		{
			Current = null;
		}

		return true;
	}

	/// <summary>
	/// Repeats the scene-manager requirement so scene initialization also fails fast outside menu
	/// scenes.
	/// </summary>
	protected override bool AttemptRRInitializeForScene_GameMode ()
	{
		if(Manager<RRSceneManager>.Instance == null && !RRSceneExtensions.GetCurrent().IsMenu())
		{
			throw new ActivationException("RRGameMode relies on RRSceneManager to choose a mission.");
		}
		
		return true;
	}

	protected override bool AttemptRRTeardownForScene_GameMode ()
	{
		if(!base.AttemptRRTeardownForScene_GameMode ())
		{
			return false;
		}

		SceneCamera = null;

		return true;
	}

	protected override bool AttemptRRInitializeGameModeForGameplay ()
	{
		if(!base.AttemptRRInitializeGameModeForGameplay ())
		{
			return false;
		}

		// Menu scenes get no scene camera; elsewhere a random camera entry is chosen, and its
		// headlight setting switches night-only objects on or off.
		if(!RRSceneExtensions.GetCurrent().IsMenu())
		{
			SceneCamera = GetCameraForMission();

			Manager<RRSceneManager>.Instance.UpdateNightOnlyObjectState(SceneCamera.Settings.CarHeadlightsOn);
		}

		// A null CurrentMission counts as success; only a mission that reports failure makes this
		// step fail. The actuate and deactuate overrides below follow the same rule.
		if(CurrentMission != null && !CurrentMission.RRInitializeMission())
		{
			return false;
		}

		return true;
	}

	protected override bool AttemptRRTeardownGameModeForGameplay ()
	{
		if(!base.AttemptRRTeardownGameModeForGameplay ())
		{
			return false;
		}

		if(CurrentMission != null)
		{
			CurrentMission.RRTeardownMission();
		}

		// Cleared even when there was no mission, so the next gameplay initialization starts
		// without one unless a subclass assigns it.
		CurrentMission = null;

		return true;
	}

	protected override bool AttemptRRActuateForGameplay_GameMode ()
	{
		if(!base.AttemptRRActuateForGameplay_GameMode ())
		{
			return false;
		}

		if(CurrentMission != null && !CurrentMission.RRActuateMission())
		{
			return false;
		}

		return true;
	}

	protected override bool AttemptRRDeactuateForGameplay_GameMode ()
	{
		if(!base.AttemptRRDeactuateForGameplay_GameMode ())
		{
			return false;
		}

		if(CurrentMission != null && !CurrentMission.RRDeactuateMission())
		{
			return false;
		}

		return true;
	}

	#endregion

	#region Interface

	/// <summary>
	/// Refuses to replace a mode that is still initialized for a playthrough. A mode that exists
	/// but isn't initialized is ended first, which also runs the overseer teardown and may load the
	/// main menu, before the new instance becomes Current. Returns false, after logging and an
	/// error pause, only for an unmapped Type.
	/// </summary>
	public static bool SetCurrentGameMode(Type gameType)
	{
		if(Current != null && Current.IsGameModeRRInitializedForPlaythrough)
		{
			BradaNo.Tools.Logging.PDLogger.LogErrorFormat
			(
				"Unable to intialize new game type '{0}' because '{1}' is already active.",
				gameType,
				Current.GameType
			);
			return false;
		}

		if(Current != null)
		{
			Current.End();
		}

		switch(gameType)
		{
			case Type.Campaign_Normal:
				Current = new RRGameMode_CampaignNormal();
				break;

			case Type.Campaign_Halloween:
				Current = new RRGameMode_CampaignHalloween();
				break;

			case Type.Campaign_Plus:
				Current = new RRGameMode_CampaignPlus();
				break;

			case Type.Debug:
				Current = new RRGameMode_Debug();
				break;

			case Type.PerformanceTesting:
				Current = new RRGameMode_PerformanceTesting();
				break;

			case Type.QuickRace:
				Current = new RRGameMode_QuickRace();
				break;

			default:
				PDLogger.LogErrorFormat("Unimplemented {0}: {1}", gameType.GetType(), gameType);
				RRUtility.ErrorPause();
				return false;
		}

		return true;
	}
	
	public abstract void RestartMission();

	public abstract void AddPlayer(RRPlayer player);

	public abstract void RemovePlayer(RRPlayer player);

	public abstract void PlayerQuit();

	public virtual void PlayerDied(RRPlayer player)
	{
		PDLogger.Log("RRGameMode - Player died");

		// Pauses only when the debug pause-on-death flag is set and no player is left alive;
		// otherwise this only logs.
		if(!RRDebug.PauseOnPlayerDeath || RRPlayer.IsAtLeastOnePlayerAlive())
		{
			return;
		}

		PDLogger.Log("Pausing game on all players dead due to RRDebug settings.");
		RRUtility.ErrorPause();
	}

	#endregion

	#region Utility

	/// <summary>
	/// Handler for RRMission.MissionEndingAction, subscribed only while this mode is initialized
	/// for a playthrough; stats are saved before the subclass hook reacts to the result.
	/// </summary>
	private void MissionEnding(bool didWin)
	{
		Manager<SteamManager>.Instance.SaveStatsToSteam();

		if(didWin)
		{
			MissionWon();
		}
		else
		{
			MissionFailed();
		}
	}

	/// <summary>
	/// Empty by default; subclasses override these to react to a single mission's result.
	/// </summary>
	protected virtual void MissionFailed()
	{
	}

	protected virtual void MissionWon()
	{
	}

	/// <summary>
	/// A null didWin ends without raising won or failed events. A new type is honoured only when no
	/// Steam invite has been received, and if building that mode fails the overseer aborts the
	/// playthrough. Otherwise the main menu is loaded unless it is already current, and the game is
	/// unpaused once loading completes.
	/// </summary>
	public virtual void End(bool? didWin = null, Type? newPlaythroughType = null)
	{
		EndInternal(didWin);

		Manager<SteamManager>.Instance.SaveStatsToSteam();

		if(newPlaythroughType != null && !MainMenuFindServerPopup.recievedSteamInvite)
		{
			if(SetCurrentGameMode(newPlaythroughType.Value))
			{
				Manager<RROverseer>.Instance.RRInitializeForPlaythrough();
			}
			else
			{
				//Failed to create new game mode
				Manager<RROverseer>.Instance.AbortPlaythrough();
			}
		}
		else if(!RRScene.MainMenu.IsCurrent())
		{
			Manager<RROverseer>.Instance.GoToSceneSync(RRScene.MainMenu,
				                              LoadingScreen.HintType.Random,
				                              showArena: false,
				                              onLoadCompleted: delegate
			                                  {
				                                  Manager<RROverseer>.Instance.SetPauseState(false, null, 0.25f);
			                                  });
		}
	}

	protected virtual void EndInternal(bool? didWin)
	{
		PDLogger.Log("Game Mode ending");

		// The result and ending events and the profile save happen only for a mode initialized for
		// a playthrough; the overseer teardown below runs regardless.
		if(IsGameModeRRInitializedForPlaythrough)
		{
			if(didWin != null)
			{
				if(didWin.Value)
				{
					GameModeWon();
				}
				else
				{
					GameModeFailed();
				}
			}
			
			GameModeEnding();

			SavedDataManager.SaveCurrentProfileSaveAsync();
		}
		
		// Torn down from the innermost state outward: gameplay actuation, gameplay, scene, then
		// playthrough.
		Manager<RROverseer>.Instance.RRDeactuateForGameplay();
		Manager<RROverseer>.Instance.RRTeardownForGameplay();
		Manager<RROverseer>.Instance.RRTeardownForScene();
		Manager<RROverseer>.Instance.RRTeardownForPlaythrough();
	}

	/// <summary>
	/// Returns null after logging and an error pause when there is no camera manager; otherwise
	/// returns a random entry from the scene's camera list.
	/// </summary>
	protected virtual RRCamera GetCameraForMission()
	{
		if(Manager<RRCameraManager>.Instance == null)
		{
			PDLogger.LogError("Unable to find RRCameraManager.");
			RRUtility.ErrorPause();
			return null;
		}

		return RRCameraManager.SceneCameraEntries.Random().camera;
	}

	/// <summary>
	/// Two chained delays: after DelayBeforePostMissionBlur the game slows and blurs, and after a
	/// further DefaultPostMissionDelay every player is resurrected and onDelayComplete, if any, is
	/// invoked.
	/// </summary>
	protected void EndMissionWithDelay(Action onDelayComplete)
	{
		MonoBehaviourProxy.ExecuteAfterDelay
		(
			DelayBeforePostMissionBlur,
			delegate
			{
				SlowMoAndBlurGameplay();

				// The first player's HUD fades to black on a restarted run of the repeatable
				// assassin level, and on the levels one and three after it whether restarted or
				// not. With that index at 5, levels 6 and 8 always fade, and level 5 fades only
				// when IsRestartedMission is true.
				if (IsRestartedMission && CurrentLevelIndex == Manager<RROverseer>.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed || (CurrentLevelIndex == Manager<RROverseer>.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 1
					|| CurrentLevelIndex == Manager<RROverseer>.Instance.GameModeData.CampaignNormalData.AssassinMissionLevelIndexToRepeatWhenFailed + 3))
				{
					Players[0].rrHUD.SetFadeToBlackOnLastMission();
					Players[0].rrHUD.ToggleFadeToBlackOnLastMission(true);
				}

				MonoBehaviourProxy.ExecuteAfterDelay
				(
					DefaultPostMissionDelay,
					delegate
					{
						foreach(var player in Players)
						{
							player.Resurrect();
						}

						if(onDelayComplete != null)
						{
							onDelayComplete();
						}
					}
				);
			}
		);
	}

	/// <summary>
	/// Coroutine that checks once per frame, at end of frame, and invokes the callback as soon as
	/// there is no active story dialogue manager or that manager reports no dialogue playing.
	/// </summary>
	IEnumerator DelayUntilDialgoueCompletes(Action dialogueCompleted)
	{
		while(StoryMissionDialogueManager.ActiveStoryDialogueManager != null && StoryMissionDialogueManager.ActiveStoryDialogueManager.IsDialgouePlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		if(dialogueCompleted != null)
		{
			dialogueCompleted();
		}
	}

	/// <summary>
	/// Each of these three raisers fires its static event at most once per instance. The flag is
	/// set before invoking, so a handler that re-enters won't raise the event again.
	/// </summary>
	protected void GameModeEnding()
	{
		if(hasEndingEventBeenRaised)
		{
			return;
		}

		hasEndingEventBeenRaised = true;
		
		if(GameModeEndingAction != null)
		{
			GameModeEndingAction();
		}
	}
	
	protected void GameModeFailed()
	{
		if(hasFailedEventBeenRaised)
		{
			return;
		}

		hasFailedEventBeenRaised = true;
		
		if(GameModeFailedAction != null)
		{
			GameModeFailedAction();
		}
	}

	protected void GameModeWon()
	{
		if(hasWonEventBeenRaised)
		{
			return;
		}

		hasWonEventBeenRaised = true;
		
		if(GameModeWonAction != null)
		{
			GameModeWonAction();
		}
	}

	public abstract void AppendLevelInfo(StringBuilder stringBuilder);

	/// <summary>
	/// Fades every player's HUD canvas out and blurs the game view, then animates Time.timeScale
	/// from its present value toward 0.01.
	/// </summary>
	protected void SlowMoAndBlurGameplay()
	{
		for(int i = 0; i < Players.Count; i++)
		{
			Players[i].rrHUD.FadeInOrOutMainCanvasGroup(false, 1f);
		}

		GUIManager.GUICamera.StartBlurringGameView(1f, 1f, false);

		if(timeScaleAnimatedFloat == null)
		{
			timeScaleAnimatedFloat
				= new AnimatedFloat
				(
					Time.timeScale,
					v => Time.timeScale = v,
					1.5f
				);
		}

		// Value is reset to the live Time.timeScale before retargeting, so a reused animator
		// starts from the current scale rather than from where its last run stopped.
		timeScaleAnimatedFloat.Value = Time.timeScale;
		timeScaleAnimatedFloat.Target = 0.01f;
	}

	/// <summary>
	/// Tears this mode down without won or failed events, then clears Current so SetCurrentGameMode
	/// neither refuses nor ends this instance a second time. The debug mode's playthrough hook is
	/// then called directly rather than through the overseer.
	/// </summary>
	protected void FallbackToDebugGameMode()
	{
		BradaNo.Tools.Logging.PDLogger.LogWarning("Falling back to debug game type.");
		
		EndInternal(null);
		Current = null;

		if(SetCurrentGameMode(Type.Debug))
		{
			Current.RRInitializeForPlaythrough_GameMode();
		}
	}

	/// <summary>
	/// Creates one player per control in DefaultPlayerArrangement.PlayerControls and adds each to
	/// players_List, then initializes every player in that list with its list index.
	/// </summary>
	protected void CreateDebugPlayers(RRActor actorPrefab, IList<RRPlayer> players_List)
	{
		var garageData = Manager<RROverseer>.Instance.GarageData;
		var playerArrangement = DefaultPlayerArrangement.PlayerControls;
		for(var i = 0; i < playerArrangement.Count; i++)
		{
			var player = new RRPlayer();
            player.SetControlMethod(playerArrangement[i]);
   
            // Without random rider choice, player i takes the i-th rider, helmet and bike variant.
            // When an array is shorter, rider and bike fall back to slot 0 and the helmet stays
            // unset. With 4 controls and 2 rider variants, players 2 and 3 get rider variant 0.
            if (!RRDebug.EnableRandomRiderChoice)
            {
                Debug.Log("ASSIGNING PLAYERS BIKE AND RIDER PREFABS ACCORDING TO ARRAY POSITION BECAUSE RRDebug.EnableRandomRiderChoice HUD IS FALSE");

                if (actorPrefab.riderVariantsPrefabs.Length > i)
                {
                    player.riderPrefab = actorPrefab.riderVariantsPrefabs[i];
                   
                }
                else if (actorPrefab.riderVariantsPrefabs[0] != null)
                {
                    player.riderPrefab = actorPrefab.riderVariantsPrefabs[0];
                }
                else
                {
                    Debug.LogError("No rider prefab assigned to the first slot of our main player prefab's rider array!!!");
                    RRUtility.ErrorPause();
                }

                if (actorPrefab.helmetVariantsPrefabs.Length > i)
                {
                    player.helmetPrefab = actorPrefab.helmetVariantsPrefabs[i];
                }

                if (actorPrefab.motorcycleVariantsPrefabs.Length > i)
                {
                    player.bikePrefab = actorPrefab.motorcycleVariantsPrefabs[i];
                }
                else if (actorPrefab.motorcycleVariantsPrefabs[0] != null)
                {
                    player.bikePrefab = actorPrefab.motorcycleVariantsPrefabs[0];
                }
                else
                {
                    Debug.LogError("No rider prefab assigned to the first slot of our main player prefab's rider array!!!");
                    RRUtility.ErrorPause();
                }
            }
            else
            {
                // With random rider choice on, every debug player gets the first selectable bike
                // and the last selectable rider with its helmet.
                player.bikePrefab = garageData.SelectableBikes[0].BikePrefab;

                var selectableRider = garageData.SelectableRiders.Last();
                player.riderPrefab = selectableRider.RiderPrefab;
                player.helmetPrefab = selectableRider.HelmetPrefab;
            }

			players_List.Add(player);
		}

		// Runs only after all players are added and covers the whole list, so RRInitializePlayer
		// is also called for any players already in players_List, using their positions as index.
		for(int i = 0; i < players_List.Count; i++)
		{
			players_List[i].RRInitializePlayer(actorPrefab, i);
		}
	}

	/// <summary>
	/// Debug readout of the current level, mission, type and player count, plus the four lifecycle
	/// flags from the base class.
	/// </summary>
	public virtual void OnGUI()
	{
		GUILayout.Label("CurrentLevelIndex: " + CurrentLevelIndex);
		GUILayout.Label("CurrentMission: " + CurrentMission.NullSafeName());

		GUILayout.Space(10f);

		GUILayout.Label("Type: " + GameType);
		GUILayout.Label("PlayerCount: " + Players.Count);
		GUILayout.Label("PlaythroughInitialized: " + IsGameModeRRInitializedForPlaythrough);
		GUILayout.Label("SceneInitialized: " + IsGameModeRRInitializedForScene);
		GUILayout.Label("GameplayInitialized: " + IsGameModeRRInitializedForGameplay);
		GUILayout.Label("GameplayActuated: " + IsGameModeRRActuatedForGameplay);
	}

	#endregion
}
