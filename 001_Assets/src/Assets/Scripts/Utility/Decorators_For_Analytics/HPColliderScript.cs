/*
 * Gives a damageable collider a two-stage lifecycle: initialize with a HealthTracker, then
 * actuate, with flags that make each call idempotent. Subclasses override the Attempt* hooks,
 * which here always succeed. Teardown first deactuates if still actuated, and fails without
 * changing state when that deactuation fails.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// This script should be attached to the parts of the player that can take damage.
/// </summary>
public class HPColliderScript : CosmeticOnlyColliderScript
{
    [UnityEngine.Tooltip("How much the damage from an attack is amplified when it hits this particular collider. For example, a baseballbat to the head collider will take off more HP than a baseball bat to the body collider.")]
    public float damageAmplifyFactor;

    public HealthTracker HealthTracker { get; private set; }
    public bool IsHpColliderRRInitialized { get; private set; }

    public bool RRInitializeHpCollider(HealthTracker health)
    {
        // A repeat call returns true and keeps the first HealthTracker, ignoring the new one. If
        // the hook fails, the tracker is still stored and a later call retries.
        if (IsHpColliderRRInitialized)
        {
            return true;
        }

        this.HealthTracker = health;
        IsHpColliderRRInitialized = AttemptRRInitializeHpCollider();
        return IsHpColliderRRInitialized;
    }

    protected virtual bool AttemptRRInitializeHpCollider()
    {
        return true;
    }

    public bool IsHpColliderRRActuated { get; private set; }

    public bool RRActuateHpCollider()
    {
        if (IsHpColliderRRActuated)
        {
            return true;
        }

        IsHpColliderRRActuated = AttemptRRActuateHpCollider();

        return IsHpColliderRRActuated;
    }

    protected virtual bool AttemptRRActuateHpCollider()
    {
        return true;
    }

    public bool RRTeardownHpCollider()
    {
        if (!IsHpColliderRRInitialized)
        {
            return true;
        }

        if (IsHpColliderRRActuated)
        {
            PDLogger.LogWarningFormat(this,"Attempting to teardown '{1}' but it is still actuated. Attempting implicit deactuation now.", GetType(), name);
            if (!RRDeactuateHpCollider())
            {
                return false;
            }
        }

        IsHpColliderRRInitialized = false;
        return !IsHpColliderRRInitialized;
    }

    public bool RRDeactuateHpCollider()
    {
        if (!IsHpColliderRRActuated)
        {
            return true;
        }

        // The actuated flag clears only when the hook succeeds, so a failed deactuation leaves the
        // collider actuated and returns false.
        IsHpColliderRRActuated = !AttemptRRDeactuateHpCollider();
        return !IsHpColliderRRActuated;
    }

    protected virtual bool AttemptRRDeactuateHpCollider()
    {
        return true;
    }

}
