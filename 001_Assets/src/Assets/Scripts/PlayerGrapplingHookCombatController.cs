using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// This is the ProjectileWeapon subclass for the Grapplinghook.
/// Basically, when our player is equipped with the Grapplinghook,
/// we treat it as a subtype of our ProjectileWeapon weapon system,
/// but with this added overriding behavior.
/// </summary>
public class PlayerGrapplingHookCombatController : PlayerRayTraceProjectileWeaponCombatController
{
    //the state of our grappling hook at any given moment
    public enum GrapplingHookState
    {
        /// <summary>
        /// Firing moves READY_TO_FIRE to RELOADING. A successful attach then moves RELOADING
        /// straight to TETHERED. A release, by input, by losing the target or by unselecting, moves
        /// TETHERED back to READY_TO_FIRE.
        /// </summary>
        READY_TO_FIRE,
        RELOADING,
        TETHERED
    }

    //our current hook state
    private GrapplingHookState currentGrapplingHookState;
    //the most recent moment in the game that we attempted to fire our grappling hook
    private float momentOfLastShotAttempt;

    //the thing our bike is currently tethered to (could be a surface, could be another actor.)
    private Transform thingCurrentlyTetheredTo;

    //the rigidbody, if any, that we want to apply a tethering force to.
    private Rigidbody rigidbodyOfThingCurrentlyTetheredTo;
    //our tethered point, in local coordinate space of the thing we're tethering to.
    private Vector3 tetheredPointLocalPosition;

    [Tooltip("When our actor is this far away, or farther, from the thing he's tethering to, the maximum tethered force will be applied.")]
    public float DistanceForMaxTetheredRealInForce = 60f;
    [Tooltip("How much force our grappling hook tether will apply on our actor. This will be independent of our actor's mass.")]
    public float MaxTetheredActorReelInForce = 60f;
    [Tooltip("How much force our grappling hook tether will apply to the thing our actor is tethered to (example: another rider). This will be dependent on the thing's mass.")]
    public float MaxTetheredOtherObjectReelInForce = 600f;

    [Tooltip("This mesh represents the actual tether of our grappling hook (using the new system where the tether plays nice with our motion blur script.)")]
    public Transform grapplingHookTetherMesh;
    //Our grappling hook tether graphics will begin at this point on the bike, in bike-local-coordinate space.
    private Vector3 tetherStartPointOffsetFromBikeCenter = new Vector3(0f, 0.37f, 0f);

    [Tooltip("When we have a loose rope (cosmetic purposes only), the links that make it up will be of this layer so they'll collide appropriately")]
    public GameObject CosmeticRope;

    /// <summary>
    /// This is set online when the hit is another actor, or by MakeOnlineShotHappenOnOtherClients.
    /// FixedUpdate uses it to drop the tether when that rider is knocked off.
    /// </summary>
    private RRBike bikeCurrentlyTetheredTo;

    [Tooltip("One of these audio sources will play when our grappling hook is fired and attaches to something made of stone/concrete")]
    [SerializeField] private AudioSource[] ShootAndAttachStoneAudioSources;
    [Tooltip("One of these audio sources will play when our grappling hook is fired and attaches to something made of metal")]
    [SerializeField] private AudioSource[] ShootAndAttachMetalAudioSources;
    [Tooltip("One of these audio sources will play when our grappling hook is fired and hits nothing.")]
    [SerializeField] private AudioSource[] ShootAndMissAudioSources;

    [Tooltip("This will play when we attach and our tether reels the player in.")]
    [SerializeField] AudioSource ReelLineInAudioSource;
    [Tooltip("This will play when we detach our grappling hook from a surface.")]
    [SerializeField] AudioSource DetachGrappleAudioSource;

    private QuickRope2 myCosmeticDynamicObjectTether;  //This is a cosmetic rope that happens when our shot misses and is thus an extension of the bike, or our current cosmetic rope tether (after releasing from a successful tether point)
                                                       //if it's not null, it means we should draw a cosmetic tether to his position.
    private GameObject cosmeticTetherEndpoint;

    /// <summary>
    /// When set, a TETHERED state with no target is kept and drawn toward
    /// pointForMultiplayerTether. Online releases clear it.
    /// </summary>
    public bool multiplayerGrappleToNonRider = false;
    public Vector3 pointForMultiplayerTether;
    private float tetherLinkMass = 0.000010f;
    private float maxLinksPerCosmeticRope = 70;
    private float linkDrag = 0.15f;
    private float linkBreakForce = 0.2f;
    private float ropeWidth = 0.04f;
    public PhysicMaterial cosmeticRopePhysicalMaterial;

