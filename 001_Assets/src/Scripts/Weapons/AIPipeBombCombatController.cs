using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System.Collections;
using UnityEngine;

/// <summary>
/// This script will be assigned to an Enemy Racers Pipebomb object, used for managing which pipebombs are currently being lit and which are not.
/// </summary>
public class AIPipeBombCombatController : AICombatControllerBase 
{
	/// <summary>
	/// Cycle: READY_TO_LIGHT_FUSE, then FUSE_LIT on a drop, then WAITING_BETWEEN_DROPS, and back to
	/// ready after TimeBetweenPipebombAttacks.
	/// </summary>
	public enum EnumFuseDroppableWeaponState
	{
		READY_TO_LIGHT_FUSE,
		FUSE_LIT,
		WAITING_BETWEEN_DROPS
	}

    public EnumFuseDroppableWeaponState currentDroppableWeaponState;
    protected GameObject currentCopyOfExpendableObjectInHand;

    private bool pipeInHandReadyToDrop;

    private float DroppableSpinTorque = -5f;

    /// <summary>
    /// Releases the hand pose and resets to ready, so a re-enabled controller can drop straight
    /// away.
    /// </summary>
    private void OnDisable()
    {
		if (pipeInHandReadyToDrop) {
			riderAnimScript.LetGoOfDroppableWeapon ();
			pipeInHandReadyToDrop = false;
		}

        currentDroppableWeaponState = EnumFuseDroppableWeaponState.READY_TO_LIGHT_FUSE;
    }

    /// <summary>
    /// Returns null if not currently holding an expendable weapon.
    /// </summary>
    /// <returns></returns>
    public virtual Rigidbody GetCopyOfExpendableWeaponInHand()
    {
        if (currentCopyOfExpendableObjectInHand == null)
        {
            PDLogger.LogWarning(this, "We're trying to release a copy of an expendable weapon from our hand," +
                                         " but there's no copy to release. This may not be an error.");
            return null;
        }

        currentCopyOfExpendableObjectInHand.transform.parent = null;
        currentCopyOfExpendableObjectInHand.GetComponentInChildren<Collider>().enabled = true;
        var theRigidbody = currentCopyOfExpendableObjectInHand.GetComponentInChildren<Rigidbody>();
        if (theRigidbody)
        {
            theRigidbody.isKinematic = false;
            // The copy leaves with the bike's speed rather than starting from rest.
            theRigidbody.velocity = bikeRigidbody.velocity;
            theRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        }

        return theRigidbody;
    }

    public bool IsACopyOfThePhysicalWeaponInHand
    {
        get
        {
            return currentCopyOfExpendableObjectInHand != null;
        }
    }

    public DroppableWeapon DroppableWeapon
    {
        get;
        private set;
    }

    public override void StartupAIWeapon()
    {
        base.StartupAIWeapon();

        // CountdownOver also needs it to be a DroppableExplosiveWeapon, or nothing explodes.
        DroppableWeapon = GetComponent<DroppableWeapon>();
        if (DroppableWeapon == null)
        {
            PDLogger.LogWarning(this, "We have a droppable weapon combat script assigned to a weapon that isn't a Droppable Weapon (doesn't have the DroppableWeapon script assigned to it)");
            RRUtility.ErrorPause();
        }
    }
    
    public void AttemptToDropPipe(RRBike target)
    {
        if (associatedActor.currentCapabilityState != RRActor.CapabilityState.NORMAL)
        {
            return;
        }

        if (currentDroppableWeaponState != EnumFuseDroppableWeaponState.READY_TO_LIGHT_FUSE)
        {
            return;
        }

        float fuseLength = CalculateFuseLength(target);
        // Zero means there is no actor or the bike is too slow to drop.
        if (fuseLength == 0f)
        {
            return;
        }

        currentDroppableWeaponState = EnumFuseDroppableWeaponState.FUSE_LIT;

		// The animation and the physical weapon move to the same hand before the copy is made. The
		// copy takes the weapon's position and parent.
		if (Random.value > 0.5f) {
			riderAnimScript.HoldDroppableWeaponLeft ();
			ShiftPhysicalWeaponToAppropriateHand (MeleeCombatScript.AttackSide.LEFT);
		} else {
			riderAnimScript.HoldDroppableWeaponRight ();
			ShiftPhysicalWeaponToAppropriateHand (MeleeCombatScript.AttackSide.RIGHT);
		}

        currentCopyOfExpendableObjectInHand = CreateExpendableCopyOfPhysicalWeapon();
        currentCopyOfExpendableObjectInHand.GetComponent<PipebombAndC4CountDownAndFuse>().StartMyCountdownAndFuse(true);
        pipeInHandReadyToDrop = true;

        StartCoroutine(DropPipe());
    }

