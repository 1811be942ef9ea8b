using UnityEngine;
using BradaNo.Tools.Logging;

public class ActorHealthTracker : HealthTracker
{
    public enum MethodOfActorDeath { UNDEFINED, KILLED_BY_CRASH_INTO_SOMETHING, KILLED_BY_DEATHZONE, KILLED_BY_ACTOR_DECAPITATION }
    public enum RelativeAttackerPosition { ATTACKER_INFRONT, ATTACKER_BEHIND, ATTACKER_TO_THE_LEFT, ATTACKER_TO_THE_RIGHT }

    public static event System.Action<RRActor, RRActor> ActorDied_Event;
    public static event System.Action<RRActor> IncomingAttackLanded_Event;

    [SerializeField]
    [Tooltip("How much HP the powershield has when this actor starts out with one. Attacks take off the powershield's HP before the actor's own.")]
    protected float startingPowershieldHP = 100f;

    [SerializeField]
    [Tooltip("How long an AI actor that isn't holding a gun is stunned (can't attack nor deflect) when an attack lands on him.")]
    protected float StunTimeOnTakeDamage_AIAndNotUsingGun = 0.3f;

    public RRActor AssociatedActor { get; private set; }
    public float CurrentPowershieldHP { get; private set; }
    protected MethodOfActorDeath methodOfDeath;

    public bool WereWeKilledByEnvironment
    {
        get { return !isAlive && (methodOfDeath == MethodOfActorDeath.KILLED_BY_CRASH_INTO_SOMETHING || methodOfDeath == MethodOfActorDeath.KILLED_BY_DEATHZONE); }
    }

    protected override bool AttemptRRInitializeHealthTracker(RRParticipant participant)
    {
        base.AttemptRRInitializeHealthTracker(participant);
        AssociatedActor = participant as RRActor;
        if (AssociatedActor == null)
        {
            PDLogger.LogError(this, "Setup-An actor health tracker was given a participant that isn't an actor!");
            return false;
        }
        methodOfDeath = MethodOfActorDeath.UNDEFINED;
        CurrentHealth = AssociatedActor.actorStats.currentMaxHealth;
        CurrentPowershieldHP = AssociatedActor.actorStats.hasPowerShield ? startingPowershieldHP : 0f;
        return true;
    }

    public override bool DamageDealtAttempt(float damageWeWantToTakeOff, GameObject attacker, Collider colliderThatWasHit = null, WeaponBase weaponDoingDamage = null, bool isCritAttack = false, bool isDamageReduced = false)
    {
        if (!isAlive || AssociatedActor == null)
            return false;

        momentOfLastDamageDealt = Time.time;
        RRActor attackingActor = attacker != null ? attacker.GetComponent<RRActor>() : null;

        if (attacker != null && attacker.GetComponent<DeathZone>() != null)
            methodOfDeath = MethodOfActorDeath.KILLED_BY_DEATHZONE;
        else if (weaponDoingDamage != null)
        {
            // A blade that lands as a crit, or on the head, takes the head off if the blow kills
            bool isBlade = weaponDoingDamage.weaponDamageType == WeaponBase.WeaponDamageType.Sharp || weaponDoingDamage.weaponDamageType == WeaponBase.WeaponDamageType.Axe;
            bool hitTheHead = colliderThatWasHit != null && colliderThatWasHit == AssociatedActor.RiderAttributes.mainHeadCollider;
            methodOfDeath = isBlade && (isCritAttack || hitTheHead) ? MethodOfActorDeath.KILLED_BY_ACTOR_DECAPITATION : MethodOfActorDeath.UNDEFINED;
        }

        if (weaponDoingDamage != null && IncomingAttackLanded_Event != null)
            IncomingAttackLanded_Event(AssociatedActor);

        // The powershield takes the hits of attacks before our health does
        if (CurrentPowershieldHP > 0 && (weaponDoingDamage != null || attackingActor != null))
        {
            SubtractFromPowershieldHP(-damageWeWantToTakeOff);
        }
        else
        {
            SubtractFromCurrentHealth(-damageWeWantToTakeOff);
            if (isAlive && weaponDoingDamage != null && !AssociatedActor.IsPlayer && !(AssociatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected is ProjectileWeaponBase))
                AssociatedActor.StunRiderAttackAndDeflectAbility(StunTimeOnTakeDamage_AIAndNotUsingGun);
        }

        AssociatedActor.UpdateOnscreenHealthAndPowershieldBarOnAttackersHUD(CurrentHealth, CurrentPowershieldHP, AssociatedActor.actorStats.currentMaxHealth, startingPowershieldHP, attackingActor);
        return true;
    }

