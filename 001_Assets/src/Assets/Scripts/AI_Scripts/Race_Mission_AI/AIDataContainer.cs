/*
 * Holds AI driving and combat tuning numbers as a Unity ScriptableObject asset. Each value is a
 * private serialized field, edited in the inspector and exposed through a get-only property, so
 * code that reads the asset cannot write back through it. The values cover base speed and gas
 * pedal, rubberbanding for stay-near-player, takedown and race AI, start-of-race separation,
 * magneting, difficulty offsets per tier (including rooftops and advanced-car variants), melee
 * check timing, gas pedal thresholds, lane switching, enemy layers and traffic car physics. The
 * class has no logic of its own: nothing here clamps, combines or validates the numbers. The
 * meaning of each value, and how paired values relate, is decided by the code that reads them.
 */
using UnityEngine;
using BradaNo.Tools.Presentation;

// This script contains variable for all AI.  AI can potentially be better or worse based on the numbers used.
//  The most important part here is the relationship between all the variables.  For example: how much speed we 
//  add to a driver ahead while magneting based off of the speed of the driver ahead VS target speed VS the amount
//  of difference between our speed and his speed.

public class AIDataContainer : ScriptableObject
{
    /// <summary>
    /// This is a compile-time constant, so it is built into every caller and is not part of the
    /// serialized asset; changing it takes a rebuild, not an inspector edit. At 0.05 seconds it
    /// works out to 1 / 0.05 = 20 control updates per second.
    /// </summary>
    public const float ControlUpdateFrequencyInSeconds = .05f;
    /////////////////
    //Base Variables
    [SerializeField]
    [Tooltip("Base target speed with no modifiers")]
    private float baseSpeed = 0;
    /// <summary>
    /// Every property in this class follows this shape: a getter with no setter over a private
    /// serialized field. Readers always see whatever the asset holds, and the inspector is the only
    /// shown place where a value changes.
    /// </summary>
    public float BaseSpeed {
        get { return baseSpeed; }
    }

    /// <summary>
    /// This floor is stored independently of BaseSpeed. Nothing in this class stops the asset from
    /// holding a base speed below this minimum.
    /// </summary>
    [Tooltip("Overall minimum speed AI can go")]
    [SerializeField]
    private float minimumSpeed = 0;
    public float MinimumSpeed {
        get { return minimumSpeed; }
    }

    /// <summary>
    /// This is the unmodified gas pedal value. The stored limits MinimumGasPedalAmount and
    /// MaximumGasPedalAmount are separate fields, and this class does not apply them to it.
    /// </summary>
    [SerializeField]
    [Tooltip("Amount of gas pedal applied with no modifiers")]
    private float baseGasPedal = 0;
    public float BaseGasPedal {
        get { return baseGasPedal; }
    }

    // General AI Variables
    [Tooltip("Stay In Front AI will try to stay in front the player by this many road nodes")]
    [SerializeField]
    [PDHeader("General AI Variables")]
    private int numberOfRoadNodesAwayFromPlayerForStayInFrontAI;
    /// <summary>
    /// This is an int counted in road nodes, not a distance in units like the float thresholds
    /// further down. If the asset never sets it, it reads as 0.
    /// </summary>
    public int NumberOfRoadNodesAwayFromPlayerForStayInFrontAI {
        get { return numberOfRoadNodesAwayFromPlayerForStayInFrontAI; }
    }

    /// <summary>
    /// Stay-in-front magneting reduction comes in two separate values: this base one and an
    /// AdvancedCars variant declared next, which has the same tooltip text. The class holds both
    /// and does not pick between them.
    /// </summary>
    [SerializeField]
    [Tooltip("For stay in front of player AI, reduce magneting by this amount")]
    private float stayInFrontPlayerMagnetingModifier;
    public float StayInFrontPlayerMagnetingModifier {
        get { return stayInFrontPlayerMagnetingModifier; }
    }

    [SerializeField]
    [Tooltip("For stay in front of player AI, reduce magneting by this amount")]
    private float stayInFrontPlayerMagnetingModifierAdvancedCars;
    public float StayInFrontPlayerMagnetingModifierAdvancedCars {
        get { return stayInFrontPlayerMagnetingModifierAdvancedCars; }
    }

    //Stay near player AI variables
    [SerializeField]
    [PDHeader("Stay-Near-Player AI Variables")]
    [Tooltip("The catch up speed when stay near player  AI is rubberbanding")]
    private float stayNearPlayerCatchUpSpeed;
    /// <summary>
    /// Catch-up speed for stay-near-player rubberbanding has three independent values: base,
    /// rooftops and advanced cars. Slow-down speed below has only one general value plus a nitro
    /// variant.
    /// </summary>
    public float StayNearPlayerCatchUpSpeed {
        get { return stayNearPlayerCatchUpSpeed; }
    }

