/*
 * Configures a swingable melee weapon: attack speeds and damage for players, online players and
 * AI, a critical-attack particle effect created on first use, and whether the weapon breaks
 * deflects. Start turns off copies placed outside any game mode or online session. Online, for
 * actors that are not online AI, it swaps in the online attack speed before running the base
 * setup. GetPlayerWeaponDamagePoints chooses the damage figure. CanBeDeflected combines the base
 * rule with breakDeflectAbility.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SwingableMeleeWeapon : MeleeWeaponBase
{
    const float BrokenWeaponAttackPowerMultiplier = 0.33f; //if our weapon is broken, its damage output will be effected by this multiplier
    const float BrokenWeaponAttackColliderSizeMultiplier = 0.689f; //similarly, if our weapon is broken, the length of its attack collider will be effected by this multiplier
    //if this changes, we must update all blocking colliders in the various avaliable sword combat locations (see SwordCombatLocation1 for example).

    public enum MeleeWeaponAttackSpeed
    {
        SLOWEST,
        VERY_SLOW,
        SLOW,
        FAST
    }

    /// <summary>
    /// Read only by CanBeDeflected; breaking a deflect means the attack cannot be deflected.
    /// </summary>
    public enum BreakDeflectAbility {
        NEVER_BREAKS_DEFLECTS,
        ALWAYS_BREAKS_DEFLECTS,
        ONLY_BREAKS_DEFLECTS_WHEN_USED_BY_PLAYER
    }

    [Tooltip("How fast is this weapon when used by a player?  This value will influence animation speed, and other parameters")]
    public MeleeWeaponAttackSpeed playerWpnAttackSpeed;
    /// <summary>
    /// Replaces playerWpnAttackSpeed in Start when online mode is on and the actor is not an online
    /// AI.
    /// </summary>
    public MeleeWeaponAttackSpeed onlinePlayerWpnAttackSpeed;
    [Tooltip("How fast is this weapon when used by an AI?  This value will influence animation speed, and other parameters")]
    public MeleeWeaponAttackSpeed AIWpnAttackSpeed;
    public float WeaponBaseAttackDamagePts;
    /// <summary>
    /// An anti-cheat obscured float, converted to float when returned. It is used only online and
    /// is never scaled by the broken multiplier.
    /// </summary>
    public ObscuredFloat WeaponBaseAttackDamagePtsOnline;
    public float WeaponBaseAttackDamagePtsForAI;
    [Tooltip("All of the different audio sources that can play when we throw an attack. This way it won't be the same sound every time.")]
    public AudioSource[] AttackAudioSources;
    [Tooltip("Where we'll place our particle effect that we'll play when the player does a critical attack (this is in addition to the critical attack weapon trail.)")]
    [SerializeField] Transform critAttackEffectPlacement;
    [SerializeField, Tooltip("The particle effect that will play when the player uses this weapon for a critical attack (this is in addition to the critical attack weapon trail.)")]
    ParticleSystem critAttackPartEffectPrefab;
    [SerializeField, Tooltip("When the opponent attempts to deflect this weapon, the weapon will break through and hit the opponent anyway.")]
    BreakDeflectAbility breakDeflectAbility;

    /// <summary>
    /// Instance created from critAttackPartEffectPrefab on first access of
    /// CritAttackParticleEffect, then reused.
    /// </summary>
    ParticleSystem critAttackParticleEffect;
    
    [Range(1f, 100f)]
    [SerializeField, Tooltip("Whenever the player gets this weapon, its durability is set to this value. It then is reduced when the weapon hits something  AI actors don't have to worry about this.")]
    protected float DurabilityInitForPlayer = 100f;
    public static float MaxPossibleWeaponDurability = 100f;

    protected override void Start()
    {
        // With no current game mode and no online session, the component disables itself and
        // returns before base.Start, so no base setup runs.
        if (RRGameMode.Current == null && !OnlineMultiplayerController.onlineModeOn)
        {

            BradaNo.Tools.Logging.PDLogger.LogWarning(this, "Setup-Our weapon was left in our scene as a standalone! Don't do this! Destroying now");
            enabled = false;
            return;
        }

        if (OnlineMultiplayerController.onlineModeOn && !associatedActor.IsOnlineAI)
        {
            playerWpnAttackSpeed = onlinePlayerWpnAttackSpeed;
        }

        // Called after the speed swap, so anything base.Start reads sees the final speed.
        base.Start();    
    }
    
    /// <summary>
    /// Instantiates the prefab once, copies the placement's position and rotation, and parents it
    /// to the placement's parent, so it sits beside the placement rather than under it. If no
    /// prefab is set it warns, pauses and returns null, and it tries again on every later access.
    /// </summary>
    public ParticleSystem CritAttackParticleEffect
    {
        get
        {
            if (critAttackParticleEffect == null)
            {
                if (critAttackPartEffectPrefab != null)
                {
                    critAttackParticleEffect = Instantiate(critAttackPartEffectPrefab) as ParticleSystem;
                    Transform critAttackEffectPartTransform = critAttackParticleEffect.transform;
                    critAttackEffectPartTransform.position = critAttackEffectPlacement.position;
                    critAttackEffectPartTransform.rotation = critAttackEffectPlacement.rotation;
                    critAttackEffectPartTransform.SetParent(critAttackEffectPlacement.parent);
                }
                else
                {
                    BradaNo.Tools.Logging.PDLogger.LogWarning(this, "No critical attack particle effect prefab setup for this weapon.");
                    RRUtility.ErrorPause();
                }
            }

            return critAttackParticleEffect;
        }
    }

    public bool IsBroken { get; private set; }

    public float GetPlayerWeaponDamagePoints()
    {
        // Online play returns the online damage straight away, skipping the broken check.
        if (OnlineMultiplayerController.onlineModeOn)
        {
            return WeaponBaseAttackDamagePtsOnline;
        }

        if (IsBroken) {
            // Example: 30 base damage on a broken weapon gives 30 × 0.33 = 9.9.
            return WeaponBaseAttackDamagePts * BrokenWeaponAttackPowerMultiplier;
        } else {
            return WeaponBaseAttackDamagePts;
        }
    }

    /// <summary>
    /// False if the base says the attack can't be deflected, or if the weapon always breaks
    /// deflects, or if it breaks them only for players and the owner is a player. Otherwise true.
    /// </summary>
    public override bool CanBeDeflected () {
        if (!base.CanBeDeflected ()) {
            return false;
        }

        if (breakDeflectAbility == BreakDeflectAbility.ALWAYS_BREAKS_DEFLECTS) {
            return false;
        } else if (breakDeflectAbility == BreakDeflectAbility.ONLY_BREAKS_DEFLECTS_WHEN_USED_BY_PLAYER &&
                   associatedActor.IsPlayer) {
            return false;
        }

        return true;
    }
}
