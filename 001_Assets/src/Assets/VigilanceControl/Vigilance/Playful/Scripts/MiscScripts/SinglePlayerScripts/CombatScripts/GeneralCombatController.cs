/*
 * Computes the damage one actor's weapon deals when it hits a collider, runs that actor's
 * critical-attack meter, and decides whether a melee hit on a rider meets a deflect or a crouch.
 * AttemptToDamageTarget finds the hit collider's HealthTracker and calls
 * CalculateDamageToDealToTarget for the amount plus hard-counter and crit flags. It then assigns
 * kill credit and hands everything to DamageDealtAttempt. The calculation multiplies actor buffs
 * and hit-substance factors, then branches by weapon class into melee, ray-trace,
 * droppable-explosive and physical-projectile formulas, some of which report stats online.
 * RRInitializeGenCombatController must run first, because it stores the actor that many methods
 * dereference, and offline it subscribes the mission-end handler that teardown removes.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using BradaNo.Tools;

public class GeneralCombatController : MonoBehaviour
{
    /// <summary>
    /// Points the meter must reach for a critical attack to be earned; CalculateOnlineGrenadeDamage
    /// also reuses this 100 as its maximum grenade damage.
    /// </summary>
    private const float CritalAttkPointsNecessaryForEarningCritAttack = 100.0f;
    private const float CritAttackPointsEarnedForDeflect = 22.0f;

    [Tooltip("The script in charge of doing grabs, deflects, and all of our melee weapons.")]
    [SerializeField] private MeleeCombatScript myMeleeCombatScript = null;
    [SerializeField] [Tooltip("The script that keeps track of what weapon is currently selected")] 
    private WeaponSelector myWeaponSelectionScript = null;
    [SerializeField] [Tooltip("The sound that plays when you earn a critical strike")] private AudioSource critAttackEarnedAudio = null;
    /// <summary>
    /// Set only by RRInitializeGenCombatController and null before it; damage, meter and cancel
    /// code dereference it without checks.
    /// </summary>
    private RRActor associatedActor = null;
    /// <summary>
    /// Backing flag for CriticalAttackMeterFull; it is set when the meter reaches the threshold,
    /// stops further point gains, and is cleared only by EmptyCritAttackMeter.
    /// </summary>
    private bool criticalAttackEarned = false;

    public bool IsGenCombatControllerRRInitialized
    {
        get;
        private set;
    }

    /// <summary>
    /// Idempotent: a second call returns true at once without subscribing again, so the mission-end
    /// handler is never added twice, and every path returns true.
    /// </summary>
    public bool RRInitializeGenCombatController(RRActor actor)
    {
        if (IsGenCombatControllerRRInitialized)
            return true;

        associatedActor = actor;

        // Online sessions get no mission-end subscription; teardown repeats the same check, so the
        // unsubscribe matches the subscribe only while onlineModeOn is unchanged between the two
        // calls.
        if (!OnlineMultiplayerController.onlineModeOn)
        {
            RRMission.MissionEndingAction += MissionEndingHandler;
        }

        IsGenCombatControllerRRInitialized = true;
        return true;
    }

    /// <summary>
    /// Does nothing unless initialized, which keeps the event from being unsubscribed twice.
    /// </summary>
    public void RRTeardownGenCombatController()
    {
        if (!IsGenCombatControllerRRInitialized)
            return;

        if (!OnlineMultiplayerController.onlineModeOn)
        {
            RRMission.MissionEndingAction -= MissionEndingHandler;
        }

        IsGenCombatControllerRRInitialized = false;
    }

    public bool IsGenCombatControllerRRActuated
    {
        get;
        private set;
    }

    /// <summary>
    /// Only raises the flag; it does no other setup and does not touch the enabled state.
    /// </summary>
    public void RRActuateGenCombatController()
    {
        if (IsGenCombatControllerRRActuated)
            return;
        IsGenCombatControllerRRActuated = true;
    }

    /// <summary>
    /// Stops coroutines started on this component, such as the AI disarm routine from
    /// CheckIfOurAttackHitAValidDeflectCollider, and disables the component.
    /// </summary>
    public void RRDeactuateGenCombatController()
    {
        if (!IsGenCombatControllerRRActuated)
            return;

        StopAllCoroutines();
        enabled = false;

        IsGenCombatControllerRRActuated = false;
    }


    /// <summary>
    /// Returns whether the hit was hard-countered, which is true for a sharp hit on a helmet that
    /// is not a player's offline helmet, or a blunt hit on a powershield. The hit collider must
    /// carry an HPColliderScript.
    /// </summary>
    public bool AttemptToDamageTarget(Collider targetColliderThatWeHit, WeaponBase attackingWeapon)
    {
        HealthTracker targetHealth = targetColliderThatWeHit.GetComponent<HPColliderScript>().HealthTracker;

        bool isCritAttack = false;
        bool attackHardCountered = false;
        // The calculation runs before the null check below, so its side effects, such as
        // razor-blade self damage, nitro gains, tutorials and deflect animations, happen even when
        // the collider has no health tracker.
        float resultingDamage = CalculateDamageToDealToTarget(attackingWeapon, targetColliderThatWeHit, targetHealth, out attackHardCountered, out isCritAttack);
                
        if (targetHealth != null)
        {
            // Offline, kill credit is claimed only on targets other than our own health tracker;
            // online, credit is claimed on every target, tagged with the kill type.
            if (targetHealth != associatedActor.HealthTracker && !OnlineMultiplayerController.onlineModeOn)
            {
                targetHealth.ClaimCreditForKill(associatedActor, 0.4f, MeleeCombatScript.KillType.Weapon);
            }
            else if(OnlineMultiplayerController.onlineModeOn)
            {
                // The online kill type is chosen by comparing weapon names with the controller's
                // pipe bomb and grenade launcher; any other weapon counts as a plain Weapon kill.
                if (attackingWeapon.WeaponName == OnlineMultiplayerController.Instance.pipeBomb.WeaponName)
                {
                    targetHealth.ClaimCreditForKill(associatedActor, 0.4f, MeleeCombatScript.KillType.OnlinePipebomb);
                }
                else if (attackingWeapon.WeaponName == OnlineMultiplayerController.Instance.grenadeLauncher.WeaponName)
                {
                    targetHealth.ClaimCreditForKill(associatedActor, 0.4f, MeleeCombatScript.KillType.OnlineGrenadeLauncher);
                }
                else
                {
                    targetHealth.ClaimCreditForKill(associatedActor, 0.4f, MeleeCombatScript.KillType.Weapon);
                }               
            }

            // The crit and hard-counter flags travel with the amount, so the receiving tracker can
            // react to them as well as to the number.
            targetHealth.DamageDealtAttempt(resultingDamage, associatedActor.gameObject, targetColliderThatWeHit, attackingWeapon, isCritAttack, attackHardCountered);
        }
        return attackHardCountered;
    }

    /// <summary>
    /// Builds attackMultiplier from actor buffs, then the target-type factor, then the substance
    /// factor, and finally applies a weapon-class formula. Example: a player with double damage (2)
    /// and currentAttackDamageMultiplier 1.5 hitting an AI with attackDamageMultiplierAgainstAI 1
    /// on a clothing collider gets 2 × 1.5 × 1 × 1 = 3 before the weapon's base points.
    /// </summary>
    private float CalculateDamageToDealToTarget(WeaponBase currentWeapon, Collider targetColliderThatWeHit, HealthTracker targetHealth, out bool attackHardCountered, out bool isCritAttack)
    {
        attackHardCountered = false;
        isCritAttack = false;

        float attackMultiplier = 1.0f;
        float substanceBasedDamageMultiplier = 1.0f;
        // Each point of the target's combatDmgResistance removes 3% of damage; a resistance of 10
        // gives 1 − 10 × 0.03 = 0.7, so 70% gets through.
        float dmgAbsorptionMultiplier = 0.03f;

        // This is the part where we determine if the player has purchased or found anything to boost their damage...
        if (associatedActor.IsPlayer)
        {
            // Buffs in this block apply only when the attacker is a player; non-player allies get
            // the first player's ally multiplier below instead.
            if (associatedActor.actorStats.hasDoubleDamageThisMission)
                attackMultiplier *= 2.0f; 

            // The razor-blade option costs the attacker health on every damage calculation, even
            // when the final result is zero, and raises the multiplier by 1.25.
            if (associatedActor.actorStats.HurtSelfAndDo110PercentDmgToEnemy && associatedActor.IsPlayer)
            {
                ((PlayerHealthTracker)associatedActor.HealthTracker).NonInterruptingDamageAttempt(associatedActor.actorStats.selfInflictDamageAmountWhenUsingRazorBlade);
                attackMultiplier *= 1.25f;
            }
                        
            attackMultiplier *= associatedActor.actorStats.currentAttackDamageMultiplier;
        }
        else if(!associatedActor.IsOnlineAI && (associatedActor.allegiance == RRGameMode.Current.Players[0].actor.allegiance))
        {
            attackMultiplier *= RRGameMode.Current.Players[0].stats.AllyAttackMultiplier;
        }

        // Applies to any actor target that is not a player, whatever the attacker is.
        if (targetHealth is ActorHealthTracker && !(targetHealth as ActorHealthTracker).AssociatedActor.IsPlayer)
        {
            attackMultiplier *= associatedActor.actorStats.attackDamageMultiplierAgainstAI;
        }

        #region Substance Damage Modifiers
        // Note: attack weapon substances only currently matter for melee attacks because of how the rest of the logic was written.
        // The substance check for projectile attacks happens in the RayTraceProjectile script
        if (targetHealth is AdvancedCarHealthTracker)
        {
            switch (currentWeapon.weaponDamageType)
            {
                case WeaponBase.WeaponDamageType.Stun:
                    substanceBasedDamageMultiplier = 0;
                    break;
                case WeaponBase.WeaponDamageType.Sharp:
                    substanceBasedDamageMultiplier = .2f;
                    break;
                case WeaponBase.WeaponDamageType.Blunt:
                    substanceBasedDamageMultiplier = .5f;
                    break;
                case WeaponBase.WeaponDamageType.Axe:
                    substanceBasedDamageMultiplier = .5f;
                    break;
                case WeaponBase.WeaponDamageType.Bullets:
                    substanceBasedDamageMultiplier = 1.2f;
                    break;
                case WeaponBase.WeaponDamageType.Explosive:
                    substanceBasedDamageMultiplier = 1f;
                    break;
            }
        }

        // For Sharp hits, the tutorial and deflect animation play only for a player attacker, on
        // the side of its current swing.
        if (targetColliderThatWeHit.GetComponent<TAGSubstanceHelmet>() != null || targetColliderThatWeHit.GetComponent<TAGSubstanceMetalHelmet>() != null)
        {
            switch (currentWeapon.weaponDamageType)
            {
                case WeaponBase.WeaponDamageType.Sharp:
                    if(associatedActor.IsPlayer)
                    {
                        Manager<TutorialsScript>.Instance.DisplaySwordOnHelmetTutorial();

                        if (associatedActor.UnchangingElements.myMeleeCombatScript.currentAttackSide == MeleeCombatScript.AttackSide.LEFT)
                        {
                            associatedActor.RiderAnim.AttackDeflectedLeftSide();
                        }
                        else
                        {
                            associatedActor.RiderAnim.AttackDeflectedRightSide();
                        }
                    }
                                        
                    Helmet targetedHelmet = targetColliderThatWeHit.GetComponent<Helmet>(); 
                    // A sharp hit on a player's own helmet in offline play goes through at full
                    // strength. Every other helmet, including a helmet collider without a Helmet
                    // component, hard-counters the hit and cuts it to 0.2.
                    if (targetedHelmet != null && targetedHelmet.associatedActor.IsPlayer && !OnlineMultiplayerController.onlineModeOn)
                    {
                        substanceBasedDamageMultiplier = 1f; // Do more damage to the player by ignoring the helmet
                    }
                    else
                    {
                        attackHardCountered = true;
                        substanceBasedDamageMultiplier = 0.2f;
                    }
                    break;
                case WeaponBase.WeaponDamageType.Stun:
                    substanceBasedDamageMultiplier = 0;
                    break;
                case WeaponBase.WeaponDamageType.Axe:
                    substanceBasedDamageMultiplier = .5f;
                    break;
                case WeaponBase.WeaponDamageType.Blunt:
                    substanceBasedDamageMultiplier = 1f;
                    break;
                case WeaponBase.WeaponDamageType.Bullets:
                    substanceBasedDamageMultiplier = 1f;
                    break;
                case WeaponBase.WeaponDamageType.Explosive:
                    substanceBasedDamageMultiplier = 1f;
                    break;
            }
        }

        // No Axe case here, so an axe on a skull keeps whatever multiplier came before.
        if (targetColliderThatWeHit.GetComponent<TAGSubstanceSkull>() != null)
        {
            switch (currentWeapon.weaponDamageType)
            {
                case WeaponBase.WeaponDamageType.Stun:
                    substanceBasedDamageMultiplier = 0;
                    break;
                case WeaponBase.WeaponDamageType.Sharp:
                    substanceBasedDamageMultiplier = 1f;
                    break;
                case WeaponBase.WeaponDamageType.Blunt:
                    substanceBasedDamageMultiplier = 1f;
                    break;
                case WeaponBase.WeaponDamageType.Bullets:
                    substanceBasedDamageMultiplier = 1f;
                    break;
                case WeaponBase.WeaponDamageType.Explosive:
                    substanceBasedDamageMultiplier = 1f;
                    break;
            }
        }
                
        if (targetColliderThatWeHit.GetComponent<TAGSubstanceClothing>() != null)
        {
            switch (currentWeapon.weaponDamageType)
            {
                case WeaponBase.WeaponDamageType.Stun:
                    substanceBasedDamageMultiplier = 0;
                    break;
                case WeaponBase.WeaponDamageType.Sharp:
                    substanceBasedDamageMultiplier = 1f;
                    break;
                case WeaponBase.WeaponDamageType.Blunt:
                    substanceBasedDamageMultiplier = 1f;
                    break;
                case WeaponBase.WeaponDamageType.Bullets:
                    substanceBasedDamageMultiplier = 1f;
                    break;
                case WeaponBase.WeaponDamageType.Explosive:
                    substanceBasedDamageMultiplier = 1f;
                    break;
            }
        }
        
        // A blunt hit on a powershield is the only hard counter in this block; it halves the
        // damage and plays the deflect animation for any attacker, while only players see the
        // tutorial.
        if ((targetColliderThatWeHit.GetComponent<TAGSubstancePowershield>() != null) || (targetColliderThatWeHit.GetComponent<TAGSubstancePhantomPowershield>() != null))
        {
            switch (currentWeapon.weaponDamageType)
            {
                case WeaponBase.WeaponDamageType.Stun:
                    substanceBasedDamageMultiplier = 0;
                    break;
                case WeaponBase.WeaponDamageType.Sharp:
                    substanceBasedDamageMultiplier = 1f;
                    break;
                case WeaponBase.WeaponDamageType.Axe:
                    substanceBasedDamageMultiplier = .5f;
                    break;
                case WeaponBase.WeaponDamageType.Blunt:
                    attackHardCountered = true;
                    substanceBasedDamageMultiplier = .5f;
                    if (associatedActor.IsPlayer)
                    {
                        Manager<TutorialsScript>.Instance.DisplayBluntOnPowershieldTutorial();
                    }

                    if (associatedActor.UnchangingElements.myMeleeCombatScript.currentAttackSide == MeleeCombatScript.AttackSide.LEFT)
                    {
                        associatedActor.RiderAnim.AttackDeflectedLeftSide();
                    }
                    else
                    {
                        associatedActor.RiderAnim.AttackDeflectedRightSide();
                    }
                    break;
                case WeaponBase.WeaponDamageType.Bullets:
                    substanceBasedDamageMultiplier = 1f;
                    break;
                case WeaponBase.WeaponDamageType.Explosive:
                    substanceBasedDamageMultiplier = 1f;
                    break;
            }
        }
        #endregion

        // From here, a Stun hit on any tagged substance carries a zero multiplier, so every
        // formula built on attackMultiplier yields zero.
        attackMultiplier *= substanceBasedDamageMultiplier;

        // Melee damage combines base points, attackMultiplier, crit, the target's general
        // resistance and its blunt or sword resistance, except in the profile and online shortcuts
        // below.
        if (currentWeapon is SwingableMeleeWeapon)
        {
            float critMultiplier = 1f;
            float dmgReductionFromAttackMultiplier = 1f;
            float extraDamageMultiplierFromPlayerProfiles = 1f;

            // What is our target?
            ActorHealthTracker actorTargetHealth = targetHealth as ActorHealthTracker;

            // Resistances are read only when the target's tracker has a PlayerHealthTracker; AI
            // targets keep both factors at 1.
            if (actorTargetHealth != null && actorTargetHealth.GetComponent<PlayerHealthTracker>())
            {
                dmgReductionFromAttackMultiplier = 1 - (actorTargetHealth.AssociatedActor.actorStats.combatDmgResistance * dmgAbsorptionMultiplier);

                // Blunt uses the blunt resistance, Sharp uses the sword resistance, and every
                // other type gets 1; a resistance of 0.25 lets 75% through.
                extraDamageMultiplierFromPlayerProfiles = currentWeapon.weaponDamageType == WeaponBase.WeaponDamageType.Blunt
                        ? (1 - actorTargetHealth.AssociatedActor.actorStats.bluntWeaponDmgResistance)
                        : currentWeapon.weaponDamageType == WeaponBase.WeaponDamageType.Sharp
                            ? (1 - actorTargetHealth.AssociatedActor.actorStats.swordWeaponDmgResistance)
                            : 1;
            }              

            // Crit depends on the melee script's current swing state, not on whether the meter is
            // full.
            if (myMeleeCombatScript.CurrentMeleeWeaponCritAttackState == MeleeCombatScript.CriticalAttackState.CRIT_ATTACK_ACTIVE)
            {
                critMultiplier = associatedActor.actorStats.currentCritDamageMultiplier;
                isCritAttack = true;
            }

            // A stun-man player deals zero melee damage to actors that are in the NORMAL or
            // GRABBED_BY_OTHER_RIDER state. The crit flag set above can still be true when the
            // amount is zero.
            if (associatedActor.IsPlayer && associatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.STUN_MAN)
            {
                if (actorTargetHealth != null)
                {
                    if (actorTargetHealth.AssociatedActor.currentCapabilityState == RRActor.CapabilityState.NORMAL || actorTargetHealth.AssociatedActor.currentCapabilityState == RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER)
                    {
                        attackMultiplier = 0;
                    }
                }
            }

            // A Santa player never deals normal melee damage to actors. Bosses get a 9999 return
            // with a popup, and everyone else gives nitro (23 on a crit swing, 9 otherwise) and
            // takes zero damage. This runs before the online branch.
            if (associatedActor.IsPlayer && associatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SANTA)
            {
                if (actorTargetHealth != null)
                {
                    if(actorTargetHealth.AssociatedActor.actorAISettings.isBoss)
                    {
                        PopupNumberCanvas.CreateNewPopup(associatedActor.VehicleTransform.position + Vector3.up, associatedActor, "Friendship!!!", Color.magenta, 
                                                     false, Manager<RROverseer>.Instance.GeneralData.CritHitPopUpSize + 1f);
                        return 9999;
                    }

                    if (myMeleeCombatScript.CurrentMeleeWeaponCritAttackState == MeleeCombatScript.CriticalAttackState.CRIT_ATTACK_ACTIVE)
                    {
                        associatedActor.AssociatedPlayer.stats.AddToNitro(23f);
                        PopupNumberCanvas.CreateNewPopup(associatedActor.VehicleTransform.position + Vector3.up, associatedActor, "+23 Nitro", Color.cyan, false, 0f);
                    }
                    else
                    {
                        associatedActor.AssociatedPlayer.stats.AddToNitro(9f);
                        PopupNumberCanvas.CreateNewPopup(associatedActor.VehicleTransform.position + Vector3.up, associatedActor, "+9 Nitro", Color.cyan, false, 0f);
                    }
                    
                    
                    return 0;
                }
            }

            // Online melee ignores crit and both resistance factors, using only base points ×
            // attackMultiplier. Only the local player reports the hit and the damage, truncated to
            // an int, so 37.9 is sent as 37.
            if (OnlineMultiplayerController.onlineModeOn)
            {
                float totalDamage = currentWeapon.GetComponent<SwingableMeleeWeapon>().GetPlayerWeaponDamagePoints() * attackMultiplier;
                if (associatedActor.myMultiplayerActorControllerScript.isLocalPlayer)
                {

                    associatedActor.myMultiplayerActorControllerScript.localPlayerOnlineStats.CallCmdAddMeleeHit();

                    associatedActor.myMultiplayerActorControllerScript.localPlayerOnlineStats.CallCmdUpdateDamageDone((int)totalDamage);
                }

                return totalDamage;
            }
            else if (associatedActor.IsPlayer)
            {
                // The shovel-knight bonus is added to the base points before all the multipliers,
                // so it is scaled along with them.
                if (associatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SHOVEL_KNIGHT && 
                    currentWeapon.weaponDamageType == WeaponBase.WeaponDamageType.Blunt)
                {
                    return (currentWeapon.GetComponent<SwingableMeleeWeapon>().GetPlayerWeaponDamagePoints() + associatedActor.actorStats.shovelKnightAdditionalComboDamage) 
                            * attackMultiplier * critMultiplier * dmgReductionFromAttackMultiplier * extraDamageMultiplierFromPlayerProfiles;
                }
                
                return currentWeapon.GetComponent<SwingableMeleeWeapon>().GetPlayerWeaponDamagePoints() * attackMultiplier * critMultiplier * dmgReductionFromAttackMultiplier * extraDamageMultiplierFromPlayerProfiles;
            }
            else
            {
                // AI attackers use the weapon's AI damage value and, in Campaign Plus, scale it by
                // a factor that depends on that same base value.
                float totalDamageToDo = currentWeapon.GetComponent<SwingableMeleeWeapon>().WeaponBaseAttackDamagePtsForAI * attackMultiplier * critMultiplier * dmgReductionFromAttackMultiplier * extraDamageMultiplierFromPlayerProfiles;

                if (RRGameMode.Current.GameType == RRGameMode.Type.Campaign_Plus)
                {
                    totalDamageToDo *= ApplyCampaignPlusDamageMultiplier(currentWeapon.GetComponent<SwingableMeleeWeapon>().WeaponBaseAttackDamagePtsForAI);
                }

                return totalDamageToDo;
            }
        }
        else if (currentWeapon is RayTraceProjectileWeapon)
        {
            // Ray-trace damage combines bullet damage, attackMultiplier, the player-only defense
            // factor and bullet resistance.
            float dmgReductionDueToPlayerDefenseStat = 1.0f;

            ActorHealthTracker actorTargetHealth2 = targetHealth as ActorHealthTracker;
            if (actorTargetHealth2 != null && actorTargetHealth2.GetComponent<PlayerHealthTracker>())
            {
                dmgReductionDueToPlayerDefenseStat = 1 - (actorTargetHealth2.AssociatedActor.actorStats.combatDmgResistance * dmgAbsorptionMultiplier);
            }

            float bulletDamageMultiplierDueToPlayerBulletResistance = 1.0f;
            // Bullet resistance applies to any actor target, not only players, and only when the
            // weapon's damage type is Bullets.
            RRActor ourTarget = actorTargetHealth2 == null ? null : ((targetHealth as ActorHealthTracker).AssociatedActor);
            if (ourTarget != null)
            {
                bulletDamageMultiplierDueToPlayerBulletResistance = currentWeapon.weaponDamageType == WeaponBase.WeaponDamageType.Bullets ? 
                                                                      1 - actorTargetHealth2.AssociatedActor.actorStats.bulletDmgResistance : 1;
            }

            if (associatedActor.IsPlayer)
            {
                if (!OnlineMultiplayerController.onlineModeOn)
                {
                    // The stun-man zero-damage rule for shots excludes targets whose tracker
                    // object also has a car or car-part health tracker.
                    if(associatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.STUN_MAN && (actorTargetHealth2 != null) &&
                       (targetHealth.GetComponent<CarHealthTracker>() == null) && (targetHealth.GetComponent<CarPartHealthTracker>() == null))
                    {
                        if (actorTargetHealth2.AssociatedActor.currentCapabilityState == RRActor.CapabilityState.NORMAL || 
                            actorTargetHealth2.AssociatedActor.currentCapabilityState == RRActor.CapabilityState.GRABBED_BY_OTHER_RIDER)
                        {
                            return 0;
                        }
                    }

                    // Unlike melee, a Santa shot has no boss exception: every actor target gives 4
                    // nitro and takes zero damage.
                    if (associatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.SANTA && (actorTargetHealth2 != null))
                    {
                        associatedActor.AssociatedPlayer.stats.AddToNitro(4f);
                        PopupNumberCanvas.CreateNewPopup(associatedActor.VehicleTransform.position + Vector3.up, associatedActor, "+4 Nitro", Color.cyan, false, 0f);
                        return 0;
                    }

                    return currentWeapon.GetComponent<RayTraceProjectileWeapon>().RayTraceBulletDamage * attackMultiplier * dmgReductionDueToPlayerDefenseStat *
                           bulletDamageMultiplierDueToPlayerBulletResistance;
                }
                else
                {
                    // Online shots use a flat online damage value that ignores every multiplier.
                    // The damage is reported only during a race the shooter has not finished.
                    float totalDamage = (float)currentWeapon.GetComponent<RayTraceProjectileWeapon>().rayTraceBulletDamageOnline;
                                        
                    if(!associatedActor.myMultiplayerActorControllerScript.syncFinishedRace && OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.DURING_RACE)
                    {
                        associatedActor.myMultiplayerActorControllerScript.localPlayerOnlineStats.CallCmdUpdateDamageDone((int)totalDamage);
                    }
                    return totalDamage;
                }
            }
            else
            {
                // AI shots use the AI bullet damage and get the same Campaign Plus scaling as AI
                // melee.
                float totalDamageToDo = currentWeapon.GetComponent<RayTraceProjectileWeapon>().RayTraceBulletDamageForAI * attackMultiplier * dmgReductionDueToPlayerDefenseStat *
                                        bulletDamageMultiplierDueToPlayerBulletResistance;

                if (RRGameMode.Current.GameType == RRGameMode.Type.Campaign_Plus)
                {
                    totalDamageToDo *= ApplyCampaignPlusDamageMultiplier(currentWeapon.GetComponent<RayTraceProjectileWeapon>().RayTraceBulletDamageForAI);
                }

                return totalDamageToDo;
            }
        }
        else if (currentWeapon is DroppableExplosiveWeapon)
        {
            // Droppable explosives give player targets a fixed amount, ExplosionDamagePlayerPts
            // offline or 999 online, so multipliers and resistances are skipped.
            if (targetHealth != null && targetHealth.GetComponent<PlayerHealthTracker>())
            {
                if(!OnlineMultiplayerController.onlineModeOn)
                {
                    return currentWeapon.GetComponent<DroppableExplosiveWeapon>().ExplosionDamagePlayerPts;
                }
                else
                {
                    return 999;
                }
            }
            else
            {
                ActorHealthTracker actorTarget = targetHealth as ActorHealthTracker;
                RRActor ourTarget = actorTarget == null ? null : ((targetHealth as ActorHealthTracker).AssociatedActor);
                // Non-player targets take the maximum explosion damage scaled by attackMultiplier
                // and, for the Explosive type, by 1 minus the target's explosive resistance.
                float explosiveDmgResistance = ourTarget != null && currentWeapon.weaponDamageType == WeaponBase.WeaponDamageType.Explosive ?
                                               1 - ourTarget.actorStats.explosiveDmgResistance : 1;
                float maxDamage = currentWeapon.GetComponent<DroppableExplosiveWeapon>().MaxExplosionBaseDamagePts * attackMultiplier * explosiveDmgResistance;
                if (OnlineMultiplayerController.onlineModeOn && associatedActor.myMultiplayerActorControllerScript.isLocalPlayer && !associatedActor.myMultiplayerActorControllerScript.syncFinishedRace && OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.DURING_RACE)
                {
                    // The online stat reports the target's current health rather than maxDamage,
                    // as an int.
                    associatedActor.myMultiplayerActorControllerScript.localPlayerOnlineStats.CallCmdUpdateDamageDone((int)targetHealth.CurrentHealth);
                }
                return maxDamage;
            }
        }
        else if (currentWeapon is PhysicalProjectileWeapon)
        {
            // Online, a physical projectile on a player uses distance falloff. The damage is
            // reported only against a player on another team, and the call passes the attacker's
            // own netId.
            if (targetHealth != null && targetHealth.GetComponent<PlayerHealthTracker>())
            {
                if (OnlineMultiplayerController.onlineModeOn)
                {
                    RRActor targetRider = targetHealth.GetComponent<PlayerHealthTracker>().AssociatedActor;
                    float dmg = CalculateOnlineGrenadeDamage(targetRider.myMultiplayerActorControllerScript);
                    if (associatedActor.myMultiplayerActorControllerScript.myTeam != targetHealth.GetComponent<PlayerHealthTracker>().AssociatedActor.myMultiplayerActorControllerScript.myTeam)
                    {
                        NetworkInstanceId targetNetworkId = associatedActor.gameObject.GetComponent<NetworkIdentity>().netId;
                        OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdUpdateDamageDone(targetNetworkId,(int)dmg);
                    }
                    return dmg;
                }
                else
                {
                    return currentWeapon.GetComponent<PhysicalProjectileWeapon>().ExplosionDamagePlayerPts;
                }
            }
            else
            {
                ActorHealthTracker actorTarget = targetHealth as ActorHealthTracker;
                RRActor ourTarget = actorTarget == null ? null : ((targetHealth as ActorHealthTracker).AssociatedActor);
                float explosiveDmgResistance = ourTarget != null && currentWeapon.weaponDamageType == WeaponBase.WeaponDamageType.Explosive ?
                                               1 - ourTarget.actorStats.explosiveDmgResistance : 1;
                float maxDamage = currentWeapon.GetComponent<PhysicalProjectileWeapon>().MaxExplosionBaseDamagePts * attackMultiplier * explosiveDmgResistance;
                if (OnlineMultiplayerController.onlineModeOn && associatedActor.myMultiplayerActorControllerScript.isLocalPlayer && !associatedActor.myMultiplayerActorControllerScript.syncFinishedRace && OnlineMultiplayerController.Instance.currentMode == OnlineMultiplayerController.CurrentMode.DURING_RACE)
                {
                    associatedActor.myMultiplayerActorControllerScript.localPlayerOnlineStats.CallCmdUpdateDamageDone((int)targetHealth.CurrentHealth);
                }
                return maxDamage;
            }
        }

        // Weapon classes other than the four handled above deal no damage.
        return 0.0f;
    }

    /// <summary>
    /// Damage falls off linearly from 100 to 40 over 13 units, clamping distance at 13 and giving
    /// the full 100 at 1 unit or closer. For example, 6.5 units gives 60 × (1 − 0.5) + 40 = 70, and
    /// just over 1 unit gives about 95.4. The result is capped at the hit player's current health.
    /// </summary>
    public float CalculateOnlineGrenadeDamage(MultiplayerActorController playerWhoWasHitMacScript)
    {
        float actualDistance = Vector3.Magnitude(playerWhoWasHitMacScript.myTransform.position - playerWhoWasHitMacScript.positionOfGrenadeExplosionIWasJustHitBy);
        float theDamage;
        float max = CritalAttkPointsNecessaryForEarningCritAttack;
        float min = 40;

        float closeDist = 13;

        if (actualDistance > closeDist)
        {
            actualDistance = closeDist;
        }

        if (actualDistance > 1)
        {
            float percent = actualDistance / closeDist;
            theDamage = ((max - min) * (1 - percent)) + min;
        }
        else
        {
            theDamage = max;
        }
        if (theDamage > playerWhoWasHitMacScript.associatedActor.HealthTracker.CurrentHealth)
        {
            theDamage = playerWhoWasHitMacScript.associatedActor.HealthTracker.CurrentHealth;
        }

        return theDamage;
    }

    /// <summary>
    /// Maps an AI weapon's base damage onto a multiplier that runs from 3 at 9 points down to 1.5
    /// at 47 points, with no clamping. For example, 28 gives a ratio of 0.5 and a multiplier of 1.5
    /// + 1.5 × 0.5 = 2.25, while a value below 9 exceeds 3.
    /// </summary>
    private float ApplyCampaignPlusDamageMultiplier(float currentWeaponBaseAttackDamagePts)
    {
        int highestDamageWeaponValue = 47;
        int lowestDamageWeaponValue = 9;
        float minMultiplier = 1.5f;
        float maxMultiplier = 3f;
        float ratioCompletion = (currentWeaponBaseAttackDamagePts - lowestDamageWeaponValue) / (highestDamageWeaponValue - lowestDamageWeaponValue);
        float multiplierToApply = minMultiplier + ((maxMultiplier - minMultiplier) * (1 - ratioCompletion));
        return multiplierToApply;
    }

    /// <summary>
    /// Held between 0 and the threshold by the Mathf.Min in AddToCriticalAttackPoints; it is reset
    /// only by EmptyCritAttackMeter.
    /// </summary>
    public float CurrentCriticalAttackPoints
    {
        get;
        private set;
    }

    /// <summary>
    /// The debug InfiniteCrit switch makes the getter report full without changing the stored flag,
    /// so clearing InfiniteCrit falls back to the real meter.
    /// </summary>
    public bool CriticalAttackMeterFull
    {
        get
        {
            return criticalAttackEarned || RRDebug.InfiniteCrit;
        }

        private set
        {
            criticalAttackEarned = value;
        }
    }


    /// <summary>
    /// Does nothing online or while the meter is full. It reads AssociatedPlayer, so it expects a
    /// player actor. Example: 22 points at a charge rate of 1.5 add 33; from 80 that caps at 100,
    /// marks the meter full and plays the earned sound once.
    /// </summary>
    public void AddToCriticalAttackPoints(float pointsToAdd)
    {
        if (OnlineMultiplayerController.onlineModeOn)
        {
            return;
        }

        if (criticalAttackEarned)
            return;

        pointsToAdd *= associatedActor.AssociatedPlayer.stats.currentCritChargeRate;

        CurrentCriticalAttackPoints = Mathf.Min(CritalAttkPointsNecessaryForEarningCritAttack, CurrentCriticalAttackPoints + pointsToAdd);
        associatedActor.AssociatedPlayer.rrHUD.UpdateCriticalAttackPercentDisplay(CurrentCriticalAttackPoints / CritalAttkPointsNecessaryForEarningCritAttack);

        if (CurrentCriticalAttackPoints >= CritalAttkPointsNecessaryForEarningCritAttack)
        {
            CriticalAttackMeterFull = true;
            if (critAttackEarnedAudio != null)
                critAttackEarnedAudio.RRPlay();
        }
    }

    /// <summary>
    /// Clears both the flag and the points and pushes 0 to the HUD; this is the only way to make
    /// the meter chargeable again after it fills.
    /// </summary>
    public void EmptyCritAttackMeter()
    {
        CriticalAttackMeterFull = false;
        CurrentCriticalAttackPoints = 0;
        associatedActor.AssociatedPlayer.rrHUD.UpdateCriticalAttackPercentDisplay(CurrentCriticalAttackPoints / CritalAttkPointsNecessaryForEarningCritAttack);
    }

    /// <summary>
    /// Cancels all five melee move kinds. For players it also notifies a PlayerCombatController on
    /// the selected weapon, when one exists, so weapon-side move state is reset too.
    /// </summary>
    public void CancelCurrentCombatAction()
    {
        myMeleeCombatScript.CancelCurrentSwingingMeleeWeaponAttack();
        myMeleeCombatScript.CancelCurrentKick();
        myMeleeCombatScript.CancelCurrentGrabMove();
        myMeleeCombatScript.CancelCurrentDeflectMove();
        myMeleeCombatScript.CancelCurrentCrouchMove();

        WeaponBase ourWeapon = myWeaponSelectionScript.currentWeaponSelected;
        if (ourWeapon != null && associatedActor.IsPlayer)
        {
            PlayerCombatController playerWeaponController = ourWeapon.GetComponent<PlayerCombatController>();
            if (playerWeaponController != null)
            {
                playerWeaponController.CurrentMoveCancelled();
            }
        }
    }
   
    /// <summary>
    /// Only rider-part colliders on actor trackers can deflect. The answer is true when the target
    /// is deflecting and our weapon can be deflected, when the target is crouching, or when an AI
    /// target wins its deflect roll. An active crit swing always gets false.
    /// </summary>
    public bool MeleeCollisionOnBodyPartOfDeflectingOpponent(Collider colliderThatOurMeleeAttackHit, HPColliderScript hpCollideScriptOfThingWeHit)
    {
        if (colliderThatOurMeleeAttackHit.GetComponent<TAGRiderPart>() != null)
        {
            if (!(hpCollideScriptOfThingWeHit.HealthTracker is ActorHealthTracker))
            {
                return false;
            }

            ActorHealthTracker actorTargetHealth = hpCollideScriptOfThingWeHit.HealthTracker as ActorHealthTracker;
            
            MeleeCombatScript theirCombatScript = actorTargetHealth.AssociatedActor.UnchangingElements.myMeleeCombatScript;

            //we are in a special attack state so we want to cancel this interaction
            if(myMeleeCombatScript.CurrentMeleeWeaponCritAttackState == MeleeCombatScript.CriticalAttackState.CRIT_ATTACK_ACTIVE)
            {
                return false;
            }

            if(theirCombatScript.CurrentlyDeflecting)
            {
                MeleeWeaponBase ourWeapon = myWeaponSelectionScript.currentWeaponSelected as MeleeWeaponBase;
                return ourWeapon != null && ourWeapon.CanBeDeflected();
            }
            else if (theirCombatScript.CurrentlyCrouching)
            {
                return true;
            }
            else if (!(actorTargetHealth.AssociatedActor.IsPlayer))
            {
                // A non-player target can deflect only in the NORMAL state and with a melee weapon
                // selected.
                if(actorTargetHealth.AssociatedActor.currentCapabilityState != RRActor.CapabilityState.NORMAL)
                {
                    return false;
                }

                bool actorWeaponEquiped = (actorTargetHealth.AssociatedActor.AIBikeController.IsMeleeWeaponSelected && actorTargetHealth.AssociatedActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected != null);
                // Random.Range with ints returns 0 to 99, so a percentChanceToDeflectAttack of 30
                // succeeds on rolls 0 to 29, which is 30%.
                if (actorWeaponEquiped && Random.Range(0, 100) < actorTargetHealth.AssociatedActor.AIBikeController.percentChanceToDeflectAttack)
                {
                    // An AI with powershield HP left will not deflect while it is in a melee
                    // attack; otherwise a deflect press is queued on its input writer before the
                    // result is returned.
                    if (((actorTargetHealth.AssociatedActor.HealthTracker as ActorHealthTracker).CurrentPowershieldHP <= 0) || !actorTargetHealth.AssociatedActor.UnchangingElements.myMeleeCombatScript.currentlyPerformingMeleeWeaponAttack)
                    {//disabling powershield AI deflecting when they are attacking
                        actorTargetHealth.AssociatedActor.ActorController.AIInputWriter.Deflect.PressAndRelease();
                        MeleeWeaponBase ourWeapon = myWeaponSelectionScript.currentWeaponSelected as MeleeWeaponBase;
                        return ourWeapon != null && ourWeapon.CanBeDeflected();
                    }

                }

            }
        }
        return false;
    }

    /// <summary>
    /// True only for a rider-part collider on an actor tracker whose owner is crouching; anything
    /// else returns false.
    /// </summary>
    public bool DidWeHitACrouchingOpponent(Collider colliderThatOurMeleeAttackHit, HPColliderScript hpCollideScriptOfThingWeHit)
    {
        if (colliderThatOurMeleeAttackHit.GetComponent<TAGRiderPart>() != null)
        {
            if (!(hpCollideScriptOfThingWeHit.HealthTracker is ActorHealthTracker))
            {
                return false;
            }

            ActorHealthTracker actorTargetHealth = hpCollideScriptOfThingWeHit.HealthTracker as ActorHealthTracker;
            MeleeCombatScript theirCombatScript = actorTargetHealth.AssociatedActor.UnchangingElements.myMeleeCombatScript;

            return theirCombatScript.CurrentlyCrouching;
        }
        return false;
    }

    // Return true indicates that our melee attack scrtipt should stop checking for collisions because a valid deflect.
    public bool CheckIfOurAttackHitAValidDeflectCollider(DeflectCollider deflectColliderThatWeHit, List<HealthTracker> healthTrackersWeAlreadyHitOnThisAttack = null)
    {
        // The deflect collider's weapon owner supplies the opposing melee script and actor.
        MeleeCombatScript theirCombatScript = deflectColliderThatWeHit.myParentWeapon.associatedActor.UnchangingElements.myMeleeCombatScript;

        // There is a special exception for when the AI hit the player. If we collide with the player it means they deflected our attack.
        // This all changes if our issue is a melee weapon, in which case we need to disarm the player.
        if (!associatedActor.IsPlayer && theirCombatScript.AssociatedActor.IsPlayer)
        {
            // We can damage our player because they are semi-lucky
            if (healthTrackersWeAlreadyHitOnThisAttack != null)
            {
                // A player already damaged during this swing is skipped: the method returns false
                // and cancels nothing, so collision checks go on.
                for (int i = 0; i < healthTrackersWeAlreadyHitOnThisAttack.Count; i++)
                {
                    if (healthTrackersWeAlreadyHitOnThisAttack[i] == theirCombatScript.AssociatedActor.HealthTracker)
                    {
                        Debug.Log("Player deflect collider collision with enemy weapon ignored because already damaged that player this swing!");
                        return false;
                    }
                }
            }
            // Random.value can be anything from 0 to 1 inclusive, so a disarm chance of 1 always
            // disarms and a chance of 0 can still disarm on an exact 0 roll. Disarming starts the
            // AI routine and empties our weapon selector.
            if (Random.value <= theirCombatScript.AssociatedActor.AssociatedPlayer.stats.currentChanceOfDisarmingEnemy)
            {
                StartCoroutine(associatedActor.AIBikeController.WeWereJustDisarmed());
                myWeaponSelectionScript.Disarmed();

            }
        }
        // Every other path cancels our current combat action and returns true, whether or not a
        // disarm happened.
        CancelCurrentCombatAction();
        return true;
    }

    /// <summary>
    /// The win flag is ignored; only player actors have their combat action cancelled when the
    /// mission ends.
    /// </summary>
    private void MissionEndingHandler(bool didWin)
    {
        if (associatedActor.IsPlayer)
            CancelCurrentCombatAction();
    }

}