    /// <summary>
    /// Event Functions
    /// </summary>
    protected override void Update()
    {
        // Outside gameplay mode the hook neither updates nor changes state.
        if (!RROverseer.IsGameplayModeActive)
            return;

        if (!IsWeaponStartedUp)
        {
            PDLogger.LogWarning(this, "Setup-A weapon script is doing its Update() but somehow hasn't been started up. Disabling this script now.");
            // Once disabled, both Update and FixedUpdate stop until the script is enabled again.
            this.enabled = false;
            return;
        }
        base.Update();
        GrapplingHookUpdateBehavior();
    }

    private void FixedUpdate()
    {
        if (!RROverseer.IsGameplayModeActive)
            return;

        if (currentGrapplingHookState == GrapplingHookState.TETHERED)
        {
            // bikeCurrentlyTetheredTo is only set when the target is another actor's bike, so a
            // tether to a surface never takes this branch.
            if (bikeCurrentlyTetheredTo != null && bikeCurrentlyTetheredTo.IsKnockedOffBike == true)       // If we tether to an actor that was knocked off his bike, we immediately want to lose the tether.
            {
                ReleaseAttachedTether();
            }
            else
            {
                // With a non-rider multiplayer tether, thingCurrentlyTetheredTo is null, so no
                // force is applied. That tether is drawn only, and it stays until released.
                if (this.thingCurrentlyTetheredTo != null)
                {
                    ApplyTetheredForce();
                }
                else if (this.multiplayerGrappleToNonRider == false)           // We lose our tether in single player mode usually, when the thing our actor is tethered to is destroyed.
                {
                    ReleaseAttachedTether();
                }
            }
        }
    }

    public override void StartupWeapon()
    {
        // These rounds are set before base.StartupWeapon runs.
        if (associatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.INFINITE_NITRO_AND_JUMP)
        {
            base.infiniteAmmo = true;
            base.RemainingRounds = 999;
            base.StartingRounds = 999;
        }

        base.StartupWeapon();

        //Setting up our tether mesh, underneath the bike itself so it doesn't show up in our main view.
        grapplingHookTetherMesh.transform.parent = this.associatedPlayer.actor.Bike.rrBikeAttributes.transform;
        if (transform.parent != null)
        {
            grapplingHookTetherMesh.position = transform.parent.TransformPoint(tetherStartPointOffsetFromBikeCenter);
        }
        else
        {
            Debug.Log("grappling hook transform parent is null for some reason");
            RRUtility.ErrorPause();
        }

        // The tether stays hidden until Tether or one of the online shot methods shows it.
        grapplingHookTetherMesh.GetComponent<MeshRenderer>().enabled = false;

        //player needs to wait till animation for drawing weapon is done to fire
        //unless player is using infinite nitro and jump profile
        momentOfLastShotAttempt = Time.time + timePlayerHasToWaitBeforeHeCanFireRightAfterHePullsOutWeapon; // Set this equal to the moment the weapon is drawn. (this concept used to be for weapons and scripts that wouldn't be disabled until their components are actually used.)

        //enter reloading state
        currentGrapplingHookState = GrapplingHookState.RELOADING;
    }

    public void GrapplingHookUnselected()
    {
        // CreateLooseRope has to run before ReleaseAttachedTether: the release sets the state to
        // READY_TO_FIRE and, online, clears the target, and after that CreateLooseRope would do
        // nothing.
        if (currentGrapplingHookState == GrapplingHookState.TETHERED)
        {
            CreateLooseRope();
            ReleaseAttachedTether();
        }
    }

    /// <summary>
    /// Main Behavior
    /// </summary>
    private void GrapplingHookUpdateBehavior()
    {
        switch (currentGrapplingHookState)
        {
            //our hook is ready to fire, check for fire behavior
            case GrapplingHookState.READY_TO_FIRE:

                //this coroutine will change our state to tethered if we successfully tether
                StartCoroutine(CheckForGrapplingHookFire());
                break;

            //our hook is tethered to another object, update the tether and check to see if we should release it
            case GrapplingHookState.TETHERED:

                // Here the target is gone, and this is not a non-rider multiplayer tether, so the
                // hook lets go.
                if (thingCurrentlyTetheredTo != null)
                {
                    UpdateMeshTether();
                    CheckForTetherRelease();
                }
                else if (multiplayerGrappleToNonRider == true)
                {
                    MultiplayerUpdateMeshTether();
                    CheckForTetherRelease();
                }
                else
                {
                    ReleaseAttachedTether();
                }
                break;

            //hook is firing, check to see if hook is finished reloading
            case GrapplingHookState.RELOADING:

                // Because StartupWeapon sets momentOfLastShotAttempt into the future, the first
                // shot waits for the draw delay plus minTimeBetweenShots. Later shots wait only
                // minTimeBetweenShots.
                if (Time.time > momentOfLastShotAttempt + projectileWeapon.minTimeBetweenShots)
                {
                    currentGrapplingHookState = GrapplingHookState.READY_TO_FIRE;
                }
                break;
        }
    }

