/*
 * Tracks four nested lifecycle states for a game mode: initialized for a playthrough, for a scene,
 * for gameplay, and actuated for gameplay. Each public method returns early when already in the
 * requested state, calls its protected Attempt hook and stores the hook's result, inverted for
 * teardown and deactuation. The scene, gameplay and actuation methods cascade: initializing
 * gameplay first initializes the scene, and actuating first initializes gameplay. Tearing down a
 * scene first tears down gameplay, which first deactuates it. Playthrough initialization and
 * teardown don't cascade.
 */
using UnityEngine;

public class RRPlaythroughInitializableBase
{
	#region Properties

	/// <summary>
	/// When true, LogEvent writes begin and end lines around the playthrough, gameplay and
	/// actuation hooks; scene initialization and teardown use Debug logging instead.
	/// </summary>
	protected virtual bool LogActivationMethods {get;set;}

	public bool IsGameModeRRInitializedForPlaythrough {get;private set;}
	public bool IsGameModeRRInitializedForScene {get;private set;}
	public bool IsGameModeRRInitializedForGameplay {get;private set;}
	public bool IsGameModeRRActuatedForGameplay {get;private set;}

	#endregion

	#region Overridable Functions

	/// <summary>
	/// Default hooks report success without doing any work; an override returns false to leave the
	/// state unchanged.
	/// </summary>
	protected virtual bool AttemptRRInitializeForPlaythrough_GameMode()
	{
		return true;
	}
	
	protected virtual bool AttemptRRTeardownForPlaythrough_GameMode()
	{
		return true;
	}

	protected virtual bool AttemptRRInitializeForScene_GameMode()
	{
		return true;
	}
	
	protected virtual bool AttemptRRTeardownForScene_GameMode()
	{
		return true;
	}

	protected virtual bool AttemptRRInitializeGameModeForGameplay()
	{
		return true;
	}

	protected virtual bool AttemptRRTeardownGameModeForGameplay()
	{
		return true;
	}

	protected virtual bool AttemptRRActuateForGameplay_GameMode()
	{
		return true;
	}

	protected virtual bool AttemptRRDeactuateForGameplay_GameMode()
	{
		return true;
	}

	#endregion

	#region Interface

	//External Code interface

	public bool RRInitializeForPlaythrough_GameMode()
	{
		//If we're ALREADY initialized for this sequence, RETURN as early as possible
		if(IsGameModeRRInitializedForPlaythrough)
		{
			return true;
		}

		// The flag takes the hook's return value directly, so a false result leaves the instance
		// uninitialized and a later call tries again.
		LogEvent("InitializePlaythrough", true);

		IsGameModeRRInitializedForPlaythrough = AttemptRRInitializeForPlaythrough_GameMode();

		LogEvent("InitializePlaythrough", false);

		return IsGameModeRRInitializedForPlaythrough;
	}

	public bool RRTeardownForPlaythrough_GameMode()
	{
		//If we're ALREADY torn down for this sequence, Bail as early as possible
		if(!IsGameModeRRInitializedForPlaythrough)
		{
			return true;
		}

		LogEvent("TeardownPlaythrough", true);

		// Inverted: a hook returning true clears the flag and false keeps the instance
		// initialized, and the method returns whether the teardown happened.
		IsGameModeRRInitializedForPlaythrough = !AttemptRRTeardownForPlaythrough_GameMode();

		LogEvent("TeardownPlaythrough", false);

		return !IsGameModeRRInitializedForPlaythrough;
	}

	public bool RRInitializeForScene_GameMode()
	{
		//If we're ALREADY initialized for this sequence, RETURN as early as possible
		if(IsGameModeRRInitializedForScene)
		{
			return true;
		}

		Debug.Log("attempting to Initialize our game mode for the scene");

		IsGameModeRRInitializedForScene = AttemptRRInitializeForScene_GameMode();

		if(IsGameModeRRInitializedForScene)
		{
			Debug.Log("Initilization for Scene of current game mode successful");
		}
		else
		{
			Debug.LogWarning("Initilization for Scene of current game mode FAILED");
		}

		return IsGameModeRRInitializedForScene;
	}