    /// <summary>
    /// This function is called when we get to the point in our animation where the pipebomb is released
    /// </summary>
    public void DropBombAnimationPlayed()
    {
        ReleaseCopyOfExpendableWeaponInHand();
    }

    /// <summary>
    /// This always returns null. It also moves to waiting, which ends the FUSE_LIT window.
    /// </summary>
    public Rigidbody ReleaseCopyOfExpendableWeaponInHand()
    {
        currentDroppableWeaponState = EnumFuseDroppableWeaponState.WAITING_BETWEEN_DROPS;

        var theRigidbody = GetCopyOfExpendableWeaponInHand();
        if (theRigidbody)
        {
            // Add a slight amount of spin to the pipe, just so it can bounce better.
            theRigidbody.AddTorque(bikeRigidbody.transform.right * DroppableSpinTorque, ForceMode.VelocityChange);
        }
        else
        {
            PDLogger.Log("Rigidbody of AI's droppable explosive is null.");
        }

        return null;
    }

    public void CountdownOver(GameObject copyToDetonate)
    {
        // This must come before the new StartCoroutine. It also cancels a pending DropPipe and any
        // earlier cooldown.
        StopAllCoroutines();
        currentDroppableWeaponState = EnumFuseDroppableWeaponState.WAITING_BETWEEN_DROPS;
        StartCoroutine(WaitAndReActivatePhysicalWeaponObject());

        // For a non-explosive droppable the cooldown still runs, but nothing explodes and the copy
        // stays.
        DroppableExplosiveWeapon explodingWeapon = this.DroppableWeapon as DroppableExplosiveWeapon;

        if (explodingWeapon != null)
        {
            GameObject newExplosion = Manager<RRSpawnPool>.Instance.Spawn(explodingWeapon.explosionObj, copyToDetonate.transform.position, Quaternion.identity) as GameObject;
            // explosionObj must carry an ExplosionScript. The weapon and damage are set before
            // Explode because it reads them at once.
            ExplosionScript scriptOfExplosionJustSpawned = newExplosion.GetComponent<ExplosionScript>();

            // Let the executer know that he's the one who caused the explosion.
            scriptOfExplosionJustSpawned.associatedWeapon = this.DroppableWeapon;

            // We want the amount of damage the AI's explosion does to be equal to the player's explosion damage
            scriptOfExplosionJustSpawned.maxExplosionDamage = explodingWeapon.MaxExplosionBaseDamagePts;

            scriptOfExplosionJustSpawned.Explode();
            Destroy(copyToDetonate);
        }
    }

    /////////////////////////
    /// Callbacks
    /////////////////////////

    public void CurrentMoveCancelled()
    {
        // Cancelling a move while the fuse is lit drops the pipe instead of keeping it.
        if (currentDroppableWeaponState == EnumFuseDroppableWeaponState.FUSE_LIT)
        {
            ReleaseCopyOfExpendableWeaponInHand();
        }
    }

    /////////////////////////////
    /// Helper Functions
    /////////////////////////////

    protected GameObject CreateExpendableCopyOfPhysicalWeapon()
    {
        WeaponBase currentWeaponSelected = WeaponSelector.currentWeaponSelected;
        GameObject theCopy = Instantiate(currentWeaponSelected.PhysicalWeapon,
            currentWeaponSelected.PhysicalWeapon.transform.position,
            currentWeaponSelected.PhysicalWeapon.transform.rotation)
            	as GameObject;
		// Sharing the original's parent keeps the copy in the rider's hand until released.
		theCopy.transform.parent = currentWeaponSelected.PhysicalWeapon.transform.parent;
        return theCopy;
    }

