/*
 * Builds and runs one motorcycle combatant: a rider, a bike and an optional helmet, driven by the
 * player, by AI or over the network. Initialization creates the shared per-actor elements and then
 * the bike, rider and helmet instances from variant arrays, all using one shared variant index. It
 * then wires the combat, weapon, AI and health scripts to those instances. Actuation and
 * deactuation switch those subsystems on and off, start or stop the road-distance coroutine, and
 * add or remove the actor from static lists that other code reads. Initialization must come before
 * actuation, because actuation uses the Bike, RiderAnim and UnchangingElements references that
 * initialization sets. Update times out the stun states that the grab and stun methods enter, and
 * the last group of methods cuts prefab meshes into per-material pieces for editor gizmo drawing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Pickups;
using BradaNo.Tools.Presentation;
using BradaNo.Tools.Spawning;

public class RRActor : RRParticipant {
	#region constants
	/// <summary>
	/// Base wait in seconds between checks in ShutDownIfTooFarBehindPlayerLoop; the real wait is
	/// drawn at random between 3 and 4.5 seconds so actors do not all check on the same frame.
	/// </summary>
	private const float TimeBetweenChecksForTooFarBehindPlayers = 3;
	/// <summary>
	/// An AI actor more than this many road nodes ahead of the furthest player is moved back to
	/// exactly this many nodes ahead of that player.
	/// </summary>
	private const int RoadNodesInFrontOfFurthestPlayerToAutoBringBack = 75;
	/// <summary>
	/// Base wait for BringBackActorIfTooFarDownTheRoadLoop; each real wait falls between 7 and 10.5
	/// seconds.
	/// </summary>
	private const float TimeBetweenChecksForTooFarInFrontOfPlayers = 7f;
	/// <summary>
	/// Seconds a stun-baton hit keeps the actor in STUNNED_CANT_ATTACK_NOR_DEFLECT_NOR_DRIVE,
	/// measured from momentWhenStunned_Cant_Drive.
	/// </summary>
	private const float Stunned_Cant_Attack_Nor_DriveDuration = 1.35f;
	/// <summary>
	/// Height in world units added along transform.up when the helmet gizmo mesh is drawn, so it
	/// sits roughly where a head would be.
	/// </summary>
	private const float HelmetGizmoPositionYOffset = 1.8f;
	#endregion

	#region Enums
	/// <summary>
	/// CanDrive is false in GRABBED_BY_OTHER_RIDER and STUNNED_CANT_ATTACK_NOR_DEFLECT_NOR_DRIVE.
	/// Update returns each of the two stun states to NORMAL once its timer runs out, while the
	/// grabbed state is set and cleared only by outside calls.
	/// </summary>
	public enum CapabilityState {
		NORMAL,
		GRABBED_BY_OTHER_RIDER,
		STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT,
		STUNNED_CANT_ATTACK_NOR_DEFLECT_NOR_DRIVE
	}
	/// <summary>
	/// Decides whether the rear view mirror camera is turned on for a player, and whether
	/// Online_ChangeRider drops all weapons before it swaps the rider.
	/// </summary>
	public enum MultiplayerActorControl{
		CONTROLLED_BY_THIS_COMPUTER,
		CONTROLLED_OVER_NETWORK,
	}

	/// <summary>
	/// Read by InstantiateHelmetPrefab. Initialization can overwrite the inspector value with
	/// START_WITHOUT_HELMET when the actor gets a power shield.
	/// </summary>
	public enum StartingHelmetState {
		START_WITH_HELMET,
		START_WITHOUT_HELMET,
		RANDOM_CHANCE_OF_HELMET
	}
	#endregion

	#region public variables
	// --Inspector variables--
	#region General Setup variables
	[PDHeader("General Setup")]
	[Tooltip("The weapons that the actor will start with. 0 = left weapon, 1 = up weapon, = 2 = right weapon.  If this is an enemy, one will be randomly chosen.")]
	public WeaponBase[] startingWeapons = new WeaponBase[3];

	/// <summary>
	/// Besides other AI tuning, initialization reads the power shield chance and the
	/// shield-plus-helmet permission from this, and may set StayInFrontNearestPlayer on it.
	/// </summary>
	[Tooltip("The script on the actor where the developer sets all of the AI parameters.")]
	public ActorAISettings actorAISettings;

	[Tooltip("If this actor is AI-controlled This system will play wherever this actor spawns and despawns on the track. This will cover up the fact that he's disappearing from view")]
	public ParticleSystem spawnSmokePrefab;
	#endregion
	#region Player-only Setup
	[PDHeader("Player-only Setup")]
	[Tooltip("The enhancements currently applying their enhancement to the player")]
	public List<EnhancementBase> currentPlayerEnhancementList;
	[Tooltip("The instant use items currently applying their enhancement to the player")]
	public List<InstantUseBase> currentPlayerInstantUseList;
	#endregion
	/// <summary>
	/// The variant index comes from RandomlyChoosePrefabVariantIndex, which picks the least-used
	/// rider prefab. The bike and helmet arrays fall back to their last element when they are
	/// shorter than that index.
	/// </summary>
	[Tooltip("One of these prefabs will be chosen, at random, if our actor is AI-controlled. The order of the indices here will correspond to the indices for the helmet and bike variants. So if index 2 is chosen here, it will be chosen for the other two arrays too.")]
	public RRRiderAttributes[] riderVariantsPrefabs;
	[Tooltip("One of these prefabs will be chosen, at random for our actor if our actor is AI-controlled. The order of the indices here will correspond to the indices for the rider and motorcycle variants. So if index 2 is chosen here, it will be chosen for the other two arrays too.")]
	public Helmet[] helmetVariantsPrefabs;
	[Tooltip("One of these prefabs will be chosen, at random for our actor, if our actor is AI-controlled. The order of the indices here will correspond to the indices for the rider and helmet variants. So if index 2 is chosen here, it will be chosen for the other two arrays too.")]
	public RRBikeAttributes[] motorcycleVariantsPrefabs;

	/// <summary>
	/// When true, an RRJetBike component is added and initialized during actor initialization.
	/// </summary>
	[Tooltip("Does this actor have a jet bike? This is different from jump jets")]
	public bool hasJetBike = false;

	/// <summary>
	/// Initialization may replace this with START_WITHOUT_HELMET when the actor has a power shield
	/// and actorAISettings does not allow both.
	/// </summary>
	[Tooltip("Does this actor have a helmet, have no helmet, or a 50/50 chance of having a helmet?")]
	public StartingHelmetState StartWithHelmet = StartingHelmetState.START_WITHOUT_HELMET;

	[Tooltip("This script has stuff like the player's health, attack power, and other unique powers.")]
	public ActorStats actorStats;

	/// <summary>
	/// Initialized, actuated, deactuated and torn down together with the other subsystems. A grab
	/// also passes the grabber's controller to Bike.RiderGrabbed.
	/// </summary>
	[SerializeField]
	[Tooltip("Reference to the script that coordinates inputs from all of our input devices (mouse&keyboard, gamepad, etc)")]
	private RRActorController actorController;
	#endregion

	#region Private Inspector variables
	[Tooltip("A script for devlepers to quickly test animations")]
	[SerializeField, PDHeader("Debugging")]
	private DEBUGAnimTest debugAnimTestScript = null;
	[SerializeField]
	private MeshRenderer DEBUGWeaponColliderBallPrefab = null;
	#endregion

	/// <summary>
	/// Read-only access to the inspector-assigned controller, so other scripts cannot replace it.
	/// </summary>
	public RRActorController ActorController {
		get { return actorController; }
	}
	
	//This holds all of the unchanging scripts that will be on every actor. this script is a child of our actor holder game object. 
	public RRActorUnchangingElements UnchangingElements { get; private set; }
    
    /// <summary>
    /// A reference to the RRBike object on this Actor
    /// </summary>
    public RRBike Bike { get; private set; }

    /// <summary>
    /// Taken from UnchangingElements during initialization. It is used for AI driving and, in the
    /// road-distance loops, for alternate-route node indices.
    /// </summary>
    public AIBikeController AIBikeController { get; private set; }

	/// <summary>
	/// The instance cloned from the chosen motorcycle variant by InstantiateBikePrefab and parented
	/// under UnchangingElements.
	/// </summary>
	private RRBikeAttributes bikeAttributes;
	public RRBikeAttributes BikeAttributes{
		get { return bikeAttributes; }
	}
	/// <summary>
	/// Created on the first call that turns headlights on, then only shown or hidden afterwards.
	/// </summary>
	private GameObject bikeHeadlights = null;

	/// <summary>
	/// The rider instance cloned from the chosen rider variant. Online_ChangeRider destroys it and
	/// builds a new one.
	/// </summary>
	public RRRiderAttributes RiderAttributes { get; private set; }

	
	public RiderAnimScript RiderAnim { get; private set; }
	
	public RiderLookAtScript RiderLookAtScript { get; private set; }
	
	
	public HighlightableObject Highlighter { get; private set; }

	/// <summary>
	/// For non-optimized riders this is the RagdollController on the rider instance. For optimized
	/// riders it is a pooled ragdoll that exists only between GetRagdoll and ReleaseRagdoll.
	/// </summary>
	[SerializeField]
	private RagdollController ragdoll;

	/// <summary>
	/// Added only when hasJetBike is set, so it stays null otherwise.
	/// </summary>
	[NonSerialized]
	public RRJetBike jetBike;

	/// <summary>
	/// Created only for AI actors (or online AI) that start with a power shield, and parented to
	/// RiderAttributes.ShieldAttachPoint.
	/// </summary>
	public ParticleSystem PowershieldDestroyEffect { get; private set; } //The particle system is on the shield Location.
	[NonSerialized]
	public ParticleSystem powerShieldBikeCrashCarEffect;
	/// <summary>
	/// Both power shield sounds are created by SetupPowershieldSounds. Actuation starts the looping
	/// one only if it exists.
	/// </summary>
	public AudioSource PowershieldDestroySound { get; private set; }
	public AudioSource PowershieldLoopingSound { get; private set; }

	private MeshRenderer DEBUGWeaponColliderBall_left;
	private MeshRenderer DEBUGWeaponColliderBall_right;

	//[Multiplayer] When true, we don't need to do a lot of stuff when setting up the riders and their weapons selector
	public bool IsOnlineAI;
    
    /// <summary>
    /// An autopilot player counts as not player-controlled, so initialization gives it AI physics
    /// and AI bike script references like any AI actor.
    /// </summary>
    public bool IsPlayerControlled { get { return IsPlayer && !isAutopilotPlayer; } }
    
	/// <summary>
	/// Cleared when the attack/deflect stun expires in
	/// Manage_Stunned_Cant_Attack_Nor_Deflect_State.
	/// </summary>
	public bool IsGettingKicked {
		get; set;
	}

	/// <summary>
	/// Set by GrabbedByAnotherRider. The two grabber speed properties below dereference it without
	/// a check, so they are only usable while a grab reference is set.
	/// </summary>
	[NonSerialized]
	public RRActor actorWhoCurrentlyHasUsInAGrabMove;

	/// <summary>
	/// Update reads this every frame to expire the timed stun states, and CanDrive reads it to
	/// block driving.
	/// </summary>
	[NonSerialized]
	public CapabilityState currentCapabilityState = global::RRActor.CapabilityState.NORMAL;
	
	[NonSerialized]
	public Helmet helmet;

	[NonSerialized]
	public JumpJetsScript jumpJets;
    
	/// <summary>
	/// Makes IsPlayerControlled false for a player actor.
	/// </summary>
	[NonSerialized]
	public bool isAutopilotPlayer = false;

	/// <summary>
	/// Time.time when the attack/deflect stun began. With the duration field below it gives the
	/// moment the stun ends.
	/// </summary>
	private float momentWhenStunned_Cant_Attack_Nor_Deflect = 0f;
	/// <summary>
	/// Caller-supplied length of the attack/deflect stun, in seconds.
	/// </summary>
	private float durationOfStunned_Cant_Attack_Nor_Deflect = 0f;
	/// <summary>
	/// Time.time of the last stun-baton hit. It is compared against the fixed
	/// Stunned_Cant_Attack_Nor_DriveDuration.
	/// </summary>
	private float momentWhenStunned_Cant_Drive = 0f;

	// Smokes
	private ParticleSystem spawnSmoke;
	/// <summary>
	/// Both smoke systems are clones of spawnSmokePrefab parented to this actor, and they exist
	/// only when that prefab is assigned.
	/// </summary>
	private ParticleSystem despawnSmoke;

	/// <summary>
	/// Shared by all actors. riderVariants lists each distinct rider prefab seen, and
	/// riderVariantsUsedCount holds, at the same index, how many actors have picked it.
	/// ClearAllActorsLists does not reset either list.
	/// </summary>
	private static List<RRRiderAttributes> riderVariants = new List<RRRiderAttributes>();
	private static List<int> riderVariantsUsedCount = new List<int>();

    #region outline shader variables
	/// <summary>
	/// Gizmo state filled by CheckForApplyPowershieldMaterialToGizmoMesh and the mesh-cutting
	/// methods, and read by the Draw*MeshGizmo methods.
	/// </summary>
	private bool showPowerShieldMaterialOnMeshesGizmo;
	private Material powershieldMaterialForMeshesGizmo;
    private Mesh[] riderSubMeshesForGizmoDrawing;
    private Mesh[] motorcycleSubMeshesForGizmoDrawing;
    private Mesh[] helmetSubMeshesForGizmoDrawing;
	#endregion
    #region multiplayer attributes
	/// <summary>
	/// Compared against CONTROLLED_BY_THIS_COMPUTER and CONTROLLED_OVER_NETWORK during
	/// initialization and rider changes.
	/// </summary>
	[NonSerialized]
	public MultiplayerActorControl multiplayerActorControl;
	/// <summary>
	/// Fetched from this actor's GameObject during initialization, and only when online mode is on.
	/// </summary>
	[NonSerialized]
	public MultiplayerActorController myMultiplayerActorControllerScript;
	#endregion

    //static lists of all initialized and actuated actors
	private static List<RRActor> allInitialized = new List<RRActor>();
	/// <summary>
	/// Holds players and player allies between actuation and deactuation, while allActuated holds
	/// every actuated actor. allInitialized holds actors between a successful initialization and
	/// teardown.
	/// </summary>
	private static List<RRActor> allActuatedPlayersAndAllies = new List<RRActor>();
	private static List<RRActor> allActuated = new List<RRActor>();
	private static ReadOnlyCollection<RRActor> allInitializedRO; //readonly public
	/// <summary>
	/// The wrapper is made once and is a live view of the list, so later adds and removes show
	/// through it without rebuilding.
	/// </summary>
	public static ReadOnlyCollection<RRActor> AllInitialized { get { if (allInitializedRO == null) allInitializedRO = allInitialized.AsReadOnly(); return allInitializedRO; } }

	private static ReadOnlyCollection<RRActor> allActuatedPlayersAndAlliesRO; //readonly public
	public static ReadOnlyCollection<RRActor> AllActuatedPlayersAndAllies { get { if (allActuatedPlayersAndAlliesRO == null) allActuatedPlayersAndAlliesRO = allActuatedPlayersAndAllies.AsReadOnly(); return allActuatedPlayersAndAlliesRO; } }

	private static ReadOnlyCollection<RRActor> allActuatedRO; //readonly public
	public static ReadOnlyCollection<RRActor> AllActuated { get { if (allActuatedRO == null) allActuatedRO = allActuated.AsReadOnly(); return allActuatedRO; } }

	/// <summary>
	/// Each event is raised with this actor at the end of the matching initialize, teardown,
	/// actuate or deactuate method, after the static lists have been updated.
	/// </summary>
	public static event Action<RRActor> Initializing_Event;
	public static event Action<RRActor> TearingDown_Event;
	public static event Action<RRActor> Actuating_Event;
	public static event Action<RRActor> Deactuating_Event;

	/// <summary>
	/// Height above VehicleTransform at which the position indicator follows the actor.
	/// </summary>
	private float indicatorVerticalOffset = 1.2f;
	/// <summary>
	/// Stops if the base setup fails. Otherwise it attaches the online indicator (with a Vector3
	/// offset) or the local multi-indicator (with a float offset) to VehicleTransform.
	/// </summary>
	public override bool InitializeMultiIndicator()
	{
		if (base.InitializeMultiIndicator() == false)
		{
			return false;
		}

		if (OnlineMultiplayerController.onlineModeOn)
		{
			OnlinePositionIndicator.SetTransformToFollow(VehicleTransform, new Vector3(0,indicatorVerticalOffset,0));
		}
		else
		{
			MultiIndicator.SetTransformToFollow(VehicleTransform, indicatorVerticalOffset);
		}

		return true;
	}

	/// <summary>
	/// Spawns the effect from the pool at the pickup particle location, rotated -90 degrees about
	/// X, and parents it there with its world pose kept. The DestroyAfterTime component then
	/// removes it after 2.5 seconds, with dontAttemptToDespawn set to false.
	/// </summary>
	public void SpawnProvidedPickupParticleEffect(GameObject particlePrefab)
	{
		GameObject effectObject = Manager<RRSpawnPool>.Instance.Spawn(particlePrefab, UnchangingElements.pickupParticlesLocation.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
		effectObject.transform.SetParent(UnchangingElements.pickupParticlesLocation.transform, true);
		DestroyAfterTime destroyAfterTime = effectObject.AddComponent<DestroyAfterTime>();
		destroyAfterTime.TimeBeforeDestroy = 2.5f;
		destroyAfterTime.dontAttemptToDespawn = false;
	}
    
	/// <summary>
	/// Is the riderski currently allowed to drive?
	/// </summary>
	public bool CanDrive { get {
			// True in NORMAL and STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT, and false in the other
			// two states.
			return currentCapabilityState != global::RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER && currentCapabilityState != global::RRActor.CapabilityState.STUNNED_CANT_ATTACK_NOR_DEFLECT_NOR_DRIVE;
		}}

	/// <summary>
	/// Spawns a pooled ragdoll only for optimized riders, only when asked, and only when none is
	/// held. For non-optimized riders it returns the rider's own component, which may be null.
	/// </summary>
	public RagdollController GetRagdoll(bool spawnIfNecessary)
	{
		if (null == ragdoll && spawnIfNecessary && RiderAttributes.DEBUG_IsOptimized)
		{
			GeneralDataContainer data = Manager<RROverseer>.Instance.GeneralData;
			ragdoll = (RagdollController)Manager<RRSpawnPool>.Instance.Spawn(data.RagdollPrefab, false);

			ragdoll.associatedActor = this;
		}
		return ragdoll;
	}
	
	/// <summary>
	/// Does nothing for non-optimized riders, whose ragdoll belongs to the rider instance. For
	/// optimized riders it first puts the helmet back on the head bone at zero local offset and
	/// holsters every non-null inventory weapon, then despawns the ragdoll and forgets it.
	/// </summary>
	public void ReleaseRagdoll()
	{
		if (null != ragdoll && RiderAttributes.DEBUG_IsOptimized)
		{
			//if we have a helmet, parent it back to the right spot first
			if (null != ragdoll.associatedActor.helmet)
			{
				ragdoll.associatedActor.helmet.gameObject.transform.SetParent(ragdoll.associatedActor.RiderAttributes.bones.head);
				ragdoll.associatedActor.helmet.gameObject.transform.localPosition = Vector3.zero;
				ragdoll.associatedActor.helmet.gameObject.transform.localRotation = Quaternion.identity;
			}

			for (int i = 0; i < UnchangingElements.myWeaponSelectScript.allWeaponsInInventory.Length; i++)
			{
				if (UnchangingElements.myWeaponSelectScript.allWeaponsInInventory[i] != null)
				{
					UnchangingElements.myWeaponSelectScript.HolsterPhysicalWeaponObject(UnchangingElements.myWeaponSelectScript.allWeaponsInInventory[i]);
				}
			}


			ragdoll.associatedActor = null;
			Manager<RRSpawnPool>.Instance.Despawn(ragdoll.gameObject);
			ragdoll = null;
		}
	}
	
    /// <summary>
    /// Empties only the three actor lists. Event subscribers and the shared rider variant counts
    /// are left untouched.
    /// </summary>
    public static void ClearAllActorsLists()
    {
        allActuated.Clear();
        allInitialized.Clear();
        allActuatedPlayersAndAllies.Clear();
    }

	
	// MonoBehaviour FUNCTIONS

	
	void Update(){
		// Only the two stun states need per-frame work, each checking whether its timer has run
		// out; NORMAL and GRABBED_BY_OTHER_RIDER fall through.
		switch (currentCapabilityState) {
			case global::RRActor.CapabilityState.STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT:
				Manage_Stunned_Cant_Attack_Nor_Deflect_State();
				break;
			case global::RRActor.CapabilityState.STUNNED_CANT_ATTACK_NOR_DEFLECT_NOR_DRIVE:
				ManageStunned_Cant_Attack_Nor_Deflect_Nor_DriveState();
				break;
		}
	}

	public override void OnValidate(){
		base.OnValidate();
	}

	/// <summary>
	/// DrawActorMeshGizmos has an empty body, so only the base class gizmos are drawn here.
	/// </summary>
	public override void OnDrawGizmos(){
		base.OnDrawGizmos();
		DrawActorMeshGizmos(transform.position, transform.rotation);
	}
	
	#region Initializing_and_Teardown_Functions


	/// <summary>
	/// Initialize. 
	/// </summary>
	protected override bool AttemptRRInitializeParticipant()
	{
		// The base result is ignored; this method always continues with its own setup.
		base.AttemptRRInitializeParticipant();
		gameObject.SetActive(true);

		// Two clones are made from one prefab so a spawn puff and a despawn puff can play at
		// different places at the same time.
		if(spawnSmokePrefab != null){
			spawnSmoke = (ParticleSystem)Instantiate(spawnSmokePrefab);
			spawnSmoke.transform.parent = transform;
			spawnSmoke.gameObject.name = "Spawn Smoke";
            
			despawnSmoke = (ParticleSystem)Instantiate(spawnSmokePrefab);
			despawnSmoke.transform.parent = transform;
			despawnSmoke.gameObject.name = "Despawn Smoke";
		}
		
		

		if (null == actorAISettings) {
			PDLogger.LogWarning(this, "Asset-This actor doesn't have a reference to his AI setup script in his actor references script.");
			RRUtility.ErrorPause();
		}
		
		// The shared per-actor elements are cloned from the overseer's general data at the actor's
		// pose. VehicleTransform points at this clone, so position tracking and indicators follow
		// it rather than the actor root.
		UnchangingElements = (RRActorUnchangingElements)Instantiate(Manager<RROverseer>.Instance.GeneralData.ActorUnchangingElementsPrefab, transform.position, transform.rotation);
		UnchangingElements.transform.parent = transform;
		UnchangingElements.actor = this;
		VehicleTransform = UnchangingElements.transform;
		
		AIBikeController = UnchangingElements.myAIBikeController;
		Bike = UnchangingElements.myBikeScript;

		// Registers each of this actor's rider prefabs in the shared lists with a zero count. The
		// Contains check keeps one entry per prefab when many actors share the same prefabs.
		foreach (RRRiderAttributes riderPrefab in riderVariantsPrefabs) {
			if (!riderVariants.Contains(riderPrefab)){
				riderVariants.Add(riderPrefab);
				riderVariantsUsedCount.Add(0);
			}
		}
		// The same index selects the bike, rider and helmet. For example, index 1 picks the second
		// entry of each array when all three have at least two entries.
		int variantIndexToChoose = RandomlyChoosePrefabVariantIndex();

		// The |= keeps a shield already set in actorStats. Random.Range with ints returns 0 to 99,
		// so a 30 percent setting gives a shield on 30 of the 100 possible values.
		actorStats.hasPowerShield |= UnityEngine.Random.Range(0, 100) < actorAISettings.percentChanceToHavePowershield;

		if (actorStats.hasPowerShield && !actorAISettings.canHavePowershieldAndHelmet){
			StartWithHelmet = StartingHelmetState.START_WITHOUT_HELMET;
		}

		// The order matters: the helmet is parented under RiderAttributes.HelmetAttach, so the
		// rider must exist first. Any false return stops initialization before the actor is added
		// to allInitialized.
		if (!InstantiateBikePrefab(variantIndexToChoose)) { return false; }
		if (!InstantiateRiderPrefab(variantIndexToChoose)) { return false; }
		if (!InstantiateHelmetPrefab(variantIndexToChoose)) { return false; }

		// HealthTracker must exist before the helmet setup below, which binds the helmet's HP
		// collider to it.
		if(!InstantiateHealthTrackerPrefab()){
			return false;
		}
		
		//setup jet bike, if it exists
		if (hasJetBike) {
			// Added and initialized only when hasJetBike is set.
			jetBike = gameObject.AddComponent<RRJetBike>();
			jetBike.RRInitialize(this);
		}

		UnchangingElements.myMeleeCombatScript.RRInitializeMeleeCombat(this);

		// The controller and bike are initialized before the AI and weapon setups below use them.
		actorController.RRInitializeController(this);

		Bike.RRInitializeRRBike(this);
		

		// Only AI actors get their crash and death zone values computed from actorStats.
		if (!IsPlayer) {
			actorStats.SetupActualCrashAndDeathZoneValuesForAIActors();
		}


		UnchangingElements.bikeOnBikeCollideScript.SetupBikeOnBikeCollider(this);


		// Every actor that is not player-controlled, autopilot players included, gets AI physics
		// and its AI bike script bound to this actor and bike.
		if(!IsPlayerControlled){
			Bike.aiPhysicsOverride = true;
			Bike.bikeScriptAI.SetupReferences(this, Bike);
		}

		// Online, the multiplayer AI component is fetched from VehicleTransform and bound to this
		// actor. Offline it is destroyed below.
		if (OnlineMultiplayerController.onlineModeOn) {
			Bike.bikeScriptMultiplayerAI = VehicleTransform.GetComponent<BikeScriptMultiplayerAI>();
			Bike.bikeScriptMultiplayerAI.SetupReferences (this, Bike);
		}

		// Online AI actors also use AI physics, even if they count as player-controlled.
		if (OnlineMultiplayerController.onlineModeOn && IsOnlineAI) {
			Bike.aiPhysicsOverride = true;
		}

		if(!OnlineMultiplayerController.onlineModeOn)
			Destroy(this.Bike.bikeScriptMultiplayerAI);
	
		// The weapon selector reads hand attach points from the rider instance, so this must
		// follow InstantiateRiderPrefab.
		UnchangingElements.myWeaponSelectScript.riderAttributes = RiderAttributes;
		UnchangingElements.myWeaponSelectScript.riderAnimationScript = RiderAnim;
		UnchangingElements.myWeaponSelectScript.leftHandWeaponTransform = RiderAttributes.LeftHandWeaponAttach;
		UnchangingElements.myWeaponSelectScript.rightHandWeaponTransform = RiderAttributes.RightHandWeaponAttach;
		

		UnchangingElements.myGeneralCombatScript.RRInitializeGenCombatController(this);

		UnchangingElements.myMeleeCombatScript.RRInitializeMeleeCombat(this);


		// Set up rider
		UnchangingElements.myDontHurtSelfScript.AddAdditionalSelfCollider(RiderAttributes.mainBodyCollider);
		// Adds the rider's body, head and auto-aim helper colliders to this actor's self-collider
		// list.
		UnchangingElements.myDontHurtSelfScript.AddAdditionalSelfCollider(RiderAttributes.mainHeadCollider);
		UnchangingElements.myDontHurtSelfScript.AddAdditionalSelfColliders(RiderAttributes.GetAllAutoAimHelperCollidersOnRider());

		// The rider is initialized only after its colliders are registered.
		RiderAttributes.RRInitializeRider(this);

		// Only when a helmet was spawned: its collider joins the self colliders, its HP starts at
		// the run's max health, and its HP collider reports to HealthTracker. Its ragdoll
		// rigidbody link is copied from the head collider's TAGRiderPart.
		if (null != helmet) {
			UnchangingElements.myDontHurtSelfScript.AddAdditionalSelfCollider(helmet.GetComponent<Collider>());
			helmet.associatedActor = this;
			helmet.SetInitialHP(actorStats.startOfRunMaxHealth);
			
			HPColliderScript hpScript = helmet.GetComponent<HPColliderScript>();
			if (null != hpScript){
				hpScript.RRInitializeHpCollider(HealthTracker);
				hpScript.associatedRigidbody = GetComponent<Rigidbody>();
				helmet.GetComponent<TAGRiderPart>().associatedRagdollRigidbody = RiderAttributes.mainHeadCollider.GetComponent<TAGRiderPart>().associatedRagdollRigidbody;
			}
			else{
				PDLogger.LogWarning(this, "Asset-Our bike is wearing a helmet that's missing its HPColliderScript!");
			}
		}
		// Rider animation is initialized after the rider and helmet wiring.
		RiderAnim.RRInitializeRiderAnim(this);

		// AI and all online actors get a melee trigger zone, and their projectile detect zone
		// takes this actor's allegiance. Only a player-controlled actor offline gets critical kick
		// effects instead.
		if(!IsPlayerControlled || OnlineMultiplayerController.onlineModeOn){
			UnchangingElements.myMeleeCombatScript.SetupAIMeleeTriggerZone();
			UnchangingElements.myWeaponSelectScript.DetectZoneForAIProjectileWeapons.allegiance = allegiance;
		}
		else{
			RiderAttributes.SetupCriticalKickEffects();
		}
		
		// The bike collider is given this actor, and permanent bike effects are set up.
		Bike.GetComponent<BikeColliderScript>().associatedActor = this;
		Bike.SetupPermanentEffects();

		// The combat object is moved under the bike instance so it travels with the bike model.
		UnchangingElements.myCombatObject.transform.parent = bikeAttributes.transform;
		

		// The bike script is bound to the spawned bike prefab instance, then its crashed-physics
		// model is built.
		Bike.SetupBikePrefabInstance(bikeAttributes);
		Bike.SetupBikeCrashedPhysicsModel();

		// Shield visuals for the bike body are driven by a separate flag, powerShieldOnBike, not
		// by hasPowerShield.
		if (actorStats.powerShieldOnBike) {
			SetupPowershieldedBike();
		}
		// END BIKE SECTION

		AIBikeController.RRInitializeBikeAI(this);

		
		// Only AI actors initialize their HealthTracker here.
		if(!IsPlayer){
			HealthTracker.RRInitializeHealthTracker(this);
		}
		
		// The weapon selector is initialized for every actor. AI and online AI actors then also
		// get a weapon chosen and selected.
		UnchangingElements.myWeaponSelectScript.RRInitializeWeaponSelector(this);
		if ((!IsPlayer || IsOnlineAI)) {
			UnchangingElements.myWeaponSelectScript.ChooseAndSetupWeaponForAIActor();
			UnchangingElements.myWeaponSelectScript.SelectInitialWeapon();
			
			// An enemy carrying a projectile weapon is switched to stay in front of the nearest
			// player, which the AIBikeController settings below then apply.
			if (UnchangingElements.myWeaponSelectScript.currentWeaponSelected is ProjectileWeaponBase && !IsAllyOfPlayer) {
				actorAISettings.StayInFrontNearestPlayer = true;
			}


			// AI actors do not need the camera pivot, rear view mirror camera or dynamic camera
			// zone, so these are destroyed.
			Destroy(UnchangingElements.myCameraPivot.gameObject);
			Destroy(UnchangingElements.rearViewMirrorCamera.gameObject);
			Destroy(UnchangingElements.myDynamicCameraZone.gameObject);
			RiderAnim.DisableCounterLeanLayer();
			
			// The shield look is applied to the rider body and to either the helmet or the bare
			// head, and the weapon switches to shield materials. A destroy effect is attached at
			// the shield point, and the shield sounds are created.
			if (actorStats.hasPowerShield) {
				RiderAttributes.AddPowerShieldMaterialToRiderBody();
				if (helmet != null) {
					RiderAttributes.AddPowerShieldMaterialToRiderHelmet();
				}
				else {
					RiderAttributes.AddPowerShieldToHelmetlessHead();
				}
				RiderAttributes.ReplaceSubstanceTagsWithPowershieldSubstanceTag();
				UnchangingElements.myWeaponSelectScript.currentWeaponSelected.TogglePowershieldMaterialsAndSubstanceTags(true);

				PowershieldDestroyEffect = Instantiate(Manager<RROverseer>.Instance.GeneralData.PowerShieldDestroyEffect) as ParticleSystem;
				PowershieldDestroyEffect.transform.SetParent(RiderAttributes.ShieldAttachPoint);
				PowershieldDestroyEffect.transform.localPosition = Vector3.zero;
				PowershieldDestroyEffect.transform.localRotation = Quaternion.identity;

				SetupPowershieldSounds();
			}
		}
		else if (!OnlineMultiplayerController.onlineModeOn || (OnlineMultiplayerController.onlineModeOn && multiplayerActorControl == MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER )) {
			// Activate Rear View Mirror only for user riders and complicated for for-online-riders
			UnchangingElements.rearViewMirrorCamera.gameObject.SetActive(true);
		}
		
		// Stay-in-front actors never magnet, and they keep the node distance from the AI data.
		if (actorAISettings.StayInFrontNearestPlayer) {
			AIBikeController.NeverMagnet = true;
			AIBikeController.numberOfRoadNodesToStayNearTarget = Manager<RROverseer>.Instance.AIData.NumberOfRoadNodesAwayFromPlayerForStayInFrontAI;
		}

		// The rider is parented under the bike instance and placed at its rider pivot. Only
		// position is set here; Online_ChangeRider also copies the pivot rotation.
		RiderAttributes.transform.parent = Bike.rrBikeAttributes.transform;
		RiderAttributes.transform.position = Bike.rrBikeAttributes.riderPivotPosition.position;
		
		// Only the rider's own ragdoll is initialized and parented here; optimized riders get a
		// pooled one later from GetRagdoll.
		if (!RiderAttributes.DEBUG_IsOptimized && null != ragdoll){
			ragdoll.RRInitialize ();
			ragdoll.transform.parent = Bike.rrBikeAttributes.transform;

			ragdoll.associatedActor = this;
		}
		
		RiderAnim.SetRiderPose(Bike.rrBikeAttributes.riderPose);
		
		
		// With a helmet on, the rider's head collider is turned off, since the helmet collider
		// registered above covers the head.
		if(helmet != null){
			RiderAttributes.DeactivateHeadCollider();
		}


		if(UnchangingElements.impactEffectLocationForBikeCollisions != null){
			UnchangingElements.impactEffectLocationForBikeCollisions.parent = Bike.rrBikeAttributes.transform;
		}

		// UnchangingElements was parented to this transform earlier, so its parent is this actor's
		// GameObject.
		if (OnlineMultiplayerController.onlineModeOn) {
			myMultiplayerActorControllerScript = UnchangingElements.transform.parent.GetComponent<MultiplayerActorController>();
		}

		// Added only after every step above succeeded, so allInitialized holds only fully built
		// actors.
		allInitialized.Add(this);

		if (null != Initializing_Event) Initializing_Event(this);

		return true;
	}

	/// <summary>
	/// Applies the shield material to the bike and places the bike-crash effect 0.5 up and 1.3
	/// forward in bike space. For AI actors it also turns off the collision avoidance trigger box.
	/// </summary>
	public void SetupPowershieldedBike(){
		Bike.rrBikeAttributes.SetupPowerShieldMaterial();

		powerShieldBikeCrashCarEffect = Instantiate(Manager<RROverseer>.Instance.GeneralData.PowerShieldBikeCarCrashEffect) as ParticleSystem;
		powerShieldBikeCrashCarEffect.transform.SetParent(Bike.bikeTransform);
		powerShieldBikeCrashCarEffect.transform.localPosition = new Vector3(0, 0.5f, 1.3f);
		powerShieldBikeCrashCarEffect.transform.localRotation = Quaternion.identity;

		if(!IsPlayer){
			UnchangingElements.myAIBikeController.collisionAvoidanceTriggerBox.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Both sounds are parented to the bike transform at zero local offset, so they move with the
	/// bike.
	/// </summary>
	private void SetupPowershieldSounds(){
		PowershieldDestroySound = Instantiate(Manager<RROverseer>.Instance.GeneralData.PowerShieldDestroySound) as AudioSource;
		PowershieldLoopingSound = Instantiate(Manager<RROverseer>.Instance.GeneralData.PowerShieldLoopingSound) as AudioSource;

		PowershieldDestroySound.transform.SetParent(Bike.bikeTransform);
		PowershieldDestroySound.transform.localPosition = Vector3.zero;
		
		PowershieldLoopingSound.transform.SetParent(Bike.bikeTransform);
		PowershieldLoopingSound.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Expects helmet to be non-null. The Contains check keeps a repeated revive from adding the
	/// helmet collider to the self colliders a second time. The helmet is reset, put back on
	/// HelmetAttach, given full starting HP and rebound to HealthTracker.
	/// </summary>
	public void RespawnHelmetForPlayerOnRevive(){


		if (!UnchangingElements.myDontHurtSelfScript.selfColliders.Contains(helmet.GetComponent<Collider>()))
		{
			UnchangingElements.myDontHurtSelfScript.AddAdditionalSelfCollider(helmet.GetComponent<Collider>());
		}
		helmet.associatedActor = this;
		helmet.Reset();
		helmet.transform.parent = RiderAttributes.HelmetAttach;
		helmet.transform.position = RiderAttributes.HelmetAttach.position;
		helmet.transform.rotation = RiderAttributes.HelmetAttach.rotation;
		helmet.SetInitialHP(actorStats.startOfRunMaxHealth);

		HPColliderScript hpScript = helmet.GetComponent<HPColliderScript>();
		if (null != hpScript)
		{
			hpScript.RRInitializeHpCollider(HealthTracker);
			hpScript.associatedRigidbody = GetComponent<Rigidbody>();
			helmet.GetComponent<TAGRiderPart>().associatedRagdollRigidbody = RiderAttributes.mainHeadCollider.GetComponent<TAGRiderPart>().associatedRagdollRigidbody;
		}
		else
		{
			PDLogger.LogWarning(this, "Asset-Our bike is wearing a helmet that's missing its HPColliderScript!");
		}



		RiderAttributes.DeactivateHeadCollider();
	}


	protected override void AttemptRRTeardownParticipant()
	{
		// Subsystems are torn down after the weapon selector and rider, and the static list and
		// event come last.
		UnchangingElements.myWeaponSelectScript.RRTeardownWeaponSelector();
		RiderAttributes.RRTeardown();
		ReleaseRagdoll (); //if we do actually have a ragdoll.

		if(!IsPlayer){
			HealthTracker.RRTeardownHealthTracker();
		}


		// For optimized riders ReleaseRagdoll has already cleared ragdoll, so only a rider's own
		// ragdoll reaches RRTeardown here.
		if (null != ragdoll)
		{
			ragdoll.RRTeardown();
		}
		
		AIBikeController.RRTeardownBikeAI();
		RiderAnim.RRTeardownRiderAnim();
		Bike.RRTeardownRRBike();

		actorController.RRTeardownController();

		UnchangingElements.myMeleeCombatScript.RRTeardownMeleeCombat();
		UnchangingElements.myGeneralCombatScript.RRTeardownGenCombatController();
		// Removed before TearingDown_Event fires, so listeners already see the actor gone from
		// AllInitialized.
		allInitialized.Remove(this);

		if (null != TearingDown_Event) TearingDown_Event(this);
		// A local online player being torn down clears the controller's local-player-set-up flag.
		if (OnlineMultiplayerController.onlineModeOn && null != myMultiplayerActorControllerScript && myMultiplayerActorControllerScript.isLocalPlayer)
			OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp = false;
	}

	//
	// -- Setup functions--
	//
	
	

	private bool InstantiateBikePrefab(int variantIndexToChoose)
	{
		// An index past the end falls back to the last variant. For example, index 3 with two bike
		// variants picks the second one. An empty array leaves the prefab null, which fails below.
		RRBikeAttributes bikePrefabToSpawnAndSpawn = null;
		if(variantIndexToChoose < motorcycleVariantsPrefabs.Length) {
			bikePrefabToSpawnAndSpawn = motorcycleVariantsPrefabs[variantIndexToChoose];
		} else {
			if(motorcycleVariantsPrefabs.Length >0) {
				bikePrefabToSpawnAndSpawn = motorcycleVariantsPrefabs.Last();
			}

		}

		// ErrorPause is called and false is returned, which stops initialization of this actor.
		if (null == bikePrefabToSpawnAndSpawn) {
			PDLogger.LogWarning(this, "Asset-The MotorcyclePrefab variable is unnassigned in the ActorReferencesScript for bike " + name +". Shutting down this actor.");
			RRUtility.ErrorPause();	//shut down this actor so they can't cause problems
			return false;
		}

		if(null == UnchangingElements.motorcyclePrefabInstantiationPoint){
			PDLogger.LogWarning(this, "Asset-The instantiation point for our motorcycle prefab is unassigned in our UnchangingElements Prefab script.");
			RRUtility.ErrorPause();	//shut down this actor so they can't cause problems
			return false;
		}

		// The clone is placed at the instantiation point under UnchangingElements and told which
		// actor owns it.
		bikeAttributes = Instantiate (bikePrefabToSpawnAndSpawn);
		bikeAttributes.transform.parent = UnchangingElements.transform;
		bikeAttributes.transform.position = UnchangingElements.motorcyclePrefabInstantiationPoint.position;
		bikeAttributes.transform.rotation = UnchangingElements.motorcyclePrefabInstantiationPoint.rotation;
		bikeAttributes.associatedActor = this;
		
		return true;
	}

	private bool InstantiateRiderPrefab(int variantIndexToChoose)
	{
		// Uses the same index fallback as the bike. The clone is not parented here; initialization
		// parents it under the bike afterwards.
		RRRiderAttributes riderPrefabToSpawn = null;
		
		// If we have in index for this variant, use it!
		if(variantIndexToChoose < riderVariantsPrefabs.Length) {
			riderPrefabToSpawn = riderVariantsPrefabs[variantIndexToChoose];
		}

		// Otherwise...
		else {
			// If there are any, just use last in the list. This should be generally redundant and never happen
			if(riderVariantsPrefabs.Length > 0) {
				riderPrefabToSpawn = riderVariantsPrefabs.Last();
			}
		}
		if (null == riderPrefabToSpawn) {
			PDLogger.LogWarning(this, "Asset-The riderPrefab variable is unnassigned in the ActorReferencesScript for bike " + name);
			RRUtility.ErrorPause();	//shut down this actor so they can't cause problems
			return false;
		}

		// The rider starts at the actor's pose. Its animation, look-at and highlighter references
		// are taken from the new instance.
		RiderAttributes = Instantiate (riderPrefabToSpawn);

		RiderAttributes.transform.position = transform.position;
		RiderAttributes.transform.rotation = transform.rotation;
		
		RiderAnim = RiderAttributes.GetComponent<RiderAnimScript>();
		RiderLookAtScript = RiderAttributes.GetComponent<RiderLookAtScript>();
		Highlighter = RiderAttributes.highlighter;
		
		//Only grab ragdoll if we're not treating him like a generic ragdoll.
		if(!RiderAttributes.DEBUG_IsOptimized)
			ragdoll = RiderAttributes.GetComponent<RagdollController>();

		return true;
	}
	/// <summary>
	/// Remote-controlled actors drop their weapons first, then the current rider is destroyed. The
	/// multiplayer controller sets the rider up for the team choice before variant 0 is
	/// instantiated, so whatever index 0 holds after that call is used. The rest repeats the rider
	/// and helmet wiring from initialization and also actuates the animation.
	/// </summary>
	public void Online_ChangeRider(){
		if(multiplayerActorControl == MultiplayerActorControl.CONTROLLED_OVER_NETWORK){
			UnchangingElements.myWeaponSelectScript.DropAllWeapons();
		}
		Destroy(RiderAttributes.gameObject);
		OnlineMultiplayerController.Instance.SetupRiderForTeam (this,myMultiplayerActorControllerScript.thisPlayersChoices.riderChoice,myMultiplayerActorControllerScript.myTeam, AssociatedPlayer);
		InstantiateRiderPrefab(0);

		InstantiateHelmetPrefab (0);

		UnchangingElements.myWeaponSelectScript.riderAttributes = RiderAttributes;
		UnchangingElements.myWeaponSelectScript.riderAnimationScript = RiderAnim;
		UnchangingElements.myWeaponSelectScript.leftHandWeaponTransform = RiderAttributes.LeftHandWeaponAttach;
		UnchangingElements.myWeaponSelectScript.rightHandWeaponTransform = RiderAttributes.RightHandWeaponAttach;
		
		// Set up rider
		UnchangingElements.myDontHurtSelfScript.AddAdditionalSelfCollider(RiderAttributes.mainBodyCollider);
		UnchangingElements.myDontHurtSelfScript.AddAdditionalSelfCollider(RiderAttributes.mainHeadCollider);
		UnchangingElements.myDontHurtSelfScript.AddAdditionalSelfColliders(RiderAttributes.GetAllAutoAimHelperCollidersOnRider());
		
		RiderAttributes.RRInitializeRider(this);
		
		if (null != helmet) {
			UnchangingElements.myDontHurtSelfScript.AddAdditionalSelfCollider(helmet.GetComponent<Collider>());
			helmet.associatedActor = this;
			helmet.SetInitialHP(actorStats.startOfRunMaxHealth);
			HPColliderScript hpScript = helmet.GetComponent<HPColliderScript>();
			if (null != hpScript){
				hpScript.RRInitializeHpCollider(HealthTracker);
				hpScript.associatedRigidbody = GetComponent<Rigidbody>();
				helmet.GetComponent<TAGRiderPart>().associatedRagdollRigidbody = RiderAttributes.mainHeadCollider.GetComponent<TAGRiderPart>().associatedRagdollRigidbody;
			}
			else{
				PDLogger.LogWarning(this, "Asset-Our bike is wearing a helmet that's missing its HPColliderScript!");
			}
		}
		RiderAnim.RRInitializeRiderAnim(this);
		RiderAnim.RRActuateRiderAnim();
		RiderAttributes.transform.parent = Bike.rrBikeAttributes.transform;
		RiderAttributes.transform.position = Bike.rrBikeAttributes.riderPivotPosition.position;
		RiderAttributes.transform.rotation = Bike.rrBikeAttributes.riderPivotPosition.rotation;
		RiderAnim.SetRiderPose(Bike.rrBikeAttributes.riderPose);
				
		if(helmet != null){
			RiderAttributes.DeactivateHeadCollider();
		}

		// Remote actors get the online attack bool and the local actor gets the online kick bool
		// on the new rider's animator.
		if (!myMultiplayerActorControllerScript.isLocalPlayer) {
				RiderAnim.Animator.SetBool (AnimHash.OnlineAttackBool, true);
			} else  {
				RiderAnim.Animator.SetBool (AnimHash.OnlineKickBool, true);
			} 
	}																
	/// <summary>
	/// Always returns true, and a missing helmet prefab simply leaves no helmet. With
	/// START_WITHOUT_HELMET, online actors and offline AI get none, but an offline player falls
	/// through and gets one. With RANDOM_CHANCE_OF_HELMET only offline AI roll the dice; players
	/// always get one.
	/// </summary>
	public bool InstantiateHelmetPrefab(int variantIndexToChoose)
	{
		// Don't spawn helmet if we don't want our actor to wear one under normal circumstances
		if(StartWithHelmet == StartingHelmetState.START_WITHOUT_HELMET) {

			//if we're in multiplayer , we don't want our riders starting with a helmet always.
			if(OnlineMultiplayerController.onlineModeOn)
				return true;
			
			if (!IsPlayer)
				return true;
		}



		// Random.value below 0.5 skips the helmet, giving about a 50 percent chance.
		if(!IsPlayer && StartWithHelmet == StartingHelmetState.RANDOM_CHANCE_OF_HELMET && !OnlineMultiplayerController.onlineModeOn) {
			if(UnityEngine.Random.value < 0.50f)
				return true;
		}

		Helmet helmetPrefabToSpawn = null;
		// Uses the same index fallback as the bike and rider.
		if(variantIndexToChoose < helmetVariantsPrefabs.Length) {
			helmetPrefabToSpawn = helmetVariantsPrefabs[variantIndexToChoose];
		} else {
			if(helmetVariantsPrefabs.Length >0) {
				helmetPrefabToSpawn = helmetVariantsPrefabs.Last();
			}

		}
		if (null != helmetPrefabToSpawn) {
			helmet = Instantiate (helmetPrefabToSpawn);
			helmet.transform.parent = RiderAttributes.HelmetAttach;
			helmet.transform.position = RiderAttributes.HelmetAttach.position;
			helmet.transform.rotation = RiderAttributes.HelmetAttach.rotation;
			// Each spawned helmet also gets a TAGRiderHeadArea component.
			helmet.gameObject.AddComponent<TAGRiderHeadArea>();
		}
		return true;
	}

	/// <summary>
	/// Fails initialization with an error if no HealthTrackerScript prefab is set. Otherwise it
	/// clones the prefab at the actor's pose, parented to the actor.
	/// </summary>
	private bool InstantiateHealthTrackerPrefab() {
		if(null == HealthTrackerScript){
			PDLogger.LogErrorFormat(this, "Actor doesn't have a healthtracker prefab. He won't be able to lose or gain HP!\nActor: '{0}'", name);
			RRUtility.ErrorPause();	//shut down this guy so he can't cause problems
			return false;
		}
		HealthTracker = Instantiate(HealthTrackerScript);
		HealthTracker.transform.parent = transform;
		HealthTracker.transform.position = transform.position;
		HealthTracker.transform.rotation = transform.rotation;
		return true;
	}
	

	

	#endregion


	//
	// -- Actuate/Deactuate functions--
	//
	protected override bool AttemptRRInitializeParticipantForScene()
	{
        // Scene-level setup: melee and AI bike gameplay setup, the online AI controller when
        // online, then the default indicator texture.
        base.AttemptRRInitializeParticipantForScene();

		UnchangingElements.myMeleeCombatScript.RRInitializeMeleeCombatForScene();
		AIBikeController.RRInitializeBikeAIForGameplay();
		if(OnlineMultiplayerController.onlineModeOn)
			UnchangingElements.myOnlineAIBikeController.RRInitialize(this);

		AttemptToSetDefaultIndicatorTexture();

		return true;
	}

	protected override bool AttemptRRTeardownParticipantForScene()
	{
        base.AttemptRRTeardownParticipantForScene();

		AIBikeController.RRTeardownBikeAIForGameplay();
		UnchangingElements.myMeleeCombatScript.RRTeardownMeleeCombatForScene();
		
		return true;
	}

	/// <summary>
	/// SetActive(true) can still leave the object inactive when a parent is inactive, so
	/// activeInHierarchy is checked before anything is actuated.
	/// </summary>
	protected override bool AttemptRRActuateParticipant() {
		gameObject.SetActive(true);
		
		if(!gameObject.activeInHierarchy){
			Debug.LogErrorFormat(this, "Init-RRActor '{0}' cannot actuate because the GameObject is not activated ", name);
			return false;
		}

        base.AttemptRRActuateParticipant();
		UnchangingElements.myMeleeCombatScript.RRActuateMeleeCombat();

		UnchangingElements.myGeneralCombatScript.RRActuateGenCombatController();
		
		UnchangingElements.myWeaponSelectScript.RRActuateWeaponSelector();
		
		AIBikeController.RRActuateBikeAI();
		actorController.RRActuateController();
		
		Bike.RRActuateRRBike();
		RiderAnim.RRActuateRiderAnim();
		
		// Set up power shield attributes if we have them
		if(PowershieldLoopingSound != null) {
			// The looping shield sound exists only for shielded AI actors, so only they start the
			// looping hum here.
			PowershieldLoopingSound.loop = true;
			PowershieldLoopingSound.Play();
		}
		
		if(jumpJets != null)
			jumpJets.RRActuate();
		
		if(!IsPlayer){
			HealthTracker.RRActuateHealthTracker();
		}
		
		// Starts the bring-back loop for every actuation; the loop itself exits early for players,
		// online play and mission participants.
		StartCoroutine(BringBackActorIfTooFarDownTheRoadLoop());
		
		// Enabling the component lets Update expire stun states while actuated.
		enabled = true;

        // Players and allies go into the extra list, and every actuated actor goes into
        // allActuated, before Actuating_Event fires.
        if (IsPlayer || IsAllyOfPlayer)
        {
            allActuatedPlayersAndAllies.Add(this);
        }
        allActuated.Add(this);

		if (null != Actuating_Event) Actuating_Event(this);
		
		return true;
	}

	/// <summary>
	/// Mirrors actuation for the subsystems, and also deactuates the ragdoll if one is held.
	/// </summary>
	protected override void AttemptRRDeactuateParticipant(){
		RiderAnim.RRDeactuateRiderAnim();
		Bike.RRDeactuateRRBike();
		
		actorController.RRDeactuateController();
		UnchangingElements.myWeaponSelectScript.RRDeactuateWeaponSelector();
		UnchangingElements.myMeleeCombatScript.RRDeactuateMeleeCombat();
		UnchangingElements.myGeneralCombatScript.RRDeactuateGenCombatController();
		AIBikeController.RRDeactuateBikeAI();
		
		if (null != ragdoll)
		{
			ragdoll.RRDeactuateRagdollController();
		}
		
		if(jumpJets != null)
			jumpJets.RRDeactuate();
		
		if(!IsPlayer){
			HealthTracker.RRDeactuateHealthTracker();
		}
		
		// Stops the bring-back loop and any other coroutine started on this component.
		StopAllCoroutines();
		
		// Disabling the component stops Update, so a stun timer running at deactuation does not
		// expire until the actor is enabled again.
		enabled = false;
		
		if (IsPlayer || IsAllyOfPlayer)
		{
			allActuatedPlayersAndAllies.Remove(this);
		}
		allActuated.Remove(this);

		if (null != Deactuating_Event) Deactuating_Event(this);
	}
	
	/// <summary>
	/// Not random: it returns the variant among this actor's rider prefabs with the lowest shared
	/// use count, taking the first in array order on ties, and adds one to that count. For example,
	/// counts 2, 1, 1 for three prefabs pick the second. The result is the variant's position in
	/// riderVariantsPrefabs. It expects at least one rider prefab.
	/// </summary>
	private int RandomlyChoosePrefabVariantIndex()
	{
		int minVariantCount = int.MaxValue;
		RRRiderAttributes variantWithLeastUses = null;
		foreach (RRRiderAttributes variant in riderVariantsPrefabs) {
			int variantListIndex = riderVariants.IndexOf(variant);
			if (riderVariantsUsedCount[variantListIndex] < minVariantCount){
				minVariantCount = riderVariantsUsedCount[variantListIndex];
				variantWithLeastUses = variant;
			}
		}
		
		int variantListIndexForLeast = riderVariants.IndexOf(variantWithLeastUses);
		riderVariantsUsedCount[variantListIndexForLeast]++;
		return riderVariantsPrefabs.IndexOf(variantWithLeastUses);
	}
	
    

    /// <summary>
    /// Offline only. It polls every 2 seconds until a mission exists, then skips players, allies
    /// and mission participants. While alive, it compares this actor's next road node with the
    /// lowest next node among players and culls the actor through its health tracker when it is too
    /// far behind.
    /// </summary>
    protected override IEnumerator ShutDownIfTooFarBehindPlayerLoop()
	{
		if(OnlineMultiplayerController.onlineModeOn){
			yield break;
		}


		while (RRGameMode.Current.CurrentMission == null) {
			yield return new WaitForSeconds (2f);
		}



		if (IsPlayer || IsAllyOfPlayer || RRGameMode.Current.CurrentMission.IsMissionParticipant (this)) {
			yield break;
		}

		while (HealthTracker.isAlive) {
			if(AIBikeController != null){
				int myNode = RoadPosition.NextNodeIndex;
				int smallestPlayerRoadNode = int.MaxValue;
				var players = RRGameMode.Current.Players;
				for(int i = 0; i < players.Count; i++) {
					RRActor playerActor = players[i].actor;
					if (playerActor.RoadPosition.NextNodeIndex < smallestPlayerRoadNode){
						smallestPlayerRoadNode = playerActor.RoadPosition.NextNodeIndex;
					}
				}
				if (myNode < smallestPlayerRoadNode){
					// The allowed gap is 40 nodes for actors summoned behind the players and 15
					// otherwise. For example, a player at node 100 and an actor summoned in front
					// at node 80 gives a gap of 20, which is over 15, so the actor is culled.
					int minRoadNodesBehindPlayerToAutocull = summonedPositionRelativeToPlayers == RRSummonerMaster.RelativeSummonPosEnum.BEHIND ? 40 : 15;
					// An actor is not culled while some player is set to get kill credit, or while
					// it is grabbed.
					if (smallestPlayerRoadNode - myNode > minRoadNodesBehindPlayerToAutocull && HealthTracker.playerWhoWillGetCreditForKill == null && currentCapabilityState != global::RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER){
                        (HealthTracker as ActorHealthTracker).AutoCullBecauseTooFarBehindPlayers();
					}
				}
			}
			yield return new WaitForSeconds(UnityEngine.Random.Range(TimeBetweenChecksForTooFarBehindPlayers, TimeBetweenChecksForTooFarBehindPlayers + 1.5f));
		}
	}

	/// <summary>
	/// Put this actor somewhere in front of the player if this actor has fallen too far behind the other participants that are actually participating in a mission.
	/// Note that this bypasses despawn/respawn, so several things do not get reset, like the roadcollidercontroller.
	/// </summary>
	/// <returns>The actor if too far down the road loop.</returns>
	private IEnumerator BringBackActorIfTooFarDownTheRoadLoop()
	{
		// Exits for online play and players, waits for a mission, then exits for mission
		// participants.
		if(OnlineMultiplayerController.onlineModeOn){
			yield break;
		}

		if (IsPlayer) {
			yield break;
		}

		while (RRGameMode.Current.CurrentMission == null) {
			yield return new WaitForSeconds (2f);
		}
		if (RRGameMode.Current.CurrentMission.IsMissionParticipant (this)) {
			yield break;
		}



		// Each pass finds the furthest player node and compares it with this actor's node. On an
		// alternate route both sides use the route node in front of the bike instead of the main
		// road position.
		while (HealthTracker.isAlive) {

			if (AIBikeController != null) {
				int myNode = RoadPosition.NextNodeIndex;
				int farthestDownTheRoadPlayerRoadNode = 0;
				var players = RRGameMode.Current.Players;
				if (AIBikeController.IsDrivingOnAlternateRoute) {
					myNode = AIBikeController.roadNodeInFrontOfBikeIndexRouteRiderWillTake;
					for (int i = 0; i < players.Count; i++) {
						RRActor playerActor = players [i].actor;
						if (playerActor.AIBikeController.roadNodeInFrontOfBikeIndexRouteRiderWillTake > farthestDownTheRoadPlayerRoadNode) {
							farthestDownTheRoadPlayerRoadNode = playerActor.AIBikeController.roadNodeInFrontOfBikeIndexRouteRiderWillTake;
						}
					}
				} else {
					for (int i = 0; i < players.Count; i++) {
						RRActor playerActor = players [i].actor;
						if (playerActor.RoadPosition.NextNodeIndex > farthestDownTheRoadPlayerRoadNode) {
							farthestDownTheRoadPlayerRoadNode = playerActor.RoadPosition.NextNodeIndex;
						}
					}
				}

				// For example, the furthest player at node 200 and this actor at node 280 gives
				// 280 > 275, so the actor is moved to node 275.
				if (myNode > farthestDownTheRoadPlayerRoadNode + RoadNodesInFrontOfFurthestPlayerToAutoBringBack) {
					
					// The current speed is kept and re-aimed along the new heading, so the actor
					// arrives moving instead of stopped.
					float velocityMagnitude = Bike.Rigidbody.velocity.magnitude;


					int destinationRoadNodeIndex;
					if (AIBikeController.IsDrivingOnAlternateRoute) {
						//Move ahead on the alt route
						destinationRoadNodeIndex = farthestDownTheRoadPlayerRoadNode + RoadNodesInFrontOfFurthestPlayerToAutoBringBack;
						// Capped at Length - 2 so that index + 1, used for the heading, is still a
						// valid node.
						destinationRoadNodeIndex = Mathf.Min (destinationRoadNodeIndex, AIBikeController.roadData.nodes.Length - 2);
						VehicleTransform.position = AIBikeController.roadData.nodes [destinationRoadNodeIndex].position;
						VehicleTransform.rotation = Quaternion.LookRotation ((AIBikeController.roadData.nodes [destinationRoadNodeIndex + 1].position - AIBikeController.roadData.nodes [destinationRoadNodeIndex].position).normalized);
						Bike.Rigidbody.velocity = VehicleTransform.forward * velocityMagnitude;
						AIBikeController.DetermineRoadNodesInFrontAndBehindActor (AIBikeController.SearchRadius.All);
						AIBikeController.DetermineRoadNodesInFrontAndBehindActorAltPath (AIBikeController.SearchRadius.All);

					} else {

						// On the main road the heading comes from the node's direction. The road
						// position is updated directly to the new node before the alternate-path
						// nodes are recomputed.
						RoadNode[] roadNodes = Manager<RRSceneManager>.Instance.mainRoad.nodes;

						destinationRoadNodeIndex = farthestDownTheRoadPlayerRoadNode + RoadNodesInFrontOfFurthestPlayerToAutoBringBack;
						destinationRoadNodeIndex = Mathf.Min (destinationRoadNodeIndex, roadNodes.Length - 2);
						RoadNode destinationRoadNode = roadNodes [destinationRoadNodeIndex];

						VehicleTransform.position = destinationRoadNode.position;
						VehicleTransform.rotation = Quaternion.LookRotation (destinationRoadNode.direction);
						Bike.Rigidbody.velocity = VehicleTransform.forward * velocityMagnitude;
						RoadPosition.UpdatePosition (VehicleTransform.position, VehicleTransform.forward, destinationRoadNodeIndex, true, AIBikeController);
						AIBikeController.DetermineRoadNodesInFrontAndBehindActorAltPath (AIBikeController.SearchRadius.All);

					}
					
					// The controls are recomputed at once so the AI steers from the new pose.
					AIBikeController.UpdateBikeControls (true);
				}
			}
			// Waits between 7 and 10.5 seconds before the next check.
			yield return new WaitForSeconds(UnityEngine.Random.Range(TimeBetweenChecksForTooFarInFrontOfPlayers, TimeBetweenChecksForTooFarInFrontOfPlayers + 3.5f));
		}
	}
	
	/// <summary>
	/// The headlights object is created once and parented beside HeadlightLocation with its
	/// position and rotation. If the bike has no such location, a warning is logged and the object
	/// stays where Instantiate put it. Turning headlights off only hides it.
	/// </summary>
	public void ToggleBikeHeadlights(bool headlightsToggle) {
		if (headlightsToggle) {
			if (null == bikeHeadlights) {
				bikeHeadlights = Instantiate(UnchangingElements.headlightsPrefab);
				bikeHeadlights.GetComponent<BikeHeadlightScript>().AssociatedActor = this;
				if (null != Bike.rrBikeAttributes.HeadlightLocation) {
					Transform destinationTransform = bikeHeadlights.transform;
					destinationTransform.position = Bike.rrBikeAttributes.HeadlightLocation.position;
					destinationTransform.rotation = Bike.rrBikeAttributes.HeadlightLocation.rotation;
					destinationTransform.parent = Bike.rrBikeAttributes.HeadlightLocation.parent;
				}
				else {
					PDLogger.LogWarning(Bike.rrBikeAttributes, "Asset-No headlight location for our current bike prefab.");
					RRUtility.ErrorPause();
				}
			}
			bikeHeadlights.SetActive(true);
		}
		else {
			if (null != bikeHeadlights) {
				bikeHeadlights.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Enters the grabbed state, frees the bike's rotation, moves its center of mass, stores the
	/// grabber and cancels any combat action. For a grab from the left the relative position is
	/// negated before it goes to Bike.RiderGrabbed.
	/// </summary>
	public void GrabbedByAnotherRider(MeleeCombatScript.AttackSide sideOfGrabber, RRActor actorWhoGrabbedUs, Vector3 relativePositionToGrabber){
		currentCapabilityState = global::RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER;
		Bike.ToggleDisableCosmeticLeanDueToGrab(true);
		Bike.UnconstrainRigidbodyRotation();
		Bike.SetCenterOfMassToCustomLocation();
		this.actorWhoCurrentlyHasUsInAGrabMove = actorWhoGrabbedUs;
		UnchangingElements.myGeneralCombatScript.CancelCurrentCombatAction();
		
		if (sideOfGrabber == MeleeCombatScript.AttackSide.LEFT){
			RiderAnim.PlayGetGrabbedByOtherRiderOnLeft();
			Bike.RiderGrabbed(actorWhoGrabbedUs.actorController, actorWhoGrabbedUs.VehicleTransform, -relativePositionToGrabber, MeleeCombatScript.AttackSide.LEFT);
		}
		else{
			RiderAnim.PlayGetGrabbedByOtherRiderOnRight();
			Bike.RiderGrabbed(actorWhoGrabbedUs.actorController, actorWhoGrabbedUs.VehicleTransform, relativePositionToGrabber, MeleeCombatScript.AttackSide.RIGHT);
		}
	}
	/// <summary>
	/// Plays the release animation and tells the bike. currentCapabilityState and the stored
	/// grabber are left as they are.
	/// </summary>
	public void ReleasedFromOtherRidersGrab(){
		RiderAnim.PlayGetReleasedFromGrabByOtherRider();
		Bike.RiderReleasedFromAGrab(actorWhoCurrentlyHasUsInAGrabMove);
	}
	/// <summary>
	/// Asks the grabber's melee script to let go; this does nothing when no grabber is stored.
	/// </summary>
	public void TellActorToReleaseUsFromGrab(){
		if(null != actorWhoCurrentlyHasUsInAGrabMove){
			actorWhoCurrentlyHasUsInAGrabMove.UnchangingElements.myMeleeCombatScript.ReleaseRiderWereGrabbing();
		}
	}
	
	/// <summary>
	/// Both grabber properties read through actorWhoCurrentlyHasUsInAGrabMove, which must be set.
	/// </summary>
	public float ForwardSpeedOfActorWhoIsGrabbingUs{
		get { return actorWhoCurrentlyHasUsInAGrabMove.Bike.ForwardSpeed; }
	}
	public Vector3 VelocityOfActorWhoIsGrabbingUs{
		get { return actorWhoCurrentlyHasUsInAGrabMove.Bike.Rigidbody.velocity; }
	}
	
	/// <summary>
	/// Ignored while grabbed. Otherwise a new call restarts the timer and can replace a baton stun.
	/// For example, a call at Time.time 10 with 0.5 seconds returns to NORMAL on the first Update
	/// after 10.5.
	/// </summary>
	public void StunRiderAttackAndDeflectAbility(float stunDuration){
		if(currentCapabilityState != global::RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER){
			currentCapabilityState = global::RRActor.CapabilityState.STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT;
			momentWhenStunned_Cant_Attack_Nor_Deflect = Time.time;
			durationOfStunned_Cant_Attack_Nor_Deflect = stunDuration;
		}
	}
	/// <summary>
	/// Strict greater-than, so the state ends on the first frame after the deadline.
	/// IsGettingKicked is cleared at the same time.
	/// </summary>
	private void Manage_Stunned_Cant_Attack_Nor_Deflect_State(){
		if (Time.time > momentWhenStunned_Cant_Attack_Nor_Deflect + durationOfStunned_Cant_Attack_Nor_Deflect){
			IsGettingKicked = false;
			currentCapabilityState = global::RRActor.CapabilityState.NORMAL;
		}
	}

	/// <summary>
	/// Actors marked CANNOT_BE_STUNNED are unaffected. Otherwise the combat action is cancelled, a
	/// grab is broken through the grabber, the state becomes the no-drive stun, the electrocute
	/// animation plays and nitro turns off. A hit at time 20 ends the stun after 21.35.
	/// </summary>
	public void StunnedByStunBaton(){
		if (actorStats.stunVulnerability == ActorStats.StunVulnerability.CANNOT_BE_STUNNED) {
			return;
		}
		momentWhenStunned_Cant_Drive = Time.time;

		UnchangingElements.myGeneralCombatScript.CancelCurrentCombatAction();
		if(currentCapabilityState == global::RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER){
			TellActorToReleaseUsFromGrab();
		}

		currentCapabilityState = global::RRActor.CapabilityState.STUNNED_CANT_ATTACK_NOR_DEFLECT_NOR_DRIVE;

		RiderAnim.PlayGetElectrocuted ();

		Bike.SetNitro (false);
	}

	/// <summary>
	/// Uses the fixed 1.35 second duration rather than a per-hit value.
	/// </summary>
	private void ManageStunned_Cant_Attack_Nor_Deflect_Nor_DriveState(){
		if (Time.time > momentWhenStunned_Cant_Drive + Stunned_Cant_Attack_Nor_DriveDuration) {
			currentCapabilityState = global::RRActor.CapabilityState.NORMAL;
		}
	}
    
    #region Spawn/despawn smoke functions
    
	/// <summary>
	/// Moves and plays the despawn smoke only when RRUtility.IsPointNotOnCamera_Simple returns
	/// false for the point. It relies on the smoke clones, which exist only when spawnSmokePrefab
	/// is set.
	/// </summary>
	public void MoveAndPlayDespawnSmoke(Vector3 smokePosition, Quaternion smokeRotation)
	{
		if (!RRUtility.IsPointNotOnCamera_Simple(smokePosition)) {
			despawnSmoke.transform.position = smokePosition;
            despawnSmoke.transform.rotation = smokeRotation;
			despawnSmoke.Play();
		}
    }
	
	/// <summary>
	/// Same check as the despawn version, but uses the spawn smoke.
	/// </summary>
	public void MoveAndPlayRespawnSmoke(Vector3 smokePosition, Quaternion smokeRotation)
	{
		if (!RRUtility.IsPointNotOnCamera_Simple(smokePosition)) {
			spawnSmoke.transform.position = smokePosition;
			spawnSmoke.transform.rotation = smokeRotation;
			spawnSmoke.Play();
		}
    }

	/// <summary>
	/// Same body as MoveAndPlayRespawnSmoke.
	/// </summary>
	public void PlayRespawnSmoke(Vector3 smokePosition, Quaternion smokeRotation) {
		if (!RRUtility.IsPointNotOnCamera_Simple(smokePosition)) {
			spawnSmoke.transform.position = smokePosition;
			spawnSmoke.transform.rotation = smokeRotation;
			spawnSmoke.Play();
		}
    }
    #endregion
    #region OUTLINE SHADER

	public void DrawActorMeshGizmos(Vector3 position, Quaternion rotation) {
	}
    
	/// <summary>
	/// Turns the shield overlay for gizmos on only when the actor has a power shield and an
	/// overseer instance exists, and takes the overlay material from the overseer's general data.
	/// </summary>
	private void CheckForApplyPowershieldMaterialToGizmoMesh() {
		showPowerShieldMaterialOnMeshesGizmo = false;
		if (actorStats.hasPowerShield) {
			RROverseer overseer = RROverseer.GetInstance();
			if (null != overseer) {
				showPowerShieldMaterialOnMeshesGizmo = true;
				powershieldMaterialForMeshesGizmo = overseer.GeneralData.PowerShieldMaterial;
			}
			else {
				PDLogger.Log("Cannot show powershield material because no overseer or overseer placeholder object exists in this scene.");
			}
		}
	}
    
	/// <summary>
	/// Works only from index 0 of each variant array. The helmet array is checked for length but
	/// the rider and motorcycle arrays are indexed directly.
	/// </summary>
	private void CutMeshesIntoSubmeshesForGizmoDrawing() {
		if (null != riderVariantsPrefabs[0]) {
			CutRiderMeshIntoSubmeshesForGizmoDrawing();
		}
		if (null != motorcycleVariantsPrefabs[0] && null != motorcycleVariantsPrefabs[0].BodyMeshForGizmoDrawing) {
			CutMotorcycleMeshIntoSubmeshesForGizmoDrawing();
		}
		if (helmetVariantsPrefabs.Length > 0 && null != helmetVariantsPrefabs[0]) {
			CutHelmetMeshIntoSubmeshesForGizmoDrawing();
		}
	}
    
	/// <summary>
	/// Every piece shares the full vertex and UV arrays but keeps only one submesh's triangles, so
	/// each piece can be drawn with its own material by DrawMeshNow.
	/// </summary>
	private void CutRiderMeshIntoSubmeshesForGizmoDrawing() {
        RRRiderAttributes riderAttributes = riderVariantsPrefabs[0].GetComponent<RRRiderAttributes>();
        Mesh riderMesh = riderAttributes.bodyMeshRenderer.sharedMesh;
        riderSubMeshesForGizmoDrawing = new Mesh[riderMesh.subMeshCount];
        for (int i = 0; i < riderMesh.subMeshCount; i++) {
			riderSubMeshesForGizmoDrawing[i] = new Mesh();
            riderSubMeshesForGizmoDrawing[i].vertices = riderMesh.vertices;
            riderSubMeshesForGizmoDrawing[i].uv = riderMesh.uv;
            riderSubMeshesForGizmoDrawing[i].triangles = riderMesh.GetTriangles(i);
        }
    }
    
	/// <summary>
	/// Same cutting as the rider, taken from the bike prefab's gizmo mesh filter.
	/// </summary>
	private void CutMotorcycleMeshIntoSubmeshesForGizmoDrawing() {
        MeshFilter motorcycleFilter = motorcycleVariantsPrefabs[0].BodyMeshForGizmoDrawing;
		Mesh motorcycleMesh = motorcycleFilter.sharedMesh;
		motorcycleSubMeshesForGizmoDrawing = new Mesh[motorcycleMesh.subMeshCount];
        for (int i = 0; i < motorcycleMesh.subMeshCount; i++) {
            motorcycleSubMeshesForGizmoDrawing[i] = new Mesh();
            motorcycleSubMeshesForGizmoDrawing[i].vertices = motorcycleMesh.vertices;
            motorcycleSubMeshesForGizmoDrawing[i].uv = motorcycleMesh.uv;
            motorcycleSubMeshesForGizmoDrawing[i].triangles = motorcycleMesh.GetTriangles(i);
        }
	}
    
	/// <summary>
	/// Same cutting as the rider, taken from the helmet prefab's own MeshFilter.
	/// </summary>
	private void CutHelmetMeshIntoSubmeshesForGizmoDrawing() {
        Mesh helmetMesh = helmetVariantsPrefabs[0].GetComponent<MeshFilter>().sharedMesh;
        helmetSubMeshesForGizmoDrawing = new Mesh[helmetMesh.subMeshCount];
        for (int i = 0; i < helmetMesh.subMeshCount; i++) {
            helmetSubMeshesForGizmoDrawing[i] = new Mesh();
            helmetSubMeshesForGizmoDrawing[i].vertices = helmetMesh.vertices;
            helmetSubMeshesForGizmoDrawing[i].uv = helmetMesh.uv;
            helmetSubMeshesForGizmoDrawing[i].triangles = helmetMesh.GetTriangles(i);
        }
    }
    
	/// <summary>
	/// Each piece is drawn with the material at the same index. Pieces without a matching material
	/// are skipped. The shield overlay redraws the last piece twice, the second time 0.011 units
	/// backward along the actor's forward axis.
	/// </summary>
	private void DrawRiderMeshGizmo(Vector3 position, Quaternion rotation) {
		if (null == riderVariantsPrefabs[0]) {
			return;
		}

		RRRiderAttributes riderAttributes = riderVariantsPrefabs[0].GetComponent<RRRiderAttributes>();
        for (int i = 0; i < riderSubMeshesForGizmoDrawing.Length; i++) {
			if (riderAttributes.bodyMeshRenderer.sharedMaterials.Length > i) {
				Material materialToUse = riderAttributes.bodyMeshRenderer.sharedMaterials[i];
	            materialToUse.SetPass(0);
	            Graphics.DrawMeshNow(riderSubMeshesForGizmoDrawing[i], position, rotation, 0);
			}
        }
		
		if (showPowerShieldMaterialOnMeshesGizmo) {
            powershieldMaterialForMeshesGizmo.SetPass(0);
			Graphics.DrawMeshNow(riderSubMeshesForGizmoDrawing[riderSubMeshesForGizmoDrawing.Length - 1], position, rotation, 0);
			Graphics.DrawMeshNow(riderSubMeshesForGizmoDrawing[riderSubMeshesForGizmoDrawing.Length - 1], position + -transform.forward * (0.011f), rotation, 0);
		}
	}
    
	/// <summary>
	/// Returns early when the bike has no gizmo mesh filter or nothing has been cut yet; otherwise
	/// it draws each piece with its matching material.
	/// </summary>
	private void DrawMotorcycleMeshGizmo(Vector3 position, Quaternion rotation) {
		if (null == motorcycleVariantsPrefabs[0]) {
			return;
		}

        MeshFilter motorcycleFilter = motorcycleVariantsPrefabs[0].BodyMeshForGizmoDrawing;
		if (null == motorcycleFilter || null == motorcycleSubMeshesForGizmoDrawing) {
			return;
		}
        MeshRenderer motorcycleRenderer = motorcycleFilter.GetComponent<MeshRenderer>();
        for (int i = 0; i < motorcycleSubMeshesForGizmoDrawing.Length; i++) {
			if (motorcycleRenderer.sharedMaterials.Length > i) {
				Material materialToUse = motorcycleRenderer.sharedMaterials[i];
	            materialToUse.SetPass(0);
	            Graphics.DrawMeshNow(motorcycleSubMeshesForGizmoDrawing[i], position, rotation, 0);
			}
        }
	}
    
	/// <summary>
	/// Draws the helmet pieces raised by HelmetGizmoPositionYOffset. The first shield overlay pass
	/// uses the actor's own rotation instead of the rotation argument.
	/// </summary>
	private void DrawHelmetMeshGizmo(Vector3 position, Quaternion rotation) {
		if (helmetVariantsPrefabs.Length == 0 || null == helmetVariantsPrefabs[0]) {
			return;
		}

        MeshRenderer helmetRenderer = helmetVariantsPrefabs[0].GetComponent<MeshRenderer>();
        Vector3 helmetPosition;
        helmetPosition = position + transform.up * HelmetGizmoPositionYOffset;
        for (int i = 0; i < helmetSubMeshesForGizmoDrawing.Length; i++) {
			if (helmetRenderer.sharedMaterials.Length > i) {
				Material materialToUse = helmetRenderer.sharedMaterials[i];
	            materialToUse.SetPass(0);
	            Graphics.DrawMeshNow(helmetSubMeshesForGizmoDrawing[i], helmetPosition, rotation, 0);
			}
        }
		
		if (showPowerShieldMaterialOnMeshesGizmo) {
            powershieldMaterialForMeshesGizmo.SetPass(0);
			Graphics.DrawMeshNow(helmetSubMeshesForGizmoDrawing[helmetSubMeshesForGizmoDrawing.Length - 1], helmetPosition, transform.rotation, 0);
			Graphics.DrawMeshNow(helmetSubMeshesForGizmoDrawing[helmetSubMeshesForGizmoDrawing.Length - 1], helmetPosition + -transform.forward * (0.011f), rotation, 0);
		}
	}
	#endregion
}
