/*
 * Player combat for weapons that are used up as copies of the held model. Ammo is seeded once at
 * the first start-up. Copies of the held physical weapon are spawned from the pool, and the copy
 * held in currentCopyOfPhysicalWeaponInHand can be released into physics at the bike's velocity.
 * Online code can set the held copy directly or point it at a server copy to follow.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class PlayerExpendablesCombatController : PlayerCombatController
{
    protected GameObject currentCopyOfPhysicalWeaponInHand;

    /// <summary>
    /// Ammo is seeded only before the first start-up, so starting up again does not refill. Offline
    /// rounds up and online rounds down: 3 rounds times 1.5 gives 5 offline and 4 online. Seeding
    /// runs before the base call so the HUD shows the seeded value.
    /// </summary>
    public override void StartupWeapon()
    {
        if (!IsWeaponStartedUp)
        {
            if(OnlineMultiplayerController.onlineModeOn)
            {
                RemainingRounds = Mathf.FloorToInt(startingRoundsOnline * associatedPlayer.actor.RiderAttributes.onlineClassBonuses.ammo);
            }
            else
            {
                RemainingRounds = Mathf.CeilToInt(StartingRounds * associatedPlayer.stats.AmmoMultiplier);
            }
        }

        base.StartupWeapon();
    }

    /// <summary>
    /// Spawns the pooled copy at the held weapon's world pose under the same parent. The copy is
    /// returned, not stored in currentCopyOfPhysicalWeaponInHand.
    /// </summary>
    protected GameObject CreateExpendableCopyOfPhysicalWeapon()
    {
        GameObject original = weaponSelector.currentWeaponSelected.PhysicalWeapon;

        GameObject copy = RRSpawnPool.Instance.Spawn(original, original.transform.position, original.transform.rotation, true) as GameObject;

        copy.transform.SetParent(original.transform.parent);

        return copy;
    }

    public enum OnlinePipeBombTypePipeBombType
    {
        CREATED_BY_THIS_COMPUTER,
        CREATED_OVER_NETWORK,
        NOT_ONLINE,
        SPAWNED_BY_SERVER
    }

    /// <summary>
    /// Returns null with a warning when nothing is held. Otherwise it detaches the copy to the
    /// scene root and enables the first collider found. If there is a rigidbody, it makes it
    /// dynamic with the bike's velocity so the copy carries the rider's motion. The result is null
    /// when the copy has no rigidbody.
    /// </summary>
    public virtual Rigidbody ReleaseCopyOfPhysicalWeaponInHand()
    {
        if (currentCopyOfPhysicalWeaponInHand == null)
        {
            PDLogger.LogWarning(this, "We're trying to release a copy of an expendable weapon from our hand, but there's no copy to release. This may not be an error.");
            return null;
        }


        currentCopyOfPhysicalWeaponInHand.transform.SetParent(null);
        currentCopyOfPhysicalWeaponInHand.GetComponentInChildren<Collider>().enabled = true;

        var rigidbody = currentCopyOfPhysicalWeaponInHand.GetComponentInChildren<Rigidbody>();
        if (rigidbody != null)
        {
            //renable physics stuff
            rigidbody.isKinematic = false;
            rigidbody.velocity = bikeRigidbody.velocity;
            rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        }

        return rigidbody;
    }

    /// <summary>
    /// A copy counts as held while its parent is one of the hand parents used by
    /// ShiftPhysicalWeaponToAppropriateHand, checked for whichever attach path this rider uses.
    /// </summary>
    protected bool StillInRiderHand(GameObject copyOfDroppable)
    {
        if (actorController.AssociatedActor.RiderAttributes.DEBUG_IsOptimized)
        {
            return copyOfDroppable != null &&
                   (copyOfDroppable.transform.parent == weaponSelector.riderAttributes.WeaponAttachR.locationParent ||
                    copyOfDroppable.transform.parent == weaponSelector.riderAttributes.WeaponAttachL.locationParent);
        }

        return copyOfDroppable != null && (copyOfDroppable.transform.parent == weaponSelector.rightHandWeaponTransform.parent
                || copyOfDroppable.transform.parent == weaponSelector.leftHandWeaponTransform.parent);
    }

    public bool IsACopyOfThePhysicalWeaponInHand { get { return currentCopyOfPhysicalWeaponInHand != null; } }

    public virtual void CountdownOver(GameObject copyOfPhysicalObject)
    {
        
    }

    public void Online_SetCurrentCopyOfPhysicalWeaponInHand(GameObject physicalCopy)
    {
        currentCopyOfPhysicalWeaponInHand = physicalCopy;
    }

    /// <summary>
    /// Does nothing when no copy is held. Otherwise it points the held copy's PipeBombMultiplayer
    /// at the given copy, records when following began, and turns off the held copy's collider.
    /// </summary>
    public void Online_NotifyCurrentCopyOfPhysicalWeaponInHandOfPipebombToFollow(GameObject physicalCopy)
    {
        if (currentCopyOfPhysicalWeaponInHand == null)
        {
            return;
        }
        var pipeBombMulti = currentCopyOfPhysicalWeaponInHand.GetComponent<PipeBombMultiplayer>();
        pipeBombMulti.serverPipebombToFollow = physicalCopy.transform;
        pipeBombMulti.timeLocationStartedUpdating = Time.time;

        //Turn off collider
        currentCopyOfPhysicalWeaponInHand.gameObject.GetComponentInChildren<Collider>().enabled = false;
    }
}