    [Tooltip("The catch up speed when stay near player  AI is rubberbanding, only for rooftops")]
    [SerializeField]
    private float stayNearPlayerCatchUpSpeedRooftops;
    public float StayNearPlayerCatchUpSpeedRooftops {
        get { return stayNearPlayerCatchUpSpeedRooftops; }
    }

    [Tooltip("The catch up speed when stay near player  AI is rubberbanding")]
    [SerializeField]
    private float stayNearPlayerCatchUpSpeedAdvancedCars;
    public float StayNearPlayerCatchUpSpeedAdvancedCars {
        get { return stayNearPlayerCatchUpSpeedAdvancedCars; }
    }

    [SerializeField]
    [Tooltip("The slow down speed when stay near player  AI is rubberbanding")]
    private float stayNearPlayerSlowDownSpeed;
    public float StayNearPlayerSlowDownSpeed {
        get { return stayNearPlayerSlowDownSpeed; }
    }

    /// <summary>
    /// This caps catch-up speed while the player uses nitro. It is a separate ceiling, and nothing
    /// here compares it with StayNearPlayerCatchUpSpeed or its variants.
    /// </summary>
    [Tooltip("The max catch up speed when a stay-near-player AI is rubberbanding and behind the player AND the player is using nitro.")]
    [SerializeField]
    private float maxStayNearPlayerCatchupSpeedWhenPlayerUsingNitro;
    public float MaxStayNearPlayerCatchupSpeedWhenPlayerUsingNitro {
        get { return maxStayNearPlayerCatchupSpeedWhenPlayerUsingNitro; }
    }

    /// <summary>
    /// This slow-down value applies for the in-front-and-nitro case and is stored separately from
    /// StayNearPlayerSlowDownSpeed. The asset may set either one without the other.
    /// </summary>
    [SerializeField]
    [Tooltip("The slow down speed when stay near player AI is rubberbanding and in front of the player AND the player is using nitro")]
    private float stayNearPlayerSlowDownSpeedWhenPlayerUsingNitro;
    public float StayNearPlayerSlowDownSpeedWhenPlayerUsingNitro {
        get { return stayNearPlayerSlowDownSpeedWhenPlayerUsingNitro; }
    }

    //Takedown AI variables
    [Tooltip("Amount time the AI will keep racers (and takedown targets) separate in the beginning of a race in order to create some distance between them quickly despite the fact that they all start in a big group.")]
    [SerializeField]
    [PDHeader("Racer & Takedown Target AI Variables")]
    private float amountOfTimeForSeparatingRacers;
    /// <summary>
    /// The separation window length and the per-racer speed change below are two independent
    /// numbers. Neither the unit of this duration nor how the speed change is spread across racers
    /// is fixed by this class.
    /// </summary>
    public float AmountOfTimeForSeparatingRacers {
        get { return amountOfTimeForSeparatingRacers; }
    }

    [Tooltip("Amount of added speed for each racer (and takedown targets) to keep racers and takedown targets separate front one another in the beginning of a race")]
    [SerializeField]
    private float amountOfSpeedChangeForSeparatingRacers;
    public float AmountOfSpeedChangeForSeparatingRacers {
        get { return amountOfSpeedChangeForSeparatingRacers; }
    }

    /// <summary>
    /// BaseSpeedModifierMinimum and BaseSpeedModifierMaximum form a range for spreading racer
    /// speeds. They are stored independently, and nothing here keeps the minimum at or below the
    /// maximum. The explicit "= 0" changes nothing, because a C# float field already starts at 0
    /// and the serialized asset value replaces it either way.
    /// </summary>
    [SerializeField]
    [Tooltip("Minimum amount added to racer or takedown target speed (throughout the race, not just at the beginning) when giving them variable speeds (so that they spread out).")]
    private float baseSpeedModifierMinimum = 0;
    public float BaseSpeedModifierMinimum {
        get { return baseSpeedModifierMinimum; }
    }

    [SerializeField]
    [Tooltip("Maximum amount added to racer or takedown target speed (throughout the race, not just at the beginning) when giving them variable speeds (so that they spread out).")]
    private float baseSpeedModifierMaximum;
    public float BaseSpeedModifierMaximum {
        get { return baseSpeedModifierMaximum; }
    }

    /// <summary>
    /// This is a distance threshold for takedown targets, separate from the magneting distances
    /// below. The class does not order the two kinds of distance against each other.
    /// </summary>
    [Tooltip("Within this distance from the player, our takedown targets will modulate their gas pedal to stay near the player, regardless of whether they're 'fully' magneted to the player or not.")]
    [PDHeader("Takedown AI Variables")]
    [SerializeField]
    private float distToPlayerToBehaveLikeStayNearPlayer;
    public float DistToPlayerToBehaveLikeStayNearPlayer {
        get { return distToPlayerToBehaveLikeStayNearPlayer; }
    }

