/*
 * Steers an AI traffic car along the scene's road node list. After RRInitializeCarAI binds the
 * RRCar, scene initialization reads the road, finds the car's nearest nodes and starts
 * VehicleUpdate. That coroutine runs each frame: it refreshes the road position, aims at a
 * look-ahead point offset into the car's lane, turns that into steer and a speed cap, and brakes
 * for speed or for slower cars found by sphere casts. Actuation toggles enabled, which gates
 * Update. Online, Update despawns cars past the sync limits on the server and moves flagged cars
 * straight toward the next node.
 */
using UnityEngine;
using BradaNo.Tools;

using System;
using System.Collections;
using System.Collections.ObjectModel;
using Pathfinding;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;

[SelectionBase]
public class RRCarAIController : MonoBehaviour
{
    #region INSPECTOR REFERENCES
    [PDHeader("MOST OF THESE SHOULD NOT BE SERIALIZED")]
    public int whichLaneAmISupposedToBeIn;
    /// <summary>
    /// Signed offset from the road center along each node's perpendicular. Its sign picks the side
    /// and its size the intended distance, and two cars with equal values count as the same lane in
    /// the sphere-cast check.
    /// </summary>
    public float laneDistanceFromRoadCenter;
    public Vector3 directionToRoadCenter;
    public float actualDistanceFromRoadCenter;
    public bool shouldIPullOverIfIAmANonAdvancedCar;
    /// <summary>
    /// Zero means not yet set: actuation and deactuation reset it, and the next VehicleUpdate pass
    /// seeds it with the absolute lane offset. While pulling over, DriveOnPath grows it by 10 units
    /// per second until it reaches roadRadius + 15.
    /// </summary>
    float pullOverDistance;

    /// <summary>
    /// Scene initialization overwrites this with the traffic manager's reverse-traffic speed, and
    /// MultiplayerInitialize sets it to 20.
    /// </summary>
    public float maxPossibleSpeed = 50;
    /// <summary>
    /// Per-pass cap, reset to maxPossibleSpeed on each VehicleUpdate pass and then lowered for
    /// turns or pulling over, or set to 0 when stopping.
    /// </summary>
    public float maxCurrentSpeed;
    public float forwardSpeed;

    public bool areWeDrivingOnPath;

    /// <summary>
    /// Picks the travel direction along the node list: backwards reads previous-node indices and
    /// stops near index 0, forwards reads next-node indices and stops near the front despawn index.
    /// </summary>
    public bool driveCourseBackwards;
    public bool keepDrivingWhenWayOffRoad;

    protected Vector3 forwardDirection;
    protected Vector3 currentPosition;
    protected float turnAmountDriveOnPath;
    public float turnAmountDriveTowardsABiker;

    public Vector3 targetPositionForDriveOnPath = Vector3.zero;
    /// <summary>
    /// Node that DriveOnPath and MoveMultiplayerCar aim at, recomputed on every pass.
    /// </summary>
    protected int currentLookAheadIndex;

    protected Vector3 DEBUG_pathfindingTargetPosition;
    #endregion

    protected RoadData roadData;
    protected float roadRadius;

    protected Vector3 directionToNextRoadNode;
    protected Vector3 leftVectorRelativeToNextRoadNode;

    /// <summary>
    /// The iterator counts VehicleUpdate passes that reach the end of the loop. A cast happens once
    /// it exceeds 4, and it then resets to 0 and increments, so the first cast comes on the sixth
    /// counted pass and later ones on every fifth.
    /// </summary>
    int howOftenDoWeSphereCast = 4;
    int howOftenDoWeSphereCastIterator = 0;
    public bool moveOnlineCar;

    public LayerMask vehicleDetectionLayer;

    public bool shouldDriveOnRightSideOfRoad;
    public bool amIDrivingInMyLane;

    /// <summary>
    /// Their sum is the online car's speed in units per second in MoveMultiplayerCar.
    /// </summary>
    public int speedOfMultiplayerCar;
    public float carSpeedAdditionToSyncPosition;

    /// <summary>
    /// Makes VehicleUpdate zero the throttle on every pass while the steering and braking logic
    /// still run.
    /// </summary>
    [NonSerialized]
    public bool isThisACarRainVehicle = false;

    #region INITIALIZATION AND TEARDOWN METHODS
    public bool IsCarAIRRInitialized { get; protected set; }
    
