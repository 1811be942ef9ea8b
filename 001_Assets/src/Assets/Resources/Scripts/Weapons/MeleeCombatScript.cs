/*
 * Runs one rider's melee combat each frame. It reads the actor's controller for weapon swings,
 * kicks, deflects, crouches and grabs, starts the matching rider animations, and turns attack,
 * deflect and grab colliders on only for the length of each move. Hits come back through the
 * public collision callbacks for weapons, kicks, deflects and grab hands; these apply damage, kill
 * credit, camera and rumble feedback and raise static events that every instance shares. Holding
 * the attack or kick button with a full meter upgrades the move to a critical attack, tracked by a
 * small state machine for swings and another for kicks. RRInitializeMeleeCombat must run before
 * Update, which relies on the actor, weapon selector and combat controller it caches.
 * Network-controlled actors skip input and can instead be driven through the public
 * Call...OnOtherComputers methods.
 */
#pragma warning disable 618
using UnityEngine;
using Sony.PS4.SavedGame;
using System.Collections;
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System;

public class MeleeCombatScript : MonoBehaviour {
    #region Declarations
    /// <summary>
    /// Besides shaking the camera, this value is passed as the first argument to DoImpactPause on
    /// weapon hits and on deflect reactions.
    /// </summary>
    private const float CamShakeStrengthWeaponHitOtherActor = 0.1f;
    private const float CamShakeStrengthWeaponHitOtherActorWithCritAttack = 0.14f;
    /// <summary>
    /// A crit swing or kick needs its button still held more than 0.26 s after the move started.
    /// For example, a swing started at t = 10.00 turns critical on the first Update after t =
    /// 10.26, provided the meter is full.
    /// </summary>
    private const float MinTimeToHoldButtonDownForCritAttack = 0.26f;
    /// <summary>
    /// Meter points added for each non-crit weapon hit, only for actors that pass the local-player
    /// check in OurMeleeWeaponAttackCollision.
    /// </summary>
    private const float CritAttackPointsEarnedForWeaponAttack = 20;
    private const float CritAttackPointsEarnedForKickingBike = 10;
    /// <summary>
    /// Length of the deflect window: the deflect collider stays enabled for 0.5 s for players and
    /// 0.25 s for AI, then the coroutine disables it.
    /// </summary>
    private const float PlayerDeflectDuration = 0.5f;
    private const float AIDeflectDuration = 0.25f;
    /// <summary>
    /// A crouch counts as active for CrouchDuration minus CrouchWarmupDuration, 0.50 - 0.17 = 0.33
    /// s, after the crouch animation is triggered.
    /// </summary>
    private const float CrouchDuration = 0.50f;
    private const float CrouchWarmupDuration = 0.17f;
    /// <summary>
    /// A grab attempt keeps its hand collider live for 0.7 s. The same value also spaces out
    /// attempts, so a new grab needs Time.time to be past the previous attempt plus 0.7 s.
    /// </summary>
    private const float GrabMoveDuration = 0.70f;
    /// <summary>
    /// While holding a rider, kill credit is re-claimed every 2 s with a 2 s window, so the credit
    /// does not lapse during the hold. After release, a single 4 s claim covers a death shortly
    /// afterwards.
    /// </summary>
    private const float KillCreditTimeOnRiderWereGrabbing = 2.0f;
    private const float KillCreditTimeAfterGrabbedRiderRelease = 4.0f;
    private const float headSlamDuration = 0.65f;
    private const float HeadSlamDamageDealt = 50;
    private const float CamShakeStrengthSlamOtherRiderIntoHandleBars = 1.5f;
    /// <summary>
    /// Seconds until a grabbed rider breaks free, chosen from their grab susceptibility in
    /// DetermineTimeTilGrabbedRiderBreaksFree.
    /// </summary>
    private const float GrabBreakTimeForSlowBreakActor = 7.0f;
    private const float GrabBreakTimeForQuickBreakActor = 4.0f;
    private const float GrabbedRiderGrabBreakAnimDuration = 0.32f;
    private const float WeaponDurabilityLossOnAttackCollision = -7f;
    /// <summary>
    /// Stun applied to our own actor when our swing is deflected. The player value also sets the
    /// rumble duration on hits and head slams.
    /// </summary>
    protected const float StunTimeOnDeflectedIfAI = 1.5f;
    protected const float StunTimeOnDeflectedIfPlayer = 0.3f;

    /// <summary>
    /// Kick input passes NONE so that AutoChooseAttackSide picks the side. Most branches treat any
    /// side other than RIGHT as left.
    /// </summary>
    public enum AttackSide { RIGHT, LEFT, NONE }
    /// <summary>
    /// A new swing or kick enters HOLDING_BUTTON_DOWN. The per-frame manager promotes it to
    /// CRIT_ATTACK_ACTIVE or drops it to CRIT_ATTACK_OVER, and a landed crit hit or a cancel resets
    /// it to over.
    /// </summary>
    public enum CriticalAttackState { HOLDING_BUTTON_DOWN, CRIT_ATTACK_ACTIVE, CRIT_ATTACK_OVER }
    /// <summary>
    /// Grab states handled by ManageGrabMoves: NONE becomes ATTEMPTING_GRAB on input, then
    /// OTHER_RIDER_GRABBED when the hand touches a grabbable rider, then HEADSLAMMING_GRABBED_RIDER
    /// on attack input. A timeout, release, break-free or cancel returns the state to NONE.
    /// </summary>
    public enum GrabMoveState { NONE, ATTEMPTING_GRAB, OTHER_RIDER_GRABBED, HEADSLAMMING_GRABBED_RIDER }
    public enum KillType { None, Kick, Weapon, Bump, OnlineGun, OnlinePipebomb, OnlineGrenadeLauncher, OnlineDeathZone }

    /// <summary>
    /// Assigned in the inspector. SetupAIMeleeTriggerZone hands it this actor and the actor's
    /// controller.
    /// </summary>
    public MeleeAndHeadturnRangeDetectionScript meleeRangeDetectionScript; 
    [Tooltip("One of these random sound effects will play when we initiate a kick")]
    [SerializeField] private AudioSource[] KickSounds;
    [Tooltip("One of these random sound effects will play when we attempt to deflect an attack.")]
    [SerializeField] private AudioSource[] DeflectAttemptSounds;
    public RRActor AssociatedActor { get; private set; }
    [SerializeField, Tooltip("The sound effect that plays when we slam someone into their handlebars.")] private AudioSource HeadSlamSound;
    [Tooltip("The sound effect that plays when we execute a critical attack and flames engulf our melee weapon")]
    [SerializeField] private AudioSource CritAttackFlameSound;
    /// <summary>
    /// OpposingTargetsAtSimilarDistances compares this value with the straight-line gap between the
    /// two nearest targets, not with each target's distance to us.
    /// </summary>
    [SerializeField, Tooltip("If there are two combatants, on either side of the player, then the difference between their two distances from the player, must be greater than this value, in order for the game to automatically swing the player's attack toward the closest combatant.")] private float TargetsDistanceDifference;
    [Tooltip(" All of our attacks have invisible colliders associated with them. Most of them are associated with specific weapons, but the kicks aren't.")]
    public MeshCollider kickLeftCollider;
    [Tooltip(" All of our attacks have invisible colliders associated with them. Most of them are associated with specific weapons, but the kicks aren't.")]
    public MeshCollider kickRightCollider;

    [NonSerialized] // Serialize seems to be taken care of through RR serializables
    public bool currentlyKicking = false;
    /// <summary>
    /// Gates EnableMeleeWeaponAttackCollider, repeat swings and the crit effects.
    /// CancelCurrentSwingingMeleeWeaponAttack clears it.
    /// </summary>
    public bool currentlyPerformingMeleeWeaponAttack = false;

    /// <summary>
    /// Its selfColliders list filters our own colliders out of weapon, kick and grab hits.
    /// </summary>
    private DontHurtYourselfScript dontHurtSelfScript = null;
    private MeleeWeaponBase currentMeleeWeapon = null;
    private SwingableMeleeWeapon currentSwingableMeleeWeapon = null;
    private Collider grabLeftCollider = null;
    private Collider grabRightCollider = null;
    
    [NonSerialized] // Serialize seems to be taken care of through RR serializables
    public AttackSide currentAttackSide = AttackSide.NONE;

    private WeaponSelector weaponSelector;
    private float lastMeleeWeaponAttackTime = 0;
    /// <summary>
    /// Start times of the current swing and kick. They are used only to time the crit button hold.
    /// </summary>
    private float currentMeleeWeaponAttackInitMoment_ForCritAttacks = 0;
    private float currentKickInitMoment_ForCritAttacks = 0;
    /// <summary>
    /// Deflect and crouch share this timestamp, so either move postpones the next move of both
    /// kinds.
    /// </summary>
    private float momentOfMostRecentDeflectOrCrouch = 0;
    private Collider currentDeflectCollider = null;
    private float momentOfMostRecentGrabAttempt = 0;
    private Collider currentGrabCollider = null;
    /// <summary>
    /// The rider currently held. A successful grab sets it and ReleaseRiderWereGrabbing nulls it,
    /// so any code that needs the rider after release copies the reference first.
    /// </summary>
    private RRActor actorWeAreGrabbing = null;
    private AttackSide currentGrabMoveSide = AttackSide.NONE;
    private float momentOfMostRecentRiderGrabSuccess = 0;
    /// <summary>
    /// Computed once per successful grab from the grabbed rider's stats, then compared against
    /// momentOfMostRecentRiderGrabSuccess.
    /// </summary>
    private float timeUntilGrabbedRiderBreaksFree = 0;
    private float momentOfMostRecentGrabbedRiderKillCreditClaim = 0;

    // We don't want the player to have the option of executing a weapon/kick attack too rapidly, before the animation is even complete. 
    // That would look odd from a physics standpoint.
    private float maximumTimeBetweenAttacks = 0.05f;

    /// <summary>
    /// Kill-credit window granted on a successful bike kick.
    /// </summary>
    private float TimeAfterKickToGetKillCredit = 4.5f;
    /// <summary>
    /// Camera shake strength used when a player lands a bike kick.
    /// </summary>
    private float CamShakeAmount_KickedOtherBike = 0.11f;

