/*
 * Drives per-frame presentation and AI pairing for a bike: whether any player camera sees it,
 * which AI bikes are magnet-linked to it, trail, particle, light and sound effects, wheel mesh
 * placement, and cosmetic leaning. CheckIfInViewOfCamera sets isInViewOfCamera, which
 * AdjustStandardRoadContactEffects reads to gate the road-contact particles. Trail renderers
 * switch between being parked on the actor transform and being restored to the parent and local
 * position that SetupPermanentEffects records, with drawGroundContactEffects and darkSkidmarksOn
 * tracking which state they are in. Magnet links are recorded on both the target and the magneting
 * controller and are checked again on later updates, offline through AIBikeController and online
 * through OnlineAiBikeController. Leaning combines steering, handbrake and kick terms;
 * StartNewKickAttackBikeLean sets the flags the lean code reads, and network-controlled actors
 * take a synced angle instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using BradaNo.Tools;

public partial class RRBike : MonoBehaviour
{
    // This checks to see if we saw an AI in view of our cameras this frame. We use the result to enable/disable some cosmetic particle and sound effects
    private void CheckIfInViewOfCamera()
    {
        // Online mode returns before anything changes, so isInViewOfCamera keeps whatever value it
        // last had.
        if (OnlineMultiplayerController.onlineModeOn)
            return;

        // Last frame's result is saved before clearing, so callers can compare frames; the flag
        // then stays false unless some camera passes the test below.
        wasInViewOfCamera = isInViewOfCamera;
        isInViewOfCamera = false;

        Vector3 bikePosition;
        
        // Once the rider is knocked off, the crashed physics model stands for the bike, so its
        // position is tested instead of the bike transform.
        if (IsKnockedOffBike)
             bikePosition = crashedBikePhysicsModel.transform.position;
        else
            bikePosition = this.bikeTransform.position;
 
        var Players=RRGameMode.Current.Players;

        for (int number = 0; number < Players.Count; number++)
        {
            var cam = Players[number].rrCamera.Camera;

            // WorldToViewportPoint gives x and y as fractions of the screen (0 to 1) and z as
            // distance in front of the camera in world units. The bounds add a margin: x from -0.1
            // to 1.1, y from -1 to 1.1, z from -5 to 250. For example, (0.5, 0.5, 100) counts as
            // visible, while (0.5, 0.5, 300) is too far away.
            Vector3 pos = cam.WorldToViewportPoint(bikePosition);
            if (pos.x < 1.1f && pos.x > -0.1f)
            {
                if (pos.y < 1.1f && pos.y > -1f)
                {
                    if (pos.z < 250f && pos.z > -5f)
                    {
                        isInViewOfCamera = true;
                        // One camera seeing the bike is enough, so the loop stops at the first
                        // match.
                        break;
                    }
                }
            }
        }
    }


    // This is a debug display marker for the AI attributes, upkeeping the distance between the AIs and their markers, we also update for rotation and we draw a magnet link if they have one
    private void DrawAIDEBUGindicators()
    {
        if (OnlineMultiplayerController.onlineModeOn)
            return;

        //AI indicators
        if (RRDebug.ShowAIStates == true && this.AIBikeController.textMeshToShowAIState != null)
        {
            // The text is placed at an offset of (-1, 1.5, 0) added to the controller's local
            // position and then transformed to world space, so it follows the AI around; its
            // rotation copies the bike's rotation so it turns with it.
            this.AIBikeController.textMeshToShowAIState.transform.position = this.AIBikeController.transform.TransformPoint(this.AIBikeController.transform.localPosition + new Vector3(-1f, 1.5f, 0f));

            this.AIBikeController.textMeshToShowAIState.transform.rotation = this.bikeTransform.rotation;
        }

        //AI magneting indicators
        if (RRDebug.ShowAIMagneting == true && this.AIBikeController.targetBikeTransformWeAreMagneting != null)
        {
            // Draws a red line for one frame from this bike to the bike transform that the AI is
            // magneting.
            Debug.DrawLine(this.bikeTransform.position, this.AIBikeController.targetBikeTransformWeAreMagneting.position, Color.red);
        }
    }

    // This is the decision tree to make an AI check its matches for magneting another AI that's close by, basing it on its gameplay attributes and the attributes of the nearby bikes
    // Whether to magnet another AI bike, To magnet a player bike...etc
    private void UpdateMagnetStatus()
    {

        // Enemy Vehicles can only magnet if they have a melee weapon
        if (this.AIBikeController.aiTeam != RRParticipant.Allegiance.DoNotAttackThisTeam && this.AIBikeController.aiTeam != RRParticipant.Allegiance.PlayerTeamSecondary)
        {
            // For any team other than DoNotAttackThisTeam and PlayerTeamSecondary, having no melee
            // weapon clears every magnet link and ends the update, so such a bike neither keeps
            // nor gains magnets.
            if (this.AIBikeController.bestMeleeWeapon == null)
            {
                this.AIBikeController.BreakAllMagnetLinks();
                return;
            }
        }

        // if we are already magneting a bike, we should check to see if we still want to. If we are far from the bike or going a lot faster than it, we break the magnet link
        if (this.AIBikeController.isMagnetingATarget == true)
        {
            // The comparison uses squared distance, so magnetingDistance acts as a squared radius;
            // a bike still inside it keeps its current link and skips the rest of the update.
            if ((this.AIBikeController.targetBikeTransformWeAreMagneting.position - this.bikeTransform.position).sqrMagnitude < magnetingDistance)
            {
                // keep magneting
                return; 
            }
        }

        // We want to stop magneting AIs that are attracted to us if they just fall too far away, so that the might be able to maintain the fight for them. This should only happen extremely rarely, in*
        // special situations as dealing with AI magnet chains is not a very interesting robust system to deal with in this state of gameplay 
        for (int magnetIndex = this.AIBikeController.AIbikesMagnetingMe.Count - 1; magnetIndex >= 0; magnetIndex--)
        {
            // Walking from the end keeps the index valid if breaking a link shrinks this list.
            AIBikeController magnetingBike = this.AIBikeController.AIbikesMagnetingMe[magnetIndex];

            // A magneting bike is released when it is outside the squared radius or when this bike
            // is more than 13 faster. For example, at our speed 40 and theirs 26, 40 > 39 breaks
            // the link, while at their speed 27 it holds.
            if ((magnetingBike.transform.position - this.bikeTransform.position).sqrMagnitude > magnetingDistance || (this.AIBikeController.currentForwardSpeed > magnetingBike.currentForwardSpeed + 13f))
                magnetingBike.BreakAllMagnetLinks();
        }

        // The cap comes from the current mission; once this bike already has that many bikes
        // magneting it, no new links are searched for.
        int nMaxMagnets = RRGameMode.Current.CurrentMission.MaxNumberOfMagnetingAIPerPlayer;

        if (this.AIBikeController.AIbikesMagnetingMe.Count >= nMaxMagnets)
        {
            return;
        }

        ReadOnlyCollection<AIBikeController> AIBikeControllersInExistence = global::AIBikeController.AllInstances;

        // Builds an empty list typed as candidate/distance pairs: Select over a new empty list
        // yields no elements, so ToList returns an empty list.
        List<KeyValue<AIBikeController, float>> candidateMagnetAIs = Enumerable.Select(new List<RRBike>(), (t) => new KeyValue<AIBikeController,float>(default(AIBikeController),default(float))).ToList();

        foreach (var bikeController in AIBikeControllersInExistence)
        {
            // Skip us
            if (bikeController.GetInstanceID() == this.AIBikeController.GetInstanceID()) continue;

            // This is a candidiate to be magneted by us
            RRBike bikeScript = bikeController.bikeScript;

            // Any one of these conditions skips the candidate. Some test this bike's own actor and
            // state (alive, still on the bike, forward speed at least 2); others test the
            // candidate (active, not flagged NeverMagnet, not already magneting) and the ally
            // pairings between the two.
            if (!bikeController.isActiveAndEnabled || !AssociatedActor.HealthTracker.isAlive || IsKnockedOffBike || ForwardSpeed < 2f || bikeController.NeverMagnet || bikeController.isMagnetingATarget || (bikeController.dontMagnetAllies && AssociatedActor.IsAllyOfPlayer && !AssociatedActor.IsPlayer) || ((AssociatedActor.IsPlayer && bikeController.Actor.IsAllyOfPlayer) || (AssociatedActor.IsAllyOfPlayer && bikeController.Actor.IsAllyOfPlayer)))
            {
                continue;
            }

            // Squared distance again, compared against the same squared radius.
            float dist = (bikePosition - bikeScript.bikePosition).sqrMagnitude;
            if (dist > magnetingDistance)
            {
                continue;
            }


            // Candidates are kept sorted by ascending squared distance: each new one is inserted
            // before the first entry that is farther away, or appended if none is. For example,
            // with entries at 4 and 9, a new one at 6 goes between them and one at 12 goes to the
            // end.
            if (candidateMagnetAIs.Count == 0)
                candidateMagnetAIs.Add(new KeyValue<AIBikeController, float>(bikeController, dist));
            else
            {
                bool inserted = false;
                for (int candidateIndex = 0; candidateIndex < candidateMagnetAIs.Count; candidateIndex++)
                {
                    if (candidateMagnetAIs[candidateIndex].Distance > dist)
                    {
                        candidateMagnetAIs.Insert(candidateIndex, new KeyValue<AIBikeController, float>(bikeController, dist));
                        inserted = true;
                        break;
                    }
                }

                if (!inserted)
                    candidateMagnetAIs.Add(new KeyValue<AIBikeController, float>(bikeController, dist));
            }
        }

        // initiate the found magnets
        for (int magnetIndex = 0; magnetIndex < nMaxMagnets; magnetIndex++)
        {
            // Having fewer candidates than the cap simply ends the loop early.
            if (magnetIndex >= candidateMagnetAIs.Count)
                break;

            // Because the list is sorted, the nearest candidates are taken first.
            AIBikeController closestAI = candidateMagnetAIs[magnetIndex].BikeController;

            // The link is recorded on both sides. This bike is marked as a target and lists the
            // magneting bike, and the candidate stores this bike's transform and actor as what it
            // is magneting; the distance checks above read these values on later calls.
            this.AIBikeController.WeAreTheTargetOfAMagnet = true;
            this.AIBikeController.AIbikesMagnetingMe.Add(closestAI);
            closestAI.isMagnetingATarget = true;
            closestAI.targetBikeTransformWeAreMagneting = this.bikeTransform;
            closestAI.targetParticipantWeAreMagneting = this.AIBikeController.Actor;
            closestAI.DEBUG_IsMagneting = true;
        }
    }

    /// <summary>
    /// Makes the same decision as UpdateMagnetStatus, but on this actor's OnlineAiBikeController,
    /// with a fixed cap of one magneting bike and without the melee-weapon check; it does nothing
    /// until the local player has been set up.
    /// </summary>
    private void UpdateMagnetStatus_Online()
    {
        if (!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
            return;

        OnlineAiBikeController onlineAIController = AssociatedActor.UnchangingElements.myOnlineAIBikeController;

        // if we are already magneting a bike, we should check to see if we still want to. If we are far from the bike or going a lot faster than it, we break the magnet link
        if (onlineAIController.isMagnetingATarget == true)
        {
            // A missing target transform ends the update without breaking or replacing the
            // existing link.
            if (onlineAIController.targetBikeTransformWeAreMagneting == null)
                return;

            if ((onlineAIController.targetBikeTransformWeAreMagneting.position - this.bikeTransform.position).sqrMagnitude < magnetingDistance)
            {
                // keep magneting
                return;
            }
        }

        // We want to stop magneting AIs that are attracted to us if they just fall too far away, so that the might be able to maintain the fight for them. This should only happen extremely rarely, in*
        // special situations as dealing with AI magnet chains is not a very interesting robust system to deal with in this state of gameplay 
        for (int magnetIndex = onlineAIController.AIbikesMagnetingMe.Count - 1; magnetIndex >= 0; magnetIndex--)
        {
            OnlineAiBikeController magnetingBike = onlineAIController.AIbikesMagnetingMe[magnetIndex];

            // Each of these null checks logs and returns, which ends the whole update for this
            // call, not only the loop.
            if (magnetingBike == null)
            {
                Debug.Log("bikemagnetingme is null");
                return;
            }

            if (magnetingBike.transform == null)
            {
                Debug.Log("bikemagnetingme.transform is null");
                return;
            }

            if (this.bikeTransform == null)
            {
                Debug.Log("biketransform is null");
                return;
            }

            // Uses the same release thresholds as the offline version: outside the squared radius,
            // or this bike more than 13 faster.
            if ((magnetingBike.transform.position - this.bikeTransform.position).sqrMagnitude > magnetingDistance || (onlineAIController.currentForwardSpeed > magnetingBike.currentForwardSpeed + 13f))
                magnetingBike.BreakAllMagnetLinks();
        }

        // Online play allows only one bike to magnet this one.
        int nMaxMagnets = 1;

        if (onlineAIController.AIbikesMagnetingMe.Count >= nMaxMagnets)
        {
            return;
        }

        ReadOnlyCollection<OnlineAiBikeController> AIBikeControllersInExistence = OnlineAiBikeController.AllInstances;

        List<KeyValue<OnlineAiBikeController, float>> candidateMagnetAIs = Enumerable.Select(new List<RRBike>(), (t) => new KeyValue<OnlineAiBikeController, float>(default(OnlineAiBikeController), default(float))).ToList();

        for (int i = 0; i < AIBikeControllersInExistence.Count; i++)
        {
            // Null entries in the instance list are skipped rather than treated as an error.
            if (AIBikeControllersInExistence[i] == null)
                continue;
            
            // Skip us
            if (AIBikeControllersInExistence[i].GetInstanceID() == AssociatedActor.UnchangingElements.myOnlineAIBikeController.GetInstanceID()) continue;

            // don't target bikes already magneting allies or players
            if (!AIBikeControllersInExistence[i].isActiveAndEnabled ||
                !AssociatedActor.HealthTracker.isAlive ||
                IsKnockedOffBike ||
                ForwardSpeed < 2f ||
                AIBikeControllersInExistence[i].NeverMagnet ||
                AIBikeControllersInExistence[i].isMagnetingATarget &&
                (AIBikeControllersInExistence[i].Actor.IsAllyOfPlayer || AIBikeControllersInExistence[i].targetParticipantWeAreMagneting.IsPlayer))
            {
                // Because && binds tighter than ||, the last two conditions form one test: a
                // candidate that is already magneting is skipped only when it is an ally of the
                // player or its target is a player. A candidate magneting some other bike can
                // still be picked, and it is taken over below.
                continue;
            }


            // Squared distance, compared against the same squared radius as the other checks.
            float dist = (bikePosition - AIBikeControllersInExistence[i].bikeScript.bikePosition).sqrMagnitude;
            if (dist > magnetingDistance)
            {
                continue;
            }


            // New entries are inserted before the first candidate that is farther away, which
            // keeps the closest candidate at the front.
            if (candidateMagnetAIs.Count == 0)
                candidateMagnetAIs.Add(new KeyValue<OnlineAiBikeController, float>(AIBikeControllersInExistence[i], dist));
            else
            {
                for (int candidateIndex = 0; candidateIndex < candidateMagnetAIs.Count; candidateIndex++)
                {
                    if (candidateMagnetAIs[candidateIndex].Distance > dist)
                    {
                        candidateMagnetAIs.Insert(candidateIndex, new KeyValue<OnlineAiBikeController, float>(AIBikeControllersInExistence[i], dist));
                        break;
                    }
                }
            }
        }

        // initiate the found magnets
        for (int magnetIndex = 0; magnetIndex < nMaxMagnets; magnetIndex++)
        {
            if (magnetIndex >= candidateMagnetAIs.Count)
                break;

            // With the sorted list, index 0 is the nearest remaining candidate.
            OnlineAiBikeController closestAI = candidateMagnetAIs[magnetIndex].BikeController;

            // Just blank the old targets out, we don't care if their magnets are broken. Just replace them
            if (closestAI.isMagnetingATarget)
            {
               // The as-cast yields null when the stored participant is not an RRActor, and in
               // that case the break is skipped.
               RRActor myOldTarget = closestAI.targetParticipantWeAreMagneting as RRActor;
                if (myOldTarget != null)
                {
                    myOldTarget.AIBikeController.BreakAllMagnetLinks();
                }
            }

            // As in the offline version, the link is recorded on both this controller and the
            // chosen one.
            onlineAIController.WeAreTheTargetOfAMagnet = true;
            onlineAIController.AIbikesMagnetingMe.Add(closestAI);
            closestAI.isMagnetingATarget = true;
            closestAI.targetBikeTransformWeAreMagneting = this.bikeTransform;
            closestAI.targetParticipantWeAreMagneting = onlineAIController.Actor;
            closestAI.DEBUG_IsMagneting = true;
        }
    }

    /// <summary>
    /// Stores each trail renderer's starting parent and local position, then moves all three under
    /// the actor's transform. That parked state is what the effect methods treat as off, and they
    /// restore these stored values to switch a trail back on, so this must run before them.
    /// </summary>
    public void SetupPermanentEffects()
    {
        //Set a default for our trails
        this.roadContactRendererInitLocalPos = this.roadContactRenderer.localPosition;
        this.roadContactRendererInitParent = this.roadContactRenderer.parent;
        this.skidMarkRendererFrontInitLocalPos = this.skidMarkRendererFront.localPosition;
        this.skidMarkRendererFrontInitParent = this.skidMarkRendererFront.parent;
        this.skidMarkRendererRearInitLocalPos = this.skidMarkRendererRear.localPosition;
        this.skidMarkRendererRearInitParent = this.skidMarkRendererRear.parent;

        this.roadContactRenderer.parent = this.AssociatedActor.transform;
        this.skidMarkRendererFront.parent = this.AssociatedActor.transform;
        this.skidMarkRendererRear.parent = this.AssociatedActor.transform;
    }

    private void AdjustStartupSmokeTrailEffect()
    {
        // While emitting, elapsed time accumulates. Emission stops after more than 1.5 seconds,
        // above speed 45, or once gas is fully released; both stop branches reset the timer, so
        // the next start begins from zero.
        if (this.isStartingSmokeTrailEmitting == true)
        {
            this.currentTimeLenthOfSmokeTrailEmitting += Time.deltaTime;
            if (this.currentTimeLenthOfSmokeTrailEmitting > 1.5f || this.ForwardSpeed > 45f)
            {
                this.isStartingSmokeTrailEmitting = false;
                this.ToggleEmission(this.StartupSmokeTrailBackTire, false);
                this.ToggleEmission(this.StartupSmokeTrailFrontTire, false);
                this.currentTimeLenthOfSmokeTrailEmitting = 0f;
            }
            else if (this.ActorController.Gas.Value == 0f)
            {
                this.isStartingSmokeTrailEmitting = false;
                this.ToggleEmission(this.StartupSmokeTrailBackTire, false); ;
                this.ToggleEmission(this.StartupSmokeTrailFrontTire, false); ;
                this.currentTimeLenthOfSmokeTrailEmitting = 0f;
            }
        }
        else if (this.ActorController.Gas.Value > 0f && this.ForwardSpeed < 15f)
        {
            // Smoke starts only with gas applied below speed 15, such as when pulling away from a
            // stop; at speed 20 no smoke starts.
            this.isStartingSmokeTrailEmitting = true;
            this.ToggleEmission(this.StartupSmokeTrailBackTire, true);
            this.ToggleEmission(this.StartupSmokeTrailFrontTire, true); ;
        }
    }

    private void ModulateBrakeLights()
    {
        // Any brake input above zero lights both lights; each light is optional and is skipped
        // when unassigned.
        this.brakeLightsOn = this.ActorController.Brake.Value > 0f;

        if (brakeLightOne != null)
            this.brakeLightOne.enabled = this.brakeLightsOn;

        if (brakeLightTwo != null)
            this.brakeLightTwo.enabled = this.brakeLightsOn;
    }

    private void AdjustStandardRoadContactEffects()
    {
        //Basic engine smoke on wheel contact
        if (this.IsKnockedOffBike == false && ((this.frontWheelState != RRBike.WheelStates.IN_AIR) || (this.rearWheelState != RRBike.WheelStates.IN_AIR && this.rearWheelState != RRBike.WheelStates.DISABLED)))
        {
            // Contact counts when the front wheel is not IN_AIR, or the rear wheel is neither
            // IN_AIR nor DISABLED. Particles follow camera visibility from CheckIfInViewOfCamera,
            // and emission is toggled only when it differs from the wanted state.
            if (this.isInViewOfCamera)
            {
                if (this.roadContactPartSystem.emission.enabled == false)
                    this.ToggleEmission(this.roadContactPartSystem, true);
            }
            else
            {
                if (this.roadContactPartSystem.emission.enabled == true)
                    this.ToggleEmission(this.roadContactPartSystem, false);
            }

            // The trail is reattached to its stored parent and position only on the transition
            // into contact, guarded by drawGroundContactEffects.
            if (this.drawGroundContactEffects == false && this.IsKnockedOffBike == false)
            {
                this.drawGroundContactEffects = true;
                this.roadContactRenderer.parent = this.roadContactRendererInitParent;
                this.roadContactRenderer.localPosition = this.roadContactRendererInitLocalPos;
            }
        }
        else
        {
            // Without contact, emission is turned off, and the trail is parked on the actor
            // transform once per transition.
            if (this.roadContactPartSystem.emission.enabled == true)
                this.ToggleEmission(this.roadContactPartSystem, false);

            if (this.drawGroundContactEffects == true)
            {
                this.drawGroundContactEffects = false;
                this.roadContactRenderer.parent = AssociatedActor.transform;
                this.ToggleEmission(this.roadContactPartSystem, false);
            }
        }
    }

    private void AdjustHeavySkidMarksAndTireSkidSmokeEffects()
    {
        // Applies only while on the bike, with the rear wheel neither IN_AIR nor DISABLED, and not
        // in reverse gear.
        if (IsKnockedOffBike == false && (this.rearWheelState != RRBike.WheelStates.IN_AIR && this.rearWheelState != RRBike.WheelStates.DISABLED) && this.isInReverseGear == false)
        {
            //Harsh horiztonal tire skid
            if (Mathf.Abs(localVelocity.x) >= HorizontalSpeedForSkidmarksAndSmoke)
            {
                // Sideways speed at or above HorizontalSpeedForSkidmarksAndSmoke, in either
                // direction, turns the dark skidmarks on once: both skid trails return to their
                // stored parent and position, and one random clip from audioHorizontalTireSkid
                // plays.
                if (this.darkSkidmarksOn == false)
                {
                    //Turn on dark skidmarks
                    this.darkSkidmarksOn = true;
                    this.skidMarkRendererRear.parent = this.skidMarkRendererRearInitParent;
                    this.skidMarkRendererRear.localPosition = this.skidMarkRendererRearInitLocalPos;
                    this.skidMarkRendererFront.parent = this.skidMarkRendererFrontInitParent;
                    this.skidMarkRendererFront.localPosition = this.skidMarkRendererFrontInitLocalPos;

                    RRUtility.ChooseRandomAudioSource(this.audioHorizontalTireSkid).RRPlay(true);
                }
            }
            else
            {
                // When sideways speed drops below the threshold, the dark marks are parked on the
                // actor transform again.
                if (this.darkSkidmarksOn == true)
                {
                    //turn off dark skidmarks
                    this.darkSkidmarksOn = false;
                    skidMarkRendererFront.parent = this.AssociatedActor.transform;
                    skidMarkRendererRear.parent = this.AssociatedActor.transform;
                }
            }

            // While the rear wheel is grounded, smoke emission is switched on every call, even
            // without a skid, and particle size follows slip.
            this.ToggleEmission(this.SkiddingWheelSmoke_front, true);
            this.ToggleEmission(this.SkiddingWheelSmoke_rear, true);
            // Start size scales with the wheel's sideways slip divided by
            // MinCrashInFrontRaytraceDistance, capped at 1, so the size stays within the
            // configured maximum; for example, slip equal to half that constant gives half the
            // maximum size.
            this.SkiddingWheelSmoke_front.startSize = wheelSkidSmokeMaxParticleStartSize_front * Mathf.Min(1f, Mathf.Abs(frontWheelHitCollisionData.sidewaysSlip) / RRBike.MinCrashInFrontRaytraceDistance);
            this.SkiddingWheelSmoke_rear.startSize = wheelSkidSmokeMaxParticleStartSize_rear * Mathf.Min(1f, Mathf.Abs(rearWheelHitCollisionData.sidewaysSlip) / RRBike.MinCrashInFrontRaytraceDistance);
        }
        else
        {
            // The marks are also parked if the front trail is still on its original parent, even
            // when the flag is already false.
            if (darkSkidmarksOn == true || skidMarkRendererFront.parent == skidMarkRendererFrontInitParent)
            {
                //turn off dark skidmarks
                darkSkidmarksOn = false;
                skidMarkRendererFront.parent = this.AssociatedActor.transform;
                skidMarkRendererRear.parent = this.AssociatedActor.transform;
            }

            this.ToggleEmission(this.SkiddingWheelSmoke_front, false);
            this.ToggleEmission(this.SkiddingWheelSmoke_rear, false);
        }
    }

    /// <summary>
    /// Parks all three trails on the actor transform and clears their points, so reattaching later
    /// does not draw a streak from old positions. Resetting the flags lets the adjust methods see
    /// an off state and restore the trails on the next contact.
    /// </summary>
    public void StopAllSkidmarksAndGroundEffects()
    {
        darkSkidmarksOn = false;
        skidMarkRendererFront.parent = AssociatedActor.transform;
        skidMarkRendererFront.GetComponent<TrailRenderer>().Clear();

        skidMarkRendererRear.parent = AssociatedActor.transform;
        skidMarkRendererRear.GetComponent<TrailRenderer>().Clear();

        roadContactRenderer.parent = AssociatedActor.transform;
        roadContactRenderer.GetComponent<TrailRenderer>().Clear();

        drawGroundContactEffects = false;
        ToggleEmission(this.roadContactPartSystem, false);
    }

    private void AdjustDrivingOnTerrainEffects()
    {
        //Adjust the off-road noise and effects for when we are driving on rough terrain
        if (this.frontWheelState == RRBike.WheelStates.ON_BUMPY_TERRAIN_SURFACE || this.rearWheelState == RRBike.WheelStates.ON_BUMPY_TERRAIN_SURFACE)
        {
            // The play calls run once each time the bike enters bumpy terrain. Each effect is
            // optional, and its own flag records whether it actually started, so later updates
            // only touch effects that exist.
            if (!areDrivingOnTerrainEffectsPlaying)
            {
                areDrivingOnTerrainEffectsPlaying = true;
                if (OffRoadParticleSystem != null)
                {
                    OffRoadParticleSystem.Play();
                    isDrivingOnTerrainParticleSystemPlaying = true;
                }
                if (audioDrivingOnTerrain != null)
                {
                    audioDrivingOnTerrain.Play();
                    isDrivingOnTerrainSoundPlaying = true;
                }
            }

            // Intensity grows linearly with speed and caps at 1 from speed 40 upward; for example,
            // speed 20 gives 0.5, speed -20 also gives 0.5, and speed 60 gives 1.
            float volumeScale = Mathf.Min((Mathf.Abs(this.ForwardSpeed) / 40f), 1f);

            // Controller rumble applies only to a player-controlled actor during an actuated
            // mission, and is scaled by the same factor.
            if (AssociatedActor.IsPlayerControlled && RRMission.IsMissionActuated)
            {
                ActorController.SetRumble(0.2f, 0.1f * volumeScale);
            }

            if (isDrivingOnTerrainParticleSystemPlaying)
            {
                OffRoadParticleModulator.SetEmissionRatesPercentages(volumeScale);
            }

            if (isDrivingOnTerrainSoundPlaying)
            {
                // Volume is scaled from the base off-road volume held in initDrivingOffRoadVolume.
                audioDrivingOnTerrain.volume = initDrivingOffRoadVolume * volumeScale;
            }
        }
        else
        {
            // Leaving bumpy terrain clears all three flags, stops the particle system and hands
            // the audio to the ShutoffDrivingOnTerrainAudio coroutine.
            if (areDrivingOnTerrainEffectsPlaying)
            {
                areDrivingOnTerrainEffectsPlaying = false;
                isDrivingOnTerrainParticleSystemPlaying = false;
                isDrivingOnTerrainSoundPlaying = false;
                if (OffRoadParticleSystem != null)
                    OffRoadParticleSystem.Stop();
                if (audioDrivingOnTerrain != null)
                    StartCoroutine(ShutoffDrivingOnTerrainAudio());

            }
        }
    }

    private void UpdateEmissiveLights()
    {
        //emissive bike light update
        if (rrBikeAttributes.emissiveLightTimer != 0 && bodyMaterial)
        {
            // A timer of zero or a missing body renderer disables the blinking. Each time the
            // elapsed time reaches the interval, the emission colour alternates between white
            // scaled by the min value and white scaled by the max value; with an interval of 0.5,
            // the body switches every half second.
            emissiveTimer += Time.deltaTime;
            if (emissiveTimer >= rrBikeAttributes.emissiveLightTimer)
            {
                emissiveTimer = 0;
                if (flipflop)
                {
                    bodyMaterial.material.SetColor("_EmissionColor", Color.white * rrBikeAttributes.emissiveLightMin);
                }
                else
                {
                    bodyMaterial.material.SetColor("_EmissionColor", Color.white * rrBikeAttributes.emissiveLightMax);
                }

                flipflop = !flipflop;
            }
        }
    }

    private void ToggleEmission(ParticleSystem particleSystem, bool toggle)
    {
        // EmissionModule is a struct view onto the particle system, so setting enabled on this
        // local copy still changes the system itself.
        var em = particleSystem.emission;
        em.enabled = toggle;
    }

    private void UpdateFrontWheelAndHandleBarMeshes()
    {
        if (!IsKnockedOffBike && AssociatedActor.currentCapabilityState != RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER)
        {
            Vector3 frontWheelPhysicsPosition = Vector3.zero;
            Quaternion frontWheelPhysicsRotation = Quaternion.identity;
            // GetWorldPose gives the wheel collider's current simulated wheel position and
            // rotation; only the position is used.
            wheelColliderFront.GetWorldPose(out frontWheelPhysicsPosition, out frontWheelPhysicsRotation);

            float frontWheelDistAlongForkFromStartingPos = Vector3.Distance(wheelFInitPosMarkerOnBike.position, frontWheelPhysicsPosition);
            // Dividing by cosOfangleBtwnFWheelSuspensionAndForks converts the distance from the
            // marker into travel along the forks.
            float cosineValuedFormerVec = frontWheelDistAlongForkFromStartingPos / cosOfangleBtwnFWheelSuspensionAndForks;

            // Extension grows by at most WheelMeshMaxExtensionPerFixedUpdate per call but shrinks
            // at once. For example, at 0.10 with a target of 0.30 and a step of 0.05, it becomes
            // 0.15, while a target of 0.05 sets it straight to 0.05.
            if (cosineValuedFormerVec > currentWheelExtensionDistanceAlongForks)
                currentWheelExtensionDistanceAlongForks += (Mathf.Min((cosineValuedFormerVec - currentWheelExtensionDistanceAlongForks), WheelMeshMaxExtensionPerFixedUpdate));
            else
                currentWheelExtensionDistanceAlongForks = cosineValuedFormerVec;

            // The mesh is pushed down the forks' axis, away from the marker, by the smoothed
            // extension.
            wheelMesh_front.position = wheelFInitPosMarkerOnBike.position + (-handleBarsAndForksMeshTransform.up * currentWheelExtensionDistanceAlongForks);
            // Rotate uses the collider rpm directly as degrees per call, capped at
            // MaxVisualMeshRotationSpeed; negative rpm spins the wheel backwards with no lower
            // cap.
            wheelMesh_front.Rotate(Mathf.Min(wheelColliderFront.rpm, RRBike.MaxVisualMeshRotationSpeed), 0, 0);

            if (this.AssociatedActor.IsPlayer)
            {
                // Only the player's handlebars turn: their yaw lerps from its current angle toward
                // steering times MaxFrontwheelCosmeticPivotAngle, and LerpAngle takes the short
                // way around 360.
                float desiredFrontWheelAngle = Mathf.LerpAngle(handleBarsAndForksMeshTransform.localRotation.eulerAngles.y, MaxFrontwheelCosmeticPivotAngle * ActorController.Steering.Value, FrontwheelCosmeticPivotLerp);
                handleBarsAndForksMeshTransform.localRotation = Quaternion.Euler(0f, desiredFrontWheelAngle, 0f);
            }
        }
        else
        {
            // When knocked off or grabbed, the wheel sits 0.05 below its marker and spins at a
            // fixed rate instead of following physics.
            wheelMesh_front.localPosition = wheelFInitPosMarkerOnBike.localPosition + new Vector3(0f, -0.05f, 0f);
            wheelMesh_front.Rotate(RRBike.MaxVisualMeshRotationSpeed * Time.deltaTime, 0, 0);
        }
    }

    private void UpdateRearWheelMesh()
    {
        if (!IsKnockedOffBike && AssociatedActor.currentCapabilityState != RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER)
        {
            Vector3 rearWheelPhysicsPosition = Vector3.zero;
            Quaternion rearWheelPhysicsRotation = Quaternion.identity;
            wheelColliderRear.GetWorldPose(out rearWheelPhysicsPosition, out rearWheelPhysicsRotation);
            // The rear wheel measures its distance from colliderRLTransform instead of the marker.
            float rearWheelDistFromStartingPos = Vector3.Distance(this.colliderRLTransform.position, rearWheelPhysicsPosition);

            // The same rule as the front wheel applies: limited growth per call, immediate
            // shrinking.
            if (rearWheelDistFromStartingPos > currentWheelRearDistanceFromCenterPos)
                currentWheelRearDistanceFromCenterPos += (Mathf.Min((rearWheelDistFromStartingPos - currentWheelRearDistanceFromCenterPos) , WheelMeshMaxExtensionPerFixedUpdate));
            else
                currentWheelRearDistanceFromCenterPos = rearWheelDistFromStartingPos;

            wheelMesh_rear.position = wheelRInitPosMarkerOnBike.position - this.motorcycleMeshTransform.up * currentWheelRearDistanceFromCenterPos;

            // if the backwheels are spinning in sync with our control slightly (enough to distinguish from other forms of spinning) then directly
            // lerp toward the desired rotation. Otherwise we want to match the spin of the physics to preserve the illusion of the physics
            if (wheelColliderRear.rpm < RRBike.MaxLeanInputPerFrame_TrailerBuild && wheelColliderRear.rpm > -0.5f)
            {
                // When rear rpm is between -0.5 and the threshold, spin follows gas minus reverse
                // input times the maximum speed; full gas with no reverse spins at the full
                // maximum, and full reverse spins backwards.
                float desiredWheelRotationSpeed = (ActorController.Gas.Value - ActorController.Reverse.Value) * RRBike.MaxVisualMeshRotationSpeed;
                wheelMesh_rear.Rotate(desiredWheelRotationSpeed, 0, 0);
            }
            else
                wheelMesh_rear.Rotate(Mathf.Min(wheelColliderRear.rpm, RRBike.MaxVisualMeshRotationSpeed), 0, 0);

        }
        else
        {
            wheelMesh_rear.localPosition = wheelRInitPosMarkerOnBike.localPosition + new Vector3(0f, -0.05f, 0f);
            wheelMesh_rear.Rotate(RRBike.MaxVisualMeshRotationSpeed, 0, 0);
        }
    }
    /// <summary>
    /// Normalised lean for the rider animation, written by LeanOnBikeCosmeticOnly and
    /// OnlineMultiplayerClientCosmeticLean.
    /// </summary>
    public float CurrentCosmeticBikeLeanForRiderAnim { get; private set; }

    
    /// <summary>
    /// While this is true, LeanOnBikeCosmeticOnly eases the steering lean back to zero instead of
    /// following input.
    /// </summary>
    public void ToggleDisableCosmeticLeanDueToGrab(bool leanDisableToggle)
    {
        noCosmeticLeaningBecauseEngagedInGrab = leanDisableToggle;
    }

    private void LeanOnBikeCosmeticOnly()
    {
        // With DEBUG_cosmeticLeaning off, the mesh rotation and
        // CurrentCosmeticBikeLeanForRiderAnim are left untouched.
        if (DEBUG_cosmeticLeaning == false)
            return;

        // Actors controlled over the network take their lean from the synced value instead of
        // local input.
        if (OnlineMultiplayerController.onlineModeOn && AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
        {
            OnlineMultiplayerClientCosmeticLean();
            return;
        }

        // When grabbing or stunned, the steering lean eases toward zero at the player or AI rate,
        // and the kick lean is not recomputed, so it keeps its last value.
        if (noCosmeticLeaningBecauseEngagedInGrab || (AssociatedActor.currentCapabilityState == RRActor.CapabilityState.STUNNED_CANT_ATTACK_NOR_DEFLECT_NOR_DRIVE))
        {
            if (AssociatedActor.IsPlayer)
                currentLeanValueFromSteerInput = Mathf.Lerp(currentLeanValueFromSteerInput, 0f, Time.deltaTime * RRBike.CostmeticLeaningLerp_playerOnly);
            else
                currentLeanValueFromSteerInput = Mathf.Lerp(currentLeanValueFromSteerInput, 0f, Time.deltaTime * RRBike.CostmeticLeaningLerp_aiOnly);
        }
        else
        {
            currentLeanValueFromSteerInput = this.CosmeticLeanComponentFromSteerInput();

            // The lean from performing a kick is recomputed only while a kick started by
            // StartNewKickAttackBikeLean is flagged.
            if (bDoAdditionalLeanFromDoingAKick)
                currentLeanValueFromExecutingKick = this.ComputeCurrentKickLean();
        }

        if (doKickedCosmeticLean)
        {
            // The kicked lean follows a timeline where the ratio is seconds since the last kick
            // divided by 0.5. Below 0.5, which is the first quarter second, the lean lerps toward
            // the ratio times the multiplier, so the target grows; 0.1 s gives 0.2 ×
            // KickedCosmeticLeanMultiplier. After that it decays at half rate, and the flag clears
            // once its magnitude falls under 0.001.
            float currentTimeIntoKickedCall = Time.time - momentWhenKickedLast;
            float nPackQuartersInKickingAnimation = currentTimeIntoKickedCall / 0.5f;
            if (nPackQuartersInKickingAnimation < 0.5f)
                currentLeanValueFromBeingKicked = Mathf.Lerp(currentLeanValueFromBeingKicked, nPackQuartersInKickingAnimation * KickedCosmeticLeanMultiplier, Time.deltaTime * KickedCosmeticLeanLerp);
            else
            {
                if (Mathf.Abs(currentLeanValueFromBeingKicked) < 0.001f)
                    doKickedCosmeticLean = false;

                currentLeanValueFromBeingKicked = Mathf.Lerp(currentLeanValueFromBeingKicked, 0f, Time.deltaTime * KickedCosmeticLeanLerp / 2f);
            }
        }
        else
            currentLeanValueFromBeingKicked = 0f;

        

        // The steering lean is negated before the kick terms are added; the sum times
        // CosmeticLeaningMultiplier becomes the mesh's roll in degrees around z.
        float cosmeticLeanAngle = CosmeticLeaningMultiplier * (-currentLeanValueFromSteerInput + currentLeanValueFromExecutingKick + currentLeanValueFromBeingKicked);
        motorcycleMeshTransform.localRotation = Quaternion.Euler(0f, 0f, cosmeticLeanAngle);

        // Reduce the momentum of the rider as a function of the angular displacement of the bike from the rider

        float denomComponentNormalized = 1f + LeanIncreaseFromHandbrakeMultiplier; 

        // Dividing by the largest steering-plus-handbrake lean (1 + handbrake multiplier) and by
        // the multiplier maps full steering with full handbrake to about -1. For example, with a
        // handbrake multiplier of 0.5, a steering lean of 1.5 gives -1; kick terms can push the
        // value beyond that.
        CurrentCosmeticBikeLeanForRiderAnim = cosmeticLeanAngle / (denomComponentNormalized * CosmeticLeaningMultiplier);


        // Online, non-AI actors write the final angle into their sync rotation script.
        if (OnlineMultiplayerController.onlineModeOn && !AssociatedActor.IsOnlineAI)
        {
            Player_SyncRotation playerRot = AssociatedActor.myMultiplayerActorControllerScript.myPlayer_SyncRotationScript;
            playerRot.NetworksyncPlayerRotationZ = cosmeticLeanAngle;
        }
    }

    private void OnlineMultiplayerClientCosmeticLean()
    {
        float destinationLeanValue = AssociatedActor.myMultiplayerActorControllerScript.myPlayer_SyncRotationScript.syncPlayerRotationZ;

        // The lerp factor is frame time plus the gap divided by BasePlayerMotorForce, so larger
        // gaps close faster; Mathf.Lerp clamps the factor at 1, at which point the value jumps
        // straight to the target.
        float fixedLerpAmount = Time.deltaTime + Mathf.Abs(destinationLeanValue - online_currentClientLeanAmount)/RRBike.BasePlayerMotorForce;

        online_currentClientLeanAmount = Mathf.Lerp(online_currentClientLeanAmount, destinationLeanValue, fixedLerpAmount);
        motorcycleMeshTransform.localRotation = Quaternion.Euler(0f, 0f, online_currentClientLeanAmount);

        // Reduce the momentum of the rider as a function of the angular displacement of the bike from the rider
        float denomComponentNormalized = 1f + LeanIncreaseFromHandbrakeMultiplier;
        // Uses the same normalisation as the local lean, so the rider animation reads the same
        // scale on both sides.
        CurrentCosmeticBikeLeanForRiderAnim = online_currentClientLeanAmount / (denomComponentNormalized * CosmeticLeaningMultiplier);
    }

    private float CosmeticLeanComponentFromSteerInput()
    {
        // float.MaxValue means no lean limit applies unless a case below sets one.
        float handbrakeLeanComponent = 0f;
        float liimitLeanForPlayerAtSpeed = float.MaxValue;

        if (AssociatedActor.IsPlayer)
        {
            // Each limit keeps the sign of the steering input and replaces only its size. A
            // player's lean is capped when stopped, when a short raycast finds an obstacle on the
            // leaning side, or during a melee swing.
            if (DEBUG_RestrictLeanOnStopped && highBrakeTorqueBecauseMovingSlowly)
            {
                liimitLeanForPlayerAtSpeed = Mathf.Sign(ActorController.Steering.Value) * MaxInputCosmeticLeanIfStopped;
            }
            else
            {
                // check for impending collision
                Vector3 Directional = bikeTransformUp + bikeTransformRight * Mathf.Sign(currentLeanValueFromSteerInput);

                // The ray starts 0.2 below the rigidbody along the bike's up axis, points up and
                // out toward the side the bike currently leans to, reaches at most 1 unit, and
                // only hits layers in playerCosmeticLeanCollisionMask.
                if (DEBUG_ReducePlayerLeanOnObjectCollision && Physics.Raycast(Rigidbody.position - this.bikeTransform.up * 0.2f, Directional, 1f, (int)playerCosmeticLeanCollisionMask))
                {
                    liimitLeanForPlayerAtSpeed = Mathf.Sign(ActorController.Steering.Value) * MaxInputCosmeticLeanIfRaytraceCollision;
                }
                else if (this.AssociatedActor.UnchangingElements.myMeleeCombatScript.currentlyPerformingMeleeWeaponAttack)
                {
                    liimitLeanForPlayerAtSpeed = Mathf.Sign(ActorController.Steering.Value) * MaxInputCosmeticLeanIfSwingingMelee;
                }
            }
        }
        else if (this.AssociatedActor.UnchangingElements.myMeleeCombatScript.meleeRangeDetectionScript.currentTargetToAttack_transform != null)
        {
            // An AI with a melee target caps its lean at a size of 0.2.
            liimitLeanForPlayerAtSpeed = Mathf.Sign(ActorController.Steering.Value) * 0.2f;
        }

        // Add lean from handbrake
        if (ActorController.Brake.Value > 0f && this.isInReverseGear == false)
        {
            // Handbrake lean is the multiplier times the brake input times steering, so it adds
            // lean in the steering direction; it is not applied in reverse gear.
            handbrakeLeanComponent = LeanIncreaseFromHandbrakeMultiplier * this.ActorController.Brake.Value * ActorController.Steering.Value;
        }

        // Ensure we can't lean into a kick from the side if we are in a kick. But allow us to lean away from it
        if ((bDoAdditionalLeanFromDoingAKick == false && this.IsBeingKicked == false) || (bDoAdditionalLeanFromDoingAKick == true && bCurrentKickLegExtensionComplete == true))
        {
            // This branch runs when neither kicking nor being kicked, or when the bike's own kick
            // has finished extending the leg; otherwise the current lean is returned unchanged and
            // held.
            float desiredCosmeticBikeLean;

            // For example, steering 0.8 with no handbrake and a limit of 0.3 gives 0.3, while a
            // limit of float.MaxValue leaves 0.8.
            if (Mathf.Abs(liimitLeanForPlayerAtSpeed) < Mathf.Abs(ActorController.Steering.Value + handbrakeLeanComponent))
                desiredCosmeticBikeLean = liimitLeanForPlayerAtSpeed;
            else
                desiredCosmeticBikeLean = ActorController.Steering.Value + handbrakeLeanComponent;

            if (AssociatedActor.IsPlayerControlled)
            {
                // shove the max lean speed this frame to allow for sudden input response
                if (BradaNo.Tools.Manager<RROverseer>.Instance.isTrailerBuild && Mathf.Abs(desiredCosmeticBikeLean - currentLeanValueFromSteerInput) > MaxLeanInputPerFrame_TrailerBuild * Time.deltaTime)
                {
                    // In trailer builds, the target is clamped to within
                    // MaxLeanInputPerFrame_TrailerBuild × deltaTime of the current value before
                    // the lerp; a rate of 5 at 0.02 s allows a step of 0.1.
                    if (desiredCosmeticBikeLean < currentLeanValueFromSteerInput)
                    {
                        // negative, because desired cosmetic bike lean is smaller (we are moving left)
                        desiredCosmeticBikeLean = currentLeanValueFromSteerInput - MaxLeanInputPerFrame_TrailerBuild * Time.deltaTime;
                    }
                    else
                    {
                        desiredCosmeticBikeLean = currentLeanValueFromSteerInput + MaxLeanInputPerFrame_TrailerBuild * Time.deltaTime;
                    }
                }

                // The lean moves toward the target by deltaTime times the player rate; AI actors
                // use their own rate below.
                return Mathf.Lerp(currentLeanValueFromSteerInput, desiredCosmeticBikeLean, Time.deltaTime * RRBike.CostmeticLeaningLerp_playerOnly);
            }
            else
                return Mathf.Lerp(currentLeanValueFromSteerInput, desiredCosmeticBikeLean, Time.deltaTime * RRBike.CostmeticLeaningLerp_aiOnly);
        }
        else
        {
            return currentLeanValueFromSteerInput;
        }
    }

    /// <summary>
    /// Sets the flags that make the lean code add kick lean and hold steering lean until the leg
    /// extension completes. It also gives the leg-extension and windup distances opposite signs by
    /// side: left makes extension positive and windup negative, and right does the reverse.
    /// </summary>
    public void StartNewKickAttackBikeLean(MeleeCombatScript.AttackSide kickAttackSide)
    {
        bDoAdditionalLeanFromDoingAKick = true;
        bCurrentKickLegExtensionComplete = false;
        bCurrentKickWindupLeanComplete = false;

        if (kickAttackSide == MeleeCombatScript.AttackSide.LEFT)
        {
            RRUtility.MakePositive(ref kickLegExtendLeanDistance);
            RRUtility.MakeNegative(ref kickWindupLeanDistance);
        }
        else
        {
            RRUtility.MakeNegative(ref kickLegExtendLeanDistance);
            RRUtility.MakePositive(ref kickWindupLeanDistance);
        }
    }
}
