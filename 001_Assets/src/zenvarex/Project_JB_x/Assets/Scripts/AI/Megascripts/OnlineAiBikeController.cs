using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using Pathfinding;
using BradaNo.Tools.Presentation;
using SpeedyUI;
using UnityEngine;
using XInputDotNetPure;

public class OnlineAiBikeController : MonoBehaviour
{
    private const byte NumFramesBetweenUpdates = 11;

    private const float kickRange = 2f;

    private const int RoadNodesBehindFarthestBackPlayerToAutoCull = 20;
    // Values one higher than this will trigger the auto-cull
    private const int RoadNodesInFrontFarthestBackPlayerToAutoCull = 80;

    public enum SearchRadius
    {
        Nearby,
        Extended,
        All
    };

    /// <summary>
    /// List of all instances for iteratation; use AllInstances for a ReadOnlyCollection.
    /// </summary>
    private static List<OnlineAiBikeController> allInstances = new List<OnlineAiBikeController>();

    [PDHeader("Debug")]
    [Tooltip("this will be used to display the current AI algorithm that is running.")]
    public GameObject DEBUG_TextMeshPrefab = null;
    public bool DEBUG_ForwardSensory;
    public bool DEBUG_DrawHorizontalRays;
    public bool DEBUG_IsMagneting;
    public bool DEBUG_Collisions;
    public bool DEBUG_CollisionDumpLogs;

    public BikeAIPipebombDetector pipeBombDetectorScript;

    public NearbyAIBikeDetector nearbyAIBikeDetectorScript;

    [Tooltip("Triggerbox that AI actors use to avoid cars and other obstacles.")]
    public BikeAICollisionAvoidance collisionAvoidanceTriggerBox;

    [Tooltip("The main script that controls our bike movements.")]
    public RRBike bikeScript;

    public Transform currentDestination;

    public MeleeAndHeadturnRangeDetectionScript meleeRangeDetectionScript;

    public bool IsAIInKickingZone = false;
    public bool IsAIInFloatingZone = false;
    public bool IsAIInStayOnRoadZone;

    public GameObject CombatObject;

    public float percentChanceToDeflectAttack;

    public float percentChanceToDodgeAttack;

    public float percentChanceToKick;

    public float percentChanceZoneKick;

    public MeleeWeaponBase bestMeleeWeapon;

    public Vector3 roadNodeBehindBikeRouteRiderWillTake = Vector3.zero;

    public int roadNodeBehindBikeIndexRouteRiderWillTake = 0;

    public Vector3 roadNodeInFrontOfBikeRouteRiderWillTake = Vector3.zero;

    public int roadNodeInFrontOfBikeIndexRouteRiderWillTake = 0;

    public float turnAmountTouchingAnotherBiker = 0f;

    public float turnAmountDueToObstacles = 0f;

    public float strafeAmountTouchingAnotherBiker = 0f;

    public float strafeAmountDueToObstacles = 0f;

    public float currentForwardSpeed;

    public float currentLookAheadDistanceDebug;

    public Vector2 unitVecTowardTarget = Vector2.zero;

    public float strafeAmount = 0f;

    public float turnAmount = 0f;

    public int currentLookAheadIndex = 0;

    [Tooltip("This is used for raycasts that look to see if there are obstacles in the way of our bike, both in front, and to our left and right. We try to avoid these.")]
    public LayerMask ObstacleAndMeleeAndShootableLayers;

    [Tooltip("Things we want the rider to avoid")]
    public LayerMask ObstacleLayer;

    public bool[] forwardLeftSensory;

    public bool[] forwardRightSensory;

    public bool forwardSensory = false;

    public bool inNitroZone = false;

    /// <summary>
    /// true when this AgentControllerScript is magneting towards another bike. Valid for the Attacker, as well.
    /// </summary>
    public bool isMagnetingATarget = false;

    /// <summary>
    /// true when another AgentControllerScript is magneting towards me
    /// .
    /// This is set when someone is magnetting towards me and isMagnetingATarget
    /// </summary>
    public bool WeAreTheTargetOfAMagnet = false;

    public Transform targetBikeTransformWeAreMagneting;

    public RRParticipant targetParticipantWeAreMagneting;

    public bool NeverMagnet = false;

    public float maxDriveableRoadRadius = 0f;

    public float traceDistance;

    public float timeToCollide = 0f;

    public Vector3 bikeVelocity = Vector3.zero;

    public Vector3 directionToRoadCenterRouteRiderWillTake = Vector3.zero;

    public float distanceFromCenterOfRoadRouteRiderWillTake = 0f;

    public bool toRightOfRoadRouteRiderWillTake = false;

    public Vector3 directionToRoadCenter = Vector3.zero;

    public float distanceFromCenterOfRoad = 0f;

    public bool toRightOfRoad = false;

    public Vector3 leftVectorRelativeToNextRoadNode = Vector3.zero;

    public Vector3 leftVectorRelativeToNextRoadNodeRouteRiderWillTake = Vector3.zero;

    public List<Transform> raytracedPossibleCollisionTransforms;

    public bool isInMeleeCombat = false;

    public bool isAnObstacleInFrontOfUs = false;

    // use to check if an online ai is about to hit the finish line
    public bool amICloseToTheFinishLine = false;

    public float forceSumForBikePushoffDuringFixedUpdate = 0f;

    public float bikeWidth;

    public float GasPedalOffsetForRacersAndStayInFrontOfPlayerAIs;
    
    public bool StayInLane;

    /// <summary>
    /// A count of the number of times we've forced this AI to update outside of our standard frame offset-ed update
    /// </summary>
    private static int numForcedUpdatesDueToObstacles = 0;

    /// <summary>
    /// The time that we last reset our count of numForcedUpdatesDueToObstacles
    /// </summary>
    private static float lastForcedUpdateReset = 0;

    /// <summary>
    /// Used to offset all AI updates to occur at different frames; increases by 1 each time an AI RRInitialize
    /// </summary>
    private static byte nextUpdateOffset;  // Added to each AI's numFramesUntilUpdate when they RRInitialize

    /// <summary>
    /// Frames until we update; set upon RRInitialize() to a unique offset.
    /// uses a byte because set is within 0-11.
    /// </summary>
    private int numFramesUntilUpdate;

    [System.NonSerialized]
    public bool hasPowershield = false;

    /// <summary>
    /// A specific player that we should always be around. So our AI doesn't get too far
    /// from the local player. Used for rubber-banding.
    /// </summary>
    [System.NonSerialized]
    public RRParticipant stayNearThisTarget = null;

    /// <summary>
    /// The number of indices along the road that we should stay within of our stayNearThisTarget
    /// if we have that field set
    /// </summary>
    [System.NonSerialized]
    public int numberOfRoadNodesToStayNearTarget = 0;

    /// <summary>
    /// The road data for the current road in the game.
    /// </summary>
    [System.NonSerialized]
    public RoadData roadData;

    /// <summary>
    /// Stores the current actor associated with this controller
    /// </summary>
    public RRActor Actor { get; private set; }

    /// <summary>
    /// Allows code to write to the actor input for this AI.
    /// </summary>
    public DallaLia.GameplayWritableProvider InputWriter { get; private set; }

    public bool IsDrivingOnAlternateRoute { get; private set; }

    public bool IsMeleeWeaponSelected { get; private set; }

    public bool IsDroppableExplosiveWeaponSelected { get; private set; }

    private BikeOnBikeColliderScript bikeOnBikeColliderScript;

    /// <summary>
    /// The xform of the map thing that represents the AI direction
    /// </summary>
    private Transform bikeTransform;

    public ForwardRayCastResults forwardRayCastResults;

    private bool drawDebugRays;

    private Vector3 currentPosition;

    private Vector3 lastPosition = Vector3.one;

    private int currentFurtherLookAheadIndex;

    private float lookAheadCoefficient;

    private RaycastHit leftRelativeToRoadRayCastResultsFront;

    private RaycastHit leftRelativeToRoadRayCastResultsBack;

    private RaycastHit rightRelativeToRoadRayCastResultsFront;

    private RaycastHit rightRelativeToRoadRayCastResultsBack;

    private bool leftRelativeToRoadWasHit;

    private bool rightRelativeToRoadWasHit;

    private float forwardRaytraceSpacing;

    private float velocityInXDirectionBetweenBikes;

    private Vector3 roadNormal;

    private Vector3 leftVectorRelativeToBikeHeading;

    private float differenceOfHorizontalDirectionOfCarAndBiker;

    private bool justDisarmed;

    private bool doWeHaveADroppableWeapon;

    private AIDataContainer aiData;

    private bool firstTimeWeaponCheck = true;

    /// <summary>
    /// 1600 is 40 squared, so same-direction traffic farther than 40 units away is not avoided.
    /// </summary>
    private float collisionDistanceSquaredForSameDirectionTraffic = 1600f;

    [System.NonSerialized]
    public List<Transform> bikeOnBikeTransformsInsideDistanceTrigger = new List<Transform>(10);

    [HideInInspector]
    public TextMesh textMeshToShowAIState;

    [HideInInspector]
    public string textToShowAIStateFromAIBikeController;

    /// <summary>
    /// this should get auto populated by the engine
    /// </summary>
    [HideInInspector]
    public BikeScriptMultiplayerAI bikeScriptAI;

    [PDHeader("Other")]
    public AIBikeController.CurrentAIDrivingAlgorithm activeDrivingAlgorithm = AIBikeController.CurrentAIDrivingAlgorithm.None;

    [Tooltip("Changing this does nothing! This is only for debug purposes.")]
    public AIBikeController.AIMeleeDifficulty ActualMeleeBikeMeleeDifficulty = AIBikeController.AIMeleeDifficulty.OnlineSuperHard;

    private static ReadOnlyCollection<OnlineAiBikeController> allInstancesRO;

    public float AIFloatZoneMaxFallSpeed = -1f;

    public float HorizontalSpaceToKeepBetweenAI = 3f;

    public float VerticalSpaceToKeepBetweenAI = 5f;

    public List<OnlineAiBikeController> AIbikesMagnetingMe = new List<OnlineAiBikeController>();

    public Vector3 targetPositionForDriveOnPath = Vector3.zero;

    public bool applyRubberbanding = true;

    private Vector3 forwardDirection = Vector3.zero;

    private Vector3 directionTo4thRoadNodeAheadRouteRiderWillTake = Vector3.one;

    private int targetLaneIndex = 0;

    private int targetExtendedLaneIndex;

    private float randomLaneOffset;

    [NonSerialized] public AIBikeController.AIType aiMode = AIBikeController.AIType.Standard;

    [NonSerialized] public RRParticipant.Allegiance aiTeam = RRParticipant.Allegiance.AITeamOne;

    private List<float> rightLaneOffsetsExtended = new List<float>();

    private List<float> leftLaneOffsetsExtended = new List<float>();

    private float timeSinceLastLaneSwitch;

    private float timeBetweenLaneSwitches;

    private bool wasAvoidingObstaclesLastFrame;

    private float timeIntervalForChoosingSpacingNextToPlayer = 3f;

    private string rubberbandingDebugText;

    private string steeringAlgorithmDebugText;

    private static readonly StringBuilder strBuilder = new StringBuilder(128);

    void Start()
    {
        if (!OnlineMultiplayerController.onlineModeOn)
        {
            Destroy(this);
            return;
        }
    }