    /// <summary>
    /// Damage taken from something naturally on the track. Our subclasses take the health off themselves, this just marks the moment.
    /// </summary>
    public virtual bool NonInterruptingDamageAttempt(float damageWeWantToTakeOff)
    {
        momentOfLastDamageDealt = Time.time;
        return true;
    }

    public void SubtractFromPowershieldHP(float hpToSubtract)
    {
        if (CurrentPowershieldHP <= 0)
            return;
        CurrentPowershieldHP = Mathf.Max(0, CurrentPowershieldHP + hpToSubtract);
        if (CurrentPowershieldHP <= 0)
            PowershieldDestroyed();
    }

    public void RemoveBikeCrashedHP()
    {
        if (!isAlive)
            return;
        methodOfDeath = MethodOfActorDeath.KILLED_BY_CRASH_INTO_SOMETHING;
        SubtractFromCurrentHealth(-AssociatedActor.actorStats.ActualHPLossOnCrash);
    }

    /// <summary>
    /// Takes an AI actor that's fallen too far behind the players out of play. Nobody gets credit or drops for this.
    /// </summary>
    public void AutoCullBecauseTooFarBehindPlayers()
    {
        if (!isAlive)
            return;
        ClearKillCredit();
        AssociatedActor.MoveAndPlayDespawnSmoke(AssociatedActor.VehicleTransform.position, AssociatedActor.VehicleTransform.rotation);
        CurrentHealth = 0;
        CheckForDeath();
        AssociatedActor.NotifiyParticipantThatHeDied();
        if (ActorDied_Event != null)
            ActorDied_Event(AssociatedActor, null);
        AssociatedActor.gameObject.SetActive(false);
    }

    public RelativeAttackerPosition GetRelativeLocationOfAttacker(Vector3 attackerPosition)
    {
        Vector3 local = AssociatedActor.VehicleTransform.InverseTransformPoint(attackerPosition);
        if (Mathf.Abs(local.z) >= Mathf.Abs(local.x))
            return local.z >= 0 ? RelativeAttackerPosition.ATTACKER_INFRONT : RelativeAttackerPosition.ATTACKER_BEHIND;
        return local.x >= 0 ? RelativeAttackerPosition.ATTACKER_TO_THE_RIGHT : RelativeAttackerPosition.ATTACKER_TO_THE_LEFT;
    }

    protected override void Die()
    {
        if (AssociatedActor.Bike != null && !AssociatedActor.Bike.IsKnockedOffBike)
            StartCoroutine(AssociatedActor.Bike.FallOffBikeFromBeatDown());
        InformAndRewardActorThatKilledThisActor();
    }

    /// <summary>
    /// Lets everyone know we died, and gives our item drops to the player who had the credit for our death.
    /// </summary>
    protected void InformAndRewardActorThatKilledThisActor()
    {
        AssociatedActor.NotifiyParticipantThatHeDied();

        if (ActorWhoKilledUs != null && ActorWhoKilledUs != AssociatedActor && ActorWhoKilledUs.IsPlayer && AssociatedActor.ItemDropPrefab != null)
        {
            ItemDropScript itemDrop = Instantiate(AssociatedActor.ItemDropPrefab, AssociatedActor.VehicleTransform.position, AssociatedActor.VehicleTransform.rotation);
            itemDrop.StartCoroutine(itemDrop.TransferDropsToRecipient(ActorWhoKilledUs.gameObject, methodOfDeath));
        }

        if (ActorDied_Event != null)
            ActorDied_Event(AssociatedActor, ActorWhoKilledUs);
    }

    void PowershieldDestroyed()
    {
        AssociatedActor.actorStats.hasPowerShield = false;
        if (AssociatedActor.PowershieldDestroyEffect != null)
            AssociatedActor.PowershieldDestroyEffect.Play();
        if (AssociatedActor.PowershieldDestroySound != null)
            AssociatedActor.PowershieldDestroySound.Play();
        if (AssociatedActor.PowershieldLoopingSound != null)
            AssociatedActor.PowershieldLoopingSound.Stop();
        WeaponBase currentWeapon = AssociatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;
        if (currentWeapon != null)
            currentWeapon.TogglePowershieldMaterialsAndSubstanceTags(false);
    }
}
