/*
 * Drives one bike's per-frame behaviour during gameplay, and sets up, starts and stops it around a
 * race. RRInitializeRRBike binds the bike to its actor and caches transform data,
 * SetupBikePrefabInstance wires in the visual prefab, audio, nitro flames and player physics, and
 * RRActuateRRBike enables the component so Update and FixedUpdate begin running. Each FixedUpdate
 * refreshes the cached position and axis vectors that other bikes and coroutines read, then runs
 * movement, magnet attraction and crash look-ahead checks. Each Update handles the nearest-player
 * and AI bookkeeping, local player input (nitro drain, inactivity penalties, rumble), sounds, and
 * camera- and LOD-gated cosmetic effects.
 */
using UnityEngine;
using System.Collections;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public partial class RRBike : MonoBehaviour {

    #region Properties
    #region Runtime
    /// <summary>
    /// Gets the bike's forward speed in meters per second.
    /// </summary>
    /// <value>
    /// The forward speed.
    /// </value>
    public float ForwardSpeed { get; private set; }
    /// <summary>
    /// Nitro drained per second while nitro is held: the online setting when online mode is on,
    /// otherwise 10. At 10 per second and a 0.02 s frame, Update removes 0.2 nitro per frame.
    /// </summary>
    private float NitroUsePerSec {
        get {
            if (OnlineMultiplayerController.onlineModeOn) {
                return (float)nitroToUsePerSec_online;
            }
            return 10;
        }
    }
    #endregion
    #endregion // Properties

    #region Virtuals
    private void Awake() {
        // Keeps the component enabled only if it has already been actuated, so Update and
        // FixedUpdate stay idle until RRActuateRRBike sets enabled back to true.
        enabled &= IsRRBikeRRActuated;
    }

    void OnEnable() {
        // The off-road particles may not be assigned yet, so they are only stopped when present.
        if (OffRoadParticleSystem != null) OffRoadParticleSystem.Stop();
    }

    void OnDisable() {
    
    }

    void FixedUpdate() {
        #region DEBUG
        // The slip debug values are copied before the gameplay gate, so they still update outside
        // gameplay.
        DEBUGsideSlipFront = frontWheelHitCollisionData.sidewaysSlip;
        DEBUGsideSlipRear = rearWheelHitCollisionData.sidewaysSlip;
        #endregion

        // Only run during RR Gameplay
        if (!RROverseer.IsGameplayModeActive) {
            // Outside gameplay none of the movement, magnet or crash checks run, and the cached
            // position and axes are left as they were.
            return;
        }

        #region Save State Information
        //save float values in case we need to reload past state
        bikePosition = bikeTransform.position;

        // These cached axes are read elsewhere instead of the live transform: GetNearestPlayer
        // uses another bike's bikePosition and bikeTransformForward, and BoostZonePush pushes
        // along bikeTransformForward. They are refreshed once per physics step here.
        bikeTransformForward = bikeTransform.forward;
        bikeTransformRight = bikeTransform.right;
        bikeTransformUp = bikeTransform.up;
        #endregion

        #region DEBUG - Physics Center Sphere

        if (DEBUG_Sphere != null) {
            // Moves the optional debug sphere onto the rigidbody's world center of mass so it can
            // be seen in the scene.
            DEBUG_Sphere.position = cachedRigidbody.worldCenterOfMass;
        }

        #endregion

        #region DEBUG - X rotation (for knocking player off bike early)
        // Euler x lies in [0, 360), so this gives a value in [-360, 0); a bike pitched to 350
        // degrees reads -10.
        DEBUG_xRotation = bikeTransform.rotation.eulerAngles.x - 360;
        #endregion

        //if the bike is grabbed by another rider in the air, don't go anywhere! Keep hands off!
        if (AssociatedActor.currentCapabilityState != RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER) {
            // Movement, jet-bike physics and magnet attraction are all skipped while another rider
            // holds this bike.
            BikeFixedUpdateBehavior();

            if (AssociatedActor.hasJetBike) {
                // The jet bike's physics step runs right after the bike's own step and only for
                // actors that have one.
                AssociatedActor.jetBike.JetBikeFixedUpdate();
            }
            
            // AI bikes with a physics override never run magnet attraction.
            if (!aiPhysicsOverride) {
                if (OnlineMultiplayerController.onlineModeOn) {
                    // Online, attraction needs at least two bike transforms and must be run by the
                    // computer that controls this bike, unless this bike has been flagged out of
                    // magnetting.
                    if (OnlineMultiplayerController.Instance.multiplayerBikeTransforms.Count > 1 && AssociatedActor.multiplayerActorControl==RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER && !shouldNotMagnetForOnlineMultiplayer) {
                        MagnetingPlayerAttraction();
                    }
                } else {
                    // Offline, attraction needs two or more local players and split-screen
                    // rubberbanding turned on in the scene manager.
                    if (RRGameMode.Current.Players.Count > 1 && Manager<RRSceneManager>.Instance.MultiplayerSplitScreenRubberbandingWithOtherPlayers) { //only run magnet code between 2+ bikes
                        MagnetingPlayerAttraction();
                    }
                }
            }
        }

        #region Local wall art collision
        // The crash look-ahead checks only run while the rider is still on the bike.
        if (!IsKnockedOffBike) {
            if (OnlineMultiplayerController.onlineModeOn) {
                if (AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER) {
                    // Online, the forward check runs on the controlling computer, and also for a
                    // network-driven bike that was kicked recently.
                    CheckInFrontForImpendingCrash();
                } else if (AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK &&
                           AssociatedActor.myMultiplayerActorControllerScript.myPlayer_SyncPositionScript.bikeWasKickedRecently) {
                    // A network-driven bike that was kicked is checked here too, so the kick's
                    // crash can be caught on this machine.
                    CheckInFrontForImpendingCrash();
                }
            }
            else {
                // Offline, every bike on the bike runs the forward crash check.
                CheckInFrontForImpendingCrash();
            }

            
            // The side check only runs for non-player actors that are being kicked.
            if (!AssociatedActor.IsPlayer && AssociatedActor.IsGettingKicked) {
                //Perform lateral wall collision check for this fixed frame
                CheckToSideForLateralImpendingCrash();
            }
        }
        #endregion
    }

    #region React To Input

    /// <summary>
    /// For the ONLY_GUNS profile, this counts time while the brake input is above zero and applies
    /// 0.5 non-interrupting damage once that time passes MinCrashInFrontRaytraceDistance.
    /// </summary>
    void BrakeTimer() {
        // Any brake input above zero adds the frame time, and releasing the brake resets the count
        // to zero.
        if (ActorController.Brake.Value > 0.0f) {
            brakeNotInUseTimer += Time.deltaTime;
        } else {
            brakeNotInUseTimer = 0;
        }

        //if the player has the ALL_GUNS so that brakes do no damage then take sampling of their none use and do a non interrupting attempt
        if (AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.ONLY_GUNS) { 
        
            // Damage is applied only when gasNotInUseTimer is exactly zero. Update calls GasTimer
            // just before this method, so that means the gas was fully held this frame. The timer
            // resets whether or not damage was applied.
            if (brakeNotInUseTimer > MinCrashInFrontRaytraceDistance) {
                if (gasNotInUseTimer == 0) {
                    ((PlayerHealthTracker)AssociatedActor.HealthTracker).NonInterruptingDamageAttempt(.5f);
                }
                brakeNotInUseTimer = 0;
            }
        }

    }

    /// <summary>
    /// For the ONLY_GUNS profile, this counts time while the gas is not fully pressed and applies
    /// 0.5 non-interrupting damage each time that time passes CostmeticLeaningLerp_aiOnly.
    /// </summary>
    void GasTimer() {
        // The gas only counts as in use when its value is exactly 1, so partial throttle keeps the
        // timer running.
        if (ActorController.Gas.Value != 1f) {
            gasNotInUseTimer += Time.deltaTime;
        } else {
            gasNotInUseTimer = 0;
        }

        //if the player has the ALL_GUNS so that brakes do no damage then take sampling of their none use and do a non interrupting attempt
        if (AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.ONLY_GUNS) {

            // After damage is applied the timer is reset, so the damage repeats at each interval
            // of that length while the gas stays below full.
            if (gasNotInUseTimer > CostmeticLeaningLerp_aiOnly) {
                ((PlayerHealthTracker)AssociatedActor.HealthTracker).NonInterruptingDamageAttempt(.5f);
                gasNotInUseTimer = 0;
            }
        }

    }
    /// <summary>
    /// Same pattern as GasTimer, but for nitro. It counts while nitro is off and, for the
    /// INFINITE_NITRO_AND_JUMP profile, applies 1 damage each time the count passes
    /// CostmeticLeaningLerp_aiOnly.
    /// </summary>
    void NitroTimer() {
        if (!IsNitroOn) {
            nitroNotInUseTimer += Time.deltaTime;
        } else {
            nitroNotInUseTimer = 0;
        }

        if (AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.INFINITE_NITRO_AND_JUMP) {

            if (nitroNotInUseTimer > CostmeticLeaningLerp_aiOnly) {
                ((PlayerHealthTracker)AssociatedActor.HealthTracker).NonInterruptingDamageAttempt(1);
                nitroNotInUseTimer = 0;
            }
        }

    }
    #endregion


    /// <summary>
    /// Per-frame work in order: magnet refresh, freeze timer, AI and nearest-player caching, local
    /// player input and nitro handling, sounds, and finally cosmetic effects gated by camera
    /// visibility and LOD.
    /// </summary>
    void Update() {
        // Only update during RR gameplay
        if (!RROverseer.IsGameplayModeActive) {
            return;
        }

        #region React To Input        

        #region Remagnetting
        //Normally the bikes with players will be close to each other and dont need an update every frame.
        //This slows it down and will still allow them to be friendly regardless of distance
        //also allow ons to have their magnetting tick rate changed
        if (AssociatedActor.IsPlayer || AssociatedActor.IsAllyOfPlayer || AssociatedActor.allegiance == RRParticipant.Allegiance.Assassin || 
            (OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.localActorOnThisComputer == AssociatedActor) )
        {
            // The refresh runs once the counter passes howOftenDoWeRemagnet, and the counter is
            // reset to 0 and then incremented. With a limit of 5, the update runs once every 6
            // frames.
            if (remagnetIterator > howOftenDoWeRemagnet) {
                if (OnlineMultiplayerController.onlineModeOn){
                    UpdateMagnetStatus_Online();
                } else {
                    UpdateMagnetStatus();//updates which bike is nearby
                }

                remagnetIterator = 0;
            }
            remagnetIterator++;
        }
        #endregion

        // Runs for every bike, whether it is a player or AI bike.
        UpdateFreezeControlTimer();
        #region AI
        // Online, bikes not owned by the local player work out their visibility against the local
        // player's camera.
        if (OnlineMultiplayerController.onlineModeOn && !AssociatedActor.myMultiplayerActorControllerScript.isLocalPlayer) {
            //is it even in the camera?
            CheckIfInViewOfCameraOnline();
        }

        if (aiPhysicsOverride) {
            if (OnlineMultiplayerController.onlineModeOn) {
                // Online AI bikes only refresh their distance to the local player here.
                bikeScriptMultiplayerAI.GetLocalPlayerAndDistance();
            } else {
                //We need to adjust the time since last lane change. aAi needs this timer offline so they don't do too many lane changes causing them freeze / jitter.
                bikeScriptAI.timeSinceLaneChange += Time.deltaTime;

                // The AI script is polled each frame until it reports that it is ready to run its
                // fixed update.
                if (!bikeScriptAI.runAIFixedUpdate) {
                    bikeScriptAI.CheckIfBikeScriptAIIsReady();
                }

                // Offline AI needs a fresh visibility result before looking for the nearest player
                // or ally.
                CheckIfInViewOfCamera();//sets wasInViewOfCamera last frame and if it is now - isInViewOfCamera
                bikeScriptAI.GetNearestPlayerOrAlly();
            }
        } else if (OnlineMultiplayerController.onlineModeOn) {
            // Non-AI bikes online cache the nearest other networked bike.
            GetNearestMultiplayerPlayer();
        } else if (RRGameMode.Current.Players.Count > 1) {
            // Offline, nearest-player caching is only needed when there are two or more players.
            GetNearestPlayer();
        }
        #endregion

        if (!IsKnockedOffBike && AssociatedActor.IsPlayer) {
            // Nitro input is read first, so the IsNitroOn checks below see this frame's state.
            CheckForNitroInput();
            AdjustStartupSmokeTrailEffect();
            // GasTimer must run before BrakeTimer, because BrakeTimer checks gasNotInUseTimer
            // against zero.
            GasTimer();
            BrakeTimer();
            NitroTimer();
            if (!OnlineMultiplayerController.onlineModeOn) {
                // Offline only: the score-menu button puts the player back on the track.
                if (ActorController.OpenScoreMenu.Pressed) {
                    Debug.Log("Putting bike back on track because hit the back buttton.");
                    PutThisBikerBackOnTheTrack(true);
                }
            }

            if (IsNitroOn) {
                // Rumble plays while nitro is on, even when nitro is infinite and nothing is
                // drained.
                ActorController.SetRumble(0.2f, 0.1f);
                // Nitro is drained unless the debug infinite-nitro flag or the bike's own
                // infinite-nitro flag is set, and online also unless the scene grants infinite
                // nitro.
                if (!RRDebug.InfiniteNitro && !bikeHasInfiniteNitro) {
                    if (OnlineMultiplayerController.onlineModeOn) {
                        if (!OnlineMultiplayerController.Instance.sceneHasInfiniteNitro) {
                            // Drain is scaled by frame time, so the cost per second does not
                            // depend on frame rate.
                            AssociatedActor.AssociatedPlayer.stats.AddToNitro(-NitroUsePerSec * Time.deltaTime);
                        }
                    } else {
                        //On the halloween rider
                        if (AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.HALLOWEEN) {
                            ((PlayerHealthTracker)AssociatedActor.HealthTracker).NonInterruptingDamageAttempt((NitroUsePerSec * Time.deltaTime) * .7f);
                        }
                        // On the HALLOWEEN profile nitro also costs health, at 70% of the nitro
                        // drained: 10 × 0.02 × 0.7 = 0.14 per 0.02 s frame.
                        AssociatedActor.AssociatedPlayer.stats.AddToNitro(-NitroUsePerSec * Time.deltaTime);
                    }
                }
            }


            // The nitro-to-health skill heals while nitro is on, except for the two special
            // profiles listed.
            if (IsNitroOn && 
                //special rider
                AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.INFINITE_NITRO_AND_JUMP &&
                AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile != RRRiderAttributes.PlayerProfile.NO_HEALTH_GAIN &&
            AssociatedActor.AssociatedPlayer.stats.convertNitroToHealthSkillTreeAbility)
            {
                // Heals at 7.5% of the nitro rate per second; offline that is 10 × 0.075 = 0.75
                // health per second.
                AssociatedActor.HealthTracker.AddToCurrentHealth((NitroUsePerSec * .075f) * Time.deltaTime);
            }

            //could exclude from online if this was causing people to keep it...but doesn't really seem to be the issue
            if (Mathf.Abs(localVelocity.x) > HorizontalSpeedForGamepadRumble) {
                // Side-to-side speed in local space above the threshold also triggers a light
                // rumble.
                ActorController.SetRumble(0.1f, 0.05f);
            }

        }
        // Braking and engine sounds update for every bike, including AI bikes and knocked-off
        // riders.
        UpdateBrakingSounds();
        UpdateEngineSounds();
        #endregion // React To Input

        #region Visual Feedback
        // Road contact, skid and terrain effects update on every bike, before the visibility gate.
        AdjustStandardRoadContactEffects();
        AdjustHeavySkidMarksAndTireSkidSmokeEffects();
        AdjustDrivingOnTerrainEffects();
        // Bikes outside the camera skip the costly visuals and have their cosmetic effects turned
        // off instead.
        if (isInViewOfCamera) {
            //LOD GROUPS NULL if -1/2,3/LODGROUPS[0] 0=LODLevel0/1=LevelLevel1
            if (rrBikeAttributes.GetCurrentLODGRoup() == 0) {
                // Lights and wheel or handlebar mesh animation only run at LOD level 0, the
                // nearest level.
                UpdateEmissiveLights();
                ModulateBrakeLights();
                UpdateFrontWheelAndHandleBarMeshes();
                UpdateRearWheelMesh();
            }
            // Lean is applied at any LOD level except -1, and never while the rider is knocked
            // off.
            if (!IsKnockedOffBike && rrBikeAttributes.GetCurrentLODGRoup() != -1 ) {
                LeanOnBikeCosmeticOnly();
            }

        } else {
            // Called every frame while the bike is out of view.
            DisableCosmeticEffects();
        }

        // Runs whether the bike is visible or not.
        DrawAIDEBUGindicators();
        #endregion // Visual Feedback

        
    }
        #endregion // Virtuals


        #region Public Methods

        #region Rider Attributes Visual Effects
        /// <summary>
        /// Turns off the smoke effects and puts dark skidmarks back under the actor, and on the
        /// first frame after leaving view resets the body lean.
        /// </summary>
        void DisableCosmeticEffects() {
            // wasInViewOfCamera is only true on the first frame out of view, so the lean is reset
            // once and not every frame.
            if (wasInViewOfCamera) {
                //returns bike to upright
                motorcycleMeshTransform.localEulerAngles = Vector3.zero;
            }
            ToggleEmission(StartupSmokeTrailBackTire, false);
            ToggleEmission(StartupSmokeTrailFrontTire, false);
            isStartingSmokeTrailEmitting = false;
            ToggleEmission(SkiddingWheelSmoke_front, false);
            ToggleEmission(SkiddingWheelSmoke_rear, false);
            // The skidmark renderers are moved back under the actor transform only when dark
            // skidmarks were active.
            if (darkSkidmarksOn) {
                skidMarkRendererFront.parent = AssociatedActor.transform;
                skidMarkRendererRear.parent = AssociatedActor.transform;
                darkSkidmarksOn = false;
            }
            // Resets the smoke trail timer so it starts from zero the next time the trail is
            // emitted.
            currentTimeLenthOfSmokeTrailEmitting = 0;
        }
        #endregion


        #region Activation
        /// <summary>
        /// Set by RRInitializeRRBike and cleared by RRTeardownRRBike. Both methods check it first,
        /// so repeated calls do nothing.
        /// </summary>
        public bool IsRRBikeRRInitialized { get; private set; }

        /// <summary>
        /// Binds the bike to its actor and caches components and transform data.
        /// SetupBikePrefabInstance reads AssociatedActor, so this method must run before it.
        /// </summary>
        public void RRInitializeRRBike(RRActor actor) {
            // Only setup RRBike once
            if (IsRRBikeRRInitialized)
                return;

            // The controllers and actor are stored so Update and FixedUpdate can read input and AI
            // state without looking them up again.
            AssociatedActor = actor;
            ActorController = actor.ActorController;
            AIBikeController = actor.AIBikeController;
            bikeOnWorldCollider = GetComponent<Collider>();
            bikeTransform = transform;

            // The position and axes are cached right away, so other bikes can read them before
            // this bike's first FixedUpdate.
            bikePosition = bikeTransform.position;

            bikeTransformForward = bikeTransform.forward;
            bikeTransformRight = bikeTransform.right;
            bikeTransformUp = bikeTransform.up;

            //initialize so not in sync with other wheel ground checking
            onlyUpdateGroundUnderWheelColliderEveryOtherFixedUpdate = (Random.value > 0.5f);

            // Stores the world forward axis scaled by the rigidbody's mass.
            KeepBikeUprightMathHolder = Vector3.forward * Rigidbody.mass;

            // The debug extra drag is applied before initialDrag is captured, so the doubled value
            // becomes the baseline drag.
            if (DEBUG_IncreasedPlayerLinearDrag && AssociatedActor.IsPlayer) {
                //Give the player 2x extra drag
                Rigidbody.drag *= 2;
            }

            // Records the drag in use at this point as the baseline.
            initialDrag = Rigidbody.drag;

            DEBUG_ResetPosition = bikeTransform.position;

            previousAngleDifferenceFromBike = 0;
            // Starts from rest, with no velocity and no motor torque on either wheel.
            Rigidbody.velocity = Vector3.zero;
            wheelColliderFront.motorTorque = 0f;
            wheelColliderRear.motorTorque = 0f;

            // Online bikes start with normal magnet behaviour.
            if (OnlineMultiplayerController.onlineModeOn) {
                //they have standard magnetic values
                shouldNotMagnetForOnlineMultiplayer = false;
            }

            // Records the skid smoke particle start sizes before any effect scales them, for later
            // use as maximum sizes.
            wheelSkidSmokeMaxParticleStartSize_front = SkiddingWheelSmoke_front.startSize;
            wheelSkidSmokeMaxParticleStartSize_rear = SkiddingWheelSmoke_rear.startSize;


            IsRRBikeRRInitialized = true;
        }
    
        /// <summary>
        /// Ends the bike's setup. It stops running coroutines and, for an offline player in a
        /// campaign mode, respawns the rider if they were knocked off before the scene change.
        /// </summary>
        public void RRTeardownRRBike() {
            if (!IsRRBikeRRInitialized)
                return;

            // Stops any coroutines still running on this component, such as an active boost from
            // BoostZonePush.
            StopAllCoroutines();

            if (!OnlineMultiplayerController.onlineModeOn) {
                if (AssociatedActor.IsPlayer) {
                    if (RRGameMode.Current is RRGameMode_CampaignCommon) {
                        Debug.Log("Respawning player if knocked off bike before scene transition because we're in a campaign mode.");
                        RespawnIfKnockedOffBikeBeforeSceneTransition();
                    } else {
                        Debug.Log("Not respawning player if knocked off bike before scene transition because we're NOT in a campaign mode.");
                    }
                }
            }
            
            // Clearing the flag allows RRInitializeRRBike to run again.
            IsRRBikeRRInitialized = false;
        }

        /// <summary>
        /// Turns off friction and drag so multiplayer client bikes don"t bank into each other.
        /// </summary>
        public void TurnOffFrictionAndDragForMultiplayerClients() {
            // The debug vertical and off-road drag flags are switched off along with the friction
            // below.
            DEBUG_ExtraVerticalDrag = false;
            DEBUG_OffRoadDrag = false;
            // A new WheelFrictionCurve starts with every field at zero, and stiffness is also set
            // to zero explicitly.
            WheelFrictionCurve playerTooSlowBeingLeftBehindWheelSideFricCurve = new WheelFrictionCurve();
            playerTooSlowBeingLeftBehindWheelSideFricCurve.stiffness = 0; //player can "slide like the tires are bald"
            // The zero curve is applied to both the sideways and forward friction of both wheels.
            wheelColliderFront.sidewaysFriction = playerTooSlowBeingLeftBehindWheelSideFricCurve;
            wheelColliderRear.sidewaysFriction = playerTooSlowBeingLeftBehindWheelSideFricCurve;
            wheelColliderRear.forwardFriction = playerTooSlowBeingLeftBehindWheelSideFricCurve;
            wheelColliderFront.forwardFriction = playerTooSlowBeingLeftBehindWheelSideFricCurve;
            // Rigidbody drag is set to zero, so a client bike has neither tyre grip nor linear
            // drag.
            Rigidbody.drag = 0;
        }
        #endregion


        #region Actuation
        /// <summary>
        /// Set by RRActuateRRBike and cleared by RRDeactuateRRBike. Awake uses it to decide whether
        /// the component starts enabled.
        /// </summary>
        public bool IsRRBikeRRActuated { get; private set; }

        /// <summary>
        /// Starts the bike for play: it enables the component, starts the engine sound, sets brake
        /// torque and center of mass, turns on police lights, and may create jump jets.
        /// </summary>
        public void RRActuateRRBike() {
            if (IsRRBikeRRActuated)
                return;

            // Every actuation starts the bike in forward gear.
            isInReverseGear = false;

            // Awake disables the component until the bike is actuated, so this line is what lets
            // Update and FixedUpdate run at all.
            enabled = true; //basically a silent failure without this. BikeFixedUpdateBehavior

            //Start engine sound effect if applicable
            if (audioMotor != null) {
                audioMotor.Play();
            }

            // Starts with zero brake torque.
            SetZeroBrakeTorqueBecauseBikeNotMovingSlowly();

            
            // Moves the rigidbody's center of mass to the bike's custom location.
            SetCenterOfMassToCustomLocation();


            // Police lights were switched off in SetupBikePrefabInstance and are only switched on
            // here.
            if (rrBikeAttributes.policeLights != null) {
                rrBikeAttributes.policeLights.SetActive(true);
            }


            // Jump jets are created offline only and only if the actor has none. && binds tighter
            // than ||, so a player qualifies when RRDebug.CanJumpJet is set, and a non-player
            // qualifies in the ImminentDeath scene.
            if (AssociatedActor.jumpJets == null && !OnlineMultiplayerController.onlineModeOn
                && (AssociatedActor.IsPlayer && RRDebug.CanJumpJet
                || !AssociatedActor.IsPlayer && RRScene.ImminentDeath.IsCurrent())) {
                // The prefab comes from the overseer's general data.
                var jumpJetsPrefab = BradaNo.Tools.Manager<RROverseer>.Instance.GeneralData.JumpJetsPrefab;
        
                // Instantiate and setup jump jets
                JumpJetsScript inst = (JumpJetsScript)GameObject.Instantiate(jumpJetsPrefab);
                // The new jets are bound to this actor and stored on it before being actuated.
                inst.SetupJumpJets(AssociatedActor);

                AssociatedActor.jumpJets = inst;

                // Activate our jump jets
                AssociatedActor.jumpJets.RRActuate();
            }


            // Set last, so an early return in the guard above leaves a running bike untouched.
            IsRRBikeRRActuated = true;
        }
        /// <summary>
        /// Reverses actuation: it stops the engine sound and coroutines, disables the component and
        /// clears the in-air flags.
        /// </summary>
        public void RRDeactuateRRBike() {
            if (!IsRRBikeRRActuated)
                return;

            //Stop engine sound effect if applicable
            if (audioMotor != null) {
                // The motor sound is only stopped when an audio source was assigned.
                audioMotor.Stop();
            }

            StopAllCoroutines();
            // Disabling the component stops Update and FixedUpdate from running.
            enabled = false;
            IsRRBikeRRActuated = false;

            // The in-air state is cleared, so the next actuation starts from the ground state.
            BikeInAirTimerTicking = false;
            InAirForAwhile = false;
        }


        #endregion


        #region Play State

        /// <summary>
        /// Coroutine that pushes the bike forward for boostTime seconds, with nitro effects and AI
        /// rubberbanding turned off during the push. It must be started with StartCoroutine.
        /// </summary>
        public IEnumerator BoostZonePush(float boostTime = .3f) {
            // The timer is reset here because each call starts a new boost.
            howLongHaveWeBeenBoosting = 0;//since this is a coroutine, it will run the increments after the delay.
            // Keeps the nitro visuals on during the push even though the player is not holding
            // nitro.
            keepNitroBoostEffectOn = true;//forces effects on until the delay is over
            ActorController.SetRumble(0.1f, 0.2f);

            if (nitroCamera != null) {
                nitroCamera.ToggleNitroCameraEffects(true);
            }

            // Requires both nitro flame systems from SetupNitroFlames, because they are played
            // without a null check.
            nitroFlameSysLeft.Play();
            NitroFlameScript nitroFlameScriptLeft = nitroFlameSysLeft.GetComponent<NitroFlameScript>();
            if (nitroFlameScriptLeft != null) {
                nitroFlameScriptLeft.SetLightEnabled(true);
            }
            
            nitroFlameSysRight.Play();
            NitroFlameScript nitroFlameScriptRight = nitroFlameSysRight.GetComponent<NitroFlameScript>();
            if (nitroFlameScriptRight != null) {
                nitroFlameScriptRight.SetLightEnabled(true);
            }

            // The first push happens as soon as the coroutine starts, and one more follows each
            // WaitForFixedUpdate. Because the timer grows by Time.deltaTime per push, a 0.3 s
            // boost at 0.02 s per step gives about 15 pushes.
            while (howLongHaveWeBeenBoosting < boostTime) {
                howLongHaveWeBeenBoosting += Time.deltaTime;
                // Rubberbanding is switched off again on every push, so nothing can turn it back
                // on during the boost.
                AIBikeController.applyRubberbanding = false;//prevent AI bikes from locking up so user can break out of zone
                // Pushes along the cached forward axis, which FixedUpdate refreshes each physics
                // step.
                var boostForce = bikeTransformForward * 100f;

                // ForceMode.Acceleration ignores mass, so every bike gains the same 100 m/s²
                // whatever its weight.
                Rigidbody.AddForce(boostForce, ForceMode.Acceleration);

                yield return new WaitForFixedUpdate();//waits while game update runs behavior again. Reapplies force and waits for update to run. Over and over.
            }
            
            // Rubberbanding is only turned back on if this bike's instance ID is in neither the
            // ignore-rubberbanding zone nor the AI nitro zone.
            if (!IgnoreRubberbandingTriggerZone.WhoIsInThisZone.Contains(GetInstanceID()) && !AINitroTriggerZone.WhoIsInThisZone.Contains(GetInstanceID())) {
                AIBikeController.applyRubberbanding = true;
            }
            // Clears the flag so the normal nitro logic controls the effects again.
            keepNitroBoostEffectOn = false;

            //only turn these off if the player isnt holding it open, you can't do both simultaneously. the update this is in turns them off
            if (!IsNitroOn) {
                nitroFlameSysLeft.Stop();
                if (nitroFlameScriptLeft != null) {
                    nitroFlameScriptLeft.SetLightEnabled(false);
                }
                nitroFlameSysRight.Stop();
                if (nitroFlameScriptRight != null) {
                    nitroFlameScriptRight.SetLightEnabled(false);
                }
                
                if (nitroCamera != null) {
                    nitroCamera.ToggleNitroCameraEffects(false);
                }
            }
        }
        #endregion



        /// <summary>
        /// Sets up this bike from an instance of a bike prefab.
        /// </summary>
        public void SetupBikePrefabInstance(RRBikeAttributes bikeAttributes) {
            // The prefab's own transform becomes the mesh that lean and the nitro and exhaust
            // particles are attached to.
            motorcycleMeshTransform = bikeAttributes.transform;
            rrBikeAttributes = bikeAttributes;
            
            
            // Make sure rigidbody is kinematic
            bikeAttributes.GetOrAddComponent<Rigidbody>().isKinematic = true;

            // Police lights start off and are turned on by RRActuateRRBike.
            if (rrBikeAttributes.policeLights != null) {
                rrBikeAttributes.policeLights.SetActive(false);
            }

            brakeLightOne = rrBikeAttributes.brakeLightLeft;//bike lights
            brakeLightTwo = rrBikeAttributes.brakeLightRight;//bike lights
            
            //Instantiate exhaust particles and parent them to the motorcycle
            if (rrBikeAttributes.ExhaustParticlesPrefab != null) {
                // The prefab field is overwritten with the spawned instance, which is then
                // parented to the bike mesh so it follows the bike.
                rrBikeAttributes.ExhaustParticlesPrefab = Object.Instantiate(rrBikeAttributes.ExhaustParticlesPrefab, rrBikeAttributes.ExhaustLocation.position, rrBikeAttributes.ExhaustLocation.rotation) as ParticleSystem;
                rrBikeAttributes.ExhaustParticlesPrefab.transform.parent = motorcycleMeshTransform;
            }

            // The local online player's profile is stored on the controller, has its max speed set
            // to the online value, and is assigned back to the bike.
            if (OnlineMultiplayerController.onlineModeOn && !AssociatedActor.IsOnlineAI) {
                OnlineMultiplayerController.Instance.customBikeProfile = rrBikeAttributes.bikeProfileForPlayer;
                //Need to set this or else it will be low
                OnlineMultiplayerController.Instance.customBikeProfile.PlayerMaxSpeed = OnlineMultiplayerController.Instance.maxBikeSpeed;
                rrBikeAttributes.bikeProfileForPlayer = OnlineMultiplayerController.Instance.customBikeProfile;
            }

            #region Local Player Specific
            // AssociatedActor must already be assigned here, which RRInitializeRRBike does.
            if (AssociatedActor.IsPlayer) {
                // -1 or lower means the prefab keeps the default lean multiplier.
                if (rrBikeAttributes.CosmeticLeaningMultiplierOverride > -1) {
                    CosmeticLeaningMultiplier = rrBikeAttributes.CosmeticLeaningMultiplierOverride;
                }

                PlayerBikeProfile temp = rrBikeAttributes.bikeProfileForPlayer;
                // A bike without a player profile logs an error and pauses, leaving the player
                // physics values unset.
                if (temp != null)
                    SetPlayerBikePhysicsModel(rrBikeAttributes.bikeProfileForPlayer);
                else {
                    PDLogger.LogErrorFormat(rrBikeAttributes, "BikeAttributes '{0}' doesn't have a player profile.", rrBikeAttributes.Name);
                    RRUtility.ErrorPause();
                }
            }
            #endregion

            // Captured after SetPlayerBikePhysicsModel, which only changes sideways friction, so
            // these are the prefab's forward friction values.
            initFrontWheelForwardFriction = wheelColliderFront.forwardFriction; //DEBUG_BackingKnob
            initRearWheelForwardFriction = wheelColliderRear.forwardFriction; //DEBUG_BackingKnob
            // The hill friction starts as a copy of the front wheel's forward friction.
            upHillWheelForwardFriction = initFrontWheelForwardFriction;//increase wheel traction when on hills to get off hill sooner

            SetupWheelsAndHandleBarMeshes();

            SetupNitroFlames();

            
            SetupMainAudioSources();

            // Called last so the bike starts in the stopped state, with high brake torque and low
            // sideways friction.
            SetHighBrakeTorqueAndLowSidewaysFrictionBecauseMovingSlowly();//initializes on stopped state
        
            // The body mesh renderer is only cached when the prefab assigns a gizmo body mesh.
            if (rrBikeAttributes.BodyMeshForGizmoDrawing) {
                bodyMaterial = rrBikeAttributes.BodyMeshForGizmoDrawing.GetComponent<MeshRenderer>();
            }
        }

        /// <summary>
        /// Copies the profile's speed, acceleration and steering values into the bike's fields, and
        /// sets each wheel's sideways stiffness from the profile.
        /// </summary>
        public void SetPlayerBikePhysicsModel(PlayerBikeProfile bikeProfile) {
            playerMaxSpeed = bikeProfile.PlayerMaxSpeed;
            playerMaxSpeedNitroSupplementForCurrentBike = bikeProfile.PlayerMaxSpeedNitroSupplement;
            PlayerAccelerationBoostOfCurrentBike = bikeProfile.PlayerAccelerationBoost;
            playerSteeringMultiplierOfCurrentBike = bikeProfile.PlayerSteerMultiplier;
            playerHandBrakeSteeringSupplementOfCurrentBike = bikeProfile.PlayerHandbrakeSteerSupplement;
            playerMinHandBrakeWheelSideFrictForCurrentBike = bikeProfile.PlayerMinHandBrakeSideFriction;

            //initial wheel sideways frictions. Force frictions off as appropriate
            playerInitFrontWheelSidewaysFriction = wheelColliderFront.sidewaysFriction;
            // WheelFrictionCurve is a struct, so the curve is read, its stiffness is changed, and
            // the whole curve is assigned back to the wheel.
            playerInitFrontWheelSidewaysFriction.stiffness = bikeProfile.PlayerFrontWheelSidewaysFrictionStiffness;
            wheelColliderFront.sidewaysFriction = playerInitFrontWheelSidewaysFriction;
            playerInitRearWheelSidewaysFriction = wheelColliderRear.sidewaysFriction;
            playerInitRearWheelSidewaysFriction.stiffness = bikeProfile.PlayerRearWheelSidewaysFrictionStiffness;
            wheelColliderRear.sidewaysFriction = playerInitRearWheelSidewaysFriction;
            playerAutoBrakeWheelSidewaysFriction = playerInitFrontWheelSidewaysFriction;
            // The auto-brake curve copies the front curve's other settings but has stiffness 1.
            playerAutoBrakeWheelSidewaysFriction.stiffness = 1;//just auto brake, don't slide, actives when no input to drive? 
        }

        /// <summary>
        /// Puts the crashed bike model into an idle state: its colliders are disabled, its
        /// rigidbody is kinematic with interpolation off, and its maximum spin rate is set to
        /// BikePowershieldForce.
        /// </summary>
        public void SetupBikeCrashedPhysicsModel() {
            for (int i = 0; i < crashedBikeColliders.Length; i++) {
                crashedBikeColliders[i].enabled = false;
            }
            crashedBikePhysicsModel.interpolation = RigidbodyInterpolation.None;
            crashedBikePhysicsModel.maxAngularVelocity = BikePowershieldForce;
            crashedBikePhysicsModel.isKinematic = true;
        }

        /// <summary>
        /// Takes the wheel and handlebar meshes from the prefab and places marker transforms where
        /// the wheel colliders start, so the collider offsets can be tracked as the meshes move.
        /// </summary>
        public void SetupWheelsAndHandleBarMeshes() {
            //wheels
            wheelMesh_front = rrBikeAttributes.frontWheelMesh;
            wheelMesh_rear = rrBikeAttributes.rearWheelMesh;

            //front wheel suspension (attached to handle bars)
            handleBarsAndForksMeshTransform = rrBikeAttributes.handleBarsAndForksMesh;

            // Only the front marker is null-checked, and both markers are created together, so
            // repeat calls reuse them.
            if (wheelFInitPosMarkerOnBike == null) {
                wheelFInitPosMarkerOnBike = new GameObject("TODO: Remove this - front").transform;
                wheelRInitPosMarkerOnBike = new GameObject("TODO: Remove this - rear").transform;

                // The markers are placed at the wheel colliders' world positions before parenting,
                // so they keep that offset from the meshes.
                wheelFInitPosMarkerOnBike.position = wheelColliderFront.transform.position;
                wheelRInitPosMarkerOnBike.position = wheelColliderRear.transform.position;
            }
            //parent transforms so they move around with the bike. We do this here because these are already the objects in the scene.
            wheelFInitPosMarkerOnBike.parent = handleBarsAndForksMeshTransform;
            // The front marker follows the handlebars and forks, while the rear marker follows the
            // main body.
            wheelRInitPosMarkerOnBike.parent = motorcycleMeshTransform;

            // The fork angle needs handleBarsAndForksMeshTransform, which is assigned above.
            DetermineRadiusDiffBtwnFrontWheelColliderAndMesh();
            DetermineAngleBetweenFrontWheelColliderAndForksMesh();
        }

        public void SetupNitroFlames() {
            // Two flame systems are spawned at the prefab's left and right nitro points. The `as`
            // cast gives null if the instance is not a ParticleSystem.
            nitroFlameSysLeft = Object.Instantiate(rrBikeAttributes.NitroParticlesPrefab, rrBikeAttributes.NitroLocationLeft.position, rrBikeAttributes.NitroLocationLeft.rotation) as ParticleSystem;
            nitroFlameSysRight = Object.Instantiate(rrBikeAttributes.NitroParticlesPrefab, rrBikeAttributes.NitroLocationRight.position, rrBikeAttributes.NitroLocationRight.rotation) as ParticleSystem;

            // If either flame system is missing, a warning is logged and neither is parented.
            // BoostZonePush calls Play on both without a null check.
            if (nitroFlameSysLeft == null || nitroFlameSysRight == null) {
                PDLogger.LogWarning(this, "The bike prefab on object " + name + "doesn't have one or more nitro particle systems assigned");
            } else {
                nitroFlameSysLeft.transform.parent = motorcycleMeshTransform;
                nitroFlameSysRight.transform.parent = motorcycleMeshTransform;
            }
        }

        void DetermineRadiusDiffBtwnFrontWheelColliderAndMesh() {
        }

        void DetermineAngleBetweenFrontWheelColliderAndForksMesh() {
            // The angle between down and the forks' down equals the angle between world up and the
            // forks' up.
            float angle = Vector3.Angle(-Vector3.up, -handleBarsAndForksMeshTransform.up);
            DEBUG_AngleBetweenHandleBarsAndUp = angle;
            // The cosine is stored; forks tilted 30 degrees give about 0.866.
            cosOfangleBtwnFWheelSuspensionAndForks = Mathf.Cos(angle * Mathf.Deg2Rad);
        }

        void SetupMainAudioSources() {
            // Copies the motor audio source and its pitch and volume range from the prefab.
            audioMotor = rrBikeAttributes.BikeMotorSource;
            rpmForMaxMotorAudioPower = rrBikeAttributes.RpmForMaxMotorAudioPower;

            minMotorAudioPitch = rrBikeAttributes.MinMotorAudioPitch;
            maxMotorAudioPitch = rrBikeAttributes.MaxMotorAudioPitch;
            minMotorAudioVolume = rrBikeAttributes.MinMotorAudioVolume;
            maxMotorAudioVolume = rrBikeAttributes.MaxMotorAudioVolume;
    
            if (audioMotor != null) {
                // The motor starts silent.
                audioMotor.volume = 0;
            }
            else {
                // A bike without a motor source only logs a warning, and the motor sound code
                // checks for null.
                PDLogger.LogWarning(this, "Our motorcycle doesn't have a motorsource listed in its BikeAttributesScript!");
            }

            if (audioBrake != null) {
                // The brake source's starting volume is saved as its reference volume.
                initBrakeAudioVolume = audioBrake.volume;
            }

        }

        /// <summary>
        /// Assigns the off-road particles along with their modulator and terrain audio. Null is
        /// allowed and leaves the previous modulator and audio fields unchanged.
        /// </summary>
        public void SetOffRoadParticleSystem(ParticleSystem offRoadParticles) {
            OffRoadParticleSystem = offRoadParticles;

            if (OffRoadParticleSystem == null)
                return;
            
            OffRoadParticleModulator = OffRoadParticleSystem.GetComponent<MultiParticleSystemsModulator>();
            // A missing modulator logs a warning and pauses, but setup carries on.
            if (OffRoadParticleModulator == null) {
                PDLogger.LogWarning(offRoadParticles, "Off road particle system does not have the proper MultiParticleSystemsModulator script.");
                RRUtility.ErrorPause();
            }

            // The particles start stopped; OnEnable also stops them.
            OffRoadParticleSystem.Stop();

            audioDrivingOnTerrain = OffRoadParticleSystem.GetComponent<AudioSource>();
            if (audioDrivingOnTerrain != null) {
                // The terrain sound's starting volume is saved before the sound is stopped.
                initDrivingOffRoadVolume = audioDrivingOnTerrain.volume;
                audioDrivingOnTerrain.Stop();
            }
        }

        #region Cache
        /// <summary>
        /// Caches data from the nearest player or ally to this bike.
        /// We will use this data to understand its position in AI and for allies cosmetic bike laning.
        /// </summary>
        /// <example>
        /// This sample shows how to call the <see cref="GetNearestPlayer"/> method.
        /// <code>
        /// GetNearestPlayer();
        /// </code>
        /// </example>
        public void GetNearestPlayer() {
            // Starts from float.MaxValue with no bike, so the first other player found is always
            // closer.
            nearestPlayerOrAllySqrDistance = float.MaxValue;
            nearestPlayerBikeScript = null;

            var players = RRGameMode.Current.Players;
            for (int i = 0; i < players.Count; ++i) {
                // Skip self
                var playerBikeTransform = players[i].actor.VehicleTransform;
                // Skips this bike's own entry when it is a player.
                if (playerBikeTransform == bikeTransform)
                    continue;

                // Squared distances are compared, so no square root is needed.
                float sqrDistance = (playerBikeTransform.position - bikePosition).sqrMagnitude;
                if (nearestPlayerOrAllySqrDistance > sqrDistance) {
                    nearestPlayerOrAllySqrDistance = sqrDistance;
                    nearestPlayerBikeScript = players[i].actor.Bike;
                }
            }

            // The flag is cleared first, so it stays false when no other player exists.
            isWithin200UnitsOfPlayerOrAlly = false;
            if (nearestPlayerBikeScript != null) {
                // The dot product of the offset to the player with the player's forward is
                // positive when the player is ahead, meaning this bike is behind. At exactly 0 the
                // previous value of isInFrontOfPlayer is kept.
                float isInFrontOfPlayerFloat = Vector3.Dot(nearestPlayerBikeScript.bikePosition - bikePosition, nearestPlayerBikeScript.bikeTransformForward);
                if (isInFrontOfPlayerFloat > 0 ) {
                    isInFrontOfPlayer = false;
                }else if (isInFrontOfPlayerFloat < 0) {
                    isInFrontOfPlayer = true;
                }

                // 40000 is 200 squared, so this is the 200-unit check done on squared distance.
                if (nearestPlayerOrAllySqrDistance < 40000) {
                    isWithin200UnitsOfPlayerOrAlly = true;
                }
            }
        }

        /// <summary>
        /// Same as GetNearestPlayer, but it scans the networked bike transforms, skipping null
        /// entries, and gets the RRBike from each closer transform.
        /// </summary>
        public void GetNearestMultiplayerPlayer() {
            nearestPlayerOrAllySqrDistance = float.MaxValue;
            nearestPlayerBikeScript = null;


            // Null transforms in the list are skipped.
            for (int i = 0; i < OnlineMultiplayerController.Instance.multiplayerBikeTransforms.Count; ++i) {
                // Skip self and null
                var playerBikeTransform = OnlineMultiplayerController.Instance.multiplayerBikeTransforms[i];
                if (playerBikeTransform == bikeTransform || playerBikeTransform == null)
                    continue;

                float sqrDistance = (playerBikeTransform.position - bikePosition).sqrMagnitude;
                if (nearestPlayerOrAllySqrDistance > sqrDistance) {
                    nearestPlayerOrAllySqrDistance = sqrDistance;
                    // GetComponent runs each time a closer bike is found, not just once for the
                    // final nearest bike.
                    nearestPlayerBikeScript = playerBikeTransform.GetComponent<RRBike>();
                }
            }

            isWithin200UnitsOfPlayerOrAlly = false;
            if (nearestPlayerBikeScript != null) {
                // Same front and behind rule as GetNearestPlayer; a dot product of 0 leaves the
                // flag unchanged.
                float isInFrontOfPlayerFloat = Vector3.Dot(nearestPlayerBikeScript.bikePosition - bikePosition, nearestPlayerBikeScript.bikeTransformForward);
                if (isInFrontOfPlayerFloat > 0) {
                    isInFrontOfPlayer = false;
                } else if (isInFrontOfPlayerFloat < 0) {
                    isInFrontOfPlayer = true;
                }

                if (nearestPlayerOrAllySqrDistance < 40000) {
                    isWithin200UnitsOfPlayerOrAlly = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Tests this bike against the local player's camera for online play. It keeps last frame's
        /// result in wasInViewOfCamera so DisableCosmeticEffects can detect the frame the bike
        /// leaves view.
        /// </summary>
        private void CheckIfInViewOfCameraOnline() {
            // Until the local player is set up there is no camera, so both visibility flags keep
            // their values.
            if (!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
                return;

            wasInViewOfCamera = isInViewOfCamera;

            isInViewOfCamera = false;

            Vector3 position;
            // A knocked-off rider is tracked by the crashed bike model rather than the bike
            // transform.
            if (!IsKnockedOffBike) {
                position = bikeTransform.position;
            }
            else {
                position = crashedBikePhysicsModel.transform.position;
            }

            RRActor localPlayer = OnlineMultiplayerController.Instance.localActorOnThisComputer;
            Camera cam = localPlayer.AssociatedPlayer.rrCamera.Camera;

            // The viewport point has x and y in 0 to 1 across the screen, and z as the distance in
            // front of the camera.
            Vector3 posInViewport = cam.WorldToViewportPoint(position);

            // Passes with x in (-0.1, 1.1), y in (-1, 1.1) and depth between -5 and 250; a bike
            // 300 units away counts as out of view.
            if (posInViewport.x < 1.1f && posInViewport.x > -0.1f && posInViewport.y < 1.1f && posInViewport.y > -1f
               && posInViewport.z < 250 && posInViewport.z > -5) {
                isInViewOfCamera = true;
            }
        }
        #endregion // Public Methods

    }