    /// <summary>
    /// This is assigned very randomly and I don't know what to think about it.
    /// </summary>
    public void Awake()
    {
        timeIntervalForChoosingSpacingNextToPlayer = UnityEngine.Random.Range(0f, 5f);
    }

    /// <summary>
    /// Recalculates the road radius.
    /// </summary>
    /// <param name="newRadius">New radius.</param>
    public void RecalculateRoadRadius(float newRadius)
    {
        maxDriveableRoadRadius = newRadius;
    }

    public bool IsRRInitialized { get; private set; }

    public bool RRInitialize(RRActor actor)
    {
        if (OnlineMultiplayerController.Instance == null)
        {
            Destroy(this);
            return true;
        }

        // The instance is added before the initialized check, so every call adds another entry to
        // allInstances. ClearAllInstancesOfOnlineAiBikeController is the only removal in this
        // class.
        allInstances.Add(this);
        if (IsRRInitialized)
            return true;

        Actor = actor;
        InputWriter = actor.ActorController.AIInputWriter;
        bikeOnBikeColliderScript = actor.UnchangingElements.bikeOnBikeCollideScript;
        if (pipeBombDetectorScript != null)
        {
            pipeBombDetectorScript.actor = actor;
        }
        else
        {
            PDLogger.LogErrorFormat(this, "AI is missing its BikeAIPipebombDetector. Something is very wrong.\nActor: '{0}'", actor.name);
        }

        // Offsets are handed out as 0, 1, ... 10 and wrap when the shared counter reaches
        // NumFramesBetweenUpdates. AIs initialized one after another therefore start their update
        // cycles on different frames.
        numFramesUntilUpdate = nextUpdateOffset++;
        if (nextUpdateOffset == NumFramesBetweenUpdates)
            nextUpdateOffset = 0;
        aiTeam = Actor.allegiance; /// set our team to the team that was set on our actor
        hasPowershield = Actor.actorStats.hasPowerShield;
        aiMode = Actor.actorAISettings.debugAIMode;
        // An empty per-hit deflect array gives a 0% deflect chance.
        percentChanceToDeflectAttack = Actor.actorAISettings.chanceToDeflectAttackPerHitPercent.Length > 0 ? Actor.actorAISettings.chanceToDeflectAttackPerHitPercent[0] : 0f;
        percentChanceToKick = Actor.actorAISettings.percentChanceToKick;
        percentChanceZoneKick = Actor.actorAISettings.percentChanceZoneKick;
        stayNearThisTarget = Actor.actorAISettings.StayNearThisTarget;
        numberOfRoadNodesToStayNearTarget = Actor.actorAISettings.NumberOfRoadNodesToStayNearTarget;
        StayInLane = Actor.actorAISettings.StayInLane;

        // Autopilot players are driven as Standard AI. A player actor is forced to None, and an AI
        // actor left at None only gets a warning.
        if (Actor.isAutopilotPlayer)
        {
            aiMode = AIBikeController.AIType.Standard;
        }
        else if (aiMode != AIBikeController.AIType.None && Actor.IsPlayer)
        {
            PDLogger.LogWarningFormat(this, "AIType a player actor is set to something other than None. Forcing to 'None'\nActor: '{0}'", Actor.name);
            aiMode = AIBikeController.AIType.None;
        }
        else if (aiMode == AIBikeController.AIType.None && !Actor.IsPlayer)
        {
            PDLogger.LogWarningFormat(this, "AI actor has AIType.None.\nActor: '{0}'", Actor.name);
        }

        /// only setup our road data stuffs if we're a racer, which means we're an online ai
        if (actor.IsOnlineAI)
        {
            // roadData must already be set by setup(), because it is read here before the node
            // searches refresh it. The two searches must run before InitializeTargetLaneIndex,
            // which reads the distance from center that they compute.
            maxDriveableRoadRadius = roadData.baseRoadWidth - 2f;
            DetermineRoadNodesInFrontAndBehindActor(SearchRadius.All);
            DetermineRoadNodesInFrontAndBehindActorAltPath(SearchRadius.All);
            aiData = Manager<RROverseer>.Instance.AIData;
            
            InitializeTargetLaneIndex();
        }
        else
        {
            aiData = Manager<RROverseer>.Instance.AIData;
            // This fixed radius applies to non-racer AIs.
            maxDriveableRoadRadius = 15f; /// Pbytheway, this only matters to AI enemies / allies, so don't refactor it away from here
        }

        initializeExtendedLaneOffsets();

        IsRRInitialized = true;
        return true;
    }

    /// <summary>
    /// Called once from OnlineMultiplayerController when player has spawned in.
    /// Name subject to change.
    /// </summary>
    public void setup(RRActor actor)
    {
        // This seeds currentPosition so the first node search has a real previous position.
        // bikeWidth sets the spacing of the obstacle ray fan.
        bikeOnBikeTransformsInsideDistanceTrigger.Clear();
        forwardRayCastResults = new ForwardRayCastResults();
        bikeTransform = bikeScript.transform;
        currentPosition = bikeScript.Rigidbody.position;
        roadData = OnlineMultiplayerController.Instance.roadData;
        bikeWidth = 0.48f;
    }