    /// <summary>
    /// This is stored as a per-distance rate, going by its tooltip. A rooftops-only value follows
    /// as its own field, so switching between the general and rooftops rate happens in the reading
    /// code.
    /// </summary>
    [SerializeField]
    [Tooltip("Amount of speed change for each distance player is away from furthest AI")]
    private float takedownParticipantRubberbandingSpeedModifier;
    public float TakedownParticipantRubberbandingSpeedModifier {
        get { return takedownParticipantRubberbandingSpeedModifier; }
    }

    [SerializeField]
    [Tooltip("ROOFTOPS ONLY: Amount of speed change for each distance player is away from furthest AI")]
    private float rooftopsTakedownParticipantRubberbandingSpeedModifier;
    public float RooftopsTakedownParticipantRubberbandingSpeedModifier {
        get { return rooftopsTakedownParticipantRubberbandingSpeedModifier; }
    }

    /// <summary>
    /// The minimum and maximum takedown rubberbanding speeds are two unrelated fields here. Any
    /// clamping of a computed speed to them is done by callers, and an asset with minimum above
    /// maximum is not rejected.
    /// </summary>
    [Tooltip("Minimum rubberbanding speed for takedown participant AI")]
    [SerializeField]
    private float minimumTakedownParticipantRubberbandingSpeed = 0;
    public float MinimumTakedownParticipantRubberbandingSpeed {
        get { return minimumTakedownParticipantRubberbandingSpeed; }
    }

    [SerializeField]
    [Tooltip("Maximum rubberbanding speed for takedown participant AI")]
    private float maximumTakedownParticipantRubberbandingSpeed;
    public float MaximumTakedownParticipantRubberbandingSpeed {
        get { return maximumTakedownParticipantRubberbandingSpeed; }
    }

    /// <summary>
    /// This value is described as added to the maximum gas pedal. It is its own field, so the
    /// result of that addition can exceed MaximumGasPedalAmount, since no check here prevents it.
    /// </summary>
    [Tooltip("Takedown targets will have this ADDED to their max gas pedal value when trying to catch up with the player.")]
    [SerializeField]
    private float takedownTargetCatchupGasPedalModifier;
    public float TakedownTargetCatchupGasPedalModifier {
        get { return takedownTargetCatchupGasPedalModifier; }
    }

    //Race Mission AI variables
    [SerializeField]
    [Tooltip("Amount of speed change for each distance player is away from furthest AI")]
    [PDHeader("Race Mission AI Variables")]
    private float raceParticipantRubberbandingSpeedModifier;
    /// <summary>
    /// Race-mission rubberbanding mirrors the takedown set above with a per-distance modifier and a
    /// min/max pair. Unlike the takedown set, it has no rooftops-only modifier.
    /// </summary>
    public float RaceParticipantRubberbandingSpeedModifier {
        get { return raceParticipantRubberbandingSpeedModifier; }
    }

    [Tooltip("Minimum rubberbanding speed for get to end of track AI")]
    [SerializeField]
    private float minimumRaceMissionParticipantRubberbandingSpeed = 0;
    public float MinimumRaceMissionParticipantRubberbandingSpeed {
        get { return minimumRaceMissionParticipantRubberbandingSpeed; }
    }

    [SerializeField]
    [Tooltip("Maximum rubberbanding speed for get to end of track AI")]
    private float maximumRaceMissionParticipantRubberbandingSpeed;
    public float MaximumRaceMissionParticipantRubberbandingSpeed {
        get { return maximumRaceMissionParticipantRubberbandingSpeed; }
    }

    //Magneting AI variables
    [PDHeader("Magneting Variables")]
    [Tooltip("Distance away from player where fully magneting begins for any AI type.  Full magneting means that our AI actually chose a player (or ally) to swerve into and match speeds with.  Within this distance, the AI will try to align with their magneting target, if magneting is enabled (for combat) by matching their speed in a smooth acceleration/deceleration.")]
    [SerializeField]
    private float defaultFullyMagnetingDistance;
    /// <summary>
    /// This is the general full-magneting distance. StayNearPlayerMagnetingDistance below is a
    /// second distance, and its tooltip says the larger of the two is used. That choice of the
    /// maximum is not made in this class, which only stores both numbers.
    /// </summary>
    public float DefaultFullyMagnetingDistance {
        get { return defaultFullyMagnetingDistance; }
    }

    [Tooltip("Within this distance from the player, 'stay near player AI' (non mission participants) will magnet to the player, regardless of whether our AI is 'fully' magneting the player.  These types of AI will use this or the 'default Magneting Distance' variable: whichever is larger.")]
    [SerializeField]
    private float stayNearPlayerMagnetingDistance;
    public float StayNearPlayerMagnetingDistance {
        get { return stayNearPlayerMagnetingDistance; }
    }

