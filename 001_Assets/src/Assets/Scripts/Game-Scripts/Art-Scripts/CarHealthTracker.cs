using UnityEngine;

public class CarHealthTracker : HealthTracker
{
    [SerializeField]
    [Tooltip("The amount of health this car starts with.")]
    protected float maxHP = 100f;

    protected override bool AttemptRRInitializeHealthTracker(RRParticipant participant)
    {
        base.AttemptRRInitializeHealthTracker(participant);
        CurrentHealth = maxHP;
        return true;
    }

    public override bool DamageDealtAttempt(float damageWeWantToTakeOff, GameObject attacker, Collider colliderThatWasHit = null, WeaponBase weaponDoingDamage = null, bool isCritAttack = false, bool isDamageReduced = false)
    {
        if (!isAlive)
            return false;
        momentOfLastDamageDealt = Time.time;
        RRActor attackingActor = attacker != null ? attacker.GetComponent<RRActor>() : null;
        SubtractFromCurrentHealth(-damageWeWantToTakeOff);
        if (AssociatedParticipant != null)
            AssociatedParticipant.UpdateOnscreenHealthAndPowershieldBarOnAttackersHUD(CurrentHealth, 0f, maxHP, 1f, attackingActor);
        return true;
    }

    public override void AddToCurrentHealth(float hpToAdd)
    {
        if (!isAlive)
            return;
        CurrentHealth = Mathf.Clamp(CurrentHealth + hpToAdd, 0, maxHP);
    }

    /// <summary>
    /// Our traffic car was taken off the track to be reused: it comes back whole, and nobody has credit for it.
    /// </summary>
    public void SimpleCarRemovedFromTrack()
    {
        ClearKillCredit();
        isAlive = true;
        CurrentHealth = maxHP;
    }
}
