/*
 * Tracks and changes a player rider's health, turning incoming hits, track damage, heals and
 * max-health cuts into HUD updates, screen and sound effects, falls from the bike, deaths and
 * revivals. Damage enters through DamageDealtAttempt or NonInterruptingDamageAttempt, which drop
 * ignored hits and then funnel into SubtractFromCurrentHealth. Heals go through
 * AddToCurrentHealth, which clamps to the offline or online maximum. Health is changed by adding a
 * signed amount, so damage travels as a negative number. Offline play handles death locally with
 * extra-life checks, while online play reports hits and deaths to the server and revives the rider
 * with timed coroutines. The shared flag currentlyDoingPlayerLowHealthEffects lets the low-health
 * start and stop coroutines cancel each other.
 */
using System.Collections;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;
using UnityEngine.Networking;
using UnityStandardAssets.ImageEffects;
using LocalizeLookUp = I2.Loc.ScriptLocalization;

/// <summary>
/// Extends the shared actor health tracker with player-only rules; most overrides call the base
/// version first and then add HUD, effect and network handling.
/// </summary>
public class PlayerHealthTracker : ActorHealthTracker
{
    // ========================== CONSTANTS ========================================
    private const float CamShakeStrengthWeaponHitOtherActor = .1f;
    // health at or below this value (depending on player profile)
    private const float PlayerHealthToDoLowHealthEffects = 50;
    /// <summary>
    /// Low-health desaturation stops lowering the camera saturation once it falls to this value.
    /// </summary>
    private const float CameraGoalSaturationWhenPlayerIsLowHealth = 0.2f;
    /// <summary>
    /// Rate of saturation change in both directions; going from a saturation of 1 down to 0.2 takes
    /// (1 - 0.2) / 0.4 = 2 seconds.
    /// </summary>
    private const float CameraChangeSaturationPerSecond = 0.4f;

    // ================================= FIELDS ====================================
    // player hp will recharge (as long as it's lower than the total max health they can have (with driver, etc.)
    [SerializeField] [Tooltip("How fast our health recharges (per second). Note: Our health will only recharge until" +
                                 " our currentHP is a bit past the current knocked-off line")]
    private float HPRechargeSpeed = 1f;

    /// <summary>
    /// CheckForHPRecharge compares CurrentHealth against this value directly, so recharge happens
    /// only while health is below this many points.
    /// </summary>
    [SerializeField]
    [Tooltip(
        "How much health, from the current knocked-off line, should be eligible for recharging. This way, if the " +
        "player waits a second to recharge, his health will never be right on the knocked off line, where he'd be " +
        "vulnerable of being knocked off his bike by a single hit.")]
    private float RechargeHPThreshold = 5;

    /// <summary>
    /// Offline only, damage from attackers with a TAGPlayer component adds up in
    /// damageReceivedFromOtherPlayerSinceLastFalloff, and going past this total knocks the rider
    /// off and resets the total.
    /// </summary>
    [SerializeField]
    [Tooltip(
        "If the player receives this much damage FROM ANOTHER PLAYER, he'll fall off of his bike. This is to make players" +
        " feel more powerful, which is why it only applies to damage received from other players")]
    private float OtherPlayerFalloffDamage = 90;

    /// <summary>
    /// Started when low-health effects begin, and stopped when they end, 15 seconds after they
    /// begin, or on death.
    /// </summary>
    [Tooltip("The sound that plays when the player is low on health.")] [SerializeField]
    private AudioSource lowHealthAlertAudio;

    /// <summary>
    /// Only grows offline, from hits whose attacker has a TAGPlayer component, and goes back to
    /// zero each time the falloff triggers.
    /// </summary>
    private float damageReceivedFromOtherPlayerSinceLastFalloff; //tracker value, used to compare vs the falloffdamage
    /// <summary>
    /// Both low-health coroutines read this every frame, so flipping it ends whichever loop is
    /// running for the opposite state; it also keeps the start and stop checks from firing twice in
    /// a row.
    /// </summary>
    private bool currentlyDoingPlayerLowHealthEffects;

    // ================================ PROPERTIES =================================
    private RRPlayer Player => AssociatedActor.AssociatedPlayer;

    // ============================== PUBLIC METHODS ===============================
    protected override bool AttemptRRInitializeHealthTracker(RRParticipant participant)
    {
        // The base result is ignored, so a player tracker always reports a successful
        // initialization.
        base.AttemptRRInitializeHealthTracker(participant);
        return true;
    }

    /// <summary>
    /// Refreshes the HUD on activation and may start low-health effects at once if the player
    /// begins at or below 50 health.
    /// </summary>
    public override void RRActuateHealthTracker()
    {
        base.RRActuateHealthTracker();
        UpdateHPOnHUD();
        CheckForStartPlayerLowHealthEffects();
    }

    /// <summary>
    /// Always clears low-health effects so the alert sound and desaturation do not carry past
    /// deactivation; returns true whatever the base returns.
    /// </summary>
    public override bool RRDeactuateHealthTracker()
    {
        base.RRDeactuateHealthTracker();
        StopLowHealthEffects();
        return true;
    }

