/*
 * Moves the bike between its driving rigidbody and a separate crashed rigidbody, puts a
 * knocked-off rider back on the road, and runs the per-physics-step driving logic. A crash hands
 * the bike's velocity and the motorcycle mesh to the crashed body and makes the main body
 * kinematic. The respawn paths undo that through TransitionBackToNonCrashedBikePhysicsModel. The
 * local respawn and the track reset then place the bike with ChooseRespawnPosition, which walks
 * backward along road nodes until one passes clearance, ground and look-ahead tests.
 * BikeFixedUpdateBehavior branches between AI and player control, applies the timed kick impulse,
 * and runs drag and stabilising helpers behind flags. Shared state includes IsKnockedOffBike, the
 * contact lists used for freezing rotation, and the route-node fields on AIBikeController that
 * respawn writes.
 */
using BradaNo.Tools;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

#region NonunityNamespaces
using System.Linq;
#endregion

public partial class RRBike : MonoBehaviour
{

    #region MainMethodsForChangingBikePhysics

    /// <summary>
    /// Coroutine that moves the bike onto the crashed rigidbody, so it runs only through
    /// StartCoroutine. With the delay flag true, the colliders come on 0.3 s after the handover.
    /// Without it, they come on in the same frame.
    /// </summary>
    private IEnumerator TransitionToBikeCrashedPhysicsModel(bool delayBeforeEnablingCrashedColliders)
    {
        UnconstrainRigidbodyRotation();

        bikeOnWorldCollider.enabled = false;

        //Turn crashed bodyPhysics on, which has no width to it
        crashedBikePhysicsModel.isKinematic = false;
        // Velocity and angular velocity are copied before the main Rigidbody is made kinematic
        // below, so the crashed body continues the bike's motion instead of starting from rest.
        crashedBikePhysicsModel.velocity = Rigidbody.velocity;
        crashedBikePhysicsModel.angularVelocity = Rigidbody.angularVelocity;

        crashedBikePhysicsModel.interpolation = RigidbodyInterpolation.Interpolate;



        //Make crashed bikes the parent
        motorcycleMeshTransform.SetParent(crashedBikePhysicsModel.transform);
        // The mesh takes the instantiation point's local pose relative to its new parent.
        // TransitionBackToNonCrashedBikePhysicsModel restores the same pose under bikeTransform.
        motorcycleMeshTransform.localPosition = AssociatedActor.UnchangingElements.motorcyclePrefabInstantiationPoint.localPosition;
        motorcycleMeshTransform.localRotation = AssociatedActor.UnchangingElements.motorcyclePrefabInstantiationPoint.localRotation;


        //Turn on kinematics on main physics body, since it's NOT parented to the motorcycle now.
        Rigidbody.isKinematic = true;

        // Body-collider impact effects are pointed at the crashed rigidbody while the main one is
        // kinematic. TransitionBackToNonCrashedBikePhysicsModel points them back at the main
        // Rigidbody.
        AssociatedActor.RiderAttributes.SetBikeRigidbodyForBodyColliderImpactEffects(crashedBikePhysicsModel);


        //If crashing into another bike, wait to turn colliders on. Otherwise, physics will calculate the bounce before the other bike has been flipped over
        if (delayBeforeEnablingCrashedColliders)
        {
            yield return new WaitForSeconds(0.3f);

            //The bike despawns
            if (crashedBikeColliders == null)
            {
                // The collider array is checked again after the wait. If it became null during the
                // 0.3 s, the coroutine ends without touching it.
                yield break;
            }
        }

        // Every crashed collider is enabled, including when no delay was asked for.
        for (int i = 0; i < crashedBikeColliders.Length; i++)
        {
            crashedBikeColliders[i].enabled = true;
        }
        yield break;
    }


    /// <summary>
    /// Undoes TransitionToBikeCrashedPhysicsModel in roughly reverse order: crashed body off,
    /// reparented and re-zeroed, then the mesh moved back, the main body made dynamic and the world
    /// collider enabled. It expects crashedBikeColliders to be set, because the loop reads its
    /// Length.
    /// </summary>
    private void TransitionBackToNonCrashedBikePhysicsModel()
    {
        UnconstrainRigidbodyRotation();

        // Interpolation is switched off while the crashed body sits unused, matching the crash
        // transition that switches it on.
        crashedBikePhysicsModel.interpolation = RigidbodyInterpolation.None;

        //Turn crashed physics off, which has no width to it
        crashedBikePhysicsModel.isKinematic = true;

        //Turn off crashed colliders
        for (int i = 0; i < crashedBikeColliders.Length; i++)
        {
            crashedBikeColliders[i].enabled = false;
        }

        //Move physics bike back to be child of regular bike
        crashedBikePhysicsModel.transform.parent = transform;
        // The crashed body is re-zeroed under this transform, so the next crash starts from the
        // bike's pose at that moment.
        crashedBikePhysicsModel.transform.localPosition = Vector3.zero;
        crashedBikePhysicsModel.transform.localRotation = Quaternion.identity;

        //Move motorcycle back to be child of bike. Reset local position & rotation
        motorcycleMeshTransform.parent = bikeTransform;
        motorcycleMeshTransform.localPosition = AssociatedActor.UnchangingElements.motorcyclePrefabInstantiationPoint.localPosition;
        motorcycleMeshTransform.localRotation = AssociatedActor.UnchangingElements.motorcyclePrefabInstantiationPoint.localRotation;

        //Turn off kinematics on main physics body
        Rigidbody.isKinematic = false;

        //Turn on world collider
        bikeOnWorldCollider.enabled = true;
        AssociatedActor.RiderAttributes.SetBikeRigidbodyForBodyColliderImpactEffects(Rigidbody);
        // The custom centre of mass is reapplied last, once the main body is dynamic again.
        SetCenterOfMassToCustomLocation();
    }


    /// <summary>
    /// Acts only when the current weapon carries a PlayerGrapplingHookCombatController. In that
    /// case it creates a loose rope first and then releases the tether. With no weapon, or any
    /// other weapon, nothing happens.
    /// </summary>
    private void DetachGrapplingHookOnCrash()
    {
        WeaponBase weapon = AssociatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;

        if (weapon != null)
        {
            PlayerGrapplingHookCombatController grapplingHook = weapon.GetComponent<PlayerGrapplingHookCombatController>();

            if (grapplingHook != null)
            {
                grapplingHook.CreateLooseRope();
                grapplingHook.ReleaseAttachedTether();
            }
        }
    }