    [Tooltip("When our AI is trying to magnet to his player-controlled target, if the player is using nitro, he can't go any faster than this amount.  This is so that the player doesn't feel like nitro is totally useless.")]
    [SerializeField]
    private float maxMagnetingSpeedWhenPlayerUsingNitro;
    /// <summary>
    /// This caps magneting speed when the player-controlled target uses nitro. It is stored apart
    /// from MaximumMagnetingSpeed and its advanced-car variant, and this class does not reconcile
    /// them.
    /// </summary>
    public float MaxMagnetingSpeedWhenPlayerUsingNitro {
        get { return maxMagnetingSpeedWhenPlayerUsingNitro; }
    }

    [Tooltip("If our AI is magneting to a target (a player, ally, etc), he'll stop mangeting of the target's forward speed becomes larger than this value.")]
    [SerializeField]
    private float minimumSpeedOfTargetToMagnet;
    /// <summary>
    /// This is a single threshold on the magneting target's forward speed. The comparison against
    /// it, and which side of it ends magneting, are in the code that reads the property.
    /// </summary>
    public float MinimumSpeedOfTargetToMagnet {
        get { return minimumSpeedOfTargetToMagnet; }
    }

    [SerializeField]
    [Tooltip("Amount of speed to add for each distance unit when magneting")]
    private float magnetingSpeedModifier;
    /// <summary>
    /// This modifier is stored per distance unit. The behind and in-front factors that follow each
    /// have a general and an AdvancedCars field, four values in all, and the class does not choose
    /// between them by position or car type.
    /// </summary>
    public float MagnetingSpeedModifier {
        get { return magnetingSpeedModifier; }
    }

    [SerializeField]
    [Tooltip("Amount of speed modifier to add when magneting target is behind")]
    private float magnetingBehindFactor;
    public float MagnetingBehindFactor {
        get { return magnetingBehindFactor; }
    }

    [Tooltip("Amount of speed modifier to add when magneting target is behind")]
    [SerializeField]
    private float magnetingBehindFactorAdvancedCars;
    public float MagnetingBehindFactorAdvancedCars {
        get { return magnetingBehindFactorAdvancedCars; }
    }

    [Tooltip("Amount of speed modifier to add when magneting target is in front")]
    [SerializeField]
    private float magnetingInFrontFactor;
    public float MagnetingInFrontFactor {
        get { return magnetingInFrontFactor; }
    }

    [SerializeField]
    [Tooltip("Amount of speed modifier to add when magneting target is in front")]
    private float magnetingInFrontFactorAdvanedCars;
    public float MagnetingInFrontFactorAdvanedCars {
        get { return magnetingInFrontFactorAdvanedCars; }
    }

    [Tooltip("Minimum magneting speed")]
    [SerializeField]
    private float minimumMagnetingSpeed;
    /// <summary>
    /// The minimum and maximum magneting speeds bound magneting speed as stored values only. The
    /// maximum has an AdvancedCars variant but the minimum does not, so both car kinds share this
    /// one floor.
    /// </summary>
    public float MinimumMagnetingSpeed {
        get { return minimumMagnetingSpeed; }
    }

    [Tooltip("Maximum magneting speed")]
    [SerializeField]
    private float maximumMagnetingSpeed;
    public float MaximumMagnetingSpeed {
        get { return maximumMagnetingSpeed; }
    }

    [Tooltip("Maximum magneting speed")]
    [SerializeField]
    private float maximumMagnetingSpeedAdvancedCars;
    public float MaximumMagnetingSpeedAdvancedCars {
        get { return maximumMagnetingSpeedAdvancedCars; }
    }

    /// <summary>
    /// Race difficulty offsets come in seven tiers: VeryEasy, Easy, LessEasy, Normal, SuperNormal,
    /// Hard and VeryHard. Three rooftops-only tiers follow: Easy, Normal and Hard. Each is added to
    /// target speed per its tooltip, so a tier left at 0 changes nothing. The mapping from a
    /// difficulty setting to one of these properties is done by the reading code.
    /// </summary>
    [PDHeader("Race Participant Driving Difficulty Speed")]
    [Tooltip("Amount added to target speed for very easy difficulty")]
    [SerializeField]
    private float speedDifficultyModifierVeryEasy = 0;
    public float SpeedDifficultyModifierVeryEasy {
        get { return speedDifficultyModifierVeryEasy; }
    }

    [Tooltip("Amount added to target speed for  easy difficulty")]
    [SerializeField]
    private float speedDifficultyModifierEasy = 0;
    public float SpeedDifficultyModifierEasy {
        get { return speedDifficultyModifierEasy; }
    }

    [Tooltip("Amount added to target speed for less easy difficulty")]
    [SerializeField]
    private float speedDifficultyModifierLessEasy = 0;
    public float SpeedDifficultyModifierLessEasy {
        get { return speedDifficultyModifierLessEasy; }
    }

    [Tooltip("Amount added to target speed for  Hard difficulty")]
    [SerializeField]
    private float speedDifficultyModifierNormal = 0;
    public float SpeedDifficultyModifierNormal {
        get { return speedDifficultyModifierNormal; }
    }

