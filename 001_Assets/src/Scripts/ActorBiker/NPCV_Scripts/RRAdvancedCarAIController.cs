using UnityEngine;
using BradaNo.Tools;

using System;
using System.Collections;
using System.Collections.ObjectModel;
using BradaNo.Tools.Logging;

/// <summary>
/// The AI of an advanced car (an RRAdvancedCar: a mission car, a gang car, a cop car). Unlike traffic, it rubberbands to the
/// players, slows down ahead of sharp turns, swerves around slower traffic and rams the riders of the other teams.
/// Most of its settings come from the RRAdvancedCar it drives.
/// </summary>
public class RRAdvancedCarAIController : RRCarAIController
{
    #region INSPECTOR REFERENCES
    [NonSerialized]
    public bool applyRubberbanding = true;

    [NonSerialized]
    public RRParticipant.Allegiance myAllegiance = RRParticipant.Allegiance.DoNotAttackThisTeam;

    [NonSerialized]
    public bool areWeHyperAggressive;

    [NonSerialized]
    public float MissionParticipantSpeedAdjustmentModifier = 0f;
    #endregion

    private const float MaxDistanceSqrToAttack = 40f * 40f;
    private const float DistanceToLookForTrafficInFront = 25f;
    private const float LaneShiftToPassTraffic = 4f;

    private RRAdvancedCar advancedCar;
    private RRActor currentRubberbandingTarget;
    private float currentTargetSpeed;
    private float laneShiftToPassTraffic;
    private float momentOfLastAttack = float.MinValue;
    private RRActor currentAttackTarget;

    public void SetRRAdvancedCarScript(RRAdvancedCar advancedCarScript)
    {
        advancedCar = advancedCarScript;
        applyRubberbanding = advancedCar.applyRubberbanding;
        myAllegiance = advancedCar.allegiance;
        maxPossibleSpeed = advancedCar.maxSpeedIfNoRubberbanding;
        AssociatedCar.isAnAdvancedCar = true;
    }

    #region INITIALIZATION
    protected override void AttemptRRInitializeAICarForScene()
    {
        SetupCarPathing();
        if (advancedCar != null)
        {
            myAllegiance = advancedCar.allegiance;
        }
        StartCoroutine(VehicleUpdate());
    }
    #endregion

    public override IEnumerator VehicleUpdate()
    {
        while (true)
        {
            if (AssociatedCar.suspendUpdates || !RROverseer.Instance.IsRRInitializedForScene || RROverseer.IsSceneEnding || advancedCar == null)
            {
                yield return null;
                continue;
            }

            yield return new WaitForFixedUpdate();

            if (AssociatedCar.suspendUpdates || !RROverseer.Instance.IsRRInitializedForScene || RROverseer.IsSceneEnding)
            {
                continue;
            }

            if (advancedCar.HealthTracker != null && !advancedCar.HealthTracker.isAlive)
            {
                AssociatedCar.throttle = 0;
                AssociatedCar.steer = 0;
                continue;
            }

            DetermineRoadNodesInFrontAndBehindCar(false);
            forwardSpeed = AssociatedCar.ForwardSpeed;
            AssociatedCar.handbrake = false;
            AssociatedCar.applyNormalBrakeThisFixedUpdate = false;
            turnAmountDriveTowardsABiker = 0;

            // How fast we want to go
            currentRubberbandingTarget = FindClosestPlayer();
            maxCurrentSpeed = CalculateSpeedToAchieve();

            // Follow the road
            areWeDrivingOnPath = true;
            if (!DriveOnPath())
            {
                AssociatedCar.throttle = 0;
                AssociatedCar.carAtEndOfPath = true;
                AssociatedCar.applyNormalBrakeThisFixedUpdate = true;
                areWeDrivingOnPath = false;
                continue;
            }
            SlowDownForUpcomingTurns();

            // Ram the riders we're against
            if (!advancedCar.doesNotAttack)
            {
                UpdateAttack();
            }
            else
            {
                areWeHyperAggressive = false;
            }

            if (turnAmountDriveTowardsABiker != 0)
            {
                AssociatedCar.steer = turnAmountDriveTowardsABiker;
            }
            else
            {
                AssociatedCar.steer = turnAmountDriveOnPath;
            }

            if (!advancedCar.doesNotAvoidTraffic)
            {
                AvoidSlowerTrafficInFront();
            }

            // Correct speed
            if (forwardSpeed < maxCurrentSpeed)
            {
                AssociatedCar.throttle = 1.0f;
            }
            else
            {
                AssociatedCar.throttle = 0;
                if (forwardSpeed > maxCurrentSpeed + 5f)
                {
                    AssociatedCar.applyNormalBrakeThisFixedUpdate = true;
                }
            }

            advancedCar.DEBUG_actualForwardSpeed = forwardSpeed;
            advancedCar.DEBUG_actualGasPedal = AssociatedCar.throttle;
            advancedCar.DEBUG_speedTryingToAchieve = maxCurrentSpeed;
            advancedCar.DEBUG_missionPartSpeedAdjust = MissionParticipantSpeedAdjustmentModifier;
        }
    }