    private IEnumerator CheckForGrapplingHookFire()
    {
        if (actorController.Fire.Pressed || actorController.AttackLeft.Pressed || actorController.AttackRight.Pressed)
        {
            if (!associatedPlayer.actor.Bike.IsKnockedOffBike && RemainingRounds > 0)
            {
                // The state changes to RELOADING before the yield below, so the coroutines that
                // Update keeps starting on later frames find the hook not ready and cannot fire a
                // second shot during the wait.
                momentOfLastShotAttempt = Time.time;
                currentGrapplingHookState = GrapplingHookState.RELOADING;
                projectileWeapon.MuzzleFlashPrefab.Play();
                riderAnimScript.GunRecoil(projectileWeapon.RecoilAnimationPercent);

                // Aiming, the ray trace and tethering all run after the next physics step, not in
                // the frame the input was read. No round is used here; rounds are only used up
                // when a loose rope or a missed-shot rope is made.
                yield return new WaitForFixedUpdate();          

                if (associatedPlayer.rrCamera != null)
                {
                    AutoAimAndRayTraceFireGrapplingHook();
                    CameraShakeScriptNoCoroutines cameraShakeScript = associatedPlayer.rrCamera.CameraShake;
                    if (cameraShakeScript != null)
                    {
                        cameraShakeScript.DoShakeSimple(NumberOfCameraShakesPerShot,
                         new Vector3(0.2f, 0.5f, 1.1f),
                         CameraShakeTranslateMultiplier, CameraShakeSpeed);
                    }
                }
            }
        }
    }

    #region New Auto Aim Version
    
    /// <summary>
    /// 4. New Auto Aim Version
    /// </summary>
    protected void AutoAimAndRayTraceFireGrapplingHook()
    {
        RayTraceProjectileWeapon grapplingHook = raytraceProjectileWeapon;
        RRCamera camera = associatedPlayer.rrCamera;

        // The pixel radius is scaled from a 1280-pixel-wide reference to the real camera width.
        // For example, a radius of 40 at a width of 1920 becomes 40 * 1920 / 1280 = 60.
        float autoAimRadius = grapplingHook.autoAimCloseRangePxRadiusStandard * (float)camera.Camera.pixelWidth / 1280f;

        Vector3 grappleDirection;
        Transform targetHit = associatedPlayer.cameraPivot.GetBestEligibleAutoAimTarget((projectileWeapon as RayTraceProjectileWeapon).autoAimMode, autoAimRadius, PlayerCameraPivot.AutoAimTargetType.GRAPPLING_HOOK_TARGET);

        if (targetHit != null)
        {
            grappleDirection = camera.transform.forward;
            // Three tries in order: straight along the camera's forward, then a direct line from
            // the camera to the target, and last an attach to the closest point on the target's
            // bounds, which needs no clear ray.
            if (RayTraceFromPlayerApproxPosition(grappleDirection, targetHit))
            {
                if (AttachTetherViaRayCast(grappleDirection))
                {
                    AttachTetherSounds();
                }
            }
            else
            {
                Vector3 directionToTarget = targetHit.position - camera.transform.position;
                directionToTarget = directionToTarget.normalized;

                if (RayTraceFromPlayerApproxPosition(directionToTarget, targetHit))
                {
                    if (AttachTetherViaRayCast(directionToTarget))
                    {
                        AttachTetherSounds();
                    }
                }
                else if (AttachTetherViaAutoAim(targetHit, directionToTarget))
                {
                    AttachTetherSounds();
                }
            }
        }
        else
        {
            grappleDirection = camera.transform.forward;
            if (RayTraceFromPlayerApproxPosition(grappleDirection, null))
            {
                if (AttachTetherViaRayCast(grappleDirection))
                {
                    AttachTetherSounds();
                }
            }
            else
            {
                CreateRopeOnMissedShot(grappleDirection);
                // A miss uses up a round inside CreateRopeOnMissedShot, and then the miss sound
                // plays.
                RRUtility.ChooseRandomAudioSource(ShootAndMissAudioSources).RRPlay();
            }
        }
    }

    private void AttachTetherSounds()
    {
        RRUtility.ChooseRandomAudioSource(ShootAndAttachStoneAudioSources).RRPlay();
        ReelLineInAudioSource.RRPlay();
    }