    [Tooltip("Amount added to target speed for more Hard difficulty")]
    [SerializeField]
    private float speedDifficultyModifierSuperNormal = 0;
    public float SpeedDifficultyModifierSuperNormal {
        get { return speedDifficultyModifierSuperNormal; }
    }

    [Tooltip("Amount added to target speed for  hard difficulty")]
    [SerializeField]
    private float speedDifficultyModifierHard = 0;
    public float SpeedDifficultyModifierHard {
        get { return speedDifficultyModifierHard; }
    }

    [Tooltip("Amount added to target speed for  very hard difficulty")]
    [SerializeField]
    private float speedDifficultyModifierVeryHard = 0;
    public float SpeedDifficultyModifierVeryHard {
        get { return speedDifficultyModifierVeryHard; }
    }

    [Tooltip("ROOFTOPS ONLY: Amount added to target speed for rooftops easy difficulty")]
    [SerializeField]
    private float rooftopsSpeedDifficultyModifierEasy = 0;
    public float RooftopsSpeedDifficultyModifierEasy {
        get { return rooftopsSpeedDifficultyModifierEasy; }
    }

    [Tooltip("ROOFTOPS ONLY: Amount added to target speed for rooftops normal difficulty")]
    [SerializeField]
    private float rooftopsSpeedDifficultyModifierNormal = 0;
    public float RooftopsSpeedDifficultyModifierNormal {
        get { return rooftopsSpeedDifficultyModifierNormal; }
    }

    [Tooltip("ROOFTOPS ONLY: Amount added to target speed for rooftops hard difficulty")]
    [SerializeField]
    private float rooftopsSpeedDifficultyModifierHard = 0;
    public float RooftopsSpeedDifficultyModifierHard {
        get { return rooftopsSpeedDifficultyModifierHard; }
    }

    /// <summary>
    /// The takedown offsets repeat the race layout exactly, with the same seven tiers and the same
    /// three rooftops tiers, as separate fields. A race tier and a takedown tier with the same name
    /// can therefore hold different numbers.
    /// </summary>
    [PDHeader("Takedown Participant Driving Difficulty Speed Modifiers")]
    [Tooltip("Amount added to target speed for very easy difficulty")]
    [SerializeField]
    private float takeDownSpeedDifficultyModifierVeryEasy = 0;
    public float TakeDownSpeedDifficultyModifierVeryEasy {
        get { return takeDownSpeedDifficultyModifierVeryEasy; }
    }

    [Tooltip("Amount added to target speed for  easy difficulty")]
    [SerializeField]
    private float takeDownSpeedDifficultyModifierEasy = 0;
    public float TakeDownSpeedDifficultyModifierEasy {
        get { return takeDownSpeedDifficultyModifierEasy; }
    }

    [Tooltip("Amount added to target speed for less easy difficulty")]
    [SerializeField]
    private float takeDownSpeedDifficultyModifierLessEasy = 0;
    public float TakeDownSpeedDifficultyModifierLessEasy {
        get { return takeDownSpeedDifficultyModifierLessEasy; }
    }

    [Tooltip("Amount added to target speed for  Hard difficulty")]
    [SerializeField]
    private float takeDownSpeedDifficultyModifierNormal = 0;
    public float TakeDownSpeedDifficultyModifierNormal {
        get { return takeDownSpeedDifficultyModifierNormal; }
    }

    [Tooltip("Amount added to target speed for more Hard difficulty")]
    [SerializeField]
    private float takeDownSpeedDifficultyModifierSuperNormal = 0;
    public float TakeDownSpeedDifficultyModifierSuperNormal {
        get { return takeDownSpeedDifficultyModifierSuperNormal; }
    }

    [Tooltip("Amount added to target speed for  hard difficulty")]
    [SerializeField]
    private float takeDownSpeedDifficultyModifierHard = 0;
    public float TakeDownSpeedDifficultyModifierHard {
        get { return takeDownSpeedDifficultyModifierHard; }
    }

    [Tooltip("Amount added to target speed for  very hard difficulty")]
    [SerializeField]
    private float takeDownSpeedDifficultyModifierVeryHard = 0;
    public float TakeDownSpeedDifficultyModifierVeryHard {
        get { return takeDownSpeedDifficultyModifierVeryHard; }
    }

    [Tooltip("ROOFTOPS ONLY: Amount added to target speed for rooftops easy difficulty")]
    [SerializeField]
    private float takeDownRooftopsSpeedDifficultyModifierEasy = 0;
    public float TakeDownRooftopsSpeedDifficultyModifierEasy {
        get { return takeDownRooftopsSpeedDifficultyModifierEasy; }
    }

    [Tooltip("ROOFTOPS ONLY: Amount added to target speed for rooftops normal difficulty")]
    [SerializeField]
    private float takeDownRooftopsSpeedDifficultyModifierNormal = 0;
    public float TakeDownRooftopsSpeedDifficultyModifierNormal {
        get { return takeDownRooftopsSpeedDifficultyModifierNormal; }
    }