    /// <summary>
    /// Idempotent: a second call is ignored even with a different car, and the result is true
    /// either way.
    /// </summary>
    public bool RRInitializeCarAI(RRCar car)
    {
        if (IsCarAIRRInitialized)
            return true;

        // Attempt initialization
        AttemptRRInitializeCarAI(car);

        // Mark as initialized
        IsCarAIRRInitialized = true;
        
        return true;
    }
    /// <summary>
    /// Binds the car and starts it at full throttle, straight, with the handbrake off.
    /// </summary>
    protected virtual void AttemptRRInitializeCarAI(RRCar car)
    {
        AssociatedCar = car;
        AssociatedCar.handbrake = false;
        AssociatedCar.throttle = 1;
        AssociatedCar.steer = 0;
    }

    /// <summary>
    /// Only clears the flag; AssociatedCar stays bound, and both paths return true.
    /// </summary>
    public bool RRTeardownCarAI()
    {
        if (!IsCarAIRRInitialized)
            return true;
        
        // Mark as not initialized
        IsCarAIRRInitialized = false;
        return !IsCarAIRRInitialized;
    }
    
    public bool IsCarAIRRInitializedForScene { get; protected set; }
    
    public bool RRInitializeCarAIForScene()
    {
        if (IsCarAIRRInitializedForScene)
            return true;
        
        // Attempt initialization
        AttemptRRInitializeAICarForScene();
        
        // Mark as initialized
        IsCarAIRRInitializedForScene = true;
        return IsCarAIRRInitializedForScene;
    }
    /// <summary>
    /// Needs RRInitializeCarAI first, since SetupCarPathing reads AssociatedCar's Rigidbody and
    /// Transform. A Unity coroutine keeps running while the component is disabled, so actuation
    /// does not pause VehicleUpdate; only its suspend and scene checks skip the work.
    /// </summary>
    protected virtual void AttemptRRInitializeAICarForScene()
    {
        // Setup agent pathing
        SetupCarPathing();

        maxPossibleSpeed = RRTrafficManager.Instance.reverseTrafficMaxSpeed;
        StartCoroutine(VehicleUpdate());

    }
    /// <summary>
    /// Searches every node because there is no prior road position to narrow the search.
    /// </summary>
    protected void SetupCarPathing()
    {
        roadData = RRSceneManager.Instance.mainRoad;
        roadRadius = roadData.baseRoadWidth;
        DetermineRoadNodesInFrontAndBehindCar(true);
    }
    
    public void RRTeardownCarAIForScene()
    {
        if (!IsCarAIRRInitializedForScene)
            return;
        
        // Mark as not initialized
        IsCarAIRRInitializedForScene = false;
    }
    #endregion

    #region ACTUATION AND DEACTUATION METHODS

    public bool IsCarAIRRActuated {
        get;
        private set;
    }

    /// <summary>
    /// Resets pull-over state so a reused car starts in its lane, and enables the component so
    /// Update runs.
    /// </summary>
    public void RRActuateCarAI()
    {
        if (IsCarAIRRActuated)
            return;

        IsCarAIRRActuated = true;
        shouldIPullOverIfIAmANonAdvancedCar = false;

        pullOverDistance = 0;
        areWeDrivingOnPath = false;
        enabled = true;
    }

    public void RRDeactuateCarAI()
    {
        if (!IsCarAIRRActuated)
            return;

        pullOverDistance = 0;
        IsCarAIRRActuated = false;
        enabled = false;
    }
    #endregion
    #region MONOBEHAVIOUR LIFECYCLE METHODS

    /// <summary>
    /// The actuated flag is false until RRActuateCarAI runs, so this starts the component disabled.
    /// </summary>
    void Awake()
    {
        // Set enabled state
        enabled &= IsCarAIRRActuated;
    }
    /// <summary>
    /// Offline this does nothing, because driving comes from VehicleUpdate. Online, the server
    /// removes the car and returns once it passes the rear or front sync despawn index, or reaches
    /// node 0 backwards or the last node forwards. Any machine then moves it through
    /// MoveMultiplayerCar when moveOnlineCar is set.
    /// </summary>
    void Update()
    {

        if(OnlineMultiplayerController.onlineModeOn)
        {
            if(OnlineMultiplayerController.Instance.thisComputerIsServer)
            {
                if((driveCourseBackwards && AssociatedCar.roadPosition.PrevNodeIndex <= OnlineRRTrafficManager.Instance.syncDespawnInRearNodeIndex) 
                    || (!driveCourseBackwards && AssociatedCar.roadPosition.NextNodeIndex >= OnlineRRTrafficManager.Instance.syncDespawnInFrontNodeIndex) 
                    || (driveCourseBackwards && AssociatedCar.roadPosition.PrevNodeIndex == 0) 
                    || (!driveCourseBackwards && AssociatedCar.roadPosition.NextNodeIndex >= roadData.nodes.Length - 1) )
                {
                    OnlineRRTrafficManager.Instance.RemoveVehicleFromTrack(AssociatedCar);
                    return;
                }
            }

            
            if(moveOnlineCar)
            {
                MoveMultiplayerCar();
            }

            return;
        }


    }