    private bool AttachTetherViaAutoAim(Transform targetHit, Vector3 directionToTarget)
    {
        ///Auto Aim Hit
        Vector3 middlePoint;
        Vector3 direction = associatedPlayer.actor.VehicleTransform.position - targetHit.position;
        // This is the point halfway between the target and the vehicle. With the target at (0,0,0)
        // and the vehicle at (10,0,0), it is (5,0,0). The closest point on the collider's bounds
        // to it lies on the side that faces the player.
        middlePoint = (targetHit.position + direction.magnitude * 0.5f * direction.normalized);
        AutoAimHelperScript helper = targetHit.GetComponent<AutoAimHelperScript>();
        if (helper != null)
        {
            // A helper redirects to its real collider's transform, so the collider, substance and
            // rigidbody lookups below use that object instead of the helper.
            targetHit = helper.AssociatedCollider.transform;
        }

        Vector3 point = targetHit.GetComponent<Collider>().ClosestPointOnBounds(middlePoint);

        Manager<ImpactEffectsManager>.Instance.CreateImpactEffect(raytraceProjectileWeapon.bulletRayTraceSubstanceTag, targetHit.GetComponent<TAGSubstance>(), targetHit, point, Quaternion.LookRotation(directionToTarget));

        ApplyProjectileHitForce(directionToTarget, point, targetHit.GetComponent<Rigidbody>());

        DamageObjectThatProjectileHit(targetHit.GetComponent<Collider>());

        bool attached = Tether(targetHit, point, targetHit.GetComponent<Collider>());

        return attached;
    }

    private bool AttachTetherViaRayCast(Vector3 rayCastDirection)
    {
        // rayTraceHitData comes from the ray trace that runs just before. Callers only use this
        // after RayTraceFromPlayerApproxPosition has returned true.
        Transform targetHit = rayTraceHitData.transform;

        Manager<ImpactEffectsManager>.Instance.CreateImpactEffect(raytraceProjectileWeapon.bulletRayTraceSubstanceTag, rayTraceHitData.collider.GetComponent<TAGSubstance>(), targetHit, rayTraceHitData.point, Quaternion.LookRotation(rayTraceHitData.normal));

        ApplyProjectileHitForce(rayCastDirection, rayTraceHitData.point, targetHit.GetComponent<Rigidbody>());

        DamageObjectThatProjectileHit(rayTraceHitData.collider);

        if (targetHit != null)
        {
            bool attached = Tether(targetHit, rayTraceHitData.point, rayTraceHitData.collider);
            return attached;
        }
        return false;
    }

    #endregion