    /// <summary>
    /// Removes this bike from every actuated actor's contact list. Example: if bike A's list holds
    /// only us, removing us empties it and A's rotation is unconstrained. If A's list also holds
    /// bike B, A is left as it was.
    /// </summary>
    private void UnfreezeAnyBikesTouchingUs()
    {
        // Our own contact list is emptied outright, so this bike no longer counts as touching
        // anyone.
        bikeTransformsWeAreCurrentlyCollidingWith.Clear();
        UnconstrainRigidbodyRotation();

        for (int i = 0; i < RRActor.AllActuated.Count; i++)
        {
            RRActor rrActor = RRActor.AllActuated[i];
            List<Transform> bikeTransformsWeAreCrashingIntoList = rrActor.Bike.bikeTransformsWeAreCurrentlyCollidingWith;

            if (bikeTransformsWeAreCrashingIntoList.Count > 0)
            {
                // Remove returns false when our transform is not in that list, so bikes that were
                // not touching us are skipped.
                if (bikeTransformsWeAreCrashingIntoList.Remove(transform))
                {
                    if (bikeTransformsWeAreCrashingIntoList.Count <= 0)
                    {
                        rrActor.Bike.UnconstrainRigidbodyRotation();
                    }
                }
            }
        }
    }


    #endregion



    /// <summary>
    /// Coroutine that pushes the crashed body after the rider is shot. It first tips the body
    /// sideways, then waits whole fixed steps until TimeAfterShotToKnockBikeBackwards has passed,
    /// then gives a second push upward.
    /// </summary>
    private IEnumerator ApplyBikeFallDownWhenActorShotForce()
    {
        float momentShot = Time.time;
        // Integer Random.Range excludes its upper bound, so it returns -1, 0, 1 or 2. The bike
        // falls right on 1 or 2, which is half the time.
        bool fallToTheRight = (UnityEngine.Random.Range(-1, 3)) > 0;

        Transform crashedBikeTransform = crashedBikePhysicsModel.transform;
        if (fallToTheRight)
        {
            // VelocityChange ignores mass. MinCrashInFrontRaytraceDistance serves as the size of
            // the sideways velocity change. It is applied at tipBikeOverForceApplyPoint, so the
            // push also tips the body.
            crashedBikePhysicsModel.AddForceAtPosition(crashedBikeTransform.right * MinCrashInFrontRaytraceDistance, tipBikeOverForceApplyPoint.position, ForceMode.VelocityChange);
        }
        else
        {
            crashedBikePhysicsModel.AddForceAtPosition(-crashedBikeTransform.right * MinCrashInFrontRaytraceDistance, tipBikeOverForceApplyPoint.position, ForceMode.VelocityChange);
        }

        // Yielding WaitForFixedUpdate keeps the time check in step with physics. The loop ends
        // once TimeAfterShotToKnockBikeBackwards seconds have passed since momentShot.
        while (Time.time < momentShot + TimeAfterShotToKnockBikeBackwards)
        {
            yield return new WaitForFixedUpdate();
        }
        // The second push of 4.2 uses this object's up axis, not the crashed body's, and acts at
        // shotOffBikeForceApplyPoint.
        crashedBikePhysicsModel.AddForceAtPosition(transform.up * 4.2f, shotOffBikeForceApplyPoint.position, ForceMode.VelocityChange);
    }


    /// <summary>
    /// Sets the main Rigidbody's centre of mass from CenterOfMassNotCrashed's local position. It
    /// then resets the inertia tensor so the tensor is recalculated from the colliders for the new
    /// centre.
    /// </summary>
    public void SetCenterOfMassToCustomLocation()
    {
        Rigidbody.centerOfMass = CenterOfMassNotCrashed.localPosition;
        Rigidbody.ResetInertiaTensor();
    }


    /// <summary>
    /// Set true only around the DamageDealtAttempt call in both PutThisBikerBackOnTheTrack
    /// overloads and cleared right after, so it reads true only while that reset damage is being
    /// dealt.
    /// </summary>
    public bool PuttingThisRiderBackOnThePath { get; private set; }
    /// <summary>
    /// Local respawn after a knock-off. Online, calls not sent from the server return early at the
    /// start or end of a race, and for bikes controlled over the network or by online AI. Online
    /// respawns grant nitro and invincibility before the alive check, so a dead rider still
    /// receives them while the rest is skipped.
    /// </summary>
    public void AttemptRespawnAfterKnockedOffBike(bool sentFromServer = false)
    {
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (!sentFromServer)
            {
                if (OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.END_OF_RACE ||
                OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.START_OF_RACE ||
                AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK || AssociatedActor.IsOnlineAI)
                {
                    return;
                }
            }

            // The nitro reward grows with race position. Position 0 gives lastPosition 1, so
            // 1*5+10 = 15. Position 2 gives 3*5+10 = 25. Position 4 gives 5*5+10 = 35. Position 5
            // would give 40, which is capped to 35.
            ObscuredInt lastPosition = AssociatedActor.myMultiplayerActorControllerScript.syncRacePosition + 1;
            const int overallIncrement = 5;
            const int maxIncrement = 35;
            const int minIncrement = 10;

            ObscuredInt newNitro = (lastPosition * overallIncrement) + (minIncrement);
            if (newNitro > maxIncrement)
            {
                newNitro = maxIncrement;
            }
            AssociatedActor.AssociatedPlayer.stats.AddToNitro(newNitro);
            AssociatedActor.myMultiplayerActorControllerScript.MakePlayerInvincibleAfterRespawn();

        }