    /// <summary>
    /// Marks the last path target when car AI pathing debug is on.
    /// </summary>
    void OnDrawGizmos()
    {
        if (RRDebug.ShowCarAIPathing)
        {
            Gizmos.DrawSphere(DEBUG_pathfindingTargetPosition, 1f);
        }
    }

    #endregion

    public RRCar AssociatedCar { get; protected set; }

    /// <summary>
    /// When updates are suspended or the scene is not ready, the loop yields for a single frame.
    /// Otherwise it waits for end of frame and checks again, since the state can change in between,
    /// before running one pass of driving logic.
    /// </summary>
    public virtual IEnumerator VehicleUpdate()
    {


        while(true)
        {
            if(AssociatedCar.suspendUpdates || !RROverseer.Instance.IsRRInitializedForScene || RROverseer.IsSceneEnding)
            {
                yield return null;
                continue;
            }

            yield return new WaitForEndOfFrame();

            if(AssociatedCar.suspendUpdates || !RROverseer.Instance.IsRRInitializedForScene || RROverseer.IsSceneEnding)
            {
                continue;
            }


            DetermineRoadNodesInFrontAndBehindCar(false);

            if(pullOverDistance == 0)
                pullOverDistance = Math.Abs(laneDistanceFromRoadCenter);

            areWeDrivingOnPath = false;
            forwardSpeed = AssociatedCar.ForwardSpeed;
            maxCurrentSpeed = maxPossibleSpeed;
            actualDistanceFromRoadCenter = Mathfx.getDistanceFromRoadCenter(AssociatedCar.roadPosition.PrevNodePosition, AssociatedCar.roadPosition.NextNodePosition, currentPosition, ref directionToRoadCenter);
            // Example: lane offset -3 and actual distance 4.5 give 1.5, under the 2-unit
            // tolerance, so amIDrivingInMyLane is true.
            float actualDistanceFromIntendedPositionInLane = actualDistanceFromRoadCenter - Mathf.Abs(laneDistanceFromRoadCenter);

            amIDrivingInMyLane = Mathf.Abs(actualDistanceFromIntendedPositionInLane) < 2.0f;

            

            // Controls reset to full throttle with no brake on every pass, so each branch below
            // only applies what it changes.
            AssociatedCar.throttle = 1.0f;
            AssociatedCar.applyNormalBrakeThisFixedUpdate = false;

            turnAmountDriveTowardsABiker = 0;

            if(isThisACarRainVehicle)
            {
                AssociatedCar.throttle = 0;
            }

            if (Mathf.Abs(turnAmountDriveTowardsABiker) != 0)
            {
                AssociatedCar.steer = turnAmountDriveTowardsABiker;
            }
            else if (shouldIPullOverIfIAmANonAdvancedCar && actualDistanceFromRoadCenter > roadRadius + 5)
            {
                // Pulling over and more than 5 units beyond the road radius stops the car with
                // full brake and straight wheels. For example, with radius 8 this happens beyond
                // 13 from the center.
                AssociatedCar.throttle = 0;
                maxCurrentSpeed = 0;
                AssociatedCar.fullBrake = true;

                AssociatedCar.steer = 0;
            }
            else
            {

                // Normal path-following drive logic...
                areWeDrivingOnPath = true;
                // At the end of the path the car brakes, and continue skips the speed correction,
                // the sphere cast and the iterator increment for this pass.
                bool keepDriving = DriveOnPath();
                if (!keepDriving)
                {
                    AssociatedCar.throttle = 0;
                    maxCurrentSpeed = 0;
                    AssociatedCar.carAtEndOfPath = true;
                    AssociatedCar.applyNormalBrakeThisFixedUpdate = true;
                    areWeDrivingOnPath = false;
                    continue;
                }

                AssociatedCar.steer = turnAmountDriveOnPath;


            }


     

            // Correct speed
            if (forwardSpeed > maxCurrentSpeed)
            {
                // Over the cap only the throttle is cut; the brake is added only above 60% of
                // maxPossibleSpeed, e.g. above 30 when the maximum is 50.
                AssociatedCar.throttle = 0;

                if (forwardSpeed > maxPossibleSpeed * 0.6f)
                {
                    AssociatedCar.applyNormalBrakeThisFixedUpdate = true;
                }


            }

            if ( !keepDrivingWhenWayOffRoad && Mathf.Abs(turnAmountDriveOnPath) > 0.5f && actualDistanceFromRoadCenter > roadRadius + 10)
            {
                AssociatedCar.applyNormalBrakeThisFixedUpdate = true;
                AssociatedCar.throttle = 0;
                continue;
            }

            
            
             if (howOftenDoWeSphereCastIterator > howOftenDoWeSphereCast)
             {
                 // The handbrake is cleared only here, so one set below stays on until the next
                 // cast pass.
                 AssociatedCar.handbrake = false;
                 float maxSphereCastDistance1 = 20;
                 // Sweeps a 2-unit sphere 20 units along the car's forward on
                 // vehicleDetectionLayer. Hits may be child colliders, so each is searched up to
                 // its root for the RRCar.
                 RaycastHit[] hitResults1 = Physics.SphereCastAll(currentPosition, 2.0f, forwardDirection, maxSphereCastDistance1, vehicleDetectionLayer);
                 for (int i = 0; i < hitResults1.Length; i++)
                 {
                     Transform t = hitResults1[i].transform;
                     RRCar carInFront = RecursivelySearchForCarScript(t, t.root);
                     if (carInFront == null)
                     {
                         continue;
                     }

                     RRCarAIController thatCarAI = carInFront.AIController;
                     if(thatCarAI == null)
                     {
                         continue;
                     }

                     // Brakes only for another car with exactly the same lane offset that is
                     // slower, and only while this car exceeds 10; the car's own colliders are
                     // ignored.
                     if (AssociatedCar != carInFront && thatCarAI.laneDistanceFromRoadCenter == laneDistanceFromRoadCenter && carInFront.ForwardSpeed < forwardSpeed && forwardSpeed > 10)
                     {
                         AssociatedCar.throttle = 0;
                         AssociatedCar.handbrake = true;

                     }
                 }

                howOftenDoWeSphereCastIterator = 0;
             }
             howOftenDoWeSphereCastIterator++;
        }
    }

