/*
 * Holds taunt settings as a ScriptableObject asset and, once enabled, plays actor voice lines and
 * car horns in response to static gameplay events. OnEnable prunes and fills the per-trigger
 * frequency lists, builds lookup dictionaries keyed by trigger and voice ID, then subscribes the
 * handlers, and OnDisable removes the same subscriptions. Each actor handler checks that taunts
 * are enabled, the voice ID is known and a player can hear, then passes the matching taunt set to
 * ChooseActorClip. ChooseActorClip rolls the trigger frequency, picks a weighted clip and starts a
 * PlayTaunt coroutine. Car handlers take the same path through ChooseCarClip, which plays straight
 * on the car's horn source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using BradaNo.Tools;

public class TauntDataContainer : ScriptableObject
{
	/// <summary>
	/// Frequencies are on a 0 to 100 scale. MaxFrequency is both the default given to triggers
	/// missing from the lists and the exclusive upper bound of the chance roll in ChooseActorClip
	/// and ChooseCarClip.
	/// </summary>
	public const int MinFrequency = 0;
	public const int MaxFrequency = 100;

	[SerializeField]
	private List<ActorVoice> actorVoices;
	/// <summary>
	/// Read-only view over actorVoices. It is assigned in InitializeActorVoices, so it stays null
	/// until OnEnable has run.
	/// </summary>
	public ReadOnlyCollection<ActorVoice> ActorVoices
	{
		get;
		private set;
	}

	[SerializeField]
	private List<CarVoice> carVoices;
	public ReadOnlyCollection<CarVoice> CarVoices
	{
		get;
		private set;
	}

	[SerializeField]
	private bool areActorTauntsEnabled;
	public bool AreActorTauntsEnabled
	{
		get { return areActorTauntsEnabled; }
	}

	[SerializeField]
	private bool areCarTauntsEnabled;
	public bool AreCarTauntsEnabled
	{
		get { return areCarTauntsEnabled; }
	}
	
	/// <summary>
	/// Compared as a squared distance in CheckIfPlayerInHearingRange. A value of 30 tests
	/// sqrMagnitude against 900, which avoids a square root for every player.
	/// </summary>
	[SerializeField]
	private float playerInAudioRangeDistance;
	public float PlayerInAudioRangeDistance
	{
		get { return playerInAudioRangeDistance; }
	}
	/// <summary>
	/// Label and tooltip for an inspector field. NonSerialized keeps these objects out of the saved
	/// asset.
	/// </summary>
	[NonSerialized]
	public GUIContent playerInAudioRangeDistanceContent = new GUIContent("Audio Distance", "The max distance that a player can be from an audio source getting triggered for that audio source to play.");

	[SerializeField]
	private float nearbyActorCheckDistance;
	public float NearbyActorCheckDistance
	{
		get { return nearbyActorCheckDistance; }
	}
	[NonSerialized]
	public GUIContent nearbyActorCheckDistanceContent = new GUIContent("Nearby Actor Check Distance", "The distance from a player that another actor can be to be considered 'nearby' for relevant checks.");

	#region ActorTriggers
	/// <summary>
	/// Serialized per-trigger chance. InitializeActorVoices leaves exactly one entry for each
	/// ActorTauntSet.TriggerType value that exists, unless the list already holds duplicate keys.
	/// </summary>
	[SerializeField]
	private List<ActorTriggerIntPair> globalActorTriggerFrequencies;
	public ReadOnlyCollection<ActorTriggerIntPair> GlobalActorTriggerFrequencies
	{
		get;
		private set;
	}
	#endregion ActorTriggers

	#region CarTriggers
	/// <summary>
	/// Compared against Vector3.Angle, which returns 0 to 180. A value of 60 accepts actors within
	/// 60 degrees either side of the car's forward, a 120 degree cone, and any value of 180 or more
	/// accepts every direction.
	/// </summary>
	[SerializeField]
	[Range(0.0f, 360.0f)]
	private float carCutOffAngle = 60.0f;
	public float CarCutOffAngle
	{
		get { return carCutOffAngle; }
	}
	[NonSerialized]
	public GUIContent carCutOffAngleContent = new GUIContent("Car Cut Off Angle", "The max angle from the forward of the car outward that signifies an actor is 'In Front' of a car.");

	/// <summary>
	/// Squared before use, so 50 means the actor's sqrMagnitude from the car must be at most 2500.
	/// </summary>
	[SerializeField]
	private float carCutOffDistance = 50.0f;
	public float CarCutOffDistance
	{
		get { return carCutOffDistance; }
	}
	[NonSerialized]
	public GUIContent carCutOffDistanceContent = new GUIContent("Car Cut Off Distance", "The max distance a player is from the center of a car to signify that the car is being cutoff.");
	
	/// <summary>
	/// Compared against the angle between the actor's forward and the car's forward, not the
	/// direction from car to actor.
	/// </summary>
	[Range(0.0f, 360.0f)]
	[SerializeField]
	private float carOncomingActorAngle = 60.0f;
	public float CarOncomingActorAngle
	{
		get { return carOncomingActorAngle; }
	}
	[NonSerialized]
	public GUIContent carOncomingActorAngleContent = new GUIContent("Oncoming Actor Angle", "The max angle between an actor and car's rotation that signifies the player is 'Oncoming' towards the car.");
	
	/// <summary>
	/// The first distance gate in Car_ActorsAreNearbyHandler. An actor beyond it is skipped before
	/// either the cutoff check or the oncoming check runs.
	/// </summary>
	[SerializeField]
	private float carOncomingActorDistance = 50f;
	public float CarOncomingActorDistance
	{
		get { return carOncomingActorDistance; }
	}
	[NonSerialized]
	public GUIContent carOncomingActorDistanceContent = new GUIContent("Oncoming Actor Distance", "The max distance in front of a car that signifies an actor might be 'Oncoming' towards the car.");
	
	[SerializeField]
	private List<CarTriggerIntPair> globalCarTriggerFrequencies;
	public ReadOnlyCollection<CarTriggerIntPair> GlobalCarTriggerFrequencies
	{
		get;
		private set;
	}
	#endregion CarTriggers

	#region CarVars
	[SerializeField]
	private GameObject carHornPrefab;
	public GameObject CarHornPrefab
	{
		get { return carHornPrefab; }
	}
	[NonSerialized]
	public GUIContent globalActorTriggerFrequenciesContent = new GUIContent("Global Trigger Frequencies", "The frequency that each trigger will actually cause a taunt to occur. This can be though of a percentage. A value of 50 means a taunt will occur 50% of the time when the trigger is fired.");
	
	[NonSerialized]
	public GUIContent globalCarTriggerFrequenciesContent = new GUIContent("Global Trigger Frequencies", "The frequency that each trigger will actually cause a taunt to occur. This can be though of a percentage. A value of 50 means a taunt will occur 50% of the time when the trigger is fired.");
	
	[NonSerialized]
	public GUIContent carHornPrefabContent = new GUIContent("Car Horn Prefab", "The prefab with the car horn audio source that is instantiated on cars.");
	#endregion CarVars

	#region BuildTimeData
	/// <summary>
	/// Lookup tables rebuilt in OnEnable from the serialized lists. The frequency dictionaries are
	/// indexed by trigger without a key check, so they must cover every enum value.
	/// </summary>
	private Dictionary<ActorTauntSet.TriggerType, int> globalActorTriggerFrequencyDict;
	private Dictionary<CarTauntSet.TriggerType, int> globalCarTriggerFrequencyDict;
	private Dictionary<int, ActorVoice> actorVoiceDict;
	private Dictionary<int, CarVoice> carVoiceDict;
	#endregion BuildTimeData
	#region RunTimeData
	/// <summary>
	/// Record of one taunt that PlayTaunt is currently playing. Equality compares actor, trigger
	/// and clip, which lets List.Remove in PlayTaunt find the entry it added.
	/// </summary>
	private struct ActiveTaunt
	{
		public readonly RRActor actor;
		public readonly ActorTauntSet.TriggerType trigger;
		public readonly AudioClip clip;
		public ActiveTaunt( RRActor actor, ActorTauntSet.TriggerType trigger, AudioClip clip)
		{
			this.actor = actor;
			this.trigger = trigger;
			this.clip = clip;
		}
		public override bool Equals( object other )
		{
			return other is ActiveTaunt && (ActiveTaunt)other == this;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public static bool operator ==( ActiveTaunt a, ActiveTaunt b )
		{
			return a.actor == b.actor && a.trigger == b.trigger && a.clip == b.clip;
		}
		public static bool operator !=( ActiveTaunt a, ActiveTaunt b )
		{
			return !(a == b);
		}
	}
	/// <summary>
	/// Shared by ChooseActorClip, which scans it before starting a taunt, and PlayTaunt, which adds
	/// an entry on start and removes it when the clip ends.
	/// </summary>
	private List<ActiveTaunt> currentlyPlayingTaunts;
		
	/// <summary>
	/// Kept only so RROverseer_TearingDownScene can halt every taunt coroutine. Entries are not
	/// removed when a coroutine finishes on its own.
	/// </summary>
	private List<Coroutine> tauntCoroutines;
	#endregion RunTimeData

	/// <summary>
	/// The lists are created before RegisterEvents, so an event raised right after subscription
	/// already finds them in place.
	/// </summary>
	private void OnEnable()
	{
		tauntCoroutines = new List<Coroutine>();
		currentlyPlayingTaunts = new List<ActiveTaunt>();
		InitializeActorVoices();
		InitializeCarVoices();
		RegisterEvents();
	}

	/// <summary>
	/// Static events would keep a reference to this asset and call its handlers, so every += in
	/// RegisterEvents needs a matching -= here.
	/// </summary>
	private void OnDisable()
	{
		UnregisterEvents();
	}

	/// <summary>
	/// Fixes the serialized frequency list to match the current enum, then builds the dictionaries.
	/// For example, a saved key that is no longer an enum value is dropped, and a new enum value
	/// with no entry gets 100, so the trigger always fires.
	/// </summary>
	private void InitializeActorVoices()
	{
		if( globalActorTriggerFrequencies == null )
		{
			globalActorTriggerFrequencies = new List<ActorTriggerIntPair>();
		}
		// AsReadOnly wraps the same list object rather than copying it, so the removals and
		// additions below still show through this property.
		GlobalActorTriggerFrequencies = globalActorTriggerFrequencies.AsReadOnly();
		globalActorTriggerFrequencies.RemoveAll( ts => { return !Enum.IsDefined( typeof( ActorTauntSet.TriggerType ), ts.key ); } );

		var actorTriggers = (ActorTauntSet.TriggerType[])Enum.GetValues( typeof( ActorTauntSet.TriggerType ) );
		for( int iTrigger = 0; iTrigger < actorTriggers.Length; iTrigger++ )
		{
			if( !globalActorTriggerFrequencies.Exists( tf => { return tf.key == actorTriggers[iTrigger]; } ) )
			{
				globalActorTriggerFrequencies.Add( new ActorTriggerIntPair( actorTriggers[iTrigger], MaxFrequency ) );
			}
		}

		// Dictionary.Add throws if the serialized list holds the same trigger twice, because the
		// steps above only remove undefined keys and add missing ones.
		globalActorTriggerFrequencyDict = new Dictionary<ActorTauntSet.TriggerType, int>( globalActorTriggerFrequencies.Count );
		for( int iRelFreqDataPair = 0; iRelFreqDataPair < globalActorTriggerFrequencies.Count; iRelFreqDataPair++ )
		{
			globalActorTriggerFrequencyDict.Add( globalActorTriggerFrequencies[iRelFreqDataPair].key, globalActorTriggerFrequencies[iRelFreqDataPair].value );
		}
		if( actorVoices == null )
		{
			actorVoices = new List<ActorVoice>();
		}
		ActorVoices = actorVoices.AsReadOnly();
		actorVoiceDict = new Dictionary<int, ActorVoice>();
		// If two voices share an ID, the later one in the list replaces the earlier one in the
		// dictionary.
		foreach( ActorVoice sm in actorVoices )
		{
			actorVoiceDict[sm.ID] = sm;
		}
		for( int iActorVoice = 0; iActorVoice < actorVoices.Count; iActorVoice++ )
		{
			actorVoices[iActorVoice].OnEnable();
		}
	}

	/// <summary>
	/// Mirrors InitializeActorVoices for car triggers and car voices, with the same prune, fill,
	/// Add and ID-overwrite rules.
	/// </summary>
	private void InitializeCarVoices()
	{
		if( globalCarTriggerFrequencies == null )
		{
			globalCarTriggerFrequencies = new List<CarTriggerIntPair>();
		}
		GlobalCarTriggerFrequencies = globalCarTriggerFrequencies.AsReadOnly();
		globalCarTriggerFrequencies.RemoveAll( ts => { return !Enum.IsDefined( typeof( CarTauntSet.TriggerType ), ts.key ); } );

		var carTriggers = (CarTauntSet.TriggerType[])Enum.GetValues( typeof( CarTauntSet.TriggerType ) );
		for( int iTrigger = 0; iTrigger < carTriggers.Length; iTrigger++ )
		{
			if( !globalCarTriggerFrequencies.Exists( tf => { return tf.key == carTriggers[iTrigger]; } ) )
			{
				globalCarTriggerFrequencies.Add( new CarTriggerIntPair( carTriggers[iTrigger], MaxFrequency ) );
			}
		}

		globalCarTriggerFrequencyDict = new Dictionary<CarTauntSet.TriggerType, int>( globalCarTriggerFrequencies.Count );
		for( int iRelFreqDataPair = 0; iRelFreqDataPair < globalCarTriggerFrequencies.Count; iRelFreqDataPair++ )
		{
			globalCarTriggerFrequencyDict.Add( globalCarTriggerFrequencies[iRelFreqDataPair].key, globalCarTriggerFrequencies[iRelFreqDataPair].value );
		}
		if( carVoices == null )
		{
			carVoices = new List<CarVoice>();
		}
		CarVoices = carVoices.AsReadOnly();
		carVoiceDict = new Dictionary<int, CarVoice>();
		foreach( CarVoice voice in carVoices )
		{
			carVoiceDict[voice.ID] = voice;
		}
		for( int iVoice = 0; iVoice < carVoices.Count; iVoice++ )
		{
			carVoices[iVoice].OnEnable();
		}
	}

	private void RegisterEvents()
	{
		MonoBehaviourProxy.onDrawGizmos += OnDrawGizmos;

		AggroTrigger.EnemyActorNearby_Event += Actor_EnemyNearbyHandler;
		AggroTrigger.FriendlyActorNearby_Event += Actor_FriendlyNearbyHandler;
		MeleeCombatScript.OutgoingGrabAttempted_Event += Actor_GrabAttemptedHandler;
		MeleeCombatScript.OutgoingAttackLanded_Event += Actor_AttackLandedHandler;
		ActorHealthTracker.IncomingAttackLanded_Event += Actor_IncomingAttackLandedHandler;
		ActorHealthTracker.ActorDied_Event += Actor_DiedHandler;
		MeleeCombatScript.OutgoingAttackDeflected_Event += Actor_OutgoingAttackDeflectedHandler;
		MeleeCombatScript.IncomingAttackDeflected_Event += Actor_IncomingAttackDeflectedHandler;
		MeleeCombatScript.OutgoingAttackDodged_Event += Actor_OutgoingAttackDodgedHandler;
		MeleeCombatScript.IncomingAttackDodged_Event += Actor_IncomingAttackDodgedHandler;
		MeleeCombatScript.CriticalAttackLanded_Event += Actor_OutgoingCriticalLanded;
		RRMission.MissionEndingAction += Actor_MissionEndingHandler;

		RRCar.ActorsAreNearby_Event += Car_ActorsAreNearbyHandler;
		CarMainColliderScript.CarRRActorCollision_Event += Car_CarActorCollisionHandler;

		RROverseer.TearingDownScene += RROverseer_TearingDownScene;
	}
	private void UnregisterEvents()
	{
		MonoBehaviourProxy.onDrawGizmos -= OnDrawGizmos;

		AggroTrigger.EnemyActorNearby_Event -= Actor_EnemyNearbyHandler;
		AggroTrigger.FriendlyActorNearby_Event -= Actor_FriendlyNearbyHandler;
		MeleeCombatScript.OutgoingAttackLanded_Event -= Actor_AttackLandedHandler;
		MeleeCombatScript.OutgoingGrabAttempted_Event -= Actor_GrabAttemptedHandler;
		ActorHealthTracker.IncomingAttackLanded_Event -= Actor_IncomingAttackLandedHandler;
		ActorHealthTracker.ActorDied_Event -= Actor_DiedHandler;
		MeleeCombatScript.OutgoingAttackDeflected_Event -= Actor_OutgoingAttackDeflectedHandler;
		MeleeCombatScript.IncomingAttackDeflected_Event -= Actor_IncomingAttackDeflectedHandler;
		MeleeCombatScript.OutgoingAttackDodged_Event -= Actor_OutgoingAttackDodgedHandler;
		MeleeCombatScript.IncomingAttackDodged_Event -= Actor_IncomingAttackDodgedHandler;
		MeleeCombatScript.CriticalAttackLanded_Event -= Actor_OutgoingCriticalLanded;
		RRMission.MissionEndingAction -= Actor_MissionEndingHandler;

		RRCar.ActorsAreNearby_Event -= Car_ActorsAreNearbyHandler;
		CarMainColliderScript.CarRRActorCollision_Event -= Car_CarActorCollisionHandler;

		RROverseer.TearingDownScene -= RROverseer_TearingDownScene;
	}

	/// <summary>
	/// The &amp;&amp; order matters: ValidateActorVoice returns false for a null actor before
	/// actor.UnchangingElements would be read.
	/// </summary>
	private bool ShouldActorTaunt( RRActor actor )
	{
		return areActorTauntsEnabled && ValidateActorVoice( actor ) && CheckIfPlayerInHearingRange( actor.UnchangingElements.transform );
	}

	/// <summary>
	/// Logs a warning only for a non-null actor whose voice ID is missing from actorVoiceDict. A
	/// null actor fails silently.
	/// </summary>
	private bool ValidateActorVoice( RRActor actor )
	{
		if( actor != null && actorVoiceDict.ContainsKey( actor.RiderAttributes.VoiceID )  )
		{
			return true;
		}
		if( actor != null )
		{
			BradaNo.Tools.Logging.PDLogger.LogWarningFormat( actor, "Actor '{0}' has invalid voiceID {1}.", actor.name, actor.RiderAttributes.VoiceID );
		}
		return false;
	}
	
	/// <summary>
	/// Each actor handler below assumes the actor's voice has a TauntSetsDict entry for its
	/// trigger. The dictionary index throws if that entry is missing.
	/// </summary>
	private void Actor_EnemyNearbyHandler( RRActor actor )
	{
		if( ShouldActorTaunt( actor ) )
		{
			ChooseActorClip( actorVoiceDict[actor.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.EnemyNearby], actor );
		}
	}

	private void Actor_FriendlyNearbyHandler( RRActor actor )
	{
		if( ShouldActorTaunt( actor ) )
		{
			ChooseActorClip( actorVoiceDict[actor.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.FriendlyNearby], actor );
		}
	}

	private void Actor_AttackLandedHandler( RRActor actor )
	{
		if( ShouldActorTaunt( actor ) )
		{
			ChooseActorClip( actorVoiceDict[actor.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.OutgoingAttackLanded], actor );
		}
	}

	private void Actor_GrabAttemptedHandler( RRActor actor )
	{
		if( ShouldActorTaunt( actor ) )
		{
			ChooseActorClip( actorVoiceDict[actor.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.OutgoingGrabAttempted], actor );
		}
	}

	private void Actor_IncomingAttackLandedHandler( RRActor actor )
	{
		if( ShouldActorTaunt( actor ) )
		{
			ChooseActorClip( actorVoiceDict[actor.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.IncomingAttackLanded], actor );
		}
	}

	/// <summary>
	/// The gate uses the dead actor's voice and hearing range even for the friend and enemy
	/// reactions. FindNearbyFriendsAndEnemies also counts the dead actor itself as a friend, since
	/// its distance is zero and its allegiance matches, so it can be the actor picked for
	/// FriendDied.
	/// </summary>
	private void Actor_DiedHandler( RRActor actorWhoDied, RRActor actorWhoKilledThem )
	{
		if( ShouldActorTaunt( actorWhoDied ) )
		{
			var friendlyActors = new List<RRActor>();
			var enemyActors = new List<RRActor>();
			FindNearbyFriendsAndEnemies( actorWhoDied, ref friendlyActors, ref enemyActors );

			if( friendlyActors.Count > 0 )
			{
				// Random.Range with int arguments excludes the upper bound, so the index runs from
				// 0 to Count - 1.
				RRActor friend = friendlyActors[UnityEngine.Random.Range( 0, friendlyActors.Count )];

				if( ValidateActorVoice( friend ) )
				{
					ChooseActorClip( actorVoiceDict[friend.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.FriendDied], friend );
				}
			}

			if( enemyActors.Count > 0 )
			{
				RRActor enemy = enemyActors[UnityEngine.Random.Range( 0, enemyActors.Count )];

				if( ValidateActorVoice( enemy ) )
				{
					ChooseActorClip( actorVoiceDict[enemy.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.EnemyDied], enemy );
				}
			}

			// This call is not checked against the friend and enemy calls above. ChooseActorClip's
			// isPlaying check and playing-taunt scan decide whether the dead actor's clip can
			// still start.
			ChooseActorClip( actorVoiceDict[actorWhoDied.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.ActorDied], actorWhoDied );
		}
	}

	private void Actor_OutgoingAttackDeflectedHandler( RRActor actor )
	{
		if( ShouldActorTaunt( actor ) )
		{
			ChooseActorClip( actorVoiceDict[actor.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.IncomingAttackDeflected], actor );
		}
	}

	private void Actor_IncomingAttackDeflectedHandler( RRActor deflectingActor, RRActor deflectedActor )
	{
		if( ShouldActorTaunt( deflectingActor ) )
		{
			ChooseActorClip( actorVoiceDict[deflectingActor.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.OutgoingAttackDeflected], deflectingActor );
		}
	}

	private void Actor_OutgoingAttackDodgedHandler( RRActor actor )
	{
		if( ShouldActorTaunt( actor ) )
		{
			ChooseActorClip( actorVoiceDict[actor.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.OutgoingAttackDodged], actor );
		}
	}
	
	private void Actor_IncomingAttackDodgedHandler( RRActor actor )
	{
		if( ShouldActorTaunt( actor ) )
		{
			ChooseActorClip( actorVoiceDict[actor.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.IncomingAttackDodged], actor );
		}
	}

	private void Actor_OutgoingCriticalLanded( RRActor actor )
	{
		if( ShouldActorTaunt( actor ) )
		{
			ChooseActorClip( actorVoiceDict[actor.RiderAttributes.VoiceID].TauntSetsDict[ActorTauntSet.TriggerType.OutgoingCriticalLanded], actor );
		}
	}

	/// <summary>
	/// Routes the mission result to one of two triggers. Neither path checks hearing range; each
	/// chosen actor's voice is still checked in TriggerForAllPlayers.
	/// </summary>
	private void Actor_MissionEndingHandler( bool didWin )
	{
		if( didWin )
		{
			Actor_PlayerWonMission();
		}
		else
		{
			Actor_PlayerFailedMission();
		}
	}

	private void Actor_PlayerWonMission()
	{
		if( areActorTauntsEnabled )
		{
			TriggerForAllPlayers( ActorTauntSet.TriggerType.PlayerWonMission );
		}
	}

	private void Actor_PlayerFailedMission()
	{
		if( areActorTauntsEnabled )
		{
			TriggerForAllPlayers( ActorTauntSet.TriggerType.PlayerLostMission );
		}
	}

	/// <summary>
	/// For each player, voices up to a random count of nearby friends and nearby enemies.
	/// Random.Range(1, 4) gives 1 to 3, and the first N actors in AllActuated order are used rather
	/// than a random sample. For example, with a roll of 2, 5 friends and 1 enemy, friends 0 and 1
	/// and enemy 0 are tried.
	/// </summary>
	private void TriggerForAllPlayers( ActorTauntSet.TriggerType trigger )
	{
		var friendlyActors = new List<RRActor>( 6 );
		var enemyActors = new List<RRActor>( 6 );
		ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
		for( int iPlayer = 0; iPlayer < players.Count; iPlayer++ )
		{
			RRPlayer player = players[iPlayer];
			// The player's own actor lands in the friendly list, but ChooseActorClip returns early
			// for players, so it produces no sound.
			FindNearbyFriendsAndEnemies( player.actor, ref friendlyActors, ref enemyActors );

			int numActorsToTrigger = UnityEngine.Random.Range( 1, 4 );
			int numFriendlies = Mathf.Min( numActorsToTrigger, friendlyActors.Count );
			for( int iRnd = 0; iRnd < numFriendlies; iRnd++ )
			{
				if( ValidateActorVoice( friendlyActors[iRnd] ) )
				{
					ChooseActorClip( actorVoiceDict[friendlyActors[iRnd].RiderAttributes.VoiceID].TauntSetsDict[trigger], friendlyActors[iRnd] );
				}
			}

			int numEnemies = Mathf.Min( numActorsToTrigger, enemyActors.Count );
			for( int iRnd = 0; iRnd < numEnemies; iRnd++ )
			{
				if( ValidateActorVoice( enemyActors[iRnd] ) )
				{
					ChooseActorClip( actorVoiceDict[enemyActors[iRnd].RiderAttributes.VoiceID].TauntSetsDict[trigger], enemyActors[iRnd] );
				}
			}
			
			// FindNearbyFriendsAndEnemies only appends, so both lists must be emptied before the
			// next player reuses them.
			friendlyActors.Clear();
			enemyActors.Clear();
		}
	}

	/// <summary>
	/// Sorts every actuated actor within nearbyActorCheckDistance by allegiance: a different
	/// allegiance goes to enemies and the same allegiance to friends. The passed actor is included
	/// as its own friend. Nothing is cleared, so callers pass empty lists.
	/// </summary>
	private void FindNearbyFriendsAndEnemies( RRActor actor, ref List<RRActor> nearbyFriends, ref List<RRActor> nearbyEnemies )
	{
		ReadOnlyCollection<RRActor> allActors = RRActor.AllActuated;
		for( int iActor = 0; iActor < allActors.Count; iActor++ )
		{
			float distance = ( allActors[iActor].transform.position - actor.transform.position ).sqrMagnitude;
			if( distance <= nearbyActorCheckDistance * nearbyActorCheckDistance )
			{
				if( actor.allegiance != allActors[iActor].allegiance )
				{
					nearbyEnemies.Add( allActors[iActor] );
				}
				else
				{
					nearbyFriends.Add( allActors[iActor] );
				}
			}
		}
	}

	/// <summary>
	/// Same short-circuit order as ShouldActorTaunt, so a null car is rejected before car.transform
	/// is read.
	/// </summary>
	private bool ShouldCarTaunt( RRCar car )
	{
		return areCarTauntsEnabled && ValidateCarVoice( car ) && CheckIfPlayerInHearingRange( car.transform );
	}

	private bool ValidateCarVoice( RRCar car )
	{
		if( car != null && carVoiceDict.ContainsKey( car.VoiceID ) )
		{
			return true;
		}
		if( car != null )
		{
			BradaNo.Tools.Logging.PDLogger.LogWarningFormat( car, "Car '{0}' has invalid voiceID {1}.", car.name, car.VoiceID );
		}
		return false;
	}

	/// <summary>
	/// Tests each nearby actor in order. It must be within the oncoming distance and ahead of the
	/// car, where local z is above 0. It then qualifies either as a cutoff, meaning close and
	/// inside the cutoff cone, or as oncoming, meaning its facing is within the oncoming angle of
	/// the car's. Both outcomes use the ActorNearby set.
	/// </summary>
	private void Car_ActorsAreNearbyHandler( RRCar car, List<Transform> nearbyActorTransforms )
	{
		if( ShouldCarTaunt( car ) )
		{
			Vector3 carPosition = car.transform.position;
			for( int iTransform = 0; iTransform < nearbyActorTransforms.Count; iTransform++ )
			{
				Vector3 actorPosition = nearbyActorTransforms[iTransform].position;

				float actorDistance = Mathf.Abs( (actorPosition - carPosition).sqrMagnitude );
				if( actorDistance <=  carOncomingActorDistance * carOncomingActorDistance )
				{
					// Check for 'in front' cutoff.
					Vector3 relativePosition = car.transform.InverseTransformPoint( nearbyActorTransforms[iTransform].position );
					if( relativePosition.z > 0 )
					{
						Vector3 carToActorVector = nearbyActorTransforms[iTransform].position - carPosition;
						Vector3 carForwardVector = car.transform.forward;
						if( actorDistance <= carCutOffDistance * carCutOffDistance && Vector3.Angle( carToActorVector, carForwardVector ) <= carCutOffAngle )
						{
							ChooseCarClip( carVoiceDict[car.VoiceID].TauntSetsDict[CarTauntSet.TriggerType.ActorNearby], car );
							// A cutoff ends the scan after the first hit. The oncoming branch
							// continues the loop, so later actors can call ChooseCarClip again,
							// where the horn's isPlaying check applies.
							break;
						}
						// Check for 'oncoming' cutoff.
						else if( Vector3.Angle( nearbyActorTransforms[iTransform].forward, car.transform.forward ) <= carOncomingActorAngle )
						{
							ChooseCarClip( carVoiceDict[car.VoiceID].TauntSetsDict[CarTauntSet.TriggerType.ActorNearby], car );
						}
					}
				}
			}
		}
	}

	private void Car_CarActorCollisionHandler( RRCar car )
	{
		if( ShouldCarTaunt( car ) )
		{
			ChooseCarClip( carVoiceDict[car.VoiceID].TauntSetsDict[CarTauntSet.TriggerType.CarActorCollision], car );
		}
	}

	/// <summary>
	/// Linear scan of the players by distance between vehicle transforms. A tie keeps the earlier
	/// player. It returns null when there is no RROverseer instance or when the player list is
	/// empty.
	/// </summary>
	private RRPlayer GetClosestPlayer( RRActor actor )
	{
		var overseer = Manager<RROverseer>.Instance;
		if( overseer != null )
		{
			RRPlayer closestPlayer = null;
			float distanceToClosestPlayer = float.MaxValue;
			ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
			for( int iPlayer = 0; iPlayer < players.Count; iPlayer++ )
			{
				float distance = Vector3.Distance( players[iPlayer].actor.VehicleTransform.position, actor.VehicleTransform.position );
				if( distance < distanceToClosestPlayer )
				{
					distanceToClosestPlayer = distance;
					closestPlayer = players[iPlayer];
				}
			}
			return closestPlayer;
		}
		return null;
	}

	/// <summary>
	/// Local x of the player's position in the actor's vehicle space. Zero or above counts as
	/// right, so a player straight ahead or behind gives a right kick. With no player it returns
	/// false and the caller kicks left.
	/// </summary>
	private bool IsClosestPlayerToRight( RRActor actor )
	{
		RRPlayer player = GetClosestPlayer( actor );
		if( player != null )
		{
			return actor.VehicleTransform.InverseTransformPoint( player.actor.VehicleTransform.position ).x >= 0;
		}
		return false;
	}

	/// <summary>
	/// Order of exits: player actors never taunt, a missing taunt source only logs, and a source
	/// that is already playing blocks a new clip. After that comes the chance roll, then the
	/// weighted pick, and finally a scan of taunts already playing.
	/// </summary>
	private void ChooseActorClip( ActorTauntSet set, RRActor actor )
	{
		if( actor.IsPlayer )
		{
			return;
		}
		AudioSource tauntSystemSource = actor.UnchangingElements.TauntSystemAudioSource;
		if( tauntSystemSource == null )
		{
			BradaNo.Tools.Logging.PDLogger.LogWarningFormat( actor, "Actor '{0}' does not have taunt audio source.", actor.name );
			return;
		}
		if( tauntSystemSource.isPlaying )
		{
			return;
		}
		// A set can override the global chance with its own value. Otherwise the global dictionary
		// is indexed by the set's trigger.
		int frequency = set.OverrideGlobalTriggerFrequency ? set.LocalTriggerFrequency : globalActorTriggerFrequencyDict[set.Trigger];
		// The roll is an integer from 0 to 99. With a frequency of 50, rolls 0 to 49 pass, which
		// is 50 of 100. A frequency of 0 never passes and 100 always passes.
		if( UnityEngine.Random.Range( 0, MaxFrequency ) < frequency )
		{
			ReadOnlyCollection<Taunt> taunts = set.Taunts;
			if( taunts.Count > 0 && set.SumOfFrequencies > 0 )
			{
				// Weighted pick by subtraction. With relative frequencies 2, 3 and 5 (sum 10) and
				// a roll of 6: 6 is not below 2, leaving 4; 4 is not below 3, leaving 1; 1 is
				// below 5, so the third taunt is chosen.
				float randomTaunt = UnityEngine.Random.Range( 0, set.SumOfFrequencies );
				for( int iTaunt = 0; iTaunt < taunts.Count; iTaunt++ )
				{
					if( randomTaunt < taunts[iTaunt].RelativeFrequency )
					{
						ActiveTaunt taunt = new ActiveTaunt( actor, set.Trigger, taunts[iTaunt].Clip );
						bool canTauntPlay = false;
						// The flag becomes true if any taunt already playing has the same actor or
						// the same clip. The new taunt starts only when it stays false, which
						// blocks a repeat clip on another actor.
						for( int iActiveTaunt = 0; iActiveTaunt < currentlyPlayingTaunts.Count; iActiveTaunt++ )
						{
							canTauntPlay |= currentlyPlayingTaunts[iActiveTaunt].actor == taunt.actor;
							canTauntPlay |= currentlyPlayingTaunts[iActiveTaunt].clip == taunt.clip;
						}
						if( !canTauntPlay )
						{
							// The coroutine runs on the proxy MonoBehaviour because a
							// ScriptableObject cannot start coroutines itself. The handle is kept
							// for teardown.
							Coroutine tauntCoroutine = MonoBehaviourProxy.Execute( PlayTaunt( taunt ) );
							tauntCoroutines.Add( tauntCoroutine );
							RiderAnimScript animScript = actor.RiderAnim;
							switch( taunts[iTaunt].TauntAnimation )
							{
								case Taunt.TauntAnimations.None:
								{
									break;
								}
								case Taunt.TauntAnimations.Lookback:
								{
									if( IsClosestPlayerToRight( actor ) )
									{
										animScript.KickRight();
									}
									else
									{
										animScript.KickLeft();
									}
									break;
								}
							}
							// Stops the weighted loop once a taunt has started. If the scan above
							// blocked it, the loop keeps subtracting and may start a later taunt
							// instead.
							break;
						}
					}
					randomTaunt -= taunts[iTaunt].RelativeFrequency;
				}
			}
		}
	}

	/// <summary>
	/// Same flow as ChooseActorClip, but with no player check and no playing-taunt scan, and the
	/// clip plays directly on the car's horn source. The chance test uses &lt;=, so a frequency of
	/// 50 passes on rolls 0 to 50, which is 51 of 100 outcomes.
	/// </summary>
	private void ChooseCarClip( CarTauntSet set, RRCar car )
	{
		AudioSource carHornAudioSource = car.carHornAudioSource;
		if( carHornAudioSource == null )
		{
			BradaNo.Tools.Logging.PDLogger.LogWarningFormat( car, "Car '{0}' does not have horn audio source.", car.name );
			return;
		}
		if( carHornAudioSource.isPlaying )
		{
			return;
		}
		int frequency = set.OverrideGlobalTriggerFrequency ? set.LocalTriggerFrequency : globalCarTriggerFrequencyDict[set.Trigger];
		if( UnityEngine.Random.Range( 0, MaxFrequency ) <= frequency )
		{
			ReadOnlyCollection<Taunt> taunts = set.Taunts;
			if( taunts.Count > 0 && set.SumOfFrequencies > 0 )
			{
				float randomTaunt = UnityEngine.Random.Range( 0, set.SumOfFrequencies );
				for( int iTaunt = 0; iTaunt < taunts.Count; iTaunt++ )
				{
					// Uses <= here, so a roll exactly equal to a taunt's remaining weight still
					// selects that taunt.
					if( randomTaunt <= taunts[iTaunt].RelativeFrequency )
					{
						carHornAudioSource.enabled = true;
						carHornAudioSource.clip = taunts[iTaunt].Clip;
						carHornAudioSource.Play();
						break;
					}
					randomTaunt -= taunts[iTaunt].RelativeFrequency;
				}
			}
		}
	}

	private void OnDrawGizmos()
	{

	}

	/// <summary>
	/// Halted coroutines never reach their Remove call in PlayTaunt, so currentlyPlayingTaunts is
	/// cleared here as well. Without that, stale entries would block those actors and clips in
	/// ChooseActorClip.
	/// </summary>
	private void RROverseer_TearingDownScene() 
	{
		foreach( var coRoutine in tauntCoroutines )
		{
			if( coRoutine != null )
			{
				MonoBehaviourProxy.HaltCoroutine( coRoutine );
			}
		}
		tauntCoroutines.Clear();
		currentlyPlayingTaunts.Clear();
	}

	/// <summary>
	/// Registers the taunt, plays it, then polls once per frame until the clip stops. The loop also
	/// ends if the source is destroyed, since Unity objects compare equal to null after
	/// destruction.
	/// </summary>
	IEnumerator PlayTaunt( ActiveTaunt activeTaunt )
	{
		currentlyPlayingTaunts.Add( activeTaunt );
		AudioSource source = activeTaunt.actor.UnchangingElements.TauntSystemAudioSource;
		source.enabled = true;
		source.clip = activeTaunt.clip;
		source.Play();
		while( source != null && source.isPlaying )
		{
			yield return null;
		}
		// Remove uses ActiveTaunt.Equals, which takes the first entry matching actor, trigger and
		// clip.
		currentlyPlayingTaunts.Remove( activeTaunt );
	}

	/// <summary>
	/// Returns true as soon as any player's UnchangingElements lies strictly inside
	/// playerInAudioRangeDistance. It returns false with no transform, no current game mode or no
	/// players in range.
	/// </summary>
	private bool CheckIfPlayerInHearingRange( Transform soundSourceTransform )
	{
		if( soundSourceTransform != null && RRGameMode.Current != null )
		{
			ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
			for( int iPlayer = 0; iPlayer < players.Count; iPlayer++ )
			{
				RRActorUnchangingElements actor = players[iPlayer].actor.UnchangingElements;
				if( actor != null )
				{
					if( ( soundSourceTransform.position - actor.transform.position ).sqrMagnitude < playerInAudioRangeDistance * playerInAudioRangeDistance )
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A closed, non-generic subclass gives the serialized list a concrete element type while
	/// keeping the key and value of the base pair.
	/// </summary>
	[Serializable]
	public class ActorTriggerIntPair : SerialiazableKeyValuePair<ActorTauntSet.TriggerType, int>
	{
		public ActorTriggerIntPair( ActorTauntSet.TriggerType key, int value ) : base( key, value ) { }
	}

	[Serializable]
	public class CarTriggerIntPair : SerialiazableKeyValuePair<CarTauntSet.TriggerType, int>
	{
		public CarTriggerIntPair( CarTauntSet.TriggerType key, int value ) : base( key, value ) { }
	}
}
