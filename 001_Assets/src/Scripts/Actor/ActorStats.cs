/*
 * Holds one actor's tunable stats as a Unity component: vulnerabilities, damage resistances, crit,
 * health, nitro, money and XP, per-mission flags and many gain multipliers. Most stats come as a
 * startOfRun field, which the tooltips describe as the value before skill tree or store changes,
 * paired with a current field. The fields are public, so other code reads and writes them
 * directly. Nitro is the one stat read through a property: CurrentNitro picks either an offline
 * float or an obscured online copy, depending on whether online mode is on. AI actors get their
 * crash and death-zone HP losses only after SetupActualCrashAndDeathZoneValuesForAIActors copies
 * them in.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActorStats : MonoBehaviour {
    [Tooltip("What happens when this actor is kicked by another actor? How much should he be pushed?")]
    public KickVulnerability kickVulnerability;

    [Tooltip("How vulnerable is this actor to being grabbed? How long does it take until he breaks free from the grab?")]
    public GrabSusceptibility grabSusceptibility;

    [Tooltip("How vulnerable is this actor to being stunned by a stun gun")]
    public StunVulnerability stunVulnerability;

    /// <summary>
    /// Range only limits the inspector slider; code can still assign values outside 0 to 1.
    /// </summary>
    [Range(0f, 1f), Tooltip("Explosive damage resistance, 0 is no resistance")]
    public float explosiveDmgResistance;

    /// <summary>
    /// NonSerialized keeps this out of scenes and prefabs, so each instance starts at zero and only
    /// code sets it; the same holds for every NonSerialized field here.
    /// </summary>
    [System.NonSerialized]
    public float shovelKnightAdditionalComboDamage;

    /// <summary>
    /// Current value with no initializer; its vanilla counterpart, startOfRunChanceOfDisarmingEnemy
    /// below, defaults to 0.2.
    /// </summary>
    public float currentChanceOfDisarmingEnemy;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float startOfRunBaseDmgResistance;
    public float baseDmgResistance;
    [System.NonSerialized]
    public float bluntWeaponDmgResistance;
    [System.NonSerialized]
    public float swordWeaponDmgResistance;

    /// <summary>
    /// Unlike explosive resistance, the inspector range here reaches down to -6, so negative
    /// resistance values can be authored.
    /// </summary>
    [Range(-6.0f, 1f)]
    public float bulletDmgResistance;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float startOfRunCombatDmgResistance;
    public float combatDmgResistance;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float startOfRunCrashDmgResistance;
    public float crashDmgResistance;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float startOfRunAlliesHaveIncreasedHealth;
    public float alliesHaveIncreasedHealth;

    /// <summary>
    /// Do we start with a powershield? Receiving damage will also not interrupt an attack.
    /// </summary>
    [System.NonSerialized, Tooltip("Do we start with a powershield? Receiving damage will also not interrupt an attack.")]
    public bool hasPowerShield;

    /// <summary>
    /// If this is true, our bike will have a powershield on it. This will make it push things out of the way that are in front of it, rather than crash. 
    /// </summary>
    [Tooltip("If this is true, our bike will have a powershield on it. This will make it push things out of the way that are in front of it, rather than crash.")]
    public bool powerShieldOnBike;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float startOfRunBaseCritPercentChance;
    public float currentCritPercentChance;

    [Tooltip("This is whether you can get knocked off your bike from taking damage.")]
    public bool ActorCanGetKnockedOffBikeFromDamage;
    [Tooltip("This is what percentage of damage you must receive to get knocked off your bike.")]
    public float ActorPercentageDamageToFallOffBike = 0.50f;
    public float actorDamageTakenTrackerForPurposeOfFallingOff;

    /// <summary>
    /// Unity does not serialize auto-properties, so this stays 0 until code sets it;
    /// SetupActualCrashAndDeathZoneValuesForAIActors fills it for AI actors.
    /// </summary>
    public float ActualHPLossOnCrash { get; set; }
    [Tooltip("If our actor is NOT player-controlled, this is how much HP he'll lose when he crashes into a car or obstacle.")]
    public float aiActorHPLossOnCrash = 9999.0f;
    [System.NonSerialized]
    public float actualHPLossOnDeathZone;
    [Tooltip("If this actor is not player-controlled, this is how much hp he'll lose when he falls off a cliff.")]
    public float aiActorHPLossOnDeathZone = 99999.0f;

    [Tooltip("DO NOT USE THIS IT ISN'T READY FOR EARLY ACCESS. This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunVampiricAttackMultiplier;
    public float VampiricAttackMultiplier;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunAmountOfXPToKeepWhenRestartingMultiplier;
    public float AmountOfXPToKeepWhenRestartingMultiplier;

    [System.NonSerialized]
    public int currentMoney;
    [System.NonSerialized]
    public int totalMoneyOverEntireRun;
    [System.NonSerialized]
    public int currentXP;

    public bool hasTrafficIsOnYourTeamThisMission;

    public bool hasDoubleDamageThisMission;

    public bool hasDoubleCashThisMission;

    public bool HurtSelfAndDo110PercentDmgToEnemy;

    public bool TakeIncreasedDamageForIncreasedCashAndExperienceGain;

    /// <summary>
    /// Multiplier pairs here start at 1, which leaves a scaled amount unchanged.
    /// </summary>
    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float startOfRunBaseAttackDamageMultiplier = 1f;
    public float currentAttackDamageMultiplier = 1f;

	public float attackDamageMultiplierAgainstAI = 1f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float startOfRunChanceOfDisarmingEnemy = 0.2f;
    [Tooltip("This is the vanilla value without any skill tree or store modifications. Only applies to player-controlled actors.")]
    public float startOfRunMaxHealth = 150f;
    /// <summary>
    /// ObscuredFloat from the CodeStage AntiCheat package keeps the value obscured in memory and
    /// converts implicitly to and from float; because it is NonSerialized, it always starts at the
    /// 100 initializer.
    /// </summary>
    [System.NonSerialized]
    public ObscuredFloat onlineStartingHealth = 100.0f;    
    [Tooltip("The max health for AI actors. Player actors will have this set at runtime, based on the startOfRunMaxHealth.")]
    public float currentMaxHealth = 150f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float startOfRunBaseHitStunTimeLengthMultiplier = 1f;
    public float currentHitStunTimeLengthMultiplier = 1f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float startOfRunBaseCritChargeRate = 1f;
    public float currentCritChargeRate = 1f;

    /// <summary>
    /// Unlike the other multipliers, crit damage defaults to 1.75 rather than 1.
    /// </summary>
    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float startOfRunBaseCritDamageMultiplier = 1.75f;
    public float currentCritDamageMultiplier = 1.75f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float startOfRunMaxNitro = 80f;
    /// <summary>
    /// Nitro is kept in separate offline and online fields; the online ones are NonSerialized, so
    /// inspector values never override their 80 initializers.
    /// </summary>
    public float actualMaxNitro = 80.0f;
    [System.NonSerialized]
    public float onlineMaxNitro = 80.0f;    
    public float currentNitro = 80.0f;
    [System.NonSerialized]
    public ObscuredFloat currentNitro_online = 80.0f;

    /// <summary>
    /// Sends every read and write to currentNitro or currentNitro_online, according to
    /// OnlineMultiplayerController.onlineModeOn at the moment of access; the two fields never sync,
    /// so a value written in one mode is not seen after the mode flips.
    /// </summary>
    public float CurrentNitro {
        get {
            if (OnlineMultiplayerController.onlineModeOn)
                return currentNitro_online;
            else
                return currentNitro;
        }
        set {
            if (OnlineMultiplayerController.onlineModeOn) {
                currentNitro_online = value;
            } else {
                currentNitro = value;
            }
        }
    }

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunMoneyGainMultiplier = 1f;
    public float MoneyGainMultiplier = 1f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunSuperMoneyGainMultiplier = 1f;
    public float SuperMoneyGainMultiplier = 1f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunMissionCashRewardMultiplier = 1f;
    public float MissionCashRewardMultiplier = 1f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunMrMoneyGainMultiplier = 1f;
    public float MrMoneyGainMultiplier = 1f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunMrNitroGainMultiplier = 1f;
    public float MrNitroGainMultiplier = 1f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunMrHealthGainMultiplier = 1f;
    public float MrHealthGainMultiplier = 1f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunExperienceMultiplier = 1f;
    public float ExperienceMultiplier = 1f;
    
    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunHealthGainMultiplier = 1f;
    public float HealthGainMultiplier = 1f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunWeaponDurabilityMultiplier = 1f;
    public float WeaponDurabilityMultiplier = 1f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunAmmoMultiplier = 1f;
    public float AmmoMultiplier = 1f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunStoreCostReductionMultiplier = 1f;
    public float StoreCostReductionMultiplier = 1f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunNitroGainMultiplier = 1.0f;
    public float NitroGainMultiplier = 1.0f;

    [Tooltip("This is the vanilla value without any skill tree or store modifications")]
    public float StartOfRunAllyAttackMultiplier = 1.0f;
    public float AllyAttackMultiplier = 1.0f;

    public float StartOfRunStoreHealthMultiplier = 1.0f;
    public float StoreHealthMultiplier = 1.0f;

    /// <summary>
    /// Unity does not serialize readonly fields, so 1.25 cannot be changed in the inspector or at
    /// runtime.
    /// </summary>
    public readonly float selfInflictDamageAmountWhenUsingRazorBlade = 1.25f;

    /// <summary>
    /// Copies the AI defaults into the working crash and death-zone losses; until this runs, both
    /// read 0 because neither is serialized.
    /// </summary>
    public void SetupActualCrashAndDeathZoneValuesForAIActors() {
        ActualHPLossOnCrash = aiActorHPLossOnCrash;
        actualHPLossOnDeathZone = aiActorHPLossOnDeathZone;
    }

    /// <summary>
    /// Empty here; it does nothing unless a subclass overrides it.
    /// </summary>
    public virtual void StartupInitialPowerupsAndAddons() {
        
    }

    /// <summary>
    /// Unity serializes enum fields as their integer value, so inserting or reordering members
    /// shifts what existing prefabs hold; the same applies to the two enums below.
    /// </summary>
    public enum GrabSusceptibility {
        BREAKS_GRABS_SLOWLY, BREAKS_GRABS_QUICKLY, UNGRABBABLE, NEVER_BREAKS_GRABS
    }

    public enum KickVulnerability {
        PUSHED_FAR, BARELY_PUSHED, NO_REACTION
    }

    public enum StunVulnerability {
        CAN_BE_STUNNED, CANNOT_BE_STUNNED
    }
}