    #region SPEED
    /// <summary>
    /// With rubberbanding we keep near the closest player: faster while we're behind him, slower while we're ahead.
    /// Without it, we just drive at our car's set speed.
    /// </summary>
    private float CalculateSpeedToAchieve()
    {
        float speed;
        if (!applyRubberbanding || currentRubberbandingTarget == null)
        {
            speed = advancedCar.maxSpeedIfNoRubberbanding + MissionParticipantSpeedAdjustmentModifier;
            advancedCar.DEBUG_speedWithRubberBandingButNoModifiers = speed;
            return speed;
        }

        AIDataContainer aiData = RROverseer.Instance.AIData;
        float targetSpeed = Mathf.Max(currentRubberbandingTarget.Bike.ForwardSpeed, aiData.BaseSpeed);
        bool weAreBehindTarget = AssociatedCar.roadPosition.NextNodeIndex < currentRubberbandingTarget.RoadPosition.NextNodeIndex
            || (AssociatedCar.roadPosition.NextNodeIndex == currentRubberbandingTarget.RoadPosition.NextNodeIndex
                && Vector3.Dot(currentRubberbandingTarget.Bike.bikePosition - currentPosition, forwardDirection) > 0);

        if (weAreBehindTarget)
        {
            speed = targetSpeed + aiData.StayNearPlayerCatchUpSpeedAdvancedCars;
        }
        else
        {
            speed = targetSpeed - aiData.StayNearPlayerSlowDownSpeed;
        }
        advancedCar.DEBUG_speedWithRubberBandingButNoModifiers = speed;

        speed += MissionParticipantSpeedAdjustmentModifier;
        return Mathf.Clamp(speed, aiData.MinimumSpeed, aiData.MaximumMagnetingSpeedAdvancedCars);
    }

    /// <summary>
    /// Looks down the road: the harder the road turns ahead of us, the slower we take it.
    /// </summary>
    private void SlowDownForUpcomingTurns()
    {
        RoadNode[] nodes = roadData.nodes;
        int lookAheadIndex = driveCourseBackwards
            ? Mathf.Clamp(currentLookAheadIndex - advancedCar.numberOfRoadNodesToLookAheadForSlowingOnTurns, 0, nodes.Length - 1)
            : Mathf.Clamp(currentLookAheadIndex + advancedCar.numberOfRoadNodesToLookAheadForSlowingOnTurns, 0, nodes.Length - 1);

        Vector3 directionToLookAheadNode = AssociatedCar.Transform.InverseTransformDirection(nodes[lookAheadIndex].position - currentPosition).normalized;
        float predictedSteering = Mathf.Clamp(Mathf.Abs(directionToLookAheadNode.x), 0, 0.5f);

        advancedCar.debugPredictedSteering = predictedSteering;
        advancedCar.debugSlowdownLookAheadIndex = lookAheadIndex;

        if (predictedSteering > advancedCar.maxPredictedSteeringBeforeBraking)
        {
            float maxSpeedForThisTurn = advancedCar.maxSpeedOnTurns - (predictedSteering / advancedCar.maxPredictedSteeringBeforeBraking) * advancedCar.speedReductionPerSteeringAmount;
            maxCurrentSpeed = Mathf.Min(maxCurrentSpeed, Mathf.Max(maxSpeedForThisTurn, RROverseer.Instance.AIData.MinimumSpeed));
        }
    }
    #endregion

