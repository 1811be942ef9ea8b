using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;

/// <summary>
/// Our advanced car.
/// </summary>
public class RRAdvancedCar : RRParticipant
{
    #region Events

    /// <summary>
    /// Raised when an advanced car initializes after its been loaded into a scene. Provided with the reference to the advanced car.
    /// </summary>
    public static event Action<RRAdvancedCar> AdvancedCarInitializing_Event;

    /// <summary>
    /// Raised right before an advanced car is torn down. Provided with the reference to the advanced car.
    /// </summary>
    public static event Action<RRAdvancedCar> AdvancedCarTearingDown_Event;

    /// <summary>
    /// Raised when an advanced car is actuated. Provided with the reference to the advanced car.
    /// </summary>
    public static event Action<RRAdvancedCar> AdvancedCarActuating_Event;

    /// <summary>
    /// Raised when an advanced car is deactuated. Provided with the reference to the advanced car.
    /// </summary>
    public static event Action<RRAdvancedCar> AdvancedCarDeactuating_Event;

    #endregion

    #region Variables

    /// <summary>
    /// Seconds between player position checks in ShutDownIfTooFarBehindPlayerLoop, for example
    /// about 15 checks per minute.
    /// </summary>
    private const float TimeBetweenChecksForTooFarBehindPlayers = 4f;

    [Tooltip("Whether this advanced car uses rubberbanding - IMPORTANT TO STOP THESE FROM BUNCHING UP TOGETHER!")]
    public bool applyRubberbanding = true;

    [Tooltip("Speed if this car does not use rubberbanding")]
    public float maxSpeedIfNoRubberbanding = 80f;

    [Tooltip("Our indicator will float on top of the car's head using this offset. Bigger cars will need bigger offsets.")]
    [SerializeField]
    private float IndicatorVerticalOffset = 3.5f;

    [PDHeader("AI Driving Variables - NOT FOR RUNOVER CARS")]
    public float maxPredictedSteeringBeforeBraking = 0.05f;

    public float maxSpeedOnTurns = 90f;

    public int numberOfRoadNodesToLookAheadForSlowingOnTurns = 30;

    public float additionalSteeringMultiplier = 1.3f;

    public float speedReductionPerSteeringAmount = 10f;

    [PDHeader("Attack Variables - NOT FOR RUNOVER CARS")]
    public float timeBetweenAttacks = 1.5f;
    public float lengthOfAttack = 0.8f;

    #endregion

    #region Advanced Car Variables

    [PDHeader("General Advanced Car Setup")]
    [Tooltip("Drag Our Car Script here")]
    public RRCar thisCar;

    [Tooltip("Is this a log truck?")]
    public bool isALogTruck = false;

    [Tooltip("Locations where flames will burst out of our car when it's taken a lot of damage.")]
    public Transform[] damagedFlameLocations;

    [PDHeader("AI General Setup - NOT FOR RUNOVER CARS")]
    [Tooltip("Whether this car engages its enemies")]
    public bool doesNotAttack = false;

    [Tooltip("Whether this car attempts to avoid traffic")]
    public bool doesNotAvoidTraffic = false;

    [Tooltip("If checked, car will try to stay in their lane")]
    public bool stayInLane;

    [Tooltip("Audio source for attack audio")]
    public AudioSource attackAudio;

    [Tooltip("Audio clip will be chosen at random from this list")]
    public List<AudioClip> attackAudioClips;

    [PDHeader("AI Debug Variables - NOT FOR RUNOVER CARS")]
    public float debugPredictedSteering;

    public int debugSlowdownLookAheadIndex;

    #endregion

    #region General Variables

    [PDHeader("Debug Variables")]
    public bool DEBUG_runningStayNearPlayerRoutine;
    public bool DEBUG_withinGasPedalMagnetingDistanceOfTarget;
    public bool DEBUG_gasPedalMagneting;
    public float DEBUG_actualForwardSpeed;
    public float DEBUG_actualGasPedal;
    public float DEBUG_actualMotortorque;
    public float DEBUG_actualBraketorque;
    public float DEBUG_speedWithRubberBandingButNoModifiers;
    public float DEBUG_participantSeperationSpeedModifier;

