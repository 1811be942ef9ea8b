/*
 * Runs a car that either drives itself with wheel-collider physics or, in online multiplayer, only
 * toggles colliders and spins wheels by distance. It has a staged lifecycle: RRInitializeCar
 * collects components and creates the AI child object. RRInitializeCarForScene assigns a road
 * position and sets up LOD. RRActuateCar turns on physics, colliders and audio. RRDeactuateCar and
 * the teardown methods reverse these stages. Update works per frame: it checks whether a player
 * camera can see the car or a player is close, enables or disables colliders to match, and
 * animates wheels and emissive lights. FixedUpdate works per physics step: it samples speed and
 * wheel slip, adds gravity and rubberbanding impulses into one accumulator, applies that
 * accumulator once, then sets motor and brake torque. Public fields such as throttle, steer,
 * handbrake and fullBrake are the inputs FixedUpdate reads each step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System.Collections.ObjectModel;
using System;
using XInputDotNetPure;

/// <summary>
/// The two drive paths are selected by isAnAdvancedCar: traffic cars take torque, steering and
/// centre of mass from shared AIData, while advanced cars keep their own inspector values.
/// </summary>
public class RRCar : MonoBehaviour {

	/// <summary>
	/// InstantiateAIPrefab spawns this prefab as a child of the car, and its RRCarAIController
	/// becomes AIController. If the field is unassigned, only a warning is logged and AIController
	/// stays unset.
	/// </summary>
	[Tooltip("This determines the car's behavior. Is this an intelligent car that will rubberband and actively try to hurt its enemies or is it a dumb NPC car?")]
	[SerializeField]
	private GameObject carAIPrefab;

	/// <summary>
	/// An RRAdvancedCarAIController here, with its applyRubberbanding flag set, turns on
	/// ApplyEnhancedRubberbanding in FixedUpdate.
	/// </summary>
	public RRCarAIController AIController { get; private set; }

	[Tooltip("Should we use the color picker in this script to assign a color")]
	public bool shouldWeSetAColorToThisCar = true;

	[Tooltip("our traffic manager will enable this if we're an NPC simple car. Otherwise, we'll turn it on ourselves.")]
	public AudioSource engineAudioSource;

	/// <summary>
	/// Turned into additionalGravityVector once during initialization, so changing it at runtime
	/// has no effect until the car is initialized again.
	/// </summary>
	public float additionalGravityForce = 10f;

	/// <summary>
	/// Not serialized, so it is false unless code sets it. While false, the car uses traffic-car
	/// AIData values and the carOnBikeCollider toggles, and the brake and steering paths change.
	/// </summary>
	[NonSerialized]
	public bool isAnAdvancedCar;

	[Tooltip("Make the vehicle turn at half speed")]
	public bool halfTurningSpeed;

	[Tooltip("The healthscript of the car, only applies to simple cars")]
    public CarHealthTracker carHealthScript;

	[Tooltip("Should we apply additional gravity?  Only seems to be used by advance cars")]
	public bool shouldWeApplyAdditionalGravity;

	/// <summary>
	/// SetCarToRandomColor picks one entry at random. Initialization logs an error when the list is
	/// empty.
	/// </summary>
	public List<Color> CarMainColors;

	public GameObject carMeshGameObject;

	public Material brakeLights;

	[NonSerialized]
	public AudioSource carHornAudioSource;


	[Tooltip("The car's headlights object. These will become active if the current camera is set to 'headlightsOn'.")]
	[SerializeField]
	private GameObject headLights;


	/// <summary>
	/// Filled during initialization, including renderers on inactive children, and walked by
	/// SetCarToRandomColor.
	/// </summary>
	private MeshRenderer[] allVehicleMeshes;


	[Tooltip("This is how far we move the wheel mesh so it aligns well with the wheel collider")]
	public float wheelSuspensionOffset = .05f;
	public float suspensionSpringFront = 18500.0f;
	public float suspensionSpringRear = 9000.0f;

	/// <summary>
	/// Multiplied by MaxMotorTorque to get each wheel's motor torque; for example, 0.5 gives 3250
	/// with the default 6500.
	/// </summary>
	public float throttle;
	/// <summary>
	/// Velocity along the car's local z axis, refreshed every physics step; it is negative while
	/// rolling backwards.
	/// </summary>
	public float ForwardSpeed;
	/// <summary>
	/// For traffic cars driving on a path, UpdateSteering overwrites this from the target
	/// direction; in other cases the value already in the field is used.
	/// </summary>
	public float steer;
	/// <summary>
	/// Treated like a normal brake request in ApplyBrakeTorque, and cleared at the end of a path
	/// and on reset.
	/// </summary>
	public bool handbrake;

	public Transform centerOfMass;

	public Transform[] frontWheels;
	public Transform[] rearWheels;
	/// <summary>
	/// While set, motor torque is zeroed every step and handbrake is cleared.
	/// </summary>
	public bool carAtEndOfPath = false;

	[Tooltip("The non-trigger colliders that the cars use to interact physically with the world")]
	public Collider[] carOnWorldColliders;

	[Tooltip("The non-trigger collider that the car uses to interact with RRActors")]
	public Collider carOnBikeCollider;

	[Tooltip("The parent object of all of our car's special C4 attach transforms. If someone tries to attach C4 to this car, the C4 will take on the values of the closest transform point.")]
	public Transform C4attachPointsParent;

	[Tooltip("If the vehicle has more than four wheels we need to make sure to add them to this array so that they can spin as well. This is for cosmetic purposes only.")]
	public Transform[] additionalWheels;

	private WheelFrictionCurve initialHorizontalWheelFriction;

	public WheelCollider[] frontWheelColliders;

	public WheelCollider[] allWheelColliders;

	public float[] skidmarkTime;

	/// <summary>
	/// Each physics step writes these by wheel-collider index, so allWheelColliders must not hold
	/// more than four entries unless these arrays are resized. ApplyForwardMotorTorque reads only
	/// slot 0.
	/// </summary>
	public float[] wheelSlip = new float[4];
	public float[] wheelRPM = new float[4];

	[NonSerialized]
	public bool amITouchingTheGround = true;

	/// <summary>
	/// When set, Update returns early and FixedUpdate disables the part, world and bike colliders.
	/// ShutdownCarMovement and a missing game mode set it; RRActuateCar clears it.
	/// </summary>
	public bool suspendUpdates = false;

	/// <summary>
	/// Allocated with one slot per front and rear wheel during initialization, and filled by
	/// SetupWheelColliders on each actuation.
	/// </summary>
	private Wheel2[] wheels;   // harness for drive wheel configurations


	[Tooltip("How much a car can turn, based on the forwardspeed of his vehicle.")]
	public AnimationCurve carSteerCurve;


	/// <summary>
	/// Set on the periodic check when the car's roll angle lies between 90 and 270 degrees. While
	/// it is set, motor torque stays at zero.
	/// </summary>
	public bool isCarFlipped = false;

	public RoadPosition roadPosition;

	private CarHealthTracker healthTracker;

	private CarMainColliderScript carMainColliderScript;

	private CarPartHealthTracker[] carPartHealthTrackers;

	private float initialLODValue;
	private LODGroup lodGroup;


	// accumulating forces / sub forces.. with more concise names..
	private Vector3 additionalGravityVector;

	private float initAngularDrag;


	/// <summary>
	/// Last torque written to every wheel, MaxMotorTorque times throttle.
	/// </summary>
	private float currentMotorTorque = 0;

	private const float ReducedAngularDragMultiplier = .25f;
	private const float TimeToReduceAngularDragFor = 5.0f;

	private bool motorTorqueTurnedOffOnDeadCar = false;

	/// <summary>
	/// Flipped on every UpdateSteering call, so steering torque is applied on only every other
	/// physics step.
	/// </summary>
	private bool updateSteeringEveryOtherFixedUpdateBoolCheck = false;

	//Stuff for when the player enters a trigger zone to disable the car temporarily.
	private float nearestPlayerSqrDistance;
	/// <summary>
	/// Refreshed by GetNearestPlayer; it stays null when there are no players.
	/// </summary>
	private RRBike nearestPlayerBikeScript;
	/// <summary>
	/// Keeps its previous value when the bike's forward direction is exactly perpendicular to the
	/// car-to-bike offset.
	/// </summary>
	private bool isInFrontOfPlayer = false;

	//Number of actors (not cars) close to this car. While it's above zero, the car's collider is turned on so it can do lethal crashes
	private int nearbyActorTriggerZones = 0;
	/// <summary>
	/// Mirrors the counter: an entry is added on +1 and removed on -1.
	/// </summary>
	private List<Transform> nearbyActorsTransforms = new List<Transform>();

	//Temporary disabling of engines when we're using the light bike upgrade
	private bool engineTemporarilyDisabled = false;
	/// <summary>
	/// Counted down in Update with frame time. The engine comes back on once it reaches zero or
	/// below.
	/// </summary>
	private float currentEngineDisableTime = 0;

	private bool angularDragTemporarilyReduced = false;
	/// <summary>
	/// Starts at float.MinValue so the restore check in UpdateDisableTimers cannot fire before the
	/// first reduction.
	/// </summary>
	private float momentWhenAngularDragReduced = float.MinValue;

	//THis bool is to make a prefab sidewayStiffness permanently reduced when using the pop remote, so that the car spins a lot more.
	public bool horizontalFrictionPermanentlyReduced;
    
	public float brakeForceForAdvCars = 0.2f;

	public bool applyNormalBrakeThisFixedUpdate;

	public bool fullBrake;

	/// <summary>
	/// Raised on each actor added to the nearby list. Handlers receive the list this car keeps
	/// changing, not a copy.
	/// </summary>
	public static event Action<RRCar, List<Transform>> ActorsAreNearby_Event;

    
    [CarVoiceSelector]
    [SerializeField]
    private int voiceID;

    public int VoiceID
    {
        get { return voiceID; }
    }
    
    public bool thisIsADebugCar;



	//Emissive light stuff
	public Material ColorChangingMaterial;
	/// <summary>
	/// Shared by all cars: for each source material, one coloured copy is made per colour and
	/// reused after that. Nothing here removes entries.
	/// </summary>
	private static Dictionary<Material, Dictionary<Color, Material>> colorChangeMaterialInstances = new Dictionary<Material, Dictionary<Color, Material>>(20);

	public float emissiveLightMax = 2.5f;
	public float emissiveLightMin = 0;
	/// <summary>
	/// Zero turns blinking off; any other value is the interval in seconds between emission
	/// toggles.
	/// </summary>
	public float emissiveLightTimer = 0;

    public ClosePassCarBoostZone closePassController;

	public MultiplayerCarSync multiplayerCarSyncScript;
	/// <summary>
	/// Counts physics steps in online mode so that the distance check below runs once every 20
	/// steps.
	/// </summary>
	int colliderCheckIterator = 0;
	/// <summary>
	/// Set by the distance check when the local actor is within 40 units, and read every online
	/// physics step.
	/// </summary>
	bool spinMultiplayerWheels = false;

    void Awake()
    {
        // IsCarRRActuated is false unless RRActuateCar has already run, so a new car starts
        // disabled and gets no Update or FixedUpdate calls until actuation enables it.
        enabled &= IsCarRRActuated;
    }
    
	void Update () {
		// In online mode all per-frame work is skipped; the online behaviour lives in FixedUpdate.
		if(OnlineMultiplayerController.onlineModeOn){
			return;
		}
		if(suspendUpdates){
			return;
		}

		// Reset every frame and rebuilt from the camera loop below, so a car that stops being
		// visible drops out on the next frame.
		IsInViewOfCamera = false;

		if (RROverseer.IsGameplayModeActive) {
			IsCloseToPlayer = false;

		ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
		for(int i = 0; i < players.Count; i++){

			Transform playerBikeTransform = players[i].actor.VehicleTransform;
			float distanceFromPlayerSqr = (playerBikeTransform.position - this.transform.position).sqrMagnitude;
			// 30000 is a squared distance, so any player bike within about 173 units counts as
			// close.
			if(distanceFromPlayerSqr < 30000f){
				IsCloseToPlayer = true;
			}
		}
		}

		// Without a current game mode the car suspends itself, and it stays suspended until
		// RRActuateCar clears the flag.
		if (RRGameMode.Current == null)
		{
			PDLogger.LogError(this, "Car is running when it should not be: " + name);
			suspendUpdates = true;
			return;
		}

		ReadOnlyCollection<RRPlayer> players_ = RRGameMode.Current.Players;
		for (int i = 0; i < players_.Count; i++)
		{
			RRPlayer p = players_[i];

			Camera c = p.rrCamera.Camera;

			Vector3 screenPoint = c.WorldToViewportPoint(Transform.position);
			// The viewport test allows a 10% margin past each screen edge (x of 1.05 still
			// counts). Depth must be below the quality level's draw distance and not more than 20
			// units behind the camera. One player camera seeing the car is enough.
			if (screenPoint.x < 1.1f && screenPoint.x > -0.1f && screenPoint.y < 1.1f && screenPoint.y > -0.1f && screenPoint.z < QualitySettingsManager.CurrentQualityLevel.cameraDrawDistance && screenPoint.z > -20f)
			{
				IsInViewOfCamera = true;
				break;
			}
		}

		//Updates timers for disabling the engines or re-enabling each traffic car's collider
		UpdateDisableTimers ();

		// Part colliders and the bike collider are only wanted near the player or on screen.
		// Elsewhere, all of them are turned off to save physics work.
		if (IsInViewOfCamera || IsCloseToPlayer)
		{
			carMainColliderScript.AllowForCarPartsToBeEnabledBecauseCarInView();

			// The bike collider needs both conditions: the car is visible or close, and at least
			// one actor trigger zone has registered with ModifyNumberOfNearbyActors.
			if (nearbyActorTriggerZones > 0)
			{
				EnableCarOnBikeCollider ();
			}
			else
			{
				DisableCarOnBikeCollider ();
			}
		}
		else
		{
			carMainColliderScript.DisableAllPartCollidersBecauseCarOutOfView();
			DisableCarOnBikeCollider ();
		}


		// Wheel meshes spin only when the car is on screen and at the highest detail level.
		if (IsInViewOfCamera)
		{
			//WE only want to update wheel graphics and drive the wheels if the car is in camera view

			if (GetCurrentLODGRoup() == 0)
			{
				//We don't want to move the wheels if the car has a low level of detail (it's far away and eating up processing power)
				UpdateWheelGraphics();
			}
		}

		// Runs regardless of visibility; it does nothing when emissiveLightTimer is zero.
		UpdateEmissives();
	}

	/// <summary>
	/// Velocity captured before this step's impulses. The Y clamp and the rubberbanding speed
	/// comparison both read it.
	/// </summary>
	Vector3 thisCarVelocity = Vector3.zero;
	/// <summary>
	/// Cleared by DisableYVelocityLimitation and set again on reset.
	/// </summary>
	bool limitMaxYVelocity = true;

	/// <summary>
	/// The ground and flip check runs when the step counter reaches this value, then the counter
	/// restarts, so it runs once every five physics steps.
	/// </summary>
	private int thresholdForCarFlippedCheck = 5;
	private int iteratorThresholdForCarFlippedCheck = 0;

	/// <summary>
	/// FixedUpdate is for applying forces and modifying velocities
	/// </summary>
	void FixedUpdate () {
		// Online cars only manage colliders and wheel spin here; no forces or torques are applied.
		if(OnlineMultiplayerController.onlineModeOn){
			colliderCheckIterator++;
			if(spinMultiplayerWheels){
				MultiplayerMakeWheelsSpin();
			}

			// Runs only on clients with a set-up local actor, for actuated cars, every 20 physics
			// steps.
			if(OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp && (!OnlineMultiplayerController.Instance.thisComputerIsServer) && IsCarRRActuated && colliderCheckIterator >= 20){
				colliderCheckIterator = 0;
				Vector3 distance = Transform.position - OnlineMultiplayerController.Instance.localActorOnThisComputer.Bike.bikeTransform.position;
				float mag = distance.sqrMagnitude;
				// 4900 and 1600 are squared distances: colliders turn on within 70 units of the
				// local actor, and wheels spin within 40 units. Between 40 and 70 units the wheels
				// stop spinning but the colliders stay on.
				if(mag < 4900f){
					EnableCarOnBikeCollider();
					EnableCarOnWorldColliders();
					if(mag < 1600f){
						spinMultiplayerWheels = true;
					}
					else{
						spinMultiplayerWheels = false;
					}
				}
				else{
					DisableCarOnBikeCollider();
					DisableCarOnWorldColliders();
				}
			}
			return;
		}
		// A suspended car turns its colliders off on every step. The bike collider is only touched
		// when it is still on.
		if (suspendUpdates)
		{
			carMainColliderScript.DisableAllPartCollidersBecauseCarOutOfView();
			DisableCarOnWorldColliders ();

			if(carOnBikeCollider.enabled){
				DisableCarOnBikeCollider();
			}
			return;
		}


		// Converts world velocity into the car's frame, so this is speed along the car's nose
		// direction.
		ForwardSpeed = Transform.InverseTransformDirection(Rigidbody.velocity).z;

		//check wheel slip here
		for (int i = 0; i < allWheelColliders.Length; i++)
		{
			WheelCollider wheelCol = allWheelColliders[i];

			WheelHit hit;
						wheelCol.GetGroundHit(out hit);
						wheelSlip[i] = hit.forwardSlip;
						wheelRPM[i] = wheelCol.rpm;
		}

		// When gameplay is inactive, speed and slip are still sampled above, but no forces,
		// steering or torque are applied.
		if (suspendUpdates || !RROverseer.IsGameplayModeActive)
		{
			return;
		}

		thisCarVelocity = Rigidbody.velocity;


		iteratorThresholdForCarFlippedCheck++;
		// All impulses for this step are summed here and applied together below. Gravity and
		// rubberbanding add to it.
		totalForcesToApplyThisFixedUpdate = Vector3.zero;

        // Every fifth step, the ground contact and flip state are refreshed.
        if (thresholdForCarFlippedCheck == iteratorThresholdForCarFlippedCheck)
        {
            iteratorThresholdForCarFlippedCheck = 0;

            {
                WheelHit hit;
                amITouchingTheGround = true;
                for (int i = 0; i < allWheelColliders.Length; i++)
                {
                    WheelCollider col = allWheelColliders[i];
                    //TOUCHING the ground on every single wheel
                    if (!col.GetGroundHit(out hit))
                    {
                        amITouchingTheGround = false;
                        break;
                    }
                }
            }

            // A local z angle strictly between 90 and 270 means the car has rolled past its side.
            // For example, 180 is upside down: the engine is cut for 0.5 s (only if it is not
            // already cut) and isCarFlipped blocks torque until the angle returns.
            float z = transform.localEulerAngles.z;
            if (z > 90 && z < 270)
            {
                TemporarilyDisableEngine(0.5f);
                isCarFlipped = true;
            }
            else
            {
                isCarFlipped = false;
            }
        }
        // Added as an impulse on every physics step, so the extra gravity per second grows with
        // the number of physics steps per second.
        if (shouldWeApplyAdditionalGravity)
        {
            totalForcesToApplyThisFixedUpdate += additionalGravityVector;
        }

		// A debug car skips steering and rubberbanding; ApplyForwardMotorTorque gives it its own
		// throttle instead.
		if(!thisIsADebugCar)
		{
			// A dead car keeps whatever yaw it has and gets no new steering torque.
			if (healthTracker.isAlive)
			{
				UpdateSteering ();
			}

			// Rubberbanding runs only for advanced AI controllers whose applyRubberbanding flag is
			// on.
			if (AIController is RRAdvancedCarAIController && ((RRAdvancedCarAIController)AIController).applyRubberbanding)
			{
				ApplyEnhancedRubberbanding();
			}
		}

		// One AddForce call for the summed impulse; nothing is applied when the sum is zero.
		if (totalForcesToApplyThisFixedUpdate != Vector3.zero)
		{
			Rigidbody.AddForce (totalForcesToApplyThisFixedUpdate, ForceMode.Impulse);
		}


		// Motor torque is set before brake torque. Both methods keep earlier wheel values in some
		// branches, so the wheels carry their state over from earlier steps.
		ApplyForwardMotorTorque();
		ApplyBrakeTorque();

		// Caps upward speed at 11. When it triggers, the whole velocity is replaced by the value
		// captured at the start of the step, with y set to 11.
		if(limitMaxYVelocity){
			Vector3 vel = thisCarVelocity;
			if (vel.y > 11f)
			{
				//This is a hack so cars don't bounce up into the air and then fly up super high 
				vel.y = 11f;
				Rigidbody.velocity = vel;
			}
		}
		
	}

	/// <summary>
	/// Draws an icon at every child of the C4 attach parent in the Scene view. Unity looks for the
	/// icon file in the project's Gizmos folder.
	/// </summary>
	void OnDrawGizmos()
	{
		const string c4AttachIconPath = "C4Attach.png";

		if(C4attachPointsParent != null)
		{
			for (int i = 0; i < C4attachPointsParent.childCount; ++i)
			{
				Gizmos.DrawIcon(C4attachPointsParent.GetChild(i).position, c4AttachIconPath, false);
			}
		}
	}


	// This is used by our editing mode in the rrcarspawner script
	// We want to keep rigidbody stuff disabled while its on the conveyor
	public bool IsCarRRInitialized { get; private set; }
	/// <summary>
	/// Runs once per car until RRTeardownCar. The health tracker must exist first because the
	/// collider scripts receive it. The AI prefab must be created before colouring, because
	/// colouring goes through AIController.AssociatedCar. In online mode this returns at once, and
	/// Online_InitializeCarForMultiplayer does the equivalent work from RRInitializeCarForScene
	/// instead.
	/// </summary>
	public void RRInitializeCar(RRAdvancedCar advancedCar)
	{
		if (IsCarRRInitialized) return;

		if(OnlineMultiplayerController.onlineModeOn) return;

		healthTracker = GetComponent<CarHealthTracker>();
		healthTracker.RRInitializeHealthTracker(advancedCar);



		if (engineAudioSource != null)
		{
			if (advancedCar != null && engineAudioSource.clip == null)
			{
				BradaNo.Tools.Logging.PDLogger.LogWarning(this, "Asset-No engine audio ckip setup for this car: " + name);
			}
		}
		else
		{
			BradaNo.Tools.Logging.PDLogger.LogWarning(this, "Asset-No engine audio source setup for this car: " + name);
		}

		ConfigureHeadlights();

		if (carMeshGameObject == null)
			Debug.LogError("You must assign a carMeshGameObject to " + name);

		if (CarMainColors.Count == 0)
			Debug.LogError("You must setup car colors for " + name);

		// Passing true includes renderers on inactive children, so hidden body variants are
		// coloured too.
		allVehicleMeshes = carMeshGameObject.GetComponentsInChildren<MeshRenderer>(true);

		if (allVehicleMeshes.Length == 0)
			Debug.LogError("It seems like there are no meshes for " + name);


		// Snapshots each damage part's parent and local pose so that RepairVehicle can put
		// detached parts back.
		DamagedCarPart[] damagedMeshesModules = carMeshGameObject.GetComponentsInChildren<DamagedCarPart>();
		for (int i = 0; i < damagedMeshesModules.Length; i++)
		{
			damageMeshes.Add(new DamagePartState(damagedMeshesModules[i]));
		}

		// Only sized here; RRActuateCar fills it through SetupWheelColliders.
		wheels = new Wheel2[frontWheels.Length + rearWheels.Length];

		if(carOnBikeCollider == null){

			Debug.LogError("The carOnBikeCollider variable is unnassigned in the CarScript for car: " + name);
			RRUtility.ErrorPause();

		}

		carMainColliderScript = GetComponent<CarMainColliderScript>();
		if (carMainColliderScript == null)
		{
			Debug.LogWarning("Car '" + name + "' is missing its main car collider script.", gameObject);
			RRUtility.ErrorPause();
		}
		carMainColliderScript.RRInitializeHpCollider(healthTracker);

		for (int i = 0; i < carOnWorldColliders.Length; i++)
		{
			HPColliderScript carSurfaceScript = carOnWorldColliders[i].GetComponent<HPColliderScript>();
			if (carSurfaceScript)
			{
				carSurfaceScript.RRInitializeHpCollider(healthTracker);
			}
		}


		//Do other level initializations
		additionalGravityVector =  Vector3.down * additionalGravityForce;

		carPartHealthTrackers = gameObject.GetComponentsInChildren<CarPartHealthTracker>();

		for (int i = 0; i < carPartHealthTrackers.Length; i++)
		{
			carPartHealthTrackers[i].RRInitializeHealthTracker(advancedCar);
		}

		// Stored before any drag reduction so that UpdateDisableTimers can restore the original
		// value.
		initAngularDrag = Rigidbody.angularDrag;


		// The AI child is created here, after collider setup and before the colour and
		// AIController calls that depend on it.
		InstantiateAIPrefab ();

		if (shouldWeSetAColorToThisCar)
		{
			AIController.AssociatedCar.SetCarToRandomColor();
		}

		// The bike collider starts off; Update turns it on once the car is visible or close and an
		// actor trigger zone has registered it.
		DisableCarOnBikeCollider ();

		// Saves wheel 0's sideways friction so that ResetVehicleToStartingConditions can undo
		// PermanentlyReduceSidewaysTireFriction; at least one wheel collider is required.
		initialHorizontalWheelFriction = allWheelColliders[0].sidewaysFriction;


		IsCarRRInitialized = true;
	}

	/// <summary>
	/// Online version of initialization, reached from RRInitializeCarForScene. Health trackers get
	/// no advanced car, and the body is kinematic with all colliders off. A server that is not also
	/// the host hides the mesh and skips colouring.
	/// </summary>
	void Online_InitializeCarForMultiplayer(){
		roadPosition = new RoadPosition(OnlineMultiplayerController.Instance.roadData.nodes);

		healthTracker = GetComponent<CarHealthTracker>();
		healthTracker.RRInitializeHealthTracker(null);

		if (engineAudioSource != null)
		{
			if (GetComponent<RRAdvancedCar>() != null && engineAudioSource.clip == null)
			{
				BradaNo.Tools.Logging.PDLogger.LogWarning(this, "Asset-No engine audio ckip setup for this car: " + this.NullSafeName());
			}
		}
		else
		{
			BradaNo.Tools.Logging.PDLogger.LogWarning(this, "Asset-No engine audio source setup for this car: " + this.NullSafeName());
		}

		if (OnlineMultiplayerController.Instance.thisComputerIsServer && !OnlineMultiplayerController.Instance.serverComputerIsHost)
		{
			// With the mesh hidden, allVehicleMeshes and the damage list stay empty. For the same
			// server case, colouring is switched off further down.
			carMeshGameObject.SetActive(false);
		}
		else
		{
			allVehicleMeshes = carMeshGameObject.GetComponentsInChildren<MeshRenderer>(true);



			DamagedCarPart[] damagedMeshesModules = carMeshGameObject.GetComponentsInChildren<DamagedCarPart>();
			for (int i = 0; i < damagedMeshesModules.Length; i++)
			{
				damageMeshes.Add(new DamagePartState(damagedMeshesModules[i]));
			}
		}

		wheels = new Wheel2[frontWheels.Length + rearWheels.Length];

		if(carOnBikeCollider == null){
			
			Debug.LogError("CarOnBikeCollider reference not set for car: " + gameObject.name, gameObject);

		}

		carMainColliderScript = GetComponent<CarMainColliderScript>();
		carMainColliderScript.MultiplayerInitialize();


		//Do other level initializations
		additionalGravityVector =  Vector3.down * additionalGravityForce;

		// Centre of mass is set here because this path never goes through the offline
		// RRInitializeCar setup.
		SetupCenterOfMass();

		carPartHealthTrackers = gameObject.GetComponentsInChildren<CarPartHealthTracker>();

		for (int i = 0; i < carPartHealthTrackers.Length; i++)
		{
			carPartHealthTrackers[i].RRInitializeHealthTracker(null);
		}

		initAngularDrag = Rigidbody.angularDrag;


		InstantiateAIPrefab ();

		if (OnlineMultiplayerController.Instance.thisComputerIsServer && !OnlineMultiplayerController.Instance.serverComputerIsHost)
		{
			shouldWeSetAColorToThisCar = false;
		}

		if (shouldWeSetAColorToThisCar)
		{
			AIController.AssociatedCar.SetCarToRandomColor();
		}

		DisableCarOnBikeCollider ();
		DisableCarOnWorldColliders();

		// Kinematic, so physics forces and collisions do not move the car in online mode.
		Rigidbody.isKinematic = true;

		AIController.MultiplayerInitialize();		// There's some tracking in here for roadposition

		// The server does not use the close-pass boost zone.
		if(OnlineMultiplayerController.Instance.thisComputerIsServer){
			disableClosePassZone();
		}
	}

	// This is used by our editing mode in the rrcarspawner script
	// We want to keep rigidbody stuff disabled while its on the conveyor
	public void RRTeardownCar()
	{
		// Only tears down the AI; the components gathered during initialization stay assigned.
		if (!IsCarRRInitialized) { return; }

		AIController.RRTeardownCarAI();

		IsCarRRInitialized = false;
	}

	public bool IsCarRRInitializedForScene { get; private set; }
	/// <summary>
	/// Idempotent until RRTeardownCarForScene. The road position comes from, in order: an attached
	/// RRAdvancedCar, the online road data, or the scene's main road. After that, either the
	/// offline AI or the online initializer runs, and LOD thresholds are applied.
	/// </summary>
	public void RRInitializeCarForScene()
	{
		if (IsCarRRInitializedForScene) return;

		RRAdvancedCar advCar = GetComponent<RRAdvancedCar>();
		if (advCar != null)
		{
			roadPosition = advCar.RoadPosition;
		}
		else if(OnlineMultiplayerController.onlineModeOn){
			//online multiplayer case

			roadPosition = new RoadPosition(OnlineMultiplayerController.Instance.roadData.nodes);
		}
		else
		{
			roadPosition = new RoadPosition(Manager<RRSceneManager>.Instance.mainRoad.nodes);
		}

		if (OnlineMultiplayerController.onlineModeOn)
		{
			Online_InitializeCarForMultiplayer();
		}
		else{
			AIController.RRInitializeCarAIForScene();
		}
		SetupLOD();
		IsCarRRInitializedForScene = true;
	}

	public void RRTeardownCarForScene()
	{
		if (!IsCarRRInitializedForScene) return;
		AIController.RRTeardownCarAIForScene();

		roadPosition = null;

		IsCarRRInitializedForScene = false;
	}

	// This is used by our editing mode in the rrcarspawner script
	// We want to keep rigidbody stuff disabled while its on the conveyor
	public bool IsCarRRActuated { get; private set; }
	/// <summary>
	/// Requires RRInitializeCar first, because healthTracker, AIController and
	/// carMainColliderScript are used here. Traffic cars take MaxMotorTorque and steeringMultiplier
	/// from AIData, overriding their inspector values. Centre of mass is applied now and again at
	/// the end of the frame.
	/// </summary>
	public void RRActuateCar () {
		if (IsCarRRActuated) return;

		healthTracker.RRActuateHealthTracker();
		AIController.RRActuateCarAI();


		AIDataContainer data = Manager<RROverseer>.Instance.AIData;


		if (isAnAdvancedCar == false)
		{
			MaxMotorTorque = data.TrafficCarMaxMotorTorque;
			steeringMultiplier = data.TrafficCarSteeringMultiplier;
		}

		// Rebuilds the Wheel2 entries on every actuation, pairing wheel meshes with their
		// colliders.
		SetupWheelColliders();

		SetupCenterOfMass();

		EnableCarOnBikeCollider ();

		EnableCarOnWorldColliders ();

		carMainColliderScript.RRActuateHpCollider();

		engineAudioSource.Play();

		suspendUpdates = false;
		enabled = true;

		// The end-of-frame repeat reapplies centre of mass and inertia in case collider changes
		// this frame altered them.
		StartCoroutine(SetupCenterOfMassNextFrame ());
		IsCarRRActuated = true;
		// Online clients get colliders on; a server that is not the host turns them back off after
		// the generic enabling above.
		if(OnlineMultiplayerController.onlineModeOn){
			AIController.moveOnlineCar = true;
			if(OnlineMultiplayerController.Instance.thisComputerIsServer){
				if(!OnlineMultiplayerController.Instance.serverComputerIsHost){
					DisableCarOnBikeCollider();
					DisableCarOnWorldColliders();
				}
			}
			else{
				EnableCarOnBikeCollider();
				EnableCarOnWorldColliders();
			}
		}
	}

	/// <summary>
	/// For when a bike runs into a car, and while that car is falling away, we don't
	/// want it to continue moving with throttle
	/// </summary>
	public void ShutdownCarMovement()
	{
		// Zeroes motor torque but leaves brake torque as it is. StopAllCoroutines also ends any
		// pending reset-velocity, angular-zeroing or centre-of-mass coroutine.
		for (int i = 0; i < allWheelColliders.Length; i++)
		{
			var wheel = allWheelColliders[i];
			wheel.motorTorque = 0;
		}
		AIController.RRDeactuateCarAI();
		StopAllCoroutines();
		engineAudioSource.Stop();
		this.enabled = false;
		this.suspendUpdates = true;
	}



	/// <summary>
	/// Full reverse of actuation: stops movement, then deactuates the health tracker and the main
	/// collider, and clears the actuated flag.
	/// </summary>
	public void RRDeactuateCar () {

		ShutdownCarMovement();
		healthTracker.RRDeactuateHealthTracker();
		carMainColliderScript.RRDeactuateHpCollider();
		IsCarRRActuated = false;
	}

	private Rigidbody cachedRigidbody;
	/// <summary>
	/// Fetched lazily and cached. Unity's null comparison fetches it again if the cached component
	/// has been destroyed.
	/// </summary>
	public Rigidbody Rigidbody {
		get {
			if ( cachedRigidbody == null )
				cachedRigidbody = GetComponent<Rigidbody>();

			return cachedRigidbody;
		}
	}

	private Transform cachedTransform;
	public Transform Transform {
		get {
			if ( cachedTransform == null )
				cachedTransform = transform;

			return cachedTransform;
		}
	}

	public bool IsInViewOfCamera { get; private set; }

	public bool IsCloseToPlayer { get; private set;}

    /// <summary>
    /// For each renderer slot whose material name equals ColorChangingMaterial's name, the slot is
    /// swapped for a cached copy tinted with one randomly chosen colour. All matching slots on the
    /// car share that colour.
    /// </summary>
    public void SetCarToRandomColor()
    {
        if (ColorChangingMaterial == null)
        {
            Debug.LogWarning("Car " + name + " is missing a reference to the Color Changing Material.", gameObject);
            return;
        }

        // One colour per call, chosen from CarMainColors.
        Color color = CarMainColors.Random();

        for (int i = 0; i < allVehicleMeshes.Length; i++)
        {
            MeshRenderer mesh = allVehicleMeshes[i];
            if (mesh != null)
            {
                bool needToUpdateMesh = false;

                Material[] sharedMats = mesh.sharedMaterials;

                if(sharedMats == null)
                {
                    PDLogger.LogWarningFormat(mesh, "Car '{0}' has a null material in MeshRenderer '{1}'", name, mesh.name);
                    continue;
                }

                for (int mat = 0; mat < sharedMats.Length; mat++)
                {
                    if(sharedMats[mat] == null)
                    {
                        PDLogger.LogWarningFormat(mesh, "Car '{0}' has a null material in MeshRenderer '{1}'", name, mesh.name);
                        continue;
                    }

                    Material sharedMat = sharedMats[mat];
                    // Matched by name rather than by reference, so any material with the same name
                    // is recoloured.
                    if (sharedMat.name == ColorChangingMaterial.name)
                    {
                        needToUpdateMesh = true;

                        Dictionary<Color, Material> colToMatMap;
                        // The cache is keyed first by the source material and then by colour, so
                        // two cars given the same colour share one Material.
                        if (!colorChangeMaterialInstances.ContainsKey(sharedMat))
                        {
                            colorChangeMaterialInstances[sharedMat] = new Dictionary<Color, Material>(20);
                        }

                        colToMatMap = colorChangeMaterialInstances[sharedMat];

                        if (!colToMatMap.ContainsKey(color))
                        {
                            // Create a new material if we haven't encountered this color before.
                            Material newMat = new Material(sharedMat);
                            // The copy's name records its colour, for example "Body (r1.00, g0.50,
                            // b0.00)" for an orange tint of a material called Body.
                            newMat.name = string.Format("{0} (r{1:0.00}, g{2:0.00}, b{3:0.00})", sharedMat.name, color.r, color.g, color.b);
                            newMat.color = color;
                            colToMatMap[color] = newMat;
                        }

                        // Swap it with the appropriate color/material.
                        sharedMats[mat] = colToMatMap[color];
                    }
                }

                // The array is only written back when at least one slot changed.
                if (needToUpdateMesh)
                {
                    // Set the mesh's materials to the modified array.
                    // Just setting sharedMaterials won't re-draw all the materials correctly
                    mesh.materials = sharedMats;
                }
            }
        }
    }

	/// <summary>
	/// Online, the scene camera prefab's setting decides; offline, the current game mode's scene
	/// camera decides. When lights turn on, an attached flare scaler gets this car.
	/// </summary>
	public void ConfigureHeadlights(){
		if(headLights != null){
			if(OnlineMultiplayerController.onlineModeOn){
				if(OnlineMultiplayerController.Instance.cameraPrefabFromScene.Settings.CarHeadlightsOn){
					headLights.SetActive(true);
					HeadlightFlareBrightnessScaler flareScale = headLights.GetComponent<HeadlightFlareBrightnessScaler>();
					if(flareScale != null){
						flareScale.SetupCarHeadlights(this);
					}
				}
				else{
					headLights.SetActive(false);
				}
				return;
			}
			if (RRGameMode.Current.SceneCamera.Settings.CarHeadlightsOn)
			{
				//we have a lights prefab setup, so we can configure it
				headLights.SetActive(true);
				HeadlightFlareBrightnessScaler flareScale = headLights.GetComponent<HeadlightFlareBrightnessScaler>();
				if (flareScale != null)
				{
					flareScale.SetupCarHeadlights(this);
				}
			}
			else
			{
				headLights.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Toggle the car headlights on/off
	/// </summary>
	/// <param name="headLightsToggle">If set to <c>true</c> head lights on.</param>
	public void ToggleHeadLights(bool headLightsToggle)
	{
		if (headLights != null)
		{
			headLights.SetActive(headLightsToggle);
		}
	}




	/// <summary>
	/// Front wheels pair with frontWheelColliders, and rear wheels with allWheelColliders at the
	/// same running index. With 2 front and 2 rear wheels, entries 0–1 use
	/// frontWheelColliders[0..1] and entries 2–3 use allWheelColliders[2..3]. allWheelColliders
	/// must therefore list the front colliders first, in wheel order.
	/// </summary>
	public void SetupWheelColliders()
	{
		int index = 0;
		for (int i = 0; i < frontWheels.Length; i++)
		{
			Transform t = frontWheels[i];
			wheels[index] = SetupWheel ( t, true, frontWheelColliders[index] );
			index++;
		}

		for (int i = 0; i < rearWheels.Length; i++)
		{
			Transform t = rearWheels[i];
			
			wheels[index] = SetupWheel ( t, false, allWheelColliders[index] );
			
			index++;
		}
	}

	public void PlayEngineAudio()
	{
		if (engineAudioSource != null && engineAudioSource.clip != null)
		{
			engineAudioSource.Play();
		}
	}


	/// <summary>
	/// Finds the player bike with the smallest squared distance and stores it with that distance.
	/// It then decides whether the car is ahead of or behind that bike along the bike's forward
	/// direction.
	/// </summary>
	public void GetNearestPlayer()
	{
		nearestPlayerSqrDistance = float.MaxValue;
		nearestPlayerBikeScript = null;

		Vector3 carPosition = Transform.position;

		ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
		for (int i = 0; i < players.Count; i++)
		{
			Transform playerBikeTransform = players[i].actor.VehicleTransform;

			float distanceFromPlayerSqr = (playerBikeTransform.position - carPosition).sqrMagnitude;
			if (nearestPlayerSqrDistance > distanceFromPlayerSqr)
			{
				nearestPlayerSqrDistance = distanceFromPlayerSqr;
				nearestPlayerBikeScript = playerBikeTransform.GetComponent<RRBike>();
			}
		}

		if (nearestPlayerBikeScript != null)
		{
			// A positive dot product means the car-to-bike offset points the way the bike faces,
			// so the car is behind the bike.
			float dir = Vector3.Dot(nearestPlayerBikeScript.bikePosition - carPosition, nearestPlayerBikeScript.bikeTransformForward);

			if (dir > 0)
			{
				isInFrontOfPlayer = false;
			}
			else if (dir < 0)
			{
				isInFrontOfPlayer = true;
			}
		}
	}

	/// <summary>
	/// Only LOD 0's transition height is replaced by the quality level's traffic value. That
	/// adjusted value is then stored as initialLODValue, so a later reset restores the
	/// quality-based threshold.
	/// </summary>
	public void SetupLOD()
	{
		lodGroup = carMeshGameObject.GetComponent<LODGroup>();
		if (lodGroup != null)
		{
			//only the 0th index is player-configurable.  The next two indexes
			//are pre-configured to their correct amounts.
			
			LOD[] lodArray = lodGroup.GetLODs ();
			if (lodArray.Length > 0)
			{
				lodArray [0].screenRelativeTransitionHeight = QualitySettingsManager.CurrentQualityLevel.trafficLodValue;
			}

			lodGroup.SetLODs (lodArray);

			GetInitialLODValues ();
		}
	}

	/// <summary>
	/// Returns the index of the first LOD whose first renderer is enabled. It returns 0 when there
	/// is no LOD group or no LOD matches, and each LOD needs at least one renderer.
	/// </summary>
	public int GetCurrentLODGRoup()
	{
		if (lodGroup == null)
		{
			lodGroup = carMeshGameObject.GetComponent<LODGroup>();
		}
		if(lodGroup == null){
			return 0;
		}
		LOD[] lodArray = lodGroup.GetLODs ();

		for(int i = 0; i < lodGroup.lodCount; i++){
			if(lodArray[i].renderers[0].enabled){
				return i;
			}
		}

		return 0;
	}

	/// <summary>
	/// The zero-torque cases are checked in order: flipped, end of path, full slip on wheel 0,
	/// engine disabled, dead. The first match zeroes torque and returns. Otherwise every wheel gets
	/// MaxMotorTorque times throttle.
	/// </summary>
	private void ApplyForwardMotorTorque()
	{
		// A debug car runs at full throttle and cuts throttle above a forward speed of 65.
		if(thisIsADebugCar){
			throttle = 1;
			if(ForwardSpeed > 65){
				throttle = 0;
			}

		}
		if(isCarFlipped){
			for (int i = 0; i < allWheelColliders.Length; ++i) {
				var wheel = allWheelColliders [i];
				wheel.motorTorque = 0f;
			}
			return;
		}
		if(carAtEndOfPath){
			handbrake = false;
			for (int i = 0; i < allWheelColliders.Length; ++i) {
				var wheel = allWheelColliders [i];
				wheel.motorTorque = 0f;
			}
			return;
		}
		// A forward slip of exactly 1 on the first wheel collider zeroes the drive torque for this
		// step.
		if(wheelSlip[0] == 1){
			for (int i = 0; i < allWheelColliders.Length; ++i) {
				var wheel = allWheelColliders [i];
				wheel.motorTorque = 0;
			}
			return;
		}

		if(engineTemporarilyDisabled){
			for (int i = 0; i < allWheelColliders.Length; ++i) {
				var wheel = allWheelColliders [i];
				wheel.motorTorque = 0f;
			}
			return;
		}

        // For a dead car only the front colliders are zeroed, and only once; rear wheels keep
        // whatever torque they last had.
        if (healthTracker.isAlive)
        {
            motorTorqueTurnedOffOnDeadCar = false;
        }
        else
        {
            if (!motorTorqueTurnedOffOnDeadCar)
            {
                motorTorqueTurnedOffOnDeadCar = true;
                //Just shut off both of the front wheel's motor torque
                for (int i = 0; i < frontWheelColliders.Length; ++i)
                {
                    var wheel2 = frontWheelColliders[i];
                    wheel2.motorTorque = 0f;
                }
            }
            return;
        }


		currentMotorTorque = MaxMotorTorque * throttle;

		for (int i = 0; i < allWheelColliders.Length; ++i) {
			var wheel = allWheelColliders [i];
			wheel.motorTorque = currentMotorTorque;
			// In online mode each wheel's torque is written and then overwritten with zero.
			if(OnlineMultiplayerController.onlineModeOn){
				wheel.motorTorque = 0;
			}
		}	
	}

	/// <summary>
	/// Overwritten for traffic cars with AIData's value during RRActuateCar.
	/// </summary>
	public float MaxMotorTorque = 6500f;


	/// <summary>
	/// Does nothing for a dead car, so its wheels keep their last brake torque. fullBrake wins over
	/// normal braking. It only affects traffic cars, which get 0.3 brake torque; advanced cars get
	/// nothing from it here.
	/// </summary>
	private void ApplyBrakeTorque()
	{
		if (healthTracker.isAlive)
		{

			// this is assigned during our AITargetTracker, so everything else still works!
			if (fullBrake)
			{
				if (!isAnAdvancedCar)
				{
					for (int i = 0; i < allWheelColliders.Length; ++i)
					{
						var wheel = allWheelColliders[i];
						wheel.brakeTorque = 0.3f;
					}
				}				
			}
			else if (applyNormalBrakeThisFixedUpdate || handbrake)
			{
				// Traffic cars above 20 brake with a body impulse instead of wheel torque. Below
				// 20, the previous brake torque is left unchanged.
				if (ForwardSpeed > 20 && !isAnAdvancedCar)
				{
					//First we turn off brake torque on the wheels
					for (int i = 0; i < allWheelColliders.Length; ++i)
					{
						var wheel = allWheelColliders[i];
						wheel.brakeTorque = 0f;
					}

					//Then we apply the brake force from the model directly.  We currently need this only on the simple traffic car cards
					float brakeAdjustment = Rigidbody.mass / brakeForceDivisor;
					// The backward impulse is mass divided by 50 per step. A 1500-mass car gets 30
					// along its local -z axis.
					var rigidBodyForce = new Vector3(0, 0, -brakeAdjustment);
					Rigidbody.AddRelativeForce(rigidBodyForce, ForceMode.Impulse);
				}
				else if (isAnAdvancedCar)
				{
					//We need this on the advanced cars because of their drag, but we can't apply relative force to them all the time
					//otherwise they don't go over 210 KMH.
					for (int i = 0; i < allWheelColliders.Length; ++i)
					{
						var wheel = allWheelColliders[i];
						wheel.brakeTorque = brakeForceForAdvCars;
					}
				}
			}
			else
			{
				// With no brake request the brake torque is released on every wheel.
				for (int i = 0; i < allWheelColliders.Length; ++i)
				{
					var wheel = allWheelColliders[i];
					wheel.brakeTorque = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Multiplies steer into the yaw impulse; traffic cars take AIData's value at actuation.
	/// </summary>
	public float steeringMultiplier = 150;




	/// <summary>
	/// Divides mass to get the per-step braking impulse of traffic cars.
	/// </summary>
	private float brakeForceDivisor = 50;

	/// <summary>
	/// Turns the car by applying a yaw impulse torque instead of steering the wheel colliders. It
	/// runs on every other physics step and is skipped for car-rain vehicles.
	/// </summary>
	private void UpdateSteering()
	{

		updateSteeringEveryOtherFixedUpdateBoolCheck = !updateSteeringEveryOtherFixedUpdateBoolCheck;
		if (updateSteeringEveryOtherFixedUpdateBoolCheck == false)
		{
			return;
		}
        if (AIController.isThisACarRainVehicle)
        {
            return;
        }

        float forwardSpeed = ForwardSpeed;

		// Slow traffic cars get a reduced steering factor. The clamp keeps it between 0 and 20
		// here, and times 0.0125 gives 0 to 0.25, so a speed of 10 gives 0.125 and reversing gives
		// 0. All other cases use 1.
		if(isAnAdvancedCar == false && ForwardSpeed < 20){
			forwardSpeed = Mathf.Clamp (forwardSpeed, 0f, 80);
			forwardSpeed *= .0125f;
		}
		else{
			forwardSpeed = 1;
		}


		if (AIController.areWeDrivingOnPath)
		{
			if (!isAnAdvancedCar)
			{
				// For traffic cars, steer is derived from the sideways part of the unit direction
				// to the AI's path target, in the car's frame.
				Vector3 dir = Transform.InverseTransformDirection(AIController.targetPositionForDriveOnPath - Transform.position).normalized;

				// Doubled, clamped to ±0.7, then eased. A value of 0.3 becomes 0.6, then 0.54. A
				// value of 0.03 becomes 0.06, which is under 0.1 and is halved to 0.03.
				float steerDir = dir.x * 2f;
				steerDir = Mathf.Clamp(steerDir, -.7f, .7f);
				if (Mathf.Abs(steerDir) < .1f)
				{
					steerDir *= .5f;
				}
				else
				{
					steerDir = steerDir * .9f;
				}

				steer = steerDir;
			}
			// Advanced cars skip the block above and use the steer value already in the field.
			float angleToApply = steer * steeringMultiplier;

			// Yaw impulse = curve(speed factor) × steer × multiplier, around the car's local up
			// axis.
			Vector3 carTurnValue = Vector3.up * carSteerCurve.Evaluate(forwardSpeed) * angleToApply;

			Rigidbody.AddRelativeTorque(carTurnValue, ForceMode.Impulse);
		}
		else
		{
			Vector3 carTurnValue = Vector3.up * steer * carSteerCurve.Evaluate(forwardSpeed) * steeringMultiplier;

			Rigidbody.AddRelativeTorque(carTurnValue, ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Cleared at the start of each physics step and applied once as an impulse.
	/// </summary>
	Vector3 totalForcesToApplyThisFixedUpdate;

	/// <summary>
	/// Base push, per physics step, towards or away from the player in rubberbanding.
	/// </summary>
	float blackHoleAttractionMultiplier = 20;
	/// <summary>
	/// Only for an advanced car moving faster than 30, within 60 units of the nearest player, of a
	/// different allegiance, and while that bike's nitro is off. A car behind the bike is pushed
	/// along the bike's forward direction; a car ahead is pushed back against it. Braking or
	/// catch-up terms are added by distance tier. The result has no vertical part and goes into the
	/// per-step impulse sum.
	/// </summary>
	void ApplyEnhancedRubberbanding()
	{
		if (AIController.forwardSpeed < 30)
		{
			return;
		}

		// Refreshes the nearest bike, its squared distance and the ahead or behind flag that the
		// branches below use.
		GetNearestPlayer();

		//Within 60 meters get effected by the black hole
		if (nearestPlayerSqrDistance > 60 * 60)
		{
			return;
		}
		RRAdvancedCarAIController CarAIController = AIController as RRAdvancedCarAIController;
		if (CarAIController.myAllegiance == nearestPlayerBikeScript.AssociatedActor.allegiance)
		{
			return;
		}
		// Hyperaggressive cars get 25% more base push, and a fixed 2.3x push beyond 35 units.
		float multiplierForHyperAggressive = 1f;
		if (CarAIController.areWeHyperAggressive)
		{
			multiplierForHyperAggressive = 1.25f;
		}


		RRBike closestBike = nearestPlayerBikeScript;
		bool isInFrontOfPlayerMemberVariable = isInFrontOfPlayer;
		float nearestPlayerSqrDistanceMemberVariable = nearestPlayerSqrDistance;
		{
			if (closestBike != null)
			{
				if (CarAIController.myAllegiance == closestBike.AssociatedActor.allegiance)
				{
					return;
				}

				//If my target has their nitro on, just slow down, don't counteract them
				if (closestBike.IsNitroOn)
				{
					return;
				}

				Vector3 finalValueToAdd = Vector3.zero;

				float forwardSpeedMultiplayerToUse;


				// Uses the velocity captured at the start of the step, before this step's
				// impulses.
				float carForwardSpeed = Transform.InverseTransformDirection(thisCarVelocity).z;

				Vector3 directionToApply;



				// Car behind the bike: base push 20 × 1.3 = 26 along the bike's forward direction,
				// or 32.5 when hyperaggressive.
				if (isInFrontOfPlayerMemberVariable == false)
				{
					directionToApply = closestBike.bikeTransformForward;
					finalValueToAdd = directionToApply * blackHoleAttractionMultiplier * multiplierForHyperAggressive * 1.3f;
					if (nearestPlayerSqrDistanceMemberVariable > 35 * 35 && CarAIController.areWeHyperAggressive)
					{
						finalValueToAdd = directionToApply * blackHoleAttractionMultiplier * 2.3f;
					}

					//If the bike is too far in front of us, slow down a little bit to give the bike the illusion of gaining on us
					if (carForwardSpeed > closestBike.ForwardSpeed * 1.05f)
					{
						// When the car is more than 5% faster than the bike, speed is taken away
						// by distance tier. Car at 40, bike at 35, 5 units apart: the difference
						// of 5 is over 2 and scales to 2, so 10 × 2 = 20 is removed along the
						// car's forward direction.
						if (nearestPlayerSqrDistanceMemberVariable < 7 * 7)
						{
							forwardSpeedMultiplayerToUse = carForwardSpeed - closestBike.ForwardSpeed;
							if (forwardSpeedMultiplayerToUse > 2)
							{
								forwardSpeedMultiplayerToUse *= .4f;
							}
							finalValueToAdd -= (Transform.forward * 10f * forwardSpeedMultiplayerToUse);
						}
						else if (nearestPlayerSqrDistanceMemberVariable < 12 * 12)
						{
							forwardSpeedMultiplayerToUse = carForwardSpeed - closestBike.ForwardSpeed;
							if (forwardSpeedMultiplayerToUse > 2)
							{
								forwardSpeedMultiplayerToUse *= .2f;
							}
							finalValueToAdd -= (Transform.forward * 7f * forwardSpeedMultiplayerToUse);
						}
						else if (nearestPlayerSqrDistanceMemberVariable < 25 * 25)
						{
							forwardSpeedMultiplayerToUse = carForwardSpeed - closestBike.ForwardSpeed;
							if (forwardSpeedMultiplayerToUse > 8)
							{
								forwardSpeedMultiplayerToUse *= .13f;
							}
							finalValueToAdd -= (Transform.forward * 3f * forwardSpeedMultiplayerToUse);
						}
					}
				}
				else
				{
					// Car ahead of the bike: the base push points back against the bike's forward
					// direction, so the car drifts towards it.
					directionToApply = -closestBike.bikeTransformForward;
					finalValueToAdd = directionToApply * blackHoleAttractionMultiplier * multiplierForHyperAggressive;
					if (nearestPlayerSqrDistanceMemberVariable > 35 * 35 && CarAIController.areWeHyperAggressive)
					{
						finalValueToAdd = directionToApply * blackHoleAttractionMultiplier * 2.3f;
					}

					// A car above 30 but slower than 97% of the bike gets a catch-up push. Bike at
					// 50, car at 40, 10 units apart: the difference of 10 is over 5 and scales to
					// 2, so 5 × 2 = 10 is added forward.
					if (carForwardSpeed > 30 && carForwardSpeed < closestBike.ForwardSpeed * 0.97f)
					{
						forwardSpeedMultiplayerToUse = 1;
						if (nearestPlayerSqrDistanceMemberVariable < 7 * 7)
						{
							forwardSpeedMultiplayerToUse = closestBike.ForwardSpeed - carForwardSpeed;
							if (forwardSpeedMultiplayerToUse > 2)
							{
								forwardSpeedMultiplayerToUse *= .4f;
							}
							finalValueToAdd += (Transform.forward * 14f * forwardSpeedMultiplayerToUse);
						}
						else if (nearestPlayerSqrDistanceMemberVariable < 12 * 12)
						{
							forwardSpeedMultiplayerToUse = closestBike.ForwardSpeed - carForwardSpeed;
							if (forwardSpeedMultiplayerToUse > 5)
							{
								forwardSpeedMultiplayerToUse *= .2f;
							}
							finalValueToAdd += (Transform.forward * 5f * forwardSpeedMultiplayerToUse);
						}
						else if (nearestPlayerSqrDistanceMemberVariable < 25 * 25)
						{
							forwardSpeedMultiplayerToUse = closestBike.ForwardSpeed - carForwardSpeed;
							if (forwardSpeedMultiplayerToUse > 8)
							{
								forwardSpeedMultiplayerToUse *= .13f;
							}
							finalValueToAdd += (Transform.forward * 3f * forwardSpeedMultiplayerToUse);
						}
					}
				}

				// Vertical force is removed so rubberbanding cannot lift the car or push it into
				// the ground.
				finalValueToAdd.y = 0;

				totalForcesToApplyThisFixedUpdate += finalValueToAdd;

				// Editor-only debug ray showing the direction of the rubberbanding push.
				Debug.DrawRay(Transform.position, finalValueToAdd.normalized * 5, Color.red);
			}
		}
	}

	/// <summary>
	/// Puts a reused car back to a drivable state: it clears the movement flags and timers,
	/// restores headlights, friction and LOD, and actuates the AI again. Unless called for car rain
	/// or crazy mode, it also zeroes the motion and schedules a forward launch.
	/// </summary>
	public void ResetVehicleToStartingConditions(bool isCarRainOrCrazyMode = false)
	{
		limitMaxYVelocity = true;
		carAtEndOfPath = false;
		engineTemporarilyDisabled = false;
		currentEngineDisableTime = 0;
		steer = 0;
		handbrake = false;

		if(!OnlineMultiplayerController.onlineModeOn){
			for (int i = 0; i < allWheelColliders.Length; ++i)
			{
				var wheel = allWheelColliders[i];
				wheel.brakeTorque = 0f;
			}
		}

		// Offline, only the first player's camera decides, and this call can only turn the
		// headlights on, not off.
		if(!OnlineMultiplayerController.onlineModeOn){
			ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
			if(players.Count > 0){
				RRCamera rrCam = players[0].rrCamera;
				if(rrCam != null && rrCam.Settings.CarHeadlightsOn){

					ToggleHeadLights(true);
				}
			}
		}
		else{
			RRCamera cam = OnlineMultiplayerController.Instance.cameraPrefabFromScene;
			if(OnlineMultiplayerController.Instance.thisComputerIsServer && !OnlineMultiplayerController.Instance.serverComputerIsHost){
				ToggleHeadLights(false);
			}
			else if(cam != null){

				ToggleHeadLights(cam.Settings.CarHeadlightsOn);

			}
		}
		

		//only advanced cars use this value, so if we're resetting a simple car, this won't do anything
		fullBrake = false;

		// The AI is actuated again on every reset, even for a car that is already actuated.
		AIController.RRActuateCarAI();

		// DisableCarOnWorldColliders also disables the wheel colliders, and
		// EnableCarOnWorldColliders does not turn them back on, so this loop is where they return.
		if(!OnlineMultiplayerController.onlineModeOn){
			EnableCarOnWorldColliders();
			//We cannot disable/enable the wheel colliders on or off, because the brakes get stuck.
			for (int i = 0; i < allWheelColliders.Length; ++i) {
				var wheel = allWheelColliders [i];
				wheel.enabled = true;
				wheel.motorTorque = 0f;
			}
		}

		//For if we hit the pop remote, the car gets a permanent reduction in sideways friction
		if (horizontalFrictionPermanentlyReduced)
		{
			// Undoes PermanentlyReduceSidewaysTireFriction using the curve saved at
			// initialization.
			for(int i = 0; i < allWheelColliders.Length; i++)
			{
				allWheelColliders[i].sidewaysFriction = initialHorizontalWheelFriction;
			}	
		}
		horizontalFrictionPermanentlyReduced = false;


		if (!isCarRainOrCrazyMode)
		{
			//Touch the velocity and angular velocity to get rid of whatever explosive force is built up on the car when the bike hits it
			Rigidbody.velocity = Vector3.zero;
			// Zeroing velocity now removes impact energy built up before the reset.
			Rigidbody.angularVelocity = Vector3.zero;


			// Two physics steps later the car is launched forward at half the AI's maximum speed.
			// For 60 physics steps, spin is held at zero.
			StartCoroutine (ResetVelocityandAngularVelocityNextFrame ());
			StartCoroutine (ZeroOutAngularVelocityDuringReEnable ());

	
		}


		// Restores LOD 0's threshold to the value saved after SetupLOD applied the quality
		// setting.
		SetInitialLODValues ();

	}

	/// <summary>
	/// Called by SetupLOD after the new threshold is applied, so it stores the adjusted value.
	/// </summary>
	void GetInitialLODValues(){
		LODGroup lodGroup = carMeshGameObject.GetComponent<LODGroup>();
		if (lodGroup != null)
		{
			
			LOD[] lodArray = lodGroup.GetLODs ();
			if (lodArray.Length > 0)
			{
				initialLODValue = lodArray [0].screenRelativeTransitionHeight;
			}
		}
	}

	void SetInitialLODValues(){
		LODGroup lodGroup = carMeshGameObject.GetComponent<LODGroup>();
		if (lodGroup != null)
		{
			
			LOD[] lodArray = lodGroup.GetLODs ();
			if (lodArray.Length > 0)
			{
				lodArray [0].screenRelativeTransitionHeight = initialLODValue;
			}

			lodGroup.SetLODs (lodArray);
		}
	}

	/// <summary>
	/// Clears the health state, resets every part tracker after stopping its coroutines, and moves
	/// each damage mesh back to its saved parent and pose before hiding it.
	/// </summary>
	public void RepairVehicle()
	{

		healthTracker.SimpleCarRemovedFromTrack ();


		for (int i = 0; i < carPartHealthTrackers.Length; i++)
		{
			carPartHealthTrackers[i].StopAllCoroutines ();
			carPartHealthTrackers[i].ResetHealthScript ();
		}

        // The state structs hold the values recorded at initialization, so parts detached during a
        // crash go back to their original parent.
        for (int i = 0; i < damageMeshes.Count; i++)
        {
            DamagePartState state = damageMeshes[i];
            state.script.transform.parent = state.initialParent;
            state.script.transform.localPosition = state.initialPosition;
            state.script.transform.localRotation = state.initialRotation;
            state.script.DisableThisDamageMesh();
        }
	}

	/// <summary>
	/// Keeps angular velocity at zero for 60 consecutive physics steps after a reset.
	/// </summary>
	private IEnumerator ZeroOutAngularVelocityDuringReEnable()
	{
		int i = 0;
		while (i != 60)
		{
			yield return new WaitForFixedUpdate ();
			Rigidbody.angularVelocity = Vector3.zero;
			i++;
		}
	}

	private IEnumerator ResetVelocityandAngularVelocityNextFrame()
	{
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();


		// For example, a maxPossibleSpeed of 40 launches the car at 20 along its forward
		// direction.
		Rigidbody.velocity = Rigidbody.transform.forward * AIController.maxPossibleSpeed * .5f;

		Rigidbody.angularVelocity = Vector3.zero;
	}

	/// <summary>
	/// Trigger zones call this with +1 on enter and -1 on exit. The counter decides in Update
	/// whether the bike collider is on. Other values change the counter but not the list.
	/// </summary>
	public void ModifyNumberOfNearbyActors(int actorNumberChange, Transform actorTransform)
	{
		nearbyActorTriggerZones += actorNumberChange;

		if(actorNumberChange == 1){
			
			nearbyActorsTransforms.Add (actorTransform);

			if(ActorsAreNearby_Event != null){
				ActorsAreNearby_Event (this, nearbyActorsTransforms);
			}
		}
		else if(actorNumberChange == -1){
			nearbyActorsTransforms.Remove (actorTransform);
		}

	}


	//Bike Stuff
	private void EnableCarOnBikeCollider()
	{
		// Traffic cars only. Centre of mass and inertia are applied again each time this collider
		// actually changes state.
		if (isAnAdvancedCar == false)
		{
			if(carOnBikeCollider.enabled == false)
			{
				carOnBikeCollider.enabled = true;

				SetupCenterOfMass();
			}
		}
	}

	/// <summary>
	/// Same traffic-only rule as enabling; nothing happens when the collider is already off.
	/// </summary>
	public void DisableCarOnBikeCollider()
	{
		if (isAnAdvancedCar == false)
		{
			if(carOnBikeCollider.enabled == true)
			{
				carOnBikeCollider.enabled = false;

				SetupCenterOfMass();
			}
		}
	}


	//World Stuff
	private void EnableCarOnWorldColliders()
	{
		// The state of the first collider stands for the whole set, and wheel colliders are not
		// touched when enabling.
		if(carOnWorldColliders[0].enabled == false)
		{
			for(int i = 0; i < carOnWorldColliders.Length; i++)
			{
				carOnWorldColliders [i].enabled = true;
			}
			SetupCenterOfMass();
		}
	}

	public void DisableCarOnWorldColliders()
	{
		if(carOnWorldColliders[0].enabled == true)
		{
			for(int i = 0; i < carOnWorldColliders.Length; i++)
			{
				carOnWorldColliders [i].enabled = false;
			}
			// Turning world colliders off also turns the wheel colliders off; the reset path turns
			// them back on.
			for (int i = 0; i < allWheelColliders.Length; ++i) {
				var wheel = allWheelColliders [i];
				wheel.enabled = false;
			}
		}
	}

	//Fun brakes
	public void TemporarilyReduceAngularDrag()
	{
		//With the fun brakes, we don't want to be able to spin on the ground all the crazy anymore, so we temporarily reduce the angular drag of the car.

		angularDragTemporarilyReduced = true;
		// Angular drag drops to a quarter for 5 seconds, for example from 0.4 to 0.1. Calling
		// again restarts the 5-second window.
		momentWhenAngularDragReduced = Time.time;
		Rigidbody.angularDrag = initAngularDrag * ReducedAngularDragMultiplier;
	}
	/// <summary>
	/// Ignored while the engine is already disabled, so a second call does not extend the first.
	/// </summary>
	public void TemporarilyDisableEngine(float disableLength)
	{
		if(engineTemporarilyDisabled == false){
			engineTemporarilyDisabled = true;
			currentEngineDisableTime = disableLength;
			throttle = 0;
			for (int i = 0; i < allWheelColliders.Length; ++i) {
				var wheel = allWheelColliders [i];
				wheel.motorTorque = 0f;
			}


		}

	}

	public void UpdateDisableTimers()
	{
		//<Dimensions Disable Timers and Engine/Collider re-enabling>
		if(currentEngineDisableTime > 0){
			currentEngineDisableTime -= Time.deltaTime;
		}
		// The flag clears on the first Update after the countdown reaches zero or below.
		if (engineTemporarilyDisabled && currentEngineDisableTime <= 0)
		{
			engineTemporarilyDisabled = false;
		}
		// Restores the saved angular drag once 5 seconds have passed since the last reduction.
		if (angularDragTemporarilyReduced && Time.time > momentWhenAngularDragReduced + TimeToReduceAngularDragFor)
		{
			angularDragTemporarilyReduced = false;
			Rigidbody.angularDrag = initAngularDrag;
		}

		//</Dimensions Disable Timers and Engine/Collider re-enabling>
	}

	/// <summary>
	/// Copies wheel 0's sideways curve with stiffness 1.25 onto every wheel; the flag lets
	/// ResetVehicleToStartingConditions restore the saved curve.
	/// </summary>
	public void PermanentlyReduceSidewaysTireFriction()
	{
		this.horizontalFrictionPermanentlyReduced = true;
		WheelFrictionCurve curve = allWheelColliders[0].sidewaysFriction;
		curve.stiffness = 1.25f; //Default sidewaysCurveStiffness is 3.25
		//Apply the reduced stiffness value to all of the wheels
		for (int i = 0; i < allWheelColliders.Length; ++i) {
			allWheelColliders [i].sidewaysFriction = curve;
		}
	}

	/// <summary>
	/// Stays off until ResetVehicleToStartingConditions sets the limit again.
	/// </summary>
	public void DisableYVelocityLimitation(){
		limitMaxYVelocity = false;
	}

	float emissiveTimer = 0;
	bool flipflop = true;
	/// <summary>
	/// Every emissiveLightTimer seconds, the emission of every material on the renderer of
	/// carMeshGameObject switches between white × min and white × max. With a timer of 0.5 and a
	/// max of 2.5, it goes dark for half a second, then bright for half a second. Reading
	/// Renderer.materials gives this renderer its own material instances.
	/// </summary>
	void UpdateEmissives()
	{
		if(emissiveLightTimer == 0){
			return;
		}
		emissiveTimer += Time.deltaTime;
		if (emissiveTimer >= emissiveLightTimer)
		{
			emissiveTimer = 0;


			Material[] materials = carMeshGameObject.GetComponent<Renderer>().materials;

			// flipflop starts true, so the first toggle sets the minimum emission.
			if (flipflop)
			{
				for (int i = 0; i < materials.Length; i++)
				{
					materials[i].SetColor("_EmissionColor", Color.white * emissiveLightMin);
				}
			}
			else
			{
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i].SetColor("_EmissionColor", Color.white * emissiveLightMax);
                }
            }

			flipflop = !flipflop;
		}
	}

    /// <summary>
    /// Shows or hides the close-pass boost zone when one is assigned.
    /// </summary>
    public void enableClosePassZone()
    {
        if(closePassController != null)
        {
            closePassController.gameObject.SetActive(true);
        }
    }
    public void disableClosePassZone()
    {
        if (closePassController != null)
        {
			closePassController.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Spawns the AI prefab at the car's pose, parents it under the car and initializes it with
	/// this car. An advanced AI also gets the RRAdvancedCar component; if that component is
	/// missing, only a warning is logged.
	/// </summary>
	private void InstantiateAIPrefab()
	{
		if (carAIPrefab == null)
		{
			BradaNo.Tools.Logging.PDLogger.LogWarning(this, "The CarAIPrefab variable is unnassigned in the CarScript for car " + name);
			return;
		}
		GameObject newAI = Instantiate(carAIPrefab, transform.position, transform.rotation) as GameObject;

		AIController = newAI.GetComponent<RRCarAIController>();
		AIController.transform.parent = Transform;

		AIController.RRInitializeCarAI(this);

		if (AIController is RRAdvancedCarAIController)
		{
			RRAdvancedCar advCarScript = GetComponent<RRAdvancedCar>();
			if ( advCarScript != null )
			{
				((RRAdvancedCarAIController)AIController).SetRRAdvancedCarScript(advCarScript);
			}
			else
			{
				BradaNo.Tools.Logging.PDLogger.LogWarning(this, "You've assigned an AdvancedUnityCarAI prefab to a car that isn't setup to be an RRAdvancedCar");
			}
		}
	}

	/// <summary>
	/// Front wheels are marked as steering and rear wheels as driving. Online, the collider is
	/// disabled because physics does not drive online cars.
	/// </summary>
	private Wheel2 SetupWheel(Transform wheelTransform, bool isFrontWheel, WheelCollider wCollider)
	{
		Wheel2 w = new Wheel2();
		w.collider = wCollider;
		w.wheelGraphic = wheelTransform;
		if (isFrontWheel)
		{
			w.steerWheel = true;
		}
		else
		{
			w.driveWheel = true;
		}
		if(OnlineMultiplayerController.onlineModeOn){
			w.collider.enabled = false;
		}
		return w;
	}
	
	/// <summary>
	/// Applies centre of mass and inertia again once the frame has finished.
	/// </summary>
	IEnumerator SetupCenterOfMassNextFrame() {
		yield return new WaitForEndOfFrame ();
		SetupCenterOfMass ();
	}

	private void SetupCenterOfMass()
	{
		AIDataContainer data = Manager<RROverseer>.Instance.AIData;

		if (isAnAdvancedCar == false)
		{
			// Traffic cars share one centre of mass and inertia tensor from AIData.
			Rigidbody.centerOfMass = data.TrafficCarCenterOfMass;

			Rigidbody.inertiaTensor = data.TrafficCarInertiaTensor;
			Rigidbody.inertiaTensorRotation = data.TrafficCarInertiaTensorRotation;
		}
		else
		{
			// The transform's localPosition is used directly as the body's centre of mass, so the
			// marker must be a direct child of the car for the two to match.
			Rigidbody.centerOfMass = centerOfMass.localPosition;
			Rigidbody.ResetInertiaTensor();
		}
	}

	/// <summary>
	/// One entry per DamagedCarPart found at initialization; RepairVehicle restores them.
	/// </summary>
	private List<DamagePartState> damageMeshes = new List<DamagePartState>();

	/// <summary>
	/// Snapshot of a damage part's parent and local pose, taken when it is recorded.
	/// </summary>
	private struct DamagePartState
	{
		public DamagePartState(DamagedCarPart script)
		{
			this.script = script;
			this.initialPosition = script.transform.localPosition;
			this.initialRotation = script.transform.localRotation;
			this.initialParent = script.transform.parent;
		}

		public DamagedCarPart script;
		public Vector3 initialPosition;
		public Quaternion initialRotation;
		public Transform initialParent;
	}

	/// <summary>
	/// Rotation applied in the previous frame, reused while the car is in the air.
	/// </summary>
	Vector3 lastWheelSpin = Vector3.zero;
	float spinModifier = 50f;
	/// <summary>
	/// Spins every wheel mesh about its local x axis by ForwardSpeed × 50 × frame time degrees. At
	/// a speed of 20 and a 0.016 s frame, that is 16 degrees. In the air, last frame's spin is
	/// repeated.
	/// </summary>
	void UpdateWheelGraphics()
	{
		if (!IsInViewOfCamera)
		{
			return;
		}

		Vector3 rotationVal = Vector3.zero;
		bool checkIfWeAlreadyCalculatedTheBikeSpeed = false;



			for (int i = 0; i < wheels.Length; i++)
			{
				Wheel2 w = wheels [i];

				if (checkIfWeAlreadyCalculatedTheBikeSpeed == false)
				{
					rotationVal = Vector3.right * ForwardSpeed * spinModifier * Time.deltaTime;
					checkIfWeAlreadyCalculatedTheBikeSpeed = true;
				}

				if (amITouchingTheGround)
				{
					w.wheelGraphic.Rotate (rotationVal);
				}
				else
				{
					w.wheelGraphic.Rotate(lastWheelSpin);
				}

				//<Align Wheel Graphics with Wheel Colliders>
                Vector3 pos;
				Quaternion quat;
				allWheelColliders[i].GetWorldPose(out pos, out quat);

				//</Align Wheel Graphics with Wheel Colliders>
			}

		for(int i = 0; i < additionalWheels.Length; i++){
			Transform t = additionalWheels [i];
			if(amITouchingTheGround){
				t.Rotate (rotationVal);
			}
			else{
				t.Rotate(lastWheelSpin);
			}
		}
		// Saved every frame, so while airborne the spin reflects the current speed one frame
		// later.
		lastWheelSpin = rotationVal;

	}


	/// <summary>
	/// Pairs a wheel mesh with its collider and marks the wheel as steering (front) or driving
	/// (rear).
	/// </summary>
	[System.Serializable]
	public class Wheel2
	{
		public WheelCollider collider;
		public Transform wheelGraphic;
		public bool driveWheel;
		public bool steerWheel;
	}

	/// <summary>
	/// Online version of wheel spin. It uses the shared multiplayer traffic speed instead of this
	/// car's own speed. amITouchingTheGround is not refreshed in online mode, so it keeps its last
	/// value, which starts as true.
	/// </summary>
	public void MultiplayerMakeWheelsSpin(){
		Vector3 rotationVal = Vector3.zero;
		bool checkIfWeAlreadyCalculatedTheBikeSpeed = false;



		for (int i = 0; i < wheels.Length; i++)
		{
			Wheel2 w = wheels [i];

			if (checkIfWeAlreadyCalculatedTheBikeSpeed == false)
			{
				rotationVal = Vector3.right * (float)OnlineRRTrafficManager.Instance.speedOfMultiplayerCars * spinModifier * Time.deltaTime;
				checkIfWeAlreadyCalculatedTheBikeSpeed = true;
			}

			if (amITouchingTheGround)
			{
				w.wheelGraphic.Rotate (rotationVal);
			}
			else
			{
				w.wheelGraphic.Rotate(lastWheelSpin);
			}
		}

		for(int i = 0; i < additionalWheels.Length; i++){
			Transform t = additionalWheels [i];
			if(amITouchingTheGround){
				t.Rotate (rotationVal);
			}
			else{
				t.Rotate(lastWheelSpin);
			}
		}
		lastWheelSpin = rotationVal;
	}


	/// <summary>
	/// 1 mph is 0.44704 m/s, so 60 mph gives about 26.8 m/s.
	/// </summary>
	float ConvertMilesPerHourToMetersPerSecond(float value)
	{
		return (value * .44704f);
	}

	/// <summary>
	/// Inverse of the conversion above: 26.8 m/s gives about 60 mph.
	/// </summary>
	float ConvertMetersPerSecondToMilesPerHour(float value)
	{
		return (value * 2.2369363f);
	}

	/// <summary>
	/// Optionally deals 10 damage. If the car is still alive, its motion is zeroed and it is moved
	/// to the previous road node, facing along the nearest node. The AI then recomputes the road
	/// nodes ahead of and behind the car.
	/// </summary>
	public void PutCarBackOnTrack(bool dealDamage)
	{
		if (dealDamage)
		{
			healthTracker.DamageDealtAttempt(10, null, null, null, false, false);
		}
		if (healthTracker.isAlive)
		{
			//Touch the velocity and angular velocity to get rid of whatever explosive force is built up on the car when the bike hits it
			Rigidbody.velocity = Vector3.zero;
			Rigidbody.angularVelocity = Vector3.zero;

			Quaternion rotationToReplaceWith;

			transform.position = ChooseRespawnPosition(out rotationToReplaceWith);

			transform.rotation = rotationToReplaceWith;
		}

		AIController.DetermineRoadNodesInFrontAndBehindCar(true);
	}

	Vector3 ChooseRespawnPosition(out Quaternion rotation)
	{
		RoadNode[] roadNodes = Manager<RRSceneManager>.Instance.mainRoad.nodes;
		// Searches every node of the scene's main road for the one nearest the car's current
		// position.
		int nearestNodeIndex = RRUtility.FindClosestRoadNode(transform.position, roadNodes, 0, roadNodes.Length - 1);

		rotation = Quaternion.LookRotation(roadNodes[nearestNodeIndex].direction);
		// The rotation comes from the nearest node's direction, but the position comes from the
		// car's own roadPosition, at its previous node.
		return roadPosition.PrevNodePosition;
	}
}