    /// <summary>
    /// Keeps the nearest actuated actor that is active, alive, still on its bike, on either player
    /// team, not the player, and within 170 units (28900 is 170 squared). It must also be mutually
    /// facing, with both angles under 70 degrees. Returns null with distance float.MaxValue when
    /// none qualify.
    /// </summary>
    protected RRActor CheckAlliedAIBikeProximityIfCarAndAlliedBikeAreFacingEachOther(out float closestAlliedDistanceSqr)
    {
        // Two Vectors are facing each other if the normalized angle between them is under 75 degrees(or so)...
        RRActor actorOfClosestAlliedBike = null;
        closestAlliedDistanceSqr = float.MaxValue;

        for (int i = 0; i < RRActor.AllActuated.Count; i++)
        {
            RRActor actor = RRActor.AllActuated[i];
            if (!actor.isActiveAndEnabled || !actor.HealthTracker.isAlive || actor.Bike.IsKnockedOffBike)
            {
                continue;
            }

            if (actor.allegiance != RRParticipant.Allegiance.PlayerTeamPrimary && actor.allegiance != RRParticipant.Allegiance.PlayerTeamSecondary)
                continue;

            if (actor.IsPlayer)
                continue;

            bool isOutOfDistanceRange = (actor.Bike.bikePosition - currentPosition).sqrMagnitude >= 28900f; // 170 units
            if (isOutOfDistanceRange)
                continue;

            bool areBikeAndCarFacingEachOther = Vector3.Angle(forwardDirection, actor.Bike.bikePosition - currentPosition) < 70 && Vector3.Angle(actor.Bike.bikeTransformForward, currentPosition - actor.Bike.bikePosition) < 70;
            if (!areBikeAndCarFacingEachOther)
                continue;
            
            float distance = (actor.Bike.bikePosition - currentPosition).sqrMagnitude;
            if (distance < closestAlliedDistanceSqr)
            {
                closestAlliedDistanceSqr = distance;
                actorOfClosestAlliedBike = actor;
            }
        }

        return actorOfClosestAlliedBike;
    }
    /// <summary>
    /// Same search as the allied one, but keeps actors outside both player teams and outside
    /// DoNotAttackThisTeam; there is no IsPlayer filter here.
    /// </summary>
    protected RRActor CheckEnemyAIBikeProximityIfCarAndEnemyAreFacingEachOther(out float closestEnemyDistanceSqr)
    {
        // Two Vectors are facing each other if the normalized angle between them is under 75 degrees(or so)...
        RRActor actorOfClosestEnemyBike = null;
        closestEnemyDistanceSqr = float.MaxValue;

        for (int i = 0; i < RRActor.AllActuated.Count; i++)
        {
            RRActor actor = RRActor.AllActuated[i];
            if (!actor.isActiveAndEnabled || !actor.HealthTracker.isAlive || actor.Bike.IsKnockedOffBike)
            {
                continue;
            }

            if (actor.allegiance == RRParticipant.Allegiance.DoNotAttackThisTeam)
                continue;
            
            if (actor.allegiance == RRParticipant.Allegiance.PlayerTeamPrimary || actor.allegiance == RRParticipant.Allegiance.PlayerTeamSecondary)
                continue;

            bool isOutOfDistanceRange = (actor.Bike.bikePosition - currentPosition).sqrMagnitude >= 28900f; // 170 units
            if (isOutOfDistanceRange)
                continue;

            bool areBikeAndCarFacingEachOther = Vector3.Angle(forwardDirection, actor.Bike.bikePosition - currentPosition) < 70 && Vector3.Angle(actor.Bike.bikeTransformForward, currentPosition - actor.Bike.bikePosition) < 70;
            if (!areBikeAndCarFacingEachOther)
                continue;

            float distance = (actor.Bike.bikePosition - currentPosition).sqrMagnitude;
            if (distance < closestEnemyDistanceSqr)
            {
                closestEnemyDistanceSqr = distance;
                actorOfClosestEnemyBike = actor;
            }
        }

        return actorOfClosestEnemyBike;
    }
    /// <summary>
    /// Considers only game-mode players. In place of a per-player distance test it relies on the
    /// car's single IsCloseToPlayer flag, uses 75-degree facing limits, and does not check whether
    /// the actor is alive or on its bike.
    /// </summary>
    protected RRActor CheckPlayerProximityIfCarAndPlayerAreFacingEachOther(out float closestPlayerDistanceSqr)
    {
        // Two Vectors are facing each other if the normalized angle between them is under 75 degrees(or so)...
        RRActor actorOfClosestPlayerBike = null;
        closestPlayerDistanceSqr = float.MaxValue;

        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        for (int i = 0; i < players.Count; i++)
        {
            RRActor actor = players[i].actor;
            if (AssociatedCar.IsCloseToPlayer && Vector3.Angle(forwardDirection, actor.Bike.bikePosition - currentPosition) < 75 && Vector3.Angle(actor.Bike.bikeTransformForward, currentPosition - actor.Bike.bikePosition) < 75)
            {
                float distance = (actor.Bike.bikePosition - currentPosition).sqrMagnitude;
                if (distance < closestPlayerDistanceSqr)
                {
                    closestPlayerDistanceSqr = distance;
                    actorOfClosestPlayerBike = actor;
                }
            }
        }

        return actorOfClosestPlayerBike;
    }