    /// <summary>
    /// Must mirror the two rig paths in ShiftPhysicalWeaponToAppropriateHand.
    /// </summary>
    protected bool StillInRiderHand(GameObject copyOfDroppable)
    {
        if (associatedActor.RiderAttributes.DEBUG_IsOptimized)
        {
            return copyOfDroppable.transform.parent == WeaponSelector.riderAttributes.WeaponAttachR.locationParent
                || copyOfDroppable.transform.parent == WeaponSelector.riderAttributes.WeaponAttachL.locationParent;
        }
        else
        {
            return copyOfDroppable.transform.parent == WeaponSelector.rightHandWeaponTransform.parent 
                || copyOfDroppable.transform.parent == WeaponSelector.leftHandWeaponTransform.parent;
        }
    }

    /// <summary>
    /// Example: 30 m away from a target at 25 m/s gives 30 / 25 = 1.2 s, then × 1.4 = 1.68 s, then
    /// ±1.5, clamped to 1.65–4 s. Zero means no drop.
    /// </summary>
    private float CalculateFuseLength(RRBike target)
    {
        if (!associatedActor)
        {
            return 0f;
        }
        if (associatedActor.Bike.ForwardSpeed < 40f)
        {
            return 0f;
        }

        // How fast is the thing we're throwing this at moving?
        float targetSpeedToUse = target.ForwardSpeed;

        // If it's moving slower than 20 meters per second (about 45 mph), just use that number, so we never get something ridiculous as an answer.
        if (targetSpeedToUse < 20)
        {
            // The floor also keeps a stopped target from dividing by zero.
            targetSpeedToUse = 20;
        }

        // Also, use the distance between us and the player's bike to get a better answer.
        // Uses sqrMagnitude instead of Vector3.Distance, as the squared distance is all that's needed here.
        var distance = (bikeTransform.position - target.bikePosition).sqrMagnitude;

        // sqrMagnitude equals Vector3.Distance * Vector3.Distance
        // Use squareroot to bring the answer back to seconds.
        float fuseLength = Mathf.Sqrt(distance / (targetSpeedToUse * targetSpeedToUse));

        // Add 40%, to account for the fuse igniting time
        fuseLength *= 1.4f;

        // Then add or subtract up to one and a half seconds.
        fuseLength += Random.Range(-1.5f, 1.5f);

        // limit between 1.65 and 4
        if (fuseLength < 1.65f)
        {
            return 1.65f;
        }
        else if (fuseLength > 4f)
        {
            return 4f;
        }
        else
        {
            return fuseLength;
        }
    }

    /// <summary>
    /// FUSE_LIT lasts only these 0.05 s before the state moves to waiting.
    /// </summary>
    IEnumerator DropPipe()
    {
		yield return new WaitForSeconds(0.05f);
        currentDroppableWeaponState = EnumFuseDroppableWeaponState.WAITING_BETWEEN_DROPS;
		riderAnimScript.LetGoOfDroppableWeapon ();
		pipeInHandReadyToDrop = false;
    }
	
    IEnumerator WaitAndReActivatePhysicalWeaponObject()
    {
        yield return new WaitForSeconds(associatedActor.actorAISettings.TimeBetweenPipebombAttacks);

        currentDroppableWeaponState = EnumFuseDroppableWeaponState.READY_TO_LIGHT_FUSE;
    }
    
    protected void ShiftPhysicalWeaponToAppropriateHand(MeleeCombatScript.AttackSide newAttackSide)
    {
        Transform physicalWeaponTransform = WeaponSelector.currentWeaponSelected.PhysicalWeapon.transform;
        // The optimized rig uses stored local offsets. The other path copies the hand transform's
        // world pose after reparenting.
        if (associatedActor.RiderAttributes.DEBUG_IsOptimized)
        {
            RRRiderAttributes.Location newLocationInfo = (newAttackSide == MeleeCombatScript.AttackSide.RIGHT) ? 
                WeaponSelector.riderAttributes.WeaponAttachR : WeaponSelector.riderAttributes.WeaponAttachL;
            
            physicalWeaponTransform.parent = newLocationInfo.locationParent;
            physicalWeaponTransform.localPosition = newLocationInfo.position;
            physicalWeaponTransform.localRotation = newLocationInfo.rotation;
        }
        else
        {
            Transform newHandTransform = (newAttackSide == MeleeCombatScript.AttackSide.RIGHT) ?
                WeaponSelector.rightHandWeaponTransform : WeaponSelector.leftHandWeaponTransform;

            physicalWeaponTransform.parent = newHandTransform.parent;
            physicalWeaponTransform.rotation = newHandTransform.rotation;
            physicalWeaponTransform.position = newHandTransform.position;
        }
    }
}
