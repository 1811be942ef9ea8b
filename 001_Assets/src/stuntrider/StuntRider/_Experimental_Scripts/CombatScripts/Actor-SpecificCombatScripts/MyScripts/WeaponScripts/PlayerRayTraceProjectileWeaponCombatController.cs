/*
 * Player controller for hitscan guns: it casts a ray from a point on the camera's centre line,
 * pushes any rigidbody that is hit, and applies damage, crit points and practice-target hits to
 * whatever the ray struck. StartupWeapon must run before the other methods, because it sets
 * projectileWeapon (through the base) and the cast raytraceProjectileWeapon. The raycast result is
 * stored in the shared rayTraceHitData field, so a caller can read the hit after
 * RayTraceFromPlayerApproxPosition returns true.
 */
using UnityEngine;
using BradaNo.Tools;

public class PlayerRayTraceProjectileWeaponCombatController : PlayerProjectileWeaponCombatController {

    /// <summary>
    /// Each hit on an HP collider that has a health tracker adds this one point to the crit meter.
    /// </summary>
    private const float CritAttackPointsEarnedForShootingSomething = 1f;
    [SerializeField]
    [Tooltip("The layers that will interact with our raytrace.")]
    LayerMask ShootableLayers;

    [SerializeField]
    [Tooltip("If this is true, whenever we fire our weapon, the autoaim radius will appear onscreen for the developer's benefit.")]
	protected bool displayDebugAutoAimRadius;

	protected RaycastHit rayTraceHitData;

	// For convenience
	protected RayTraceProjectileWeapon raytraceProjectileWeapon;

	#region Required PlayerCombatController Functions

	public override void StartupWeapon ()
	{ // Defines the line of fire origins for our FPS camera, and gets a reference to our weapon
		base.StartupWeapon ();

		// Is null if the weapon is not a RayTraceProjectileWeapon, because the as-cast yields null
		// instead of throwing.
		raytraceProjectileWeapon = projectileWeapon as RayTraceProjectileWeapon;

	}

	#endregion

	protected bool RayTraceFromPlayerApproxPosition ( Vector3 rayTraceDirection, Transform potentialAutoAimTarget = null )
	{ // Attempts to hit the target out of the center of the player's cam.

        Transform ourCameraTransform = associatedPlayer.rrCamera.transform;
        // The ray starts as far along the camera's forward axis as the weapon tip is from the
        // camera. For example, a tip 0.8 units from the camera starts the ray 0.8 units in front
        // of it, on the crosshair line.
        Vector3 rayTraceStartingPoint = ourCameraTransform.position + ( ourCameraTransform.forward * DetermineDistanceFromCameraToLineOfFireOriginPoint ( ) );

        float maxRayTraceDistance;

        // With an auto-aim target, the ray is capped at that target's distance. Otherwise the
        // weapon's RayTraceDistance caps it.
        if ( potentialAutoAimTarget != null )
			maxRayTraceDistance = Vector3.Distance ( rayTraceStartingPoint, potentialAutoAimTarget.position );
		else
			maxRayTraceDistance = ( projectileWeapon as RayTraceProjectileWeapon ).RayTraceDistance;

		// A hit counts only if it is on ShootableLayers and is not one of the shooter's own
		// colliders listed in dontHurtSelfScript.
		if ( Physics.Raycast ( rayTraceStartingPoint, rayTraceDirection, out rayTraceHitData, maxRayTraceDistance, ShootableLayers ) && ArrayExtensions.Contains (dontHurtSelfScript.selfColliders, rayTraceHitData.collider) == false)
			return true;
		else
		{
			// This is reached both on a miss and on a self hit. After a miss the out struct has no
			// collider, so only self hits are logged.
			if ( rayTraceHitData.collider != null )
				BradaNo.Tools.Logging.PDLogger.Log ( "Self collider hit: " + rayTraceHitData.collider.name );
		}
		return false;
	}
	
	protected void ApplyProjectileHitForce ( Vector3 lineOfFireDir, Vector3 weaponHitLocation, Rigidbody hitRigidbody  )
	{
        // The force is the line-of-fire direction times KillShotForce, applied at the hit point,
        // so a hit away from the centre also spins the body. A null rigidbody gets no force.
        if ( hitRigidbody != null )
            hitRigidbody.AddForceAtPosition ( lineOfFireDir * ( projectileWeapon as RayTraceProjectileWeapon ).KillShotForce, weaponHitLocation );
    }

	/// <summary>
	/// If our projectile interacts with a specific unit in the scene, we need to add damage or other effects to it.
	/// </summary>
	/// <param name="colliderThatProjectileHit"></param>
	protected void DamageObjectThatProjectileHit ( Collider colliderThatProjectileHit )
	{
        HPColliderScript possibleHPColliderScript = colliderThatProjectileHit.GetComponent<HPColliderScript>();
		// Only colliders with an HPColliderScript tied to a HealthTracker take damage and earn
		// crit points. In online play the gun hit is also sent through the player's online stats
		// command.
		if ( possibleHPColliderScript != null && possibleHPColliderScript.HealthTracker != null)
		{
            generalCombatController.AddToCriticalAttackPoints(CritAttackPointsEarnedForShootingSomething);
            generalCombatController.AttemptToDamageTarget(colliderThatProjectileHit, projectileWeapon);
            if (OnlineMultiplayerController.onlineModeOn) {
                associatedPlayer.actor.myMultiplayerActorControllerScript.localPlayerOnlineStats.CallCmdAddGunHit();
            }
    }
		// This check is separate from the HP branch, so one collider can both take damage and
		// trigger a practice target.
		PracticeTargetScript practiceTarget = colliderThatProjectileHit.GetComponent<PracticeTargetScript>();
		if ( practiceTarget != null )
			practiceTarget.StartCoroutine ( practiceTarget.BulletHit ( colliderThatProjectileHit.transform.position, associatedPlayer.stats ) );
	}
}