    public float DEBUG_missionPartSpeedAdjust;
    public float DEBUG_difficultyLevelSpeedModifier;
    public float DEBUG_speedTryingToAchieve;
    #endregion


    #region Private Variables

    // Fire effects and audio that get placed at the damaged flame locations.
    private ParticleSystem[] damagedFlameEffects;

    // Advanced car lists.
    private static List<RRAdvancedCar> allInitialized = new List<RRAdvancedCar>(20);
    private static List<RRAdvancedCar> allActuated = new List<RRAdvancedCar>(20);
    private static ReadOnlyCollection<RRAdvancedCar> allInitializedRO;
    private static ReadOnlyCollection<RRAdvancedCar> allActuatedRO;

    #endregion

    #region OnDrawGizmos

    // Draws our damaged locations.
    public override void OnDrawGizmos()
    {
        // Call the base.
        base.OnDrawGizmos();

        // Draw the flames.
        for(int i = 0; i < damagedFlameLocations.Length; i++)
        {
            // Unity looks this icon file up in the project's Gizmos folder. Every entry of
            // damagedFlameLocations must be assigned or this throws.
            Gizmos.DrawIcon(damagedFlameLocations[i].position, "flameGizmo.png", false);
        }
    }

    #endregion

    #region RR Participant Functions

    // Attempts to initialize the advanced car.
    protected override bool AttemptRRInitializeParticipant()
    {
        // Call the base.
        base.AttemptRRInitializeParticipant();

        // Validate the references first.
        if(!ValidateReferences())
        {
            // Returning here means the car never enters allInitialized and never raises the
            // initializing event. The base initialize has already run by this point.
            return false;
        }

        // Set a reference to the health tracker.
        HealthTracker = HealthTrackerScript;
        // The script reference is moved into HealthTracker and cleared. After this,
        // ValidateReferences sees a null HealthTrackerScript, so a repeated initialize on this
        // object fails validation and deactivates it.
        HealthTrackerScript = null;
        // Initialize the health tracker first.
        HealthTracker.RRInitializeHealthTracker(this);

        // Then set up our car with it.
        VehicleTransform = transform;

        // Setup car flame effects once.
        SetupCarDamagedFlameEffects();

        // Add this to the all initialized list.
        allInitialized.Add(this);

        // Raise the advanced car initializing event.
        if(AdvancedCarInitializing_Event != null) { AdvancedCarInitializing_Event(this); }

        // Initialize the car.
        thisCar.RRInitializeCar(this);

        // Pass.
        return true;
    }

    // Validate this participant's references.
    private bool ValidateReferences()
    {
        // All advanced cars must have a car script.
        if(thisCar == null)
        {
            // The first missing reference wins: log, pause, then deactivate the object so it takes
            // no further part in the scene.
            PDLogger.LogWarningFormat(this, "RRAdvancedCar '{0}' is missing reference to car in object.", name);
            RRUtility.ErrorPause();

            // Deactivate this car's gameobject.
            gameObject.SetActive(false);

            // Fail validation.
            return false;
        }

        // All advanced cars must have a health tracker script.
        if(HealthTrackerScript == null)
        {
            PDLogger.LogWarningFormat(this, "RRAdvancedCar '{0}' is missing reference to health tracker. Deactivating.", name);
            RRUtility.ErrorPause();

            // Deactivate this car's gameobject.
            gameObject.SetActive(false);

            // Fail validation.
            return false;
        }

        // Pass validation by default.
        return true;
    }

    // Attempts to teardown the advanced car.
    protected override void AttemptRRTeardownParticipant()
    {
        // Teardown the health tracker first.
        HealthTracker.RRTeardownHealthTracker();

        // Remove this from the all initialized list.
        allInitialized.Remove(this);

        // Raise the advanced car tearing down event.
        if(AdvancedCarTearingDown_Event != null) { AdvancedCarTearingDown_Event(this); }

        // Then teardown the car.
        thisCar.RRTeardownCar();
    }

