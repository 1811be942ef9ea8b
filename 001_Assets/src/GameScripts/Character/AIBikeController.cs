using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;

public class AIBikeController : MonoBehaviour {

    public enum AIType { None, Standard, SitStill, DEBUG_DriveForward, DEBUG_DriveForwardSlow };
    [NonSerialized]
    public AIType aiMode = AIType.Standard;

    public enum AIMeleeDifficulty { NeverAttack, Easy, Normal, Hard, VeryHard, OnlineSuperHard };

    [NonSerialized]
    public RRParticipant.Allegiance aiTeam = RRParticipant.Allegiance.AITeamOne;

    [NonSerialized]
    public bool hasPowershield;

    private static List<AIBikeController> allInstances = new List<AIBikeController>();
    private static ReadOnlyCollection<AIBikeController> allInstancesRO;
    public static   ReadOnlyCollection<AIBikeController> AllInstances {
        get {
            if (allInstancesRO == null)
                allInstancesRO = allInstances.AsReadOnly();
            return allInstancesRO;
        }
    }

    [PDHeader("Debug")]
    [Tooltip("this will be used to display the current AI algorithm that is running.")]
    public GameObject DEBUG_TextMeshPrefab;
    public bool DEBUG_ForwardSensory; // public to avoid 'unused variable' warning. Testing purposes only.
    public bool DEBUG_DrawHorizontalRays;
    public bool DEBUG_IsMagneting;
    public bool DEBUG_Collisions; // used when going off road
    public bool DEBUG_CollisionDumpLogs; // used when going off road
    private const byte NumFramesBetweenUpdates = 11;
    private const float kickRange = 2f;
    private static byte nextUpdateOffset;
    private int numFramesUntilUpdate;
    private static int numForcedUpdatesDueToObstacles;
    private static float lastForcedUpdateReset;

    [PDHeader("Debug - speed calculator")]
    public bool DEBUG_runningStayNearPlayerRoutine;
    public bool DEBUG_withinGasPedalMagnetingDistanceOfTarget;
    public bool DEBUG_gasPedalMagneting;
    public float DEBUG_actualForwardSpeed;
    public float DEBUG_actualGasPedal;
    public float DEBUG_speedWithRubberBandingButNoModifiers;
    public float DEBUG_participantSeperationSpeedModifier;
    public float DEBUG_missionPartSpeedAdjust;
    public float DEBUG_difficultyLevelSpeedModifier;
    public float DEBUG_speedTryingToAchieve;
    public float MissionParticipantSpeedAdjustmentModifier = 0f;

    public BikeAIInFrontDetector bikeAiInFrontDetector;
    public BikeAIPipebombDetector pipeBombDetectorScript;
    public NearbyAIBikeDetector nearbyAIBikeDetectorScript;
    private BikeOnBikeColliderScript bikeOnBikeColliderScript;

    [Tooltip("Triggerbox that AI actors use to avoid cars and other obstacles.")]
    public BikeAICollisionAvoidance collisionAvoidanceTriggerBox;

    [Tooltip("The main script that controls our bike movements.")]
    public RRBike bikeScript;

    private Transform bikeTransform;
    public Transform currentDestination;

    public MeleeAndHeadturnRangeDetectionScript meleeRangeDetectionScript;

    [HideInInspector]
    public BikeScriptAI bikeScriptAI = null;

    public bool IsAIInKickingZone = false;
    public bool IsAIInFloatingZone = false;
    public float AIFloatZoneMaxFallSpeed = -1f;
    public bool IsAIInStayOnRoadZone = false;
    public float HorizontalSpaceToKeepBetweenAI = 3f;
    public float VerticalSpaceToKeepBetweenAI = 5f;
    public List<AIBikeController> AIbikesMagnetingMe = new List<AIBikeController>();
    public float roadRadius;  //this is how close we want to stay to the middle of the road.
    public GameObject CombatObject;
    public float percentChanceToDeflectAttack;
    public float percentChanceToDodgeAttack;
    public float percentChanceToKick;
    public float percentChanceZoneKick;
    public MeleeWeaponBase bestMeleeWeapon;

    public Vector3 roadNodeBehindBikeRouteRiderWillTake;
    public int roadNodeBehindBikeIndexRouteRiderWillTake;
    public Vector3 roadNodeInFrontOfBikeRouteRiderWillTake;
    public int roadNodeInFrontOfBikeIndexRouteRiderWillTake;
    public float turnAmountTouchingAnotherBiker;
    public float turnAmountDueToObstacles;
    public float strafeAmountTouchingAnotherBiker;
    public float strafeAmountDueToObstacles;
    public float currentForwardSpeed;

        public RRActor Actor { get; private set; }
        public DallaLia.GameplayWritableProvider InputWriter { get; private set; }
        public int currentLookAheadIndex;
        public float currentLookAheadDistanceDebug;
        public Vector2 unitVecTowardTarget;

        public float strafeAmount;
        public float turnAmount;

        public CurrentAIDrivingAlgorithm lastActiveDrivingAlgorithm = CurrentAIDrivingAlgorithm.None;

    [PDHeader("Other")]
    public CurrentAIDrivingAlgorithm activeDrivingAlgorithm = CurrentAIDrivingAlgorithm.None;

    /// <summary>
    /// this is used for raycasts that look to see if there are obstacles in the way of our bike, both in front, and to our left and right. We try to avoid these.
    /// </summary>
    [Tooltip("This is used for raycasts that look to see if there are obstacles in the way of our bike, both in front, and to our left and right. We try to avoid these.")]
    public LayerMask ObstacleAndMeleeAndShootableLayers;

    /// <summary>
    /// Things we want the rider to avoid
    /// </summary>
    [Tooltip("Things we want the rider to avoid")]
    public LayerMask ObstacleLayer;

    public bool[] forwardLeftSensory;

    public bool[] forwardRightSensory;

    public bool forwardSensory;

    public bool applyRubberbanding;

    public bool inNitroZone;

    public bool isMagnetingATarget;

    public bool WeAreTheTargetOfAMagnet;

    public Transform targetBikeTransformWeAreMagneting;

    public RRParticipant targetParticipantWeAreMagneting;

    public bool NeverMagnet;

    public bool dontMagnetAllies;

    public float maxDriveableRoadRadius;

    private bool justDisarmed;

    //indicates we have a pipe bomb in our inventory
    private bool doWeHaveADroppableWeapon;

    public bool IsMeleeWeaponSelected { get; private set; }
    public bool IsDroppableExplosiveWeaponSelected { get; private set; }

    private AIDataContainer aiData;
    private AIDrivingSpeedCalculator aiDrivingSpeedCalculator;

    private int targetLaneIndex;
    private float randomLaneOffset;
    private float timeSinceStartedRunning;
    private float timeToWaitForFirstLaneChange;
    private int targetExtendedLaneIndex;
    private int lastTargetExtendedLaneIndex;
    private float timeSinceLastLaneSwitch;
    private float timeBetweenLaneSwitches;
    private bool wasAvoidingObstaclesLastFrame;
    private bool drawDebugRays;
    public float turnAmountDebug;

    /// <summary>
    /// Allows us to "look ahead" some extra distance down the road for calculations. Useful so that AI can begin turning before a major road turn occurs,
    /// instead of right at it or shortly before it, which would be unrealistic for an experienced driver.
    /// </summary>
    private float lookAheadCoefficient;

    #region cached objects

    //world objects
    public Vector3 targetPositionForDriveOnPath = Vector3.zero;
    private Vector3 forwardDirection = Vector3.zero;
    private Vector3 currentPosition;
    private int currentFurtherLookAheadIndex;
    public Vector3 debugTargetPositionForDriveOnPath = Vector3.zero;
    public Vector3 debugOldPositionForDriveOnPath = Vector3.zero;
    private Vector3 directionTo4thRoadNodeAheadRouteRiderWillTake = Vector3.one;
    public ForwardRayCastResults forwardRayCastResults;

    //road
    public bool IsDrivingOnAlternateRoute { get; private set; }
    public float traceDistance;

    public float timeToCollide; //the amount of time till we are going to collide with a car that is in front of us
    public Vector3 bikeVelocity; //the velocity vector of the bike
    private float velocityInXDirectionBetweenBikes; //this is the velocity in the x direction of the car minus bike so we can judge whether or not our car is about to hit the car in front of us

    private Vector3 roadNormal; //this will be set every frame. It is the normal to the direction the road is headed.
    public Vector3 directionToRoadCenterRouteRiderWillTake;
    public float distanceFromCenterOfRoadRouteRiderWillTake;
    public bool toRightOfRoadRouteRiderWillTake;

    public Vector3 directionToRoadCenter;
    public Vector3 directionToRightOfRoadCenter;
    public float distanceFromCenterOfRoad;
    public float distanceFromRightOfRoad;
    public bool toRightOfRoad;
    public float distanceFromCenterOfRoadForDrivingOnPath;

    private Vector3 leftVectorRelativeToBikeHeading; // the direction of road player's bike is heading
    public Vector3 leftVectorRelativeToNextRoadNode;
    public Vector3 leftVectorRelativeToNextRoadNodeRouteRiderWillTake;
    private RaycastHit leftRelativeToRoadRayCastResultsFront;
    private RaycastHit leftRelativeToRoadRayCastResultsBack;
    private RaycastHit rightRelativeToRoadRayCastResultsFront;
    private RaycastHit rightRelativeToRoadRayCastResultsBack;
    private bool leftRelativeToRoadWasHit;
    private bool rightRelativeToRoadWasHit;
    private float forwardRaytraceSpacing;
    private float differenceOfHorizontalDirectionOfCarAndBiker;

    public bool isInMeleeCombat;
    public bool isAnObstacleInFrontOfUs;

    public List<Transform> raytracedPossibleCollisionTransforms;

    public bool amICloseToTheFinishLine;

    public float forceSumForBikePushoffDuringFixedUpdate;

    public float bikeWidth;
    public float GasPedalOffsetForRacersAndStayInFrontOfPlayerAIs;
    #endregion

    public bool StayInLane = false;
    #region Ride Config Overrides
    [NonSerialized]
    public RRParticipant stayNearThisTarget = null;

    [NonSerialized]
    public int numberOfRoadNodesToStayNearTarget;
    #endregion

    [NonSerialized]
    public RoadData roadData;
    [HideInInspector]
    public TextMesh textMeshToShowAIState;
    [HideInInspector]
    public string textToShowAIStateFromAIBikeController;

    private float collisionDistanceSquaredForSameDirectionTraffic = 400f;

