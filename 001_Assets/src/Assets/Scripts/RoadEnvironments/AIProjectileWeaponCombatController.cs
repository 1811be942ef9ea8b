using BradaNo.Tools.Logging;
using UnityEngine;

/// <summary>
/// Fires an enemy racer's gun at whoever of the other side is inside his projectile target finder zone.
/// </summary>
public class AIProjectileWeaponCombatController : AICombatControllerBase
{
    [SerializeField, Tooltip("How long after spawning this AI must wait before he can fire, so he doesn't shoot the player the moment he appears")]
    float timeBeforeFiringAfterSpawning = 2f;
    [SerializeField, Tooltip("Each shot lands somewhere within this radius (in meters) of the target's center")]
    float aimInaccuracyRadius = 1.5f;

    ProjectileWeaponBase projectileWeapon;
    AIProjectileTargetFinderZone targetFinderZone;
    float momentOfLastShot = float.NegativeInfinity;
    float momentAllowedToFire;
    readonly RaycastHit[] hits = new RaycastHit[16];

    public override void StartupAIWeapon()
    {
        base.StartupAIWeapon();

        projectileWeapon = GetComponent<ProjectileWeaponBase>();
        if (projectileWeapon == null)
        {
            PDLogger.LogWarning(this, "We have an AI projectile weapon combat script assigned to a weapon that isn't a projectile weapon");
            RRUtility.ErrorPause();
            return;
        }

        targetFinderZone = WeaponSelector.DetectZoneForAIProjectileWeapons;
        if (targetFinderZone != null)
            targetFinderZone.currentAIProjectileWeaponController = this;
    }

    public void StopEnemyFromFiringRightAfterSpawning()
    {
        momentAllowedToFire = Time.time + timeBeforeFiringAfterSpawning;
    }

    void Update()
    {
        if (isWeaponStartedUp && targetFinderZone != null && targetFinderZone.potentialTargets.Count > 0)
            CheckForTargets();
    }

    /// <summary>
    /// Shoots at the closest target in our zone, if our gun is ready.
    /// </summary>
    public void CheckForTargets()
    {
        if (!isWeaponStartedUp || !enabled || projectileWeapon == null || projectileWeapon.WeaponTip == null || associatedActor == null)
            return;
        if (!associatedActor.HealthTracker.isAlive || associatedActor.Bike.IsKnockedOffBike || associatedActor.currentCapabilityState != RRActor.CapabilityState.NORMAL)
            return;
        if (Time.time < momentAllowedToFire || Time.time < momentOfLastShot + projectileWeapon.minTimeBetweenShots)
            return;

        targetFinderZone.potentialTargets.RemoveAll(potentialTarget => potentialTarget == null || !potentialTarget.HealthTracker.isAlive);
        if (targetFinderZone.potentialTargets.Count == 0)
            return;

        Vector3 tipPosition = projectileWeapon.WeaponTip.position;
        Transform target = targetFinderZone.GetClosestTargetToPosition(tipPosition);
        FireAt(target.position + Random.onUnitSphere * Random.Range(0f, aimInaccuracyRadius));
    }

    void FireAt(Vector3 aimPoint)
    {
        momentOfLastShot = Time.time;
        Vector3 origin = projectileWeapon.WeaponTip.position;
        Vector3 lineOfFire = aimPoint - origin;
        float maxDistance = projectileWeapon is RayTraceProjectileWeapon ? (projectileWeapon as RayTraceProjectileWeapon).RayTraceDistance : lineOfFire.magnitude * 2f;

        if (projectileWeapon.MuzzleFlashPrefab != null)
            projectileWeapon.MuzzleFlashPrefab.Play();
        if (projectileWeapon.SingleShotFireAudioSources != null && projectileWeapon.SingleShotFireAudioSources.Length > 0)
            projectileWeapon.SingleShotFireAudioSources[Random.Range(0, projectileWeapon.SingleShotFireAudioSources.Length)].Play();

        // The first thing along our line of fire that isn't part of ourselves takes the bullet
        int hitCount = Physics.RaycastNonAlloc(new Ray(origin, lineOfFire.normalized), hits, maxDistance);
        System.Array.Sort(hits, 0, hitCount, System.Collections.Generic.Comparer<RaycastHit>.Create(
            (a, b) => (a.point - origin).sqrMagnitude.CompareTo((b.point - origin).sqrMagnitude)));
        for (int i = 0; i < hitCount; i++)
        {
            HPColliderScript hpCollider = hits[i].collider.GetComponent<HPColliderScript>();
            if (hpCollider != null && hpCollider.HealthTracker == associatedActor.HealthTracker)
                continue;
            if (hits[i].collider.transform.IsChildOf(associatedActor.transform))
                continue;
            if (hpCollider != null && hpCollider.HealthTracker != null)
                generalCombatController.AttemptToDamageTarget(hits[i].collider, projectileWeapon);
            break;
        }
    }
}