    // Attempts to initialize a advanced car for a scene.
    protected override bool AttemptRRInitializeParticipantForScene()
    {
        // Call the base.
        base.AttemptRRInitializeParticipantForScene();

        // Initialize the car.
        thisCar.RRInitializeCarForScene();

        // Set default indicator.
        AttemptToSetDefaultIndicatorTexture();

        // Pass.
        return true;
    }

    // Attempts to teardown a advanced car for a scene.
    protected override bool AttemptRRTeardownParticipantForScene()
    {
        // Call the base.
        base.AttemptRRTeardownParticipantForScene();

        // Teardown the car.
        thisCar.RRTeardownCarForScene();

        // Pass.
        return true;
    }

    // Attempts to actuate the advanced car.
    protected override bool AttemptRRActuateParticipant()
    {
        // Call the base.
        base.AttemptRRActuateParticipant();

        // Actuate the health tracker first.
        HealthTracker.RRActuateHealthTracker();

        // Add this to the all Actuated list.
        allActuated.Add(this);

        // Raise the advanced car actuating event.
        if(AdvancedCarActuating_Event != null) { AdvancedCarActuating_Event(this); }

        // Then actuate the car.
        thisCar.RRActuateCar();

        // Pass.
        return true;
    }

    // Attempts to deactuate the advanced car.
    protected override void AttemptRRDeactuateParticipant()
    {
        // First, stop all coroutines.
        StopAllCoroutines();

        // Deactuate the health tracker first.
        HealthTracker.RRDeactuateHealthTracker();

        // Remove this from the all Actuated list.
        allActuated.Remove(this);

        // Raise the advanced car deactuating event.
        if(AdvancedCarDeactuating_Event != null) { AdvancedCarDeactuating_Event(this); }

        // Then deactuate the car.
        thisCar.RRDeactuateCar();
    }

    #endregion

    #region Properties

    // All initialized advanced cars, experimental.
    public static ReadOnlyCollection<RRAdvancedCar> AllInitialized
    {
        get
        {
            // AsReadOnly wraps the list without copying, so this one cached wrapper keeps showing
            // later adds and removes. Callers cannot change it, but it can change while they
            // iterate it.
            if(allInitializedRO == null) { allInitializedRO = allInitialized.AsReadOnly(); }
            return allInitializedRO;
        }
    }

    // All actuated advanced cars.
    public static ReadOnlyCollection<RRAdvancedCar> AllActive
    {
        get
        {
            // Same lazy wrapper as AllInitialized. It reflects allActuated, which actuation adds
            // to and deactuation removes from.
            if(allActuatedRO == null) { allActuatedRO = allActuated.AsReadOnly(); }
            return allActuatedRO;
        }
    }

    #endregion

    #region Public Functions

    // Draws some gizmos for segment visualization.
    public void DrawGizmos(Vector3 position, Quaternion rotation)
    {
        // Draw the model.
        MeshFilter meshFilter = thisCar.carMeshGameObject.GetComponent<MeshFilter>();
        // The mesh is drawn at the given pose, but the flame icons drawn next use the markers'
        // real scene positions, not this pose.
        Gizmos.DrawMesh(meshFilter.sharedMesh, position, rotation);

        // Call our OnDrawGizmos to draw the flames locations.
        OnDrawGizmos();
    }

    // Initializes out multi indicator.
    public override bool InitializeMultiIndicator()
    {
        // Call the base, if it fails exit out.
        if(!base.InitializeMultiIndicator())
        {
            // If the base fails, the indicator is not told to follow anything.
            return false;
        }

        // Set our multi indicator to follow our vehicle's transform.
        MultiIndicator.SetTransformToFollow(VehicleTransform, IndicatorVerticalOffset);

        // Pass.
        return true;
    }

