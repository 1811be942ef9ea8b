/*
 * Holds the state of RRBike, the MonoBehaviour behind a bike's physics, audio and effects. It
 * declares only fields, constants and one lazily cached property. The fields are of four kinds.
 * Inspector-serialized references and toggles are stored per prefab or scene instance. Const
 * tuning values are fixed at compile time. [NonSerialized] public fields can be read and written
 * by other components at run time but are never saved. Private state covers timers, "moment"
 * timestamps and friction snapshots. The class is declared partial, so every RRBike member shares
 * these fields, and the Rigidbody property looks up the component on first read and reuses it
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BradaNo.Tools.Presentation;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// This is the script responsible for the overall physics of our bike.  This script is used for single-player bikes and Multiplayer bikes.
/// *******************
/// It's responsible for:
/// *******************
/// - generating the smoke trails under our bike's tires when we start the bike
/// - playing the audio for our bike's horn
/// - handling when we crash into a wall
/// - handling when we're knocked off our bike
/// - handling when we get hit by explosions
/// - the following are all transformed (xz only..not yaw (whole bike rotation)):
///     - collider
///     - Wheel meshes
///     - handlebars
/// </summary>
public partial class RRBike : MonoBehaviour
{

    #region Serialized
    
    #region DEBUG
    /// <summary>
    /// The DEBUG_ toggles are serialized per instance. A checked state saved on a prefab or scene
    /// object overrides these initializers, so only a freshly added component starts from the
    /// values written here.
    /// </summary>
    [SerializeField]
    [PDHeader("Debugging")]
    [Tooltip("Multipurpose debug sphere. Use it if you need it. No in-game purpose. For debugging only.")]
    Transform DEBUG_Sphere;

    [SerializeField]
    [Tooltip("If this is checked, our bike will have restricted leaning when its moving slowly")]
    bool DEBUG_RestrictLeanOnStopped;

    [Tooltip("If this is checked, the bike will have an extra heavy linear drag applied above its head. This extra drag exists to minimize the bike popping into the air when it has a weird collision with uneven terrain and the colliders end up inside eachother.")]
    [SerializeField]
    bool DEBUG_ExtraVerticalDrag = true;

    [Tooltip("If this is checked, our player-controlled bike will be able to strafe while it's in the air.")]
    [SerializeField]
    bool DEBUG_PlayerInAirStrafe = true;

    [Tooltip("If this is checked, a torque will be applied around our bike's Z axis preventing the bike from falling over on its side. Without this force, the bike can easily topple over onto its left or right side.")]
    [SerializeField]
    bool DEBUG_BikeUprightTorque = true;

    [SerializeField]
    [Tooltip("If this is checked, a torque will be applied to our bike when it's in the air to make it less likely that we'll land hard on our back wheel (which can cause the bike to bounce up in a way we don't like.)")]
    bool DEBUG_AngleBikeDownWhenInAir = true;

    [SerializeField]
    [Tooltip("If this is checked, a torque will be applied to our bike when the front wheel is not touching the ground and the rear wheel is. The torque will attempt to get the front wheel to touch the ground. This exists due to the fact that our angular drag, around the bike's X axis, is stronger than usual, which causes a delay in the normal tilting forward and back of the bike that we'd see otherwise.")]
    bool DEBUG_KeepFrontWheelOnGround = true;

    [Tooltip("If this is checked, a torque will be applied to our bike when the rear wheel is not touching the ground and the front wheel is. The torque will attempt to get the rear wheel to touch the ground. This exists due to the fact that our angular drag, around the bike's X axis, is stronger than usual, which causes a delay in the normal tilting forward and back of the bike that we'd see otherwise.")]
    [SerializeField]
    bool DEBUG_KeepRearWheelOnGround = true;

    [Tooltip("If this is checked, our bike will experience increased regidbody linear drag when it goes off-road")]
    [SerializeField]
    bool DEBUG_OffRoadDrag = true;

    [Tooltip("If this is checked, our bike tire's forward friction will be reduced, when offroad, based on its angle in the air.")]
    [SerializeField]
    bool DEBUG_PlayerOffRoadVerticalSlip = true;

    [Tooltip("If this is checked, our player's bike sideways friction will be lowered on the rear wheel to facilitate powersliding.")]
    [SerializeField]
    bool DEBUG_ReduceSideFrictionOnBrake = true;

    [Tooltip("If this is checked, our player's bike rigidbody's linear drag will be doubled that of AI. This is to facilitate staying on the road more.")]
    [SerializeField]
    bool DEBUG_IncreasedPlayerLinearDrag = true;

    [Tooltip("If this is checked, our player's bike will lose a bit of its ability to turn while in mid-air.  This will compensate for the fact that there's no wheel friction in the air.")]
    [SerializeField]
    bool DEBUG_ReducedPlayerInAirTurn = true;

    [SerializeField]
    [Tooltip("If this is checked, our player's bike will adjust its cosmetic lean if it rubs up against something like a car. This is to prevent a player bike from clipping through a car.")]
    bool DEBUG_ReducePlayerLeanOnObjectCollision = true;

    [Tooltip("If this is checked, our bike mesh will lean.  This won't affect the actual bike phyciscs object.")]
    [SerializeField]
    bool DEBUG_cosmeticLeaning = true;

    /// <summary>
    /// Serialized, so 0.2 is only a default; the value saved in the Inspector wins.
    /// </summary>
    [SerializeField]
    float howLongUntilDraftingBoost = 0.2f;

    [Tooltip("If this is checked, our player's bike will get a boost if he's driving behind a car.")]
    [SerializeField]
    bool DEBUG_DraftingAllowed;

    /// <summary>
    /// These fields are public, so Unity serializes them and shows them in the Inspector, and a
    /// value saved there is restored when the object loads.
    /// </summary>
    public bool DEBUG_inReverseGear;
    public float DEBUG_MotorTorqueFront;
    public float DEBUG_MotorTorqueRear;
    public float DEBUG_ForwardGearForce;
    public float DEBUG_BrakeTorqueFront;
    public float DEBUG_BrakeTorqueRear;
    public float DEBUG_rpmFront;
    public float DEBUG_rpmRear;
    public float DEBUG_AngleBetweenHandleBarsAndUp;
    public float DEBUG_xRotation;
    public float DEBUG_xEuler;
    public float DEBUG_AngleValue;
    public UnityEngine.Color DEBUG_WheelInAirColor;
    #endregion

    #region Tweaking Variables
    /// <summary>
    /// Public and serialized, so a value saved in the Inspector replaces the 0.04 initializer.
    /// </summary>
    [PDHeader("Tweaking Variables")]
    [Tooltip("The amount of extra heavy linear drag applied above its head. This extra drag exists to minimize the bike popping into the air when it has a weird collision with uneven terrain and the colliders end up inside eachother.")]
    public float PlayerVerticalDragMultiplier = 0.04f;

    [Tooltip("The max amount of torque that's applied to our bike to keep it upright. The bike will attempt to conform to the normal of the road surface that its driving on.")]
    [SerializeField]
    float MaxBikeUprightTorque = 30f;

    [SerializeField]
    [Tooltip("How much torque we'll add to our bike when it's in the air, to angle it down so as not to land hard on our back wheel.")]
    float AngleBikeDownWhenInAirForce = 5f;

    [Tooltip("How much torque we'll add to our bike to keep its when it's trying to do a wheelie")]
    [SerializeField]
    float KeepFrontWheelOnGroundForce = 5f;
    #endregion

    #region AI
    [Tooltip("This script is attached to override the physics when an AI is driving the bike.")]
    [PDHeader("AI supplement")]
    public BikeScriptAI bikeScriptAI;

    /// <summary>
    /// This field has no [NonSerialized], unlike the runtime fields further down, so it is saved
    /// with the prefab and can be set in the Inspector.
    /// </summary>
    public bool shouldNotMagnetForOnlineMultiplayer;
    #endregion

    [Tooltip("The standard audio source we'll use for handbraking. In the future, we might want to make different sounds for different bikes")]
    [SerializeField]
    [PDHeader("Audio Related")]
    AudioSource audioBrake;

    [Tooltip("The this sound will play when we start our nitro. Then the jet engine noise starts playing.")]
    [SerializeField]
    AudioSource audioNitroStart;

    [Tooltip("The standard audio source we'll use for nitro. In the future, we might want to make different sounds for different bikes")]
    [SerializeField]
    AudioSource audioNitro;


    [SerializeField]
    [Tooltip("This sound will play when we're out of nitro.")]
    AudioSource audioOutOfNitro;

    /// <summary>
    /// A random choice from an array needs at least one element; with length n, valid indices run
    /// from 0 to n - 1.
    /// </summary>
    [Tooltip("The standard audio sources we'll use for bouncing the suspension. One of these will be chosen at random.")]
    [SerializeField]
    AudioSource[] audiosSuspensionBounce;

    [SerializeField]
    [Tooltip("The audio sources we'll use for when we crash our bike completely (knocked off of it). This will be played, on top of the standard material on material collision sounds. An audiosource from this array will be chosen at random.")]
    AudioSource[] audioCrashed;


    [SerializeField]
    [Tooltip("The audio sources we'll use for when we have a high horizontal velocity (smoke comes out of the tires).")]
    AudioSource[] audioHorizontalTireSkid;

    /// <summary>
    /// WheelCollider is Unity's built-in wheel. It exposes motor and brake torque, rpm, ground hits
    /// and forward and sideways WheelFrictionCurve values, which is the type of the friction
    /// snapshot fields below.
    /// </summary>
    [PDHeader("Wheel Related")]
    public WheelCollider wheelColliderFront;
    public WheelCollider wheelColliderRear;

    [SerializeField]
    Transform colliderFLTransform;

    [SerializeField]
    Transform colliderRLTransform;

    [Tooltip("The system that generates smoke when we first start driving.")]
    [SerializeField]
    ParticleSystem StartupSmokeTrailBackTire;


    [Tooltip("The system that generates smoke when we first start driving.")]
    [SerializeField]
    ParticleSystem StartupSmokeTrailFrontTire;

    [Tooltip("The system that generates smoke on our front wheel when we have a high horizontal velocity.")]
    [SerializeField]
    ParticleSystem SkiddingWheelSmoke_front;

    [Tooltip("The system that generates smoke on our rear wheel when we have a high horizontal velocity.")]
    [SerializeField]
    ParticleSystem SkiddingWheelSmoke_rear;

    [Tooltip("Modulates the size of the smoke particles that appear behind our back tire when we apply the handbrake.")]
    public float MaxHandBrakeSmokeParticleSize = 10f;

    /// <summary>
    /// At 4.5, a bike moving sideways at 5 is over this threshold and one at 4 is not.
    /// HorizontalSpeedForGamepadRumble is also 4.5, so by default the two thresholds match, and
    /// editing this public field in the Inspector separates them.
    /// </summary>
    [Tooltip("When our bike's horizontal speed is this or greater, we draw skidmarks and smoke on the ground.")]
    public float HorizontalSpeedForSkidmarksAndSmoke = 4.5f;

    [SerializeField]
    [Tooltip("Point on our back tire where we'll kick up dirt if we're driving through grass")]
    Transform DirtParticlesPoint;

    [Tooltip("The renderer that creates a semi-transparent trail at the point where the rear wheel touches the ground. We want to hold its position still when the bike is in the air.")]
    public Transform roadContactRenderer;

    [Tooltip("The renderer that creates a thick black trail at the point where the front wheel touches the ground.")]
    public Transform skidMarkRendererFront;

    [Tooltip("The renderer that creates a thick black trail at the point where the rear wheel touches the ground.")]
    public Transform skidMarkRendererRear;

    [Tooltip("The particle system that kicks up dirt at the point where the back wheel collider touches the ground. We want to disable its emission when the bike is in the air.")]
    [SerializeField]
    ParticleSystem roadContactPartSystem;

    /// <summary>
    /// A LayerMask is a bit field of layers. A raycast given one only hits colliders whose layer
    /// bit is set, so an empty mask hits nothing.
    /// </summary>
    [SerializeField]
    [Tooltip("When player-controlled RRActors are in the air, we use this raytrace to ensure that they're angled to match the ground below them as closely as possible.  This helps ensure that all of the bike's weight doesn't come down on the rear wheel, which tends to make the bike pop up in the air because physics are fucked.")]
    LayerMask angleDownWhenInAirLayerMask;


    #region crashed bike

    [Tooltip("What layers we'll look at, when we scan in front of our bike to determine if we should trigger a crash")]
    [SerializeField]
    [PDHeader("Wreck Related")]
    LayerMask crashInFrontRayTraceMask;

    [Tooltip("Where we apply a force to send our bike careening end over end, when we're knocked off our bike from a melee attack.")]
    public Transform beatDownForceApplyPoint;

    [Tooltip("Where we apply a force to send our bike toppling over after our rider gets shot.")]
    public Transform shotOffBikeForceApplyPoint;

    [Tooltip("Where we apply a force to tip our bike over when we get wrecked in various ways.")]
    public Transform tipBikeOverForceApplyPoint;

    /// <summary>
    /// This is a different Rigidbody from the one on this GameObject that the Rigidbody property
    /// returns.
    /// </summary>
    [Tooltip("When our bike crashes, this takes over our physics")]
    public Rigidbody crashedBikePhysicsModel;

    [Tooltip("Colliders on our crashed bike physics model")]
    public Collider[] crashedBikeColliders;
    #endregion

    [SerializeField]
    [Tooltip("This object's local position will be the center of mass of our bike, when we're driving around, not crashed")]
    Transform CenterOfMassNotCrashed;

    [PDHeader("Physics Related")]
    [SerializeField]
    [Tooltip("Where we'll apply our force that creates the torque to turn our bike")]
    Transform TurningForceApplyPoint;

    [SerializeField]
    [Tooltip("Where we'll apply our force that creates the torque to turn our bike when going in reverse")]
    Transform ReverseTurningForceApplyPoint;
    /// <summary>
    /// Being const, this cannot be tuned in the Inspector. At 2.9, a steering amount of 10 becomes
    /// 29 when multiplied by it.
    /// </summary>
    const float ReverseGearSteerMultiplier = 2.9f;

    //one way to do this: just hardcore all of these values
    const float CostmeticLeaningLerp_playerOnly = 3.3f;
    /// <summary>
    /// The player lean rate of 3.3 is 2.64 times this AI rate of 1.25. CosmeticLeaningLerpAI
    /// further down holds a separate value, 0.7.
    /// </summary>
    const float CostmeticLeaningLerp_aiOnly = 1.25f;

    /// <summary>
    /// Multipliers below 1 shrink steering: a steer input of 1 becomes 0.6 in the air and 0.66
    /// while grabbing another rider.
    /// </summary>
    const float SteeringMultiplierWhenInTheAir = 0.6f;
    const float SteeringMultiplierWhenGrabbingOtherRider = 0.66f;

    [PDHeader("Cosmetic Handlebar Related")]
    public float MaxFrontwheelCosmeticPivotAngle = 27;
    public float FrontwheelCosmeticPivotLerp = 0.03f;

    #region nitro related
    /// <summary>
    /// This is a rate per second by its name, so a 0.5 s hold at 10 per second uses 5 units.
    /// </summary>
    const float nitroToUsePerSec = 10;

    [Tooltip("How much we multiply our MaxMotorTorque by, when we hold down the nitro button")]
    public float NitroMotorMultiplier = 3f;

    /// <summary>
    /// ObscuredFloat from CodeStage Anti-Cheat keeps its value encoded in memory and converts
    /// implicitly to and from float. It starts equal to the const above, 10, but as an instance
    /// field it can be changed at run time.
    /// </summary>
    ObscuredFloat nitroToUsePerSec_online = 10f;
    #endregion

    const float BounceForceMultiplier = 0.03f;

    [SerializeField]
    [Tooltip("(Players only) The layers that our drafting raytrace can collide with.")]
    LayerMask draftingRayTraceLayers;

    /// <summary>
    /// 8000 rpm is about 133.3 revolutions per second.
    /// </summary>
    const float MaxWheelColliderRPM = 8000;

    #region beat down related
    /// <summary>
    /// MaxCrashedUpwardForce and HitByExplosionUpwardForce are both 24, so by default a crash lift
    /// and an explosion lift use the same figure.
    /// </summary>
    const float MaxCrashedUpwardForce = 24;
    const float HitByExplosionUpwardForce = 24;
    const float HitByExplosionSpinTorque = 20;
    #endregion

    const float HorizontalSpeedForGamepadRumble = 4.5f;

    /// <summary>
    /// With a factor of 500, a strafe input of 0.1 becomes 50.
    /// </summary>
    const float InAirStrafeMultiplier_playerOnly = 500;

    #region Terrain effects

    /// <summary>
    /// A speed of 20 is half of this 40.
    /// </summary>
    const float SpeedForMaxDrivingOnTerrainEffects = 40f;
    const float OffRoadRumbleStrength = 0.1f;
    #endregion

    [Tooltip("These layers will be used by the raycast that determines if our cosmetic lean is leaning us into a wall or car.  We can then straighten out accordingly.")]
    public LayerMask playerCosmeticLeanCollisionMask;

    [Tooltip("This gives the bike infinite Nitro")]
    public bool bikeHasInfiniteNitro;

    [Tooltip("Infinite Jump Jets.")]
    public bool infiniteJumpJetsForBike;

    const float MaxVisualMeshRotationSpeed = 17f;

    /// <summary>
    /// At Unity's default 0.02 s fixed timestep (50 steps per second), 0.0053 per step adds up to
    /// 0.265 units per second.
    /// </summary>
    const float WheelMeshMaxExtensionPerFixedUpdate = 0.0053f;
    const float CosmeticLeaningLerpAI = 0.7f;
    const float MaxInputCosmeticLeanIfRaytraceCollision = 0.12f;
    /// <summary>
    /// At 2.4, a lean value of 0.5 becomes 1.2.
    /// </summary>
    const float MultiplayerLeanValueMultiplier = 2.4f;
    const float PlayerCosmeticLeanCollisionRaytraceOffset = 1f;

    [Tooltip("How much additional cosmetic lean we should add to our bike, based on the fact that we're handbraking")]
    public float LeanIncreaseFromHandbrakeMultiplier = 1f;

    [Tooltip("The maximum allowed percent of bike cosmetic lean if we're stopped.")]
    public float MaxInputCosmeticLeanIfStopped = 0.2f;

    [Tooltip("The maximum allowed percent of bike cosmetic lean if we're swinging a melee weapon. In these cases, we want the bike to straighten up somewhat, so the player isn't attacking the ground.")]
    public float MaxInputCosmeticLeanIfSwingingMelee = 0.6f;

    // this can only be done once per Update call
    // Say there's 4 frames in between each FixedUpdate call: this means our lean is limited to 120 * 4 = 240 units
    // if this lean is instantaneous across 4 frames, that amount of lean might be too much
    const float MaxLeanInputPerFrame_TrailerBuild = 60;
    /// <summary>
    /// Scales motor volume to 20%, so a volume of 0.8 becomes 0.16.
    /// </summary>
    const float StorySequenceMotorVolumeMultiplier = 0.2f;

    #region Collision logic

    const float MinCrashInFrontRaytraceDistance = 0.8f;
    /// <summary>
    /// For unit vectors, a dot product of -0.7 is an angle of about 134.4 degrees. Values at or
    /// below it are within about 45.6 degrees of pointing straight against each other.
    /// </summary>
    const float MaxRaytraceCrashDotProductForCrash = -0.7f;
    /// <summary>
    /// The three relative-velocity thresholds rise from 10 (grabbed AI) to 40 (kill-claimed AI) to
    /// 65 (not kill-claimed). An impact of 50 exceeds the first two but not the third.
    /// </summary>
    const float MinRelativeVelocityForKillClaimedAICrash = 40f;
    const float MinRelativeVelocityForGrabbedAICrash = 10f;
    const float MinRelativeVelocityForNonKillClaimedCrash = 65f;
    const float CrashBikeCameraShakeDistance = 0.1f;
    const float CrashRaytracePointOffset = 1f;
    const float TimeAfterShotToKnockBikeBackwards = 0.15f;
    const float BikePowershieldForce = 11f;
    const float BikePowershieldTorque = 6f;
    const float BlackHoleAttractionMultiplier = 23f;
    const float TimeBeforeDisplayGetBackOnRoadPrompt_playerOnly = 7;

    /// <summary>
    /// TimeOffGroundUntilSaidToBeInAirAwhile (0.2) is half of this 0.4, so a bike off the ground
    /// for 0.3 passes the in-air threshold but not the standup one.
    /// </summary>
    const float TimeOffGroundUntilRiderStandup = 0.4f;
    const float TimeOffGroundUntilSaidToBeInAirAwhile = 0.2f;
    #endregion

    #region Air and Land effects
    /// <summary>
    /// The falling-time constants rise 0.2, 0.25, 0.75, 2 and 2.5, so a longer fall crosses them in
    /// that order; a fall of 1 passes the first three.
    /// </summary>
    const float MinTimeFallingForCameraShake = 0.2f;
    const float MaxCameraShakeOnLanding = 0.35f;
    const float FallingTimeForMaxCameraShake = 2f;
    const float FallingTimeThresholdForNormalLandingAnimation = 0.25f;
    const float FallingTimeThresholdForHardLandingAnimation = 0.75f;
    const float FallingTimeForMaxSuspensionVolume = 2.5f;
    const float MaxDownTiltAngleToApplyInTheAir = 5f;
    #endregion

    #region off road physics related

    /// <summary>
    /// With these player-only factors, a linear drag of 0.1 becomes 0.7 under the 7 multiplier, and
    /// a top speed of 50 becomes 35 under the 0.7 multiplier.
    /// </summary>
    const float OffRoadLinearDragMultiplier_playerOnly = 7f;
    const float OffRoadMaxSpeedMultiplier_playerOnly = .7f;

    #endregion

    #endregion

    #region main component interactions
    /// <summary>
    /// Backing field for the Rigidbody property; it stays null until the first read.
    /// </summary>
    Rigidbody cachedRigidbody;
    public Rigidbody Rigidbody
    {
        get
        {
            // Unity's overloaded == also treats a destroyed component as null. An absent or
            // destroyed Rigidbody therefore sends each read back to GetComponent, which returns
            // null when none is attached.
            if (cachedRigidbody == null)
            {
                cachedRigidbody = GetComponent<Rigidbody>();
            }
            return cachedRigidbody;
        }
    }
    /// <summary>
    /// [NonSerialized] keeps a public field out of the Inspector and out of saved data. Each such
    /// field starts from its C# default or initializer whenever the object loads.
    /// </summary>
    [NonSerialized]
    public bool isBeingCritKicked;
    /// <summary>
    /// Subscribers receive the bike that crashed. The event field is null while nobody is
    /// subscribed.
    /// </summary>
    public event Action<RRBike> BikeCrashed;
    #endregion

    #region movement
    /// <summary>
    /// These are constants, so the Inspector cannot change them. A speed of 0.4 is below
    /// AutoBrakeSpeedThreshold and one of 0.6 is not.
    /// </summary>
    const float BasePlayerMotorForce = 1000;
    const float AutoBrakeSpeedThreshold = .5f;
    const float MaximumManualReverseForce = 1200f;
    /// <summary>
    /// Any class can read this, but only RRBike code can set it. It starts at 0, the float default.
    /// </summary>
    public float PlayerAccelerationBoostOfCurrentBike { get; private set; }
    /// <summary>
    /// These per-bike tuning values are private, so only RRBike code can change them. The
    /// initializers apply until it does.
    /// </summary>
    float playerSteeringMultiplierOfCurrentBike = 35;
    float playerHandBrakeSteeringSupplementOfCurrentBike = 35;
    float playerMinHandBrakeWheelSideFrictForCurrentBike = 1;
    float playerMaxSpeedNitroSupplementForCurrentBike = 20;
    [NonSerialized]
    float playerMaxSpeed;
    [NonSerialized]
    public bool isInReverseGear;
    #endregion

    #region Draft related
    const float DraftRayTraceDistance = 120;
    #endregion

    #region riding off bike from melee attack or weapon

    /// <summary>
    /// The AI kick force of 2.7 is 1.5 times the player force of 1.8, and the AI effects last 1
    /// against the player's 0.5, twice as long. KickedForceApplyDuration of 0.1 is shorter than
    /// both durations.
    /// </summary>
    const float KickedForceApplyDuration = 0.1f;
    const float ForceWhenKicked_AI = 2.7f;
    const float ForceWhenKicked_Player = 1.8f;
    const float KickedEffectsDuration_AI = 1;
    const float KickedEffectsDuration_Player = .5f;
    public bool IsKnockedOffBike { get; private set; }
    #endregion

    #region nitro related
    public bool IsNitroOn { get; private set; }
    #endregion

    #region bike on bike collision
    [NonSerialized]
    public BikeOnBikeColliderScript bikeOnBikeCollider;
    #endregion

    #region crashing & crashed

    /// <summary>
    /// These properties are public to read and private to set, so only RRBike code assigns the
    /// actor, controller and AI controller.
    /// </summary>
    public RRActor AssociatedActor { get; private set; }
    public RRActorController ActorController { get; private set; }
    public AIBikeController AIBikeController { get; private set; }
    /// <summary>
    /// This is an instance field rather than a const, so the respawn delay can differ per bike and
    /// change at run time. It is private without [SerializeField], so Unity does not save it and
    /// each load starts at 2.25.
    /// </summary>
    float TimeBeforeRespawn = 2.25f;
    AudioSource audioDrivingOnTerrain;
    AudioSource audioMotor;
    Transform motorcycleMeshTransform;
    Rigidbody motorcycleMeshRigidbody;
    #region nitro camera

    [NonSerialized]
    public RRCamera nitroCamera;
    #endregion

    #region brake lights

    Light brakeLightOne;
    Light brakeLightTwo;
    bool brakeLightsOn = false;
    #endregion

    #region nitro effects

    ParticleSystem nitroFlameSysLeft;
    ParticleSystem nitroFlameSysRight;
    #endregion

    /// <summary>
    /// WheelHit is a struct, so these fields hold copies of contact data and do not follow later
    /// changes.
    /// </summary>
    WheelHit frontWheelHitCollisionData;
    WheelHit rearWheelHitCollisionData;
    ParticleSystem OffRoadParticleSystem;
    MultiParticleSystemsModulator OffRoadParticleModulator;
    #region initial physics values
    public RRBikeAttributes rrBikeAttributes { get; private set; }
    float initialDrag;
    /// <summary>
    /// WheelFrictionCurve is a struct, so each field holds its own copy. Editing a copy changes no
    /// wheel until the whole curve is assigned back to a WheelCollider's forwardFriction or
    /// sidewaysFriction.
    /// </summary>
    WheelFrictionCurve initRearWheelForwardFriction;
    WheelFrictionCurve initFrontWheelForwardFriction;
    WheelFrictionCurve playerInitRearWheelSidewaysFriction;
    WheelFrictionCurve playerInitFrontWheelSidewaysFriction;
    WheelFrictionCurve playerAutoBrakeWheelSidewaysFriction;
    WheelFrictionCurve upHillWheelForwardFriction;
    #endregion

    /// <summary>
    /// Being [NonSerialized], these runtime slots start empty on every load: the Transform and
    /// Collider as null and the vectors as Vector3.zero.
    /// </summary>
    [NonSerialized]
    public Transform bikeTransform;
    [NonSerialized]
    public Vector3 bikePosition;
    [NonSerialized]
    public Collider bikeOnWorldCollider;
    [NonSerialized]
    public Vector3 bikeTransformRight;
    [NonSerialized]
    public Vector3 bikeTransformForward;
    [NonSerialized]
    public Vector3 bikeTransformUp;

    Transform wheelMesh_front;
    Transform wheelMesh_rear;
    Transform handleBarsAndForksMeshTransform;
    float wheelSkidSmokeMaxParticleStartSize_front;
    float wheelSkidSmokeMaxParticleStartSize_rear;

    #endregion

    #region smoke and skidmark logic
    public float DEBUGsideSlipFront;
    public float DEBUGsideSlipRear;
    #endregion

    /// <summary>
    /// The timers start at 0 and keepNitroBoostEffectOn starts false, so a new bike begins with no
    /// time counted and no boost effect held.
    /// </summary>
    float brakeNotInUseTimer = 0;
    float gasNotInUseTimer = 0;
    float nitroNotInUseTimer = 0;
    bool keepNitroBoostEffectOn = false;
    float howLongHaveWeBeenBoosting = 0;
    Transform wheelFInitPosMarkerOnBike;
    Transform wheelRInitPosMarkerOnBike;

    /// <summary>
    /// This holds a cosine, so a meaningful value lies between -1 and 1. A value of 1 means the two
    /// directions are parallel and 0 means they are perpendicular; the field starts at 0.
    /// </summary>
    float cosOfangleBtwnFWheelSuspensionAndForks;

    [PDHeader("Cosmetic Leaning Related")]
    [Tooltip("The higher this number is is, the more a player's bike is able to lean (the bike mesh is the only thing rotated here. No actual torque is applied to our actual rigidbody).")]
    float CosmeticLeaningMultiplier = 39;

    float rpmForMaxMotorAudioPower;
    float minMotorAudioPitch;
    float maxMotorAudioPitch;
    float minMotorAudioVolume;
    float maxMotorAudioVolume;
    float initBrakeAudioVolume;
    float initDrivingOffRoadVolume;

    [NonSerialized]
    public bool aiPhysicsOverride;
    [NonSerialized]
    public BikeScriptMultiplayerAI bikeScriptMultiplayerAI;

    /// <summary>
    /// An int counter that starts at 0. howOftenDoWeRemagnet beside it is public and serialized, so
    /// its 3 is only a default.
    /// </summary>
    int remagnetIterator;
    [Tooltip("How often we update which AI is magneting the player, we do this in the Update")]
    public int howOftenDoWeRemagnet = 3;
    float magnetingDistance = 64;
    RRBike nearestPlayerBikeScript;
    /// <summary>
    /// A squared distance. The 1e9 starting value corresponds to about 31,623 units, far above 200
    /// squared (40,000), so until a real value is stored the bike reads as far from any player or
    /// ally.
    /// </summary>
    [NonSerialized]
    public float nearestPlayerOrAllySqrDistance = 1e9f;
    bool isInFrontOfPlayer;
    /// <summary>
    /// Both view flags start true, so a new bike counts as visible and its current and previous
    /// flags agree.
    /// </summary>
    [NonSerialized]
    public bool isInViewOfCamera = true;
    [NonSerialized]
    public bool wasInViewOfCamera = true;
    [NonSerialized]
    public bool isWithin200UnitsOfPlayerOrAlly;

    #region playerBikeEnvironmentPhysics

    Transform roadContactRendererInitParent;
    Vector3 roadContactRendererInitLocalPos;

    Transform skidMarkRendererFrontInitParent;
    Vector3 skidMarkRendererFrontInitLocalPos;

    Transform skidMarkRendererRearInitParent;
    Vector3 skidMarkRendererRearInitLocalPos;

    #endregion

    #region Nitro logic

    bool isStartingSmokeTrailEmitting;
    float currentTimeLenthOfSmokeTrailEmitting;
    bool areDrivingOnTerrainEffectsPlaying;
    bool drawGroundContactEffects;
    bool isDrivingOnTerrainSoundPlaying;
    bool isDrivingOnTerrainParticleSystemPlaying;
    bool darkSkidmarksOn = true;
    bool flipflop = true;
    float emissiveTimer;
    Renderer bodyMaterial;
    /// <summary>
    /// Starts at 1, so multiplying a volume by it leaves the volume unchanged.
    /// </summary>
    float contextBasedMotorVolumeMultiplier = 1;

    #endregion

    #region wheel mesh related

    Vector3 CollisionRayTraceOffSetWhenGrabbed = new Vector3(.3f, 0, 1f);

    float currentWheelRearDistanceFromCenterPos;
    float currentWheelExtensionDistanceAlongForks;
    #endregion

    #region Cosmetic leaning
    [PDHeader("Kick Lean Related")]
    [Tooltip("How much additional cosmetic lean we should add to our bike when our kick attack is winding up")]
    public float kickWindupLeanDistance = 1f;

    [Tooltip("How quickly we should apply our additional cosmetic lean, when we're winding up a kick (this will be multiplied by Time.deltaTime).")]
    public float kickWindupLeanLerp = 1f;

    [Tooltip("In an online multiplayer game, how quickly we should apply our additional cosmetic lean, when we're winding up a kick (this will be multiplied by Time.deltaTime).  Since online kicks have a longer windup, we want this value to be smaller than the non-online value")]
    public float online_kickWindupLeanLerp = 1f;

    [Tooltip("How much additional cosmetic lean we should add during the portion of our kick attack where we're actually throwing our leg out.")]
    public float kickLegExtendLeanDistance = 1f;

    [Tooltip("How quickly we should apply our additional cosmetic lean, when we're extending our leg to execute a kick (this will be multiplied by Time.deltaTime).")]
    public float kickLegExtendLeanLerp = 1f;

    [PDHeader("Being Kicked Lean Related")]
    [Tooltip("(only applies to players at the moment) How much our bike will lean when it's kicked by another rider")]
    public float KickedCosmeticLeanMultiplier = 5f;

    [Tooltip("(only applies to players at the moment) How quickly our 'being kicked' lean value changes, from frame to frame.")]
    public float KickedCosmeticLeanLerp = 5f;

    float currentLeanValueFromSteerInput;
    float currentLeanValueFromExecutingKick;
    bool bDoAdditionalLeanFromDoingAKick;
    bool bCurrentKickWindupLeanComplete;
    bool bCurrentKickLegExtensionComplete;
    float currentLeanValueFromBeingKicked;
    bool noCosmeticLeaningBecauseEngagedInGrab;
    bool doKickedCosmeticLean = false;
    float online_currentClientLeanAmount;  // this is only used in a multiplayer online game. It only records the value that we've lerped to.
    #endregion
    #region Engine pitch bump on shift

    // engine power  for motor audio
    float currentMotorAudioPowerPercent;
    float lastCurrentMotorAudioPowerPercent;

    #endregion


    #region being knocked off bike

    RaycastHit crashRayCastHitData;

    /// <summary>
    /// [HideInInspector] hides the field, but unlike [NonSerialized] it still lets Unity save the
    /// value.
    /// </summary>
    [HideInInspector]
    public float yCoordinateWhenKnockedOffBike;
    Vector3 locationWhenKnockedOffBike;

    [NonSerialized]
    public Vector3 localVelocity;
    float freezeTurningTimer;
    /// <summary>
    /// A count rather than a flag, so it can record several overlapping shortcut boxes at once; it
    /// starts at 0.
    /// </summary>
    [NonSerialized]
    public int inShortcutTriggerBoxCount;
    #endregion

    #region light off ground, bouncy bump, motor audio related


    bool inAirYVelocityIsNegative = false;


    #endregion

    #region Fixed update
    #region Bike Upright On Ground Logic
    float currentBikeTiltFromNormal;
    float angleDifferenceFromBike;
    float previousAngleDifferenceFromBike;
    Vector3 localTiltGoal;
    Vector3 KeepBikeUprightMathHolder;
    #endregion
    #region in air->angle down logic

    RaycastHit raycastHitDataForAnglingDownInAir_playerOnly;
    #endregion
    #region response to terrain logic

    bool offRoadPhysicsOn_playerOnly;
    #endregion

    #region BikeVsBike Collision
    public bool highBrakeTorqueBecauseMovingSlowly;
    /// <summary>
    /// The list is created with the object, so it starts empty rather than null.
    /// </summary>
    public List<Transform> bikeTransformsWeAreCurrentlyCollidingWith = new List<Transform>();
    #endregion
    #endregion

    #region Late update
    #region calculate cosmetic lean

    #region player cosmetic lean

    bool areWeAPlayerTouchingAnotherPlayer;

    #endregion
    #endregion
    #endregion

    #region drafting logic

    /// <summary>
    /// Drafting state starts at rest: the timer and the iteration counter at 0, and both drafting
    /// flags false.
    /// </summary>
    float howLongHaveWeBeenInADraftingZone;
    bool draftingBoostOn = false;
    bool draftableCarInFrontofUs = false;
    int draftingCodeIterations;
    #endregion

    #region can be kicked (beat down) by enemy melee attack

    [NonSerialized]
    public float momentWhenKickedLast;

    /// <summary>
    /// This public field has no [NonSerialized], so it is serialized and shown in the Inspector. It
    /// starts as Vector3.zero.
    /// </summary>
    public Vector3 kickedDirectionForNextFixedUpdate;

    public bool IsBeingKicked { get; private set; }

    /// <summary>
    /// A snapshot taken under "BeforeKicked" names. Because WheelFrictionCurve is a struct, the
    /// four curves below are independent copies of whatever was assigned to them.
    /// </summary>
    float horizontalDragMultiplierBeforeKicked;
    WheelFrictionCurve forwardFrictionBeforeKicked_frontWheel;
    WheelFrictionCurve forwardFrictionBeforeKicked_rearWheel;
    WheelFrictionCurve sideFrictionBeforeKicked_frontWheel;
    WheelFrictionCurve sideFrictionBeforeKicked_rearWheel;
    #endregion

    /// <summary>
    /// This is a memory of what side of an enemy's bike a grab started at, when the target player is grabbed.
    /// This value is used in the end of grab cleanup logic.
    /// </summary>
    public MeleeCombatScript.AttackSide sideOfEnemyThatKickedUs;

    /// <summary>
    /// If we're an ally of a player, and we've been bumped within 200 units of him after someone kicks him,
    /// we have to do some special logic, because a kicked player goes on autopilot.
    /// </summary>
    public bool wereWeBumpedBySomeoneWhoWasKicked;

    
	Transform myParentBeforeBeingGrabbed; // this gets set when a player is grabbing us, me and this other player are now parented under a shared parent
    /// <summary>
    /// this is the spot the grabbed bike will tween to, when being grabbed. This is world space.
    /// </summary>
    Vector3 goalLocalPositionWhenGrabbed; 

    MeleeCombatScript.AttackSide sideOfGrabberWhenGrabbed;

    
    Vector3 DEBUG_ResetPosition;

    /// <summary>
    /// this one stores count of car crashes.
    /// </summary>
    static int debugNumberOfCarCrashes = 0;

    /// <summary>
    /// Starts at float.MaxValue. Subtracting it from any real time gives a hugely negative elapsed
    /// time, so a test for at least N seconds having passed stays false until a real moment is
    /// stored.
    /// </summary>
    float momentWhenPlayerFirstWentOffroad_playerOnly = float.MaxValue;

    WheelStates frontWheelState = WheelStates.ON_SMOOTH_ROAD_SURFACE;
    WheelStates rearWheelState = WheelStates.ON_SMOOTH_ROAD_SURFACE;
    bool onlyUpdateGroundUnderWheelColliderEveryOtherFixedUpdate = true;

    /// <summary>
    /// Both use the same float.MaxValue start as the off-road moment above, with the same effect on
    /// elapsed-time tests.
    /// </summary>
    float momentWhenBikeLastLeftGround = float.MaxValue;
    float momentWhenInAirYVelocityTurnedNegative = float.MaxValue;

    /// <summary>
    /// Starts at 1, a neutral multiplier that changes nothing it scales until it is lowered.
    /// </summary>
    float offRoadThrottleDiminisherTiltMultiplier_playerOnly = 1;
    float momentOfLasPositiveForwardSpeed = float.MaxValue;

   
    /// <summary>
    /// These two start at -float.MaxValue instead. A current time minus it is about 3.4e38, so a
    /// test for being within N seconds is false until a real moment is stored.
    /// </summary>
    float momentWeFirstGotBehindDraftingCar = -float.MaxValue;
    float momentOfMostRecentRayTraceIntoDraftingCar = -float.MaxValue;
}