    [Tooltip("ROOFTOPS ONLY: Amount added to target speed for rooftops hard difficulty")]
    [SerializeField]
    private float takeDownRooftopsSpeedDifficultyModifierHard = 0;
    public float TakeDownRooftopsSpeedDifficultyModifierHard {
        get { return takeDownRooftopsSpeedDifficultyModifierHard; }
    }

    //Ai check surrounding area for melee combat
    [Tooltip("How often our AI actor will check to see if there's someone next to him so that he should swing his weapon.")]
    [PDHeader("AI Melee Difficulty: Attack Check Frequency")]
    [SerializeField]
    private float meleeDifficultyEasyFrequency;
    /// <summary>
    /// Melee check timing has five tiers: Easy, Normal, Hard, VeryHard and OnlineSuperHard. There
    /// is no VeryEasy, LessEasy or SuperNormal value here, so these tiers do not line up one-to-one
    /// with the speed tiers above. Whether a larger number means more or fewer checks depends on
    /// how the reader uses it.
    /// </summary>
    public float MeleeDifficultyEasyFrequency {
        get { return meleeDifficultyEasyFrequency; }
    }

    [Tooltip("How often our AI actor will check to see if there's someone next to him so that he should swing his weapon.")]
    [SerializeField]
    private float meleeDifficultyNormalFrequency;
    public float MeleeDifficultyNormalFrequency {
        get { return meleeDifficultyNormalFrequency; }
    }

    [Tooltip("How often our AI actor will check to see if there's someone next to him so that he should swing his weapon.")]
    [SerializeField]
    private float meleeDifficultyHardFrequency;
    public float MeleeDifficultyHardFrequency {
        get { return meleeDifficultyHardFrequency; }
    }

    [Tooltip("How often our AI actor will check to see if there's someone next to him so that he should swing his weapon.")]
    [SerializeField]
    private float meleeDifficultyVeryHardFrequency;
    public float MeleeDifficultyVeryHardFrequency {
        get { return meleeDifficultyVeryHardFrequency; }
    }

    [Tooltip("How often our AI actor will check to see if there's someone next to him so that he should swing his weapon.")]
    [SerializeField]
    private float meleeDifficultyOnlineSuperHardFrequency;
    public float MeleeDifficultyOnlineSuperHardFrequency {
        get { return meleeDifficultyOnlineSuperHardFrequency; }
    }

    [PDHeader("General Gas Pedal Limits")]
    [Tooltip("Maximum gas pedal amount")]
    [SerializeField]
    private float maximumGasPedalAmount;
    /// <summary>
    /// These are the stored gas pedal bounds. Nothing here keeps BaseGasPedal,
    /// MinimumGasPedalForMaintainingSpeed or the takedown catch-up addition inside them, and the
    /// minimum is not checked against the maximum.
    /// </summary>
    public float MaximumGasPedalAmount {
        get { return maximumGasPedalAmount; }
    }

    [Tooltip("Minimum gas pedal amount")]
    [SerializeField]
    private float minimumGasPedalAmount = 0;
    public float MinimumGasPedalAmount {
        get { return minimumGasPedalAmount; }
    }

    [PDHeader("Speed Tuning Variables")]
    [Tooltip("How soon the AI will begin to slow down to reach target speed")]
    [SerializeField]
    private float adjustGasPedalWhenThisCloseToDesiredSpeed;
    /// <summary>
    /// This is a closeness-to-desired-speed threshold for easing off the gas. The braking
    /// thresholds that follow are stored separately for bikers and for advanced cars, with no
    /// general braking value.
    /// </summary>
    public float AdjustGasPedalWhenThisCloseToDesiredSpeed {
        get { return adjustGasPedalWhenThisCloseToDesiredSpeed; }
    }

    [Tooltip("How soon the AI will begin to brake to reach target speed")]
    [SerializeField]
    private float breakWhenOverTargetSpeedByThisAmountBikers;
    public float BreakWhenOverTargetSpeedByThisAmountBikers {
        get { return breakWhenOverTargetSpeedByThisAmountBikers; }
    }

    [Tooltip("How soon the AI will begin to brake to reach target speed")]
    [SerializeField]
    private float breakWhenOverTargetSpeedByThisAmountAdvCars;
    public float BreakWhenOverTargetSpeedByThisAmountAdvCars {
        get { return breakWhenOverTargetSpeedByThisAmountAdvCars; }
    }

    [Tooltip("How much gas pedal is needed to maintain speed without accelerating")]
    [SerializeField]
    private float minimumGasPedalForMaintainingSpeed;
    /// <summary>
    /// This stores the pedal level needed to hold speed, while MaintainGasPedalAtThisSpeed below
    /// stores the band around target speed. The two work as a pair, but the class keeps them
    /// independent.
    /// </summary>
    public float MinimumGasPedalForMaintainingSpeed {
        get { return minimumGasPedalForMaintainingSpeed; }
    }

