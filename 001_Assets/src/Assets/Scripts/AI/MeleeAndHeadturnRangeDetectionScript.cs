/*
 * Runs an AI rider's melee behaviour from a trigger volume. When an eligible actor enters the
 * trigger, it becomes the target, the head turns toward it, and Update runs throttled attack and
 * deflect checks until the target leaves the trigger or gets more than 5 units away.
 * ResetMeleeDifficulty sets the attack timing. If the player hits this AI twice, or this AI
 * deflects the target's attack, a coroutine sets nextAttackShouldBeInstant, which skips the attack
 * throttles once. RRActuate must run first, because it loads aiDataContainer and subscribes to the
 * static MeleeCombatScript events; RRDeactuate unsubscribes and disables the component.
 */
using System;
using System.Collections;
using BradaNo.Tools;
using UnityEngine;
using UnityEngine.Serialization;

public class MeleeAndHeadturnRangeDetectionScript : MonoBehaviour
{
    private const float TimeToWaitBeforeNearlyInstantAttack = 0.01f;
    /// <summary>
    /// Minimum gap between deflect dice rolls. It is stamped after a failed roll and also after a
    /// successful roll that pressed Deflect or crouched.
    /// </summary>
    private const float TimeToWaitAfterFailedDeflectDiceRoll = 1.2f;
    /// <summary>
    /// Throttle between deflect checks, so a check runs at most once per 0.01 s.
    /// </summary>
    private const float TimeToWaitForDeflectCheck = 0.01f;
    public RRActor associatedActor;
    public RRActorController inputController;
    [SerializeField] private AIBikeController aiBikeController;
    [SerializeField] private OnlineAiBikeController onlineAiBikeController;
    [SerializeField] private MeleeCombatScript meleeCombatScript;
    /// <summary>
    /// Gap between attack checks. ResetMeleeDifficulty overwrites it in most cases, so the
    /// serialized value only holds until that runs or when its switch hits the default case.
    /// </summary>
    [SerializeField] [FormerlySerializedAs("TimeBetweenMeleeAttackChecks")] private float timeBetweenMeleeAttackChecks = 0.2f;
    /// <summary>
    /// A fixed minimum gap after an attack input, applied on top of the check interval.
    /// </summary>
    private float timeBetweenAttacks = 0.5f;
    /// <summary>
    /// Easy turns off proactive attack checks and the instant counter-attack, but not deflecting.
    /// </summary>
    [NonSerialized]
    public AIBikeController.AIMeleeDifficulty currentMeleeDifficulty = AIBikeController.AIMeleeDifficulty.VeryHard;
    
    private AIDataContainer aiDataContainer;

    private float momentOfMostRecentMeleeAttackCheck;
    private float momentOfMostRecentDeflectCheck;
    private float momentOfMostRecentDeflectDiceRoll;

    private RRActorUnchangingElements currentTargetToAttackUnchangingRefs;
    [Header("SET AT RUNTIME")]
    public Transform currentTargetToAttack_transform;

    /// <summary>
    /// How long the counter-attack coroutine waits; ResetMeleeDifficulty sets it.
    /// </summary>
    private float delayBeforeCounterAttack;
    
    /// <summary>
    /// Used as an index into chanceToDeflectAttackPerHitPercent, so each hit taken moves to the
    /// next deflect chance.
    /// </summary>
    private int numberOfTimesAttackedByPlayer;
    private bool doMeleeAttackChecks, doDeflectChecks;

    /// <summary>
    /// Set by the counter-attack coroutine. It is cleared when an attack fires or the target
    /// leaves.
    /// </summary>
    private bool nextAttackShouldBeInstant = false;

    private float momentOfMostRecentAttack = 0f;

