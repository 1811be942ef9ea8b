/*
 * Pools traffic cars, tracks a window of road nodes ahead of and behind the players, and spawns
 * and recycles cars inside that window. Gameplay initialization builds the pool from the prefab
 * and count arrays, places each car far below the road as kinematic, and then shuffles the pool.
 * Actuation starts the traffic coroutine, and also the car-rain coroutine when rain is enabled.
 * Both coroutines share the pool, the node indices recomputed by
 * CalculateRoadNodesToSpawnVehicleInFrontAndBehindPlayer and the last spawn lane, and both hand
 * final placement to SpawnCar. ChangeTrafficSettings needs to run before actuation, because
 * density and the rain flag are read only when the coroutines start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;
using UnityEngine;

/// <summary>
/// Is a Singletion to control all of the traffic in the game.
/// </summary>
public class RRTrafficManager : RRSceneManagerBase<RRTrafficManager>
{
    #region Inspector Exposed Variables

    // DEBUG
    [SerializeField]
    [PDHeader("Debug")]
    bool DEBUG_TrafficFollowsAI;

    // Vehicle Pool
    [SerializeField]
    [PDHeader("Vehicle Pool")]
    [Tooltip("What vehicles will be spawnable in the scene.")]
    GameObject[] vehiclesPool;

    /// <summary>
    /// The initialization check only requires this array to be at least as long as vehiclesPool;
    /// any extra entries are ignored.
    /// </summary>
    [Tooltip("each index of this connects to the corresponding index in the vehiclesPool, to tell how many vehicles of that type to put in the pool.")]
    [SerializeField]
    int[] vehiclesPoolCount;	// amount of cars in the pool to place in the scene

    [PDHeader("References")]

    // other assets
    [Tooltip("Warning popup that happens if the current level has car rain switched on.")]
    public Sprite carRainWarningHUDImage;

    [Tooltip("Warning popup that happens if the current level has crazy mode traffic switched on.")]
    public Sprite crazyModeWarningHUDImage;

    /// <summary>
    /// The car-rain coroutine activates this object, tints it and moves it along the road ahead of
    /// the lead player every frame.
    /// </summary>
    [SerializeField]
    GameObject carRainCloud;
    #endregion

    #region Public Classes, Enums, & Structs

    /// <summary>
    /// SpawnTrafficCars maps each value to a spawn interval: VeryLow is 4 seconds, and each step up
    /// halves it, down to 0.125 seconds for Highest. None stops the spawner before it starts.
    /// </summary>
    public enum TrafficDensity
    {
        None,
        VeryLow,
        Low,
        Medium,
        High,
        VeryHigh,
        VeryVeryHigh,
        Highest
    }

    /// <summary>
    /// Applied per side of the road. None on one side confines new lanes to the other side, and
    /// None on both sides forces density to None.
    /// </summary>
    public enum TrafficDirection
    {
        None,
        Forward,
        Reverse
    }
    #endregion

    #region Public Class Vars

    // misc
	[PDHeader("Misc")]
    public LayerMask DamageLayer;
    public LayerMask NoMotionBlurLayer;
    /// <summary>
    /// PositionAndSpawnTrafficCar uses this mask for its overlap box, so a spawn is refused only
    /// when a collider on these layers is in the way.
    /// </summary>
    [SerializeField]
    LayerMask VehicleLayers;
    #endregion

    #region Private & Protected Class Vars

    /// <summary>
    /// The player or actor with the highest next-node index at the last window calculation. When it
    /// is still null, it falls back to the first player, so the coroutines can read its bike
    /// without their own null check.
    /// </summary>
    RRActor furthestPlayer;
    RoadData roadData;

    [System.NonSerialized]
    public List<RRCar> pooledCars = new List<RRCar>();
    [System.NonSerialized]
    public List<GameObject> activeCarMeshList = new List<GameObject>();

    /// <summary>
    /// Lane of the most recent spawn. ChooseSpawnLane steps past it so that two consecutive cars do
    /// not pick the same lane.
    /// </summary>
    int laneIndexOfLastSpawn;
    int spawnInFrontNodeIndex;
    int spawnInRearNodeIndex;
    /// <summary>
    /// Public statics are shared by every instance. They are recomputed on each window calculation,
    /// and a car is despawned once its next node falls outside the range between the rear and front
    /// despawn indices.
    /// </summary>
    public static int despawnInFrontNodeIndex;
    /// <summary>
    /// Starts at 6, the same floor that the window calculation clamps to.
    /// </summary>
    public static int despawnInRearNodeIndex = 6;

    Transform vehicleContainer;

    #endregion

    #region Public Statics

    /// <summary>
    /// Logging and drawing helpers that prefix messages with a timestamp.
    /// </summary>
    public class Debug
    {

        #region Standard Debug

        /// <summary>
        /// Current UTC time of day with milliseconds, prefixed to each message. Inside this
        /// manager, the plain name Debug resolves to this nested class, so the manager's own
        /// Debug.Log calls get the stamp.
        /// </summary>
        static string getTimestamp() {
            return System.DateTime.UtcNow.ToString("HH:mm:ss.fff: ");
        }

        public static void Log(object obj, UnityEngine.Object context = null) {
            if (context == null) {
                UnityEngine.Debug.Log(getTimestamp() + obj);
            } else {
                UnityEngine.Debug.Log(getTimestamp() + obj, context);
            }
        }

        public static void LogError(object obj, UnityEngine.Object context = null) {
            if (context == null) {
                UnityEngine.Debug.LogError(getTimestamp() + obj);
            } else {
                UnityEngine.Debug.LogError(getTimestamp() + obj, context);
            }
        }

        public static void LogWarning(object obj, UnityEngine.Object context = null) {
            if (context == null) {
                UnityEngine.Debug.LogWarning(getTimestamp() + obj);
            } else {
                UnityEngine.Debug.LogWarning(getTimestamp() + obj, context);
            }
        }

        public static void LogException(System.Exception exception, UnityEngine.Object context = null) {
            UnityEngine.Debug.LogException(exception, context);
        }

        public static bool developerConsoleVisible {
            get { return UnityEngine.Debug.developerConsoleVisible; }
            set { UnityEngine.Debug.developerConsoleVisible = value; }
        }

        public static bool isDebugBuild {
            get { return UnityEngine.Debug.isDebugBuild; }
        }
        #endregion // Standard Debug

        #region Extended Debug
        public static void DrawLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end, System.Nullable<Color> color = null,
                                    float duration = 0.0f, bool depthTest = true) {
            // A nullable parameter lets the default stay optional, since Color cannot be a
            // compile-time constant; omitting it draws white.
            Color c = color.HasValue ? color.Value : Color.white;
            UnityEngine.Debug.DrawLine(start, end, c, duration, depthTest);
        }

        public static void DrawRay(UnityEngine.Vector3 start, UnityEngine.Vector3 dir, System.Nullable<Color> color = null,
                                   float duration = 0.0f, bool depthTest = true) {
            Color c = color.HasValue ? color.Value : Color.white;
            UnityEngine.Debug.DrawRay(start, dir, c, duration, depthTest);
        }

        public static void Break() {
            UnityEngine.Debug.Break();
        }

        public static void DebugBreak() {
            UnityEngine.Debug.DebugBreak();
        }

        public static void ClearDeveloperConsole() {
            UnityEngine.Debug.ClearDeveloperConsole();
        }
        #endregion
    }
    #endregion

    #region Public Class Props

    /// <summary>
    /// Creates the container lazily on first access and caches it. Every pooled car is parented
    /// under it during initialization.
    /// </summary>
    Transform VehicleContainer
    {
        get
        {
            if(vehicleContainer == null)
            {
                // The container is preferred under the scene manager's dynamic object container.
                // Without a scene manager, it falls back to a child of this object and logs a
                // warning.
                if(RRSceneManager.Instance != null)
                {
                    vehicleContainer = RRSceneManager.Instance.DynamicObjectContainer.AddNewChild("Vehicles").transform;
                }
                else
                {
                    PDLogger.LogWarningFormat(this, "Unable to find '{0}'", typeof(RRSceneManager));
                    vehicleContainer = transform.AddNewChild("Vehicles");
                }
            }
            return vehicleContainer;
        }
    }
    #endregion

    #region Public Vars

    [System.NonSerialized]
    public TrafficDensity trafficDensity;
    [System.NonSerialized]
    public TrafficDirection rightLanesTrafficDirection;
    [System.NonSerialized]
    public TrafficDirection leftLanesTrafficDirection;
    [System.NonSerialized]
    public float forwardTrafficMaxSpeed;
    [System.NonSerialized]
    public float reverseTrafficMaxSpeed;
    [System.NonSerialized]
    public bool isTrafficCrazy;
    [System.NonSerialized]
    public bool enableCarRain;

    #endregion

    #region Private Variables

    int numberOfCarsOnTrack;

    #endregion

    #region Public Methods

    protected override bool Awake()
    {
        if (!base.Awake())
            return false;

        // The component stays disabled unless gameplay actuation has already happened;
        // AttemptRRActuateForGameplay turns it on later.
        enabled &= IsRRActuatedForGameplay;
        return true;
    }

    /// <summary>
    /// Throws ActivationException when there is no game mode or mission, or when the mission is not
    /// yet initialized, because later steps read the mission and the main road.
    /// </summary>
    protected override bool AttemptRRInitializeForGameplay()
    {
        if(RRGameMode.Current == null)
            throw new ActivationException("RRTrafficManager.InitializeGameplay relies on the existence of an RRGameMode");
        if (RRGameMode.Current.CurrentMission == null)
            throw new ActivationException("RRTrafficManager.InitializeGameplay relies on the existence of an RRGameMode.CurrentMission");
        if (!RRGameMode.Current.CurrentMission.IsMissionRRInitialized)
            throw new ActivationException("RRTrafficManager.InitializeGameplay relies on RRGameMode.CurrentMission.IsInitialized");

        // eventually this will not be static but one windy road
        roadData = RRSceneManager.Instance.mainRoad;

        // Traffic Pool Setup Check
        if (vehiclesPoolCount.Length < vehiclesPool.Length)
            throw new ActivationException("RRTrafficManager.InitializeVehiclePool - Vehicle Pool length is not as long as the vehiclesPool car array.");

        // fill up the pooled cars
        int j = 0;
        // Builds the pool one prefab at a time, skipping empty slots. Each copy is spawned at y =
        // -8000, well below the road, with x and z spread by (j + 2) times a random 100–599, so
        // parked cars rarely stack on each other.
        for (int i = 0; i < vehiclesPool.Length; i++)
        {
            GameObject prefab = vehiclesPool[i];
            if (prefab == null)
                continue;

            for (int x = 0; x < vehiclesPoolCount[j]; x++)
            {
                // instantiate a car and set to underground
                Vector3 randomLocSpot = new Vector3((j + 2) * UnityEngine.Random.Range(100, 600), -8000, (j + 2) * UnityEngine.Random.Range(100, 600));
                GameObject instantiatedCar = (GameObject)Instantiate(prefab, randomLocSpot, transform.rotation);
                instantiatedCar.transform.SetParent(VehicleContainer);
                // setup the cars
                RRCar currentCarData = instantiatedCar.GetComponent<RRCar>();
                // Both car initializers run once here, so spawning later only needs actuation and
                // a reset.
                currentCarData.RRInitializeCar(null);
                currentCarData.RRInitializeCarForScene();
                // add them to list
                pooledCars.Add(currentCarData);
            }
            j++;
        }

        // Making every pooled car kinematic keeps the parked cars from falling or colliding while
        // they wait to be used.
        for(int i = 0; i < pooledCars.Count; i++) {
            pooledCars[i].Rigidbody.isKinematic = true;
        }

        // The shuffle mixes car types, because ChooseCarToSpawn always takes the first idle car in
        // list order.
        pooledCars.Shuffle();
        return true;
    }

    protected override bool AttemptRRTeardownForGameplay()
    {
        // Deactuates every pooled car, so none stays active on the track after teardown.
        for (int i = 0; i < pooledCars.Count; ++i)
            pooledCars[i].RRDeactuateCar();

        Debug.Log("successfully Tore Down traffic manager for gameplay.");
        return true;
    }

    protected override bool AttemptRRActuateForGameplay()
    {
        enabled = true;
        // The coroutines capture settings at start: a later change to density or car rain has no
        // effect until the next actuation.
        StartCoroutine(SpawnTrafficCars());

        if (enableCarRain)
            StartCoroutine(SpawnCarRainCars());

        return true;
    }

    protected override bool AttemptRRDeactuateForGameplay()
    {
        enabled = false;
        // Stops both spawning loops. Cars already on the road stay actuated until teardown or a
        // later despawn pass.
        StopAllCoroutines();
        return true;
    }


    /// <summary>
    /// Modifies the behavior of traffic.
    /// </summary>
    /// <param name="trafficDensity">Amount of cars spawning.</param>
    /// <param name="rightLanesTrafficDirection">Direction of cars spawning on the right lanes.</param>
    /// <param name="leftLanesTrafficDirection">Direction of cars spawning on the left lanes.</param>
    /// <param name="reverseTrafficMaxSpeed">Highest amount of speed cars can drive reverse on track.</param>
    /// <param name="forwardTrafficMaxSpeed">Highest amount of speed cars can drive forwards on track.</param>
    /// <param name="isTrafficCrazy">Enables drunk drivers to appear on track.</param>
    /// <param name="enableCarRain">Enables cars falling from a cloud in front of the players.</param>
    public void ChangeTrafficSettings(
        TrafficDensity trafficDensity,
        TrafficDirection rightLanesTrafficDirection,
        TrafficDirection leftLanesTrafficDirection,
        float reverseTrafficMaxSpeed,
        float forwardTrafficMaxSpeed, bool isTrafficCrazy,
        bool enableCarRain)
    {
        this.trafficDensity = trafficDensity;
        this.rightLanesTrafficDirection = rightLanesTrafficDirection;
        this.leftLanesTrafficDirection = leftLanesTrafficDirection;
        this.reverseTrafficMaxSpeed = reverseTrafficMaxSpeed;
        this.forwardTrafficMaxSpeed = forwardTrafficMaxSpeed;
        this.isTrafficCrazy = isTrafficCrazy;
        this.enableCarRain = enableCarRain;

        // With both sides set to None, density is also forced to None, so SpawnTrafficCars exits
        // at its first check.
        if (rightLanesTrafficDirection == TrafficDirection.None && leftLanesTrafficDirection == TrafficDirection.None)
            this.trafficDensity = TrafficDensity.None;
    }

    /// <summary>
    /// Returns a car to the pool: deactuated cars are what ChooseCarToSpawn picks. It is repaired,
    /// made kinematic and dropped to y = -8000 at a random x and z from 0 to 5999.
    /// </summary>
    public void RemoveVehicleFromTrack(RRCar car)
    {
        car.RRDeactuateCar();
        car.RepairVehicle();
        car.Rigidbody.isKinematic = true;
        car.Rigidbody.position = new Vector3(UnityEngine.Random.Range(0, 6000), -8000, UnityEngine.Random.Range(0, 6000));
        car.ToggleHeadLights(false);
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Finds the furthest next node and the nearest previous node among the players, or among all
    /// actuated actors in debug mode. It then places the spawn and despawn nodes relative to them,
    /// each clamped to the range from 6 to nodes.Length - 2.
    /// </summary>
    private void CalculateRoadNodesToSpawnVehicleInFrontAndBehindPlayer()
    {
        ReadOnlyCollection<RRPlayer> allPlayers = RRGameMode.Current.Players;

        if (furthestPlayer == null)
            furthestPlayer = allPlayers[0].actor;

        int furthestPlayerIndex = 0;
        // Starts at int.MaxValue so the first actor always lowers it. If the debug loop finds no
        // actors, it stays at this value and the rear indices clamp to nodes.Length - 2.
        int closestPlayerIndex = int.MaxValue;

        if (DEBUG_TrafficFollowsAI)
        {
            for (int i = 0; i < RRActor.AllActuated.Count; i++)
            {
                RRActor actor = RRActor.AllActuated[i];

                if (actor.RoadPosition.NextNodeIndex > furthestPlayerIndex)
                {
                    furthestPlayerIndex = actor.RoadPosition.NextNodeIndex;
                    furthestPlayer = actor;
                }

                if (actor.RoadPosition.PrevNodeIndex < closestPlayerIndex)
                {
                    closestPlayerIndex = actor.RoadPosition.PrevNodeIndex;
                }
            }
        }
        else
        {
            if (allPlayers.Count == 1)
            {
                // With a single player, the furthest player is not reassigned; it remains the
                // first player's actor set above.
                closestPlayerIndex = allPlayers[0].actor.RoadPosition.PrevNodeIndex;
                furthestPlayerIndex = allPlayers[0].actor.RoadPosition.NextNodeIndex;
            }
            else
            {
                for (int i = 0; i < allPlayers.Count; i++)
                {
                    RRActor currentPlayer = allPlayers[i].actor;

                    if (currentPlayer.RoadPosition.NextNodeIndex > furthestPlayerIndex)
                    {
                        furthestPlayerIndex = currentPlayer.RoadPosition.NextNodeIndex;
                        furthestPlayer = currentPlayer;
                    }

                    if (currentPlayer.RoadPosition.PrevNodeIndex < closestPlayerIndex)
                    {
                        closestPlayerIndex = currentPlayer.RoadPosition.PrevNodeIndex;
                    }
                }
            }
        }

        // Example with the furthest next node at 100 and the nearest previous node at 100: despawn
        // ahead at 205, spawn ahead at 180, despawn behind at 50, spawn behind at 40.
        despawnInFrontNodeIndex = Mathf.Clamp(furthestPlayerIndex + 105, 6, roadData.nodes.Length - 2);
        spawnInFrontNodeIndex = Mathf.Clamp(furthestPlayerIndex + 80, 6, roadData.nodes.Length - 2);

        despawnInRearNodeIndex = Mathf.Clamp(closestPlayerIndex - 50, 6, roadData.nodes.Length - 2);
        spawnInRearNodeIndex = Mathf.Clamp(closestPlayerIndex - 60, 6, roadData.nodes.Length - 2);
    }

    /// <summary>
    /// Always returns true. Lanes are numbered from 1, and any lane at or below
    /// leftLaneOffsets.Length belongs to the left side.
    /// </summary>
    bool ChooseSpawnLane(out int laneIndex, out TrafficDirection trafficDirection)
    {
        laneIndex = -1;
        trafficDirection = TrafficDirection.None;

        // A positive override on the road replaces the default bounds. Otherwise the bounds cover
        // lanes 1 to NumberOfLanes, with an exclusive upper bound of NumberOfLanes + 1.
        int minLaneRange = roadData.trafficLaneRangeOverride.min > 0
            ? roadData.trafficLaneRangeOverride.min
            : 1;

        int maxLaneRange = roadData.trafficLaneRangeOverride.max > 0
            ? roadData.trafficLaneRangeOverride.max
            : roadData.NumberOfLanes + 1;

        // left lane range
        if (leftLanesTrafficDirection == TrafficDirection.None)
            minLaneRange = roadData.leftLaneOffsets.Length + 1;

        // right lane range
        else if (rightLanesTrafficDirection == TrafficDirection.None)
            maxLaneRange = roadData.leftLaneOffsets.Length;

        // Random.Range for ints excludes the upper bound. When the left side is None, the range
        // starts at the first right lane; otherwise, when the right side is None, the upper bound
        // is capped at the left lane count. If the roll repeats the last lane, it moves up one and
        // wraps at the bound. Example with bounds 1 and 5 and a last lane of 4: a roll of 4
        // becomes 5, which equals the bound, so the result is 1.
        laneIndex = UnityEngine.Random.Range(minLaneRange, maxLaneRange);
        if (laneIndex == laneIndexOfLastSpawn)
        {
            if (++laneIndex == maxLaneRange)
                laneIndex = minLaneRange;
        }

        // The side of the chosen lane decides which side's direction setting the car gets.
        trafficDirection = laneIndex <= roadData.leftLaneOffsets.Length
            ? leftLanesTrafficDirection
            : rightLanesTrafficDirection;

        return true;
    }

    /// <summary>
    /// Takes an idle pooled car and a computed placement, and puts the car on the road. It stores
    /// the lane, sets the physics state and the node pair, then actuates the car. Both the normal
    /// and the rain spawners rely on it.
    /// </summary>
    RRCar SpawnCar(RRCar car, RoadPlacement spawnPlacement)
    {
        RRCarAIController carAi = car.AIController;
        Rigidbody carRigidBody = car.Rigidbody;

        laneIndexOfLastSpawn = spawnPlacement.laneIndex;

        // The sign of the lane offset determines whether the car drives on the right side of the
        // road.
        float laneDist = roadData.GetLaneOffsetSigned(spawnPlacement.laneIndex, this);
        carAi.laneDistanceFromRoadCenter = laneDist;
        carAi.actualDistanceFromRoadCenter = laneDist;
        carAi.shouldDriveOnRightSideOfRoad = laneDist > 0;
        carAi.whichLaneAmISupposedToBeIn = spawnPlacement.laneIndex;

        carRigidBody.position = spawnPlacement.worldPlacement.position;
        carRigidBody.rotation = spawnPlacement.worldPlacement.rotation;
        // Leaving kinematic mode and clearing both velocities keeps a reused car from carrying
        // motion over from its last run.
        carRigidBody.isKinematic = false;
        carRigidBody.velocity = Vector3.zero;
        carRigidBody.angularVelocity = Vector3.zero;

        // hacks to fix offroad nodes
        spawnPlacement.nodeIndex = Mathf.Clamp(spawnPlacement.nodeIndex, 1, roadData.nodes.Length - 2);

        // Just above, the node index is clamped to the range 1 to nodes.Length - 2, so the
        // neighbour node, at index + 1 or index - 1, stays inside the road array.
        if (spawnPlacement.flipDirection)
        {
            carAi.driveCourseBackwards = true;
            carAi.maxPossibleSpeed = reverseTrafficMaxSpeed;
            car.roadPosition.SetNodes(spawnPlacement.nodeIndex, spawnPlacement.nodeIndex + 1);
            car.enableClosePassZone();

        }
        else
        {
            carAi.driveCourseBackwards = false;
            carAi.maxPossibleSpeed = forwardTrafficMaxSpeed;
            car.roadPosition.SetNodes(spawnPlacement.nodeIndex, spawnPlacement.nodeIndex - 1);
            car.disableClosePassZone();
        }

        if (carAi.isThisACarRainVehicle)
        {
            car.disableClosePassZone();

            // Rain cars start 75 units above the lane, on top of the placement height.
            carRigidBody.position += new Vector3(0.0f, 75.0f, 0.0f);

            car.RRActuateCar();
            car.ResetVehicleToStartingConditions(true);
        }
        else
        {
            car.RRActuateCar();
            car.ResetVehicleToStartingConditions(isTrafficCrazy);

            // Stopping the AI's coroutines first keeps a pooled car from running two VehicleUpdate
            // loops after being reused.
            carAi.StopAllCoroutines();
            carAi.StartCoroutine(carAi.VehicleUpdate());
        }

        return car;
    }

    /// <summary>
    /// Returns true and recycles the car when its next node is outside the despawn window, or when
    /// it is a wreck in the air more than 350 units above or below the first player's bike. It also
    /// recycles when there are no players.
    /// </summary>
    bool CheckIfVehicleNeedsToBeRemoved(RRCar car)
    {
        // Remove vehicle if beyond forward or backwards nodes
        if (car.roadPosition.NextNodeIndex < despawnInRearNodeIndex ||
           car.roadPosition.NextNodeIndex > despawnInFrontNodeIndex)
        {
            RemoveVehicleFromTrack(car);
            return true;
        }

        //clean up the wrecks you jank fucks....
        if (!car.carHealthScript.isAlive && !car.amITouchingTheGround)
        {
            ReadOnlyCollection<RRPlayer> allPlayers = RRGameMode.Current.Players;

            if (allPlayers.Count == 0 || Mathf.Abs(car.transform.position.y - allPlayers[0].actor.Bike.bikePosition.y) > 350)
            {
                RemoveVehicleFromTrack(car);
                return true;
            }
        }

        return false;
    }

    IEnumerator SpawnTrafficCars()
    {
        Debug.Log("Starting traffic manager car spawning coroutine");

        if (trafficDensity == TrafficDensity.None)
            yield break;

        float secondsBetweenSpawns;

        switch (trafficDensity)
        {
            // The interval between spawns also sets how often the despawn pass runs.
            case TrafficDensity.VeryLow: secondsBetweenSpawns = 4; break;
            case TrafficDensity.Low: secondsBetweenSpawns = 3; break;
            case TrafficDensity.Medium: secondsBetweenSpawns = 2; break;
            case TrafficDensity.High: secondsBetweenSpawns = 1; break;
            case TrafficDensity.VeryHigh: secondsBetweenSpawns = 0.5f; break;
            case TrafficDensity.VeryVeryHigh: secondsBetweenSpawns = 0.25f; break;
            case TrafficDensity.Highest: secondsBetweenSpawns = 0.125f; break;

            default:
                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", trafficDensity.GetType(), trafficDensity);
                yield break;
        }

        // Spawning waits frame by frame until the mission clock reaches the configured traffic
        // delay.
        RRMission currentMission = RRGameMode.Current.CurrentMission;

        while (currentMission.MissionTime < currentMission.DelayBeforeStartingTraffic)
            yield return null;

        // timers to limit checks for despawning vehicles and spawningNext
        float timeOfNextSpawn = 0f;
        // Time.time is absolute, so the first spawn happens right away, while the first despawn
        // pass waits one interval.
        float timeOfNextDespawn = secondsBetweenSpawns;

        while (true)
        {
            // despawn any needed cars and cars secures from vehicles
            if (Time.time >= timeOfNextDespawn)
            {
                timeOfNextDespawn = Time.time + secondsBetweenSpawns;

                CalculateRoadNodesToSpawnVehicleInFrontAndBehindPlayer();

                for (int j = 0; j < pooledCars.Count; j++)
                {
                    if (pooledCars[j].IsCarRRActuated)
                    {
                        CheckIfVehicleNeedsToBeRemoved(pooledCars[j]);
                    }
                }
            }

            if (Time.time >= timeOfNextSpawn)
            {
                // make a random addition for some randomness
                float nextSpawnTimeAddition = 0f;

                if (furthestPlayer != null)
                {
                    // A slower lead player gets longer gaps between spawns. Example at Medium, 2
                    // seconds, with a speed of 30: the extra 1 second gives 3 seconds until the
                    // next spawn. Being knocked off the bike makes the extra time 3 seconds.
                    float playerSpeed = furthestPlayer.Bike.ForwardSpeed;

                    if (playerSpeed < 20.0f)
                        nextSpawnTimeAddition = 2f;
                    else if (playerSpeed < 40.0f)
                        nextSpawnTimeAddition = 1f;
                    else if (playerSpeed < 60.0f)
                        nextSpawnTimeAddition = 0.5f;
                    else
                        nextSpawnTimeAddition = 0f;

                    if (furthestPlayer.Bike.IsKnockedOffBike)
                        nextSpawnTimeAddition = 3;
                }

                timeOfNextSpawn = Time.time + secondsBetweenSpawns + nextSpawnTimeAddition;

                // The window is recomputed right before placing a car, so the spawn nodes reflect
                // the current player positions.
                CalculateRoadNodesToSpawnVehicleInFrontAndBehindPlayer();
                PositionAndSpawnTrafficCar();
            }

            yield return null;
        }
    }

    void PositionAndSpawnTrafficCar()
    {
        RRCar currentCarData = ChooseCarToSpawn();
        // When every pooled car is in use, nothing spawns this cycle.
        if (currentCarData == null) return;

        // randomly spawn AI cars with diff colors
        if (currentCarData.shouldWeSetAColorToThisCar) {
            currentCarData.SetCarToRandomColor();
        }

        bool goForwards = false;

        RoadPlacement spawnPlacement;
        int randomLaneNumber;
        TrafficDirection currentTrafficDirection;

        // A lane other than 0 means this pooled car has been placed before. It stays on the same
        // side of the road in a random lane of that side, and the side's direction applies.
        if(currentCarData.AIController.whichLaneAmISupposedToBeIn != 0)
        {
            currentTrafficDirection = currentCarData.AIController.whichLaneAmISupposedToBeIn <= roadData.leftLaneOffsets.Length
                ? leftLanesTrafficDirection
                : rightLanesTrafficDirection;

            if (currentCarData.AIController.whichLaneAmISupposedToBeIn <= roadData.leftLaneOffsets.Length)
                randomLaneNumber = UnityEngine.Random.Range(1, roadData.leftLaneOffsets.Length + 1);
            else
                randomLaneNumber = UnityEngine.Random.Range(roadData.leftLaneOffsets.Length + 1, roadData.rightLaneOffsets.Length + roadData.leftLaneOffsets.Length + 1);
        }
        else
        {
            // A side direction of None is treated the same as Forward below.
            if (!ChooseSpawnLane(out randomLaneNumber, out currentTrafficDirection))
                return;
        }

        //if the new car is going in reverse, spawn him in front and drive to player
        bool shouldCarGoForward = currentTrafficDirection == TrafficDirection.Reverse;

        //if the new car is forward and the player is behind the player - spawn in front of player and turn him around
        // turn around the cars and make them drive forward -
        if (currentTrafficDirection == TrafficDirection.Reverse) {
            // Reverse cars always start ahead of the players, so they drive toward them. Forward
            // cars start ahead or behind with equal odds.
            goForwards = true;
        }
        else {
            goForwards = UnityEngine.Random.value > 0.5f;
        }

        spawnPlacement = new RoadPlacement();
        spawnPlacement.targetRoad = roadData;
        // Reverse traffic is flipped, which makes SpawnCar use the reverse speed cap and the next
        // node above the spawn node.
        spawnPlacement.flipDirection = shouldCarGoForward;
        spawnPlacement.ignoreReversedRoad = true;

        if (spawnPlacement.flipDirection)
            currentCarData.enableClosePassZone();
        else
            currentCarData.disableClosePassZone();

        // Combines all the car's world colliders into a single box and pads it by 0.5, 0.5 and 1,
        // so the overlap test covers the whole car with some margin.
        Bounds carMeshBounds = currentCarData.carOnWorldColliders[0].bounds;
        for(int i = 1; i < currentCarData.carOnWorldColliders.Length; i++) {
            carMeshBounds.Encapsulate(currentCarData.carOnWorldColliders[i].bounds);
        }

        Vector3 extents = carMeshBounds.extents;
        extents += new Vector3(0.5f, 0.5f, 1.0f);
        int numttempts = 0;
        bool success = false;

        // Up to five tries. Each failed overlap test shifts the stored spawn index toward the
        // players by ceil(2 × padded z extent) nodes. Example: an extent of 3.5 moves the index 7
        // nodes. The shift persists in the field until the next window calculation.
        while(numttempts++ < 5) {
            int nodeNum = goForwards ? spawnInFrontNodeIndex : spawnInRearNodeIndex;

            // Slow reverse cars, under 50, start 20 nodes further ahead. Fast forward cars, over
            // 65, start 10 nodes further back.
            if (shouldCarGoForward && reverseTrafficMaxSpeed < 50)
                nodeNum += 20;

            if (!shouldCarGoForward && forwardTrafficMaxSpeed > 65)
                nodeNum -= 10;

            // place the AI into the road so they face the way they should
            nodeNum = Mathf.Clamp(nodeNum, 0, roadData.nodes.Length - 1);
            spawnPlacement.Set(nodeNum, randomLaneNumber, this);

            // cannot spawn if there is another vehicle already near the spawn
            if(!Physics.CheckBox(spawnPlacement.worldPlacement.position, extents, spawnPlacement.worldPlacement.rotation, VehicleLayers)) {
                success = true;
                break;
            }

            int offsetNodes = Mathf.CeilToInt(2f * extents.z);

            if(goForwards) {
                spawnInFrontNodeIndex -= offsetNodes;
            }
            else {
                spawnInRearNodeIndex += offsetNodes;
            }
        }

        if(!success) {
            // After all five tries fail, the counter has been incremented once more by the loop
            // test, so subtracting one reports 5.
            PDLogger.LogWarningFormat(this, "Failed to spawn a vehicle after {0} attempts.", numttempts - 1);
            return;
        }

        // setup the AI DATA
        RRCarAIController carAi = currentCarData.AIController;
        Rigidbody carRigidBody = currentCarData.Rigidbody;

        // The flag is cleared because a pooled car may have been used for car rain before, and
        // SpawnCar branches on this flag.
        carAi.isThisACarRainVehicle = false;

        SpawnCar(currentCarData, spawnPlacement);

        // In crazy mode, a quarter of the cars get a random spin and a horizontal push toward the
        // node 58 before the front spawn index.
        if (isTrafficCrazy && UnityEngine.Random.value < 0.25f) {
            carRigidBody.AddRelativeTorque(UnityEngine.Random.onUnitSphere, ForceMode.VelocityChange);

            RoadNode nearbyNode = roadData.nodes[Mathf.Clamp(spawnInFrontNodeIndex - 58, 0, roadData.nodes.Length - 1)];
            Vector3 driveDir = nearbyNode.position - spawnPlacement.worldPlacement.position;
            driveDir.y = 0;
            driveDir = driveDir.normalized;

            carRigidBody.AddForce(driveDir * 250.0f, ForceMode.Acceleration);
        }
    }

    /// <summary>
    /// Runs alongside the traffic loop. It keeps the rain cloud 64 nodes or more ahead of the lead
    /// player, and drops flipped or forward cars from there every 1 to 1.5 seconds plus the
    /// speed-based extra time.
    /// </summary>
    IEnumerator SpawnCarRainCars()
    {
        // hover up in the air
        Vector3 cloudVerticalOffset = 70.0f * Vector3.up;
        int cloudNodesInFrontOfPlayer = 64;

        carRainCloud.SetActive(true);

        // set color if we want to 
        if (RRGameMode.Current.Players[0].rrCamera.Settings.CarRainColor.a > 0)
        {
            // The tint is applied only when the first player's camera settings give the rain color
            // a non-zero alpha.
            carRainCloud.GetComponent<Renderer>().material.SetColor("_TintColor", RRGameMode.Current.Players[0].rrCamera.Settings.CarRainColor);
        }

        // set initial position of cloud
        int player0NodeIndex = RRGameMode.Current.Players[0].actor.RoadPosition.NextNodeIndex;
        int initialCloudNodeIndex = Mathf.Clamp(player0NodeIndex + cloudNodesInFrontOfPlayer, 1, roadData.nodes.Length - 2);
        carRainCloud.transform.position = roadData.nodes[initialCloudNodeIndex].position + cloudVerticalOffset;

        // timers to limit checks for despawning vehicles and spawningNext
        float timeofNextSpawn = 0f;
        float timeofNextDespawn = 3.0f;

        while (true)
        {
            int carRainNodeIndex = 0;
            // The window is recomputed every frame, which keeps furthestPlayer current for the
            // cloud position.
            CalculateRoadNodesToSpawnVehicleInFrontAndBehindPlayer();

            // shift the car spawn infront of player depending on speed
            int bufferNodeCount = 0;
            {
                float playerSpeed = furthestPlayer.Bike.Rigidbody.velocity.magnitude;
                // Above a speed of 80, the cloud moves at least 24 more nodes ahead. Examples: a
                // speed of 100 gives round(20 × 0.2) = 4, which is raised to 24; a speed of 300
                // gives 44.
                if(playerSpeed > 80) {
                    bufferNodeCount = Mathf.RoundToInt((playerSpeed - 80) * 0.2f);
                    bufferNodeCount = Mathf.Max(bufferNodeCount, Mathf.RoundToInt(1 * 24.0f));
                }
            }

            carRainNodeIndex = furthestPlayer.RoadPosition.NextNodeIndex + cloudNodesInFrontOfPlayer + bufferNodeCount;
            carRainNodeIndex = Mathf.Clamp(carRainNodeIndex, 1, roadData.nodes.Length - 2);

            RoadNode spawnNode = roadData.nodes[carRainNodeIndex];

            // With a lerp factor of deltaTime × 0.5, the cloud eases toward its target instead of
            // snapping to it.
            carRainCloud.transform.position = Vector3.Lerp(carRainCloud.transform.position, spawnNode.position + cloudVerticalOffset, Time.deltaTime * 0.5f);
            Vector3 angles = carRainCloud.transform.localRotation.eulerAngles;
            carRainCloud.transform.LookAt(furthestPlayer.AssociatedPlayer.rrCamera.transform.position);
            // Only the yaw from LookAt is kept; the previous pitch and roll are restored, so the
            // cloud turns toward the camera without tilting.
            carRainCloud.transform.localRotation = Quaternion.Euler(angles.x, carRainCloud.transform.localRotation.eulerAngles.y, angles.z);

            // despawn any needed cars and cars secures from vehicles
            if (Time.time >= timeofNextDespawn)
            {
                // The despawn pass runs on a fixed 3-second period here, independent of density.
                timeofNextDespawn = Time.time + 3;

                for (int j = 0; j < pooledCars.Count; j++)
                {
                    if (pooledCars[j].IsCarRRActuated)
                    {
                        CheckIfVehicleNeedsToBeRemoved(pooledCars[j]);
                    }
                }
            }

            if (Time.time >= timeofNextSpawn)
            {
                // make a random addition for some randomness
                float nextSpawnTimeAddition = 0f;
                float playerSpeed = furthestPlayer.Bike.ForwardSpeed;

                if (playerSpeed < 20.0f)
                    nextSpawnTimeAddition = 2;
                else if (playerSpeed < 40.0f)
                    nextSpawnTimeAddition = 1;
                else if (playerSpeed < 60.0f)
                    nextSpawnTimeAddition = 0.5f;
                else
                    nextSpawnTimeAddition = 0f;

                // Knocked off the bike, the wait gets an extra 4 seconds.
                if (furthestPlayer.Bike.IsKnockedOffBike)
                    nextSpawnTimeAddition = 4;

                float randomSpawnTimeAdition = UnityEngine.Random.Range(1f, 1.5f);
                timeofNextSpawn = Time.time + randomSpawnTimeAdition + nextSpawnTimeAddition;

                RRCar currentCar = ChooseCarToSpawn();
                int randomLaneNumber;
                TrafficDirection currentTrafficDirection;

                if(currentCar != null && ChooseSpawnLane(out randomLaneNumber, out currentTrafficDirection)) {

                    RoadPlacement spawnPlacement;

                    //if the new car is going in reverse, spawn him in front and drive to player
                    bool reverse = currentTrafficDirection == TrafficDirection.Reverse;
                    spawnPlacement = new RoadPlacement();
                    spawnPlacement.flipDirection = reverse;
                    spawnPlacement.ignoreReversedRoad = true;
                    // Rain cars use the cloud's node instead of the traffic spawn window, and no
                    // overlap check is made.
                    spawnPlacement.Set(roadData, carRainNodeIndex, randomLaneNumber, this);

                    // setup crazy car data
                    currentCar.AIController.isThisACarRainVehicle = true;

                    SpawnCar(currentCar, spawnPlacement);

                    // The push runs opposite to the road direction at that node, and the random
                    // spin makes the falling cars tumble.
                    currentCar.Rigidbody.AddForce(-1150.0f * spawnNode.direction, ForceMode.Acceleration);
                    currentCar.Rigidbody.AddRelativeTorque(8f * UnityEngine.Random.onUnitSphere, ForceMode.VelocityChange);
                }
            }

            yield return null;
        }
    }


    /// <summary>
    /// Returns the first pooled car that is not actuated, which is effectively random after the
    /// shuffle at initialization. Returns null when every car is in use.
    /// </summary>
    RRCar ChooseCarToSpawn()
    {
        RRCar currentCarData = null;

        // this find any available cars in the pool and set's them to that
        for (int i = 0; i < pooledCars.Count; i++)
        {
            if (!pooledCars[i].IsCarRRActuated)
            {
                currentCarData = pooledCars[i];
                break;
            }
        }

        numberOfCarsOnTrack++;

        return currentCarData;
    }
    #endregion
}