    /// <summary>
    /// Transforms that entered the melee range trigger, nearest first once sorted. Only
    /// AutoChooseAttackSide prunes null or inactive entries from it.
    /// </summary>
    private List<Transform> potentialMeleeTargets = new List<Transform>();
    /// <summary>
    /// Per-swing lists that StartNewMeleeWeaponAttack clears. The first stops the same collider
    /// being processed twice. The second stops one target taking damage twice through different
    /// colliders that share a health tracker.
    /// </summary>
    private List<Collider> collidersHitOnCurrentWeaponSwing = new List<Collider>();
    private List<HealthTracker> healthTrackerScriptsAlreadyOnCurrentWeaponSwing = new List<HealthTracker>();
    private CriticalAttackState currentMeleeWeaponCritAttackState = CriticalAttackState.CRIT_ATTACK_OVER;
    private CriticalAttackState currentKickCritAttackState = CriticalAttackState.CRIT_ATTACK_OVER;
    /// <summary>
    /// Extra gaps added after a deflect or crouch. A player can deflect again after 0.5 + 0.2 = 0.7
    /// s, and anyone can crouch after 0.5 + 0.3 = 0.8 s.
    /// </summary>
    private float DeflectCoolDownDuration = 0.2f;
    private float CrouchCoolDownDuration = 0.3f;
    /// <summary>
    /// Passed as the x component of the offset vector given to GrabbedByAnotherRider.
    /// </summary>
    private float goalXDistanceOfGrabbedRider = 1.0f;
    public GeneralCombatController GeneralCombatController { get; private set; }

    /// <summary>
    /// These static events are shared by every instance. The outgoing events and
    /// CriticalAttackLanded pass the attacker. IncomingAttackDodged passes the victim.
    /// IncomingAttackDeflected passes the deflector and then the attacker.
    /// </summary>
    public static event System.Action<RRActor> OutgoingAttackLanded_Event;
    public static event System.Action<RRActor> OutgoingGrabAttempted_Event;
    public static event System.Action<RRActor> OutgoingAttackDodged_Event;
    public static event System.Action<RRActor> IncomingAttackDodged_Event;
    public static event System.Action<RRActor> CriticalAttackLanded_Event;
    public static event System.Action<RRActor> OutgoingAttackDeflected_Event;
    public static event System.Action<RRActor, RRActor> IncomingAttackDeflected_Event;
    #endregion
    #region Setup
    /// <summary>
    /// Reads AssociatedActor, so it can run only after RRInitializeMeleeCombat has stored the
    /// actor.
    /// </summary>
    public void SetupAIMeleeTriggerZone() {
        meleeRangeDetectionScript.associatedActor = this.AssociatedActor;
        meleeRangeDetectionScript.inputController = this.AssociatedActor.ActorController;
    }

    /// <summary>
    /// A weapon that is not swingable leaves currentSwingableMeleeWeapon holding its previous
    /// value. Swing code reads that field, while deflect and collider code read currentMeleeWeapon.
    /// </summary>
    public void AssignCurrentMeleeWeapon(MeleeWeaponBase currentSelectedWeapon) {
        currentMeleeWeapon = currentSelectedWeapon;
        if (currentSelectedWeapon is SwingableMeleeWeapon)
            currentSwingableMeleeWeapon = currentSelectedWeapon as SwingableMeleeWeapon;
    }