    /// <summary>
    /// Reacts only while a melee weapon is selected, reading the online or offline controller to
    /// match the mode, and only to colliders whose transform carries RRActorUnchangingElements.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (!onlineAiBikeController.IsMeleeWeaponSelected)
            {
                return;
            }
        }
        else if (!aiBikeController.IsMeleeWeaponSelected)
        {
            return;
        }

        RRActorUnchangingElements unchangingRefsOfActorInMeleeAttackRange = other.transform.GetComponent<RRActorUnchangingElements>();

        if (unchangingRefsOfActorInMeleeAttackRange != null)
        {
            RespondToActorInMeleeAttackRange(other.transform, unchangingRefsOfActorInMeleeAttackRange);
        }
    }

    /// <summary>
    /// Actors other than the current target can leave without clearing the target.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.transform == currentTargetToAttack_transform)
        {
            TargetLeftAttackRange();
        }
    }

    private void Update()
    {
        if (doMeleeAttackChecks)
        {
            MeleeAttackCheck();
        }

        if (doDeflectChecks)
        {
            CheckToSeeIfShouldDeflect();
        }
    }

    /// <summary>
    /// Filters out ineligible actors, then takes the new one as target and starts the checks.
    /// Offline, or when this actor is not an online AI, the full set of ally, boss and team rules
    /// applies. Otherwise the only rejection is another online AI.
    /// </summary>
    private void RespondToActorInMeleeAttackRange(Transform transformOfBikeThatEnteredTrigger, RRActorUnchangingElements unchangingRefsOfBikeThatEnteredTrigger)
    {
        if (!OnlineMultiplayerController.onlineModeOn || !associatedActor.IsOnlineAI)
        {
            //only if we aren't online
            //AIs shouldn't attack the player in online mode
            if (currentTargetToAttackUnchangingRefs != null && currentTargetToAttackUnchangingRefs.actor.IsPlayer)
            {
                //We don't want to override the player with some other target
                return;
            }

            //If we're both cops, don't try to melee attack each other
            if (associatedActor.isThisACop && unchangingRefsOfBikeThatEnteredTrigger.actor.isThisACop)
            {
                return;
            }

            //Don't attack allies
            if (associatedActor.Gang != RRGang.None && associatedActor.Gang == unchangingRefsOfBikeThatEnteredTrigger.actor.Gang)
            {
                return;
            }

            //Don't attack bosses
            if (unchangingRefsOfBikeThatEnteredTrigger.actor.actorAISettings.isBoss)
            {
                return;
            }

            //Check for "Don't Attack this team"
            if (unchangingRefsOfBikeThatEnteredTrigger.actor.allegiance == RRParticipant.Allegiance.DoNotAttackThisTeam)
            {
                return;
            }

            //AI shouldn't attack allies, so don't go for it if we're an ally of the player and this other guy is affiliated with the player
            if (associatedActor.IsAllyOfPlayer)
            {
                if (unchangingRefsOfBikeThatEnteredTrigger.actor.allegiance == RRParticipant.Allegiance.PlayerTeamPrimary ||
                    unchangingRefsOfBikeThatEnteredTrigger.actor.allegiance == RRParticipant.Allegiance.PlayerTeamSecondary)
                {
                    return;
                }
            }
        }
        else if (OnlineMultiplayerController.onlineModeOn && associatedActor.IsOnlineAI && unchangingRefsOfBikeThatEnteredTrigger.actor.IsOnlineAI)
        {
            return;
        }
        
        // The target must be stored before ResetMeleeDifficulty, which reads whether the target is
        // the player.
        currentTargetToAttackUnchangingRefs = unchangingRefsOfBikeThatEnteredTrigger;
        currentTargetToAttack_transform = transformOfBikeThatEnteredTrigger;
        ResetMeleeDifficulty();

        // Clears input left over from the previous target.
        inputController.AttackLeft.Reset();
        inputController.AttackRight.Reset();
        inputController.Kick.Reset();

        TurnHeadTowardCurretTarget();
        ResetAttackedByPlayerCounter();
        
        // Easy never attacks on its own, but it still runs deflect checks.
        if (currentMeleeDifficulty != AIBikeController.AIMeleeDifficulty.Easy)
        {
            doMeleeAttackChecks = true;
            momentOfMostRecentMeleeAttackCheck = Time.time;
        }

        doDeflectChecks = true;
        momentOfMostRecentDeflectCheck = Time.time;
    }

    /// <summary>
    /// The events are static and shared by every actor, so each handler filters for its own actor.
    /// </summary>
    private void MeleeCombatScript_OutgoingAttackLanded_Event(RRActor actor)
    {
        if (actor == associatedActor) ResetAttackedByPlayerCounter();
    }

    private void MeleeCombatScript_OutgoingAttackDeflected_Event(RRActor actor)
    {
        if (actor == associatedActor) ResetAttackedByPlayerCounter();
    }

    /// <summary>
    /// Acts only when this actor deflected an attack from its current target.
    /// </summary>
    private void MeleeCombatScript_IncomingAttackDeflected_Event(RRActor deflectingActor, RRActor deflectedActor)
    {
        if (deflectingActor != associatedActor || currentTargetToAttackUnchangingRefs == null || deflectedActor != currentTargetToAttackUnchangingRefs.actor)
        {
            return;
        }

        // Cancels any pending counter-attack so that only one is scheduled.
        StopAllCoroutines();
        StartCoroutine(CancelDefelectAndThenInstantlyCounterAttack());
    }
    
    /// <summary>
    /// Sets the attack-check interval and the counter delay. A positive AttackSpeedOverride wins
    /// and leaves delayBeforeCounterAttack unchanged. Against a non-player target, a random
    /// interval between 0.3 and 0.8 s is picked. Against the player, or with no target (as when
    /// called from RRActuate), the interval comes from the difficulty's entry in aiDataContainer.
    /// </summary>
    public void ResetMeleeDifficulty()
    {
        if (OnlineMultiplayerController.onlineModeOn)
        {
            currentMeleeDifficulty = onlineAiBikeController.ActualMeleeBikeMeleeDifficulty;
        }

        if (associatedActor.actorAISettings.AttackSpeedOverride > 0)
        {
            timeBetweenMeleeAttackChecks = associatedActor.actorAISettings.AttackSpeedOverride;
            return;
        }

        if (currentTargetToAttackUnchangingRefs != null && !currentTargetToAttackUnchangingRefs.actor.IsPlayer)
        {
            this.delayBeforeCounterAttack = 0.22f;
            // The integer Range excludes its upper bound, so i is 0 to 5. For example, i = 3 gives
            // 0.4 s between checks.
            int i = UnityEngine.Random.Range(0, 6);
            switch (i)
            {
                case 0:
                    this.timeBetweenMeleeAttackChecks = 0.5f;
                    return;
                case 1:
                    this.timeBetweenMeleeAttackChecks = 0.6f;
                    return;
                case 2:
                    this.timeBetweenMeleeAttackChecks = 0.7f;
                    return;
                case 3:
                    this.timeBetweenMeleeAttackChecks = 0.4f;
                    return;
                case 4:
                    this.timeBetweenMeleeAttackChecks = 0.8f;
                    return;
                case 5:
                    this.timeBetweenMeleeAttackChecks = 0.3f;
                    return;
                default:
                    return;
            }
        }
        else
        {
            switch (currentMeleeDifficulty)
            {
                case AIBikeController.AIMeleeDifficulty.Easy:
                    this.delayBeforeCounterAttack = 1f;
                    this.timeBetweenMeleeAttackChecks = aiDataContainer.MeleeDifficultyEasyFrequency;
                    break;
                case AIBikeController.AIMeleeDifficulty.Normal:
                    this.delayBeforeCounterAttack = 0.3f;
                    this.timeBetweenMeleeAttackChecks = aiDataContainer.MeleeDifficultyNormalFrequency;
                    break;
                case AIBikeController.AIMeleeDifficulty.Hard:
                    this.delayBeforeCounterAttack = 0.22f;
                    this.timeBetweenMeleeAttackChecks = aiDataContainer.MeleeDifficultyHardFrequency;
                    break;
                case AIBikeController.AIMeleeDifficulty.VeryHard:
                    this.delayBeforeCounterAttack = 0.22f;
                    this.timeBetweenMeleeAttackChecks = aiDataContainer.MeleeDifficultyVeryHardFrequency;
                    break;
                case AIBikeController.AIMeleeDifficulty.OnlineSuperHard:
                    this.delayBeforeCounterAttack = 0.22f;
                    this.timeBetweenMeleeAttackChecks = aiDataContainer.MeleeDifficultyOnlineSuperHardFrequency;
                    break;
                default:
                    return;
            }
        }
    }

    /// <summary>
    /// Stops both checks, drops any armed instant attack and releases the head-look.
    /// </summary>
    private void TargetLeftAttackRange()
    {
        doMeleeAttackChecks = false;
        doDeflectChecks = false;

        nextAttackShouldBeInstant = false;
        
        currentTargetToAttack_transform = null;
        currentTargetToAttackUnchangingRefs = null;

        associatedActor.RiderAnim.StopLookingAtHeadRotationTarget();
    }

    /// <summary>
    /// Online AI targets do not get a head turn.
    /// </summary>
    private void TurnHeadTowardCurretTarget()
    {
        if (currentTargetToAttackUnchangingRefs != null && currentTargetToAttackUnchangingRefs.actor.IsOnlineAI)
        {
            return;
        }
        
        associatedActor.RiderAnim.SetNewHeadRotationTarget(currentTargetToAttack_transform);
    }

    /// <summary>
    /// Each hit moves to the next deflect chance. For example, with chances {10, 30, 60}, the first
    /// hit sets 30 and the second sets 60 and schedules a counter. A third hit leaves 60 in place,
    /// because a length of 3 is not greater than 3.
    /// </summary>
    public void EnemyWasAttackedByPlayer()
    {
        numberOfTimesAttackedByPlayer++;

        if (associatedActor.actorAISettings.chanceToDeflectAttackPerHitPercent.Length > numberOfTimesAttackedByPlayer)
        {
            //there's a bit for this numberOfTimesAttackedByPlayer in the array, so take it.
            associatedActor.AIBikeController.percentChanceToDeflectAttack = associatedActor.actorAISettings.chanceToDeflectAttackPerHitPercent[numberOfTimesAttackedByPlayer];
        }
        
        
        // From the second hit on, a counter-attack is queued after delayBeforeCounterAttack. A
        // single hit only cancels a pending counter.
        if (numberOfTimesAttackedByPlayer >= 2)
        {
            StopAllCoroutines();
            StartCoroutine(AttemptCounterAttackPlayerCoroutine(delayBeforeCounterAttack));
        }
        else
        {
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// After a successful deflect, resets the hit counter and cancels the deflect move. After 0.3 s
    /// it starts a zero-delay counter. That coroutine is started after StopAllCoroutines, so the
    /// stop does not affect it.
    /// </summary>
    private IEnumerator CancelDefelectAndThenInstantlyCounterAttack()
    {
        ResetAttackedByPlayerCounter();
        meleeCombatScript.CancelCurrentDeflectMove();
        yield return new WaitForSeconds(0.3f);
        StopAllCoroutines();
        StartCoroutine(AttemptCounterAttackPlayerCoroutine(0f));
    }

    /// <summary>
    /// Waits, then arms an instant attack unless the difficulty is Easy.
    /// </summary>
    private IEnumerator AttemptCounterAttackPlayerCoroutine(float delayBeforeCounterAttack)
    {
        yield return new WaitForSeconds(delayBeforeCounterAttack);

        if (currentMeleeDifficulty != AIBikeController.AIMeleeDifficulty.Easy)
        {
            nextAttackShouldBeInstant = true;
        }
    }

    /// <summary>
    /// Index 0 of the per-hit array is the base deflect chance. An empty array gives 0.
    /// </summary>
    private void ResetAttackedByPlayerCounter()
    {
        numberOfTimesAttackedByPlayer = 0;
        associatedActor.AIBikeController.percentChanceToDeflectAttack =
            associatedActor.actorAISettings.chanceToDeflectAttackPerHitPercent.Length > 0
                ? associatedActor.actorAISettings.chanceToDeflectAttackPerHitPercent[0]
                : 0f;
    }

    /// <summary>
    /// Issues one kick or swing at the target when the throttles allow. It stops itself if the
    /// target is null, no melee weapon is selected, or the target is beyond 5 units.
    /// </summary>
    private void MeleeAttackCheck()
    {
        
        if (currentTargetToAttack_transform == null || currentTargetToAttackUnchangingRefs == null)
        {
            Debug.LogWarning(gameObject.name + " tried to do its melee attack check but its target was null.  This shouldn't happen!", gameObject);
            doMeleeAttackChecks = false;
            return;
        }
        
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (!onlineAiBikeController.IsMeleeWeaponSelected)
            {
                doMeleeAttackChecks = false;
                return;
            }
        }
        else if (!aiBikeController.IsMeleeWeaponSelected)
        {
            doMeleeAttackChecks = false;
            return;
        }

        // An armed instant attack skips both gaps. Otherwise, with an attack at t = 10.0 and
        // timeBetweenAttacks 0.5, nothing fires before t = 10.5, and the check interval must also
        // have passed.
        if (!nextAttackShouldBeInstant)
        {
            if (Time.time < momentOfMostRecentAttack + timeBetweenAttacks) return;

            if (Time.time < momentOfMostRecentMeleeAttackCheck + timeBetweenMeleeAttackChecks) return;
        }
        
        // The mode is read from aiBikeController first, then replaced by the online controller's
        // mode when online.
        var aiType = aiBikeController.aiMode;
        
        if (OnlineMultiplayerController.onlineModeOn)
        {
            aiType = onlineAiBikeController.aiMode;
        }

        if (aiType == AIBikeController.AIType.Standard || associatedActor.IsOnlineAI)
        {
            // The check is stamped before the distance and busy tests, so a check that does not
            // attack still restarts the interval.
            momentOfMostRecentMeleeAttackCheck = Time.time;

            //check distance
            if ((currentTargetToAttack_transform.position - associatedActor.Bike.bikePosition).sqrMagnitude > 25f)
            {
                TargetLeftAttackRange();
                return;
            }
            
            // Attacks only when not already swinging, kicking or deflecting, and in the NORMAL
            // capability state.
            if (!meleeCombatScript.currentlyPerformingMeleeWeaponAttack && !meleeCombatScript.currentlyKicking && !meleeCombatScript.CurrentlyDeflecting && associatedActor.currentCapabilityState == RRActor.CapabilityState.NORMAL)
            {
                momentOfMostRecentAttack = Time.time;
                nextAttackShouldBeInstant = false;

                // One roll from 0 to 100 serves both kick tests. Inside the kicking zone, a roll
                // at or below the zone chance kicks. Any other roll still kicks if it is below
                // percentChanceToKick. Otherwise the AI swings.
                float dice = UnityEngine.Random.value * 100f;

                if (aiBikeController.IsAIInKickingZone && dice <= aiBikeController.percentChanceZoneKick)
                {
                    inputController.AIInputWriter.Kick.PressAndRelease();
                }
                else if (dice < aiBikeController.percentChanceToKick)
                {
                    inputController.AIInputWriter.Kick.PressAndRelease();
                }
                else
                {
                    // A negative local x means the target is on this object's left side.
                    if (transform.InverseTransformPoint(currentTargetToAttack_transform.position).x < 0f)
                    {
                        inputController.AIInputWriter.AttackLeft.PressAndRelease();
                    }
                    else
                    {
                        inputController.AIInputWriter.AttackRight.PressAndRelease();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tries to deflect, or crouch under, the target's swing while it is live. Like the attack
    /// check, it stops itself when the weapon or the target is gone.
    /// </summary>
    private void CheckToSeeIfShouldDeflect()
    {
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (!onlineAiBikeController.IsMeleeWeaponSelected)
            {
                doDeflectChecks = false;
                return;
            }
        }
        else if (!aiBikeController.IsMeleeWeaponSelected)
        {
            doDeflectChecks = false;
            return;
        }
        
        if (currentTargetToAttack_transform == null || currentTargetToAttackUnchangingRefs == null)
        {
            doDeflectChecks = false;
            return;
        }

        var aiType = aiBikeController.aiMode;
        
        if (OnlineMultiplayerController.onlineModeOn)
        {
            aiType = onlineAiBikeController.aiMode;
        }

        if (aiType == AIBikeController.AIType.Standard || associatedActor.IsOnlineAI)
        {
            if (Time.time < momentOfMostRecentDeflectCheck + TimeToWaitForDeflectCheck) return;

            momentOfMostRecentDeflectCheck = Time.time;

            //Don't deflect if you're already swinging
            if (((ActorHealthTracker) associatedActor.HealthTracker).CurrentPowershieldHP > 0f && associatedActor.UnchangingElements.myMeleeCombatScript.currentlyPerformingMeleeWeaponAttack) return;

            var otherRefs = currentTargetToAttackUnchangingRefs.actor.UnchangingElements;
            var targetMeleeCombatScript = otherRefs.myMeleeCombatScript;

            // Only considered while the target is swinging and this actor is a non-player that is
            // not already deflecting.
            if (targetMeleeCombatScript.currentlyPerformingMeleeWeaponAttack && !associatedActor.IsPlayer && !associatedActor.UnchangingElements.myMeleeCombatScript.CurrentlyDeflecting)
            {
                if (Time.time < momentOfMostRecentDeflectDiceRoll + TimeToWaitAfterFailedDeflectDiceRoll) return;

                // The integer roll is 0 to 99. For example, a 30 percent chance succeeds on 30 of
                // the 100 values.
                if (UnityEngine.Random.Range(0, 100) < associatedActor.AIBikeController.percentChanceToDeflectAttack)
                {
                    // A successful roll acts only while the target's attack collider is on or its
                    // warmup has ended. Without either, nothing is stamped, so the roll repeats at
                    // the next check 0.01 s later.
                    if (targetMeleeCombatScript.AttackColliderOn_UsedByAIDeflectAlgorithm || targetMeleeCombatScript.EndOfWarmupSwing_UsedByAIDeflectAlgorithm)
                    {
                        var wep = currentTargetToAttackUnchangingRefs.myWeaponSelectScript.currentWeaponSelected as MeleeWeaponBase;

                        // An undeflectable weapon is ducked instead of deflected, when the
                        // settings allow it.
                        if (wep.CanBeDeflected() == false && associatedActor.actorAISettings.CanDodgeUnblockableWeapons)
                        {
                            associatedActor.UnchangingElements.myMeleeCombatScript.AttemptCrouch();
                        }
                        else
                        {
                            inputController.AIInputWriter.Deflect.PressAndRelease();
                        }

                        momentOfMostRecentDeflectDiceRoll = Time.time;
                    }
                }
                else
                {
                    momentOfMostRecentDeflectDiceRoll = Time.time;
                }
            }
        }
    }

    public bool IsRRActuated { get; private set; }
    /// <summary>
    /// Repeated calls do nothing. aiDataContainer is loaded before ResetMeleeDifficulty, which
    /// reads from it.
    /// </summary>
    public void RRActuate()
    {
        if (IsRRActuated) return;
        IsRRActuated = true;
        
        aiDataContainer = Manager<RROverseer>.Instance.AIData;
        // Stamping now makes the first attack wait timeBetweenAttacks.
        momentOfMostRecentAttack = Time.time;
        ResetMeleeDifficulty();
        
        MeleeCombatScript.OutgoingAttackLanded_Event += MeleeCombatScript_OutgoingAttackLanded_Event;
        MeleeCombatScript.IncomingAttackDeflected_Event += MeleeCombatScript_IncomingAttackDeflected_Event;
        MeleeCombatScript.OutgoingAttackDeflected_Event += MeleeCombatScript_OutgoingAttackDeflected_Event;
    }

    /// <summary>
    /// Stops any counter coroutine and unsubscribes the handlers that RRActuate added.
    /// </summary>
    public void RRDeactuate()
    {
        if (!IsRRActuated) return;
        StopAllCoroutines();
        enabled = false;
        IsRRActuated = false;
        
        MeleeCombatScript.OutgoingAttackLanded_Event -= MeleeCombatScript_OutgoingAttackLanded_Event;
        MeleeCombatScript.IncomingAttackDeflected_Event -= MeleeCombatScript_IncomingAttackDeflected_Event;
        MeleeCombatScript.OutgoingAttackDeflected_Event -= MeleeCombatScript_OutgoingAttackDeflected_Event;
    }

    public void Online_SetAIDataContainerReference()
    {
        aiDataContainer = Manager<RROverseer>.Instance.AIData;
    }
}