    private void FixedUpdate()
    {
        if (!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
        {
            return;
        }

        if (!Actor.IsOnlineAI)
        {
            return;
        }

        // The AI stops steering while knocked off, dead, grabbed, or when this actor is the one
        // controlled on this machine.
        if (bikeScript.IsKnockedOffBike
             || !Actor.HealthTracker.isAlive
             || Actor.currentCapabilityState == RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER
             || OnlineMultiplayerController.Instance.localActorOnThisComputer == Actor)
        {
            return;
        }

        // Time.fixedTime changes once per physics step. Whichever AI runs first in a new step
        // resets the shared forced-update counter for every instance.
        if (Time.fixedTime != lastForcedUpdateReset)
        {
            lastForcedUpdateReset = Time.fixedTime;
            numForcedUpdatesDueToObstacles = 0;
        }
        // Because of the pre-increment and the "< 3" test, at most two AIs per physics step get a
        // forced update. A third AI with an obstacle ahead sees 3 and waits for its bucketed turn.
        // The counter only grows for AIs with an obstacle, since && short-circuits.
        bool force = isAnObstacleInFrontOfUs && (++numForcedUpdatesDueToObstacles) < 3;

        UpdateBikeControls(force);
    }

    void OnTriggerEnter(Collider other)
    {
        // This list gets one entry per trigger enter and loses one per exit, so a transform with
        // several colliders can appear more than once. ShouldWeSwitchAIToMeleeState only needs it
        // to be non-empty.
        bikeOnBikeTransformsInsideDistanceTrigger.Add(other.transform);
    }

    void OnTriggerExit(Collider other)
    {
        bikeOnBikeTransformsInsideDistanceTrigger.Remove(other.transform);
    }

    /// <summary>
    /// Determines the road nodes in front and behind the actor. This is referenced in RRBike.cs
    /// </summary>
    public void DetermineRoadNodesInFrontAndBehindActorAltPath(SearchRadius searchRadius)
    {
        lastPosition = currentPosition;
        currentPosition = bikeScript.Rigidbody.position;
        currentForwardSpeed = bikeScript.ForwardSpeed;
        forwardDirection = bikeScript.bikeTransformForward;
        roadData = OnlineMultiplayerController.Instance.roadData;
        
        RoadNode[] nodes = roadData.nodes;

        int startIndex, endIndex;
        switch (searchRadius)
        {
            case SearchRadius.Nearby:
                // The search window is ±8 nodes around the last known pair (±55 for Extended),
                // clamped to 0..nodes.Length - 2.
                startIndex = Mathf.Clamp(roadNodeBehindBikeIndexRouteRiderWillTake - 8, 0, nodes.Length - 2);
                endIndex = Mathf.Clamp(roadNodeInFrontOfBikeIndexRouteRiderWillTake + 8, 0, nodes.Length - 2);
                break;
            case SearchRadius.Extended:
                startIndex = Mathf.Clamp(roadNodeBehindBikeIndexRouteRiderWillTake - 55, 0, nodes.Length - 2);
                endIndex = Mathf.Clamp(roadNodeInFrontOfBikeIndexRouteRiderWillTake + 55, 0, nodes.Length - 2);
                break;
            case SearchRadius.All:
                startIndex = 0;
                endIndex = nodes.Length - 2;
                break;
            default:
                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", searchRadius.GetType(), searchRadius);
                startIndex = 0;
                endIndex = nodes.Length - 2;
                break;
        }

        /// some road segments loop barely around all the way back to the beginning. Like
        /// they're about to do a full loop, but then cut off so we don't actually crash
        /// into ourselves and just stop. Because of this, sometimes searchStartIndex > searchEndIndex
        /// and we need to clamp it to a valid range
        if (startIndex == endIndex)
        {
            return;
        }

        /// swap our start and end if they were out of order
        if (startIndex > endIndex)
        {
            int temp = startIndex;
            startIndex = endIndex;
            endIndex = temp;
        }

        var closestNodeIndex = RRUtility.FindClosestRoadNode(currentPosition, nodes, startIndex, endIndex);
        
        /// defaults
        bool foundNodeInFront = false;
        bool foundNodeBehind = false;
        var firstIndex = Mathf.Max(closestNodeIndex - 1, 0);
        var lastIndex = Mathf.Min(closestNodeIndex + 1, nodes.Length - 1);
        int lastCheckedIndex = 0;
        // Only the closest node and its two neighbours are checked. A node more than 90 degrees
        // off our heading counts as behind. The lowest-index match on each side wins.
        for (int i = firstIndex; i <= lastIndex; i++)
        {
            lastCheckedIndex = i;
            var node = nodes[i];

            if (Vector3.Angle(forwardDirection, node.position - currentPosition) > 90f)
            {
                if (foundNodeBehind)
                {
                    continue;
                }
                roadNodeBehindBikeIndexRouteRiderWillTake = node.index;
                roadNodeBehindBikeRouteRiderWillTake = node.position;
                foundNodeBehind = true;
            }
            else
            {
                if (foundNodeInFront)
                {
                    continue;
                }
                roadNodeInFrontOfBikeIndexRouteRiderWillTake = node.index;
                roadNodeInFrontOfBikeRouteRiderWillTake = node.position;
                foundNodeInFront = true;
            }
            /// early out check
            if (foundNodeInFront && foundNodeBehind)
            {
                break;
            }
        }

        // Every checked node lands on one side, so at least one side is always found. A missing
        // front node becomes the node after the behind one, and a missing behind node becomes the
        // node before the front one.
        if (!foundNodeInFront)
        {
            if (!foundNodeBehind)
            {
                roadNodeInFrontOfBikeIndexRouteRiderWillTake = nodes[lastCheckedIndex].index;
                roadNodeInFrontOfBikeRouteRiderWillTake = nodes[lastCheckedIndex].position;
            }
            else
            {
                var index = Mathf.Clamp(roadNodeBehindBikeIndexRouteRiderWillTake + 1, 0, nodes.Length - 1);
                roadNodeInFrontOfBikeIndexRouteRiderWillTake = nodes[index].index;
                roadNodeInFrontOfBikeRouteRiderWillTake = nodes[index].position;
            }
        }

        /// handle when forwards was found, but not behind (near the end the level when
        /// track loops and you're about to cross the finish line, then behind will be wrong
        /// because we look forwards 0.1m, not backwards)
        if (!foundNodeBehind)
        {
            if (!foundNodeInFront)
            {
                roadNodeBehindBikeIndexRouteRiderWillTake = nodes[lastCheckedIndex].index;
                roadNodeBehindBikeRouteRiderWillTake = nodes[lastCheckedIndex].position;
            }
            else
            {
                var index = Mathf.Clamp(roadNodeInFrontOfBikeIndexRouteRiderWillTake - 1, 0, nodes.Length - 1);
                roadNodeBehindBikeIndexRouteRiderWillTake = nodes[index].index;
                roadNodeBehindBikeRouteRiderWillTake = nodes[index].position;
            }
        }

        /// if we're at the road nodes that loop at the end of the level so we're about to cross the finish
        /// line, sometiems in front and behind will both be the first node, so choose the next one
        if (roadNodeBehindBikeIndexRouteRiderWillTake == 0 && roadNodeInFrontOfBikeIndexRouteRiderWillTake == 0)
        {
            roadNodeInFrontOfBikeIndexRouteRiderWillTake = 1;
            roadNodeInFrontOfBikeRouteRiderWillTake = nodes[1].position;
        }

        // direction to the road node behind me
        Vector3 directionToRoadNodeBehindBike = (roadNodeInFrontOfBikeRouteRiderWillTake - roadNodeBehindBikeRouteRiderWillTake).normalized;

        if (roadNodeInFrontOfBikeIndexRouteRiderWillTake + 3 < roadData.nodes.Length)
        {
            directionTo4thRoadNodeAheadRouteRiderWillTake = (roadData.nodes[roadNodeInFrontOfBikeIndexRouteRiderWillTake + 3].position - roadNodeBehindBikeRouteRiderWillTake).normalized;
        }
        else
        {
            directionTo4thRoadNodeAheadRouteRiderWillTake = directionToRoadNodeBehindBike;
        }

        /// This is for when our AI is spawning in and have not moved yet so we don't do NaN stuff. This solution is just to look ahead a little bit more
        if (directionTo4thRoadNodeAheadRouteRiderWillTake == Vector3.zero)
        {
            directionTo4thRoadNodeAheadRouteRiderWillTake = bikeScript.bikeTransformForward;
        }

        // what is the direction of the normal of the road node
        Vector3 normalOfRoadNode = roadData.nodes[roadNodeInFrontOfBikeIndexRouteRiderWillTake].normal;
        if (RRDebug.ShowBikeAIPathing && drawDebugRays)
        {
            Debug.DrawRay(currentPosition, directionToRoadNodeBehindBike.normalized, Color.blue, 0.25f);
            Debug.DrawRay(currentPosition, normalOfRoadNode.normalized, Color.black, 0.25f);
        }
        // In Unity's left-handed space, crossing the road direction with the road normal gives the
        // left side. For example, Cross((0,0,1), (0,1,0)) = (-1,0,0).
        leftVectorRelativeToNextRoadNodeRouteRiderWillTake = Vector3.Cross(directionToRoadNodeBehindBike, normalOfRoadNode).normalized;

        UpdateBikeOnRoadLocationRouteRiderWillTake();
    }

    /// <summary>
    /// Determines the road nodes in front and behind the actor. This is referenced in RRBike.cs
    /// </summary>
    public void DetermineRoadNodesInFrontAndBehindActor(SearchRadius searchRadius)
    {
          
        lastPosition = currentPosition;
        currentPosition = bikeScript.Rigidbody.position;
        currentForwardSpeed = bikeScript.ForwardSpeed;
        forwardDirection = bikeScript.bikeTransformForward;
        roadData = OnlineMultiplayerController.Instance.roadData;

        var nodes = roadData.nodes;
        /// Normally this is the normal of the road, but if we're in the air and in front
        /// of a loop the road's normal may place us inside the loop.  The LocalNormal is calculated
        /// from the road's normal and the tilt of the bike.
        var tilt = bikeScript.LocalNormal;
        // Only the x and y of LocalNormal are used, interpreted in the bike's local space.
        roadNormal = bikeScript.transform.TransformDirection(tilt.x, tilt.y, 0);

        int startIndex = 0;
        int endIndex = nodes.Length;
        switch (searchRadius)
        {
            case SearchRadius.Nearby:
                startIndex = Mathf.Clamp(Actor.RoadPosition.PrevNodeIndex - 8, 0, nodes.Length - 2);
                endIndex = Mathf.Clamp(Actor.RoadPosition.NextNodeIndex + 8, 0, nodes.Length - 2);
                break;
            case SearchRadius.Extended:
                startIndex = Mathf.Clamp(Actor.RoadPosition.PrevNodeIndex - 55, 0, nodes.Length - 2);
                endIndex = Mathf.Clamp(Actor.RoadPosition.NextNodeIndex + 55, 0, nodes.Length - 2);
                break;
            case SearchRadius.All:
                startIndex = 0;
                endIndex = nodes.Length - 2;
                break;
            default:
                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", searchRadius.GetType(), searchRadius);
                startIndex = 0;
                endIndex = nodes.Length - 2;
                break;
        }
              

        /// some road segments loop barely around all the way back to the beginning. Like
        /// they're about to do a full loop, but then cut off so we don't actually crash
        /// into ourselves and just stop. Because of this, sometimes searchStartIndex > searchEndIndex
        /// and we need to clamp it to a valid range
        if (startIndex == endIndex)
        {
            return;
        }

        /// swap our start and end if they were out of order
        if (startIndex > endIndex)
        {
            int temp = startIndex;
            startIndex = endIndex;
            endIndex = temp;
        }

        var nearestNodeIndex = RRUtility.FindClosestRoadNode(currentPosition, nodes, startIndex, endIndex);
        Actor.RoadPosition.UpdatePosition(currentPosition, forwardDirection, nearestNodeIndex, false, null);

        if (drawDebugRays)
        {
            Debug.DrawRay(currentPosition, Actor.RoadPosition.RoadDirection.normalized, Color.blue, 0.25f);
            Debug.DrawRay(currentPosition, roadNormal.normalized, Color.black, 0.25f);
        }

        leftVectorRelativeToNextRoadNode = Vector3.Cross(Actor.RoadPosition.RoadDirection, roadNormal).normalized;

        UpdateBikeOnRoadLocation();
          
    }

    public IEnumerator WeWereJustDisarmed()
    {
        justDisarmed = true;
        IsMeleeWeaponSelected = false;

        // CheckForAIWeapons skips weapon selection while justDisarmed is set, so there are no
        // attacks for these 5 seconds.
        yield return new WaitForSeconds(5.0f);

        justDisarmed = false;
    }

    /// <summary>
    /// A ReadOnlyCollection of allInstances.
    /// </summary>
    public static ReadOnlyCollection<OnlineAiBikeController> AllInstances
    {
        get
        {
            if (allInstancesRO == null)
                allInstancesRO = allInstances.AsReadOnly();
            return allInstancesRO;
        }
    }

    public static void ClearAllInstancesOfOnlineAiBikeController()
    {
        allInstances.Clear();
    }

    public void BreakAllMagnetLinks()
    {
        DEBUG_IsMagneting = false;
        isMagnetingATarget = false;
        WeAreTheTargetOfAMagnet = false;
        foreach (var ai in AIbikesMagnetingMe)
        {
            ai.isMagnetingATarget = false;
            ai.targetBikeTransformWeAreMagneting = null;
            ai.DEBUG_IsMagneting = false;
        }
        AIbikesMagnetingMe.Clear();
        if (targetBikeTransformWeAreMagneting != null)
        {
            // The magnet target's transform must carry RRActorUnchangingElements with an online AI
            // controller. Both sides of the link are cleared so neither keeps pointing at the
            // other.
            OnlineAiBikeController targetAiController = targetBikeTransformWeAreMagneting.GetComponent<RRActorUnchangingElements>().myOnlineAIBikeController;
            targetAiController.WeAreTheTargetOfAMagnet = false;
            targetAiController.DEBUG_IsMagneting = false;
            if (targetAiController.AIbikesMagnetingMe.Contains(this)) targetAiController.AIbikesMagnetingMe.Remove(this);
            targetBikeTransformWeAreMagneting = null;
            targetParticipantWeAreMagneting = null;

        }
    }

    /// <summary>
    /// Calculates the amount of gas we should use to control our bike.
    /// </summary>
    public float CalculateGasPedal(float currentForwardSpeed)
    {
        float targetSpeed = aiData.BaseSpeed;
        targetSpeed = CalculateRubberBanding(targetSpeed);

        if (targetSpeed < aiData.MinimumSpeed)
        {
            targetSpeed = aiData.MinimumSpeed;
        }

        return SetGasPedalValue(targetSpeed);
    }

    /// <summary>
    /// Sets the gas pedal value; calls two helper methods that adjust it as well.
    /// </summary>
    private float SetGasPedalValue(float targetSpeed)
    {
        float gasPedal = 1.0f;

        gasPedal = AdjustGasPedalAsWeApproachTargetSpeed(targetSpeed, gasPedal);

        return KeepGasPedalInRange(gasPedal);
    }

    /// <summary>
    /// Adjusts the gas pedal as we approach our target speed.
    /// </summary>
    private float AdjustGasPedalAsWeApproachTargetSpeed(float targetSpeed, float gasPedal)
    {
        // Below the adjustment window the pedal stays at full 1.0. Within
        // MaintainGasPedalAtThisSpeed of the target it holds the maintain value. This method reads
        // the currentForwardSpeed field, not the parameter of CalculateGasPedal.
        if (currentForwardSpeed >= targetSpeed - aiData.AdjustGasPedalWhenThisCloseToDesiredSpeed)
        {
            if (Mathf.Abs(currentForwardSpeed - targetSpeed) < aiData.MaintainGasPedalAtThisSpeed)
            {
                gasPedal = aiData.MinimumGasPedalForMaintainingSpeed;
            }
            else if (currentForwardSpeed > targetSpeed)
            {
                // Far over the target, this writes the brake and gives a negative pedal;
                // KeepGasPedalInRange then raises it to MinimumGasPedalAmount. Slightly over the
                // target, the pedal is small and positive, for example 5 over gives 0.05.
                if (currentForwardSpeed > targetSpeed + aiData.BreakWhenOverTargetSpeedByThisAmountBikers)
                {
                    // This brake write happens after UpdateBikeControls has zeroed the brake for
                    // this update, so it stays in effect until the next update.
                    Actor.AIBikeController.InputWriter.Brake.Value = 1f;
                    gasPedal = (targetSpeed - currentForwardSpeed) / 30f;
                }
                else
                {
                    gasPedal = (currentForwardSpeed - targetSpeed) / 100f;
                }
            }
            else
            {
                // The denominator reduces to AdjustGasPedalWhenThisCloseToDesiredSpeed. f is how
                // far we are into the adjustment window, from 0 at its start to 1 at the target.
                // For example, with target 100, window 20, BaseGasPedal 1 and a maintain pedal of
                // 0.4, speed 90 gives f = 0.5 and a pedal of 0.5 * 0.6 + 0.4 = 0.7.
                float f = (currentForwardSpeed - (targetSpeed - aiData.AdjustGasPedalWhenThisCloseToDesiredSpeed)) / (targetSpeed - (targetSpeed - aiData.AdjustGasPedalWhenThisCloseToDesiredSpeed));
                f = (f < 0f) ? 0f : f;
                f = aiData.BaseGasPedal - f;
                float x = f * (aiData.BaseGasPedal - aiData.MinimumGasPedalForMaintainingSpeed) + aiData.MinimumGasPedalForMaintainingSpeed;
                gasPedal = x;
            }
        }
        return gasPedal;
    }

    /// <summary>
    /// Keeps the gas pedal in a valid range. Clamps it to [0.0f, 1.0f].
    /// </summary>
    private float KeepGasPedalInRange(float gasPedal)
    {
        // The bounds come from aiData, not a fixed 0..1.
        var maximumGasPedal = aiData.MaximumGasPedalAmount;
        var minimumGasPedal = aiData.MinimumGasPedalAmount;
        
        if (gasPedal > maximumGasPedal)
        {
            gasPedal = maximumGasPedal;
        }

        if (gasPedal < minimumGasPedal)
        {
            gasPedal = minimumGasPedal;
        }

        return gasPedal;
    }

    /// <summary>
    /// Calculates how fast we need to be going to magnet towards our target.
    /// </summary>
    private float CalculateMagneting(RRParticipant target, float targetSpeed)
    {
        var vecDistance = (target.RoadPosition.ProjectedPosition - Actor.RoadPosition.ProjectedPosition).sqrMagnitude;

        bool isTargetBikeInFrontOfUs = target.RoadPosition > Actor.RoadPosition;
        var distanceBetweenBikesRelativeToRoadVertical = Mathf.Sqrt(vecDistance);

        return GetNearTarget(isTargetBikeInFrontOfUs, distanceBetweenBikesRelativeToRoadVertical, targetSpeed);
    }

    private float GetNearTarget(bool isTargetBikeInFrontOfUs, float distanceBetweenBikesRelativeToRoadVertical, float targetSpeed)
    {
        RRPlayer assocPlayer = OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer;
        
        if (assocPlayer == null || (assocPlayer.actor.Bike.ForwardSpeed > (aiData.MinimumSpeedOfTargetToMagnet - 30f) && !assocPlayer.actor.AIBikeController.bikeScript.IsNitroOn))
        {
            // When the local player is fast and not on nitro, our speed is pinned to theirs plus
            // an offset. The offset grows with distance and uses the in-front or behind factor.
            // For example, modifier 0.5, distance 20, in-front factor 1.2 and player speed 100
            // give 112 before clamping to the magneting min/max. In every other case the incoming
            // targetSpeed is returned unchanged.
            var adjustment = aiData.MagnetingSpeedModifier * distanceBetweenBikesRelativeToRoadVertical;
            float sign = isTargetBikeInFrontOfUs ? 1 : -1;
            var inFront = aiData.MagnetingInFrontFactor;
            var behind = aiData.MagnetingBehindFactor;

            sign = isTargetBikeInFrontOfUs ? inFront : behind;
            adjustment *= sign;

            if (assocPlayer != null)
            {
                targetSpeed = assocPlayer.actor.CurrentForwardSpeed + adjustment;
            }
            else
            {
                targetSpeed = aiData.BaseSpeed + adjustment;
            }

            var maximumSpeed = aiData.MaximumMagnetingSpeed;
            
            targetSpeed = Mathf.Clamp(targetSpeed, aiData.MinimumMagnetingSpeed, maximumSpeed);

        }
        
        return targetSpeed;
    }

    /// <summary>
    /// Gets the speed we calculated with rubber-banding. Hardcoded to always scale to the local player and magnet to the local player
    /// will need to be expanded to other scenarios if there are any once we get into racing the AI
    /// </summary>
    private float CalculateRubberBanding(float targetSpeed)
    {
        var localPlayer = OnlineMultiplayerController.Instance.localActorOnThisComputer;

        var distanceTraveledInFrontOfAI = (localPlayer.RoadPosition.ProjectedPosition - Actor.RoadPosition.ProjectedPosition).sqrMagnitude;

        // magnet towards the player if we're within the fully magneting distance
        if (distanceTraveledInFrontOfAI < (aiData.DefaultFullyMagnetingDistance * aiData.DefaultFullyMagnetingDistance) && IsMeleeWeaponSelected)
        {
            return CalculateMagneting(localPlayer, targetSpeed);
        }

        return CalculateNormalRubberbanding(targetSpeed);

    }

    private float CalculateNormalRubberbanding(float targetSpeed)
    {
        RRActor localPlayer = OnlineMultiplayerController.Instance.localActorOnThisComputer;

        /// Recalculate local player position on new road.
        localPlayer.AIBikeController.DetermineRoadNodesInFrontAndBehindActorAltPath(AIBikeController.SearchRadius.All);

        Vector3 localPlayerPos = localPlayer.RoadPosition.ProjectedPosition;

        int localPlayerFrontIndex = localPlayer.RoadPosition.PrevNodeIndex;

        //this is basically just the vector magnitude squared, but it's faster because we don't have to do a square root
        float vecDistance = (localPlayerPos - Actor.RoadPosition.ProjectedPosition).sqrMagnitude;

        bool localPlayerIsInFrontOfUs = localPlayerFrontIndex > Actor.RoadPosition.PrevNodeIndex;

        float distance = aiData.StayNearPlayerMagnetingDistance;

        // Only ratchet the speed control straggler if we're ACTUALLY a straggler ie, our distance squared to the player
        // is MORE than distance (aka, the magnet distance).  There's a number more efficient ways to do this
        // but leaving it like this because it's easily readable to non programmers.
        if (vecDistance > (distance * distance))
        {
            if (localPlayerIsInFrontOfUs)
            {
                // Magnet the AI towards the player!
                targetSpeed = aiData.StayNearPlayerCatchUpSpeed;
            }
            else
            {
                targetSpeed = aiData.StayNearPlayerSlowDownSpeed;
            }
        }

        return targetSpeed;
    }

    public void ShutDownIfTooFarInFrontOfPlayerLoop()
    {
        if (Actor.HealthTracker.isAlive && Actor.IsOnlineAI)
        {
            var ourFrontIndex = Actor.RoadPosition.NextNodeIndex;
            var localPlayerFrontIndex = OnlineMultiplayerController.Instance.localActorOnThisComputer.RoadPosition.NextNodeIndex;

            if (ourFrontIndex > localPlayerFrontIndex)
            {
                // The check is "greater than", so 81 nodes ahead of the local player's next node
                // culls and 80 does not. For example, player at node 100 and AI at 181 is culled.
                if (ourFrontIndex - localPlayerFrontIndex > RoadNodesInFrontFarthestBackPlayerToAutoCull)
                {
                    (Actor.HealthTracker as ActorHealthTracker).AutoCullBecauseTooFarBehindPlayers();
                }
            }
        }
    }

    public void ShutDownIfTooFarBehindPlayerLoop()
    {
        if (Actor.HealthTracker.isAlive && Actor.IsOnlineAI)
        {
            var ourFrontIndex = Actor.RoadPosition.NextNodeIndex;
            var localPlayerFrontIndex = OnlineMultiplayerController.Instance.localActorOnThisComputer.RoadPosition.NextNodeIndex;

            if (ourFrontIndex < localPlayerFrontIndex)
            {
                // Behind, the limit is 20 nodes. With the player at node 100, an AI at node 79 (21
                // behind) is culled and one at node 80 is not.
                if (localPlayerFrontIndex - ourFrontIndex > RoadNodesBehindFarthestBackPlayerToAutoCull)
                {
                    (Actor.HealthTracker as ActorHealthTracker).AutoCullBecauseTooFarBehindPlayers();
                }
            }
        }
    }

    /// <summary>
    /// Sets the lane index. This can be called by the multiplayer controller.
    /// </summary>
    public void setLaneIndex(int lane)
    {
        targetLaneIndex = lane;
    }

    public void setExtendedLaneIndex(int lane)
    {
        targetExtendedLaneIndex = lane;
    }

    /// <summary>
    /// Each main-road offset expands into four entries at 0.25, 0.5, 0.75 and 1.0 of its value. For
    /// example, {30, 110} becomes {7.5, 15, 22.5, 30, 27.5, 55, 82.5, 110}. Entries are appended,
    /// so the lists grow on every call; the IsRRInitialized guard limits that to one call per
    /// instance.
    /// </summary>
    public void initializeExtendedLaneOffsets()
    {
        foreach (var rightLaneOffsetsMainRoad in Manager<RRSceneManager>.Instance.mainRoad.rightLaneOffsets)
        {
            rightLaneOffsetsExtended.Add(rightLaneOffsetsMainRoad * 0.25f);
            rightLaneOffsetsExtended.Add(rightLaneOffsetsMainRoad * 0.5f);
            rightLaneOffsetsExtended.Add(rightLaneOffsetsMainRoad * 0.75f);
            rightLaneOffsetsExtended.Add(rightLaneOffsetsMainRoad);
        }

        foreach (var leftLaneOffsetsMainRoad in Manager<RRSceneManager>.Instance.mainRoad.leftLaneOffsets)
        {
            leftLaneOffsetsExtended.Add(leftLaneOffsetsMainRoad * 0.25f);
            leftLaneOffsetsExtended.Add(leftLaneOffsetsMainRoad * 0.5f);
            leftLaneOffsetsExtended.Add(leftLaneOffsetsMainRoad * 0.75f);
            leftLaneOffsetsExtended.Add(leftLaneOffsetsMainRoad);
        }
    }

    /// <summary>
    /// Gets the index of the lane.
    /// </summary>
    public int GetLaneIndexAssumingWeAreOnMainRoad()
    {
        var currentLaneIndex = 1;
        float distanceBetweenLanes = 0f;
        RoadData mainRoad = Manager<RRSceneManager>.Instance.mainRoad;

        if (mainRoad.rightLaneOffsets.Length > 1)
        {
            // The lane spacing is the gap between the two outermost right offsets. With only one
            // right offset, twice that offset is used.
            distanceBetweenLanes = mainRoad.rightLaneOffsets[mainRoad.rightLaneOffsets.Length - 1] - mainRoad.rightLaneOffsets[mainRoad.rightLaneOffsets.Length - 2];
        }
        else
        {
            distanceBetweenLanes = mainRoad.rightLaneOffsets[0] * 2;
        }

        if (toRightOfRoad)
        {
            for (int i = mainRoad.rightLaneOffsets.Length - 1; i >= 0; i--)
            {
                // For example, with right offsets {10, 30}, two left offsets and a spacing of 20,
                // distance 25 matches i = 1 and returns 4. Distance 5 only matches i = 0 and
                // returns 3.
                if (distanceFromCenterOfRoad > mainRoad.rightLaneOffsets[i] - distanceBetweenLanes)
                {
                    currentLaneIndex = mainRoad.leftLaneOffsets.Length + i;
                    return currentLaneIndex + 1;
                }
            }
        }
        else
        {
            for (int i = mainRoad.leftLaneOffsets.Length - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > mainRoad.leftLaneOffsets[i] - distanceBetweenLanes)
                {
                    currentLaneIndex = mainRoad.leftLaneOffsets.Length - (i + 1);
                    return currentLaneIndex + 1;
                }
            }
        }
        return currentLaneIndex;
    }