    #region DRIVING
    protected override bool DriveOnPath()
    {
        RoadNode[] nodes = roadData.nodes;
        turnAmountDriveOnPath = 0;

        CalculateCurrentLookAheadIndexUsingRoadMarkers();

        if ((driveCourseBackwards && currentLookAheadIndex <= 0) || (!driveCourseBackwards && currentLookAheadIndex >= nodes.Length - 1))
        {
            return false;
        }

        Vector3 leftOfNode;
        if (currentLookAheadIndex == nodes.Length - 1)
        {
            leftOfNode = Vector3.Cross(nodes[currentLookAheadIndex - 1].position - nodes[currentLookAheadIndex].position, AssociatedCar.Transform.up).normalized;
        }
        else
        {
            leftOfNode = Vector3.Cross(nodes[currentLookAheadIndex].position - nodes[currentLookAheadIndex + 1].position, AssociatedCar.Transform.up).normalized;
        }
        Vector3 targetPositionForLane = nodes[currentLookAheadIndex].position + leftOfNode * (DetermineDistanceFromRoadCenterToDriveAt(leftOfNode) + laneShiftToPassTraffic);

        targetPositionForDriveOnPath = targetPositionForLane;
        DEBUG_pathfindingTargetPosition = targetPositionForLane;

        Vector3 intendedPositionInLocal = AssociatedCar.Transform.InverseTransformDirection(targetPositionForLane - currentPosition).normalized;
        turnAmountDriveOnPath = Mathf.Clamp(intendedPositionInLocal.x * advancedCar.additionalSteeringMultiplier, -1f, 1f);
        return true;
    }

    /// <summary>
    /// Cars that stay in their lane keep their lane. The others line up with the player they're chasing (staying on the road).
    /// </summary>
    private float DetermineDistanceFromRoadCenterToDriveAt(Vector3 leftOfNode)
    {
        if (advancedCar.stayInLane || currentRubberbandingTarget == null)
        {
            return laneDistanceFromRoadCenter;
        }
        Vector3 roadCenter = roadData.nodes[currentLookAheadIndex].position;
        float targetsDistanceFromRoadCenter = Vector3.Dot(currentRubberbandingTarget.Bike.bikePosition - roadCenter, leftOfNode);
        return Mathf.Clamp(targetsDistanceFromRoadCenter, -roadRadius, roadRadius);
    }

    private void AvoidSlowerTrafficInFront()
    {
        laneShiftToPassTraffic = Mathf.MoveTowards(laneShiftToPassTraffic, 0, Time.fixedDeltaTime);

        RRCar carInFront = null;
        float distanceToCarInFront = float.MaxValue;
        RaycastHit[] hits = Physics.SphereCastAll(currentPosition, 2.0f, forwardDirection, DistanceToLookForTrafficInFront, vehicleDetectionLayer);
        for (int i = 0; i < hits.Length; i++)
        {
            RRCar car = hits[i].transform.GetComponentInParent<RRCar>();
            float distance = Vector3.Distance(currentPosition, hits[i].point);
            if (car != null && car != AssociatedCar && car.ForwardSpeed < forwardSpeed && distance < distanceToCarInFront)
            {
                carInFront = car;
                distanceToCarInFront = distance;
            }
        }
        if (carInFront == null)
        {
            return;
        }

        // Pass it on the side it isn't on, and don't run up its back while we're still behind it
        float carInFrontToOurLeft = Vector3.Dot(carInFront.Transform.position - currentPosition, leftVectorRelativeToNextRoadNode);
        laneShiftToPassTraffic = carInFrontToOurLeft > 0 ? -LaneShiftToPassTraffic : LaneShiftToPassTraffic;
        if (distanceToCarInFront < DistanceToLookForTrafficInFront * 0.3f)
        {
            maxCurrentSpeed = Mathf.Min(maxCurrentSpeed, carInFront.ForwardSpeed);
        }
    }
    #endregion