    // Plays the damaged flames effects and audio.
    public void PlayDamagedEffects()
    {
        // damagedFlameEffects is created only during initialize, so this must not run on a car
        // that has not been initialized.
        for(int i = 0; i < damagedFlameEffects.Length; i++)
        {
            // Only effects that are not already playing are started. Calling this every frame
            // while damaged never restarts a running flame or its audio.
            if(!damagedFlameEffects[i].isPlaying)
            {
                // Play the flame effect.
                damagedFlameEffects[i].Play();

                // Get the audio source, if any, and play it.
                AudioSource damagedSource = damagedFlameEffects[i].GetComponent<AudioSource>();

                // If found, play the audio.
                if(damagedSource != null)
                {
                    damagedSource.Play();
                }
            }
        }
    }

    #endregion

    #region Private Functions

    //periodically checks where the players are on the road while this car is alive
    protected override IEnumerator ShutDownIfTooFarBehindPlayerLoop()
    {
        //wait a bit if we encounter objects that are not yet fully set up
        if(thisCar == null || thisCar.AIController == null) yield return new WaitForSeconds(1f);

        //wait until there is a mission.
        RRMission currentMission = RRGameMode.Current.CurrentMission;
        // Polls every 2 seconds until the game mode has a mission, so this coroutine can start
        // before any mission exists.
        while(currentMission == null)
        {
            yield return new WaitForSeconds(2f);
            currentMission = RRGameMode.Current.CurrentMission;
        }

        //not for runover cars
        if(this is RRRunOverPlayerCar) yield break;

        //don't do this for cars that mission plan references (currently all other mission vehicles, because only those have mission positions in Vector2-space assigned. Others are only calculated when in mission)
        if(RRGameMode.Current.CurrentMission.IsMissionParticipant(this)) yield break;

        // Stops once the health tracker reports the car is dead. Deactuation also ends it, because
        // it calls StopAllCoroutines first.
        while(HealthTracker.isAlive)
        {
            if(thisCar.AIController != null)
            {
                //check where the roadpositions of the players are
                int smallestPlayerRoadNode = int.MaxValue;
                // With no players, smallest stays at int.MaxValue and largest at 0. A negative
                // node index would never lower largest below 0.
                int largestPlayerRoadNode = 0;
                ReadOnlyCollection<RRPlayer> playerActors = RRGameMode.Current.Players;
                for(int i =  0; i < playerActors.Count; i++)
                {
                    // Only the players' next node index is sampled, not their exact position along
                    // the road.
                    int pos = playerActors[i].actor.RoadPosition.NextNodeIndex;
                    if(pos < smallestPlayerRoadNode)
                    {
                        smallestPlayerRoadNode = pos;
                    }
                    if(pos > largestPlayerRoadNode)
                    {
                        largestPlayerRoadNode = pos;
                    }
                }
            }

            //check every ~4 seconds
            yield return new WaitForSeconds(TimeBetweenChecksForTooFarBehindPlayers);
        }
    }

    //set up car flame effects once and keep them as children.
    private void SetupCarDamagedFlameEffects()
    {
        // First set up the ParticleSystems array.
        damagedFlameEffects = new ParticleSystem[damagedFlameLocations.Length];

        for(int i = 0; i < damagedFlameLocations.Length; i++)
        {
            // Spawn a flame prefab.
            damagedFlameEffects[i] = Instantiate(Manager<RROverseer>.Instance.GeneralData.AdvancedCarFirePrefab);
            // Each effect is parented to the marker's parent, not to the marker, and copies the
            // marker's local pose. It therefore sits exactly where the marker is and moves with
            // the car. Effects match locations one-to-one by index.
            damagedFlameEffects[i].transform.SetParent(damagedFlameLocations[i].parent);
            damagedFlameEffects[i].transform.localPosition = damagedFlameLocations[i].localPosition;
            damagedFlameEffects[i].transform.localRotation = damagedFlameLocations[i].localRotation;
        }
    }

    /// <summary>
    /// This override only calls the base, so that this class can carry the Inspector context menu
    /// entry.
    /// </summary>
    [ContextMenu("Snap To Nearest Road Node")]
    protected override void SnapToNearestRoadNode()
    {
        base.SnapToNearestRoadNode();
    }

    #endregion
}