        // Everything below, including the move, is skipped when the rider is not alive.
        if (AssociatedActor.HealthTracker.isAlive)
        {
            IsKnockedOffBike = false;
            inShortcutTriggerBoxCount = 0;


            //Clear out damagingActorStack for bike on bike colliders after respawning:
            bikeOnBikeCollider.ToggleBikeOnBikeColliderBecauseKnockedOffBikeOrRespawned(true);

            // If a ragdoll is returned, it is switched off and released before the rider animation
            // respawns.
            RagdollController ragdollController = AssociatedActor.GetRagdoll(false);
            if (ragdollController != null)
            {
                ragdollController.ToggleRagdoll(false, 0.0f);
                AssociatedActor.ReleaseRagdoll();
            }

            AssociatedActor.RiderAnim.Respawn();

            // The physics model is restored before ChooseRespawnPosition runs. That method
            // measures the gap between VehicleTransform and motorcyclePrefabInstantiationPoint
            // from the transforms as they stand, so the mesh is already back under bikeTransform
            // when it measures.
            TransitionBackToNonCrashedBikePhysicsModel();

            Quaternion rotation;
            // With useCurrentPosition left false, the search starts from
            // locationWhenKnockedOffBike rather than from where the bike now lies.
            Vector3 position = ChooseRespawnPosition(out rotation);

            // Non-player bikes that are not online AI get the respawn smoke move. The else branch
            // can only be reached by the player, whose crosshair and crash fade are reset instead.
            // Online AI takes neither branch.
            if (!AssociatedActor.IsPlayer && !AssociatedActor.IsOnlineAI)
            {
                AssociatedActor.MoveAndPlayRespawnSmoke(position, rotation);
            }
            else if (!AssociatedActor.IsOnlineAI)
            {
                AssociatedActor.AssociatedPlayer.rrHUD.ToggleWeaponCrosshair(AssociatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected);
                AssociatedActor.AssociatedPlayer.rrHUD.ToggleFadeToBlackOnCrash(false);
            }
            if (AssociatedActor.IsPlayer)
            {
                AssociatedActor.AssociatedPlayer.cameraPivot.ActorRespawned();
                AssociatedActor.AssociatedPlayer.rrHUD.ToggleRearviewMirror(SavedDataManager.Settings.rearView);
            }

            {
                WeaponSelector wSelector = AssociatedActor.UnchangingElements.myWeaponSelectScript;

                if (wSelector.currentWeaponSelected != null)
                {
                    // A held weapon is put back into the right hand as a kinematic object.
                    wSelector.MakePhysicalWeaponKinematicAndPutInRightHand();
                }
            }




            // Velocities are zeroed before the pose is set, so no leftover motion carries through
            // the teleport.
            Rigidbody.velocity = Vector3.zero;
            Rigidbody.angularVelocity = Vector3.zero;
            bikeTransform.position = position;
            bikeTransform.rotation = rotation;
            // Motor torque is cleared on both wheels, so the bike starts the next step without
            // drive.
            wheelColliderFront.motorTorque = 0.0f;
            wheelColliderRear.motorTorque = 0.0f;

            // Only non-player-controlled bikes holding a bullet weapon get a firing hold. The cast
            // yields null for other AICombatControllerBase kinds, and then the call is skipped.
            if (!AssociatedActor.IsPlayerControlled && AssociatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected != null && AssociatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.weaponDamageType == WeaponBase.WeaponDamageType.Bullets)
            {
                AIProjectileWeaponCombatController projectileWeaponCombatController = AssociatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected.GetComponent<AICombatControllerBase>() as AIProjectileWeaponCombatController;
                if (projectileWeaponCombatController != null)
                {
                    projectileWeaponCombatController.StopEnemyFromFiringRightAfterSpawning();
                }
            }

            if (OnlineMultiplayerController.onlineModeOn)
            {
                // Online, the chosen pose is sent on through the multiplayer controller's command
                // call.
                AssociatedActor.myMultiplayerActorControllerScript.CallCmdClientRespawnAfterKnockedOffBike(position, rotation);
            }
        }
    }

    /// <summary>
    /// Network-side respawn to a pose chosen elsewhere. A dead rider is revived first. It expects
    /// OnlineMultiplayerController.Instance and the multiplayer controller script to exist. The
    /// pose is applied only outside START_OF_RACE, while the weapon is re-synced in every case.
    /// isFakeClientDeath skips only the invincibility.
    /// </summary>
    public void ClientRespawnAfterKnockedOffBike(Vector3 newPosition, Quaternion newRotation, bool isFakeClientDeath = false)
    {
        if (!AssociatedActor.HealthTracker.isAlive)
        {
            AssociatedActor.HealthTracker.GetComponent<PlayerHealthTracker>().OnlineMultiplayerRevivePlayer(false);
        }


        IsKnockedOffBike = false;
        inShortcutTriggerBoxCount = 0;

        //Clear out damagingActorStack for bike on bike colliders after respawning:
        bikeOnBikeCollider.ToggleBikeOnBikeColliderBecauseKnockedOffBikeOrRespawned(true);


        RagdollController ragdollController = AssociatedActor.GetRagdoll(false);
        if (ragdollController != null)
        {
            ragdollController.ToggleRagdoll(false, 0.0f);
            AssociatedActor.ReleaseRagdoll();
        }


        AssociatedActor.RiderAnim.Respawn();

        TransitionBackToNonCrashedBikePhysicsModel();

        if (OnlineMultiplayerController.Instance.currentMode != OnlineMultiplayerController.CurrentMode.START_OF_RACE)
        {
            Rigidbody.velocity = Vector3.zero;
            Rigidbody.angularVelocity = Vector3.zero;
            bikeTransform.position = newPosition;
            bikeTransform.rotation = newRotation;

            // The sync script's stored position and the trigger-box rigidbody are moved as well,
            // so they match the teleported bike rather than the spot before the respawn.
            AssociatedActor.myMultiplayerActorControllerScript.myPlayer_SyncPositionScript.NetworksyncPosition = newPosition;

            wheelColliderFront.motorTorque = 0.0f;
            wheelColliderRear.motorTorque = 0.0f;

            if (AssociatedActor.myMultiplayerActorControllerScript.myPlayer_SyncPositionScript.enemyBikePositionTriggerBoxRigidbody != null)
            {
                AssociatedActor.myMultiplayerActorControllerScript.myPlayer_SyncPositionScript.enemyBikePositionTriggerBoxRigidbody.position = newPosition;
            }

            if (!isFakeClientDeath)
            {
                AssociatedActor.myMultiplayerActorControllerScript.MakePlayerInvincibleAfterRespawn();
            }
        }

        AssociatedActor.myMultiplayerActorControllerScript.SyncWeapon_client(AssociatedActor.myMultiplayerActorControllerScript.syncMyWeapon);
    }


    /// <summary>
    /// Track reset. With dealDamage, it deals up to 10 damage, but it never takes health below the
    /// HitByExplosionSpinTorque value. It then reapplies the riding physics and re-places the bike
    /// from its current position if the rider is alive.
    /// </summary>
    public void PutThisBikerBackOnTheTrack(bool dealDamage)
    {

        if (dealDamage)
        {
            float damageAmount = 10.0f;
            float spinTorque = HitByExplosionSpinTorque;

            float currentHealth = AssociatedActor.HealthTracker.CurrentHealth;

            PuttingThisRiderBackOnThePath = true;
            // Example with a threshold of 20. Health 25: 25-10 = 15 is below 20, so damage becomes
            // 5 and health ends at 20. Health 15: max(-5, 0) = 0, so no damage is dealt. Health 50
            // keeps the full 10.
            if (currentHealth - damageAmount < spinTorque)
            {
                damageAmount = Math.Max(currentHealth - spinTorque, 0.0f);
            }
            AssociatedActor.HealthTracker.DamageDealtAttempt(damageAmount, null, null, null);
            PuttingThisRiderBackOnThePath = false;

        }

        // Physics and placement are skipped when the rider is not alive after the damage.
        if (AssociatedActor.HealthTracker.isAlive)
        {
            TransitionBackToNonCrashedBikePhysicsModel();

            Rigidbody.velocity = Vector3.zero;
            Rigidbody.angularVelocity = Vector3.zero;
            Quaternion rotation;
            // Passing true makes the node search start from the bike's current position.
            bikeTransform.position = ChooseRespawnPosition(out rotation, true);
            bikeTransform.rotation = rotation;

        }


        // Route nodes are refreshed with the Extended radius even when the rider was not moved.
        AIBikeController.DetermineRoadNodesInFrontAndBehindActor(AIBikeController.SearchRadius.Extended);
        AIBikeController.DetermineRoadNodesInFrontAndBehindActorAltPath(AIBikeController.SearchRadius.Extended);


    }


    /// <summary>
    /// Same as the overload above, except that the node search starts from customPos instead of the
    /// bike's position.
    /// </summary>
    public void PutThisBikerBackOnTheTrack(bool dealDamage, Vector3 customPos)
    {
        if (dealDamage)
        {
            float damageAmount = 10.0f;
            float spinTorque = HitByExplosionSpinTorque;

            float currentHealth = AssociatedActor.HealthTracker.CurrentHealth;

            PuttingThisRiderBackOnThePath = true;
            if (currentHealth - damageAmount < spinTorque)
            {
                damageAmount = Math.Max(currentHealth - spinTorque, 0.0f);
            }
            AssociatedActor.HealthTracker.DamageDealtAttempt(damageAmount, null, null, null);
            PuttingThisRiderBackOnThePath = false;

        }

        if (AssociatedActor.HealthTracker.isAlive)
        {
            TransitionBackToNonCrashedBikePhysicsModel();

            Rigidbody.velocity = Vector3.zero;
            Rigidbody.angularVelocity = Vector3.zero;
            Quaternion rotation;
            bikeTransform.position = ChooseRespawnPosition(out rotation, customPos, true);
            bikeTransform.rotation = rotation;

        }


        AIBikeController.DetermineRoadNodesInFrontAndBehindActor(AIBikeController.SearchRadius.Extended);
        AIBikeController.DetermineRoadNodesInFrontAndBehindActorAltPath(AIBikeController.SearchRadius.Extended);
    }


    /// <summary>
    /// Puts the rider back on the bike where it stands. There is no position change, no velocity
    /// reset and no network call, and it runs whether or not the rider is alive.
    /// </summary>
    public void RespawnIfKnockedOffBikeBeforeSceneTransition()
    {
        Debug.Log("Ended race knocked off bike - respawning on bike before scene transition");
        IsKnockedOffBike = false;
        inShortcutTriggerBoxCount = 0;


        //Clear out damagingActorStack for bike on bike colliders after respawning:
        bikeOnBikeCollider.ToggleBikeOnBikeColliderBecauseKnockedOffBikeOrRespawned(true);


        RagdollController ragdollController = AssociatedActor.GetRagdoll(false);
        if (ragdollController != null)
        {
            ragdollController.ToggleRagdoll(false, 0.0f);
            AssociatedActor.ReleaseRagdoll();
        }

        AssociatedActor.RiderAnim.Respawn();

        TransitionBackToNonCrashedBikePhysicsModel();

        if (AssociatedActor.IsPlayer)
        {
            AssociatedActor.AssociatedPlayer.cameraPivot.ActorRespawned();
            AssociatedActor.AssociatedPlayer.rrHUD.ToggleRearviewMirror(SavedDataManager.Settings.rearView);
        }
        if (AssociatedActor.IsPlayer) { AssociatedActor.AssociatedPlayer.rrHUD.ToggleWeaponCrosshair(AssociatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected); }
    }


    /// <summary>
    /// Checks if any non-child transforms are within 8 units of the provided position.
    /// </summary>
    private bool DoesPositionOverlapAVehicleOrBike(Vector3 pos, Transform ignoredTransform)
    {
        // Any collider on the spawn-blocking mask inside the 8-unit sphere counts, except those
        // under ignoredTransform. IsChildOf is also true for the transform itself, so the bike
        // never blocks its own spawn.
        LayerMask layerMask = Manager<RROverseer>.Instance.GeneralData.SpawnBlockingLayerMask;
        Collider[] colliderArray = Physics.OverlapSphere(pos, 8.0f, layerMask);

        bool isAnySpaceOccupied = false;
        for (int i = 0; i < colliderArray.Length; i++)
        {
            if (!colliderArray[i].transform.IsChildOf(ignoredTransform))
            {
                isAnySpaceOccupied = true;
                break;
            }
        }

        return isAnySpaceOccupied;
    }

    /// <summary>
    /// Choose Respawn Position.
    /// </summary>
    /// <param name="rotation">The new Rotation we should use</param>
    /// <param name="useCurrentPosition">When true, we should respawn from where we're currently at. When false, we respawn from actor's death location.</param>
    private Vector3 ChooseRespawnPosition(out Quaternion rotation, bool useCurrentPosition = false)
    {
        // Picks the search origin: the bike's current position, or the spot where it was knocked
        // off.
        return ChooseRespawnPosition(out rotation, useCurrentPosition ? bikeTransform.position : locationWhenKnockedOffBike, useCurrentPosition);
    }


    /// <summary>
    /// Choose Respawn Position.
    /// </summary>
    /// <param name="rotation">The new Rotation we should use</param>
    /// <param name="respawnFromHere">The location to use when choosing the new position</param>
    /// <param name="useCurrentPosition">When true, we should respawn from where we're currently at. When false, we respawn from actor's death location.</param>
    private Vector3 ChooseRespawnPosition(out Quaternion rotation, Vector3 respawnFromHere, bool useCurrentPosition = false)
    {
        // Online uses the multiplayer road data and offline uses the AI controller's road. The
        // same search runs on either.
        RoadData roadData;
        RoadNode[] nodeList;
        if (OnlineMultiplayerController.onlineModeOn)
        {
            roadData = OnlineMultiplayerController.Instance.roadData;
            nodeList = OnlineMultiplayerController.Instance.roadData.nodes;
        }
        else
        {
            roadData = AIBikeController.roadData;
            nodeList = AIBikeController.roadData.nodes;
        }

        // An empty node list returns DEBUG_ResetPosition with identity rotation and skips the
        // rest.
        if (nodeList.Length == 0)
        {
            rotation = Quaternion.identity;
            return DEBUG_ResetPosition;
        }

        Vector3 deathLocation = respawnFromHere;
        int lowerBound = 0;
        int upperBound = roadData.nodes.Length - 1;
        // The closest node is searched across the whole list, from index 0 to the last.
        int closestIndex = RRUtility.FindClosestRoadNode(deathLocation, roadData.nodes, lowerBound, upperBound);

        //don't select too small or too large of index
        int minMaxIndexDistance = 50;
        // The index is clamped into [50, Length-50]. Example with 500 nodes: a closest index of 10
        // becomes 50, and 480 becomes 450.
        if (closestIndex < minMaxIndexDistance)
        {
            closestIndex = minMaxIndexDistance;
        }
        else if (closestIndex > roadData.nodes.Length - minMaxIndexDistance)
        {
            closestIndex = roadData.nodes.Length - minMaxIndexDistance;
        }

        RoadNode roadNode = nodeList[closestIndex];

        //NOTE: in rare situations, the rollback timestamp overlaps onto another path than we respawned onto.
        //For instance, respawning offroad can sometimes select a respawn location they we believe is ON road.
        if (!aiPhysicsOverride)
        {
            RoadData mainRoadData;
            if (OnlineMultiplayerController.onlineModeOn)
            {
                mainRoadData = OnlineMultiplayerController.Instance.roadData;
            }
            else
            {
                mainRoadData = Manager<RRSceneManager>.Instance.mainRoad;
            }

            //Find closest road node for main road
            {
                upperBound = mainRoadData.nodes.Length - 1;
                closestIndex = RRUtility.FindClosestRoadNode(deathLocation, mainRoadData.nodes, lowerBound, upperBound);

                //don't select too small or too large of index
                if (closestIndex < minMaxIndexDistance)
                {
                    closestIndex = minMaxIndexDistance;
                }
                else if (closestIndex > mainRoadData.nodes.Length - minMaxIndexDistance)
                {
                    closestIndex = mainRoadData.nodes.Length - minMaxIndexDistance;
                }
            }
            RoadNode mainRoadNode = mainRoadData.nodes[closestIndex];

            // Squared distances keep the same ordering as real distances, so the comparison needs
            // no square root.
            float mainRoadSqrDistance = (mainRoadNode.position - deathLocation).sqrMagnitude;
            float currentRoadSqrDistance = (roadNode.position - deathLocation).sqrMagnitude;


            //If the main road is closer than our current road, change roadNode to main road node
            if (mainRoadSqrDistance < currentRoadSqrDistance)
            {
                // roadData and nodeList switch along with the node, so the backward walk and the
                // look-ahead both run on the main road.
                roadNode = mainRoadNode;
                roadData = mainRoadData;
                nodeList = mainRoadData.nodes;
            }
        }



        // The mask is 1 shifted by the road layer number, so the raycasts hit only that layer.
        LayerMask roadLayer = (LayerMask)(1 << Manager<RROverseer>.Instance.GeneralData.RoadLayer);
        bool validNodeFound = false;
        // The walk starts at roadNode.index and treats each node's index as its position in
        // nodeList.
        int roadIndex = roadNode.index;
        // Each pass tests one candidate and then steps one node back. A continue inside a do-while
        // jumps to the --roadIndex condition, so every rejection moves to the previous node until
        // index 0 has been tried.
        do
        {
            roadNode = nodeList[roadIndex];

            // A candidate is rejected if another vehicle or bike collider lies within 8 units of
            // the node.
            if (DoesPositionOverlapAVehicleOrBike(roadNode.position, bikeTransform))
            {
                continue;
            }

            // Three downward rays start 3 units above the node, one direction vector ahead of it
            // and one behind it. Each reaches 6 units, so road must lie within 3 units below the
            // node at all three points.
            Vector3 respawnPosition = roadNode.position + Vector3.up * 3.0f;

            RaycastHit hit;
            if (!Physics.Raycast(respawnPosition, Vector3.down, out hit, 6.0f, roadLayer))
            { continue; }
            if (!Physics.Raycast(respawnPosition + roadNode.direction, Vector3.down, out hit, 6.0f, roadLayer))
            { continue; }
            if (!Physics.Raycast(respawnPosition - roadNode.direction, Vector3.down, out hit, 6.0f, roadLayer))
            { continue; }


            // hit now holds the last raycast, the one behind the node, and that point is what each
            // NoSpawnZone box is tested against.
            var spawnZones = NoSpawnZone.AllInstances;
            bool isInNoSpawnZone = false;
            for (int i = 0; i < spawnZones.Count; ++i)
            {
                if (spawnZones[i].BoxCollider.bounds.Contains(hit.point))
                {
                    isInNoSpawnZone = true;
                    break;
                }
            }
            if (isInNoSpawnZone)
            {
                continue;
            }

            // The look-ahead is 28 nodes offline with one player, 32 offline with more, and 34
            // online. It is clamped to the last index.
            int forwardBoundary;
            if(!OnlineMultiplayerController.onlineModeOn)
            {
                if (RRGameMode.Current.Players.Count == 1)
                {
                    forwardBoundary = roadNode.index + 28;
                }
                else
                {
                    forwardBoundary = roadNode.index + 32;
                }
            }
            else
            {
                forwardBoundary = roadNode.index + 34;
            }
            forwardBoundary = Mathf.Clamp(forwardBoundary, 0, roadData.nodes.Length - 1);
            bool wereWeOn = false;
            // Example: node 100, offline with one player, checks nodes 101 to 127. If any of them
            // has no road within the ray, wereWeOn is set and the candidate is rejected.
            for(int i = roadNode.index + 1; i < forwardBoundary; i++)
            {
                
                RoadNode forwardNode = roadData.nodes[i];
               

                RaycastHit forwardHit;
                Vector3 forwardRespawnPosition = forwardNode.position + (Vector3.up * 3.0f);
                if (!Physics.Raycast(forwardRespawnPosition, Vector3.down, out forwardHit, 6.0f, roadLayer))
                {
                    wereWeOn = true;
                    break;
                }
            }

            if (!wereWeOn)
            {
                validNodeFound = true;
                break;
            }
        }
        while (--roadIndex >= 0);

        // If no node passes, it falls back to nodeList[1] with a warning. closestIndex in the
        // message is the clamped search index.
        if (!validNodeFound)
        {
            Debug.LogWarning("Unable to find a valid spawn position." + AssociatedActor.name + " " + closestIndex + " " + roadData.roadName);
            roadNode = nodeList[1];
        }

        // The last node is stepped back one so that nextNode below exists.
        if (roadNode.index == nodeList.Length - 1)
        {
            roadNode = nodeList[roadNode.index - 1];
        }

        // The chosen node and its successor become the behind and front route nodes on
        // AIBikeController.
        RoadNode nextNode = nodeList[roadNode.index + 1];
        AIBikeController.roadNodeBehindBikeRouteRiderWillTake = roadNode.position;
        AIBikeController.roadNodeBehindBikeIndexRouteRiderWillTake = roadNode.index;
        AIBikeController.roadNodeInFrontOfBikeRouteRiderWillTake = nextNode.position;
        AIBikeController.roadNodeInFrontOfBikeIndexRouteRiderWillTake = nextNode.index;
        // Offline missions that may use alternate routes rerun the full node search.
        // AlwaysUseMainRoute missions, and all online riders, set the road position directly from
        // the pair.
        if (!OnlineMultiplayerController.onlineModeOn)
        {
            if (RRGameMode.Current.CurrentMission.AlternateRouteUse != RRMission.AltRouteUseType.AlwaysUseMainRoute)
            {
                AIBikeController.DetermineRoadNodesInFrontAndBehindActor(AIBikeController.SearchRadius.All);
            }
            else
            {
                AssociatedActor.RoadPosition.SetNodes(nextNode.index, roadNode.index);
            }
        }
        else
        {
            AssociatedActor.RoadPosition.SetNodes(nextNode.index, roadNode.index);
        }

        Vector3 respawnDirection = roadNode.direction;
        // Online riders who have finished the race face against the road direction.
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (AssociatedActor.myMultiplayerActorControllerScript.syncFinishedRace)
            {
                respawnDirection *= -1;
            }
        }

        rotation = Quaternion.LookRotation(respawnDirection);
        Vector3 newPos = roadNode.position;
        // The node position is offset by the current gap between VehicleTransform and the
        // instantiation point's world position.
        newPos += AssociatedActor.VehicleTransform.position - AssociatedActor.UnchangingElements.motorcyclePrefabInstantiationPoint.position;

        return newPos;
    }



    /// <summary>
    /// Pulls this bike along or back relative to the nearest player or ally bike. It does nothing
    /// under nitro, brake or reverse input, when the target is far, below a speed threshold, when
    /// the target is a teammate online, or when the target is on nitro.
    /// </summary>
    private void MagnetingPlayerAttraction()
    {
        if (IsNitroOn || ActorController.Brake.Value > 0.0f || ActorController.Reverse.Value > 0.0f) { return; }

        // 3600 is 60 squared, so nothing happens beyond 60 units. The 625 used below is 25 units.
        if (nearestPlayerOrAllySqrDistance > 3600.0f) { return; }

        // MaxLeanInputPerFrame_TrailerBuild here serves as the minimum forward speed for both
        // bikes and as the size of the speed-matching term.
        if(ForwardSpeed < MaxLeanInputPerFrame_TrailerBuild)
        {
            return;
        }


        if (nearestPlayerBikeScript != null)
        {
            RRBike nearestPlayerBike = nearestPlayerBikeScript;

            if(OnlineMultiplayerController.onlineModeOn && (AssociatedActor.myMultiplayerActorControllerScript.myTeam == nearestPlayerBike.AssociatedActor.myMultiplayerActorControllerScript.myTeam))
            {
                return;
            }


            if (nearestPlayerBike.IsNitroOn) { return; }

            Vector3 bikeAttractionForDirection = Vector3.zero;

            float nearestPlayerBikeForwardSpeed = nearestPlayerBike.ForwardSpeed;

            if (OnlineMultiplayerController.onlineModeOn)
            {
                // Online, the target's speed is the magnitude of its trigger-box rigidbody's
                // velocity, which counts every direction, not only forward.
                nearestPlayerBikeForwardSpeed = nearestPlayerBike.AssociatedActor.myMultiplayerActorControllerScript.myPlayer_SyncPositionScript.enemyBikePositionTriggerBoxRigidbody.velocity.magnitude;
            }


            // Example from behind: the target moves at 20 and we move at 22, which is above
            // 1.05×20 = 21, within 25 units. Our forward times the threshold is subtracted, easing
            // us back. When in front and below 0.95× the target's speed, that term is added
            // instead.
            if (!isInFrontOfPlayer)
            {
                bikeAttractionForDirection = nearestPlayerBikeScript.bikeTransformForward * BlackHoleAttractionMultiplier;
                if (nearestPlayerBikeForwardSpeed > MaxLeanInputPerFrame_TrailerBuild && ForwardSpeed > nearestPlayerBikeForwardSpeed * 1.05f && nearestPlayerOrAllySqrDistance < 625.0f)
                {
                    bikeAttractionForDirection -= bikeTransformForward * MaxLeanInputPerFrame_TrailerBuild;
                }
            }
            else
            {
                bikeAttractionForDirection = -nearestPlayerBikeScript.bikeTransformForward * BlackHoleAttractionMultiplier;
                if (nearestPlayerBikeForwardSpeed > MaxLeanInputPerFrame_TrailerBuild && ForwardSpeed < nearestPlayerBikeForwardSpeed * 0.95f && nearestPlayerOrAllySqrDistance < 625.0f)
                {
                    bikeAttractionForDirection += bikeTransformForward * MaxLeanInputPerFrame_TrailerBuild;
                }
            }
            // The vertical part is dropped, and Acceleration mode ignores mass.
            bikeAttractionForDirection.y = 0.0f;
            Rigidbody.AddForce(bikeAttractionForDirection, ForceMode.Acceleration);
        }
    }




    #region MainBikePhysics



    /// <summary>
    /// Per-physics-step driver. Players have their rigidbody constraints cleared here each step.
    /// Wheel ground state is sampled before anything else. While kicked, both the AI and player
    /// branches return early, which skips drag and the stabilisers.
    /// </summary>
    private void BikeFixedUpdateBehavior()
    {
        if (AssociatedActor.IsPlayer && Rigidbody.constraints != RigidbodyConstraints.None)
        {
            Rigidbody.constraints = RigidbodyConstraints.None;
        }

        localVelocity = bikeTransform.InverseTransformDirection(Rigidbody.velocity);
        ForwardSpeed = localVelocity.z;

        AnalyzeGroundUnderWheelCollider(ref frontWheelHitCollisionData, wheelColliderFront, ref frontWheelState);
        AnalyzeGroundUnderWheelCollider(ref rearWheelHitCollisionData, wheelColliderRear, ref rearWheelState);
        
        // The flag flips on every call, so it alternates across fixed steps. The wheel analysis
        // above runs before the flip.
        onlyUpdateGroundUnderWheelColliderEveryOtherFixedUpdate = !onlyUpdateGroundUnderWheelColliderEveryOtherFixedUpdate;

#region MainFixedUpdate
        if (!IsKnockedOffBike)
        {
            KeepTrackOfBikeInAir();

            if (aiPhysicsOverride)
            {
                if (IsBeingKicked)
                {
                    //Apply kick force
                    float kickPowerDelay = 0.01f;

                    // The kick impulse lasts 0.1 s minus kickPowerDelay: 0.09 s by default, 0.06 s
                    // when bumped by a kicked bike, 0.025 s for BARELY_PUSHED and 0.01 s for
                    // NO_REACTION. The bumped case is checked first. A crit kick lowers the delay
                    // by 0.05, so a default crit kick pushes for 0.14 s.
                    if (wereWeBumpedBySomeoneWhoWasKicked)
                    {
                        kickPowerDelay = 0.04f;
                    }
                    else if (AssociatedActor.actorStats.kickVulnerability == ActorStats.KickVulnerability.BARELY_PUSHED)
                    {
                        kickPowerDelay = 0.075f;
                    }
                    else if (AssociatedActor.actorStats.kickVulnerability == ActorStats.KickVulnerability.NO_REACTION)
                    {
                        kickPowerDelay = 0.09f;
                    }


                    if (isBeingCritKicked)
                    {
                        kickPowerDelay -= 0.05f;
                    }

                    if (Time.time < momentWhenKickedLast + 0.1f - kickPowerDelay)
                    {
                        Vector3 kickForwardForce = kickedDirectionForNextFixedUpdate * ForceWhenKicked_AI;
                        Rigidbody.AddForce(kickForwardForce, ForceMode.VelocityChange);
                    }

                    // The kicked state ends 1.0 − aiRecoverTime after the kick: 0.1 s for
                    // NO_REACTION, 0.3 s when bumped and 0.45 s for BARELY_PUSHED. Here
                    // NO_REACTION is checked before the bumped case. A crit subtracts 0.5, so a
                    // NO_REACTION crit ends after 0.6 s.
                    float aiRecoverTime = TimeAfterShotToKnockBikeBackwards;
                    if (AssociatedActor.actorStats.kickVulnerability == ActorStats.KickVulnerability.NO_REACTION)
                    {
                        aiRecoverTime = 0.9f;
                    }
                    else if (wereWeBumpedBySomeoneWhoWasKicked)
                    {
                        aiRecoverTime = 0.7f;
                    }
                    else if (AssociatedActor.actorStats.kickVulnerability == ActorStats.KickVulnerability.BARELY_PUSHED)
                    {
                        aiRecoverTime = 0.55f;
                    }


                    if (isBeingCritKicked)
                    {
                        aiRecoverTime -= 0.5f;
                    }


                    if (Time.time > momentWhenKickedLast + 1.0f - aiRecoverTime)
                    {
                        ToggleKickedPhysicsEffects(false);
                    }

                    return;
                }



                // The online AI supplement and the offline AI supplement are separate scripts.
                if(OnlineMultiplayerController.onlineModeOn)
                {
                    bikeScriptMultiplayerAI.BikeBehaviorAISupplement();

                }
                else
                {
                    bikeScriptAI.BikeBehaviorAISupplement();

                }
            }
            else
            {
                // For the player, the impulse lasts 0.1 s and the kicked state is cleared after
                // 0.5 s.
                if (IsBeingKicked)
                {
                    if (Time.time < momentWhenKickedLast + 0.1f)
                    {
                        Vector3 kickForwardForce = kickedDirectionForNextFixedUpdate * ForceWhenKicked_Player;
                        Rigidbody.AddForce(kickForwardForce, ForceMode.VelocityChange);
                    }
                    if (Time.time > momentWhenKickedLast + 0.5f) { ToggleKickedPhysicsEffects(false); }
                    return;
                }

                CheckForApplyOffRoadPhysics_playerOnly();
                // Offline, once the player has been off-road for more than 7 s and the too-far
                // message is not showing, the get-back-on-track prompt is requested on every step.
                if (offRoadPhysicsOn_playerOnly && (!OnlineMultiplayerController.onlineModeOn) && !AssociatedActor.AssociatedPlayer.rrHUD.UI_tooFarFromTrack.enabled)
                {
                    if (Time.time > momentWhenPlayerFirstWentOffroad_playerOnly + 7.0f)
                    {
                        AssociatedActor.AssociatedPlayer.rrHUD.DisplayPressButtonToGetBackOnTrackMesssage();
                    }
                }

                DrivingTurningAndStrafing_playerOnly(); //For the player, control their movement here.

                if (DEBUG_PlayerOffRoadVerticalSlip) { AlterForwardWheelFrictionAndThrottleForceAllowedBasedOnTilt_playerOnly(); }

            }



            // Offline, vertical drag needs the scene flag off, the DEBUG flag on and no jump jets.
            // Online, it runs only on bikes this computer controls and skips the DEBUG flag check.
            if (!OnlineMultiplayerController.onlineModeOn)
            {
                if (!Manager<RRSceneManager>.Instance.NoExtraVerticalDragOnBikes)
                {
                    if (DEBUG_ExtraVerticalDrag && !SuspendVerticalDragForceBecauseOfJumpJets)
                    {
                        ApplyVerticalLinearDragForceToBikeInAir();
                    }
                }

                
            }
            else if (AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER &&
                !SuspendVerticalDragForceBecauseOfJumpJets && !Manager<RRSceneManager>.Instance.NoExtraVerticalDragOnBikes)
            {
                ApplyVerticalLinearDragForceToBikeInAir();
            }

            // Each stabiliser sits behind its own DEBUG flag and they run in this order.
            if (DEBUG_KeepFrontWheelOnGround) { KeepFrontWheelOnGround(); }

            if (DEBUG_KeepRearWheelOnGround) { KeepRearWheelOnGround(); }

            if (DEBUG_AngleBikeDownWhenInAir) { AngleBikeDownWhenInTheAir(); }

            if (DEBUG_BikeUprightTorque) { KeepBikeUpright(); }
        }
        else
        {
            // While knocked off, both air timers are cleared.
            BikeInAirTimerTicking = false;
            InAirForAwhile = false;
        }
#endregion
    }


    /// <summary>
    /// Player drive and steering step. Network-controlled bikes do nothing here. When the
    /// auto-brake check sets highBrakeTorqueBecauseMovingSlowly, both drive and steering are
    /// skipped. Only NORMAL and STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT riders get either.
    /// </summary>
    private void DrivingTurningAndStrafing_playerOnly()
    {
        if (OnlineMultiplayerController.onlineModeOn && AssociatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK)
        {
            return;
        }


        CheckForToggleAutoBrakeBecauseNoInputOrSpeed_playerOnly();


        if (!highBrakeTorqueBecauseMovingSlowly)
        {
            if (AssociatedActor.currentCapabilityState == RRActor.CapabilityState.NORMAL ||
                AssociatedActor.currentCapabilityState == RRActor.CapabilityState.STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT)
            {
                // Gear changes are considered while at least one wheel is not IN_AIR. With both
                // wheels in the air, the gear is forced to forward.
                if (frontWheelState != WheelStates.IN_AIR || rearWheelState != WheelStates.IN_AIR)
                {
                    CheckForReverseGearToggle();
                }
                else
                {
                    isInReverseGear = false;
                }

                if (!isInReverseGear)
                {
                    ApplyForwardForce_playerOnly();
                    ApplyForwardGearManualSlowDownTorque_playerOnly();
                    if (DEBUG_ReduceSideFrictionOnBrake) { HandbrakeWheelSideFrictionModulationForPowerslide_playerOnly(); }
                }
                else
                {
                    // The manual slowdown runs only when the reverse force method returns false.
                    if (!ApplyReverseGearForce_playerOnly())
                    {
                        ApplyReverseGearManualSlowDownForce_playerOnly();
                    }
                }
            }

            // Steering is withheld while the bike is being kicked.
            if (!IsBeingKicked)
            {
                if (AssociatedActor.currentCapabilityState == RRActor.CapabilityState.NORMAL ||
                    AssociatedActor.currentCapabilityState == RRActor.CapabilityState.STUNNED_CANT_ATTACK_AND_AI_CANT_DEFLECT)
                {
                    //We're not running backwards, are we?
                    if (!isInReverseGear)
                    {
                        SteerForwardGear_playerOnly();
                    }
                    else
                    {
                        SteerReverseGear_playerOnly();
                    }
                }
            }
        }
    }


    /// <summary>
    /// Counts down the player-on-player contact freeze by Time.deltaTime per call. It does nothing
    /// unless this is a player with the touching flag set. Once below zero, the timer is pinned at
    /// 0, the flag is cleared and rotation is unconstrained.
    /// </summary>
    private void UpdateFreezeControlTimer()
    {
        if (!areWeAPlayerTouchingAnotherPlayer || !AssociatedActor.IsPlayer) { return; }


        freezeTurningTimer -= Time.deltaTime;

        if (freezeTurningTimer < 0.0f)
        {
            freezeTurningTimer = 0.0f;
            areWeAPlayerTouchingAnotherPlayer = false;
            UnconstrainRigidbodyRotation();
        }
    }


    /// <summary>
    /// Exposes the front wheel state that BikeFixedUpdateBehavior passes by ref to
    /// AnalyzeGroundUnderWheelCollider on each step.
    /// </summary>
    public WheelStates FrontWheelState
    {
        get { return frontWheelState; }
    }
    public WheelStates RearWheelState
    {
        get { return rearWheelState; }
    }
    #endregion
}