    [SerializeField]
    [Tooltip("If we are within this many units of target speed, maintain gas pedal")]
    private float maintainGasPedalAtThisSpeed;
    public float MaintainGasPedalAtThisSpeed {
        get { return maintainGasPedalAtThisSpeed; }
    }

    /// <summary>
    /// Advanced-car speed modifiers cover the same seven tiers as the race offsets. Some fields
    /// have "= 0" and some do not, which makes no runtime difference since unset floats are 0 and
    /// the asset supplies the real value. There is no rooftops variant for advanced cars.
    /// </summary>
    [Tooltip("Speed modifier applied to advanced car participants - very easy difficulty")]
    [SerializeField]
    private float advancedCarParticiantSpeedModifierVeryEasy;
    public float AdvancedCarParticiantSpeedModifierVeryEasy {
        get { return advancedCarParticiantSpeedModifierVeryEasy; }
    }

    [Tooltip("Speed modifier applied to advanced car participants - easy difficulty")]
    [SerializeField]
    private float advancedCarParticiantSpeedModifierEasy;
    public float AdvancedCarParticiantSpeedModifierEasy {
        get { return advancedCarParticiantSpeedModifierEasy; }
    }

    [Tooltip("Speed modifier applied to advanced car participants - less easy difficulty")]
    [SerializeField]
    private float advancedCarParticiantSpeedModifierLessEasy = 0;
    public float AdvancedCarParticiantSpeedModifierLessEasy {
        get { return advancedCarParticiantSpeedModifierLessEasy; }
    }

    [Tooltip("Speed modifier applied to advanced car participants - normal difficulty")]
    [SerializeField]
    private float advancedCarParticiantSpeedModifierNormal = 0;
    public float AdvancedCarParticiantSpeedModifierNormal {
        get { return advancedCarParticiantSpeedModifierNormal; }
    }

    [Tooltip("Speed modifier applied to advanced car participants - super normal difficulty")]
    [SerializeField]
    private float advancedCarParticiantSpeedModifierSuperNormal = 0;
    public float AdvancedCarParticiantSpeedModifierSuperNormal {
        get { return advancedCarParticiantSpeedModifierSuperNormal; }
    }

    [Tooltip("Speed modifier applied to advanced car participants - hard difficulty")]
    [SerializeField]
    private float advancedCarParticiantSpeedModifierHard = 0;
    public float AdvancedCarParticiantSpeedModifierHard {
        get { return advancedCarParticiantSpeedModifierHard; }
    }

    [Tooltip("Speed modifier applied to advanced car participants - very hard difficulty")]
    [SerializeField]
    private float advancedCarParticiantSpeedModifierVeryHard;
    public float AdvancedCarParticiantSpeedModifierVeryHard {
        get { return advancedCarParticiantSpeedModifierVeryHard; }
    }

    /// <summary>
    /// The takedown advanced-car modifiers are another full seven-tier set, independent of the race
    /// advanced-car set above. A reader selects between race and takedown sets itself.
    /// </summary>
    [Tooltip("Speed modifier applied to advanced car participants during takedown - very easy difficulty")]
    [SerializeField]
    private float takedownAdvancedCarParticiantSpeedModifierVeryEasy;
    public float TakedownAdvancedCarParticiantSpeedModifierVeryEasy {
        get { return takedownAdvancedCarParticiantSpeedModifierVeryEasy; }
    }

    [Tooltip("Speed modifier applied to advanced car participants during takedown- easy difficulty")]
    [SerializeField]
    private float takedownAdvancedCarParticiantSpeedModifierEasy;
    public float TakedownAdvancedCarParticiantSpeedModifierEasy {
        get { return takedownAdvancedCarParticiantSpeedModifierEasy; }
    }

    [Tooltip("Speed modifier applied to advanced car participants during takedown- less easy difficulty")]
    [SerializeField]
    private float takedownAdvancedCarParticiantSpeedModifierLessEasy = 0;
    public float TakedownAdvancedCarParticiantSpeedModifierLessEasy {
        get { return takedownAdvancedCarParticiantSpeedModifierLessEasy; }
    }

    [Tooltip("Speed modifier applied to advanced car participants during takedown- normal difficulty")]
    [SerializeField]
    private float takedownAdvancedCarParticiantSpeedModifierNormal = 0;
    public float TakedownAdvancedCarParticiantSpeedModifierNormal {
        get { return takedownAdvancedCarParticiantSpeedModifierNormal; }
    }

    [Tooltip("Speed modifier applied to advanced car participants during takedown- super normal difficulty")]
    [SerializeField]
    private float takedownAdvancedCarParticiantSpeedModifierSuperNormal = 0;
    public float TakedownAdvancedCarParticiantSpeedModifierSuperNormal {
        get { return takedownAdvancedCarParticiantSpeedModifierSuperNormal; }
    }