	public bool RRTeardownForScene_GameMode()
	{
		//If we're ALREADY torn down for this sequence, Bail as early as possible
		if(!IsGameModeRRInitializedForScene)
		{
			return true;
		}

		// Scene teardown first tears down gameplay and stops with false if that fails, leaving the
		// scene state set.
		if(IsGameModeRRInitializedForGameplay)
		{
			BradaNo.Tools.Logging.PDLogger.LogWarningFormat("Init-{0} Attempting Teardown Scene for {0} but it is still Initialized for Gameplay. Attempting Gameplay Teardown for {0}.", GetType());
			if(!RRTeardownGameModeForGameplay())
			{
				return false;
			}
		}

		IsGameModeRRInitializedForScene = !AttemptRRTeardownForScene_GameMode();
		
		if(!IsGameModeRRInitializedForScene)
		{
			Debug.Log("Teardown Scene for current gamemode was successful");
		}

		return !IsGameModeRRInitializedForScene;
	}

	public bool RRInitializeGameModeForGameplay()
	{
		//If we're ALREADY initialized for this sequence, RETURN as early as possible
		if(IsGameModeRRInitializedForGameplay)
		{
			return true;
		}

		// Gameplay needs an initialized scene; a missing one is initialized here, and if that
		// fails the gameplay hook never runs.
		if(!IsGameModeRRInitializedForScene)
		{
			BradaNo.Tools.Logging.PDLogger.LogWarningFormat("Init-{0} Attempting initialize gameplay but scene is not initialized. Attempting implicit scene initialization.", GetType());
			if(!RRInitializeForScene_GameMode())
			{
				return false;
			}
		}

		LogEvent("InitializeGameplay", true);

		IsGameModeRRInitializedForGameplay = AttemptRRInitializeGameModeForGameplay();

		LogEvent("InitializeGameplay", false);

		return IsGameModeRRInitializedForGameplay;
	}

	public bool RRTeardownGameModeForGameplay()
	{
		//If we're ALREADY torn down for this sequence, Bail as early as possible
		if(!IsGameModeRRInitializedForGameplay)
		{
			return true;
		}

		if(IsGameModeRRActuatedForGameplay)
		{
			BradaNo.Tools.Logging.PDLogger.LogWarningFormat("Init-{0} Attempting teardown gameplay but gameplay is actuated. Attempting implicit gameplay deactivation.", GetType());
			if(!RRDeactuateGameModeForGameplay())
			{
				return false;
			}
		}

		LogEvent("TeardownGameplay", true);

		IsGameModeRRInitializedForGameplay = !AttemptRRTeardownGameModeForGameplay();

		LogEvent("TeardownGameplay", false);

		return !IsGameModeRRInitializedForGameplay;
	}

	public bool RRActuateGameModeForGameplay()
	{
		if(IsGameModeRRActuatedForGameplay)
		{
			return true;
		}

		// Actuating an uninitialized mode initializes gameplay, which may in turn initialize the
		// scene, so one call can run up to three hooks.
		if(!IsGameModeRRInitializedForGameplay)
		{
			BradaNo.Tools.Logging.PDLogger.LogWarningFormat("Init-{0} Attempting actuate gameplay but gameplay is not initialized. Attempting implicit gameplay initialization.", GetType());
			if(!RRInitializeGameModeForGameplay())
			{
				return false;
			}
		}
	
		LogEvent("ActuateGameplay", true);

		IsGameModeRRActuatedForGameplay = AttemptRRActuateForGameplay_GameMode();

		LogEvent("ActuateGameplay", false);

		return IsGameModeRRActuatedForGameplay;
	}

	public bool RRDeactuateGameModeForGameplay()
	{
		if(!IsGameModeRRActuatedForGameplay)
		{
			return true;
		}
	
		LogEvent("DeactuateGameplay", true);

		IsGameModeRRActuatedForGameplay = !AttemptRRDeactuateForGameplay_GameMode();

		LogEvent("DeactuateGameplay", false);

		return !IsGameModeRRActuatedForGameplay;
	}

	#endregion

	#region Utility
	
	/// <summary>
	/// Formats as Init-&lt;runtime type&gt; &lt;event&gt; Begin or End; GetType reports the
	/// concrete subclass rather than this base.
	/// </summary>
	protected void LogEvent(string eventName, bool isBegin)
	{
		if(LogActivationMethods)
		{
			BradaNo.Tools.Logging.PDLogger.LogFormat("Init-{0} {1} {2}", GetType(), eventName, isBegin ? "Begin" : "End");
		}
	}

	#endregion
}
