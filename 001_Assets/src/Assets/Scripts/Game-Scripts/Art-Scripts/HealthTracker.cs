using UnityEngine;

public abstract class HealthTracker : MonoBehaviour
{
    public bool isAlive = true;
    public float CurrentHealth { get; protected set; }

    protected float momentOfLastDamageDealt;

    // Kill credit: whoever last claimed it keeps it until the claim runs out, or for good once we die
    public RRPlayer playerWhoWillGetCreditForKill { get; private set; }
    public RRActor ActorWhoKilledUs { get; private set; }
    public MeleeCombatScript.KillType howWasIKilled;
    protected RRActor actorWithKillCredit;
    float momentKillCreditRunsOut;

    protected RRParticipant AssociatedParticipant { get; private set; }
    protected bool IsHealthTrackerRRInitialized { get; private set; }
    protected bool IsHealthTrackerRRActuated { get; private set; }

    #region Lifecycle

    public bool RRInitializeHealthTracker(RRParticipant participant)
    {
        if (IsHealthTrackerRRInitialized)
            return true;
        IsHealthTrackerRRInitialized = AttemptRRInitializeHealthTracker(participant);
        return IsHealthTrackerRRInitialized;
    }

    protected virtual bool AttemptRRInitializeHealthTracker(RRParticipant participant)
    {
        AssociatedParticipant = participant;
        isAlive = true;
        ClearKillCredit();
        ActorWhoKilledUs = null;
        momentOfLastDamageDealt = 0;
        return true;
    }

    public virtual void RRActuateHealthTracker()
    {
        IsHealthTrackerRRActuated = true;
    }

    public virtual bool RRDeactuateHealthTracker()
    {
        IsHealthTrackerRRActuated = false;
        StopAllCoroutines();
        return true;
    }

    public virtual void RRTeardownHealthTracker()
    {
        if (IsHealthTrackerRRActuated)
            RRDeactuateHealthTracker();
        ClearKillCredit();
        AssociatedParticipant = null;
        IsHealthTrackerRRInitialized = false;
    }

    #endregion

    #region Health

    public abstract bool DamageDealtAttempt(float damageWeWantToTakeOff, GameObject attacker, Collider colliderThatWasHit = null, WeaponBase weaponDoingDamage = null, bool isCritAttack = false, bool isDamageReduced = false);

    public virtual void SetCurrentHealth(float newHP)
    {
        CurrentHealth = newHP;
    }

    public virtual void AddToCurrentHealth(float hpToAdd)
    {
        if (!isAlive)
            return;
        CurrentHealth += hpToAdd;
    }

    /// <summary>
    /// hpToSubtract is added to our health, so pass damage as a negative number.
    /// </summary>
    protected virtual void SubtractFromCurrentHealth(float hpToSubtract)
    {
        if (!isAlive)
            return;
        CurrentHealth = Mathf.Max(0, CurrentHealth + hpToSubtract);
        if (CheckForDeath())
            Die();
    }

    /// <summary>
    /// Returns true if we've run out of health. The first time this happens, the one holding the kill credit becomes our killer.
    /// </summary>
    protected bool CheckForDeath()
    {
        if (CurrentHealth > 0)
            return false;
        if (isAlive)
        {
            isAlive = false;
            ActorWhoKilledUs = actorWithKillCredit;
        }
        return true;
    }

    protected virtual void Die()
    {
    }

    #endregion

    #region Kill credit

    public virtual void ClaimCreditForKill(RRActor ourAttackingActor, float timeCreditClaimedFor, MeleeCombatScript.KillType howAmIBeingKilled)
    {
        if (!isAlive || ourAttackingActor == null)
            return;
        actorWithKillCredit = ourAttackingActor;
        playerWhoWillGetCreditForKill = ourAttackingActor.AssociatedPlayer;
        howWasIKilled = howAmIBeingKilled;
        momentKillCreditRunsOut = Time.time + timeCreditClaimedFor;
    }

    public bool DidPlayerActorHaveCreditForOurDeath()
    {
        return !isAlive && ActorWhoKilledUs != null && ActorWhoKilledUs.IsPlayer;
    }

    protected void ClearKillCredit()
    {
        actorWithKillCredit = null;
        playerWhoWillGetCreditForKill = null;
    }

    protected virtual void Update()
    {
        if (isAlive && actorWithKillCredit != null && Time.time > momentKillCreditRunsOut)
            ClearKillCredit();
    }

    #endregion
}