    [Tooltip("Speed modifier applied to advanced car participants during takedown- hard difficulty")]
    [SerializeField]
    private float takedownAdvancedCarParticiantSpeedModifierHard = 0;
    public float TakedownAdvancedCarParticiantSpeedModifierHard {
        get { return takedownAdvancedCarParticiantSpeedModifierHard; }
    }

    [Tooltip("Speed modifier applied to advanced car participants during takedown- very hard difficulty")]
    [SerializeField]
    private float takedownAdvancedCarParticiantSpeedModifierVeryHard;
    public float TakedownAdvancedCarParticiantSpeedModifierVeryHard {
        get { return takedownAdvancedCarParticiantSpeedModifierVeryHard; }
    }

    /// <summary>
    /// The minimum and maximum lane-switch times are in seconds per their tooltips and form a
    /// range. They are stored separately, with no check that the minimum does not exceed the
    /// maximum.
    /// </summary>
    [PDHeader("Lane Changing Variables")]
    [SerializeField]
    [Tooltip("AI will choose a new lane to drive in at least this often - in seconds")]
    private float minimumTimeBetweenLaneSwitches;
    public float MinimumTimeBetweenLaneSwitches {
        get { return minimumTimeBetweenLaneSwitches; }
    }

    [Tooltip("AI will choose a new lane to drive in at most this often - in seconds")]
    [SerializeField]
    private float maximumTimeBetweenLaneSwitches;
    public float MaximumTimeBetweenLaneSwitches {
        get { return maximumTimeBetweenLaneSwitches; }
    }

    /// <summary>
    /// A Unity LayerMask is a bit per layer. If the asset never sets this mask, its value is 0 and
    /// it matches no layer, so any query filtered by it finds no enemies.
    /// </summary>
    [PDHeader("Layers")]
    [Tooltip("Layers to identify enemies")]
    [SerializeField]
    private LayerMask enemyLayerMask;
    public LayerMask EnemyLayerMask {
        get { return enemyLayerMask; }
    }

    //Advanced car steering modifier
    [Tooltip("Amount of steering applied when attacking")]
    [PDHeader("Advanced Cars")]
    [SerializeField]
    private float advancedCarAttackSteeringAmount;
    /// <summary>
    /// This is the single advanced-car steering value held here. There is no per-difficulty
    /// variant, unlike the advanced-car speed modifiers.
    /// </summary>
    public float AdvancedCarAttackSteeringAmount {
        get { return advancedCarAttackSteeringAmount; }
    }

    //Traffic car settings
    [Tooltip("Standard center of mass for all traffic cars")]
    [SerializeField]
    [PDHeader("Traffic Cars")]
    private Vector3 trafficCarCenterOfMass;
    /// <summary>
    /// The traffic car values are one shared set for all traffic cars, per the tooltips. Every
    /// traffic car reading this asset gets the same center of mass, inertia, torque and steering
    /// multiplier.
    /// </summary>
    public Vector3 TrafficCarCenterOfMass {
        get { return trafficCarCenterOfMass; }
    }

    /// <summary>
    /// The inertia tensor is stored as a Vector3, with its rotation kept in the separate quaternion
    /// field below. Both come from the same asset and are read as a matched pair.
    /// </summary>
    [SerializeField]
    [Tooltip("Standard inertia tensor for all traffic cars")]
    private Vector3 trafficCarInertiaTensor;
    public Vector3 TrafficCarInertiaTensor {
        get { return trafficCarInertiaTensor; }
    }

    /// <summary>
    /// Left unassigned, a C# Quaternion field starts as all zeros, not Quaternion.identity. The
    /// value that callers read is whatever the asset holds.
    /// </summary>
    [Tooltip("Standard inertia tensor rotation for all traffic cars")]
    [SerializeField]
    private Quaternion trafficCarInertiaTensorRotation;
    public Quaternion TrafficCarInertiaTensorRotation {
        get { return trafficCarInertiaTensorRotation; }
    }

    /// <summary>
    /// This is the maximum motor torque shared by traffic cars. It is separate from the AI gas
    /// pedal fields above, and nothing here relates it to them.
    /// </summary>
    [SerializeField]
    [Tooltip("Standard motor torque for all traffic cars")]
    private float trafficCarMaxMotorTorque;
    public float TrafficCarMaxMotorTorque {
        get { return trafficCarMaxMotorTorque; }
    }

    /// <summary>
    /// This is a multiplier rather than an absolute steering amount. It is stored alone, with
    /// nothing here limiting its range.
    /// </summary>
    [SerializeField]
    [Tooltip("Standard steering multiplier for all traffic cars")]
    private float trafficCarSteeringMultiplier;
    public float TrafficCarSteeringMultiplier {
        get { return trafficCarSteeringMultiplier; }
    }
}