    /// <summary>
    /// Damage taken from something naturally on the track, not from any enemy. Does NOT interrupt the bike's regular functions, like being able to ride
    /// </summary>
    public override bool NonInterruptingDamageAttempt(float damageWeWantToTakeOff)
    {
        // Track damage is ignored outside an actuated mission unless online mode is on.
        if (!RRMission.IsMissionActuated && !OnlineMultiplayerController.onlineModeOn)
            return false;
        if (!isAlive)
            return false;
        // Negated because SubtractFromCurrentHealth adds its argument to CurrentHealth, so 20
        // damage is passed as -20.
        SubtractFromCurrentHealth(-damageWeWantToTakeOff);
        // Marks the player dead here, before the base call runs, when this damage brought health
        // to zero or below.
        if (CurrentHealth <= 0)
            isAlive = false;
        return base.NonInterruptingDamageAttempt(damageWeWantToTakeOff);
    }

    /// <summary>
    /// Drops hits the player should ignore, lets the base tracker apply the hit, then adds the
    /// player-side results: online hit rewards for the attacker, offline falloff or reflected
    /// damage, camera and rumble feedback, and the mission hit count. Returns false when the hit is
    /// dropped or the base rejects it.
    /// </summary>
    public override bool DamageDealtAttempt(float damageWeWantToTakeOff, GameObject attacker,
        Collider ourColliderThatWasAttacked, WeaponBase weaponDoingDamage = null, bool isCritAttack = false,
        bool isDamageReduced = false)
    {
        //if online and playing steam friends with no friendly fire, ignore attacks from teammates

        if (OnlineMultiplayerController.onlineModeOn)
        {
            // A teammate hit is dropped only when teams are on, friendly fire is off, a weapon did
            // the damage, the attacker is a different actor on the same team, and the weapon is
            // not explosive; explosive teammate hits and self-hits still go through.
            if (OnlineMultiplayerController.Instance.teamsAreOn)
            {
                if (!OnlineMultiplayerController.Instance.friendlyFireOn)
                {
                    if (attacker != null)
                    {
                        var tempActor = attacker.GetComponent<MultiplayerActorController>();
                        if (tempActor != null)
                        {
                            if (weaponDoingDamage != null)
                            {
                                if (AssociatedActor != tempActor.associatedActor)
                                {
                                    if (AssociatedActor.myMultiplayerActorControllerScript.myTeam ==
                                        tempActor.myTeam)
                                    {
                                        if (weaponDoingDamage.weaponDamageType !=
                                            WeaponBase.WeaponDamageType.Explosive)
                                            return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        // Riders that are not online AI ignore damage until the player is set up for the scene,
        // unless the bike is putting the rider back on the path.
        if (!AssociatedActor.IsOnlineAI)
        {
            if (!Player.IsRRInitializedForScene && !AssociatedActor.Bike.PuttingThisRiderBackOnThePath)
                return false;
        }

        // Offline, damage outside an actuated mission is ignored.
        if (!RRMission.IsMissionActuated && !OnlineMultiplayerController.onlineModeOn)
            return false;

        //are we an ally that got hit by a player?
        if (!OnlineMultiplayerController.onlineModeOn)
        {
            // Offline, a hit from an actor that is not a player but is an ally of the player is
            // dropped before any damage is applied.
            if (attacker != null)
            {
                var tempRRActor = attacker.GetComponent<RRActor>();
                if (tempRRActor != null)
                {
                    if (!tempRRActor.IsPlayer && tempRRActor.IsAllyOfPlayer)
                        return false;
                }
            }
        }

        //enough went through to say that we hit something
        if (base.DamageDealtAttempt(damageWeWantToTakeOff, attacker, ourColliderThatWasAttacked, weaponDoingDamage,
                false, false))
        {
            // From here the base tracker has accepted the hit. Online, a melee hit (axe, blunt, or
            // sharp with a known attacker) from a network-controlled rider that is not online AI
            // rewards that attacker.
            if (OnlineMultiplayerController.onlineModeOn)
            {
                if (weaponDoingDamage != null)
                {
                    if (weaponDoingDamage.weaponDamageType == WeaponBase.WeaponDamageType.Axe ||
                        weaponDoingDamage.weaponDamageType == WeaponBase.WeaponDamageType.Blunt ||
                        (weaponDoingDamage.weaponDamageType == WeaponBase.WeaponDamageType.Sharp && attacker != null))
                    {
                        var tempRRActor = attacker.GetComponent<RRActor>();
                        if (tempRRActor != null)
                        {
                            if (tempRRActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK
                            ) // i am the host and this is a client and I just hit him locally
                            {
                                if (!tempRRActor.IsOnlineAI)
                                {
                                    var ourNetworkIdentity =
                                        AssociatedActor.gameObject.GetComponent<NetworkIdentity>();
                                    NetworkInstanceId networkIDForActorThatHit = ourNetworkIdentity.netId;
                                    tempRRActor.myMultiplayerActorControllerScript.CallTellClientsIHitAPlayer_client(
                                        networkIDForActorThatHit); //this is needed for the camera cam that follows the victim to know he was attacked by an enemy

                                    // The reward is scaled by the class bonuses of the actor local
                                    // to this computer and then floored; a nitroGain bonus of 1.2
                                    // gives floor(35 * 1.2) = 42 nitro.
                                    ObscuredFloat
                                        nitroGainFromHit = Mathf.FloorToInt(35 *
                                                                            OnlineMultiplayerController.Instance
                                                                                .localActorOnThisComputer
                                                                                .RiderAttributes.onlineClassBonuses
                                                                                .nitroGain);
                                    tempRRActor.AssociatedPlayer.stats.AddToNitro(nitroGainFromHit);

                                    // Health works the same way: a healthGain bonus of 1.25 gives
                                    // floor(10 * 1.25) = 12 health, added to the attacker.
                                    ObscuredInt
                                        healthGainFromHit = Mathf.FloorToInt(10 *
                                                                             OnlineMultiplayerController.Instance
                                                                                 .localActorOnThisComputer
                                                                                 .RiderAttributes.onlineClassBonuses
                                                                                 .healthGain);
                                    tempRRActor.AssociatedPlayer.health.AddToCurrentHealth((int) healthGainFromHit);


                                    // Popups above the attacker show the gains in free-for-all,
                                    // and in team play only when attacker and victim are on
                                    // different teams; the rewards themselves are granted in both
                                    // cases.
                                    if (!OnlineMultiplayerController.Instance.teamsAreOn)
                                    {
                                        PopupNumberCanvas.CreateNewPopup(
                                            tempRRActor.VehicleTransform.position + Vector3.up, tempRRActor,
                                            nitroGainFromHit + " Nitro",
                                            PopupNumberCanvas.nitroPopupColor, false);
                                        PopupNumberCanvas.CreateNewPopup(
                                            tempRRActor.VehicleTransform.position + new Vector3(0, 1.15f, 0),
                                            tempRRActor, healthGainFromHit + " Health",
                                            Color.red, false);
                                    }
                                    else
                                    {
                                        if (OnlineMultiplayerController.Instance.teamsAreOn)
                                        {
                                            if (AssociatedActor.myMultiplayerActorControllerScript.myTeam !=
                                                tempRRActor.myMultiplayerActorControllerScript.myTeam)
                                            {
                                                PopupNumberCanvas.CreateNewPopup(
                                                    tempRRActor.VehicleTransform.position + Vector3.up, tempRRActor,
                                                    nitroGainFromHit + " Nitro",
                                                    PopupNumberCanvas.nitroPopupColor, false);
                                                PopupNumberCanvas.CreateNewPopup(
                                                    tempRRActor.VehicleTransform.position + new Vector3(0, 1.15f, 0),
                                                    tempRRActor, healthGainFromHit + " Health",
                                                    Color.red, false);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Offline only, hits from an attacker with a TAGPlayer component build toward the
            // falloff total; hits of 40, 40 and 15 make 95, which passes 90, starts the fall
            // coroutine and resets the total to 0.
            if (attacker != null && attacker.GetComponent<TAGPlayer>() != null && !OnlineMultiplayerController.onlineModeOn)
            {
                damageReceivedFromOtherPlayerSinceLastFalloff += damageWeWantToTakeOff; //keep tracker in sync
                if (Mathf.Abs(damageReceivedFromOtherPlayerSinceLastFalloff) > OtherPlayerFalloffDamage)
                {
                    StartCoroutine(AssociatedActor.Bike.FallOffBikeFromBeatDown());
                    damageReceivedFromOtherPlayerSinceLastFalloff = 0;
                }
            }
            else if (!OnlineMultiplayerController.onlineModeOn && Player.stats.hasCrownOfThorns)
            {
                // Offline with hasCrownOfThorns set, damage from any other attacker that has an
                // RRActor is sent back to that actor, scaled by
                // StunTimeOnTakeDamage_AIAndNotUsingGun, with this player as the attacker.
                if (attacker != null)
                {
                    var tempActor = attacker.GetComponent<RRActor>();
                    if (tempActor != null)
                    {
                        tempActor.HealthTracker.DamageDealtAttempt(
                            damageWeWantToTakeOff * StunTimeOnTakeDamage_AIAndNotUsingGun, AssociatedActor.gameObject,
                            AssociatedActor.RiderAttributes.mainHeadCollider, weaponDoingDamage, false);
                    }
                }
            }

            if (weaponDoingDamage != null)
            {
                // Network-controlled and online AI victims return true here, which skips the
                // shake, impact pause, rumble, tutorial and the mission hit count.
                if (AssociatedActor.multiplayerActorControl ==
                    RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK || AssociatedActor.IsOnlineAI)
                {
                    return true;
                }

                CameraShakeScriptNoCoroutines damageCameraShakeScript = AssociatedActor.AssociatedPlayer.rrCamera.CameraShake;
                damageCameraShakeScript.DoShakeSimple(5, Vector3.one, CamShakeStrengthWeaponHitOtherActor);
                Manager<ImpactEffectsManager>.Instance.DoImpactPause(CamShakeStrengthWeaponHitOtherActor, .05f);
                AssociatedActor.ActorController.SetRumble(.3f, 1f);

                Manager<TutorialsScript>.Instance.DisplayDeflectTutorialBecauseAttacked(Player);
            }

            // Counted for every accepted hit that reaches this point, whether or not a weapon was
            // involved.
            Manager<RRStats>.Instance.NumberOfEnemyHitsInCurrentMission++;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets health with no clamping, no alive check and no low-health check; only the HUD is
    /// refreshed.
    /// </summary>
    public override void SetCurrentHealth(float newHP)
    {
        CurrentHealth = newHP;
        UpdateHPOnHUD();
    }

    /// <summary>
    /// Heals are ignored for a dead rider, which is why every revival path sets isAlive to true
    /// before calling this.
    /// </summary>
    public override void AddToCurrentHealth(float hpToAdd)
    {
        if (!isAlive)
            return;
        if (OnlineMultiplayerController.onlineModeOn)
        {
            // Online the cap is the starting health times the class health bonus, for example 100
            // * 1.2 = 120, rather than currentMaxHealth.
            ObscuredFloat mpStartMaxHP = Player.stats.onlineStartingHealth *
                                   AssociatedActor.RiderAttributes.onlineClassBonuses
                                       .health;
            CurrentHealth = Mathf.Clamp(CurrentHealth + hpToAdd, 0,
                mpStartMaxHP);
        }
        else
        {
            // Offline, health is clamped between 0 and currentMaxHealth, so a negative amount can
            // lower it but never below zero.
            CurrentHealth = Mathf.Clamp(CurrentHealth + hpToAdd, 0, Player.stats.currentMaxHealth);
        }

        UpdateHPOnHUD();
        // Only the stop check runs here, so a heal can end low-health effects but never starts
        // them.
        CheckForStopPlayerLowHealthEffects();
    }

    /// <summary>
    /// Takes a fraction, not a whole-number percent: 0.25 with a max of 200 lowers the max to 150.
    /// Abs makes a negative fraction lower the max as well.
    /// </summary>
    public void DecreaseMaxPlayerHPByPercentage(float percentToDecreaseMaxHP)
    {
        Player.stats.currentMaxHealth -= Mathf.Abs(percentToDecreaseMaxHP * Player.stats.currentMaxHealth);
        // Excess health is removed through the full damage path, so with a new max of 150 and
        // health of 180 it passes -30, and that path's damage multiplier, screen effect and death
        // checks all apply.
        if (CurrentHealth > Player.stats.currentMaxHealth)
            SubtractFromCurrentHealth(-1 * (CurrentHealth - Player.stats.currentMaxHealth));
    }

    /// <summary>
    /// The flag is set before the coroutine starts because the stop coroutine's loop checks it
    /// every frame and exits as soon as it turns true.
    /// </summary>
    public void StartLowHealthEffects()
    {
        currentlyDoingPlayerLowHealthEffects = true;
        StartCoroutine(BeginDoingPlayerLowHealthEffects());
    }

    /// <summary>
    /// Stops the alert sound at once and fades saturation back; runs on deactivation even when no
    /// effects were active.
    /// </summary>
    public void StopLowHealthEffects()
    {
        currentlyDoingPlayerLowHealthEffects = false;
        StartCoroutine(StopDoingPlayerLowHealthEffects());
    }

    /// <summary>
    /// Offline only, and never for the three profiles below; effects start at 50 health or less,
    /// for example at 45, unless they are already running.
    /// </summary>
    public void CheckForStartPlayerLowHealthEffects()
    {
        if (OnlineMultiplayerController.onlineModeOn)
            return;

        if (Player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.NO_HEALTH_GAIN
            || Player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.NO_HEALTH
            || Player.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.ONE_HEALTH_GROWING)
            return;
        //check for low health effects

        if (!currentlyDoingPlayerLowHealthEffects && CurrentHealth <= PlayerHealthToDoLowHealthEffects)
        {
            StartLowHealthEffects();
        }
    }

    /// <summary>
    /// Effects end once health rises above 50; exactly 50 keeps them on, matching the start check.
    /// </summary>
    public void CheckForStopPlayerLowHealthEffects()
    {
        if (OnlineMultiplayerController.onlineModeOn)
            return;

        if (currentlyDoingPlayerLowHealthEffects && CurrentHealth > PlayerHealthToDoLowHealthEffects)
        {
            StopLowHealthEffects();
        }
    }

    /// <summary>
    /// Passes the value through unchanged, so the caller must send damage as a negative number, as
    /// the other callers of SubtractFromCurrentHealth do.
    /// </summary>
    public void MultiplayerSubtractHP(float hpToSubtract)
    {
        SubtractFromCurrentHealth(hpToSubtract);
    }

    // ============================= PROTECTED METHODS ==============================
    protected override void SubtractFromCurrentHealth(float hpToSubtract)
    {
        // Applies a signed health change (negative for damage), then handles the HUD, bleed
        // effect, falling off, death, revival and low-health checks. Nothing happens for a dead
        // rider.
        if (!isAlive)
            return;

        if (!OnlineMultiplayerController.onlineModeOn)
        {
            // Offline with the increased-damage trade-off stat, damage grows by 40%: -10 becomes
            // -14.
            if (Player.stats.TakeIncreasedDamageForIncreasedCashAndExperienceGain)
                hpToSubtract *= 1.4f;
        }


        // Online, only the locally controlled rider that is not AI computes its own new health and
        // reports to the server; network-controlled riders that are not AI are left unchanged in
        // this branch, and online AI just clamps to its own max.
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (!AssociatedActor.IsOnlineAI)
            {
                if (AssociatedActor.multiplayerActorControl ==
                    RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER)
                {
                    // The new value is computed here but applied per kill type below, because a
                    // weapon death is reported without being applied.
                    float tempNewHP = Mathf.Clamp(CurrentHealth + hpToSubtract, 0,
                        Player.stats.currentMaxHealth);
                    bool isDeath = false;
                    if (tempNewHP <= 0) isDeath = true;

                    bool fallOffBike = false;

                    // Subtracting the negative change adds the damage: a tracker of 30 and a hit
                    // of -20 give 50, compared against startOfRunMaxHealth times the fall-off
                    // percentage (for example 100 * 0.4 = 40), so the rider falls off. A killing
                    // hit never sets this flag.
                    if ((Player.stats.actorDamageTakenTrackerForPurposeOfFallingOff - hpToSubtract) >
                        (Player.stats.startOfRunMaxHealth *
                         Player.stats.ActorPercentageDamageToFallOffBike) && !isDeath)
                    {
                        fallOffBike = true;
                    }


                    // When no player gets credit, this branch changes no health. When another
                    // player gets credit, health is applied according to howWasIKilled and a death
                    // is reported with that player's network id and a weapon name. When the credit
                    // goes to this computer's own player, the death is reported as the kill type
                    // number.
                    if (playerWhoWillGetCreditForKill != null)
                        if (playerWhoWillGetCreditForKill !=
                            OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer)
                        {
                            // Gun, pipebomb, grenade launcher and death-zone kills apply the new
                            // health first and report only a death; they differ only in the weapon
                            // name sent.
                            if (howWasIKilled == MeleeCombatScript.KillType.OnlineGun)
                            {
                                CurrentHealth = tempNewHP;
                                if (tempNewHP <= 0)
                                {
                                    NetworkInstanceId networkIDForPlayerWhoKilledMe = playerWhoWillGetCreditForKill
                                        .actor
                                        .gameObject.GetComponent<NetworkIdentity>().netId;
                                    AssociatedActor.myMultiplayerActorControllerScript.CallCmdTellServerSomeoneKilledMe(
                                        networkIDForPlayerWhoKilledMe,
                                        playerWhoWillGetCreditForKill.actor.UnchangingElements.myWeaponSelectScript
                                            .currentWeaponSelected.WeaponName);
                                }
                            }
                            else if (howWasIKilled == MeleeCombatScript.KillType.OnlinePipebomb)
                            {
                                CurrentHealth = tempNewHP;
                                if (tempNewHP <= 0)
                                {
                                    NetworkInstanceId networkIDForPlayerWhoKilledMe = playerWhoWillGetCreditForKill
                                        .actor
                                        .gameObject.GetComponent<NetworkIdentity>().netId;
                                    AssociatedActor.myMultiplayerActorControllerScript.CallCmdTellServerSomeoneKilledMe(
                                        networkIDForPlayerWhoKilledMe,
                                        OnlineMultiplayerController.Instance.pipeBomb.WeaponName);
                                }
                            }
                            else if (howWasIKilled == MeleeCombatScript.KillType.OnlineGrenadeLauncher)
                            {
                                CurrentHealth = tempNewHP;
                                if (tempNewHP <= 0)
                                {
                                    NetworkInstanceId networkIDForPlayerWhoKilledMe = playerWhoWillGetCreditForKill
                                        .actor
                                        .gameObject.GetComponent<NetworkIdentity>().netId;
                                    AssociatedActor.myMultiplayerActorControllerScript.CallCmdTellServerSomeoneKilledMe(
                                        networkIDForPlayerWhoKilledMe,
                                        OnlineMultiplayerController.Instance.grenadeLauncher.WeaponName);
                                }
                            }

                            else if (howWasIKilled == MeleeCombatScript.KillType.Weapon)
                            {
                                // Weapon hits are reported to the server on every hit, not only on
                                // death, and carry the death and fall-off flags along with the
                                // hitter's network id.
                                NetworkInstanceId networkIDForPlayerWhoKilledMe = playerWhoWillGetCreditForKill.actor
                                    .gameObject.GetComponent<NetworkIdentity>().netId;
                                AssociatedActor.myMultiplayerActorControllerScript.CallCmdTellServerIWasHit(
                                    networkIDForPlayerWhoKilledMe, isDeath, fallOffBike);
                                if (isDeath)
                                    return; // client doesn't get to do anything after death, until he respawns
                                CurrentHealth = tempNewHP;
                            }
                            else if (howWasIKilled == MeleeCombatScript.KillType.OnlineDeathZone)
                            {
                                CurrentHealth = tempNewHP;
                                if (tempNewHP <= 0)
                                {
                                    NetworkInstanceId networkIDForPlayerWhoKilledMe = playerWhoWillGetCreditForKill
                                        .actor
                                        .gameObject.GetComponent<NetworkIdentity>().netId;
                                    AssociatedActor.myMultiplayerActorControllerScript.CallCmdTellServerSomeoneKilledMe(
                                        networkIDForPlayerWhoKilledMe,
                                        playerWhoWillGetCreditForKill.actor.UnchangingElements.myWeaponSelectScript
                                            .currentWeaponSelected.WeaponName);
                                }
                            }
                        }
                        else
                        {
                            CurrentHealth = tempNewHP;
                            if (tempNewHP <= 0)
                            {
                                {
                                    AssociatedActor.myMultiplayerActorControllerScript.CallCmdTellServerIDied(
                                        (int) howWasIKilled);
                                }
                            }
                        }
                }
            }
            else
            {
                if (AssociatedActor.IsOnlineAI)
                {
                    CurrentHealth = Mathf
                        .Clamp(CurrentHealth + hpToSubtract, 0,
                            AssociatedActor.actorStats
                                .currentMaxHealth);
                }
            }
        }

        else
        {
            // Offline, the change is applied with a clamp to the range 0 to currentMaxHealth.
            CurrentHealth = Mathf.Clamp(CurrentHealth + hpToSubtract, 0, Player.stats.currentMaxHealth);

            // For this one profile, each hit also lowers the extra combo damage by 6, kept between
            // 0 and 100.
            if (AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile ==
                RRRiderAttributes.PlayerProfile.SHOVEL_KNIGHT)
            {
                AssociatedActor.actorStats.shovelKnightAdditionalComboDamage = Mathf.Clamp(
                    AssociatedActor.actorStats.shovelKnightAdditionalComboDamage - 6, 0, 100);
            }
        }

        UpdateHPOnHUD();
        // The full-screen bleed effect is shown only offline or for the rider controlled by this
        // computer.
        if ((!OnlineMultiplayerController.onlineModeOn) ||
            (OnlineMultiplayerController.onlineModeOn && Player != null &&
             Player.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER))
        {
            if (Player.rrCamera.BleedBehavior != null)
            {
                Player.rrCamera.BleedBehavior.DoFullScreenDamageEffect();
            }
        }

        // Reaching zero knocks the rider off the bike even when a revival below restores health
        // right after.
        if (CurrentHealth <= 0)
        {
            StartCoroutine(AssociatedActor.Bike.FallOffBikeFromBeatDown());
        }

        // Revivals are tried in order: the one-up ability, then extra lives, then a defy-death
        // roll, all offline only, then the debug setting. The first that applies returns, so later
        // ones are skipped.
        if (CheckForDeath())
        {
            if (!OnlineMultiplayerController.onlineModeOn)
            {
                if (Player.stats.hasExtraLifeAbility)
                {
                    // Set before the heal because AddToCurrentHealth returns early while isAlive
                    // is false.
                    isAlive = true;
                    Player.stats.hasExtraLifeAbility = false;
                    // Zeroed so that the heal of currentMaxHealth lands exactly on the max after
                    // clamping.
                    CurrentHealth = 0;
                    AddToCurrentHealth(Player.stats.currentMaxHealth);
                    PopupNumberCanvas.CreateNewPopup(AssociatedActor.VehicleTransform.position, AssociatedActor,
                        LocalizeLookUp.HUD._1UpUsed, Color.white);
                    return;
                }

                if (Player.stats.extraLifeCount > 0)
                {
                    // The popup shows the count from before the decrement: 3 lives become 2 and
                    // the text starts with 3 and the plural message; 1 becomes 0 and shows 1 with
                    // the singular message.
                    Player.stats.extraLifeCount--;
                    isAlive = true;
                    CurrentHealth = 0f;
                    AddToCurrentHealth(Player.stats.currentMaxHealth);
                    StringBuilder sb = new StringBuilder();
                    sb.Append(Player.stats.extraLifeCount + 1);
                    if (Player.stats.extraLifeCount > 0)
                        sb.Append(LocalizeLookUp.HUD.LivesRemaining);
                    else
                        sb.Append(LocalizeLookUp.HUD.LifeRemaining);
                    PopupNumberCanvas.CreateNewPopup(AssociatedActor.VehicleTransform.position, AssociatedActor,
                        sb.ToString(),
                        Color.white);
                    return;
                }

                if (Player.stats.defyDeathSkillTreeAbility)
                {
                    // Random.value lies between 0 and 1, so this passes about 12% of the time; a
                    // pass restores 35% of max health, for example 70 of 200.
                    if (Random.value <= .12f)
                    {
                        isAlive = true;
                        CurrentHealth = 0f;
                        AddToCurrentHealth(Player.stats.currentMaxHealth * .35f);
                        PopupNumberCanvas.CreateNewPopup(AssociatedActor.VehicleTransform.position, AssociatedActor,
                             LocalizeLookUp.HUD.DefyDeathActiveMessage,
                            Color.white);
                        return;
                    }
                }
            }

            // Applies online as well as offline.
            if (RRDebug.NeverDie)
            {
                Debug.Log("Debug-Keeping player alive because of debug setting");
                isAlive = true;
                CurrentHealth = 0f;
                AddToCurrentHealth(Player.stats.currentMaxHealth);
                return;
            }

            // Only a rider still dead after the revival checks gets the death handling.
            if (!isAlive)
            {
                InformAndRewardActorThatKilledThisActor();

                //stop siren idea playing
                lowHealthAlertAudio.Stop();

                // An offline death tells the game mode, destroys any helmet by removing 9999
                // armor, lowers the song pitch once no player is alive, and adds to the death
                // count before saving stats.
                if (!OnlineMultiplayerController.onlineModeOn)
                {
                    RRGameMode.Current.PlayerDied(Player);

                    if (AssociatedActor.helmet != null)
                    {
                        AssociatedActor.helmet.currentArmorHp -= (9999);
                        AssociatedActor.helmet.ArmorDestroyed();
                    }

                    if (!RRPlayer.IsAtLeastOnePlayerAlive())
                        Manager<AudioManager>.Instance.GraduallyLowerCurrentSongPitch();

                    if (Manager<RRStats>.Instance != null)
                    {
                        Manager<RRStats>.Instance.DeathCount++;
                        if (Manager<SteamManager>.Instance != null)
                            Manager<SteamManager>.Instance.SaveStatsToSteam();
                    }
                }
            }
        }

        // Reached after ordinary damage and after a final death, but not after a revival, which
        // returns early.
        CheckForStartPlayerLowHealthEffects();
    }

    // ============================= PRIVATE METHODS ==============================
    private void CheckForHPRecharge()
    {
        // Adds HPRechargeSpeed per second scaled by frame time, about 1 * 0.016 per frame at 60
        // fps, only while health is below RechargeHPThreshold.
        if (CurrentHealth < RechargeHPThreshold)
            AddToCurrentHealth(HPRechargeSpeed * Time.deltaTime);
    }


    /// <summary>
    /// Plays the alert if alive, then lowers camera saturation each frame until it reaches 0.2 or
    /// the effects are stopped. After 15 more seconds it stops the alert sound and leaves the
    /// saturation where it is.
    /// </summary>
    private IEnumerator BeginDoingPlayerLowHealthEffects()
    {
        if (isAlive)
            lowHealthAlertAudio.Play();

        if (Player.rrCamera != null)
        {
            ColorCorrectionCurves colorCorrection = Player.rrCamera.ColorCorrection;
            if (colorCorrection != null)
            {
                while (currentlyDoingPlayerLowHealthEffects &&
                       colorCorrection.saturation > CameraGoalSaturationWhenPlayerIsLowHealth)
                {
                    colorCorrection.saturation -= CameraChangeSaturationPerSecond * Time.deltaTime;
                    yield return null;
                }
            }
        }

        yield return new WaitForSeconds(15);

        lowHealthAlertAudio.Stop();
    }

    /// <summary>
    /// Stops the alert at once, then raises saturation each frame toward its initial value unless
    /// effects start again; the last step can pass the initial value by up to one frame's change.
    /// </summary>
    private IEnumerator StopDoingPlayerLowHealthEffects()
    {
        lowHealthAlertAudio.Stop();
        if (Player.rrCamera != null)
        {
            ColorCorrectionCurves colorCorrection = Player.rrCamera.ColorCorrection;
            if (colorCorrection != null)
            {
                var cameraInitSaturation = colorCorrection.InitialSaturation;
                while (!currentlyDoingPlayerLowHealthEffects && colorCorrection.saturation < cameraInitSaturation)
                {
                    colorCorrection.saturation += CameraChangeSaturationPerSecond * Time.deltaTime;
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Online, only the HUD of the rider controlled by this computer is refreshed;
    /// network-controlled riders and online AI are skipped.
    /// </summary>
    private void UpdateHPOnHUD()
    {
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (AssociatedActor.multiplayerActorControl ==
                RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK || AssociatedActor.IsOnlineAI)
            {
                return;
            }
        }

        Player.rrHUD.UpdateHPDisplay(false);
    }


    /// <summary>
    /// This only applies on client (non-host) side, because the host player (me) is never killed by a remote client, I'm always killed by the host's local damage detection
    /// </summary>
    public void OnlineMultiplayerKillPlayer()
    {
        // Ignored at the start of a race. Otherwise health is zeroed directly, without the damage
        // path, and the rider is knocked off.
        if (OnlineMultiplayerController.Instance.currentMode ==
            OnlineMultiplayerController.CurrentMode.START_OF_RACE)
            return;
        CurrentHealth = 0;
        CheckForDeath();

        StartCoroutine(AssociatedActor.Bike.FallOffBikeFromBeatDown());

        // Only the local rider refreshes its HUD and gets a revive timer during or at the end of a
        // race. If it is mid-race and has not finished, it also records a death and resets its
        // kill streak.
        if (AssociatedActor.multiplayerActorControl ==
            RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER)
        {
            UpdateHPOnHUD();
            if (OnlineMultiplayerController.Instance.currentMode ==
                OnlineMultiplayerController.CurrentMode.DURING_RACE ||
                OnlineMultiplayerController.Instance.currentMode ==
                OnlineMultiplayerController.CurrentMode.END_OF_RACE)
            {
                StartCoroutine(ReviveOnlineMultiplayerPlayerAfterEnoughTime());
            }

            if (!AssociatedActor.myMultiplayerActorControllerScript.syncFinishedRace)
            {
                if (OnlineMultiplayerController.Instance.currentMode ==
                    OnlineMultiplayerController.CurrentMode.DURING_RACE)
                {
                    AssociatedActor.myMultiplayerActorControllerScript.localPlayerOnlineStats.CallCmdAddDeath();
                    AssociatedActor.myMultiplayerActorControllerScript.localPlayerOnlineStats.currentKillStreak = 0;
                }
            }
        }
    }

    /// <summary>
    /// Zeroes health and knocks the rider off like a kill, but revives after 5 seconds through its
    /// own coroutine, with no death counted, no HUD refresh and no popup.
    /// </summary>
    public void OnlineMultiplayerFakeKillPlayer()
    {
        CurrentHealth = 0;
        CheckForDeath();
        StartCoroutine(AssociatedActor.Bike.FallOffBikeFromBeatDown());
        StartCoroutine(ReviveClientAfterFakeOnlineDeathAfterEnoughTime());
    }

    /// <summary>
    /// Shows a countdown popup and revives after 2 seconds, updating the popup every fixed step; if
    /// the race goes back to its start, it exits without reviving.
    /// </summary>
    IEnumerator ReviveOnlineMultiplayerPlayerAfterEnoughTime()
    {
        int timeBeforeRevive = 2;
        Online_PopupMessageCanvas newPopupMessage = Online_PopupMessageCanvas.CreateNewPopup(Vector3.up * -1,
            null, "Reviving in " + timeBeforeRevive + " seconds...",
            Color.red, 20, false, false);
        float timeOfDeath = Time.time;
        while (Time.time - timeOfDeath < timeBeforeRevive)
        {
            if (OnlineMultiplayerController.Instance.currentMode ==
                OnlineMultiplayerController.CurrentMode.START_OF_RACE)
            {
                // Only the local rider's popup is destroyed on this early exit.
                if (AssociatedActor.multiplayerActorControl ==
                    RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER)
                    if (newPopupMessage.gameObject != null)
                        Destroy(newPopupMessage.gameObject);


                Debug.Log("hitting yield break");
                yield break;
            }

            // Whole seconds left, rounded up by the truncation: 0.4 s elapsed gives 2 - 0 = 2, and
            // 1.6 s gives 2 - 1 = 1.
            int respawnTimer = timeBeforeRevive - (int) (Time.time - timeOfDeath);
            if (respawnTimer > 0)
            {
                string respawnTimerAsString = respawnTimer.ToString();
                newPopupMessage.SetText("Respawning in " + respawnTimerAsString,
                    Vector3.up * -1);
            }
            else if (respawnTimer <= 0)
            {
                newPopupMessage.SetText("Respawning...",
                    Vector3.up * -1);
            }

            yield return new WaitForFixedUpdate();
        }

        Debug.Log("going to end of function");
        if (newPopupMessage.gameObject != null) Destroy(newPopupMessage.gameObject);
        // Reached only when the full 2 seconds pass without the race going back to its start.
        OnlineMultiplayerRevivePlayer(false);
    }

    /// <summary>
    /// Waits 5 seconds and aborts at the start or end of a race; otherwise it heals by
    /// currentMaxHealth and respawns the bike at its current position and rotation.
    /// </summary>
    IEnumerator ReviveClientAfterFakeOnlineDeathAfterEnoughTime()
    {
        int timeBeforeRevive = 5;
        float timeOfDeath = Time.time;
        while (Time.time - timeOfDeath < timeBeforeRevive)
        {
            if (OnlineMultiplayerController.Instance.currentMode ==
                OnlineMultiplayerController.CurrentMode.START_OF_RACE ||
                OnlineMultiplayerController.Instance.currentMode ==
                OnlineMultiplayerController.CurrentMode.END_OF_RACE)
            {
                Debug.Log("hitting yield break");

                yield break;
            }

            yield return new WaitForFixedUpdate();
        }

        AddToCurrentHealth(Player.stats.currentMaxHealth);
        AssociatedActor.Bike.ClientRespawnAfterKnockedOffBike(AssociatedActor.Bike.bikeTransform.position,
            AssociatedActor.Bike.bikeTransform.rotation, true);

        yield break;
    }

    /// <summary>
    /// Revives online: sets isAlive before healing, because AddToCurrentHealth ignores dead riders,
    /// then heals from zero to the online maximum of starting health times the class health bonus.
    /// Only the rider controlled by this computer respawns its bike.
    /// </summary>
    public void OnlineMultiplayerRevivePlayer(bool raceRestarted)
    {
        isAlive = true;
        CurrentHealth = 0;
        StopCoroutine(ReviveOnlineMultiplayerPlayerAfterEnoughTime());
        StopCoroutine(ReviveClientAfterFakeOnlineDeathAfterEnoughTime());
        ObscuredFloat mpStartMaxHP = Player.stats.onlineStartingHealth *
                               AssociatedActor.RiderAttributes.onlineClassBonuses
                                   .health;
        AddToCurrentHealth(mpStartMaxHP);

        if (AssociatedActor.multiplayerActorControl ==
            RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER)
            AssociatedActor.Bike.AttemptRespawnAfterKnockedOffBike(raceRestarted);
    }
}