    private void Awake()
    {
        enabled &= IsBikeAIRRActuated;
        timeIntervalForChoosingSpacingNextToPlayer = UnityEngine.Random.Range(0f, 5f);
    }

    private void Update()
    {
        if (bikeScript.IsKnockedOffBike || !Actor.HealthTracker.isAlive || Actor.currentCapabilityState == RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER)
            return;

        timeSinceLastLaneSwitch += Time.deltaTime;

        if (Time.realtimeSinceStartup != lastForcedUpdateReset)
        {
            lastForcedUpdateReset = Time.realtimeSinceStartup;
            numForcedUpdatesDueToObstacles = 0;
        }

        if (changeLaneSoonAfterSpawn && !RRScene.ImminentDeath.IsCurrent() && !RRScene.FullSpectrumHighway.IsCurrent())
        {
            timeSinceStartedRunning += Time.deltaTime;
            if (timeSinceStartedRunning > timeToWaitForFirstLaneChange)
            {
                changeLaneSoonAfterSpawn = false;
                RandomizeLaneIndex();
                if (bikeScriptAI != null)
                {
                    bikeScriptAI.timeSinceLaneChange = 0f;
                }
            }
        }

        bool forceUpdate = isAnObstacleInFrontOfUs && ++numForcedUpdatesDueToObstacles < 3;
        UpdateBikeControls(forceUpdate);
    }

    public bool IsBikeAIRRInitialized { get; private set; }
    public void RRInitializeBikeAI(RRActor actor)
    {
        if (IsBikeAIRRInitialized) return;

        Actor = actor;
        InputWriter = actor.ActorController.AIInputWriter;

        bikeOnBikeColliderScript = actor.UnchangingElements.bikeOnBikeCollideScript;

        if (pipeBombDetectorScript != null)
            pipeBombDetectorScript.actor = actor;
        else
            Debug.LogErrorFormat(this, "AI is missing its BikeAIPipebombDetector. Something is very wrong.\nActor: '{0}'", Actor.name);

        //since there are ~25 AIs running a lot of logic routines every frame, we stagger them to reduce their computation load during any one frame.
        numFramesUntilUpdate = nextUpdateOffset;
        nextUpdateOffset++;
        if (nextUpdateOffset == NumFramesBetweenUpdates)
            nextUpdateOffset = 0;

        aiTeam = Actor.allegiance;
        hasPowershield = Actor.actorStats.hasPowerShield;

        //AI specific
        aiMode = Actor.actorAISettings.debugAIMode;
        percentChanceToDeflectAttack = Actor.actorAISettings.chanceToDeflectAttackPerHitPercent.Length > 0 ? Actor.actorAISettings.chanceToDeflectAttackPerHitPercent[0] : 0f;
        percentChanceToKick = Actor.actorAISettings.percentChanceToKick;
        percentChanceZoneKick = Actor.actorAISettings.percentChanceZoneKick;
        stayNearThisTarget = Actor.actorAISettings.StayNearThisTarget;
        numberOfRoadNodesToStayNearTarget = Actor.actorAISettings.NumberOfRoadNodesToStayNearTarget;
        StayInLane = Actor.actorAISettings.StayInLane;

        if (Actor.isAutopilotPlayer)
        {
            aiMode = AIType.Standard;
        }
        else if (aiMode != AIType.None && Actor.IsPlayer)
        {
            Debug.LogWarningFormat(this, "AIType a player actor is set to something other than None. Forcing to 'None'\nActor: '{0}'", Actor.name);
            aiMode = AIType.None;
        }
        else if (aiMode == AIType.None && !Actor.IsPlayer)
        {
            Debug.LogWarningFormat(this, "AI actor has AIType.None.\nActor: '{0}'", Actor.name);
        }

        allInstances.Add(this);
        IsBikeAIRRInitialized = true;
    }
    public void RRTeardownBikeAI()
    {
        if (!IsBikeAIRRInitialized) return;

        allInstances.Remove(this);
        IsBikeAIRRInitialized = false;
    }
    public static void ClearAllInstances()
    {
        allInstances.Clear();
    }

    public bool IsBikeAIRRInitializedForGameplay { get; private set; }
    public bool RRInitializeBikeAIForGameplay()
    {
        if (IsBikeAIRRInitializedForGameplay) return true;
        if (OnlineMultiplayerController.onlineModeOn) return false;

        if (!Actor.IsPlayer)
        {
            meleeRangeDetectionScript.currentMeleeDifficulty = RRGameMode.Current.CurrentMission.AIBikeMeleeDifficulty;
        }

        aiData = Manager<RROverseer>.Instance.AIData;
        if (currentDestination != null)
        {
                //Used in the debug mode only, for pathing purposes
                if (DEBUG_Collisions || RRDebug.ShowBikeAIPathing)
                {
                    currentDestination.transform.parent = null;
                    currentDestination.GetComponent<Renderer>().enabled = true;
                }
        }
        //Clear the list.  Sometimes it has references of actors that were placed in here during unit tests.
        bikeOnBikeTransformsInsideDistanceTrigger.Clear();
        forwardRayCastResults = new ForwardRayCastResults();
        bikeTransform = bikeScript.transform;
        currentPosition = bikeScript.Rigidbody.position;

        RRSceneManager sceneManager = RRSceneManager.Instance;
        RRMission.AltRouteUseType altRouteUseType = RRGameMode.Current.CurrentMission.AlternateRouteUse;

        if (Actor.actorAISettings.OverrideAlternatePathSetting)
        {
            altRouteUseType = Actor.actorAISettings.AlternatePathOverride;
        }

        if (Actor.IsPlayer)
        {
            if (Actor.isAutopilotPlayer)
            {
                IsDrivingOnAlternateRoute = false;
                roadData = sceneManager.mainRoad;
            }
            else
            {
                roadData = sceneManager.mainRoadWithAltPaths;
            }
        }
        else
        {
            switch (altRouteUseType)
            {
                case RRMission.AltRouteUseType.AlwaysUseMainRoute:
                    IsDrivingOnAlternateRoute = false;
                    roadData = sceneManager.mainRoad;
                    break;
                case RRMission.AltRouteUseType.AlwaysUseAltRoute:
                    IsDrivingOnAlternateRoute = true;
                    roadData = sceneManager.mainRoadWithAltPaths;
                    break;
                case RRMission.AltRouteUseType.UseAltRouteHalfTheTime:
                    if (UnityEngine.Random.value > 0.5f || Actor.IsPlayer)
                    {
                        IsDrivingOnAlternateRoute = true;
                        roadData = sceneManager.mainRoadWithAltPaths;
                    }
                    else
                    {
                        IsDrivingOnAlternateRoute = false;
                        roadData = sceneManager.mainRoad;
                    }
                    break;
                default:
                    PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1]", altRouteUseType.GetType(), altRouteUseType);
                    break;
            }
        }

        initializeExtendedLaneOffsets();

        maxDriveableRoadRadius = sceneManager.mainRoad.baseRoadWidth - 2f;
        bikeWidth = 0.48f;
        IsBikeAIRRInitializedForGameplay = true;

        DetermineRoadNodesInFrontAndBehindActor(SearchRadius.All);
        DetermineRoadNodesInFrontAndBehindActorAltPath(SearchRadius.All);
        InitializeTargetLaneIndex();