    //while tethered, firing again lets go of the tether and leaves a loose rope behind
    private void CheckForTetherRelease()
    {
        //a tether of an actor controlled over the network is released by its owning client
        if (OnlineMultiplayerController.onlineModeOn == true && associatedPlayer.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
            return;

        if (actorController.Fire.Pressed || actorController.AttackLeft.Pressed || actorController.AttackRight.Pressed)
        {
            CreateLooseRope();
            ReleaseAttachedTether();
        }
    }

    //this function will return true if we were able to tether to something, and false if we failed somehow
    private bool Tether(Transform thingToTetherTo, Vector3 tetherPoint, Collider targetHitCollider)
    {
        //Set a custom crosshair while tethered.
        SetCurrentGUICrosshair(GUICrosshairHitTarget);

        riderAnimScript.SetAimingGunToggle(false);
        grapplingHookTetherMesh.GetComponent<MeshRenderer>().enabled = true;

        //if we're tethering to a dead ragdoll, we want to tether to the associated ragdoll root bone rigidbody, instead of the HP collider they hit
        HPColliderScript hpCol = targetHitCollider.GetComponent<HPColliderScript>();
        ActorHealthTracker actorHpTracker = null;
        
        if (hpCol != null)
        {
            actorHpTracker = hpCol.HealthTracker as ActorHealthTracker;
            // Only dead actors whose DEBUG_IsOptimized is set are redirected to their ragdoll root
            // bone. A living actor keeps the collider that was hit.
            if (actorHpTracker != null && actorHpTracker.isAlive == false && actorHpTracker.AssociatedActor.RiderAttributes.DEBUG_IsOptimized)      // We hit a dead animation-only actor, so we are sure to grab the correct tether point target.
            {
                RagdollController actorRagdoll = actorHpTracker.AssociatedActor.GetRagdoll(false);
                if (actorRagdoll != null)
                    thingToTetherTo = actorRagdoll.ragdollRootBone.transform;
            }
        }
        
        thingCurrentlyTetheredTo = thingToTetherTo;
        rigidbodyOfThingCurrentlyTetheredTo = DetermineRigidbodyOfThingWereTetheredTo(thingToTetherTo);

        // Handle reporting the origin/caller of the grapple effect to online children of that actor.
        if (OnlineMultiplayerController.onlineModeOn == true)
        {
            // Case: the object we hit was not an actor.
            if (this.rigidbodyOfThingCurrentlyTetheredTo == null)
            {
                // A hit with no rigidbody is sent to other clients as a world point, and they draw
                // it with MakeMultiplayerShotHappenThatDidNotHitAPlayerOnOtherClients.
                this.associatedPlayer.actor.myMultiplayerActorControllerScript.CallCmdCallGrapplingHookShotOnOtherClientsThatDidNotHitAPlayer(tetherPoint);
            }
            // Case: the object we hit was a multiplayer actor.
            else
            {
                MultiplayerTriggerBox hitActorTriggerBox = this.rigidbodyOfThingCurrentlyTetheredTo.GetComponent<MultiplayerTriggerBox>();

                if (hitActorTriggerBox != null)
                {
                    // A hit on the local actor is neither reported nor recorded as the tethered
                    // bike.
                    if (hitActorTriggerBox.myPlayer_SyncPositionScript.AssociatedActor != OnlineMultiplayerController.Instance.localActorOnThisComputer)
                    {
                        NetworkInstanceId netIDOfHitObject = hitActorTriggerBox.myPlayer_SyncPositionScript.GetComponent<NetworkIdentity>().netId;

                        this.associatedPlayer.actor.myMultiplayerActorControllerScript.CallCmdCallGrapplingHookShotOnOtherClientsThatHitAPlayer(netIDOfHitObject);

                        this.bikeCurrentlyTetheredTo = hitActorTriggerBox.myPlayer_SyncPositionScript.AssociatedActor.Bike;
                    }
                }

                // Also look for an actor among the parents of the object we hit, unless it is the local actor.
                Transform triggerBoxParent = this.rigidbodyOfThingCurrentlyTetheredTo.transform;
                // This walks up from the rigidbody to the first RRActor. It stops without
                // reporting if that actor is the local one.
                while (triggerBoxParent != null)
                {
                    RRActor hitActor = triggerBoxParent.GetComponent<RRActor>();

                    if (hitActor == null)
                    {
                        triggerBoxParent = triggerBoxParent.parent;
                        continue;
                    }
                    else if (hitActor == OnlineMultiplayerController.Instance.localActorOnThisComputer)
                        break;
                    else
                    {
                        NetworkInstanceId netIDOfHitObject = hitActor.GetComponent<NetworkIdentity>().netId;

                        this.associatedPlayer.actor.myMultiplayerActorControllerScript.CallCmdCallGrapplingHookShotOnOtherClientsThatHitAPlayer(netIDOfHitObject);

                        this.bikeCurrentlyTetheredTo = hitActor.Bike;
                        break;
                    }
                }
            }
        }

        // Stored in the target's local space so that the anchor follows the target as it moves.
        // This must come after the target may have been swapped for the ragdoll root bone above.
        tetheredPointLocalPosition = thingCurrentlyTetheredTo.InverseTransformPoint(tetherPoint);
        currentGrapplingHookState = GrapplingHookState.TETHERED;
        
        // The tether is fully set up first (state TETHERED, target and local point stored) because
        // CreateLooseRope returns at once unless the state is TETHERED and needs the target to
        // place the rope end. Rejecting a living actor this way still uses a round, and the return
        // value is false.
        if (OnlineMultiplayerController.onlineModeOn == false && actorHpTracker != null && actorHpTracker.isAlive == true)      // We never want to tether to a living player in single player mode.
        {
            CreateLooseRope();
            ReleaseAttachedTether();
            return false;
        }

        return true;
    }

    // Determine whether the thing we are tethering to, is a rigidbody of its own. Sometimes we hit a player's ragdoll skeleton bone rigidbody and/or trigger box, and other times we just hit the platform the player is standing on.
    private Rigidbody DetermineRigidbodyOfThingWereTetheredTo(Transform thingWereTetheredTo)
    {
        // A rider part maps to its ragdoll rigidbody first, then to the object's own rigidbody. A
        // null result means only the bike is pulled.
        TAGRiderPart riderPartTag = thingWereTetheredTo.GetComponent<TAGRiderPart>();
        if (riderPartTag != null && riderPartTag.associatedRagdollRigidbody != null)
        {
            PDLogger.Log("Grappling hook attached to " + riderPartTag.associatedRagdollRigidbody.name);
            return riderPartTag.associatedRagdollRigidbody;
        }

        Rigidbody tetheredToThingsRigidbody = thingWereTetheredTo.GetComponent<Rigidbody>();
        if (tetheredToThingsRigidbody != null)
        {
            return tetheredToThingsRigidbody;
        }
        return null;
    }

    private void UpdateMeshTether()
    {
        //move and rotate our tether object
        Vector3 tetherPositionDifference = thingCurrentlyTetheredTo.TransformPoint(tetheredPointLocalPosition) - grapplingHookTetherMesh.position;
        // The mesh points at the anchor, and its Z scale is set to the world distance to it.
        grapplingHookTetherMesh.rotation = Quaternion.LookRotation(tetherPositionDifference.normalized);

        //scale our tether object in the Z axis
        grapplingHookTetherMesh.localScale = new Vector3(grapplingHookTetherMesh.localScale.x, grapplingHookTetherMesh.localScale.y, tetherPositionDifference.magnitude);
    }

    //our tether could be attached to either ourself or another player
    private void ApplyTetheredForce()
    {
        Vector3 ourPosition = associatedPlayer.actor.VehicleTransform.position + tetherStartPointOffsetFromBikeCenter;
        Vector3 tetherPositionDifference = ourPosition - thingCurrentlyTetheredTo.TransformPoint(tetheredPointLocalPosition);
        float tetherDistance = tetherPositionDifference.magnitude;
        // The pull grows linearly with distance and is capped at the maximum. With the defaults of
        // 60 and 60, a tether 30 units long gives 0.5 * 60 = 30, and 60 units or more gives 60.
        float tetherForceAmount = Mathf.Min(tetherDistance / DistanceForMaxTetheredRealInForce, 1f) * MaxTetheredActorReelInForce;

        // Acceleration mode ignores the bike's mass. The minus sign points the pull from the bike
        // toward the anchor, while the tethered body below is pushed the other way, toward the
        // bike, with Force mode, so its mass matters.
        bikeRigidbody.AddForce(-tetherPositionDifference.normalized * tetherForceAmount, ForceMode.Acceleration);

        if (rigidbodyOfThingCurrentlyTetheredTo != null)
        {
            float effectiveTetherForce = Mathf.Min(tetherDistance / DistanceForMaxTetheredRealInForce, 1f) * MaxTetheredOtherObjectReelInForce;
            rigidbodyOfThingCurrentlyTetheredTo.AddForce(tetherPositionDifference.normalized * effectiveTetherForce, ForceMode.Force);
        }
    }

    public override void RRDeactuatePlayerCombatController()
    {
        // The audio and the tether mesh stop here, but currentGrapplingHookState is left as it is.
        ReelLineInAudioSource.Stop();
        grapplingHookTetherMesh.GetComponent<MeshRenderer>().enabled = false;

        base.RRDeactuatePlayerCombatController();
    }

    public void ReleaseAttachedTether()
    {
        // The hook goes straight back to READY_TO_FIRE with no reload wait, so a new shot can be
        // taken on the next Update.
        currentGrapplingHookState = GrapplingHookState.READY_TO_FIRE;

        if (riderAnimScript != null)
        {
            riderAnimScript.SetAimingGunToggle(true);
        }

        ReelLineInAudioSource.Stop();
        DetachGrappleAudioSource.RRPlay();
        grapplingHookTetherMesh.GetComponent<MeshRenderer>().enabled = false;
        

        if (riderAnimScript != null)
        {
            // The standard crosshair is only restored offline or for the actor this computer
            // controls.
            if (OnlineMultiplayerController.onlineModeOn == false || associatedPlayer.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER)
            {
                //Set normal crosshair
                SetCurrentGUICrosshair(GUICrosshairStandard);
            }
        }

        // The references are only cleared online. Offline they stay set, but nothing reads them
        // until the next Tether, because the state is no longer TETHERED.
        if (OnlineMultiplayerController.onlineModeOn == true)
        {
            //Erase the memory of what OTHER non-player object we may have been previously tethering to (i.e. clear multiplayer variables so we don't auto attach.).
            this.multiplayerGrappleToNonRider = false;
            this.rigidbodyOfThingCurrentlyTetheredTo = null;
            this.thingCurrentlyTetheredTo = null;
            this.bikeCurrentlyTetheredTo = null;
        }
    }

    //////----------------------------------New Tether Related Code Below.------------------------------------
    #region New Tethering Behavior
    public void CreateLooseRope()
    {
        if(currentGrapplingHookState != GrapplingHookState.TETHERED)
            return;

        // Online, the release command is sent before the local rope is made, so other clients drop
        // this tether too.
        if (OnlineMultiplayerController.onlineModeOn == true)
        {
            this.associatedPlayer.actor.myMultiplayerActorControllerScript.CallCmdReleaseTether();
        }

        //if I'm tethered to something, this will have the effect of using up a round if you are releasing it.
        DecrementRoundsRemaining();

        if (thingCurrentlyTetheredTo)
        {
            GameObject cosmeticLooseEndpoint = new GameObject();
            cosmeticLooseEndpoint.layer = CosmeticRope.layer;
            cosmeticLooseEndpoint.name = "CurrentCosmeticTether";
            cosmeticLooseEndpoint.transform.position = associatedPlayer.actor.VehicleTransform.position;

            // Only one far endpoint is tracked at a time, and the previous one is destroyed before
            // it is replaced. The near endpoint is not tracked and is left to its own timer.
            if (cosmeticTetherEndpoint)
            {
                Destroy(cosmeticTetherEndpoint);
            }

            cosmeticTetherEndpoint = new GameObject();
            cosmeticTetherEndpoint.name = "currentCosmeticTetherEndPoint";

            if (Manager<RRSceneManager>.Instance)
            {
                cosmeticLooseEndpoint.transform.SetParent(Manager<RRSceneManager>.Instance.DynamicObjectContainer.transform);
                cosmeticTetherEndpoint.transform.SetParent(Manager<RRSceneManager>.Instance.DynamicObjectContainer.transform);
            }
            cosmeticTetherEndpoint.transform.position = thingCurrentlyTetheredTo.TransformPoint(tetheredPointLocalPosition);

            float distanceBetweenHooks = Vector3.Distance(cosmeticTetherEndpoint.transform.position, cosmeticLooseEndpoint.transform.position);
            // maxLinksPerCosmeticRope is a float, so the division keeps fractions. A 35-unit gap
            // gives links 0.5 apart.
            float desiredDistanceBetweenLinks = distanceBetweenHooks / maxLinksPerCosmeticRope;

            // Only one cosmetic rope is kept, so a new rope replaces the old one.
            if (myCosmeticDynamicObjectTether)
            {
                Destroy(myCosmeticDynamicObjectTether.gameObject);
            }
            myCosmeticDynamicObjectTether = QuickRope2.CreateNewRope(cosmeticLooseEndpoint,
                                                                          cosmeticTetherEndpoint,
                                                                          BasicRopeTypes.Junked,
                                                                          desiredDistanceBetweenLinks,
                                                                          RopeColliderType.StandardCapsule,
                                                                          ropeWidth, tetherLinkMass,
                                                                          linkDrag, 20, true, linkBreakForce, cosmeticRopePhysicalMaterial);

            

            ///apply current bike velocity immediately to make the swinging of the rope feel nicer, but never exceed a limit on bike velocity
            if (thingCurrentlyTetheredTo)
            {
                // The direction is kept, but the speed is capped at 50. A bike moving at 80 gives
                // links moving at 50, and a bike at rest gives zero.
                Vector3 clampedNuisanceFreeVelocity = bikeRigidbody.velocity.normalized * Mathf.Min(bikeRigidbody.velocity.magnitude, 50);
                foreach (GameObject segment in myCosmeticDynamicObjectTether.Joints)
                {
                    segment.GetComponent<Rigidbody>().velocity = clampedNuisanceFreeVelocity;
                }
            }

            // Both rope endpoints remove themselves after 5 seconds.
            DestroyAfterTime destroyScript = cosmeticLooseEndpoint.AddComponent<DestroyAfterTime>();
            destroyScript.TimeBeforeDestroy = 5f;

            DestroyAfterTime destroyScript2 = cosmeticTetherEndpoint.AddComponent<DestroyAfterTime>();
            destroyScript2.TimeBeforeDestroy = 5f;
        }
    }

    private void CreateRopeOnMissedShot(Vector3 fireDirection)
    {
        //a missed shot uses up a round too.
        DecrementRoundsRemaining();

        float distanceForMissedHookShotCosmetic = 100f;
        float offsetFromSpaceShip = 1.2f; // We want to escape our bounds though.

        GameObject cosmeticLooseEndpoint = new GameObject();
        cosmeticLooseEndpoint.layer = CosmeticRope.layer;
        cosmeticLooseEndpoint.name = "CurrentCosmeticTether";
        cosmeticLooseEndpoint.transform.position = associatedPlayer.actor.VehicleTransform.position + associatedPlayer.actor.VehicleTransform.up * offsetFromSpaceShip;

        if (cosmeticTetherEndpoint)
        {
            Destroy(cosmeticTetherEndpoint);
        }
        cosmeticTetherEndpoint = new GameObject("currentCosmeticTetherEndPoint");

        if (Manager<RRSceneManager>.Instance != null)
        {
            cosmeticLooseEndpoint.transform.SetParent(Manager<RRSceneManager>.Instance.DynamicObjectContainer.transform);
            cosmeticTetherEndpoint.transform.SetParent(Manager<RRSceneManager>.Instance.DynamicObjectContainer.transform);
        }

        // The far end is placed 100 units out along the fire direction. The near end sits 1.2
        // units above the vehicle, so the link spacing is close to 100 / 70, about 1.43.
        cosmeticTetherEndpoint.transform.position = associatedPlayer.actor.VehicleTransform.position + fireDirection * distanceForMissedHookShotCosmetic;

        float distanceBetweenHooks = Vector3.Distance(cosmeticTetherEndpoint.transform.position, cosmeticLooseEndpoint.transform.position);
        float desiredDistanceBetweenLinks = distanceBetweenHooks / maxLinksPerCosmeticRope;
       

        if (myCosmeticDynamicObjectTether)
        {
            Destroy(myCosmeticDynamicObjectTether.gameObject);
        }

        myCosmeticDynamicObjectTether = QuickRope2.CreateNewRope(cosmeticLooseEndpoint,
                                                                      cosmeticTetherEndpoint,
                                                                      BasicRopeTypes.Junked,
                                                                      desiredDistanceBetweenLinks,
                                                                      RopeColliderType.None,
                                                                      ropeWidth, tetherLinkMass,
                                                                      linkDrag, 20, true, linkBreakForce, cosmeticRopePhysicalMaterial);

        // The missed-shot links take the bike's velocity with no speed cap, unlike the loose rope.
        for (int i = 0; i < myCosmeticDynamicObjectTether.Joints.Count; ++i)
        {
            myCosmeticDynamicObjectTether.Joints[i].GetComponent<Rigidbody>().velocity = bikeRigidbody.velocity;
            if (i != myCosmeticDynamicObjectTether.Joints.Count - 1)    // We don't want the last segment to get pulled up by a different constant force, from what the rest of the object get.
            {
                ConstantForce gravityModifier = myCosmeticDynamicObjectTether.Joints[i].AddComponent<ConstantForce>();
                // This cancels 40% of gravity for each link. With gravity at 9.81 downward, the
                // links fall at about 5.89.
                gravityModifier.force = -Physics.gravity * 0.4f * myCosmeticDynamicObjectTether.Joints[i].GetComponent<Rigidbody>().mass;
            }
        }

        DestroyAfterTime destroyScript = cosmeticLooseEndpoint.AddComponent<DestroyAfterTime>();
        destroyScript.TimeBeforeDestroy = 5f;

        DestroyAfterTime destroyScript2 = cosmeticTetherEndpoint.AddComponent<DestroyAfterTime>();
        destroyScript2.TimeBeforeDestroy = 5f;
    }

    /// <summary>
    /// Reproduces, on the other clients, a tether shot that hit a player.
    /// </summary>
    public void MakeOnlineShotHappenOnOtherClients(Transform playerToTetherToTransform, RRBike playerToTetherToBike)
    {
        //-----------Do the sound stuff-----------
        RRUtility.ChooseRandomAudioSource(ShootAndAttachStoneAudioSources).RRPlay();
        ReelLineInAudioSource.RRPlay();

        //-----------Do the VFX stuff.-----------
        projectileWeapon.MuzzleFlashPrefab.Play();

        //-----------Do the Rider Animation stuff.-----------
        riderAnimScript.SetAimingGunToggle(false);

        //-----------Do basic Tether Mesh stuff.-----------
        grapplingHookTetherMesh.GetComponent<MeshRenderer>().enabled = true;

        //-----------Setup the important stuff-----------
        thingCurrentlyTetheredTo = playerToTetherToTransform;
        bikeCurrentlyTetheredTo = playerToTetherToBike;
        rigidbodyOfThingCurrentlyTetheredTo = DetermineRigidbodyOfThingWereTetheredTo(playerToTetherToTransform);
        // The state is set last, after the target fields, so the TETHERED branches never see a
        // partly set-up tether.
        tetheredPointLocalPosition = playerToTetherToTransform.position - thingCurrentlyTetheredTo.position;


        //-----------Finally, set the state of the gun itself to tether-----------
        currentGrapplingHookState = GrapplingHookState.TETHERED;
    }
    
	public void MakeMultiplayerShotHappenThatDidNotHitAPlayerOnOtherClients(Vector3 hitPoint)
	{
	    //-----------Do the sound stuff-----------
        RRUtility.ChooseRandomAudioSource(ShootAndAttachStoneAudioSources).RRPlay();
        ReelLineInAudioSource.RRPlay();
	    
        //-----------Do the VFX stuff.-----------
        projectileWeapon.MuzzleFlashPrefab.Play();
		
		//-----------Do the Rider Animation stuff.-----------
        riderAnimScript.SetAimingGunToggle(false);
		
		//-----------Do basic Tether Mesh stuff.-----------
		grapplingHookTetherMesh.GetComponent<MeshRenderer>().enabled = true;
		
		//-----------Setup the important stuff-----------
		pointForMultiplayerTether = hitPoint;
		                                                                              
		 //-----------Finally, set the state of the gun itself to tether-----------   
		currentGrapplingHookState = GrapplingHookState.TETHERED;
		// Without this flag, the null thingCurrentlyTetheredTo would make Update and FixedUpdate
		// release the tether on the next frame.
		multiplayerGrappleToNonRider = true;
	}

    /// <summary>
    /// This function is called when a player releases a tether on a client that is not the owner, so said tether can be reset early on the other clients.
    /// </summary>
    public void MultiplayerReleaseTether()
    {
        // This goes through the same path as a local release, including clearing the references
        // when online.
        this.ReleaseAttachedTether();
    }

    /// <summary>
    /// Half of our tether, just the mesh/visual-cue portion of it.
    /// </summary>
    private void MultiplayerUpdateMeshTether()
    {

        //move and rotate our tether object
        Vector3 tetherPositionDifference = pointForMultiplayerTether - grapplingHookTetherMesh.position;
        grapplingHookTetherMesh.rotation = Quaternion.LookRotation(tetherPositionDifference.normalized);

        //scale our tether object in the Z axis
        grapplingHookTetherMesh.localScale = new Vector3(grapplingHookTetherMesh.localScale.x, grapplingHookTetherMesh.localScale.y, tetherPositionDifference.magnitude);
    }

    #endregion
	//----------------------------------End Tether Code--------------------------------------------
}