    /// <summary>
    /// Keeps the component disabled at load unless melee combat is already actuated;
    /// RRActuateMeleeCombat enables it later.
    /// </summary>
    void Awake() {
        enabled &= IsMeleeCombatRRActuated;
    }
    #endregion
    #region Checking for Player Input
    /// <summary>
    /// Network-controlled actors return at once, so their crit and grab managers don't run here
    /// either. A rider knocked off the bike skips all input checks, but the three managers at the
    /// end still run every frame.
    /// </summary>
    void Update() {
        if (OnlineMultiplayerController.onlineModeOn && AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
            return;
        // ReSharper disable once UseNullPropagation

        if (!(AssociatedActor.Bike.IsKnockedOffBike)) {  // if they aren't knocked off, then we should be able to attack/kick, not be able to attack/kick while knocked off the bike.
            // No swing, deflect or crouch can start while any grab state is active. Kicks are
            // still checked.
            if (CurrentGrabMoveState == GrabMoveState.NONE) {
                if (weaponSelector.currentWeaponSelected is MeleeWeaponBase) {
                    if (weaponSelector.currentWeaponSelected is SwingableMeleeWeapon) {
                        // Left takes priority: when left is pressed, right is not checked in the
                        // same frame, even if the left swing is then refused.
                        if (AssociatedActor.ActorController.AttackLeft.Pressed)
                        {
                            // The CRY_BABY_ONE_ARM player profile cannot swing left. Its right
                            // swings still work.
                            if(!(AssociatedActor.IsPlayer && AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.CRY_BABY_ONE_ARM))    
                            AttemptToExecuteMeleeAttack(AttackSide.LEFT);
                        }
                        else if (AssociatedActor.ActorController.AttackRight.Pressed)
                             AttemptToExecuteMeleeAttack(AttackSide.RIGHT);
                    }
                    // With a melee weapon, the Deflect button deflects. Any other selection,
                    // including none, makes the same button crouch.
                    CheckForDeflectInputs(true);
                } else
                    CheckForDeflectInputs(false);
            }

            // The kick side is passed as NONE and resolved later by AutoChooseAttackSide.
            if (AssociatedActor.ActorController.Kick.Pressed)
                AttemptToExecuteKick(AttackSide.NONE);
        }

        ManageCriticalMeleeWeaponAttacks();
        ManageCriticalKicks();
        ManageGrabMoves();
    }

    /// <summary>
    /// Editor aid: draws the kick collider meshes while they are enabled, for the player only.
    /// </summary>
    void OnDrawGizmos() {
        if (AssociatedActor == null || !AssociatedActor.IsPlayer)
            return;

        if (kickLeftCollider.enabled) {
            Transform leftKickTransform = kickLeftCollider.transform;
            Gizmos.DrawWireMesh(kickLeftCollider.sharedMesh, leftKickTransform.position, leftKickTransform.rotation, leftKickTransform.localScale);
        }

        if (kickRightCollider.enabled) {
            Transform rightKickTransform = kickRightCollider.transform;
            Gizmos.DrawWireMesh(kickRightCollider.sharedMesh, rightKickTransform.position, rightKickTransform.rotation, rightKickTransform.localScale);
        }
    }

    public bool IsMeleeCombatRRInitialized { get; private set; }

    /// <summary>
    /// Calling this more than once has no further effect. It caches sibling components and disables
    /// the kick and grab colliders so they are live only during moves. It also registers this
    /// script with every GrabHandCollider under the rider, inactive ones included.
    /// </summary>
    public void RRInitializeMeleeCombat(RRActor actor) {
        if (IsMeleeCombatRRInitialized) return;
        AssociatedActor = actor;
        weaponSelector = GetComponent<WeaponSelector>();
        GeneralCombatController = GetComponent<GeneralCombatController>();
        dontHurtSelfScript = GetComponent<DontHurtYourselfScript>();
        if (kickLeftCollider != null) kickLeftCollider.enabled = false;
        if (kickRightCollider != null) kickRightCollider.enabled = false;
        grabLeftCollider = AssociatedActor.RiderAttributes.LeftGrabCollider;
        if (grabLeftCollider != null) grabLeftCollider.enabled = false;
        grabRightCollider = AssociatedActor.RiderAttributes.RightGrabCollider;
        if (grabRightCollider != null) grabRightCollider.enabled = false;
        foreach (GrabHandCollider grabHand in AssociatedActor.RiderAttributes.GetComponentsInChildren<GrabHandCollider>(true)) grabHand.SetMeleeCombatScript(this);
        IsMeleeCombatRRInitialized = true;
    }

    /// <summary>
    /// Only clears the flag; the cached references stay.
    /// </summary>
    public void RRTeardownMeleeCombat() {
        if (!IsMeleeCombatRRInitialized) return;
        IsMeleeCombatRRInitialized = false;
    }

    public bool IsMeleeCombatRRInitializedForScene { get; private set; }

    public void RRInitializeMeleeCombatForScene() {
        if (IsMeleeCombatRRInitializedForScene) return;
        IsMeleeCombatRRInitializedForScene = true;
    }

    /// <summary>
    /// Clears the target list so transforms from the old scene don't linger in it.
    /// </summary>
    public void RRTeardownMeleeCombatForScene() {
        if (!IsMeleeCombatRRInitializedForScene) return;
        potentialMeleeTargets.Clear();
        IsMeleeCombatRRInitializedForScene = false;
    }

    public bool IsMeleeCombatRRActuated { get; private set; }

    public void RRActuateMeleeCombat() {
        if (IsMeleeCombatRRActuated) return;
        enabled = true;
        IsMeleeCombatRRActuated = true;
    }

    /// <summary>
    /// Stops every coroutine on this component. Any deflect, crouch, head slam or break-free
    /// release in progress ends without reaching its remaining steps.
    /// </summary>
    public void RRDeactuateMeleeCombat() {
        if (!IsMeleeCombatRRActuated) return;
        StopAllCoroutines();
        enabled = false;
        IsMeleeCombatRRActuated = false;
    }

    #endregion
    #region Swinging Weapon Checks
    /// <summary>
    /// Flags read by the AI deflect logic. NotifyAIEnemiesItsTimeToDeflect sets the first, and
    /// cancelling a swing or kick clears both.
    /// </summary>
    public bool EndOfWarmupSwing_UsedByAIDeflectAlgorithm { get; private set; }
    public bool AttackColliderOn_UsedByAIDeflectAlgorithm { get; private set; } 

    public CriticalAttackState CurrentMeleeWeaponCritAttackState {
        get { return currentMeleeWeaponCritAttackState; }
    }

    /// <summary>
    /// Gate for swing input. A swing proceeds if none is in progress, or if it switches to the
    /// other non-NONE side more than 0.05 s after the last one. For example, after a right swing at
    /// t = 1.00, a left swing at 1.03 is refused and one at 1.06 starts.
    /// </summary>
    void AttemptToExecuteMeleeAttack(AttackSide newAttackSide) {
        if (AssociatedActor.Bike.IsKnockedOffBike) return;
        if (AssociatedActor.currentCapabilityState != RRActor.CapabilityState.NORMAL) return;

        if (!(!currentlyPerformingMeleeWeaponAttack || newAttackSide != currentAttackSide && newAttackSide != AttackSide.NONE && Time.time - lastMeleeWeaponAttackTime > maximumTimeBetweenAttacks))
            return;

        // Crit timing starts here, so remote copies started through
        // CallMeleeWeaponAttackOnOtherComputersForOnline don't reset it.
        currentMeleeWeaponAttackInitMoment_ForCritAttacks = Time.time;
        lastMeleeWeaponAttackTime = Time.time;

        StartNewMeleeWeaponAttack(newAttackSide);
        // Online, actors that are not online AI also mirror the swing to other clients and count
        // it in their online stats.
        if(OnlineMultiplayerController.onlineModeOn && !AssociatedActor.IsOnlineAI) {
            AssociatedActor.gameObject.GetComponent<MultiplayerActorController>().CallMeleeWeaponAttackOnOtherClients_client(newAttackSide);
            AssociatedActor.myMultiplayerActorControllerScript.localPlayerOnlineStats.CallCmdAddMeleeSwing();
        }
    }

    /// <summary>
    /// Local and remote swings share this method. It cancels other combat actions, resets the
    /// per-swing hit lists, moves the weapon to the swing hand and plays that side's animation at
    /// the player or AI speed. A NONE side moves the weapon to the left hand and plays no
    /// animation.
    /// </summary>
    void StartNewMeleeWeaponAttack(AttackSide newAttackSide) {
        GeneralCombatController.CancelCurrentCombatAction();
        collidersHitOnCurrentWeaponSwing.Clear();
        healthTrackerScriptsAlreadyOnCurrentWeaponSwing.Clear();
        currentAttackSide = newAttackSide;

        ShiftMeleeWeaponToAppropriateHand(currentAttackSide);

        var attackSpeed = currentSwingableMeleeWeapon.playerWpnAttackSpeed;
        if (!AssociatedActor.IsPlayer)
            attackSpeed = currentSwingableMeleeWeapon.AIWpnAttackSpeed;
        if (currentAttackSide == AttackSide.RIGHT)
            AssociatedActor.RiderAnim.HighSwingAttackRight(attackSpeed);
        else if (currentAttackSide == AttackSide.LEFT)
            AssociatedActor.RiderAnim.HighSwingAttackLeft(attackSpeed);


        // Every new swing re-enters the crit hold state, and ManageCriticalMeleeWeaponAttacks
        // decides the outcome.
        currentMeleeWeaponCritAttackState = CriticalAttackState.HOLDING_BUTTON_DOWN;
    }

    /// <summary>
    /// Enables only the collider for the side being swung. It does nothing for a request on the
    /// other side or when no swing is flagged. If either side collider is missing, it logs and
    /// returns.
    /// </summary>
    public void EnableMeleeWeaponAttackCollider(AttackSide requestedAttackSide) {
        if (currentlyPerformingMeleeWeaponAttack == false)
            return;

        if (currentMeleeWeapon == null)
            return;

        if (!currentMeleeWeapon.rightSideMeleeCollider || !currentMeleeWeapon.leftSideMeleeCollider) {
            Debug.Log("NO ATTACK COLLIDER FOUND FOR CURRENT MELEE WEAPON", gameObject);
            return;
        }

        if (requestedAttackSide == AttackSide.RIGHT && currentAttackSide == AttackSide.RIGHT)
            currentMeleeWeapon.rightSideMeleeCollider.enabled = true;
        else if (requestedAttackSide == AttackSide.LEFT && currentAttackSide == AttackSide.LEFT)
            currentMeleeWeapon.leftSideMeleeCollider.enabled = true;
    }

    /// <summary>
    /// Energy weapons draw their trail on every swing, not only on crits.
    /// </summary>
    public void PlayMeleeAttackSoundAndShowWeaponEffects() {
        currentSwingableMeleeWeapon.AttackAudioSources.Random().RRPlay();
        if (weaponSelector.currentWeaponSelected is EnergySwingableMeleeWeapon) {
            WeaponTrailController tempTrailController = currentMeleeWeapon.GetComponent<WeaponTrailController>();

            if (tempTrailController != null) {
                tempTrailController.enabled = true;
                tempTrailController.StartDrawingCritAttackTrail();
            }
        }
    }

    /// <summary>
    /// Any side other than RIGHT, including NONE, puts the weapon in the left hand. Grabs call this
    /// with the opposite side so the grabbing hand is empty.
    /// </summary>
    void ShiftMeleeWeaponToAppropriateHand(AttackSide newAttackSide) {
        WeaponBase physicalWeapon = weaponSelector.currentWeaponSelected;
        if (physicalWeapon != null) {
            if (newAttackSide == AttackSide.RIGHT)
                weaponSelector.PutPhysicalWeaponInRightHand();
            else
                weaponSelector.PutPhysicalWeaponInLeftHand();
        }
    }

    /// <summary>
    /// Just lets everyone know the attack window within the swing animation has begun.
    /// </summary>
    public void NotifyAIEnemiesItsTimeToDeflect() {
        EndOfWarmupSwing_UsedByAIDeflectAlgorithm = true;
    }

    /// <summary>
    /// While the button is held with a full meter, holding past 0.26 s promotes the swing to
    /// active, and the effects start only if a swing is flagged in progress. Releasing earlier
    /// drops the swing to over. If the meter is not full, the state stays HOLDING_BUTTON_DOWN and
    /// can still promote once the meter fills.
    /// </summary>
    void ManageCriticalMeleeWeaponAttacks() {
        if (currentMeleeWeaponCritAttackState == CriticalAttackState.HOLDING_BUTTON_DOWN
            && GeneralCombatController.CriticalAttackMeterFull) {
            // The right button is checked for a right swing and for any other side that is not
            // LEFT.
            bool attackButtonIsHeldDown =
                currentAttackSide == AttackSide.LEFT ? 
                  AssociatedActor.ActorController.AttackLeft.IsDown :
                  AssociatedActor.ActorController.AttackRight.IsDown;
            if (attackButtonIsHeldDown) {
                if (Time.time > currentMeleeWeaponAttackInitMoment_ForCritAttacks + MinTimeToHoldButtonDownForCritAttack) {
                    currentMeleeWeaponCritAttackState = CriticalAttackState.CRIT_ATTACK_ACTIVE;
                    if (currentlyPerformingMeleeWeaponAttack)
                        ToggleCriticalAttackEffectsOnMeleeWeapon(true);
                }
            } else
                currentMeleeWeaponCritAttackState = CriticalAttackState.CRIT_ATTACK_OVER;
        }
    }

    /// <summary>
    /// Effects are offline-only and player-only. Turning them off when the weapon has no particle
    /// effect logs a warning and pauses through ErrorPause.
    /// </summary>
    void ToggleCriticalAttackEffectsOnMeleeWeapon(bool effectToggle) {
        if (OnlineMultiplayerController.onlineModeOn == true)
            return;

        bool playerHasCriticalAttack = AssociatedActor.IsPlayer;
        if (!playerHasCriticalAttack)
            return;
        if (effectToggle == true) {
            if (currentSwingableMeleeWeapon != null) {
                WeaponTrailController tempTrailController = currentMeleeWeapon.GetComponent<WeaponTrailController>();
                if (tempTrailController != null) {
                    tempTrailController.enabled = true;
                    tempTrailController.StartDrawingCritAttackTrail();
                }
                currentSwingableMeleeWeapon.CritAttackParticleEffect.Play();
                CritAttackFlameSound.RRPlay();
            }
        }
        else {
            if (currentSwingableMeleeWeapon != null) {
                if (currentSwingableMeleeWeapon.CritAttackParticleEffect != null) {
                    currentSwingableMeleeWeapon.CritAttackParticleEffect.Stop();
                }
                else {
                    PDLogger.LogWarning(currentSwingableMeleeWeapon, "Missing crit attack particle effect on weapon: " + currentSwingableMeleeWeapon.name);
                    RRUtility.ErrorPause();
                }
            }
        }
    }

    /// <summary>
    /// Returns true only while a swing is flagged and the powershield HP is above zero. It requires
    /// the actor's health tracker to be an ActorHealthTracker.
    /// </summary>
    public bool ExecutingUninterruptableSwing() {
        if ((AssociatedActor.HealthTracker as ActorHealthTracker).CurrentPowershieldHP > 0 && currentlyPerformingMeleeWeaponAttack) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Entry point for a swing received from another client. It skips the input gates and crit
    /// timing, and returns without acting unless a swingable weapon is physically held.
    /// </summary>
    public void CallMeleeWeaponAttackOnOtherComputersForOnline(AttackSide newAttackSide) {
        if(currentSwingableMeleeWeapon == null) { // check to make sure the weapon being used is swingable
            return;
        }

        if(weaponSelector.currentWeaponSelected == null) {
            return;
        }

        if(weaponSelector.currentWeaponSelected.PhysicalWeapon == null) { // check to make sure the weapon is on the actor and not dropped
            return;
        }

        StartNewMeleeWeaponAttack(newAttackSide); // owner - dest: others
    }

    public void CallKickOnOtherComputersForOnline(AttackSide newAttackSide) {
        StartNewKick(newAttackSide); // owner - dest: others
    }

    /// <summary>
    /// The flags are reset first. If either side collider is missing, the method returns before
    /// disabling colliders, clearing the AI flags and stopping the effects and trail.
    /// </summary>
    public void CancelCurrentSwingingMeleeWeaponAttack() {
        currentlyPerformingMeleeWeaponAttack = false;
        currentAttackSide = AttackSide.NONE;
        currentMeleeWeaponCritAttackState = CriticalAttackState.CRIT_ATTACK_OVER;

        if (currentMeleeWeapon != null) {
            if (!currentMeleeWeapon.rightSideMeleeCollider || !currentMeleeWeapon.leftSideMeleeCollider)
                return;
            if (currentMeleeWeapon.rightSideMeleeCollider.enabled == true)
                currentMeleeWeapon.rightSideMeleeCollider.enabled = false;
            if (currentMeleeWeapon.leftSideMeleeCollider.enabled == true)
                currentMeleeWeapon.leftSideMeleeCollider.enabled = false;

            AttackColliderOn_UsedByAIDeflectAlgorithm = false;
            EndOfWarmupSwing_UsedByAIDeflectAlgorithm = false;
            ToggleCriticalAttackEffectsOnMeleeWeapon(false);

            WeaponTrailController weaponTrail = currentMeleeWeapon.GetComponent<WeaponTrailController>();
            if (weaponTrail)
                weaponTrail.StopDrawingTrailImmediately();
        }
    }
    #endregion
    #region Kick Checks
    /// <summary>
    /// True while either kick collider is live.
    /// </summary>
    public bool KickColliderEnabled() {
        if (kickLeftCollider.enabled)
            return true;
        
        if (kickRightCollider.enabled)
            return true;

        return false;
    }

    /// <summary>
    /// Kick input always passes NONE, so the side test reduces to "not already kicking". The real
    /// side is auto-chosen only after the gate.
    /// </summary>
    void AttemptToExecuteKick(AttackSide newAttackSide) {
        if (AssociatedActor.Bike.IsKnockedOffBike) return; // If we're already knocked off then we shouldn't be able to kick. If we wanna reactivate kicking while knocked off the bike, then just delete this if statement.
        if (AssociatedActor.currentCapabilityState != RRActor.CapabilityState.NORMAL) return;
        
        if (!(!currentlyKicking || newAttackSide != currentAttackSide && newAttackSide != AttackSide.NONE)) return;

        currentKickInitMoment_ForCritAttacks = Time.time;
        newAttackSide = AutoChooseAttackSide();
    
        StartNewKick(newAttackSide);
        // Online, every local kick is mirrored, including AI kicks, unlike the swing path.
        if(OnlineMultiplayerController.onlineModeOn)
            AssociatedActor.gameObject.GetComponent<MultiplayerActorController>().CallKickOnOtherClients_client(newAttackSide);
    }

    /// <summary>
    /// Local and remote kicks share this method. It cancels other combat actions, leans the bike
    /// and plays the kick animation; any side other than RIGHT kicks left.
    /// </summary>
    void StartNewKick(AttackSide newAttackSide) {
        GeneralCombatController.CancelCurrentCombatAction();
        currentAttackSide = newAttackSide;
        AssociatedActor.Bike.StartNewKickAttackBikeLean(currentAttackSide);
        if (currentAttackSide == AttackSide.RIGHT)
            AssociatedActor.RiderAnim.KickRight();
        else
            AssociatedActor.RiderAnim.KickLeft();

        currentKickCritAttackState = CriticalAttackState.HOLDING_BUTTON_DOWN;
    }

    /// <summary>
    /// Does nothing unless currentlyKicking is set. Any side other than RIGHT, NONE included,
    /// enables the left collider.
    /// </summary>
    public void EnableKickingCollider(AttackSide attackSideToEnable) {
        if (currentlyKicking == false) return;

        if (attackSideToEnable == AttackSide.RIGHT)
            kickRightCollider.enabled = true;
        else
            kickLeftCollider.enabled = true;
    }

    public void PlayKickAttackSound() {
        KickSounds.Random().RRPlay();
    }

    /// <summary>
    /// Same hold logic as for swings, using the kick button: held past 0.26 s with a full meter
    /// promotes the kick to active, and releasing earlier drops it to over.
    /// </summary>
    void ManageCriticalKicks() {
        if (currentKickCritAttackState == CriticalAttackState.HOLDING_BUTTON_DOWN
            && GeneralCombatController.CriticalAttackMeterFull) {

            bool kickButtonIsHeldDown = false;

            if (AssociatedActor.ActorController.Kick.IsDown)
                kickButtonIsHeldDown = true;

            if (kickButtonIsHeldDown) {
                if (Time.time > currentKickInitMoment_ForCritAttacks + MinTimeToHoldButtonDownForCritAttack) {
                    currentKickCritAttackState = CriticalAttackState.CRIT_ATTACK_ACTIVE;
                    if (currentlyKicking == true)
                        ToggleCriticalAttackEffectsOnKicks(true);
                }
            } else
                currentKickCritAttackState = CriticalAttackState.CRIT_ATTACK_OVER;
        }
    }

    /// <summary>
    /// Besides the offline and player checks, autopilot players get no kick effects. Turning the
    /// effects off stops both legs whatever the side.
    /// </summary>
    void ToggleCriticalAttackEffectsOnKicks(bool effectToggle) {
        if (OnlineMultiplayerController.onlineModeOn == true)
            return;

        bool playerHasCriticalAttack = AssociatedActor.IsPlayer && !AssociatedActor.isAutopilotPlayer;
        if (!playerHasCriticalAttack)
            return;
        if (effectToggle) {
            if (currentAttackSide == AttackSide.LEFT)
                AssociatedActor.RiderAttributes.CritKickEffect_LeftLeg.Play();
            else if (currentAttackSide == AttackSide.RIGHT)
                AssociatedActor.RiderAttributes.CritKickEffect_RightLeg.Play();
            CritAttackFlameSound.RRPlay();
        }
        else {
            AssociatedActor.RiderAttributes.CritKickEffect_LeftLeg.Stop();
            AssociatedActor.RiderAttributes.CritKickEffect_RightLeg.Stop();
        }
    }

    /// <summary>
    /// Clears the kick state, stops the crit leg effects and shuts both kick colliders. It also
    /// clears the AI deflect flags that swings share.
    /// </summary>
    public void CancelCurrentKick() {
        currentlyKicking = false;
        currentKickCritAttackState = CriticalAttackState.CRIT_ATTACK_OVER;

        ToggleCriticalAttackEffectsOnKicks(false);
        if (kickLeftCollider.enabled)
            kickLeftCollider.enabled = false;
        if (kickRightCollider.enabled)
            kickRightCollider.enabled = false;

        AttackColliderOn_UsedByAIDeflectAlgorithm = false;
        EndOfWarmupSwing_UsedByAIDeflectAlgorithm = false;
    }
    #endregion
    #region Calculating Intended Attack Side
    /// <summary>
    /// Drops dead or inactive targets, sorts the rest by distance and picks the side of the
    /// nearest. With no targets, or with the two nearest on opposite sides and close together, it
    /// uses the last non-zero steering value: positive means right, anything else means left.
    /// </summary>
    AttackSide AutoChooseAttackSide() {
        potentialMeleeTargets.RemoveAll(mt => mt == null || !mt.gameObject.activeSelf);
        potentialMeleeTargets.Sort(CompareDistanceToPlayer);

        if (potentialMeleeTargets.Count == 0 || OpposingTargetsAtSimilarDistances()) {
            if (AssociatedActor.ActorController.Steering.LastNonZeroValue > 0.0f)
                return AttackSide.RIGHT;
            else
                return AttackSide.LEFT;
        }

        if (ToOurRight(potentialMeleeTargets[0]))
            return AttackSide.RIGHT;
        else
            return AttackSide.LEFT;
    }

    /// <summary>
    /// Sort comparer that orders null entries before live ones. Squared distances keep the same
    /// order as real distances without a square root; targets 3 m and 4 m away compare as 9 against
    /// 16.
    /// </summary>
    int CompareDistanceToPlayer(Transform targetToCompare1, Transform targetToCompare2) {
        if (targetToCompare1 == null && targetToCompare2 == null)
            return 0;
        if (targetToCompare1 == null)
            return -1;
        if (targetToCompare2 == null)
            return 1;

        var distToT1 = (targetToCompare1.position - transform.position).sqrMagnitude;
        return distToT1.CompareTo((targetToCompare2.position - transform.position).sqrMagnitude);
    }

    /// <summary>
    /// Only the two nearest targets matter. If they sit on opposite sides and the gap between them
    /// is at most TargetsDistanceDifference, it returns true. For example, targets at local x = -2
    /// and x = +3 are 5 apart, so with a setting of 6 the side falls back to steering.
    /// </summary>
    bool OpposingTargetsAtSimilarDistances() {
        if (potentialMeleeTargets.Count < 2) return false;
        if (ToOurRight(potentialMeleeTargets[0]) != ToOurRight(potentialMeleeTargets[1]))
            return Vector3.Distance(potentialMeleeTargets[0].position, potentialMeleeTargets[1].position) <= TargetsDistanceDifference;
        return false;
    }

    /// <summary>
    /// Uses the vehicle's local space, and a target dead ahead at x = 0 counts as right.
    /// </summary>
    bool ToOurRight(Transform other) {
        return AssociatedActor.VehicleTransform.InverseTransformPoint(other.position).x >= 0.0f;
    }

    // The game keeps track of all the possible melee targets that are nearby. These listener functions are called whenever
    // enemy bikes enter and leave each player's melee trigger zone.
    public void MeleeRangeTriggerEnter(Collider colliderThatEnteredTrigger) {
        // Entries are added without a duplicate check, and an exit removes only one matching
        // entry.
        potentialMeleeTargets.Add(colliderThatEnteredTrigger.transform);
    }

    public void MeleeRangeTriggerExit(Collider colliderThatExitedTrigger) {
        potentialMeleeTargets.Remove(colliderThatExitedTrigger.transform);
    }
    #endregion
    #region Checking For Deflect and Crouch
    /// <summary>
    /// Players may also act while STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT; AI may act only in
    /// NORMAL. The deflect cooldown below applies to players only, while AttemptCrouch applies its
    /// own cooldown to everyone.
    /// </summary>
    void CheckForDeflectInputs(bool hasMeleeWeapon) {
        if (AssociatedActor.ActorController.Deflect.Pressed) {
            if (AssociatedActor.currentCapabilityState == RRActor.CapabilityState.NORMAL ||
				(AssociatedActor.IsPlayer && AssociatedActor.currentCapabilityState == RRActor.CapabilityState.STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT)) {
                if (hasMeleeWeapon) {
                    if (AssociatedActor.IsPlayer == true && (Time.time < momentOfMostRecentDeflectOrCrouch + PlayerDeflectDuration + DeflectCoolDownDuration))
                        return;

                    GeneralCombatController.CancelCurrentCombatAction();
                    // Deflect and crouch share this timestamp, so a deflect also postpones the
                    // next crouch.
                    momentOfMostRecentDeflectOrCrouch = Time.time;
                    StartCoroutine(ExecuteADeflectMove());
                } else
                    AttemptCrouch();
            }
        }
    }

    /// <summary>
    /// Remote deflect: the side comes from the sender and nothing is re-sent.
    /// </summary>
    public void CallDeflectOnOtherComputersForMultiplayer(AttackSide newAttackSide) {
        StartCoroutine(Online_ExecuteADeflectMove(newAttackSide));
    }

    public void CallCrouchOnOtherComputersForMultiplayer() {
        AttemptCrouch();
    }

    /// <summary>
    /// Local deflect. It picks a side, enables that side's deflect collider for the player or AI
    /// duration and then disables it; online local players also send the deflect. It reads
    /// currentMeleeWeapon, so a melee weapon must be assigned.
    /// </summary>
    IEnumerator ExecuteADeflectMove() {
        CurrentlyDeflecting = true;
        currentAttackSide = AutoChooseAttackSide();
        if (currentAttackSide == AttackSide.RIGHT)
            currentDeflectCollider = currentMeleeWeapon.rightSideDeflectCollider;
        else
            currentDeflectCollider = currentMeleeWeapon.leftSideDeflectCollider;

        if (currentDeflectCollider != null) {
            currentDeflectCollider.enabled = true;
            ShiftMeleeWeaponToAppropriateHand(currentAttackSide);

            if (currentAttackSide == AttackSide.LEFT)
                AssociatedActor.RiderAnim.DeflectAttackLeft();
            else
                AssociatedActor.RiderAnim.DeflectAttackRight();

            if (OnlineMultiplayerController.onlineModeOn && AssociatedActor.myMultiplayerActorControllerScript.isLocalPlayer) {
                AssociatedActor.myMultiplayerActorControllerScript.CallCmdDeflect(currentAttackSide);
            }

            // The attempt sound plays on every deflect, whether or not anything is caught.
            RRUtility.ChooseRandomAudioSource(DeflectAttemptSounds).RRPlay();
            float deflectDuration = AssociatedActor.IsPlayer ? PlayerDeflectDuration : AIDeflectDuration;
            yield return new WaitForSeconds(deflectDuration);
            
            // Re-checked after the wait because the field is shared and may have been replaced or
            // destroyed in the meantime.
            if (currentDeflectCollider != null) {
                currentDeflectCollider.enabled = false;
            }
            CurrentlyDeflecting = false;

        } else {
            // With no deflect collider on the weapon, it waits one frame and only logs a warning.
            yield return null;
            PDLogger.LogWarningFormat(this, "Deflect collider not found on weapon '{0}'. You might want to check to make sure the colliders are properly setup on this actor's current weapon.", currentMeleeWeapon.name);
        }
    }

    /// <summary>
    /// Remote copy of ExecuteADeflectMove that uses the side it was sent and does not broadcast.
    /// With no melee weapon assigned it ends at once.
    /// </summary>
    IEnumerator Online_ExecuteADeflectMove(AttackSide newAttackSide) {
        CurrentlyDeflecting = true;
        currentAttackSide = newAttackSide;

        if (currentMeleeWeapon == null) {
            yield break;
        }

        if (currentAttackSide == AttackSide.RIGHT)
            currentDeflectCollider = currentMeleeWeapon.rightSideDeflectCollider;
        else
            currentDeflectCollider = currentMeleeWeapon.leftSideDeflectCollider;

        if (currentDeflectCollider != null) {
            currentDeflectCollider.enabled = true;
            ShiftMeleeWeaponToAppropriateHand(currentAttackSide);

            if (currentAttackSide == AttackSide.LEFT)
                AssociatedActor.RiderAnim.DeflectAttackLeft();
            else
                AssociatedActor.RiderAnim.DeflectAttackRight();

            RRUtility.ChooseRandomAudioSource(DeflectAttemptSounds).RRPlay();
            float deflectDuration = AssociatedActor.IsPlayer ? PlayerDeflectDuration : AIDeflectDuration;
            yield return new WaitForSeconds(deflectDuration);

            if (currentDeflectCollider != null) {
                currentDeflectCollider.enabled = false;
            }
            CurrentlyDeflecting = false;

        } else {
            yield return null;
            PDLogger.LogWarningFormat(this, "Deflect collider not found on weapon '{0}'. You might want to check to make sure the colliders are properly setup on this actor's current weapon.", currentMeleeWeapon.name);
        }
    }

    public bool CurrentlyDeflecting { get; private set; }

    /// <summary>
    /// Ends a deflect early. The running coroutine still disables the collider and clears the flag
    /// again when its wait ends.
    /// </summary>
    public void CancelCurrentDeflectMove() {
        CurrentlyDeflecting = false;
        if (currentDeflectCollider != null)
            currentDeflectCollider.enabled = false;
    }

    public bool CurrentlyCrouching { get; private set; }

    /// <summary>
    /// The cooldown applies to everyone: the last crouch or deflect must be more than 0.8 s old.
    /// Remote crouches also come through here, but only a local online player sends the command.
    /// </summary>
    public void AttemptCrouch() {
        if (Time.time > momentOfMostRecentDeflectOrCrouch + PlayerDeflectDuration + CrouchCoolDownDuration) {
            GeneralCombatController.CancelCurrentCombatAction();
            momentOfMostRecentDeflectOrCrouch = Time.time;
            StartCoroutine(ExecuteACrouchMove());
            if (OnlineMultiplayerController.onlineModeOn && AssociatedActor.myMultiplayerActorControllerScript.isLocalPlayer) {
                AssociatedActor.myMultiplayerActorControllerScript.CallCmdCrouch();
            }
        }
    }

    /// <summary>
    /// Faces the crouch toward the auto-chosen side and only sets CurrentlyCrouching; it enables no
    /// collider. A crouch started at t = 3.00 stays active until about t = 3.33.
    /// </summary>
    IEnumerator ExecuteACrouchMove() {
        AttackSide crouchSide = AutoChooseAttackSide();
        if (crouchSide == AttackSide.LEFT)
            AssociatedActor.RiderAnim.CrouchMove_EnemyOnLeft();
        else
            AssociatedActor.RiderAnim.CrouchMove_EnemyOnRight();
        CurrentlyCrouching = true;
        yield return new WaitForSeconds(CrouchDuration - CrouchWarmupDuration);
        CurrentlyCrouching = false;
    }

    public void CancelCurrentCrouchMove() {
        CurrentlyCrouching = false;
    }
    #endregion
    #region Grab Moves and Aquisition of Kill Credit
    /// <summary>
    /// Update reads it to block attacks, and other actors read it in ActorInvolvedInAGrab.
    /// </summary>
    public GrabMoveState CurrentGrabMoveState { get; private set; }

    /// <summary>
    /// Grab moves run offline only. HEADSLAMMING_GRABBED_RIDER does nothing here, so no input or
    /// break-free check runs while the slam coroutine plays.
    /// </summary>
    void ManageGrabMoves() {
        if (OnlineMultiplayerController.onlineModeOn)
            return;

        switch (CurrentGrabMoveState) {
            case GrabMoveState.NONE:
                CheckForGrabAttemptInput();
                break;
            case GrabMoveState.ATTEMPTING_GRAB:
                CheckForEndOfCurrentGrabAttempt();
                break;
            case GrabMoveState.OTHER_RIDER_GRABBED:
                MaintainKillCreditForGrabbedRider();
                CheckForHeadSlamAndRiderReleaseInputs();
                CheckForGrabbedRiderBreaksFree();
                break;
            case GrabMoveState.HEADSLAMMING_GRABBED_RIDER:
                break;
        }
    }

    /// <summary>
    /// Copies the held actor first because ReleaseRiderWereGrabbing nulls it, then crashes that
    /// rider at the given speed.
    /// </summary>
    public void CrashActorThatWereGrabbingOnCrash(float crashSpeed) {
        if (CurrentGrabMoveState == GrabMoveState.OTHER_RIDER_GRABBED) {
            var actorWereGrabbing = actorWeAreGrabbing;
            ReleaseRiderWereGrabbing();
            if (actorWereGrabbing != null)
                actorWereGrabbing.Bike.RayTraceCrashIntoObstacle(crashSpeed, false);
        }
    }

    /// <summary>
    /// A grab can start only for a player-controlled actor in NORMAL state, holding a melee or
    /// droppable explosive weapon, and more than 0.7 s after the last attempt.
    /// </summary>
    void CheckForGrabAttemptInput() {
        if (AssociatedActor.IsPlayerControlled && AssociatedActor.ActorController.Grab.Pressed && 
            CurrentWeaponAllowsGrabMoves() && AssociatedActor.currentCapabilityState == RRActor.CapabilityState.NORMAL &&
           Time.time > momentOfMostRecentGrabAttempt + GrabMoveDuration) {
            momentOfMostRecentGrabAttempt = Time.time;
            GeneralCombatController.CancelCurrentCombatAction();
            StartANewGrabMove();
            if (OutgoingGrabAttempted_Event != null) OutgoingGrabAttempted_Event(AssociatedActor);

        }
    }

    bool CurrentWeaponAllowsGrabMoves() {
        WeaponBase currentWeapon = weaponSelector.currentWeaponSelected;
        if (currentWeapon is MeleeWeaponBase)
            return true;
        else if (currentWeapon is DroppableExplosiveWeapon)
            return true;

        return false;
    }

    /// <summary>
    /// The weapon moves to the hand opposite the grab so the grabbing hand is empty. The one-armed
    /// profile always grabs on the right.
    /// </summary>
    void StartANewGrabMove() {
        CurrentGrabMoveState = GrabMoveState.ATTEMPTING_GRAB;
        currentGrabMoveSide = AutoChooseAttackSide();
        if (AssociatedActor.IsPlayer && AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.CRY_BABY_ONE_ARM)
            currentGrabMoveSide = AttackSide.RIGHT;  //CRY BABY ONLY HAS ONE ARM!!!
        if (currentGrabMoveSide == AttackSide.LEFT) {
            currentGrabCollider = this.grabLeftCollider;
            
            currentGrabCollider.enabled = true;
            ShiftMeleeWeaponToAppropriateHand(AttackSide.RIGHT);
            AssociatedActor.RiderAnim.GrabAttemptLeft();
        } else {
            currentGrabCollider = this.grabRightCollider;
            currentGrabCollider.enabled = true;
            ShiftMeleeWeaponToAppropriateHand(AttackSide.LEFT);
            AssociatedActor.RiderAnim.GrabAttemptRight();
        }
    }

    /// <summary>
    /// After 0.7 s without a catch the attempt fails: the state returns to NONE, the collider turns
    /// off and the fail animation plays.
    /// </summary>
    void CheckForEndOfCurrentGrabAttempt() {
        if (Time.time > momentOfMostRecentGrabAttempt + GrabMoveDuration) {
            CurrentGrabMoveState = GrabMoveState.NONE;
            if (currentGrabCollider != null)
                currentGrabCollider.enabled = false;
            AssociatedActor.RiderAnim.GrabAttemptFailed();
        }
    }

    /// <summary>
    /// Grab hand callback. It accepts only a rider body area that isn't ours, touched during an
    /// attempt while a mission is actuated. That rider must not already be grabbed and must be AI
    /// or carry DEBUGtrailerDummyPlayerActor. An UNGRABBABLE rider makes both riders play break
    /// animations, and the attempt stays open until it times out.
    /// </summary>
    public void GrabbedSomething(Collider thingWeGrabbed) {
        if (CurrentGrabMoveState == GrabMoveState.ATTEMPTING_GRAB && thingWeGrabbed.GetComponent<TAGRiderBodyArea>() != null) {
            if (!RRMission.IsMissionActuated) return; // prevents crash if grab animation is still active after menu returns and you press buttons
            if (!dontHurtSelfScript.selfColliders.Contains(thingWeGrabbed)) {
                var actorWeArePotentiallyGrabbing = thingWeGrabbed.GetComponent<TAGRiderBodyArea>().associatedActor;
                bool actorIsNotAlreadyGrabbedByAnotherRider = actorWeArePotentiallyGrabbing.currentCapabilityState != RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER;
                bool actorIsAI = !actorWeArePotentiallyGrabbing.IsPlayer;
                bool losingCatchDummyWeAreGrabbing = actorWeArePotentiallyGrabbing.GetComponent<DEBUGtrailerDummyPlayerActor>() != null;
                if (actorIsNotAlreadyGrabbedByAnotherRider && (actorIsAI || losingCatchDummyWeAreGrabbing)) {
                    if (VulnerableToBeingGrabbed(actorWeArePotentiallyGrabbing)) {
                        actorWeAreGrabbing = actorWeArePotentiallyGrabbing;
                        CurrentGrabMoveState = GrabMoveState.OTHER_RIDER_GRABBED; 
                        AssociatedActor.Bike.ToggleDisableCosmeticLeanDueToGrab(true);
                        AssociatedActor.RiderAnim.GrabHeldOnOtherRider();
                        // Break-free timing starts from this moment.
                        momentOfMostRecentRiderGrabSuccess = Time.time;
                        timeUntilGrabbedRiderBreaksFree = DetermineTimeTilGrabbedRiderBreaksFree();
                        actorWeAreGrabbing.GrabbedByAnotherRider(currentGrabMoveSide, AssociatedActor, new Vector3(goalXDistanceOfGrabbedRider, 0, 0));
                    } else {
                        AssociatedActor.RiderAnim.GrabBroken();
                        RiderWeAreGrabbingShouldDoBreakGrabAnimation(actorWeArePotentiallyGrabbing);
                    }
                }
            }
        }
    }

    bool VulnerableToBeingGrabbed(RRActor actorWeAreAttemptingToGrab) {
        return actorWeAreAttemptingToGrab.actorStats.grabSusceptibility != ActorStats.GrabSusceptibility.UNGRABBABLE;
    }

    /// <summary>
    /// The first claim of a hold fires at once if the previous claim is over 2 s old, then again
    /// just after every 2 s. For example, after a claim at t = 5.0 and a grab at t = 20.0, claims
    /// fire at 20.0, just after 22.0, and so on.
    /// </summary>
    void MaintainKillCreditForGrabbedRider() {
        if (Time.time > momentOfMostRecentGrabbedRiderKillCreditClaim + KillCreditTimeOnRiderWereGrabbing) {
            momentOfMostRecentGrabbedRiderKillCreditClaim = Time.time;
            actorWeAreGrabbing.HealthTracker.ClaimCreditForKill(AssociatedActor, KillCreditTimeOnRiderWereGrabbing, KillType.Bump);
        }
    }

    /// <summary>
    /// Either attack button starts the head slam; the Grab button releases the rider, for players
    /// only.
    /// </summary>
    void CheckForHeadSlamAndRiderReleaseInputs() {
        if (AssociatedActor.ActorController.AttackLeft.Pressed || AssociatedActor.ActorController.AttackRight.Pressed)
        {
            // The coroutine sets HEADSLAMMING before its first wait, so this branch cannot start
            // twice.
            StartCoroutine(HeadSlamAndThenReleaseOtherRider());

        }
        else if (AssociatedActor.IsPlayer && AssociatedActor.ActorController.Grab.Pressed) {
            ReleaseRiderWereGrabbing();
        }
    }

    // note: this is public because of a seperate bug where an actor overridden mid-grab doesn't cancel the effects of the grab. This fixes it.
    public void ReleaseRiderWereGrabbing() {
        // The state and animation reset first. Kill credit is then claimed while the held
        // reference is still valid, and only then is the other rider freed and the reference
        // dropped. With no rider held, only the resets run.
        CurrentGrabMoveState = GrabMoveState.NONE;
        AssociatedActor.Bike.ToggleDisableCosmeticLeanDueToGrab(false);
        AssociatedActor.RiderAnim.GrabReleased();
        if (actorWeAreGrabbing != null) {
            ClaimKillCreditForReleasedGrabbedRider();
            actorWeAreGrabbing.ReleasedFromOtherRidersGrab();
            actorWeAreGrabbing = null;
        }
    }

    // Get credit for grab in case the person we grabbed dies a few seconds after we release them. 
    void ClaimKillCreditForReleasedGrabbedRider() {
        actorWeAreGrabbing.HealthTracker.ClaimCreditForKill(AssociatedActor, KillCreditTimeAfterGrabbedRiderRelease, KillType.Bump);
    }

    /// <summary>
    /// Both riders animate, and after 0.65 s the impact lands: sound, camera shake, pause, rumble,
    /// release and then damage. The held rider is copied because release nulls the field. Release
    /// grants the 4 s Bump credit before InflictHeadSlamDamage claims its 0.4 s Weapon credit.
    /// </summary>
    IEnumerator HeadSlamAndThenReleaseOtherRider() {
        CurrentGrabMoveState = GrabMoveState.HEADSLAMMING_GRABBED_RIDER;
        
        if (actorWeAreGrabbing != null) {
            AssociatedActor.RiderAnim.HeadSlamGrabbedRider();
            actorWeAreGrabbing.RiderAnim.PlayGetHeadSlammedIntoHandleBars();
        }

        yield return new WaitForSeconds(headSlamDuration);

        if (actorWeAreGrabbing != null) {
            HeadSlamSound.RRPlay();
            CameraShakeScriptNoCoroutines camShake = AssociatedActor.AssociatedPlayer.rrCamera.CameraShake;
            if (camShake != null) {
                camShake.DoShakeSimple(5, CamShakeStrengthSlamOtherRiderIntoHandleBars * Vector3.one, CamShakeStrengthWeaponHitOtherActor, 76.3f, 0.4f);
            }
            ImpactEffectsManager.Instance.DoImpactPause(0, 0.05f);
            AssociatedActor.ActorController.SetRumble(StunTimeOnDeflectedIfPlayer, 1f);
            var actorWeWereGrabbing = actorWeAreGrabbing;
            ReleaseRiderWereGrabbing();
            InflictHeadSlamDamage(actorWeWereGrabbing);
            yield break;
        }
        else
            ReleaseRiderWereGrabbing();
        }

    /// <summary>
    /// Damage is 50 times the attack multiplier times the modifiers. Double damage gives 2.0, and
    /// the razor blade hurts us by its self-damage amount and multiplies by a further 1.25. With a
    /// 1.2 multiplier and both modifiers, 50 x 1.2 x 2.5 = 150. A SANTA player deals 0.
    /// </summary>
    void InflictHeadSlamDamage(RRActor actorWeHeadSlammed) {
        // useHandsAsWeapon is set only for the duration of the damage call below.
        weaponSelector.useHandsAsWeapon = true;
        actorWeHeadSlammed.HealthTracker.ClaimCreditForKill(AssociatedActor, 0.4f, KillType.Weapon);
        float doubleDamageModifierShowPopUpText = 1.0f;
        if (AssociatedActor.actorStats.hasDoubleDamageThisMission) {
            doubleDamageModifierShowPopUpText = 2.0f;
        }

        // at the very least, calculate the 1.25x damage boost for the player using the razor blade
        float damageToDeal1;

        if (AssociatedActor.actorStats.HurtSelfAndDo110PercentDmgToEnemy) {
            damageToDeal1 = AssociatedActor.actorStats.selfInflictDamageAmountWhenUsingRazorBlade;
            ((PlayerHealthTracker)AssociatedActor.HealthTracker).NonInterruptingDamageAttempt(damageToDeal1);
            doubleDamageModifierShowPopUpText *= 1.25f;
        }
        damageToDeal1 = HeadSlamDamageDealt * AssociatedActor.actorStats.currentAttackDamageMultiplier * doubleDamageModifierShowPopUpText;

        if (AssociatedActor.IsPlayer && AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SANTA) {
            damageToDeal1 = 0.0f;
        }
        // ReSharper disable once JoinNullCheckWithUsage
        Collider headColliderToDamage = actorWeHeadSlammed.helmet != null ? actorWeHeadSlammed.helmet.GetComponent<Collider>() : actorWeHeadSlammed.RiderAttributes.mainHeadCollider;
        actorWeHeadSlammed.HealthTracker.DamageDealtAttempt(
            damageWeWantToTakeOff: damageToDeal1, attacker: AssociatedActor.gameObject, colliderThatWasHit: headColliderToDamage,
            isCritAttack: false);
        
        weaponSelector.useHandsAsWeapon = false;
    }

    /// <summary>
    /// Maps susceptibility to hold time: slowly is 7 s, quickly is 4 s, and never is int.MaxValue
    /// seconds. Ungrabbable and unknown values give 0, so the rider breaks free on the next check;
    /// unknown values also log an error.
    /// </summary>
    float DetermineTimeTilGrabbedRiderBreaksFree() {
        var grabSusceptibility = actorWeAreGrabbing.actorStats.grabSusceptibility;
        switch(grabSusceptibility) {
            case (ActorStats.GrabSusceptibility.BREAKS_GRABS_SLOWLY):
                return GrabBreakTimeForSlowBreakActor;
            case (ActorStats.GrabSusceptibility.BREAKS_GRABS_QUICKLY):
                return GrabBreakTimeForQuickBreakActor;
            case (ActorStats.GrabSusceptibility.UNGRABBABLE):
                //we should not get here
                return 0;
            case(ActorStats.GrabSusceptibility.NEVER_BREAKS_GRABS):
                return int.MaxValue;
            default:
                PDLogger.LogErrorFormat(this, "Unimplmented {0}: {1}", grabSusceptibility.GetType(), grabSusceptibility);
                break;
        }
        return 0f;
    }

    /// <summary>
    /// Sets NONE at once and plays the break animations, but the actual release waits
    /// GrabbedRiderGrabBreakAnimDuration, 0.32 s, in a coroutine.
    /// </summary>
    void CheckForGrabbedRiderBreaksFree() {
        if (Time.time > momentOfMostRecentRiderGrabSuccess + timeUntilGrabbedRiderBreaksFree) {
            CurrentGrabMoveState = GrabMoveState.NONE;
            AssociatedActor.RiderAnim.GrabBroken();
            RiderWeAreGrabbingShouldDoBreakGrabAnimation(actorWeAreGrabbing);
            StartCoroutine(WaitForBreakFreeAnimThenReleaseGrabbedRider());
        }
    }

    IEnumerator WaitForBreakFreeAnimThenReleaseGrabbedRider() {
        yield return new WaitForSeconds(GrabbedRiderGrabBreakAnimDuration);
        ReleaseRiderWereGrabbing();
    }

    /// <summary>
    /// The grabbed rider breaks toward the side we grabbed from; any grab that isn't on the RIGHT
    /// plays the left version.
    /// </summary>
    void RiderWeAreGrabbingShouldDoBreakGrabAnimation(RRActor actorBeingGrabbed) {
        if (currentGrabMoveSide == AttackSide.RIGHT)
            actorBeingGrabbed.RiderAnim.BreakGrabOnRightSide();
        else
            actorBeingGrabbed.RiderAnim.BreakGrabOnLeftSide();
    }

    /// <summary>
    /// True during an attempt, a hold and a slam.
    /// </summary>
    public bool InvolvedInGrabbingAnotherRider() {
        return CurrentGrabMoveState != GrabMoveState.NONE;
    }

    /// <summary>
    /// Releases a held rider, with kill credit, before resetting the state. It turns off the grab
    /// collider whatever the state was.
    /// </summary>
    public void CancelCurrentGrabMove() {
        if (CurrentGrabMoveState == GrabMoveState.OTHER_RIDER_GRABBED) {
            ReleaseRiderWereGrabbing();
        }
        CurrentGrabMoveState = GrabMoveState.NONE;
        if (currentGrabCollider != null)
            currentGrabCollider.enabled = false;
    }
    #endregion
    #region Colliders Hit During Current Swing
    /// <summary>
    /// Weapon collider callback. It skips untagged, own and already-hit colliders. A damageable
    /// collider takes damage once per health tracker per swing unless it was deflected, dodged or
    /// is a rider body area; in those cases the method returns. Next, a non-crit deflectable swing
    /// that hit a DeflectCollider is deflected back at us. Finally the impact effect plays.
    /// </summary>
    public void OurMeleeWeaponAttackCollision(Collider otherColliderThatWasHit) {
        if (otherColliderThatWasHit.GetComponent<TAGSubstance>() == null)
            return;

        if (dontHurtSelfScript.selfColliders.Contains(otherColliderThatWasHit))
            return;
        if (ColliderAlreadyHitDuringThisSwing(otherColliderThatWasHit))
            return;
        collidersHitOnCurrentWeaponSwing.Add(otherColliderThatWasHit);

        var otherColliderHPCollisionScript = otherColliderThatWasHit.gameObject.GetComponent<HPColliderScript>();
        if (otherColliderHPCollisionScript != null) {
            // Evaluation order matters: AttackDeflectedOrDodged raises the landed and dodged
            // events, so it runs only for a tracker not yet hit this swing.
            if (!healthTrackerScriptsAlreadyOnCurrentWeaponSwing.Contains(otherColliderHPCollisionScript.HealthTracker) && // No need to check for stomach collision, as that does no damage, so everything works as it should.
                !AttackDeflectedOrDodged(otherColliderThatWasHit, otherColliderHPCollisionScript) &&
                otherColliderThatWasHit.GetComponent<TAGRiderBodyArea>() == null) {

                bool colliderIsAHelmetButNotHumanHead = GeneralCombatController.AttemptToDamageTarget(otherColliderThatWasHit, currentMeleeWeapon);
                healthTrackerScriptsAlreadyOnCurrentWeaponSwing.Add(otherColliderHPCollisionScript.HealthTracker);

                // Feedback is only for locally controlled actors: offline players, or online
                // actors controlled by this computer that are not online AI.
                if ((AssociatedActor.IsPlayer && !OnlineMultiplayerController.onlineModeOn) || 
                    (OnlineMultiplayerController.onlineModeOn && AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER && !AssociatedActor.IsOnlineAI)) {

                    // Huge damage (when appropriate).
                    if (currentMeleeWeaponCritAttackState == CriticalAttackState.CRIT_ATTACK_ACTIVE) {
                        CameraShakeScriptNoCoroutines camShake = AssociatedActor.AssociatedPlayer.rrCamera.CameraShake;
                        camShake.DoShakeSimple(5, Vector3.one, CamShakeStrengthWeaponHitOtherActorWithCritAttack, 67.3f, 0.4f);
                        ImpactEffectsManager.Instance.DoImpactPause(CamShakeStrengthWeaponHitOtherActor, 0.05f);
                        AssociatedActor.ActorController.SetRumble(StunTimeOnDeflectedIfPlayer, 1f);

                        if (AssociatedActor.IsPlayer)
                        {
                            currentMeleeWeaponCritAttackState = CriticalAttackState.CRIT_ATTACK_OVER;
                            GeneralCombatController.EmptyCritAttackMeter();
                        }
                    } else {
                        CameraShakeScriptNoCoroutines camShake = AssociatedActor.AssociatedPlayer.rrCamera.CameraShake;
                        camShake.DoShakeSimple(5, Vector3.one, CamShakeStrengthWeaponHitOtherActor, 67.3f, 0.4f);
                        // A helmet hit that is not a human head gives a lighter 0.5 rumble and no
                        // impact pause.
                        if (!colliderIsAHelmetButNotHumanHead) {
                            ImpactEffectsManager.Instance.DoImpactPause(CamShakeStrengthWeaponHitOtherActor, 0.04f);
                            AssociatedActor.ActorController.SetRumble(StunTimeOnDeflectedIfPlayer, 1f);
                        } else {
                            AssociatedActor.ActorController.SetRumble(StunTimeOnDeflectedIfPlayer, 0.5f);
                        }

                        // Each non-crit hit builds the meter by 20 points.
                        GeneralCombatController.AddToCriticalAttackPoints(CritAttackPointsEarnedForWeaponAttack);
                    }

                }
            } else
                return;
        }

        // Runs for every hit that got this far, damaging or not. A DeflectCollider that
        // GeneralCombatController rejects ends processing with no impact effect.
        if (currentMeleeWeaponCritAttackState != CriticalAttackState.CRIT_ATTACK_ACTIVE &&
            currentSwingableMeleeWeapon.CanBeDeflected() &&
            !AssociatedActor.actorStats.HurtSelfAndDo110PercentDmgToEnemy
        ) {
            AttackSide attackSide = currentAttackSide;
            DeflectCollider deflectCollider = otherColliderThatWasHit.GetComponent<DeflectCollider>();
            if (deflectCollider != null) {
                bool weapHitADeflectCollierOnFairGround = GeneralCombatController.CheckIfOurAttackHitAValidDeflectCollider(deflectCollider, healthTrackerScriptsAlreadyOnCurrentWeaponSwing);
                if (weapHitADeflectCollierOnFairGround) {
                    ReactToOurMeleeAttackDeflected(attackSide);
                } else {
                    return;
                }
            }
        }
        DoMeleeWeaponImpactVisualAndSoundEffect(otherColliderThatWasHit);
    }

    /// <summary>
    /// Returns true for a deflect, which can't happen during a crit or in razor-blade mode, or for
    /// a hit on a crouching opponent; the dodge case raises both dodge events. Otherwise it raises
    /// CriticalAttackLanded or OutgoingAttackLanded and returns false, so the landed event fires
    /// before the damage call.
    /// </summary>
    bool AttackDeflectedOrDodged(Collider otherColliderThatWasHit, HPColliderScript otherColliderHPCollisionScript) {
        // don't deflect attacks while using the razorBlade! 
        if (currentMeleeWeaponCritAttackState != CriticalAttackState.CRIT_ATTACK_ACTIVE &&
            !AssociatedActor.actorStats.HurtSelfAndDo110PercentDmgToEnemy &&
            GeneralCombatController.MeleeCollisionOnBodyPartOfDeflectingOpponent(colliderThatOurMeleeAttackHit: otherColliderThatWasHit, hpCollideScriptOfThingWeHit: otherColliderHPCollisionScript)) {
            return true;
        }

        else if (GeneralCombatController.DidWeHitACrouchingOpponent(otherColliderThatWasHit, otherColliderHPCollisionScript)) {
            if (OutgoingAttackDodged_Event != null) OutgoingAttackDodged_Event(AssociatedActor);

            if (otherColliderHPCollisionScript != null) {

                // power shields can't be "Dodged" so I already eliminated that from consideration. Otherwise I would have needed to check for that custom interface.

                ActorHealthTracker ourAttackVictimActorHealthTracker = otherColliderHPCollisionScript.HealthTracker as ActorHealthTracker;
                if (ourAttackVictimActorHealthTracker != null) {
                    if (IncomingAttackDodged_Event != null) IncomingAttackDodged_Event(ourAttackVictimActorHealthTracker.AssociatedActor);
                }
            }

            return true;
        } else {
            if (currentMeleeWeaponCritAttackState == CriticalAttackState.CRIT_ATTACK_ACTIVE) {
                if (CriticalAttackLanded_Event != null) CriticalAttackLanded_Event(AssociatedActor);
            }
            else {
                if (OutgoingAttackLanded_Event != null) OutgoingAttackLanded_Event(AssociatedActor);
            }
            return false;
        }
    }

    /// <summary>
    /// The effect spawns at the weapon's position with identity rotation, unless the hit object has
    /// a CosmeticOnlyColliderScript, which may overwrite both. Crit swings use the critical strike
    /// effect instead.
    /// </summary>
    void DoMeleeWeaponImpactVisualAndSoundEffect(Collider colliderThatOurWeaponHit) {
        Vector3 impactPositionToSpawnEffect = currentMeleeWeapon.PhysicalWeapon.transform.position;
        Quaternion impactRotationToSpawnEffect = Quaternion.identity;

        CosmeticOnlyColliderScript cosmeticColliderComponent = colliderThatOurWeaponHit.GetComponent<CosmeticOnlyColliderScript>();
        if (cosmeticColliderComponent != null) {
            cosmeticColliderComponent.DetermineDefaultEffectLocationAndRotation(ref impactPositionToSpawnEffect, ref impactRotationToSpawnEffect);
        }

        if (currentMeleeWeaponCritAttackState == CriticalAttackState.CRIT_ATTACK_ACTIVE) {
            ImpactEffectsManager.Instance.CreateCriticalMeleeStrikeEffect(
            currentMeleeWeapon.GetComponent<TAGSubstance>(),
            colliderThatOurWeaponHit.gameObject.GetComponent<TAGSubstance>(), colliderThatOurWeaponHit.transform, impactPositionToSpawnEffect, impactRotationToSpawnEffect);
        }

        else {
            ImpactEffectsManager.Instance.CreateImpactEffect(
                 currentMeleeWeapon.GetComponent<TAGSubstance>(),
                 colliderThatOurWeaponHit.gameObject.GetComponent<TAGSubstance>(), colliderThatOurWeaponHit.transform, impactPositionToSpawnEffect, impactRotationToSpawnEffect);
        }
    }

    bool ColliderAlreadyHitDuringThisSwing(Collider colliderOurWeaponSwingHit) {
        return collidersHitOnCurrentWeaponSwing.Contains(colliderOurWeaponSwingHit);
    }
    #endregion
    #region Deflects and Attack Dodges
    /// <summary>
    /// Our swing was deflected: play the recoil, stun us for 0.3 s as a player or 1.5 s as AI, and
    /// give locally controlled players the shake and pause.
    /// </summary>
    public void ReactToOurMeleeAttackDeflected(AttackSide attackSide) {
        if (attackSide == AttackSide.LEFT)
            AssociatedActor.RiderAnim.AttackDeflectedLeftSide();
        else
            AssociatedActor.RiderAnim.AttackDeflectedRightSide();

        AssociatedActor.StunRiderAttackAndDeflectAbility(AssociatedActor.IsPlayer ? StunTimeOnDeflectedIfPlayer : StunTimeOnDeflectedIfAI);

        if (AssociatedActor.IsPlayer) {
            if(!OnlineMultiplayerController.onlineModeOn) {
                DoSpecialVisualReactionToWeaponDeflect();
            } else if(AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER) {
                DoSpecialVisualReactionToWeaponDeflect();
            }

        }
    }

    /// <summary>
    /// Only melee weapon colliders count. Offline, the player's reaction needs the attacker's
    /// weapon to be deflectable; online it plays for locally controlled players without that check.
    /// The deflect stat counts for any player, and both deflect events fire for any actor.
    /// </summary>
    public void CollisionOnOurDeflectCollider(Collider otherColliderThatWasHit) {
        var deflectedMeleeWeaponCollider = otherColliderThatWasHit.GetComponent<MeleeColliderScript>();
        if (deflectedMeleeWeaponCollider != null) {
            if (AssociatedActor.IsPlayer) {
                if (!OnlineMultiplayerController.onlineModeOn) {
                    if (deflectedMeleeWeaponCollider.myParentWeaponScript.CanBeDeflected())
                        DoSpecialVisualReactionToWeaponDeflect();
                } else if (AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER) {
                    DoSpecialVisualReactionToWeaponDeflect();
                }

                if (Manager<RRStats>.Instance != null) {
                    Manager<RRStats>.Instance.DeflectEnemyCount++;
                }
            }

            if (OutgoingAttackDeflected_Event != null) OutgoingAttackDeflected_Event(deflectedMeleeWeaponCollider.myParentWeaponScript.associatedActor);
            if (IncomingAttackDeflected_Event != null) IncomingAttackDeflected_Event(AssociatedActor, deflectedMeleeWeaponCollider.myParentWeaponScript.associatedActor);
        }
    }

    /// <summary>
    /// Reads AssociatedPlayer's camera; both callers reach it only after checking that the actor is
    /// a player.
    /// </summary>
    void DoSpecialVisualReactionToWeaponDeflect() {
        CameraShakeScriptNoCoroutines camShake = AssociatedActor.AssociatedPlayer.rrCamera.CameraShake;
        if (camShake != null)
            camShake.DoShakeSimple(5, Vector3.one, CamShakeStrengthWeaponHitOtherActor, 67.3f, 0.4f);
        ImpactEffectsManager.Instance.DoImpactPause(CamShakeStrengthWeaponHitOtherActor, 0.06f);
    }
    #endregion
    #region Bike Kicking Logic
    /// <summary>
    /// Kick collider callback that ignores our own colliders. A bike on the wrong side of the kick
    /// returns early with no effect. A bike involved in a grab gets no credit or knockback.
    /// Anything else tagged with TAGSubstance on both sides gets an impact effect.
    /// </summary>
    public void KickedSomething(Transform kickColliderObj, GameObject thingThatWasKicked) {
        if (!dontHurtSelfScript.selfColliders.Contains(thingThatWasKicked.GetComponent<Collider>())) {
            var potentialKickedBike = thingThatWasKicked.GetComponent<RRBike>();

            if (potentialKickedBike != null) {
                if (BikeWeKickedIsOnCorrectAttackSide(currentAttackSide, thingThatWasKicked.transform.position)) {
                    if (!ActorInvolvedInAGrab(potentialKickedBike.AssociatedActor)) {
						// Grants 4.5 s of kill credit. Players also earn 10 meter points, and an
						// active crit kick is spent here: the meter empties and the bike is
						// flagged as crit kicked.
						potentialKickedBike.AssociatedActor.HealthTracker.ClaimCreditForKill(AssociatedActor, TimeAfterKickToGetKillCredit, KillType.Kick);
                        if (AssociatedActor.IsPlayer) {
                            GeneralCombatController.AddToCriticalAttackPoints(CritAttackPointsEarnedForKickingBike);
                            if (currentKickCritAttackState == CriticalAttackState.CRIT_ATTACK_ACTIVE) {
                                currentKickCritAttackState = CriticalAttackState.CRIT_ATTACK_OVER;
                                GeneralCombatController.EmptyCritAttackMeter();
                                potentialKickedBike.isBeingCritKicked = true;
                                potentialKickedBike.bikeOnBikeCollider.checkWhoWeAreCollidingWithForCritKickOrKickStartup();
                            }
                        }

                        // Pushes along our bike's right axis, negated for a left kick.
                        Vector3 directionToKick;
                        if(currentAttackSide == AttackSide.RIGHT)
                            directionToKick = AssociatedActor.Bike.bikeTransform.right;
                        else
                            directionToKick = -AssociatedActor.Bike.bikeTransform.right;
                        potentialKickedBike.WeWereKicked(directionToKick, currentAttackSide, false);
                        potentialKickedBike.AssociatedActor.RiderAnim.AttemptToPlayKickedAnimation(ToOurRight(potentialKickedBike.bikeTransform));
                        if (OutgoingAttackLanded_Event != null) OutgoingAttackLanded_Event(AssociatedActor);
                        
                        // Online, the kicker's machine tells the kicked actor's position sync
                        // about the kick.
                        if (OnlineMultiplayerController.onlineModeOn && AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER) {
                            potentialKickedBike.AssociatedActor.myMultiplayerActorControllerScript.myPlayer_SyncPositionScript.BikeWasKicked();
                        }

                        if (AssociatedActor.IsPlayer) {
                            if (!OnlineMultiplayerController.onlineModeOn || AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER) {
                                AssociatedActor.AssociatedPlayer.rrCamera.StartCameraDynamicZoomoutBecauseWeKickedSomeone(potentialKickedBike.transform);
                                CameraShakeScriptNoCoroutines camShake = AssociatedActor.AssociatedPlayer.rrCamera.CameraShake;
                                if (camShake != null) {
                                    camShake.DoShakeSimple(5, Vector3.one, CamShakeAmount_KickedOtherBike, 67.3f, 0.4f);
                                }
                            }
                        }
                    }
                } else
                    return;
            }

            if (kickColliderObj.GetComponent<TAGSubstance>() != null && thingThatWasKicked.GetComponent<TAGSubstance>() != null) {
                ImpactEffectsManager.Instance.CreateImpactEffect(
                    kickColliderObj.GetComponent<TAGSubstance>(), thingThatWasKicked.GetComponent<TAGSubstance>(),
                    thingThatWasKicked.transform, kickColliderObj.position, kickColliderObj.rotation);

            }
        }
    }

    /// <summary>
    /// The test is strict, so a bike exactly at local x = 0 matches neither side. It uses the bike
    /// transform, whereas ToOurRight uses VehicleTransform.
    /// </summary>
    bool BikeWeKickedIsOnCorrectAttackSide(AttackSide kickSide, Vector3 positionOfBikeWeKicked) {
        Vector3 posOfEnemyBikeFromOurPerspective = AssociatedActor.Bike.transform.InverseTransformPoint(positionOfBikeWeKicked);
        if (kickSide == AttackSide.LEFT && posOfEnemyBikeFromOurPerspective.x < 0) {
            return true;
        }
        else if(kickSide == AttackSide.RIGHT && posOfEnemyBikeFromOurPerspective.x > 0) {
            return true;
        }

        return false;
    }
    #endregion
    #region Other
    /// <summary>
    /// True if the actor is held by someone, or if its own melee script is in any grab state.
    /// </summary>
    bool ActorInvolvedInAGrab(RRActor actor) {
        return actor.currentCapabilityState == RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER || actor.UnchangingElements.myMeleeCombatScript.CurrentGrabMoveState != GrabMoveState.NONE;
    }

    /// <summary>
    /// Sorts without pruning, and the comparer puts null entries first.
    /// </summary>
    public Transform GetClosestPotentialTarget() {
        if (potentialMeleeTargets.Count == 0) {
            return null;
        }

        potentialMeleeTargets.Sort(CompareDistanceToPlayer);
        return potentialMeleeTargets[0];
    }
    #endregion
}