        return true;
    }
    public bool RRTeardownBikeAIForGameplay()
    {
        if (!IsBikeAIRRInitializedForGameplay) return true;

        roadData = null;

        IsBikeAIRRInitializedForGameplay = false;
        return true;
    }

    public bool IsBikeAIRRActuated { get; private set; }
    public void RRActuateBikeAI()
    {
        if (IsBikeAIRRActuated) return;

        if (OnlineMultiplayerController.onlineModeOn)
        {
            meleeRangeDetectionScript.Online_SetAIDataContainerReference();
            return;
        }


        aiDrivingSpeedCalculator = new AIDrivingSpeedCalculator(Actor, MissionParticipantSpeedAdjustmentModifier, this);
        if (!Actor.IsPlayer)
        {
            meleeRangeDetectionScript.RRActuate();
        }
        if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
        {
            dontMagnetAllies = true;
        }
        enabled = true;
        IsBikeAIRRActuated = true;
    }
    public void RRDeactuateBikeAI()
    {
        if (!IsBikeAIRRActuated) return;

        aiDrivingSpeedCalculator.RRDeactuate();
        aiDrivingSpeedCalculator = null;

        if (!Actor.IsPlayer)
        {
            meleeRangeDetectionScript.RRDeactuate();
        }
        nearbyAIBikeDetectorScript.RRDeactuate();
        enabled = false;
        IsBikeAIRRActuated = false;
    }


    public enum SearchRadius { Nearby, Extended, All }

    public void RecalculateRoadRadius(float newRadius, bool force)
    {
        //Do not allow the main road to change the road radius.
        if (IsDrivingOnAlternateRoute || force)
        {
            maxDriveableRoadRadius = newRadius;
        }
    }


    // Determines the two nodes on the road that we are between.
    // These are used to see if there are things in the way of our bike.
        public void DetermineRoadNodesInFrontAndBehindActorAltPath(SearchRadius searchRadius)
        {
            if (!IsBikeAIRRInitializedForGameplay) return;

            // Only need to check if we're driving on the alternate path.
            if (!IsDrivingOnAlternateRoute && !Actor.IsPlayer)
            {
                return;
            }


            RoadNode[] roadNodes = roadData.nodes;
            int searchStartIndex, searchEndIndex;
            switch (searchRadius) {
                case SearchRadius.Nearby: // Searching for obstacles
                    // We start searching from our last known closest node.
                    searchStartIndex = Mathf.Clamp(roadNodeBehindBikeIndexRouteRiderWillTake - 3, 0, roadNodes.Length - 2);

                    // We search up to some distance ahead.
                    searchEndIndex = Mathf.Clamp(roadNodeInFrontOfBikeIndexRouteRiderWillTake + 3, 0, roadNodes.Length - 2);
                    break;
                case SearchRadius.Extended: // Searching for obstacles
                    // We start searching from our last known closest node.
                    searchStartIndex = Mathf.Clamp(roadNodeBehindBikeIndexRouteRiderWillTake - 25, 0, roadNodes.Length - 2);
                    // We search up to some distance ahead.
                    searchEndIndex = Mathf.Clamp(roadNodeInFrontOfBikeIndexRouteRiderWillTake + 25, 0, roadNodes.Length - 2);
                    break;
                case SearchRadius.All:
                    searchStartIndex = 0;
                    searchEndIndex = roadNodes.Length - 2;
                    break;
                default:
                    PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", searchRadius.GetType(), searchRadius);
                    searchStartIndex = 0;
                    searchEndIndex = roadNodes.Length - 2;
                    break;
            }
            if (searchStartIndex == searchEndIndex) {
                return;
            }
            if (searchStartIndex > searchEndIndex) {
                int temp = searchStartIndex;
                searchStartIndex = searchEndIndex;
                searchEndIndex = temp;
            }

            int closestIndex = RRUtility.FindClosestRoadNode(currentPosition, roadNodes, searchStartIndex, searchEndIndex);

            bool didFindNode = false;
            bool didFindNodeBehindUs = false;
            int lastCheckedIndex = 0;

            int minIndex = Mathf.Max(closestIndex - 1, 0);
            int maxIndex = Mathf.Min(closestIndex + 1, roadNodes.Length - 1);

            for (int i = minIndex; i <= maxIndex; i++) {
                lastCheckedIndex = i;
                RoadNode node = roadNodes[i];
                // check to see if this node is in front of us or behind us by using the angle between the unit vector of our forward direction and the vector that represents
                // the distance from our bike to the node. If the angle is greater than 90 degrees, the node is behind us.
                if (Vector3.Angle(forwardDirection, node.position - currentPosition) > 90f) {
                    if (didFindNodeBehindUs)
                        continue;
                    roadNodeBehindBikeIndexRouteRiderWillTake = node.index;
                    roadNodeBehindBikeRouteRiderWillTake = node.position;
                    didFindNodeBehindUs = true;
                } else {
                    if (didFindNode)
                        continue;
                    roadNodeInFrontOfBikeIndexRouteRiderWillTake = node.index;
                    roadNodeInFrontOfBikeRouteRiderWillTake = node.position;
                    didFindNode = true;
                }
                if (didFindNode && didFindNodeBehindUs)
                    break;
            }

            // Found all of our road nodes?
            if (!didFindNode) {
                if (!didFindNodeBehindUs) {
                    roadNodeInFrontOfBikeIndexRouteRiderWillTake = roadNodes[lastCheckedIndex].index;
                    roadNodeInFrontOfBikeRouteRiderWillTake = roadNodes[lastCheckedIndex].position;
                } else {
                    int roadNodeToForceInFront = Mathf.Clamp(roadNodeBehindBikeIndexRouteRiderWillTake + 1, 0, roadNodes.Length - 1);
                    roadNodeInFrontOfBikeIndexRouteRiderWillTake = roadNodes[roadNodeToForceInFront].index;
                    roadNodeInFrontOfBikeRouteRiderWillTake = roadNodes[roadNodeToForceInFront].position;
                }
            }

            if (!didFindNodeBehindUs) {
                if (!didFindNode) {
                    roadNodeBehindBikeIndexRouteRiderWillTake = roadNodes[lastCheckedIndex].index;
                    roadNodeBehindBikeRouteRiderWillTake = roadNodes[lastCheckedIndex].position;
                } else {
                    int roadNodeToForceBehind = Mathf.Clamp(roadNodeInFrontOfBikeIndexRouteRiderWillTake - 1, 0, roadNodes.Length - 1);
                    roadNodeBehindBikeIndexRouteRiderWillTake = roadNodes[roadNodeToForceBehind].index;
                    roadNodeBehindBikeRouteRiderWillTake = roadNodes[roadNodeToForceBehind].position;
                }
            }

            // Prevent us from overflowing backwards
            if (roadNodeBehindBikeIndexRouteRiderWillTake == 0 && roadNodeInFrontOfBikeIndexRouteRiderWillTake == 0) {
                roadNodeInFrontOfBikeIndexRouteRiderWillTake = 1;
                roadNodeInFrontOfBikeRouteRiderWillTake = roadNodes[1].position;
            }


            // Updating the debug trace end location helper
            Vector3 directionStartToEnd = (roadNodeInFrontOfBikeRouteRiderWillTake - roadNodeBehindBikeRouteRiderWillTake).normalized;
            Vector3 normal = roadData.nodes[roadNodeInFrontOfBikeIndexRouteRiderWillTake].normal;
            leftVectorRelativeToNextRoadNodeRouteRiderWillTake = Vector3.Cross(directionStartToEnd, normal).normalized;

            UpdateBikeOnRoadLocationRouteRiderWillTake();
        }

        public void DetermineRoadNodesInFrontAndBehindActor(SearchRadius searchRadius)
        {
            if (!IsBikeAIRRInitializedForGameplay) return;

            lastPosition = currentPosition;
            currentPosition = bikeScript.Rigidbody.position;
            currentForwardSpeed = bikeScript.ForwardSpeed;
            forwardDirection = bikeScript.bikeTransformForward;

            RoadNode[] roadNodes = RRSceneManager.Instance.mainRoad.nodes;

            Vector3 normalInLocalSpace = bikeScript.LocalNormal;
            roadNormal = bikeScript.transform.TransformDirection(normalInLocalSpace.x, normalInLocalSpace.y, 0);

            int searchStartIndex, searchEndIndex;
            switch (searchRadius) {
                case SearchRadius.Nearby: // Searching for obstacles
                    // We start searching from our last known closest node.
                    searchStartIndex = Mathf.Clamp(Actor.RoadPosition.PrevNodeIndex - 3, 0, roadNodes.Length - 2);

                    // We search up to some distance ahead.
                    searchEndIndex = Mathf.Clamp(Actor.RoadPosition.NextNodeIndex + 3, 0, roadNodes.Length - 2);
                    break;
                case SearchRadius.Extended: // Searching for obstacles
                    // We start searching from our last known closest node.
                    searchStartIndex = Mathf.Clamp(Actor.RoadPosition.PrevNodeIndex - 25, 0, roadNodes.Length - 2);

                    // We search up to some distance ahead.
                    searchEndIndex = Mathf.Clamp(Actor.RoadPosition.NextNodeIndex + 25, 0, roadNodes.Length - 2);
                    break;
                case SearchRadius.All:
                    searchStartIndex = 0;
                    searchEndIndex = roadNodes.Length - 2;
                    break;
                default:
                    PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", searchRadius.GetType(), searchRadius);
                    searchStartIndex = 0;
                    searchEndIndex = roadNodes.Length - 2;
                    break;
            }
            if (searchStartIndex == searchEndIndex) {
                return;
            }
            if (searchStartIndex > searchEndIndex) {
                int temp = searchStartIndex;
                searchStartIndex = searchEndIndex;
                searchEndIndex = temp;
            }

            int closestIndex = RRUtility.FindClosestRoadNode(currentPosition, roadNodes, searchStartIndex, searchEndIndex);

            Actor.RoadPosition.UpdatePosition(currentPosition, forwardDirection, closestIndex, true, this);

            //Add because reference was null.
            leftVectorRelativeToNextRoadNode = Vector3.Cross(Actor.RoadPosition.RoadDirection, roadNormal).normalized;

            UpdateBikeOnRoadLocation();
        }


        public void BreakAllMagnetLinks()
        {
            DEBUG_IsMagneting = false;
            isMagnetingATarget = false;
            WeAreTheTargetOfAMagnet = false;

            foreach (AIBikeController anAI in AIbikesMagnetingMe)
            {
                anAI.isMagnetingATarget = false;
                anAI.targetBikeTransformWeAreMagneting = null;
                anAI.DEBUG_IsMagneting = false;
            }

            AIbikesMagnetingMe.Clear();

            if (targetBikeTransformWeAreMagneting != null)
            {
                AIBikeController aiBikeController = targetBikeTransformWeAreMagneting.GetComponent<RRActorUnchangingElements>().myAIBikeController;
                aiBikeController.WeAreTheTargetOfAMagnet = false;
                aiBikeController.DEBUG_IsMagneting = false;

                if (aiBikeController.AIbikesMagnetingMe.Contains(this))
                {
                    aiBikeController.AIbikesMagnetingMe.Remove(this);
                }
                targetBikeTransformWeAreMagneting = null;
                targetParticipantWeAreMagneting = null;
            }
        }


        public IEnumerator WeWereJustDisarmed()
        {
            justDisarmed = true;
            IsMeleeWeaponSelected = false;

            yield return new WaitForSeconds(5.0f);

            justDisarmed = false;
        }

        public void UpdateBikeControls(bool force = false)
        {

            bool updateRoadLookAheadsInExtendedSearchMode = bikeScript.FrontWheelState == RRBike.WheelStates.ON_BUMPY_TERRAIN_SURFACE;
            SearchRadius lookAheadSearchOffset = SearchRadius.Nearby;
            if (updateRoadLookAheadsInExtendedSearchMode) {
                if (Actor.IsPlayer)
                    lookAheadSearchOffset = SearchRadius.All;
                else
                    lookAheadSearchOffset = SearchRadius.Extended;
            }

            DetermineRoadNodesInFrontAndBehindActor(lookAheadSearchOffset);
            DetermineRoadNodesInFrontAndBehindActorAltPath(lookAheadSearchOffset);

            if (!force) {
                if (--numFramesUntilUpdate > 0) {
                    return;
                }
            }

            if (numFramesUntilUpdate == 0) {
                numFramesUntilUpdate = NumFramesBetweenUpdates;
            }

            isAnObstacleInFrontOfUs = false;

            //loops waiting for the bike to be spawned.
            if (!bikeTransform)
                return;

            if (aiMode == AIType.SitStill) {
                return;
            }

            if (aiMode == AIType.DEBUG_DriveForward) {
                InputWriter.Gas.Value = 0.7f;
                return;
            }

            if (aiMode == AIType.DEBUG_DriveForwardSlow) {
                InputWriter.Gas.Value = 0.1f;
                return;
            }

            currentForwardSpeed = bikeScript.ForwardSpeed;

            if (!Actor.IsPlayerControlled) {
                bikeScript.bikeScriptAI.allowReverse = false;
                var gasReverse = aiDrivingSpeedCalculator.GetReverseGasPedalIfStuck();
                if (gasReverse < 0) {
                    //Use this case rarely.  Instead, put the player back on track.
                    if (Actor.IsPlayer || RRGameMode.Current.Players[0].actor.RoadPosition.PrevNodeIndex - 20 > roadNodeInFrontOfBikeIndexRouteRiderWillTake) {
                        bikeScript.PutThisBikerBackOnTheTrack(false);
                        aiDrivingSpeedCalculator.ResetStuck();
                    } else {
                        // when we get stuck behind other AIs we don't want to reset
                        // our position to the track, otherwise this leads to us
                        // warping all over the track. Instead, let's allow a few
                        // "moonwalk" frames to un-stick ourselves.
                        InputWriter.Gas.Value = gasReverse;
                        bikeScript.bikeScriptAI.allowReverse = true;
                    }
                    return;
                }
            }

            if (!Actor.ActorController.AllowInput) {
                return;
            }


            CheckForAIWeapons();
            if (bikeScriptAI != null) {
                bikeScriptAI.turningFactorOneToNegativeOne = 0f;
                bikeScriptAI.strafingFactorOneToNegativeOne = 0f;
            }

            if (InputWriter != null) {
                InputWriter.Brake.Value = 0f;
            }


            // for smooth turning.
            if (turnAmount > 0f) {
                turnAmount -= 0.2f;
            } else if (turnAmount < 0f) {
                turnAmount += 0.2f;
            }
            if (Math.Abs(turnAmount) < .21f) {
                turnAmount = 0f;
            }
            turnAmountDueToObstacles = 0f;
            turnAmountTouchingAnotherBiker = 0f;

            strafeAmount = 0f;
            strafeAmountDueToObstacles = 0f;
            strafeAmountTouchingAnotherBiker = 0f;

            targetPositionForDriveOnPath = Vector3.zero;

            if ((lastPosition - currentPosition).sqrMagnitude > 60.0f * 60.0f) {
                DetermineRoadNodesInFrontAndBehindActor(AIBikeController.SearchRadius.All);
                DetermineRoadNodesInFrontAndBehindActorAltPath(AIBikeController.SearchRadius.All);
            }

            //AI Steering Behaviors
            if (!Actor.IsPlayerControlled) {
                // we want to do obstacle avoidance first and foremost, so that we will
                // never try to hit an obstacle when we're trying to do any other path
                // when necessary.
                AvoidObstacles();
                float absoluteTurnAmountDuetoObstacles = Mathf.Abs(turnAmountDueToObstacles);
                if (absoluteTurnAmountDuetoObstacles > 0.05f) {
                    turnAmount = turnAmountDueToObstacles;
                    strafeAmount = turnAmountDueToObstacles;
                    activeDrivingAlgorithm = CurrentAIDrivingAlgorithm.AvoidingObstacles;
                } else {
                    activeDrivingAlgorithm = DriveOnPath();
                }

                if (bikeScript.isWithin200UnitsOfPlayerOrAlly && bikeScriptAI.nearestPlayerOrAllyVerticalDistance < 8f && activeDrivingAlgorithm != CurrentAIDrivingAlgorithm.AvoidingObstacles && ShouldWeSwitchAIToMeleeState() && distanceFromCenterOfRoad < maxDriveableRoadRadius + 4)
                {
                    if (IsAIInStayOnRoadZone || IsAIInKickingZone) {
                        if (distanceFromCenterOfRoad < maxDriveableRoadRadius - 1f && !RRScene.ImminentDeath.IsCurrent() && !RRScene.FullSpectrumHighway.IsCurrent()) {
                            activeDrivingAlgorithm = CurrentAIDrivingAlgorithm.Combat;
                        }
                    } else if (!RRScene.ImminentDeath.IsCurrent() && !RRScene.FullSpectrumHighway.IsCurrent()) {
                        activeDrivingAlgorithm = CurrentAIDrivingAlgorithm.Combat;
                    }
                }

                if (activeDrivingAlgorithm == CurrentAIDrivingAlgorithm.Combat) {
                    DriveOnPath(true);
                }

                if (currentForwardSpeed > 60f && IsHardTurnOnAlternatePath()) {
                    InputWriter.Gas.Value = 0f;
                } else {
                    if (!SpeedUpIfEnemyIsBlockingMeFromCombatWithPlayer() && !SlowDownIfEnemyIsBlockingMe()) {
                        InputWriter.Gas.Value = aiDrivingSpeedCalculator.CalculateGasPedal(applyRubberbanding, currentForwardSpeed, 0f);
                        DEBUG_actualGasPedal = InputWriter.Gas.Value;
                    }
                }

                turnAmount = Mathf.Clamp(turnAmount, -2f, 2f);
                strafeAmount = Mathf.Clamp(strafeAmount, -2f, 2f);
                bikeScriptAI.turningFactorOneToNegativeOne = turnAmount;
                bikeScriptAI.strafingFactorOneToNegativeOne = strafeAmount;
                if (currentForwardSpeed < 5f) {
                    InputWriter.Reverse.Value = 0f;
                }
                if (activeDrivingAlgorithm != CurrentAIDrivingAlgorithm.Combat && !RRScene.ImminentDeath.IsCurrent() && !RRScene.FullSpectrumHighway.IsCurrent()) {
                    ChangeLaneIfEnemyIsBlockingMe();
                    if (timeSinceLastLaneSwitch > 9999f) {
                        CheckForLaneSwitch(true);
                    } else {
                        CheckForLaneSwitch();
                    }
                }

            }

            if (forwardRayCastResults.DirectInFrontHit) {
                isAnObstacleInFrontOfUs = true;
            }


            lastActiveDrivingAlgorithm = activeDrivingAlgorithm;
        }

    public int getTargetLaneIndex()
    {
        return targetLaneIndex;
    }

    public void setLastExtendedTargetLaneIndex(int lane)
    {
        lastTargetExtendedLaneIndex = lane;
    }

    public int getExtendedTargetLaneIndex()
    {
        return targetExtendedLaneIndex;
    }
    public void RandomizeLaneIndex()
    {
        //the ai will not choose a lane that is farther left or right if it is already very close to the left or right lane edges... 
        int minLane = targetLaneIndex - 1 > 3 ? 3 : 1;
        int maxLane = ((roadData.NumberOfLanes + 1) - targetLaneIndex) > 4 ? 5 : (roadData.NumberOfLanes + 1);

        float randomGate = UnityEngine.Random.value;
        if (randomGate > 0.6f)
        {
            targetLaneIndex = UnityEngine.Random.Range(minLane, maxLane + 1);
            return;
        }

        List<int> laneIndexesFromPlayersAndAI = new List<int>();
        laneIndexesFromPlayersAndAI.AddRange(Enumerable.Range(minLane, maxLane - minLane + 1));

        if (RRGameMode.Current.CurrentMission.IsMissionParticipant(Actor))
        {
            ReadOnlyCollection<RRParticipant> participants = RRGameMode.Current.CurrentMission.AllParticipants;
            for (int i = 0; i < participants.Count; i++)
            {
                RRParticipant participant = participants[i];
                if (participant is RRActor && !((participant as RRActor).Bike.IsKnockedOffBike))
                    laneIndexesFromPlayersAndAI.Add((participant as RRActor).AIBikeController.targetLaneIndex);
            }
            targetLaneIndex = laneIndexesFromPlayersAndAI.GroupBy(i=>i).OrderBy(grp => grp.Count()).Select(grp => grp.Key).First();
            return;
        }
        else
        {
            for (int i = 0; i < RRActor.AllActuated.Count; i++)
            {
                RRActor actor = RRActor.AllActuated[i];
                if (!actor.Bike.IsKnockedOffBike)
                    //this function gets called potentially when these values have not been reset.
                    laneIndexesFromPlayersAndAI.Add(actor.AIBikeController.targetLaneIndex);
            }
            targetLaneIndex = laneIndexesFromPlayersAndAI.GroupBy(i => i).OrderBy(grp => grp.Count()).Select(grp => grp.Key).First();

            return;
        } 

    }

    private bool IsHardTurnOnAlternatePath()
    {
        if (activeDrivingAlgorithm != CurrentAIDrivingAlgorithm.AvoidingObstacles)
        {
            RoadNode currentRoadNode = roadData.nodes[currentLookAheadIndex];
            if (!currentRoadNode.isOnMainRoad)
            {
                Vector3 vecToTargetPosition = bikeScript.bikeTransform.InverseTransformDirection(targetPositionForDriveOnPath - bikeScript.bikeTransform.position);
                Vector2 unitVecToTargetPosition = new Vector2(vecToTargetPosition.x, vecToTargetPosition.z);
                unitVecToTargetPosition = unitVecToTargetPosition.normalized;
                if (Mathf.Abs(unitVecToTargetPosition.x) > 0.2f)
                {
                    return true;
                }
            }
        }

        return false;
    }
    private bool ChangeLaneIfEnemyIsBlockingMe()
    {
        if (activeDrivingAlgorithm == CurrentAIDrivingAlgorithm.DriveOnPath && bikeScriptAI.timeSinceLaneChange > 1.6f && timeSinceLastLaneSwitch > 1.5f && timeSinceLastLaneSwitch < 100.0f && bikeAiInFrontDetector.AIBikesInRange.Count > 0)
        {
            timeSinceLastLaneSwitch = 9999f;
        }
        return false;
    }
    private bool SlowDownIfEnemyIsBlockingMe()
    {
        if (activeDrivingAlgorithm == CurrentAIDrivingAlgorithm.DriveOnPath)
        {
            if (bikeScriptAI.timeSinceLaneChange > 1.6f)
            {
                return false;
            }
            RaycastHit rightSideHit, leftSideHit;
            Rigidbody rb = bikeScript.Rigidbody;

            Physics.Raycast(new Ray(rb.position + bikeTransform.right * 0.5f + bikeTransform.forward * -1f, bikeTransform.right), out rightSideHit, 2f, (int)aiData.EnemyLayerMask);
            if (RRDebug.ShowBikeAIPathing)
            {
                Debug.DrawRay(rb.position + bikeTransform.right * 0.5f + bikeTransform.forward * -1f, bikeTransform.right * 2f, Color.white, 1f);
            }
            Physics.Raycast(new Ray(rb.position - bikeTransform.right * 0.5f + bikeTransform.forward * -1f, -bikeTransform.right), out leftSideHit, 2f, (int)aiData.EnemyLayerMask);
            if (RRDebug.ShowBikeAIPathing)
            {
                Debug.DrawRay(rb.position - bikeTransform.right * 0.5f + bikeTransform.forward * -1f, -bikeTransform.right * 2f, Color.white, 1f);
            }
            if (rightSideHit.transform != null || leftSideHit.transform != null)
            {
                InputWriter.Gas.Value = 0.3f;
                return true;
            }
        }
        return false;
    }

    private bool SpeedUpIfEnemyIsBlockingMeFromCombatWithPlayer()
    {
        if (activeDrivingAlgorithm == CurrentAIDrivingAlgorithm.Combat)
        {
            Transform targetTransform = targetBikeTransformWeAreMagneting;
            RaycastHit hit;
            Rigidbody rb = bikeScript.Rigidbody;
            if (bikeTransform.InverseTransformDirection(targetTransform.position - currentPosition).x > 0f)
            {
                Physics.Raycast(new Ray(rb.position + bikeTransform.right * 0.5f + bikeTransform.forward * -1f, bikeTransform.right), out hit, 2f, (int)aiData.EnemyLayerMask);
                if (RRDebug.ShowBikeAIPathing)
                {
                    Debug.DrawRay(rb.position + bikeTransform.right * 0.5f + bikeTransform.forward * -1f, bikeTransform.right * 2f, Color.white, 1f);
                }
            }
            else
            {
                Physics.Raycast(new Ray(rb.position - bikeTransform.right * 0.5f + bikeTransform.forward * -1f, -bikeTransform.right), out hit, 2f, (int)aiData.EnemyLayerMask);
                if (RRDebug.ShowBikeAIPathing)
                {
                    Debug.DrawRay(rb.position - bikeTransform.right * 0.5f + bikeTransform.forward * -1f, -bikeTransform.right * 2f, Color.white, 1f);
                }
            }

            if (hit.transform != null && hit.transform != targetBikeTransformWeAreMagneting)
            {
                InputWriter.Gas.Value = 1.5f;
                return true;
            }
        }
        return false;
    }

    private bool firstTimeWeaponCheck = true;
    private void CheckForAIWeapons()
    {
        if (!justDisarmed && !Actor.IsPlayerControlled)
        {
            if (firstTimeWeaponCheck) {
                doWeHaveADroppableWeapon = DoWeHaveADroppableExplosiveWeapon();
                pipeBombDetectorScript.gameObject.SetActive(doWeHaveADroppableWeapon);
                firstTimeWeaponCheck = false;
            }
            WeaponBase currentWeaponSelected = Actor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;
            if (doWeHaveADroppableWeapon)
            {
                if (pipeBombDetectorScript.opponentBikesInRange.Count == 0)
                {//we have droppable weapons in the inventory but none are in range
                    if (!IsMeleeWeaponSelected || currentWeaponSelected == null)
                    {
                        if (SelectBestMeleeWeapon())
                        {
                            IsDroppableExplosiveWeaponSelected = false;
                            IsMeleeWeaponSelected = true;
                        }
                    }
                }
                else//they have droppable weapons in the inventory and some are in range, select one
                {
                    if (!IsDroppableExplosiveWeaponSelected || currentWeaponSelected == null)
                    {
                        if (SelectBestDroppableExplosiveWeapon())
                        {
                            IsMeleeWeaponSelected = false;
                            IsDroppableExplosiveWeaponSelected = true;
                        }
                    }
                }
            }
            else
            {
                //we do not have droppable weapons in the inventory...select our best melee weapon
                if (!IsMeleeWeaponSelected || currentWeaponSelected == null)
                {
                    IsMeleeWeaponSelected = SelectBestMeleeWeapon();
                }
            }
        }
    }

    private void CalculateCurrentLookAheadIndexUsingRoadMarkers() {
        float sqrDistance;
        float forwardSpeed = bikeScript.ForwardSpeed;
        int lookAheadDistance = 6;
        if (forwardSpeed > 60.0f) {
            float maxForwardSpeed = 200.0f;
            if (bikeScriptAI.MaxSpeed > 200.0f) {
                maxForwardSpeed = bikeScriptAI.MaxSpeed;
            }

            if (maxForwardSpeed < forwardSpeed) {
                maxForwardSpeed = forwardSpeed;
            }
            float difference = maxForwardSpeed - forwardSpeed; // Close to zero means we're going super fast
            float totalSpeedZone = maxForwardSpeed - 60.0f;
            float lookAheadMultiplierForSuperFastAIspeed = 0.5f * difference / totalSpeedZone + 0.5f;
            lookAheadMultiplierForSuperFastAIspeed = -lookAheadMultiplierForSuperFastAIspeed + 1.5f;


            lookAheadDistance = Mathf.RoundToInt(12f * lookAheadMultiplierForSuperFastAIspeed);
        }

        if (roadNodeInFrontOfBikeIndexRouteRiderWillTake + lookAheadDistance < roadData.nodes.Length) {
            currentLookAheadIndex = roadNodeInFrontOfBikeIndexRouteRiderWillTake + lookAheadDistance;
            sqrDistance = (currentPosition - roadData.nodes[roadNodeInFrontOfBikeIndexRouteRiderWillTake + lookAheadDistance].position).sqrMagnitude;
        } else {
            currentLookAheadIndex = roadNodeInFrontOfBikeIndexRouteRiderWillTake;
            sqrDistance = (currentPosition - roadNodeInFrontOfBikeRouteRiderWillTake).sqrMagnitude;
        }

        if(currentLookAheadIndex + 3 < roadData.nodes.Length)
        {
            currentFurtherLookAheadIndex = currentLookAheadIndex + 3;
        }
        else
        {
            currentFurtherLookAheadIndex = currentLookAheadIndex;
        }

        while (sqrDistance < 30.0f * 30.0f) {
                if (currentLookAheadIndex == roadData.nodes.Length - 1) {
                    break;
                }
                currentLookAheadIndex++;
                sqrDistance = (currentPosition - roadData.nodes[currentLookAheadIndex].position).sqrMagnitude;
            }
    }

    private bool DoWeHaveADroppableExplosiveWeapon()
    {
        WeaponBase[] allWeaponsInInventory = Actor.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory;
        for (int i = 0; i < allWeaponsInInventory.Length; i++) 
        {
            DroppableExplosiveWeapon dew = allWeaponsInInventory[i] as DroppableExplosiveWeapon;
            if (dew != null)
            {
                pipeBombDetectorScript.aiFuseCombatController = allWeaponsInInventory[i].GetComponent<AIPipeBombCombatController>();
                return true;
            }
        }                
        return false;
    }
    private bool SelectBestDroppableExplosiveWeapon()
    {
        int droppableExplosiveWeaponCounter = 0;
        bool foundDroppableExplosiveWeapon = false;
        WeaponBase[] allWeaponsInInventory = Actor.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory;
        for (int i = 0; i < allWeaponsInInventory.Length; i++) 
        {
            DroppableExplosiveWeapon dew = allWeaponsInInventory[i] as DroppableExplosiveWeapon;
            if (dew != null)
            {
                foundDroppableExplosiveWeapon = true;
                break;
            }
            droppableExplosiveWeaponCounter++;
        }

        if (!foundDroppableExplosiveWeapon)
        {
            pipeBombDetectorScript.StopAllCoroutines();
            pipeBombDetectorScript.gameObject.SetActive(false);
            return false;
        }

        if (droppableExplosiveWeaponCounter == 0)
        {
            InputWriter.SelectWeaponLeft.PressAndRelease();
        }
        else if (droppableExplosiveWeaponCounter == 1)
        {
            InputWriter.SelectWeaponUp.PressAndRelease();
        }
        else if (droppableExplosiveWeaponCounter == 2)
        {
            InputWriter.SelectWeaponRight.PressAndRelease();
        }
        return true;
    }

    private bool SelectBestMeleeWeapon()
    {
        bestMeleeWeapon = null;
        int counter = 0;
        int bestMeleeWeaponIndex = 0;
        foreach (WeaponBase weaponBase in Actor.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory)
        {
            if (weaponBase != null)
            {
                MeleeWeaponBase mwBase = weaponBase.GetComponent<MeleeWeaponBase>();
                if (mwBase != null)
                {
                    if (bestMeleeWeapon == null)
                    {
                        bestMeleeWeapon = mwBase;
                        bestMeleeWeaponIndex = counter;
                    }
                    else
                    {
                        SwingableMeleeWeapon oldW = (bestMeleeWeapon as SwingableMeleeWeapon);
                        SwingableMeleeWeapon newW = mwBase as SwingableMeleeWeapon;
                        if(oldW != null && newW != null)
                        {
                            if (oldW.WeaponBaseAttackDamagePtsForAI < newW.WeaponBaseAttackDamagePtsForAI)
                            {
                                bestMeleeWeapon = mwBase;
                                bestMeleeWeaponIndex = counter;
                            }
                        }
                    }
                }
            }
            counter++;
        }
        if (bestMeleeWeapon == null)
        {
            return false;
        }

        if (bestMeleeWeaponIndex == 0)
        {
            InputWriter.SelectWeaponLeft.PressAndRelease();
        }
        else if (bestMeleeWeaponIndex == 1)
        {
            InputWriter.SelectWeaponUp.PressAndRelease();
        }
        else if (bestMeleeWeaponIndex == 2)
        {
            InputWriter.SelectWeaponRight.PressAndRelease();
        }

        return true;
    }

    private void GetClosestPlayerSqrDistanceAndIndex(out float sqrDistance, out int index)
    {
        sqrDistance = float.MaxValue;
        index = -1;

        int counter = 0;
        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        for (int i = 0; i < players.Count; i++) {
            Transform playerTransform = players[i].actor.VehicleTransform;
            if (playerTransform == bikeTransform)
                counter++;
            else {
                float distance = (playerTransform.position - currentPosition).sqrMagnitude;
                if (distance < sqrDistance) {
                    sqrDistance = distance;
                    index = counter;
                }
                counter++;
            }
        }
    }

    private bool ShouldWeSwitchAIToMeleeState()
    {
        if (!isMagnetingATarget)
        {
            return false;
        }
        if (bestMeleeWeapon == null)
        {
            return false;
        }
        if (bikeOnBikeTransformsInsideDistanceTrigger.Count == 0)
        {
            return false;
        }

        return true;
    }

    private Vector3 lastPosition = Vector3.one;

    // DriveOnPath - Update Function
    public enum CurrentAIDrivingAlgorithm { DriveOnPath, Combat, AvoidingObstacles, None }

    private CurrentAIDrivingAlgorithm DriveOnPath(bool useExtendedCombatLanes = false)
    {
        CalculateCurrentLookAheadIndexUsingRoadMarkers();

        // Route us into the right lane.
        Vector3 worldPositionAhead;
        Vector3 worldPositionTarget;
        Vector3 debugOldPoint;
        int lanePosition = IsDrivingOnAlternateRoute && bikeScript.inShortcutTriggerBoxCount > 0 ? 0 : targetLaneIndex;

            if (roadData.nodes.Length > currentFurtherLookAheadIndex) {
            // I believe we can cache this road offset point so that rayCast stuff doesn't always happen. GetWorldPositionFromRoadCenterOffset
            // is doing a Physics.Raycast itself.
            // This calculation gives us the ray-traced position of where we actually are along the road right now.
            debugOldPoint = roadData.GetWorldPositionFromRoadCenterOffset(
                currentLookAheadIndex,
                distanceFromCenterOfRoadForDrivingOnPath,
                directionToRoadCenterRouteRiderWillTake,
                toRightOfRoadRouteRiderWillTake,
                distanceFromRightOfRoad,
                directionToRightOfRoadCenter);

            // This gives us the position were going to shortly along the road (based on our target lane index)
            // choose an adjustment to our target lane position accordingly to re-calculated extended lane position if necessary

            if (useExtendedCombatLanes) {
                worldPositionAhead = roadData.GetWorldPosition(currentLookAheadIndex, targetExtendedLaneIndex, null, true);
                worldPositionTarget = worldPositionAhead;
            } else {
                worldPositionAhead = roadData.GetWorldPosition(currentLookAheadIndex, lanePosition);
                worldPositionTarget = worldPositionAhead;
            }

            if (RRScene.ImminentDeath.IsCurrent() || RRScene.FullSpectrumHighway.IsCurrent()) {
                // this is fine as-is
            } else if (bikeScript.FrontWheelState == RRBike.WheelStates.ON_BUMPY_TERRAIN_SURFACE || bikeScript.RearWheelState == RRBike.WheelStates.ON_BUMPY_TERRAIN_SURFACE || distanceFromCenterOfRoadForDrivingOnPath > maxDriveableRoadRadius - 1f) {
                worldPositionAhead = Vector3.Lerp(debugOldPoint, worldPositionAhead, -1f * (Mathf.Clamp((debugOldPoint - worldPositionAhead).magnitude, 0f, 2f) / 9.5f - 1f));
            } else {
                // Lerp behavior, this is so that turns along the road can be handled more gradually, which makes the AI look smarter, and
                // prevents the problem of AIs (and the player rider) wobbling a bit more or less all the time and getting themselves into a corner
                worldPositionAhead = Vector3.Lerp(debugOldPoint, worldPositionAhead, -1f * (Mathf.Clamp((debugOldPoint - worldPositionAhead).magnitude, 1f, 8f) / 9.5f - 1f));
            }
            debugOldPositionForDriveOnPath = debugOldPoint;
        } else {
            debugOldPoint = roadData.GetWorldPositionFromRoadCenterOffset(
                roadData.nodes.Last().index,
                distanceFromCenterOfRoadForDrivingOnPath,
                directionToRoadCenterRouteRiderWillTake,
                toRightOfRoadRouteRiderWillTake,
                distanceFromRightOfRoad,
                directionToRightOfRoadCenter);

            if (useExtendedCombatLanes) {
                worldPositionAhead = roadData.GetWorldPosition(roadData.nodes.Last().index, targetExtendedLaneIndex, null, true);
                worldPositionTarget = worldPositionAhead;
            } else {
                worldPositionAhead = roadData.GetWorldPosition(roadData.nodes.Last().index, lanePosition);
                worldPositionTarget = worldPositionAhead;
            }

            if (RRScene.ImminentDeath.IsCurrent() || RRScene.FullSpectrumHighway.IsCurrent()) {
                // this is fine as-is
            } else if (bikeScript.FrontWheelState == RRBike.WheelStates.ON_BUMPY_TERRAIN_SURFACE || bikeScript.RearWheelState == RRBike.WheelStates.ON_BUMPY_TERRAIN_SURFACE || distanceFromCenterOfRoadForDrivingOnPath > maxDriveableRoadRadius - 2f) {
                worldPositionAhead = Vector3.Lerp(debugOldPoint, worldPositionAhead, -1f * (Mathf.Clamp((debugOldPoint - worldPositionAhead).magnitude, 0f, 2f) / 9.5f - 1f));
            } else {
                // Lerp behavior, this is so that turns along the road can be handled more gradually, which makes the AI look smarter, and
                // prevents the problem of AIs (and the player rider) wobbling a bit more or less all the time and getting themselves into a corner
                worldPositionAhead = Vector3.Lerp(debugOldPoint, worldPositionAhead, -1f * (Mathf.Clamp((debugOldPoint - worldPositionAhead).magnitude, 1f, 8f) / 9.5f - 1f));
            }

            debugOldPositionForDriveOnPath = debugOldPoint;
        }

        if (lanePosition == 0) {
            //bugfix for off road levels.
            float actualDistanceFromCenter = Mathf.Clamp(distanceFromCenterOfRoadRouteRiderWillTake, 0f, maxDriveableRoadRadius);

            worldPositionAhead = worldPositionTarget;
            if (toRightOfRoadRouteRiderWillTake) {
                worldPositionAhead += -directionToRoadCenterRouteRiderWillTake * actualDistanceFromCenter;
            } else {
                worldPositionAhead -= directionToRoadCenterRouteRiderWillTake * actualDistanceFromCenter;
            }
        } else if (!useExtendedCombatLanes) {
            worldPositionAhead += directionToRoadCenterRouteRiderWillTake * randomLaneOffset;
        }

        if (currentLookAheadIndex + 1 > roadData.nodes.Length - 1) {
            return CurrentAIDrivingAlgorithm.None;
        }
        SetSteeringAlgorithmDebugText("driveOnPath");


        targetPositionForDriveOnPath = worldPositionAhead;
        debugTargetPositionForDriveOnPath = worldPositionTarget;

        return CurrentAIDrivingAlgorithm.DriveOnPath;
    }

    private bool IsCarOrPlayerBlockingLaneChange() {
        List<RRCar> cars = Manager<RRTrafficManager>.Instance.pooledCars;
        for (int i = 0; i < cars.Count; i++) {
            RRCar car = cars[i];
            if (car.IsCarRRActuated && car.AIController.whichLaneAmISupposedToBeIn == targetLaneIndex) {
                int nodeIndexDifference = car.roadPosition.PrevNodeIndex - Actor.RoadPosition.PrevNodeIndex;
                if (nodeIndexDifference >= -10 && nodeIndexDifference <= 10) {
                    float sqrDistance = (car.Rigidbody.position - bikeScript.Rigidbody.position).sqrMagnitude;
                    if (sqrDistance < 500f) {
                        return true;
                    }
                }
            }
        }

        for (int i = 0; i < RRGameMode.Current.Players.Count; i++) {
            RRPlayer player = RRGameMode.Current.Players[i];
            int nodeIndexDifference = player.actor.RoadPosition.PrevNodeIndex - Actor.RoadPosition.PrevNodeIndex;
            if (nodeIndexDifference >= -3 && nodeIndexDifference <= 3) {
                return true;
            }
        }

        return false;
    }

    private void DetectObstacleCollisions() {
        timeToCollide = 0f;
        forwardRayCastResults.NullifyHitInfos();

        // calculate left relative to the bikers visual heading
        leftVectorRelativeToBikeHeading = Vector3.Cross(forwardDirection, roadNormal).normalized;   //updates to dependence on car transform becasue that biker might travel in lanes.

        Vector3 worldDirectionToTheEnd = (roadNodeInFrontOfBikeRouteRiderWillTake - roadNodeBehindBikeRouteRiderWillTake).normalized;
        Vector3 worldDirectionToThe4thNodeAhead;
        if (roadNodeInFrontOfBikeIndexRouteRiderWillTake + 5 < roadData.nodes.Length) {
            worldDirectionToThe4thNodeAhead
          = (roadData.nodes[roadNodeInFrontOfBikeIndexRouteRiderWillTake + 5].position - roadNodeBehindBikeRouteRiderWillTake).normalized;
        } else {
            worldDirectionToThe4thNodeAhead = worldDirectionToTheEnd;
        }

        if (worldDirectionToThe4thNodeAhead == Vector3.zero) {
            worldDirectionToThe4thNodeAhead = bikeScript.bikeTransformForward;
        }

        // Rays from left to right over the road.
        Vector3 offset = Vector3.up + leftVectorRelativeToBikeHeading * bikeWidth * 18f;
        forwardRayCastResults.leftHitInfoArray[0].hit = Physics.Raycast(bikeScript.Rigidbody.position + offset, worldDirectionToThe4thNodeAhead, out forwardRayCastResults.leftHitInfoArray[0].hitInfo, traceDistance + currentForwardSpeed * 1f, (int)ObstacleLayer);
        int arrayLocation = 1;
        int multiple = 8;
        Vector3 spacing = leftVectorRelativeToBikeHeading * bikeWidth * 2.0f;
        while (arrayLocation != 9) {

            offset = Vector3.up + spacing * multiple;
            forwardRayCastResults.leftHitInfoArray[arrayLocation].hit = Physics.Raycast(bikeScript.Rigidbody.position +offset , worldDirectionToThe4thNodeAhead, out forwardRayCastResults.leftHitInfoArray[arrayLocation].hitInfo, traceDistance + currentForwardSpeed*1f, (int)ObstacleLayer);

            multiple--;
            arrayLocation++;
        }

        // Rays from right to left over the road
        arrayLocation = 0;
        multiple = 9;
        while (arrayLocation != 9) {

            offset = Vector3.up + -(spacing * multiple);
            forwardRayCastResults.rightHitInfoArray[arrayLocation].hit = Physics.Raycast(bikeScript.Rigidbody.position + offset, worldDirectionToThe4thNodeAhead, out forwardRayCastResults.rightHitInfoArray[arrayLocation].hitInfo, traceDistance + currentForwardSpeed * 1f, (int)ObstacleLayer);

            multiple--;
            arrayLocation++;
        }
    }

    public void setLaneIndex(int lane)
    {
        targetLaneIndex = lane;
    }

    public void setExtendedLaneIndex(int lane )
    {
        targetExtendedLaneIndex = lane;
    }
    private List<float> rightLaneOffsetsExtended = new List<float>();

    private List<float> leftLaneOffsetsExtended = new List<float>();

    //this function adds up to 3 more combat lanes for the AI to fight in if they are far off the road _and_ there is no traffic in the way (terrain cannot be in the way)
    public void initializeExtendedLaneOffsets()
    {
        foreach (float f in RRSceneManager.Instance.mainRoad.rightLaneOffsets)
        {
            rightLaneOffsetsExtended.Add(f * 0.25f);
            rightLaneOffsetsExtended.Add(f * 0.5f);
            rightLaneOffsetsExtended.Add(f * 0.75f);
            rightLaneOffsetsExtended.Add(f);
        }

        foreach (float f in RRSceneManager.Instance.mainRoad.leftLaneOffsets)
        {
            leftLaneOffsetsExtended.Add(f * 0.25f);
            leftLaneOffsetsExtended.Add(f * 0.5f);
            leftLaneOffsetsExtended.Add(f * 0.75f);
            leftLaneOffsetsExtended.Add(f);
        }
    }

    public int GetLaneIndexAssumingWeAreOnMainRoad()
    {
        int lane = 1;
        float halfLaneWidthAssumingEvenLaneSpacing = 0f;
        RoadData road = RRSceneManager.Instance.mainRoad;
        if (road.rightLaneOffsets.Length > 1)
        {
            halfLaneWidthAssumingEvenLaneSpacing = road.rightLaneOffsets[road.rightLaneOffsets.Length - 1] - road.rightLaneOffsets[road.rightLaneOffsets.Length - 2];
        }
        else
        {
            halfLaneWidthAssumingEvenLaneSpacing = road.rightLaneOffsets[0] * 2f;
        }
        if (toRightOfRoad)
        {
            for (int i = road.rightLaneOffsets.Length - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > road.rightLaneOffsets[i] - halfLaneWidthAssumingEvenLaneSpacing)
                {
                    lane = road.leftLaneOffsets.Length + i;
                    return lane + 1;
                }
            }
        }
        else
        {
            for (int i = road.leftLaneOffsets.Length - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > road.leftLaneOffsets[i] - halfLaneWidthAssumingEvenLaneSpacing)
                {
                    lane = road.leftLaneOffsets.Length - (i + 1);
                    return lane + 1;
                }
            }
        }

        return lane;
    }
    public int GetOurCurrentExtendedLaneIndex()
    {
        int lane = 1;
        float halfLaneWidthAssumingEvenLaneSpacing = 0f;
        RoadData road = RRSceneManager.Instance.mainRoad;
        if (road.rightLaneOffsets.Length > 1)
        {
            halfLaneWidthAssumingEvenLaneSpacing = (road.rightLaneOffsets[road.rightLaneOffsets.Length - 1] - road.rightLaneOffsets[road.rightLaneOffsets.Length - 2]) * (1f / 8f);
        }
        else
        {
            halfLaneWidthAssumingEvenLaneSpacing = road.rightLaneOffsets[0] * 0.25f;
        }
        if (toRightOfRoad)
        {
            //Lane table is updated upon creation
            for (int i = rightLaneOffsetsExtended.Count - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > rightLaneOffsetsExtended[i] - halfLaneWidthAssumingEvenLaneSpacing)
                {
                    lane = leftLaneOffsetsExtended.Count + i;
                    return lane + 1;
                }
            }
        }
        else
        {
            for (int i = leftLaneOffsetsExtended.Count - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > leftLaneOffsetsExtended[i] - halfLaneWidthAssumingEvenLaneSpacing)
                {
                    lane = leftLaneOffsetsExtended.Count - (i + 1);
                    return lane + 1;
                }
            }
        }

        return lane;
    }

      private bool enemyBikeToRight = false;
    public int GetLaneIndexNextToUsAssumingWeAreOnMainRoad(RRBike enemy)
    {
        timeIntervalForChoosingSpacingNextToPlayer += Time.deltaTime;
        if (bikeTransform.InverseTransformDirection(currentPosition - enemy.bikePosition).x < 0f)
        {
            enemyBikeToRight = true;
        }
        int lane = 1;
        float halfLaneWidthAssumingEvenLaneSpacing = 0f;
        RoadData road = RRSceneManager.Instance.mainRoad;
        if (road.rightLaneOffsets.Length > 1)
        {
            halfLaneWidthAssumingEvenLaneSpacing = (road.rightLaneOffsets[road.rightLaneOffsets.Length - 1] - road.rightLaneOffsets[road.rightLaneOffsets.Length - 2]) * 0.125f;
        }
        else
        {
            halfLaneWidthAssumingEvenLaneSpacing = road.rightLaneOffsets[0] * 0.25f;
        }
        if (toRightOfRoad)
        {
            //Lane table is updated upon creation
            for (int i = rightLaneOffsetsExtended.Count - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > rightLaneOffsetsExtended[i] - halfLaneWidthAssumingEvenLaneSpacing)
                {
                    lane = leftLaneOffsetsExtended.Count + i;
                    if (timeIntervalForChoosingSpacingNextToPlayer > 4.8f)
                    {
                        timeIntervalForChoosingSpacingNextToPlayer = 0f;
                    }
                    if (timeIntervalForChoosingSpacingNextToPlayer < 1.6f)
                    {
                        return lane + 1;
                    }
                    else if (timeIntervalForChoosingSpacingNextToPlayer < 3.2f)
                    {
                        return lane;
                    }
                    else
                    {
                        return lane + 1;
                    }
                }
            }
        }
        else
        {
            for (int i = leftLaneOffsetsExtended.Count - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > leftLaneOffsetsExtended[i] - halfLaneWidthAssumingEvenLaneSpacing)
                {
                    lane = leftLaneOffsetsExtended.Count - (i + 1);
                    if (timeIntervalForChoosingSpacingNextToPlayer > 4.8f)
                    {
                        timeIntervalForChoosingSpacingNextToPlayer = 0f;
                    }
                    if (timeIntervalForChoosingSpacingNextToPlayer < 1.6f)
                    {
                        return lane + 1;
                    }
                    else if (timeIntervalForChoosingSpacingNextToPlayer < 3.2f)
                    {
                        return lane;
                    }
                    else
                    {
                        return lane + 1;
                    }
                }
            }
        }

        return lane;
    }

    public float timeIntervalForChoosingSpacingNextToPlayer = 3f;
    public bool changeLaneSoonAfterSpawn = true;

    private bool CheckIfWeAreCloseToTheLaneOfObstructingVehicle(RRCarAIController carAIScript)
    {
        float ourRelativeTransverseDistanceFromRoadCenter = distanceFromCenterOfRoad * (toRightOfRoadRouteRiderWillTake ? 1 : -1);
        float difference = ourRelativeTransverseDistanceFromRoadCenter - carAIScript.laneDistanceFromRoadCenter;
        if (difference < 5.825f && difference > -5.825f)
        {
            return true;
        }
        return false;
    }

    private void InitializeTargetLaneIndex()
    {
        timeToWaitForFirstLaneChange = UnityEngine.Random.Range(1f, 3f);
        //initialize target lane index to the closest lane index, closest lane index is nearest to the middle of the road
        targetLaneIndex = GetClosestLaneIndex();
        //initialize a random lane offset for spacing or breaking up AIs when they are in our last lane index
        float laneWidth = roadData.baseRoadWidth / roadData.NumberOfLanes;
        float halfLaneWidth = laneWidth / 2f;
        //now pick a random offset within half the width of the lane on either side
        randomLaneOffset = UnityEngine.Random.Range(-halfLaneWidth, halfLaneWidth);
    }

    private void CheckForLaneSwitch(bool ignoreBlocking = false)
    {
        if (!StayInLane)
        {
            if (timeBetweenLaneSwitches <= 0f)
            {
                timeBetweenLaneSwitches = UnityEngine.Random.Range(aiData.MinimumTimeBetweenLaneSwitches, aiData.MaximumTimeBetweenLaneSwitches);
            }
            if (timeSinceLastLaneSwitch > timeBetweenLaneSwitches)
            {
                int oldLane = targetLaneIndex;
                RandomizeLaneIndex();
                if (oldLane == targetLaneIndex)
                {
                    return;
                }
                if (!ignoreBlocking && IsCarOrPlayerBlockingLaneChange())
                {
                    targetLaneIndex = oldLane;
                }
                else
                {
                    timeSinceLastLaneSwitch = 0.0f;
                    timeBetweenLaneSwitches = UnityEngine.Random.Range(aiData.MinimumTimeBetweenLaneSwitches, aiData.MaximumTimeBetweenLaneSwitches);
                    bikeScriptAI.timeSinceLaneChange = 0f;
                }
            }
        }
    }

    private int GetClosestLaneIndex()
    {
        int lane = 1;
        float laneSpacing = 0f;
        if (roadData.rightLaneOffsets.Length > 1)
        {
            laneSpacing = roadData.rightLaneOffsets[roadData.rightLaneOffsets.Length - 1] - roadData.rightLaneOffsets[roadData.rightLaneOffsets.Length - 2];
        }
        else
        {
            laneSpacing = roadData.rightLaneOffsets[0] * 2f;
        }
        if (toRightOfRoadRouteRiderWillTake)
        {
            for (int i = roadData.rightLaneOffsets.Length - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > roadData.rightLaneOffsets[i] - laneSpacing)
                {
                    lane = roadData.leftLaneOffsets.Length + i;
                    return lane + 1;
                }
            }
        }
        else
        {
            for (int i = roadData.leftLaneOffsets.Length - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > roadData.leftLaneOffsets[i] - laneSpacing)
                {
                    lane = roadData.leftLaneOffsets.Length - (i + 1);
                    return lane + 1;
                }
            }
        }

        return lane;
    }


    /// <summary>
    /// Updates the player's distance from center of road, whether it is to the right or left, direction to 
    /// center of road, and all necessary variables defined in this class as to where the biker is on the 
    /// road for later calculation without having to call update so much. This adds significant extra run time however.
    /// </summary>
    private void UpdateBikeOnRoadLocationRouteRiderWillTake()
    {
        // calculate distance from the center of the road here, set a variable for easy calculation and readability in code
        distanceFromCenterOfRoadRouteRiderWillTake = Pathfinding.Mathfx.getDistanceFromRoadCenter(roadNodeBehindBikeRouteRiderWillTake, roadNodeInFrontOfBikeRouteRiderWillTake, currentPosition, ref directionToRoadCenterRouteRiderWillTake);

        // calculate if we are to the right of road - it's just a dotproduct of the right vector and the normal based vector to the center of the road
        float dot = Vector3.Dot(new Vector3(leftVectorRelativeToNextRoadNodeRouteRiderWillTake.x, directionToRoadCenterRouteRiderWillTake.y, leftVectorRelativeToNextRoadNodeRouteRiderWillTake.z), directionToRoadCenterRouteRiderWillTake);
        toRightOfRoadRouteRiderWillTake = dot > 0f ? true : false;
    }

    private void UpdateBikeOnRoadLocation()
    {
        // calculate distance from the center of the road here, set a variable for easy calculation and readability in code
        distanceFromCenterOfRoad = Pathfinding.Mathfx.getDistanceFromRoadCenter(Actor.RoadPosition.PrevNodePosition, Actor.RoadPosition.NextNodePosition, currentPosition, ref directionToRoadCenter);
        distanceFromRightOfRoad =  Pathfinding.Mathfx.getDistanceFromRightOfRoadCenter(Actor.RoadPosition.PrevNodePosition, Actor.RoadPosition.NextNodePosition, currentPosition, ref directionToRightOfRoadCenter);
        distanceFromCenterOfRoadForDrivingOnPath = distanceFromCenterOfRoad;
        // calculate if we are to the right of road - it's just a dotproduct of the right vector and the normal based vector to the center of the road
        float dot = Vector3.Dot(new Vector3(leftVectorRelativeToNextRoadNode.x, directionToRoadCenter.y, leftVectorRelativeToNextRoadNode.z), directionToRoadCenter);
        toRightOfRoad = dot > 0f ? true : false;

        if (!IsDrivingOnAlternateRoute && !Actor.IsPlayer) {
            distanceFromCenterOfRoadRouteRiderWillTake = distanceFromCenterOfRoad;
            toRightOfRoadRouteRiderWillTake = toRightOfRoad;
        }
    }

    private void AvoidObstacles()
    {
        if (Actor.actorStats.powerShieldOnBike)
        {
            return;
        }


        bool someActorCarInFront = forwardRayCastResults.CarThatIsInFrontOfUs != null &&
            Vector3.Dot(forwardRayCastResults.CarThatIsInFrontOfUs.transform.forward, bikeScript.transform.forward) > 0.5;
        if (!forwardRayCastResults.DirectInFrontHit
                || (
            someActorCarInFront
            && (forwardRayCastResults.CarThatIsInFrontOfUs.Rigidbody.position - bikeScript.Rigidbody.position)
                .sqrMagnitude > collisionDistanceSquaredForSameDirectionTraffic)){
            return;
        }

        DetectObstacleCollisions();


        differenceOfHorizontalDirectionOfCarAndBiker = 0;  //negative value turn left, positive value turn right.

        if (forwardRayCastResults.DirectInFrontHit) {
            RRCar carThatIsInFrontOfUs = forwardRayCastResults.CarThatIsInFrontOfUs;

            bikeVelocity = bikeScript.Rigidbody.velocity;


            if (carThatIsInFrontOfUs != null) {//Assume we should go a different way.
                RRCarAIController carAIScript = carThatIsInFrontOfUs.AIController;
                if (carAIScript != null)
                {
                    if (carAIScript.amIDrivingInMyLane && !CheckIfWeAreCloseToTheLaneOfObstructingVehicle(carAIScript))
                    {
                        return;
                    }
                    differenceOfHorizontalDirectionOfCarAndBiker = -base.transform.InverseTransformDirection(carAIScript.AssociatedCar.Rigidbody.velocity).x;
                }
            }
            else
            {
                 differenceOfHorizontalDirectionOfCarAndBiker = base.transform.InverseTransformDirection(bikeVelocity).x;
            }


            int multiple = 8;
            int arrayLocation = 1;
            float turnAmount = 0f;
            if(someActorCarInFront)
            {
                turnAmount = 2f;
            }
            else
            {
                 turnAmount = 3f;
            }

            bool breakCondition = false;
            for (; breakCondition == false && multiple != -1; multiple--, arrayLocation++) {
                if (forwardRayCastResults.leftHitInfoArray[multiple].hit == false) {
                    if ((IsAIInKickingZone || IsAIInStayOnRoadZone) && (toRightOfRoad == false && maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f)) {
                        //minus one allows a little bit of breathing room
                    } else {
                        if (differenceOfHorizontalDirectionOfCarAndBiker < 7.25f)
                        {
                            turnAmountDueToObstacles = -0.33f * arrayLocation * turnAmount;
                            breakCondition = true;
                        } else if(multiple > 0)
                        {
                            if (forwardRayCastResults.rightHitInfoArray[multiple-1].hit && forwardRayCastResults.rightHitInfoArray[multiple].hit)
                            {
                                turnAmountDueToObstacles = -0.33f * arrayLocation * turnAmount;
                                breakCondition = true;
                                break;
                            } else if((IsAIInKickingZone || IsAIInStayOnRoadZone) && (toRightOfRoad == true && maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f))
                            {
                                turnAmountDueToObstacles = -0.33f * arrayLocation * turnAmount;
                                breakCondition = true;
                                break;
                            } else 
                            {
                                if (!IsAIInKickingZone && !IsAIInStayOnRoadZone && toRightOfRoad == true && maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f)
                                {
                                    turnAmountDueToObstacles = -0.33f * arrayLocation * turnAmount;
                                    breakCondition = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                //Car is exclusively to the right of our current heading.
                if (forwardRayCastResults.rightHitInfoArray[multiple].hit == false) {
                    if (breakCondition == false) {
                        if((IsAIInKickingZone || IsAIInStayOnRoadZone) && (toRightOfRoad == true && maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f))
                        {
                            continue;
                        }
                        else{
                            if (differenceOfHorizontalDirectionOfCarAndBiker > -7.25f) {
                            breakCondition = true;
                            turnAmountDueToObstacles = 0.33f * arrayLocation * turnAmount;
                        }else if(multiple > 0)
                        {
                            if(forwardRayCastResults.leftHitInfoArray[multiple-1].hit && forwardRayCastResults.leftHitInfoArray[multiple].hit)
                            {
                                turnAmountDueToObstacles = 0.33f * arrayLocation * turnAmount;
                                breakCondition = true;
                                break;
                            } else if((IsAIInKickingZone || IsAIInStayOnRoadZone) && (toRightOfRoad == false && maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f))
                            {
                                turnAmountDueToObstacles = 0.33f * arrayLocation * turnAmount;
                                breakCondition = true;
                                break;
                            } else 
                            {
                                if (!IsAIInKickingZone && !IsAIInStayOnRoadZone && toRightOfRoad == false && maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f)
                                {
                                    turnAmountDueToObstacles = 0.33f * arrayLocation * turnAmount;
                                    breakCondition = true;
                                }
                            }
                        }
                        }
                    }
                }
            }
            if (breakCondition == true) {
                turnAmountDueToObstacles = Mathf.Clamp(turnAmountDueToObstacles, -1.2f, 1.2f);
            }

        }

    }

    private void OnTriggerEnter(Collider other)
    {
        bikeOnBikeTransformsInsideDistanceTrigger.Add(other.transform);
    }

    private void OnTriggerExit(Collider other)
    {
        bikeOnBikeTransformsInsideDistanceTrigger.Remove(other.transform);
    }

    [NonSerialized] public List<Transform> bikeOnBikeTransformsInsideDistanceTrigger = new List<Transform>(10);

    void OnDrawGizmosSelected() {
        if (OnlineMultiplayerController.onlineModeOn) {
            return;
        }
        if (Actor == null) {
            return;
        }
        if (!Actor.IsParticipantRRInitializedForScene) {
            return;
        }
        if (Actor.RoadPosition.NextNodeIndex >= BradaNo.Tools.Manager<RRSceneManager>.Instance.mainRoad.nodes.Length
           || Actor.RoadPosition.PrevNodeIndex >= BradaNo.Tools.Manager<RRSceneManager>.Instance.mainRoad.nodes.Length
        ) {
            return;
        }

        Gizmos.color = new UnityEngine.Color(0f, 1f, 0f, 0.5F);
        Vector3 position = Actor.RoadPosition.NextNodePosition;
        Gizmos.DrawSphere(position, 0.25f);
        Gizmos.color = new UnityEngine.Color(1f, 0f, 0f, 0.5F);
        position = Actor.RoadPosition.PrevNodePosition;
        Gizmos.DrawSphere(position, 0.25f);
    }


    #region Debug Stuffs


    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void CreateAIDebugTextMesh()
    {
        if (!RRDebug.ShowAIStates)
            return;
        if (textMeshToShowAIState != null)
            return;
        if (Actor == null) {
            PDLogger.Log(this, "Can't create AI debug text mesh because our associated actor reference hasn't been setup yet");
            return;
        }

        GameObject txtD = (GameObject)Instantiate(DEBUG_TextMeshPrefab, gameObject.transform.position, Quaternion.identity);
        txtD.name = "AI Debug Text";
        txtD.transform.parent = Actor.transform;
        textMeshToShowAIState = txtD.GetComponent<TextMesh>();
        textMeshToShowAIState.text = "Test State";
        textMeshToShowAIState.color = Color.red;
        textMeshToShowAIState.characterSize = 0.064F;

    }



    private static StringBuilder strBuilder = new StringBuilder(128);
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void UpdateBikeAIDebugTextMesh()
    {

        if (!RRDebug.ShowAIStates)
            return;
        textMeshToShowAIState.GetComponent<MeshRenderer>().enabled = true;

        strBuilder.Length = 0;
        strBuilder.AppendFormat("{0}\n", steeringAlgorithmDebugText);
        strBuilder.AppendLine(Actor.gameObject.name);
        strBuilder.AppendFormat("Gas Pedal: {0:0.00}\n", (InputWriter != null) ? InputWriter.Gas.Value : (0f));
        strBuilder.AppendFormat("Speed: {0:0.00}\n", (currentForwardSpeed));
        strBuilder.AppendFormat("Turn Amount: {0}\n", turnAmountDebug);
        strBuilder.AppendFormat("Target Lane: {0}\n", targetLaneIndex);
        if (bikeScriptAI != null)
        {
            strBuilder.AppendFormat("Lane Change Timer: {0}\n", bikeScriptAI.timeSinceLaneChange);
        }
        strBuilder.AppendFormat("Target Extended Lane: {0}\n", targetExtendedLaneIndex);
        strBuilder.AppendLine((DEBUG_IsMagneting ? "Magneting" : string.Empty));

        textMeshToShowAIState.text = strBuilder.ToString();
        if (Actor.IsPlayerControlled)
            textMeshToShowAIState.text = String.Empty;
        textToShowAIStateFromAIBikeController = textMeshToShowAIState.text;
    }

    private string rubberbandingDebugText;
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void SetRubberbandingDebugText(string text)
    {
        if (!RRDebug.ShowAIStates)
            return;
        rubberbandingDebugText = text;
    }

    private string steeringAlgorithmDebugText;
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void SetSteeringAlgorithmDebugText(string text)
    {
        if (!RRDebug.ShowAIStates)
            return;
        steeringAlgorithmDebugText = text;
    }
    #endregion
}