    /// <summary>
    /// Aims at a point 14 units ahead of the bike along its forward. The negated local x of the
    /// car-minus-point direction equals the sideways share of the direction to that point, which is
    /// scaled by 1.7 and clamped to ±0.6. Example: a share of 0.2 gives 0.34, and 0.5 gives 0.85,
    /// clamped to 0.6. Results under 0.05 are halved.
    /// </summary>
    protected void TurnTowardsBiker(RRActor biker)
    {
        Vector3 biker_cameraCenterInWorld = (biker.Bike.bikePosition + biker.Bike.bikeTransformForward  * 14);
        Vector3 biker_cameraCenterInLocal = AssociatedCar.Transform.InverseTransformDirection(AssociatedCar.Transform.position - biker_cameraCenterInWorld).normalized;

        turnAmountDriveTowardsABiker = -biker_cameraCenterInLocal.x * 1.7f;
        turnAmountDriveTowardsABiker = Mathf.Clamp(turnAmountDriveTowardsABiker, -0.6f, 0.6f);
        if (Mathf.Abs(turnAmountDriveTowardsABiker) < 0.05f)
        {
            turnAmountDriveTowardsABiker *= 0.5f;
        }
    }
    /// <summary>
    /// Caches the car's position and forward for the rest of the pass, then finds the closest node
    /// and updates the road position. Without a full search, the window runs from 8 before the
    /// previous node to 8 after the next, clamped. For example, nodes 40 and 41 on a 100-node road
    /// give 32 to 49. A window collapsing to one index returns before updating, and the swap keeps
    /// the lower bound first.
    /// </summary>
    public virtual void DetermineRoadNodesInFrontAndBehindCar(bool searchAllNodes)
    {
        currentPosition = AssociatedCar.Rigidbody.position;
        forwardDirection = AssociatedCar.Transform.forward;

        int indexOfOldNextNode = 0;
        int indexOfOldPrevNode = roadData.nodes.Length - 1;
        if (!searchAllNodes)
        {
            indexOfOldNextNode = Mathf.Clamp(AssociatedCar.roadPosition.PrevNodeIndex - 8, 0, roadData.nodes.Length - 1);
            indexOfOldPrevNode = Mathf.Clamp(AssociatedCar.roadPosition.NextNodeIndex + 8, 0, roadData.nodes.Length - 1);
        }
        if (indexOfOldNextNode == indexOfOldPrevNode)
            return;

        if (indexOfOldNextNode > indexOfOldPrevNode)
        {
            int temp = indexOfOldNextNode;
            indexOfOldNextNode = indexOfOldPrevNode;
            indexOfOldPrevNode = temp;
        }
        
        int index = RRUtility.FindClosestRoadNode(currentPosition, roadData.nodes, indexOfOldNextNode, indexOfOldPrevNode);
        AssociatedCar.roadPosition.UpdatePosition(currentPosition, forwardDirection, index);
        if (!OnlineMultiplayerController.onlineModeOn)
        {
            directionToNextRoadNode = AssociatedCar.roadPosition.RoadDirection.normalized;
            leftVectorRelativeToNextRoadNode = Vector3.Cross(directionToNextRoadNode, AssociatedCar.Transform.up).normalized;
        }

    }