    public int GetLaneIndexNextToUsAssumingWeAreOnMainRoad(RRBike enemy)
    {
        DetermineRoadNodesInFrontAndBehindActor(SearchRadius.All);
        // The timer advances by one Time.deltaTime per call, so the phase depends on how often
        // this method is called.
        timeIntervalForChoosingSpacingNextToPlayer += Time.deltaTime;
        bool isPlayerforwardOrBackward = false;

        // A negative local x for (us - enemy) means the enemy is to our right in the bike's frame.
        if (bikeTransform.InverseTransformDirection(currentPosition - enemy.bikePosition).x < 0)
        {
            isPlayerforwardOrBackward = true;
        }

        int currentLaneIndex = 1;
        float distanceBetweenLanes = 0f;
        RoadData mainRoad = Manager<RRSceneManager>.Instance.mainRoad;

        if (mainRoad.rightLaneOffsets.Length > 1)
        {
            // Extended lanes are quarter steps of the main lanes, so the match tolerance is an
            // eighth of the outer right gap, or a quarter of a single offset.
            distanceBetweenLanes = (mainRoad.rightLaneOffsets[mainRoad.rightLaneOffsets.Length - 1] - mainRoad.rightLaneOffsets[mainRoad.rightLaneOffsets.Length - 2]) / 8;
        }
        else
        {
            distanceBetweenLanes = mainRoad.rightLaneOffsets[0] / 4;
        }

        if (toRightOfRoad)
        {
            for (int i = rightLaneOffsetsExtended.Count - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > rightLaneOffsetsExtended[i] - distanceBetweenLanes)
                {
                    currentLaneIndex = leftLaneOffsetsExtended.Count + i;

                    // The timer cycles through phases. Under 1.5 s it picks +3 or -1. Under 2.5 s
                    // it picks +1. Under 4 s it picks +2 or 0. After that it picks +4 or -2, with
                    // a 3% chance per call to restart early, and a forced restart past 6 s. Awake
                    // seeds the timer randomly so AIs are out of phase with each other.
                    if (timeIntervalForChoosingSpacingNextToPlayer > 6.0f)
                    {
                        timeIntervalForChoosingSpacingNextToPlayer = 0.0f;
                    }
                    if (timeIntervalForChoosingSpacingNextToPlayer < 1.5f)
                    {
                        if (isPlayerforwardOrBackward)
                        {
                            return currentLaneIndex + 3;
                        }
                        else
                        {
                            return currentLaneIndex - 1;
                        }
                    }
                    else if (timeIntervalForChoosingSpacingNextToPlayer < 2.5f)
                    {
                        return currentLaneIndex + 1;
                    }
                    else if (timeIntervalForChoosingSpacingNextToPlayer < 4.0f)
                    {
                        if (isPlayerforwardOrBackward)
                        {
                            return currentLaneIndex + 2;
                        }
                        else
                        {
                            return currentLaneIndex;
                        }
                    }
                    else
                    {
                        if (UnityEngine.Random.value > 0.97f)
                        {
                            timeIntervalForChoosingSpacingNextToPlayer = 0.0f;
                        }
                        if (isPlayerforwardOrBackward)
                        {
                            return currentLaneIndex + 4;
                        }
                        else
                        {
                            return currentLaneIndex - 2;
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = leftLaneOffsetsExtended.Count - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > leftLaneOffsetsExtended[i] - distanceBetweenLanes)
                {
                    currentLaneIndex = leftLaneOffsetsExtended.Count - (i + 1);

                    if (timeIntervalForChoosingSpacingNextToPlayer > 6.0f)
                    {
                        timeIntervalForChoosingSpacingNextToPlayer = 0.0f;
                    }
                    if (timeIntervalForChoosingSpacingNextToPlayer < 1.5f)
                    {
                        if (isPlayerforwardOrBackward)
                        {
                            return currentLaneIndex + 3;
                        }
                        else
                        {
                            return currentLaneIndex - 1;
                        }
                    }
                    else if (timeIntervalForChoosingSpacingNextToPlayer < 2.5f)
                    {
                        return currentLaneIndex + 1;
                    }
                    else if (timeIntervalForChoosingSpacingNextToPlayer < 4.0f)
                    {
                        if (isPlayerforwardOrBackward)
                        {
                            return currentLaneIndex + 2;
                        }
                        else
                        {
                            return currentLaneIndex;
                        }
                    }
                    else if (timeIntervalForChoosingSpacingNextToPlayer < 4.5f)
                    {
                        if (UnityEngine.Random.value > 0.97f)
                        {
                            timeIntervalForChoosingSpacingNextToPlayer = 0.0f;
                        }
                        if (isPlayerforwardOrBackward)
                        {
                            return currentLaneIndex + 4;
                        }
                        else
                        {
                            return currentLaneIndex - 2;
                        }
                    }
                }
            }
        }
        return currentLaneIndex;
    }

    public void UpdateBikeControls(bool force = false)
    {
        bool rough = bikeScript.FrontWheelState == RRBike.WheelStates.ON_BUMPY_TERRAIN_SURFACE;
        var searchRadius = rough ? SearchRadius.All : SearchRadius.Nearby;
        DetermineRoadNodesInFrontAndBehindActor(searchRadius);
        DetermineRoadNodesInFrontAndBehindActorAltPath(searchRadius);

        ShutDownIfTooFarBehindPlayerLoop();
        ShutDownIfTooFarInFrontOfPlayerLoop();

        if (!force)
        {
            // buckets updates over a range of frames to smooth out the frame loads
            if ((--numFramesUntilUpdate) > 0) return;
        }

        // we're updating, reset our count
        if (numFramesUntilUpdate == 0)
        {
            numFramesUntilUpdate = NumFramesBetweenUpdates;
        }

        // The flag is cleared before the early returns below. An AI that stops steering therefore
        // stops requesting forced updates.
        isAnObstacleInFrontOfUs = false;

        if (bikeTransform == null) return;

        if (aiMode == AIBikeController.AIType.SitStill)
        {
            return;
        }
        else if (aiMode == AIBikeController.AIType.DEBUG_DriveForward)
        {
            InputWriter.Gas.Value = 0.7f;
            return;
        }
        else if (aiMode == AIBikeController.AIType.DEBUG_DriveForwardSlow)
        {
            InputWriter.Gas.Value = 0.1f;
            return;
        }

        currentForwardSpeed = bikeScript.ForwardSpeed;

        #region Reset Controls

        if (!Actor.ActorController.AllowInput) return;

        CheckForAIWeapons();

        if (bikeScriptAI != null)
        {
            bikeScriptAI.turningFactorOneToNegativeOne = 0f;
            bikeScriptAI.strafingFactorOneToNegativeOne = 0.0f;
        }

        if (InputWriter != null)
        {
            InputWriter.Brake.Value = 0.0f;
        }

        // Each update moves turnAmount 0.2 toward zero and snaps it to zero below 0.21. For
        // example, 0.5 goes to 0.3, then to 0.
        if (turnAmount > 0.0f)
        {
            turnAmount -= 0.2f;   
        }
        else if (turnAmount < 0.0f)
        {
            turnAmount += 0.2f;
        }

        if (Math.Abs(turnAmount) < 0.21f)
        {
            turnAmount = 0.0f;
        }

        turnAmountDueToObstacles = 0.0f;
        turnAmountTouchingAnotherBiker = 0.0f;

        strafeAmount = 0.0f;

        strafeAmountDueToObstacles = 0.0f;

        strafeAmountTouchingAnotherBiker = 0.0f;

        targetPositionForDriveOnPath = Vector3.zero;

        // 3600 is 60 squared, so a move of more than 60 units between the two position samples
        // re-runs both node searches over the whole road.
        if ((lastPosition - currentPosition).sqrMagnitude > 3600f)
        {
            DetermineRoadNodesInFrontAndBehindActor(SearchRadius.All);
            DetermineRoadNodesInFrontAndBehindActorAltPath(SearchRadius.All);
        }

        #endregion

        /// The order of this if-statements are very important for the AI's logic.
        AvoidObstacles();

        if (Mathf.Abs(turnAmountDueToObstacles) > 0.05f)
        {
            turnAmount = turnAmountDueToObstacles;
            strafeAmount = turnAmountDueToObstacles;
            activeDrivingAlgorithm = AIBikeController.CurrentAIDrivingAlgorithm.AvoidingObstacles;
        }
        else
        {
            // If no overrides, just drive on the target path as before
            activeDrivingAlgorithm = DriveOnPath();
        }

        // Combat needs all of the following: a nearby player or ally, less than 8 units of
        // vertical separation, no active obstacle avoidance, and the melee conditions from
        // ShouldWeSwitchAIToMeleeState.
        if (bikeScript.isWithin200UnitsOfPlayerOrAlly && bikeScriptAI.nearestPlayerOrAllyVerticalDistance < 8.0f && activeDrivingAlgorithm != AIBikeController.CurrentAIDrivingAlgorithm.AvoidingObstacles && ShouldWeSwitchAIToMeleeState() == true) 
        {
            // With maxDriveableRoadRadius 13, combat is allowed up to 17 units from the center
            // normally. In kicking or stay-on-road zones it is only allowed below 12.
            if (distanceFromCenterOfRoad < maxDriveableRoadRadius + 4)
            {
                if (IsAIInStayOnRoadZone || IsAIInKickingZone)
                {
                    if (distanceFromCenterOfRoad < maxDriveableRoadRadius - 1)
                    {
                        activeDrivingAlgorithm = AIBikeController.CurrentAIDrivingAlgorithm.Combat;
                    }
                }
                else
                {
                    activeDrivingAlgorithm = AIBikeController.CurrentAIDrivingAlgorithm.Combat;
                }
            }
        }

        if (activeDrivingAlgorithm == AIBikeController.CurrentAIDrivingAlgorithm.Combat)
        {
            // The return value is ignored so the mode stays Combat. The call only retargets the
            // steering point to the extended combat lane.
            DriveOnPath(true);
        }

        // Above speed 60, a hard turn on an alternate path cuts the gas completely. Otherwise a
        // blocking enemy may override the gas, and if not, the normal gas calculation applies.
        if (currentForwardSpeed > 60f && IsHardTurnOnAlternatePath())
        {
            InputWriter.Gas.Value = 0;
        }
        else if (!SpeedUpIfEnemyIsBlockingMeFromCombatWithPlayer())
        {
            InputWriter.Gas.Value = CalculateGasPedal(currentForwardSpeed);
        }

        turnAmount = Mathf.Clamp(turnAmount, -2f, 2f);

        strafeAmount = Mathf.Clamp(strafeAmount, -2f, 2f);

        bikeScriptAI.turningFactorOneToNegativeOne = turnAmount;
        bikeScriptAI.strafingFactorOneToNegativeOne = strafeAmount;


        if (currentForwardSpeed < 5)
        {
            InputWriter.Reverse.Value = 0;
        }

        if (forwardRayCastResults.DirectInFrontHit)
        {
            // FixedUpdate reads this flag on the next step to request a forced, off-cycle update.
            isAnObstacleInFrontOfUs = true;
        }

        CheckForLaneSwitch();
    }

    public void RandomizeLaneIndex()
    {
        // The int overload of Random.Range excludes its maximum, so the result is
        // 1..NumberOfLanes.
        targetLaneIndex = UnityEngine.Random.Range(1, roadData.NumberOfLanes + 1);
    }

    private bool IsHardTurnOnAlternatePath()
    {
        if (activeDrivingAlgorithm != AIBikeController.CurrentAIDrivingAlgorithm.AvoidingObstacles)
        {
            RoadNode node = roadData.nodes[currentLookAheadIndex];
            if (!node.isOnMainRoad)
            {
                Vector3 localSpace = bikeScript.bikeTransform.InverseTransformDirection(targetPositionForDriveOnPath - bikeScript.bikeTransform.position);
                Vector2 vecTowardTarget = new Vector2(localSpace.x, localSpace.z);
                vecTowardTarget = vecTowardTarget.normalized;
                // Since the direction is normalized, a sideways component over 0.2 means the
                // target is more than about 11.5 degrees off our heading.
                if (Mathf.Abs(vecTowardTarget.x) > 0.2f)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool SpeedUpIfEnemyIsBlockingMeFromCombatWithPlayer()
    {
        if (activeDrivingAlgorithm == AIBikeController.CurrentAIDrivingAlgorithm.Combat)
        {
            Transform RacerTarget = targetBikeTransformWeAreMagneting;

            Rigidbody bikeRigidbody = bikeScript.Rigidbody;
            RaycastHit hitInfo;
            if (bikeTransform.InverseTransformDirection(RacerTarget.position - currentPosition).x > 0)
            {
                // The ray starts 0.5 units to the side and 1 unit behind, and probes 2 units
                // toward the side the magnet target is on. Any enemy hit there other than the
                // target triggers the speed-up.
                Physics.Raycast(new Ray(bikeRigidbody.position + bikeTransform.right * 0.5f + bikeTransform.forward * -1.0f, bikeTransform.right), out hitInfo, 2.0f, aiData.EnemyLayerMask);

                if (RRDebug.ShowBikeAIPathing)
                {
                    Debug.DrawRay(bikeRigidbody.position + bikeTransform.right * 0.5f + bikeTransform.forward * -1.0f, bikeTransform.right * 2f, Color.white, 1f);
                }
            }
            else
            {
                Physics.Raycast(new Ray(bikeRigidbody.position - bikeTransform.right * 0.5f + bikeTransform.forward * -1.0f, -bikeTransform.right), out hitInfo, 2.0f, aiData.EnemyLayerMask);

                if (RRDebug.ShowBikeAIPathing)
                {
                    Debug.DrawRay(bikeRigidbody.position - bikeTransform.right * 0.5f + bikeTransform.forward * -1.0f, -bikeTransform.right * 2f, Color.white, 1f);
                }
            }
            if (hitInfo.transform != null)
            {
                if (hitInfo.transform != targetBikeTransformWeAreMagneting)
                {
                    // A gas value of 1.5 goes above the normal pedal range. Returning true skips
                    // the normal gas calculation for this update.
                    InputWriter.Gas.Value = 1.5f;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Does this AI have a weapon they should use right now; checks to make sure an AI doesn't drop their weapon while using it. Might select second AI weapon, too.
    /// </summary>
    private void CheckForAIWeapons()
    {
        if (justDisarmed)
        {
            // when an AI gets hit and disarmed, they stop attacking for a few seconds
            return;
        }

        if (firstTimeWeaponCheck)
        {
            // The droppable check runs once; the pipe-bomb detector is only active for AIs that
            // carry a droppable.
            doWeHaveADroppableWeapon = DoWeHaveADroppableExplosiveWeapon();
            pipeBombDetectorScript.gameObject.SetActive(doWeHaveADroppableWeapon); // The radius that sometimes will let us drop things on head

            firstTimeWeaponCheck = false;
        }

        WeaponBase targetWeapon = Actor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;

        if (doWeHaveADroppableWeapon)
        {
            // With a droppable in the inventory, melee is preferred when no opponent is inside the
            // pipe-bomb radius, and the droppable otherwise. Selection is retried whenever nothing
            // is selected.
            if (pipeBombDetectorScript.opponentBikesInRange.Count == 0)
            {
                if (!IsMeleeWeaponSelected || targetWeapon == null)
                {
                    var isMeleeSelected = SelectBestMeleeWeapon();
                    if (isMeleeSelected)
                    {
                        IsDroppableExplosiveWeaponSelected = false;
                        IsMeleeWeaponSelected = true;
                    }
                }
            }
            else
            {
                if (!IsDroppableExplosiveWeaponSelected || targetWeapon == null)
                {
                    bool isDroppableExplosiveWeaponSelected = SelectBestDroppableExplosiveWeapon();
                    if (isDroppableExplosiveWeaponSelected)
                    {
                        IsMeleeWeaponSelected = false;
                        IsDroppableExplosiveWeaponSelected = true;
                    }
                }
            }
        }
        else
        {
            if (!IsMeleeWeaponSelected || targetWeapon == null)
            {
                IsMeleeWeaponSelected = SelectBestMeleeWeapon();
            }
        }
    }

    /// <summary>
    /// Picks the road node to steer towards, looking further ahead the faster we go.
    /// </summary>
    private void CalculateCurrentLookAheadIndexUsingRoadMarkers()
    {
        float distanceSquaredToLookAheadNode;
        float speed = bikeScript.ForwardSpeed;
        int forwardMagnitude = 6;

        if (speed > 60f)
        {
            float topSpeed = 200f;
            // Top speed is at least 200, raised to MaxSpeed or to the current speed. This keeps
            // speedBelowTop from going negative and speedRange from being zero.
            if (bikeScriptAI.MaxSpeed > 200f)
            {
                topSpeed = bikeScriptAI.MaxSpeed;
            }
            if (topSpeed < speed)
            {
                topSpeed = speed;
            }
            float speedBelowTop = topSpeed - speed;
            float speedRange = topSpeed - 60f;
            // Above 60, the look-ahead scale rises linearly from 0.5 at speed 60 to 1.0 at top
            // speed, so forwardMagnitude goes from 6 to 12. That matches the below-60 value of 6
            // at the boundary. For example, at speed 130 with top speed 200, the scale is 1.5 -
            // (0.5 * 70 / 140 + 0.5) = 0.75, giving 9 nodes.
            float lookAheadScale = -(0.5f * speedBelowTop / speedRange + 0.5f) + 1.5f;
            forwardMagnitude = Mathf.RoundToInt(12f * lookAheadScale);
        }

        if (roadNodeInFrontOfBikeIndexRouteRiderWillTake + forwardMagnitude < roadData.nodes.Length)
        {
            currentLookAheadIndex = roadNodeInFrontOfBikeIndexRouteRiderWillTake + forwardMagnitude;
            distanceSquaredToLookAheadNode = (currentPosition - roadData.nodes[currentLookAheadIndex].position).sqrMagnitude;
        }
        else
        {
            currentLookAheadIndex = roadNodeInFrontOfBikeIndexRouteRiderWillTake;
            distanceSquaredToLookAheadNode = (currentPosition - roadNodeInFrontOfBikeRouteRiderWillTake).sqrMagnitude;
        }

        if (currentLookAheadIndex + 3 < roadData.nodes.Length)
        {
            currentFurtherLookAheadIndex = currentLookAheadIndex + 3;
        }
        else
        {
            currentFurtherLookAheadIndex = currentLookAheadIndex;
        }

        // never steer towards a node closer than 30 units
        while (distanceSquaredToLookAheadNode < 900f && currentLookAheadIndex != roadData.nodes.Length - 1)
        {
            currentLookAheadIndex++;
            distanceSquaredToLookAheadNode = (currentPosition - roadData.nodes[currentLookAheadIndex].position).sqrMagnitude;
        }
    }

    private bool DoWeHaveADroppableExplosiveWeapon()
    {
        WeaponBase[] weaponsInInventory = Actor.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory;

        for (int i = 0; i < weaponsInInventory.Length; ++i)
        {
            DroppableExplosiveWeapon droppableExplosiveWeapon = weaponsInInventory[i] as DroppableExplosiveWeapon;
            if (droppableExplosiveWeapon != null)
            {
                // The first droppable found also supplies the fuse combat controller for the
                // detector.
                pipeBombDetectorScript.aiFuseCombatController = weaponsInInventory[i].GetComponent<AIPipeBombCombatController>();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Selects pipembomb off the weapon wheel.
    /// </summary>
    private bool SelectBestDroppableExplosiveWeapon()
    {
        int itemNumber = 0;
        bool foundADroppableWeapon = false;

        WeaponBase[] weaponsInInventory = Actor.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory;

        for (int i = 0; i < weaponsInInventory.Length; ++i)
        {
            DroppableExplosiveWeapon droppableExplosiveWeapon = weaponsInInventory[i] as DroppableExplosiveWeapon;
            if (droppableExplosiveWeapon != null)
            {
                foundADroppableWeapon = true;
                break;
            }
            ++itemNumber;
        }

        if (foundADroppableWeapon == false)
        {
            pipeBombDetectorScript.StopAllCoroutines();
            pipeBombDetectorScript.gameObject.SetActive(false);
            return false;
        }

        // Wheel slots 0, 1 and 2 map to left, up and right. Higher slots press nothing.
        if (itemNumber == 0)
        {
            InputWriter.SelectWeaponLeft.PressAndRelease();
        }
        else if (itemNumber == 1)
        {
            InputWriter.SelectWeaponUp.PressAndRelease();
        }
        else if (itemNumber == 2)
        {
            InputWriter.SelectWeaponRight.PressAndRelease();
        }
        return true;
    }

    /// <summary>
    /// Selects the best melee weapon off the weapon wheel.
    /// </summary>
    private bool SelectBestMeleeWeapon()
    {
        bestMeleeWeapon = null;
        var indexAlongWeaponWheel = 0;
        int indexOfBestWeapon = 0;
        foreach (var weapons in Actor.UnchangingElements.myWeaponSelectScript.allWeaponsInInventory)
        {
            if (weapons != null)
            {
                MeleeWeaponBase meleeWeapon = weapons.GetComponent<MeleeWeaponBase>();

                if (meleeWeapon != null)
                {
                    if (bestMeleeWeapon == null)
                    {
                        bestMeleeWeapon = meleeWeapon;
                        indexOfBestWeapon = indexAlongWeaponWheel;
                    }
                    else
                    {
                        SwingableMeleeWeapon swingableMeleeWeapon = bestMeleeWeapon as SwingableMeleeWeapon;
                        SwingableMeleeWeapon swingableMeleeWeapon1 = meleeWeapon as SwingableMeleeWeapon;
                        if (swingableMeleeWeapon != null && swingableMeleeWeapon1 != null)
                        {
                            if (swingableMeleeWeapon.WeaponBaseAttackDamagePtsForAI < swingableMeleeWeapon1.WeaponBaseAttackDamagePtsForAI)
                            {
                                bestMeleeWeapon = meleeWeapon;
                                indexOfBestWeapon = indexAlongWeaponWheel;
                            }
                        }
                    }
                }
            }
            ++indexAlongWeaponWheel;
        }

        if (bestMeleeWeapon == null)
        {
            return false;
        }

        if (indexOfBestWeapon == 0)
        {
            InputWriter.SelectWeaponLeft.PressAndRelease();
        }
        else if (indexOfBestWeapon == 1)
        {
            InputWriter.SelectWeaponUp.PressAndRelease();
        }
        else if (indexOfBestWeapon == 2)
        {
            InputWriter.SelectWeaponRight.PressAndRelease();
        }
        return true;
    }

    /// <summary>
    /// Should we set aiMode to meele?
    /// </summary>
    private bool ShouldWeSwitchAIToMeleeState()
    {
        if (isMagnetingATarget == false)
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

    /// <summary>
    /// Sets the position we steer towards: the look-ahead road node in our target lane,
    /// or the extended combat lane when fighting.
    /// </summary>
    private AIBikeController.CurrentAIDrivingAlgorithm DriveOnPath(bool useExtendedCombatLanes = false)
    {
        CalculateCurrentLookAheadIndexUsingRoadMarkers();

        Vector3 targetPosition;
        // Lane 0 means "no lane". It is used inside shortcut trigger boxes and when a car occupies
        // our target lane.
        int laneIndex = (bikeScript.inShortcutTriggerBoxCount > 0 || IsCarBlockingTargetLane()) ? 0 : targetLaneIndex;

        if (roadData.nodes.Length > currentFurtherLookAheadIndex)
        {
            if (useExtendedCombatLanes)
            {
                targetPosition = roadData.GetWorldPosition(currentLookAheadIndex, targetExtendedLaneIndex, null, true);
            }
            else
            {
                targetPosition = roadData.GetWorldPosition(currentLookAheadIndex, laneIndex, null, false);
            }
        }
        else if (useExtendedCombatLanes)
        {
            targetPosition = roadData.GetWorldPosition(roadData.nodes.Last().index, targetExtendedLaneIndex, null, true);
        }
        else
        {
            targetPosition = roadData.GetWorldPosition(roadData.nodes.Last().index, laneIndex, null, false);
        }

        // With no lane to follow, the target is moved along the center direction by our current
        // distance from the center, clamped to 0..maxDriveableRoadRadius.
        if (laneIndex == 0)
        {
            // no lane to follow, so keep our current distance from the road center
            float distanceFromCenter = Mathf.Clamp(distanceFromCenterOfRoadRouteRiderWillTake, 0f, maxDriveableRoadRadius);
            if (toRightOfRoadRouteRiderWillTake)
            {
                targetPosition += -directionToRoadCenterRouteRiderWillTake * distanceFromCenter;
            }
            else
            {
                targetPosition -= directionToRoadCenterRouteRiderWillTake * distanceFromCenter;
            }
        }
        else
        {
            targetPosition += directionToRoadCenterRouteRiderWillTake * randomLaneOffset;
        }

        // At the end of the road the method reports None and leaves targetPositionForDriveOnPath
        // at the zero set during the control reset.
        if (currentLookAheadIndex + 1 > roadData.nodes.Length - 1)
        {
            return AIBikeController.CurrentAIDrivingAlgorithm.None;
        }

        targetPositionForDriveOnPath = targetPosition;
        return AIBikeController.CurrentAIDrivingAlgorithm.DriveOnPath;
    }

    private bool IsCarBlockingTargetLane()
    {
        List<RRCar> pooledCars = Manager<RRTrafficManager>.Instance.pooledCars;
        for (var i = 0; i < pooledCars.Count; i++)
        {
            RRCar car = pooledCars[i];
            
            /// some cars set their own lane to -1, probably so they can go into extended lanes and overtake civilians for a while
            /// (so don't 'reset' this on them)
            if (car.IsCarRRActuated == false)
            {
                continue;
            }

            int laneIndex = car.AIController.whichLaneAmISupposedToBeIn;

            if (laneIndex == targetLaneIndex)
            {
                var nextNodeIndexDiff = car.roadPosition.PrevNodeIndex - Actor.RoadPosition.PrevNodeIndex;
                if (nextNodeIndexDiff >= -10 && nextNodeIndexDiff <= 10)
                {
                    var sqrDist = (car.Rigidbody.position - bikeScript.Rigidbody.position).sqrMagnitude;
                    if (sqrDist < 500f)
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Detects raytraced collisions with applicable objects.
    /// </summary>
    private void DetectObstacleCollisions()
    {
        timeToCollide = 0;
        forwardRayCastResults.NullifyHitInfos();  // This is what resets and makes it false

        leftVectorRelativeToBikeHeading = Vector3.Cross(forwardDirection, roadNormal).normalized;
        Vector3 directionToRoadNodeBehindBike = (roadNodeInFrontOfBikeRouteRiderWillTake - roadNodeBehindBikeRouteRiderWillTake).normalized;
        Vector3 directionToBlah;
        if (roadNodeInFrontOfBikeIndexRouteRiderWillTake + 5 < roadData.nodes.Length)
        {
            directionToBlah = (roadData.nodes[roadNodeInFrontOfBikeIndexRouteRiderWillTake + 5].position - roadNodeBehindBikeRouteRiderWillTake).normalized;
        }
        else
        {
            directionToBlah = directionToRoadNodeBehindBike;
        }

        if (directionToBlah == Vector3.zero)
        {
            directionToBlah = bikeScript.bikeTransformForward;
        }


        // Builds a fan of rays, each starting 1 unit up and cast toward the road node 5 past the
        // front node. The cast length is traceDistance plus the current speed. Slot 0 of the left
        // array starts 18 bike widths to the left, which is 8.64 units with bikeWidth 0.48.
        var startPosition = bikeScript.Rigidbody.position + Vector3.up + (leftVectorRelativeToBikeHeading * bikeWidth * 18f);
        forwardRayCastResults.leftHitInfoArray[0].hit = Physics.Raycast(startPosition, directionToBlah, out forwardRayCastResults.leftHitInfoArray[0].hitInfo, traceDistance + (currentForwardSpeed * 1f), ObstacleLayer);

        var indexOfLeft = 1;                                       // want to start at 1, not 0
        var offsetToStartAt = 8;                                  // used to start with the left-most edge
        // Slots 1..8 of the left array step inward in 2-bike-width steps, from 16 widths down to 2
        // widths. Slot 8 is therefore the ray nearest the bike, and slot 1 is the outermost of
        // this group.
        Vector3 totalOffset = leftVectorRelativeToBikeHeading * bikeWidth * 2f;
        while (indexOfLeft != 9)                                  // Stops the overrun because there are only 9 elements in the array 0 - 8
        {
            startPosition = bikeScript.Rigidbody.position + Vector3.up + (totalOffset * offsetToStartAt);

            forwardRayCastResults.leftHitInfoArray[indexOfLeft].hit = Physics.Raycast(startPosition, directionToBlah, out forwardRayCastResults.leftHitInfoArray[indexOfLeft].hitInfo, traceDistance + (currentForwardSpeed * 1f), ObstacleLayer);

            --offsetToStartAt;
            ++indexOfLeft;
        }

        var indexOfRight = 0;
        // Right slots 0..8 start 18 widths to the right and step in to 2 widths. The same slot
        // index on each side is the same distance from the bike, which is what AvoidObstacles
        // relies on when it pairs them. Both arrays need at least 9 entries.
        var offsetToStartAtForRight = 9;
        while (indexOfRight != 9)
        {
            startPosition = bikeScript.Rigidbody.position + Vector3.up + (-totalOffset * offsetToStartAtForRight);
            forwardRayCastResults.rightHitInfoArray[indexOfRight].hit = Physics.Raycast(startPosition, directionToBlah, out forwardRayCastResults.rightHitInfoArray[indexOfRight].hitInfo, traceDistance + (currentForwardSpeed * 1f), ObstacleLayer);

            --offsetToStartAtForRight;
            ++indexOfRight;
        }
    }

    /// <summary>
    /// Updates which road node we're closest to; our imaginary location on the road
    /// so that we can stay with in bounds of it.
    /// </summary>
    private void UpdateBikeOnRoadLocationRouteRiderWillTake()
    {
        distanceFromCenterOfRoadRouteRiderWillTake = Mathfx.getDistanceFromRoadCenter(roadNodeBehindBikeRouteRiderWillTake, roadNodeInFrontOfBikeRouteRiderWillTake, currentPosition, ref directionToRoadCenterRouteRiderWillTake);

        // The y component is swapped for the center direction's own y, so vertical offset adds a
        // non-negative term. A positive dot means the center lies toward our left, so we are on
        // the right. For example, a left vector of (-1,0,0) with the center at (-1,0,0) gives 1,
        // which means right.
        var dotProduct = Vector3.Dot(new Vector3(leftVectorRelativeToNextRoadNodeRouteRiderWillTake.x, directionToRoadCenterRouteRiderWillTake.y, leftVectorRelativeToNextRoadNodeRouteRiderWillTake.z), directionToRoadCenterRouteRiderWillTake);
        toRightOfRoadRouteRiderWillTake = dotProduct > 0f;
    }

    /// <summary>
    /// Updates which road node we're closest to; our imaginary location on the road
    /// so that we can stay with in bounds of it.
    /// </summary>
    private void UpdateBikeOnRoadLocation()
    {
        distanceFromCenterOfRoad = Mathfx.getDistanceFromRoadCenter(Actor.RoadPosition.PrevNodePosition, Actor.RoadPosition.NextNodePosition, currentPosition, ref directionToRoadCenter);
        var dotProduct = Vector3.Dot(new Vector3(leftVectorRelativeToNextRoadNode.x, directionToRoadCenter.y, leftVectorRelativeToNextRoadNode.z), directionToRoadCenter);
        toRightOfRoad = dotProduct > 0f;
    }

    /// <summary>
    /// Determines whether obstructing car is in our lane. Because we don't want to avoid cars
    /// that are in different directions.
    /// </summary>
    private bool CheckIfWeAreCloseToTheLaneOfObstructingVehicle(RRCarAIController carAIScript)
    {
        // Our distance from the center is given a sign (+ on the right side) so it can be compared
        // with the car's signed lane offset. The test window is ±5.825 units.
        var ourDistanceFromCenterCompass = (distanceFromCenterOfRoad) * (toRightOfRoadRouteRiderWillTake ? 1 : -1);
        var ourDistFromCarCenter = ourDistanceFromCenterCompass - carAIScript.laneDistanceFromRoadCenter;

        if (ourDistFromCarCenter < 5.825f && ourDistFromCarCenter > -5.825f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Note: Civilians don't currently do lane updates (or overtake)
    /// </summary>
    private void InitializeTargetLaneIndex()
    {
        // Inside the road width we snap to the nearest lane; anywhere further out gets a random
        // lane.
        if (distanceFromCenterOfRoad <= roadData.baseRoadWidth)
        {
            targetLaneIndex = GetClosestLaneIndex();
        }
        else
        {
            RandomizeLaneIndex();
        }

        // The offset is up to half a lane either way. For example, width 20 with 4 lanes allows
        // ±2.5 units.
        float laneWidth = roadData.baseRoadWidth / roadData.NumberOfLanes / 2;
        randomLaneOffset = UnityEngine.Random.Range(-laneWidth, laneWidth);
    }

    private void CheckForLaneSwitch()
    {
        // The first call picks a random interval because timeBetweenLaneSwitches starts at 0.
        // StayInLane turns lane switching off entirely.
        if (!StayInLane)
        {
            if (timeBetweenLaneSwitches <= 0)
            {
                timeBetweenLaneSwitches = UnityEngine.Random.Range(aiData.MinimumTimeBetweenLaneSwitches, aiData.MaximumTimeBetweenLaneSwitches);
            }

            timeSinceLastLaneSwitch += Time.deltaTime;

            if (timeSinceLastLaneSwitch > timeBetweenLaneSwitches)
            {
                RandomizeLaneIndex();
                timeSinceLastLaneSwitch = 0;
                timeBetweenLaneSwitches = UnityEngine.Random.Range(aiData.MinimumTimeBetweenLaneSwitches, aiData.MaximumTimeBetweenLaneSwitches);
            }
        }
    }

    /// <summary>
    /// Gets the index of the closest lane, based on closest offset. We want 1 at extreme right, and highest value at extreme left
    /// The left offset array is built from center in descending order {270, 190, 110, 30}      note:  The highest left root offset = width of road
    /// The right offset array is built from center in ascending order {-93, -183, -273}
    /// </summary>
    private int GetClosestLaneIndex()
    {
        // This is the same numbering as GetLaneIndexAssumingWeAreOnMainRoad, but it uses the
        // current roadData and the route-side flag.
        int currentLaneIndex = 1;
        float distanceBetweenLanes = 0f;

        if (roadData.rightLaneOffsets.Length > 1)
        {
            distanceBetweenLanes = roadData.rightLaneOffsets[roadData.rightLaneOffsets.Length - 1] - roadData.rightLaneOffsets[roadData.rightLaneOffsets.Length - 2];
        }
        else
        {
            distanceBetweenLanes = roadData.rightLaneOffsets[0] * 2;
        }

        if (toRightOfRoadRouteRiderWillTake)
        {
            for (int i = roadData.rightLaneOffsets.Length - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > roadData.rightLaneOffsets[i] - distanceBetweenLanes)
                {
                    currentLaneIndex = roadData.leftLaneOffsets.Length + i;
                    return currentLaneIndex + 1;
                }
            }
        }
        else
        {
            for (int i = roadData.leftLaneOffsets.Length - 1; i >= 0; i--)
            {
                if (distanceFromCenterOfRoad > roadData.leftLaneOffsets[i] - distanceBetweenLanes)
                {
                    currentLaneIndex = roadData.leftLaneOffsets.Length - (i + 1);
                    return currentLaneIndex + 1;
                }
            }
        }
        return currentLaneIndex;
    }

    /// <summary>
    /// If enemy is in front of us, this is the logic to ensure that we.
    /// So, does A) a strafe out if we encounter a wall and have room next to us
    /// Next is B) a throttle off and VERY small turn back towards the center of the road to still act like the enemy gained.
    /// Finally, C) force variable strafe out when we are pushed back to decision making about A or B.
    /// </summary>
    private void AvoidObstacles()
    {
        // Added to make traffic cars allow the AI to pass through them when they're going in the same direction
        bool sameDirectorCarInFront = forwardRayCastResults.CarThatIsInFrontOfUs != null && Vector3.Dot(forwardRayCastResults.CarThatIsInFrontOfUs.transform.forward, bikeScript.transform.forward) > .5;
        // Added check for different car directions to be specific
        if (forwardRayCastResults.DirectInFrontHit == false || (sameDirectorCarInFront && (forwardRayCastResults.CarThatIsInFrontOfUs.Rigidbody.position - bikeScript.Rigidbody.position).sqrMagnitude > collisionDistanceSquaredForSameDirectionTraffic))
        {
            return;
        }

        DetectObstacleCollisions();
        differenceOfHorizontalDirectionOfCarAndBiker = 0.0f;

        if (forwardRayCastResults.DirectInFrontHit)
        {
            RRCar carThatIsInFrontOfUs = forwardRayCastResults.CarThatIsInFrontOfUs;

            bikeVelocity = bikeScript.Rigidbody.velocity;

            if (carThatIsInFrontOfUs != null)
            {
                RRCarAIController carAIScript = carThatIsInFrontOfUs.AIController;

                /// for traffic, we only want to difference based on horizontal vectors
                if (carAIScript != null && carAIScript.amIDrivingInMyLane)
                {
                    // This applies to a car holding its lane. We only steer around it when we are
                    // within 5.825 units of that lane; otherwise the whole avoidance step is
                    // skipped.
                    if (!CheckIfWeAreCloseToTheLaneOfObstructingVehicle(carAIScript))
                        return;
                }

                Vector3 carVelocity = Vector3.zero;
                differenceOfHorizontalDirectionOfCarAndBiker = transform.InverseTransformDirection(bikeVelocity).x - transform.InverseTransformDirection(carVelocity).x;
            }
            else
            {
                differenceOfHorizontalDirectionOfCarAndBiker = transform.InverseTransformDirection(bikeVelocity).x;
            }

            bool shouldStayOnRoad = IsAIInKickingZone || IsAIInStayOnRoadZone;
            // With carVelocity fixed at zero, this difference is just the bike's sideways velocity
            // in this object's local space. Below 7.25, the first free left slot is taken without
            // checking the right side.
            bool fastRacer = differenceOfHorizontalDirectionOfCarAndBiker < 7.25f;

            var hasAvoidedCollision = false;

            var iLeft = 8;                              // start at the left-most ray
            var horizontalIndex = 1;                    // the offset we'll use for our turn amount when we avoid the object
            // A same-direction car gets a gentle 0.333 scale, so the first free slot yields about
            // 0.11. Anything else gets 3.0, so even the innermost free slot yields about 0.99.
            float newTurnAmount = sameDirectorCarInFront ? 0.333f : 3.0f;

            // Despite the comment on iLeft, slot 8 is the innermost ray, so the search goes from
            // the gap nearest the bike outward. horizontalIndex runs 1..9, so a free slot close by
            // gives a small turn and a far one a large turn. For example, with newTurnAmount 3.0
            // the first slot gives 0.99 and the second gives 1.98, which is clamped to 1.2. A free
            // left slot steers negative and a free right slot steers positive.
            for (; !hasAvoidedCollision && iLeft != -1; --iLeft, ++horizontalIndex)
            {
                // These out-of-bounds flags only apply in kicking or stay-on-road zones. They fire
                // when we are within 1.2 units of maxDriveableRoadRadius on that side of the road.
                bool outOfBoundsLeft = shouldStayOnRoad && !toRightOfRoad && maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f;
                bool outOfBoundsRight = shouldStayOnRoad && toRightOfRoad && maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f;

                if (!forwardRayCastResults.leftHitInfoArray[iLeft].hit && !outOfBoundsLeft)
                {
                    if (fastRacer)
                    {
                        turnAmountDueToObstacles = (-0.33f * horizontalIndex) * newTurnAmount;
                        hasAvoidedCollision = true;
                    }
                    else if (iLeft > 0)
                    {
                        bool hitRighAndNextRight =  forwardRayCastResults.rightHitInfoArray[iLeft - 1].hit && forwardRayCastResults.rightHitInfoArray[iLeft].hit;
                        if (hitRighAndNextRight || outOfBoundsRight)
                        {
                            turnAmountDueToObstacles = (-0.33f * horizontalIndex) * newTurnAmount;
                            hasAvoidedCollision = true;
                            break;
                        }

                        if (!shouldStayOnRoad && toRightOfRoad && maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f)
                        {
                            turnAmountDueToObstacles = (-0.33f * horizontalIndex) * newTurnAmount;
                            hasAvoidedCollision = true;
                            break;
                        }
                    }
                }

                if (!forwardRayCastResults.rightHitInfoArray[iLeft].hit && !hasAvoidedCollision)
                {
                    if (outOfBoundsRight)
                    {
                        continue;
                    }

                    if (differenceOfHorizontalDirectionOfCarAndBiker > -7.25f)
                    {
                        hasAvoidedCollision = true;
                        turnAmountDueToObstacles = (0.33f * horizontalIndex) * newTurnAmount;
                    }
                    else if (iLeft > 0)
                    {
                        bool leftHitAndLeftNextHit = forwardRayCastResults.leftHitInfoArray[iLeft - 1].hit && forwardRayCastResults.leftHitInfoArray[iLeft].hit;
                        if (leftHitAndLeftNextHit || outOfBoundsLeft)
                        {
                            turnAmountDueToObstacles = (0.33f * horizontalIndex) * newTurnAmount;
                            hasAvoidedCollision = true;
                            break;
                        }
                        else if (!shouldStayOnRoad && !toRightOfRoad && maxDriveableRoadRadius < distanceFromCenterOfRoad + 1.2f)
                        {
                            turnAmountDueToObstacles = (0.33f * horizontalIndex) * newTurnAmount;
                            hasAvoidedCollision = true;
                        }
                    }
                }
            }
            if (hasAvoidedCollision)
            {
                // The clamp keeps obstacle steering within ±1.2. UpdateBikeControls only lets it
                // override path driving when its magnitude is above 0.05.
                turnAmountDueToObstacles = Mathf.Clamp(turnAmountDueToObstacles, -1.2f, 1.2f);
            }
        }
    }

    /// <summary>
    /// Conditional("UNITY_EDITOR") removes calls to this method from builds without that symbol.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void CreateAIDebugTextMesh()
    {
        /// Would be cleaner if we had a constant flag for debug
        if (!RRDebug.ShowAIStates)
        {
            return;
        }

        // return if we already have our text meshes created
        if (textMeshToShowAIState != null)
        {
            return;
        }

        if (bikeScript.AssociatedActor == null)
        {
            PDLogger.Log(this, "Can't create AI debug text mesh because our associated actor reference hasn't been setup yet");
            return;
        }

        var textOverlay = (GameObject)Instantiate(DEBUG_TextMeshPrefab, transform.position, Quaternion.identity);
        textOverlay.name = "AI Debug Text";
        textOverlay.transform.parent = bikeScript.AssociatedActor.transform;

        textMeshToShowAIState = textOverlay.GetComponent<TextMesh>();
        textMeshToShowAIState.text = "Test State";
        textMeshToShowAIState.color = Color.red;
        textMeshToShowAIState.characterSize = 0.094f;
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void UpdateBikeAIDebugTextMesh()
    {
        /// Would be cleaner if we had a constant flag for debug
        if (!RRDebug.ShowAIStates)
        {
            return;
        }

        textMeshToShowAIState.gameObject.GetComponent<MeshRenderer>().enabled = true;

        strBuilder.Length = 0;
        strBuilder.AppendFormat("{0}\n", steeringAlgorithmDebugText);
        strBuilder.AppendLine(Actor.gameObject.name);
        strBuilder.AppendFormat("Gas Pedal: {0:0.00}\n", InputWriter == null ? 0 : InputWriter.Gas.Value);
        strBuilder.AppendFormat("Speed: {0:0.00}\n", currentForwardSpeed);
        strBuilder.AppendFormat("Turn Amount: {0}\n", turnAmount);
        strBuilder.AppendFormat("Target Lane: {0}\n", targetLaneIndex);
        strBuilder.AppendLine(DEBUG_IsMagneting ? "Magneting" : string.Empty);
        textMeshToShowAIState.text = strBuilder.ToString();

        // Need to clear these because there is an issue where some text sticks around
        // and won't be cleared properly
        textMeshToShowAIState.text = string.Empty;

        textToShowAIStateFromAIBikeController = textMeshToShowAIState.text;
        
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void SetRubberbandingDebugText(string text)
    {
        /// Would be cleaner if we had a constant flag for debug
        if (!RRDebug.ShowAIStates)
        {
            return;
        }

        rubberbandingDebugText = text;
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void SetSteeringAlgorithmDebugText(string text)
    {
        /// Would be cleaner if we had a constant flag for debug
        if (!RRDebug.ShowAIStates)
        {
            return;
        }

        steeringAlgorithmDebugText = text;
    }
}