    #region ATTACKING
    /// <summary>
    /// Every so often we swerve into the closest rider of the other team for a moment.
    /// </summary>
    private void UpdateAttack()
    {
        bool attackInProgress = Time.time < momentOfLastAttack + advancedCar.lengthOfAttack;
        if (attackInProgress && currentAttackTarget != null && currentAttackTarget.HealthTracker.isAlive && !currentAttackTarget.Bike.IsKnockedOffBike)
        {
            TurnTowardsBiker(currentAttackTarget);
            areWeHyperAggressive = true;
            return;
        }

        currentAttackTarget = null;
        areWeHyperAggressive = false;
        if (Time.time < momentOfLastAttack + advancedCar.lengthOfAttack + advancedCar.timeBetweenAttacks)
        {
            return;
        }

        RRActor target = FindAttackTarget();
        if (target == null)
        {
            return;
        }

        currentAttackTarget = target;
        momentOfLastAttack = Time.time;
        TurnTowardsBiker(currentAttackTarget);
        areWeHyperAggressive = true;
        PlayAttackAudio();
    }

    private RRActor FindAttackTarget()
    {
        float closestDistanceSqr;
        if (myAllegiance == RRParticipant.Allegiance.PlayerTeamPrimary || myAllegiance == RRParticipant.Allegiance.PlayerTeamSecondary)
        {
            RRActor enemy = CheckEnemyAIBikeProximityIfCarAndEnemyAreFacingEachOther(out closestDistanceSqr);
            return closestDistanceSqr < MaxDistanceSqrToAttack ? enemy : null;
        }
        if (myAllegiance == RRParticipant.Allegiance.DoNotAttackThisTeam)
        {
            return null;
        }

        float closestAllyDistanceSqr;
        RRActor player = CheckPlayerProximityIfCarAndPlayerAreFacingEachOther(out closestDistanceSqr);
        RRActor ally = CheckAlliedAIBikeProximityIfCarAndAlliedBikeAreFacingEachOther(out closestAllyDistanceSqr);
        if (ally != null && closestAllyDistanceSqr < closestDistanceSqr)
        {
            player = ally;
            closestDistanceSqr = closestAllyDistanceSqr;
        }
        return closestDistanceSqr < MaxDistanceSqrToAttack ? player : null;
    }

    private void PlayAttackAudio()
    {
        if (advancedCar.attackAudio == null || advancedCar.attackAudioClips == null || advancedCar.attackAudioClips.Count == 0)
        {
            return;
        }
        advancedCar.attackAudio.clip = advancedCar.attackAudioClips[UnityEngine.Random.Range(0, advancedCar.attackAudioClips.Count)];
        advancedCar.attackAudio.Play();
    }
    #endregion

    private RRActor FindClosestPlayer()
    {
        RRActor closestPlayer = null;
        float closestDistanceSqr = float.MaxValue;
        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        for (int i = 0; i < players.Count; i++)
        {
            RRActor actor = players[i].actor;
            if (actor == null || actor.Bike == null)
            {
                continue;
            }
            float distanceSqr = (actor.Bike.bikePosition - currentPosition).sqrMagnitude;
            if (distanceSqr < closestDistanceSqr)
            {
                closestDistanceSqr = distanceSqr;
                closestPlayer = actor;
            }
        }
        return closestPlayer;
    }
}