    /// <summary>
    /// Returns false to stop the car in three cases: offline when it is more than 10 beyond the
    /// road radius and off camera, when the look-ahead reaches node 0 backwards, or when forwards
    /// it lies 20 nodes past the front despawn index (the sync index online). For example, despawn
    /// 300 stops it at 320. Otherwise it sets turnAmountDriveOnPath and lowers maxCurrentSpeed.
    /// </summary>
    protected virtual bool DriveOnPath()
    {
        RoadNode[] nodes = roadData.nodes;
        turnAmountDriveOnPath = 0;

        //Setup CurrentPositionRelative To Road
        CalculateCurrentLookAheadIndexUsingRoadMarkers();


        if (actualDistanceFromRoadCenter > roadRadius + 10 && !AssociatedCar.IsInViewOfCamera && !OnlineMultiplayerController.onlineModeOn)
        {

            AssociatedCar.steer = 0;
            AssociatedCar.handbrake = true;
            return false;
        }


        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (driveCourseBackwards && currentLookAheadIndex <= 0)
            {
                return false;
            }
            else if (!driveCourseBackwards && currentLookAheadIndex - 20 >= OnlineRRTrafficManager.Instance.syncDespawnInFrontNodeIndex)
            {
                return false;
            }

        }
        else
        {

            if (driveCourseBackwards && currentLookAheadIndex <= 0)
            {
                return false;
            }
            else if (!driveCourseBackwards && currentLookAheadIndex - 20 >= RRTrafficManager.despawnInFrontNodeIndex)
            {
                return false;
            }
        }


        Vector3 targetPositionForLane = nodes[currentLookAheadIndex].position;
        Vector3 leftOfNode;
        // The last node has no successor, so its perpendicular comes from the preceding pair
        // instead.
        if (currentLookAheadIndex == nodes.Length - 1)
        {
            leftOfNode = Vector3.Cross(nodes[currentLookAheadIndex - 1].position - nodes[currentLookAheadIndex].position, AssociatedCar.Transform.up).normalized;
        }
        else
        {
            leftOfNode = Vector3.Cross(nodes[currentLookAheadIndex].position - nodes[currentLookAheadIndex + 1].position, AssociatedCar.Transform.up).normalized;
        }


        // Pulling over shifts the target by the growing pullOverDistance, to the side chosen by
        // shouldDriveOnRightSideOfRoad, instead of by the lane offset.
        if (shouldIPullOverIfIAmANonAdvancedCar)
        {
            if (!shouldDriveOnRightSideOfRoad)
            {
                targetPositionForLane -= leftOfNode * pullOverDistance;
            }
            else
            {
                targetPositionForLane += leftOfNode * pullOverDistance;
            }

            if (pullOverDistance < roadRadius + 15)
            {
                pullOverDistance += (10) * Time.deltaTime;
            }
        }
        else
        {
            targetPositionForLane += leftOfNode * laneDistanceFromRoadCenter;
        }

      

        targetPositionForDriveOnPath = targetPositionForLane;
        // Normalized target direction in car space; its sideways x share becomes the steer,
        // clamped to ±0.5.
        Vector3 currentIntendedPositionInLocal = AssociatedCar.Transform.InverseTransformDirection(targetPositionForLane - currentPosition).normalized;
      
        turnAmountDriveOnPath = Mathf.Clamp(currentIntendedPositionInLocal.x, -0.5f, 0.5f);
        float maxSpeedWhenTurning = GetMaxSpeedWhenTurning();

        if (maxCurrentSpeed > maxSpeedWhenTurning)
        {
            maxCurrentSpeed = maxSpeedWhenTurning;
        }
        if (shouldIPullOverIfIAmANonAdvancedCar)
        {
            // Pulling over caps speed at 6 regardless of the turn limit.
            maxCurrentSpeed = 6;

        }
        DEBUG_pathfindingTargetPosition = targetPositionForLane;
        return true;

    }
    /// <summary>
    /// Turns under 0.05 allow 70; beyond that the cap drops by 10 per 0.05 of turn. So 0.05 gives
    /// 60, 0.2 gives 30, 0.35 gives 0, and 0.5 gives -30, which is below any forward speed, so the
    /// throttle stays cut.
    /// </summary>
    float GetMaxSpeedWhenTurning()
    {
        float turnAmount = Mathf.Clamp(Math.Abs(turnAmountDriveOnPath), 0, 0.5f);
        float maxSpeedWhenTurning = 70;
        if (turnAmount >= 0.05f)
        {
            maxSpeedWhenTurning = 70 - (turnAmount / 0.05f) * 10;
        }
        return maxSpeedWhenTurning;

    }
    /// <summary>
    /// Starts from the next node in the travel direction and advances while it lies within a
    /// speed-scaled squared radius: 1500, or 7000 for an RRAdvancedCarAIController, times
    /// speed/100. Example: speed 40 gives 600, about 24.5 units, so nearer nodes are skipped. At
    /// zero or negative speed the loop never runs, and it stops at either end of the list.
    /// </summary>
    protected virtual void CalculateCurrentLookAheadIndexUsingRoadMarkers()
    {
        float distanceFromNextNode;
        if (driveCourseBackwards)
        {

            currentLookAheadIndex = AssociatedCar.roadPosition.PrevNodeIndex;
            distanceFromNextNode = (currentPosition - AssociatedCar.roadPosition.PrevNodePosition).sqrMagnitude;

          
        }
        else
        {

            currentLookAheadIndex = AssociatedCar.roadPosition.NextNodeIndex;
            distanceFromNextNode = (currentPosition - AssociatedCar.roadPosition.NextNodePosition).sqrMagnitude;
        }


        float howCloseAreWeToGetUpdatedToNextTargetPos = 1500;
        if(this is RRAdvancedCarAIController)
        {
            howCloseAreWeToGetUpdatedToNextTargetPos = 7000;
        }

        RoadNode[] roadPointList = roadData.nodes;
        
        while (distanceFromNextNode < howCloseAreWeToGetUpdatedToNextTargetPos * (forwardSpeed/100))
        {
            if (driveCourseBackwards)
            {
                currentLookAheadIndex = Mathf.Clamp(currentLookAheadIndex - 1, 0, roadPointList.Length - 1);
                if (currentLookAheadIndex == 0)
                {
                    return;
                }
                    
            }
            else
            {
                currentLookAheadIndex = Mathf.Clamp(currentLookAheadIndex + 1, 0, roadPointList.Length - 1);
                if(currentLookAheadIndex == roadPointList.Length - 1)
                {
                    return;
                }
            }

            distanceFromNextNode = (currentPosition - roadPointList[currentLookAheadIndex].position).sqrMagnitude;
        }

    }


    /// <summary>
    /// Checks the transform and then each parent, returning the first RRCar found, or null once the
    /// root is reached without one.
    /// </summary>
    RRCar RecursivelySearchForCarScript(Transform currentTransform, Transform root)
    {
        RRCar carAdv = currentTransform.GetComponent<RRCar>();
        if (carAdv != null)
        {
            return carAdv;
        }
   
        if (currentTransform == root)
        {
            return null;
        }
        else
        {
            // search the parent object for the car script
            return RecursivelySearchForCarScript(currentTransform.parent, root);
        }
    }

    /// <summary>
    /// Clients skip cars more than 700 units from the local bike, or from the race start before the
    /// local player is set up. The car then aims one node past its next node (or before its
    /// previous one when backwards), offset by the lane. It turns toward that point and translates
    /// at speedOfMultiplayerCar plus the sync addition, and returns without moving at either end of
    /// the list.
    /// </summary>
    void MoveMultiplayerCar()
    {
        if (!OnlineMultiplayerController.Instance.thisComputerIsServer)
        {
            float distFromMyBikeSquared = 0;
            float distToBecomeInactiveSquared = 700 * 700;

            if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
            {
                distFromMyBikeSquared = Vector3.SqrMagnitude(OnlineMultiplayerController.Instance.localActorOnThisComputer.Bike.bikeTransform.position - AssociatedCar.Transform.position);
            }
            else
            {
                distFromMyBikeSquared = Vector3.SqrMagnitude(OnlineMultiplayerController.Instance.raceStartPositions.raceStartPosition.position - AssociatedCar.Transform.position);
            }
            if (distFromMyBikeSquared > distToBecomeInactiveSquared)
            {
                return;
            }
        }


        RoadNode[] nodeList = roadData.nodes;
        DetermineRoadNodesInFrontAndBehindCar(false);
        if (driveCourseBackwards)
        {

            currentLookAheadIndex = AssociatedCar.roadPosition.PrevNodeIndex;
            currentLookAheadIndex = Mathf.Clamp(currentLookAheadIndex - 1, 0, nodeList.Length - 1);


        }
        else
        {

            currentLookAheadIndex = AssociatedCar.roadPosition.NextNodeIndex;
            currentLookAheadIndex = Mathf.Clamp(currentLookAheadIndex + 1, 0, nodeList.Length - 1);
        }
        Vector3 targetPositionForLane = nodeList[currentLookAheadIndex].position;
        if(currentLookAheadIndex == nodeList.Length-1)
        {
            return;
        }
        
        Vector3 leftOfNode;
        if (driveCourseBackwards)
        {
            if(currentLookAheadIndex==0)
            {
                return;
            }
            // Backwards uses the opposite node pair and subtracts the offset, so on a straight
            // road both directions shift the target to the same world-space side.
            leftOfNode = Vector3.Cross(nodeList[currentLookAheadIndex].position - nodeList[currentLookAheadIndex - 1].position, Vector3.up).normalized;
            targetPositionForLane -= leftOfNode * laneDistanceFromRoadCenter;
        }
        else
        {
            if(currentLookAheadIndex+1 == nodeList.Length)
            {
                return;
            }
            leftOfNode = Vector3.Cross(nodeList[currentLookAheadIndex].position - nodeList[currentLookAheadIndex + 1].position, Vector3.up).normalized;
            targetPositionForLane += leftOfNode * laneDistanceFromRoadCenter;
        }
        
        Vector3 normal = targetPositionForLane - currentPosition;
        Vector3 normalToApply;

        // A target within 1 unit would give a near-zero direction for LookRotation, so the car
        // aims at the following node in its direction instead.
        if (normal.sqrMagnitude < 1f)
        {
            if (driveCourseBackwards && currentLookAheadIndex - 1 >= 0)
            {
                Vector3 weirdCarTargetPosition = nodeList[currentLookAheadIndex - 1].position - leftOfNode * laneDistanceFromRoadCenter;
                normalToApply = weirdCarTargetPosition - AssociatedCar.transform.position;


            }
            else if (!driveCourseBackwards && currentLookAheadIndex + 1 < nodeList.Length)
            {
                Vector3 weirdCarTargetPosition = nodeList[currentLookAheadIndex + 1].position + leftOfNode * laneDistanceFromRoadCenter;
                normalToApply = weirdCarTargetPosition - AssociatedCar.transform.position;
            }
            else
            {
                normalToApply = normal;

            }
            normalToApply.Normalize();
        }
        else
        {
            normalToApply = normal.normalized;
        }
        

        Quaternion toMoveToQ = Quaternion.LookRotation(normalToApply);

        // Rotates only when more than 1 degree off, lerping by deltaTime times 4, about 0.067 of
        // the gap per frame at 60 fps.
        if (Quaternion.Angle(toMoveToQ, AssociatedCar.Transform.rotation) > 1f)
        {
            Quaternion newQuat = Quaternion.Lerp(AssociatedCar.transform.rotation, toMoveToQ, Time.deltaTime * (4));
            AssociatedCar.Rigidbody.rotation = newQuat;

        }

        // The step is speed times deltaTime, e.g. 40 at 0.02 s moves 0.8 units; a step longer than
        // 6 units is replaced by a 2-unit step toward the target.
        float finalSpeed = speedOfMultiplayerCar + carSpeedAdditionToSyncPosition;

        normalToApply = normalToApply * finalSpeed * Time.deltaTime;

        if(normalToApply.sqrMagnitude > 36)
        {
            normalToApply.Normalize();
            normalToApply *= 2;
        }
        AssociatedCar.Transform.Translate(normalToApply, Space.World);


    }
    /// <summary>
    /// Switches the car to the online road with lane offset 3, speed 40 and cap 20, and finds its
    /// nodes with a full search; AssociatedCar must already be bound. Extrapolate predicts the
    /// rendered pose from the rigidbody's velocity.
    /// </summary>
    public void MultiplayerInitialize()
    {
        isThisACarRainVehicle = false;
        maxPossibleSpeed = 20;
        roadRadius = OnlineMultiplayerController.Instance.roadData.baseRoadWidth;
        roadData = OnlineMultiplayerController.Instance.roadData;
        DetermineRoadNodesInFrontAndBehindCar(true);
        laneDistanceFromRoadCenter = 3;
        AssociatedCar.Rigidbody.interpolation = RigidbodyInterpolation.Extrapolate;

        speedOfMultiplayerCar = 40;

    }
}
