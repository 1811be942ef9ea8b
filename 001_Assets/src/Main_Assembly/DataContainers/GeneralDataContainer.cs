/*
 * Central asset of shared game settings: version number, a mission ID counter, prefabs and
 * materials for actors, shields, weapons and effects, weapon groups, physics layers and masks,
 * loading screen hints, audio mixer groups, and tuning numbers for nitro, drafting, decapitation
 * and damage popups. Most values are private serialized fields behind getter properties, while the
 * weapon enhancements, weapon groups and one weapon list are public fields read and written
 * directly. OnEnable must run before the collection properties are used. It substitutes empty
 * collections for missing ones, strips null weapon and weapon group entries, and then wraps each
 * collection in a read-only view.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.ObjectModel;
using BradaNo.Tools.Presentation;
using BradaNo.Tools;
using UnityEngine.Audio;

public class GeneralDataContainer : ScriptableObject
{
    /// <summary>
    /// A struct, so StoryAudio returns a copy; changes made to that copy never reach the stored
    /// value.
    /// </summary>
    [Serializable]
    public struct StoryAudioData
    {
        [Tooltip("Sound that plays when a dialoague segment begins")]
        public AudioClip dialogueBeginAudio;
        [Tooltip("Sound that plays when a dialoague segment ends")]
        public AudioClip dialogueEndAudio;
    }

    [SerializeField]
    private VersionNumber gameVersion;
    public VersionNumber GameVersion { get { return gameVersion; } }

    /// <summary>
    /// Serialized but hidden from the inspector, so the counter is kept with the asset rather than
    /// edited by hand.
    /// </summary>
    [SerializeField, HideInInspector]
    private int nextMissionID;
    /// <summary>
    /// Post-increment returns the current counter and then advances it, so successive calls get new
    /// numbers. If the counter holds 12, the call returns 12 and leaves 13 for the next call.
    /// </summary>
    public int GetNextMissionID()
    {
        return nextMissionID++;
    }

    [SerializeField]
    private List<MissionReference> quickRaceMissions;
    public ReadOnlyCollection<MissionReference> QuickRaceMissions { get; private set; }
    /// <summary>
    /// Gets the field's name by passing PDUtility.GetMemberName a lambda that refers to
    /// quickRaceMissions, rather than a hard-coded string.
    /// </summary>
    public string QuickRaceMissionsName { get { return PDUtility.GetMemberName(() => quickRaceMissions); } }

    [SerializeField, Tooltip("A general purpose sphere to use however we want.")]
    private MeshRenderer dEBUGballGeneralPurpose;
    public MeshRenderer DEBUGballGeneralPurpose { get { return dEBUGballGeneralPurpose; } }

    [Tooltip("The main guts of our actors.  All of the stuff that doesn't change from actor to actor")]
    [SerializeField]
    private RRActorUnchangingElements actorUnchangingElementsPrefab;
    public RRActorUnchangingElements ActorUnchangingElementsPrefab { get { return actorUnchangingElementsPrefab; } }

    [Tooltip("We'll add this material to our decapitatedHead.")]
    [SerializeField]
    private PhysicMaterial decapitedHeadPhysMaterial;
    public PhysicMaterial DecapitedHeadPhysMaterial { get { return decapitedHeadPhysMaterial; } }

    [Tooltip("We'll add this material to our rider if 'unblockableAttack' on our actor is true.")]
    [SerializeField]
    private Material powerShieldMaterial;
    public Material PowerShieldMaterial { get { return powerShieldMaterial; } }

    [Tooltip("We'll add this material to our rider if 'unblockableAttack' on our actor is true and it's a phantom.")]
    [SerializeField]
    private Material phantomPowerShieldMaterial;
    public Material PhantomPowerShieldMaterial { get { return phantomPowerShieldMaterial; } }

    [Tooltip("This mesh will cover the heads of riders who are not wearing helmets, to show that they have powershields on.")]
    [SerializeField]
    private MeshRenderer powerShieldHeadMesh;
    public MeshRenderer PowerShieldHeadMesh { get {return powerShieldHeadMesh; } }

    [Tooltip("This system will play when a rider's powershield comes down.")]
    [SerializeField]
    private ParticleSystem powerShieldDestroyEffect;
    public ParticleSystem PowerShieldDestroyEffect { get { return powerShieldDestroyEffect; } }

    [Tooltip("This system will play when a rider's phantom powershield comes down.")]
    [SerializeField]
    private ParticleSystem phantomPowerShieldDestroyEffect;
    public ParticleSystem PhantomPowerShieldDestroyEffect { get { return phantomPowerShieldDestroyEffect; } }

    [Tooltip("This sound will play when a rider's powershield comes down.")]
    [SerializeField]
    private AudioSource powerShieldDestroySound;
    public AudioSource PowerShieldDestroySound { get { return powerShieldDestroySound; } }

    [Tooltip("This sound will play when a rider's powershield is on.")]
    [SerializeField]
    private AudioSource powerShieldLoopingSound;
    public AudioSource PowerShieldLoopingSound { get { return powerShieldLoopingSound; } }

    [Tooltip("This system will play when a powershielded bike crashes into a car.")]
    [SerializeField]
    private ParticleSystem powerShieldBikeCarCrashEffect;
    public ParticleSystem PowerShieldBikeCarCrashEffect { get { return powerShieldBikeCarCrashEffect; } }

    [Tooltip("This texture will appear over the heads of all boss enemies (gang leader, assassin)")]
    [SerializeField]
    private Texture2D bossIcon;
    public Texture2D BossIcon { get { return bossIcon; } }

    [SerializeField, Tooltip("The particle system that will play when our rider performs a critical kick.")]
    private ParticleSystem critKickPartSystem;
    public ParticleSystem CritKickPartSystem { get { return critKickPartSystem; } }

    [SerializeField]
    private RagdollController ragdollPrefab;
    public RagdollController RagdollPrefab { get { return ragdollPrefab; } }

    /// <summary>
    /// Prefab for player actors in standard play. The Halloween variant below is a separate
    /// reference, and choosing between the two is left to the caller.
    /// </summary>
    [SerializeField, Tooltip("The actor prefab that all 1-4 players in the game will be generated from. This prefab will be used to generate actors that are presistent from scene to scene.")]
    private RRActor playerActorPrefab;
    public RRActor PlayerActorPrefab { get { return playerActorPrefab; } }

    [SerializeField, Tooltip("The actor prefab that all 1-4 players in the game will be generated from IN HALLOWEEN MODE. This prefab will be used to generate actors that are presistent from scene to scene.")]
    private RRActor playerActorHalloweenPrefab;
    public RRActor PlayerActorHalloweenPrefab { get { return playerActorHalloweenPrefab; } }

    /// <summary>
    /// Public fields from here through the weapon groups are serialized by Unity like the private
    /// ones, but any code can also reassign them at runtime.
    /// </summary>
    [Tooltip("The basic blunt weapon enhancement from the store")]
    public WeaponGroupUpEnhancement BasicBluntWeaponEnhancement;

    [Tooltip("The slow blunt weapon enhancement from the store")]
    public WeaponGroupUpEnhancement SlowBluntWeaponEnhancement;

    [Tooltip("The long blunt weapon enhancement from the store")]
    public WeaponGroupUpEnhancement LongBluntWeaponEnhancement;

    [Tooltip("The short sword weapon group")]
    public WeaponGroup shortSwordWeaponGroup;

    [Tooltip("The pistol weapon group")]
    public WeaponGroup pistolWeaponGroup;

    [Tooltip("The blunt melee weapon group")]
    public WeaponGroup bluntWeaponGroup;

    [Tooltip("The long blunt melee weapon group")]
    public WeaponGroup longBluntWeaponGroup;

    [Tooltip("The heavy blunt weapon group")]
    public WeaponGroup heavyBluntWeaponGroup;

    [Tooltip("The sharp melee weapon group")]
    public WeaponGroup sharpWeaponGroup;

    [Tooltip("The long sharp melee weapon group")]
    public WeaponGroup longSharpWeaponGroup;

    [Tooltip("The axe weapon group")]
    public WeaponGroup axeWeaponGroup;

    [Tooltip("The long axe weapon group")]
    public WeaponGroup longAxeWeaponGroup;

    [Tooltip("The shotgun weapon group")]
    public WeaponGroup shotgunWeaponGroup;

    [Tooltip("The rifle weapon group")]
    public WeaponGroup rifleWeaponGroup;

    [SerializeField, Tooltip("When the player loses all of his weapons, he'll automatically acquire one of these.")]
    private WeaponBase defaultPlayerWeapon;
    public WeaponBase DefaultPlayerWeapon { get { return defaultPlayerWeapon; } }

    /// <summary>
    /// Public list with no read-only wrapper and no null filtering in OnEnable, unlike allWeapons,
    /// so callers work on the live list.
    /// </summary>
    public List<WeaponBase> EnergyAndStunAndPipebombWeapons;

    [SerializeField, Tooltip("For missions that give the player jump jets, it will instantiate the prefab from here.")]
    private JumpJetsScript jumpJetsPrefab;
    public JumpJetsScript JumpJetsPrefab { get { return jumpJetsPrefab; } }

    [SerializeField, Tooltip("For missions that give the player the grappling hook it will instantiate the prefab from here.")]
    private PlayerGrapplingHookCombatController grapplingHookPrefab;
    public PlayerGrapplingHookCombatController GrapplingHookPrefab { get { return grapplingHookPrefab; } }

    [SerializeField, Tooltip("The prefab that will appear above actors' heads when they take damage, receive HP, etc.")]
    private PopupNumberCanvas popupNumberPrefab;
    public PopupNumberCanvas PopupNumberPrefab { get { return popupNumberPrefab; } }

    [SerializeField, Tooltip("When advanced cars take a significant amount of damage, they will sprout these prefabs.")]
    private ParticleSystem advancedCarFirePrefab;
    public ParticleSystem AdvancedCarFirePrefab { get { return advancedCarFirePrefab; } }

    /// <summary>
    /// One layer per player camera. OnEnable supplies a four-entry array when none is serialized.
    /// </summary>
    [SerializeField, LayerField]
    private int[] playerCameraLayers;
    public ReadOnlyCollection<int> PlayerCameraLayers { get; private set; }

    [SerializeField, LayerField]
    private int roadLayer;
    public int RoadLayer { get { return roadLayer; } }

    [LayerField, SerializeField]
    private int guiLayer;
    public int GUILayer { get { return guiLayer; } }

    /// <summary>
    /// A LayerMask is a bit field with one bit per layer: selecting layers 8 and 9 stores 256 + 512
    /// = 768. The layer fields above instead hold a single layer index each.
    /// </summary>
    [SerializeField]
    private LayerMask drivableLayerMask;
    public LayerMask DrivableLayerMask { get { return drivableLayerMask; } }

    [SerializeField]
    private LayerMask vehicleOnPlayerLayerMask;
    public LayerMask VehicleOnPlayerLayerMask { get { return vehicleOnPlayerLayerMask; } }

    [SerializeField, Tooltip("Summoned objects will be blocked by other objects on these layers.")]
    private LayerMask spawnBlockingLayerMask;
    public LayerMask SpawnBlockingLayerMask { get { return spawnBlockingLayerMask; } }

    [SerializeField]
    private List<LoadingScreen.HintData> loadingScreenHints;
    public ReadOnlyCollection<LoadingScreen.HintData> LoadingScreenHints { get; private set; }

    [SerializeField]
    private List<LoadingScreen.HintData> multiplayerLoadingScreenHints;
    public ReadOnlyCollection<LoadingScreen.HintData> MultiplayerLoadingScreenHints { get; private set; }

    [SerializeField, Tooltip("This loading screen appears when pressing Campaign or Campaign+ on the main menu")]
    private LoadingScreen.HintData campaignLoadingScreenHint;
    public LoadingScreen.HintData CampaignLoadingScreenHint { get { return campaignLoadingScreenHint; } }

    [SerializeField]
    private List<WeaponBase> allWeapons;
    public ReadOnlyCollection<WeaponBase> AllWeapons { get; private set; }

    /// <summary>
    /// Kept apart from weaponGroups; both lists are filtered and wrapped the same way in OnEnable.
    /// </summary>
    [SerializeField]
    private List<WeaponGroup> weaponGroupsTwoLevels;
    public ReadOnlyCollection<WeaponGroup> WeaponGroupsTwoLevels { get; private set; }

    [SerializeField]
    private List<WeaponGroup> weaponGroups;
    public ReadOnlyCollection<WeaponGroup> WeaponGroups { get; private set; }


    /// <summary>
    /// Range only limits the inspector slider. Values set any other way are not clamped, and this
    /// holds for every Range field below too.
    /// </summary>
    [SerializeField, Range(1f, 40f)]
    private float nitroAwardForClosePassZone;
    public float NitroAwardForClosePassZone { get { return nitroAwardForClosePassZone; } }
    /// <summary>
    /// Private with no SerializeField, so Unity neither saves nor shows it. It starts at 8 on every
    /// load, and with no setter only code inside this class can change it.
    /// </summary>
    private ObscuredFloat onlineNitroAwardForClosePassZone = 8f;
    public ObscuredFloat OnlineNitroAwardForClosePassZone { get { return onlineNitroAwardForClosePassZone; } }

    [SerializeField, Range(1f, 3f)]
    private float draftingMotorMultiplier;
    public float DraftingMotorMultiplier { get { return draftingMotorMultiplier; } }

    /// <summary>
    /// The offline and online drafting values are separate serialized fields, so tuning one leaves
    /// the other unchanged.
    /// </summary>
    [SerializeField, Range(1f, 3f)]
    private float onlineDraftingMotorMultiplier;
    public float OnlineDraftingMotorMultiplier { get { return onlineDraftingMotorMultiplier; } }

    [SerializeField, Range(1f, 3f)]
    private float maxSpeedDraftingMultiplier;
    public float MaxSpeedDraftingMultiplier { get { return maxSpeedDraftingMultiplier; } }

    [SerializeField, Range(1f, 3f)]
    private float maxSpeedDraftingMultiplierOnline;
    public float MaxSpeedDraftingMultiplierOnline { get { return maxSpeedDraftingMultiplierOnline; } }

    [SerializeField, Range(1f, 4f)]
    private float decapMultiplier;
    public float DecapMultiplier { get { return decapMultiplier; } }

    [Tooltip("The audio mixer group used by voice over")]
    [SerializeField] 
    private UnityEngine.Audio.AudioMixerGroup voiceOverAudioMixerGroup;
    public UnityEngine.Audio.AudioMixerGroup VoiceOverAudioMixerGroup { get { return voiceOverAudioMixerGroup; } }

    [Tooltip("The audio mixer group used by sound fx")]
    [SerializeField] 
    private UnityEngine.Audio.AudioMixerGroup soundFXAudioMixerGroup;
    public UnityEngine.Audio.AudioMixerGroup SoundFXAudioMixerGroup { get { return soundFXAudioMixerGroup; } }

    [SerializeField, Tooltip("The audio mixer group used by music")]
    private UnityEngine.Audio.AudioMixerGroup musicAudioMixerGroup;
    public UnityEngine.Audio.AudioMixerGroup MusicAudioMixerGroup { get { return musicAudioMixerGroup; } }

    [SerializeField]
    private StoryAudioData storyAudio;
    public StoryAudioData StoryAudio { get { return storyAudio; } }

    [SerializeField, Range(1f, 20f)]
    private float defaultPopUpSize;
    public float DefaultPopUpSize { get { return defaultPopUpSize; } }

    [SerializeField, Range(1f, 20f)]
    private float critHitPopUpSize;
    public float CritHitPopUpSize { get { return critHitPopUpSize; } }

    [SerializeField, Range(1f, 20f)]
    private float reducedDmgPopUpSize;
    public float ReducedDmgPopUpSize { get { return reducedDmgPopUpSize; } }

    /// <summary>
    /// Unity calls this when the asset is loaded or enabled. Every collection property below stays
    /// null until it has run.
    /// </summary>
    void OnEnable()
    {
        //! Readonly collections
        if (playerCameraLayers == null) 
		{
			// Four entries, sized for one camera per possible player.
			playerCameraLayers = new int[4];
		}
        // Array.AsReadOnly wraps the array without copying, so later element changes show through.
        PlayerCameraLayers = Array.AsReadOnly(playerCameraLayers);

        if (quickRaceMissions == null) 
		{
			quickRaceMissions = new List<MissionReference>();
		}
        // Mission entries and both hint lists keep any null entries; only the weapon and weapon
        // group lists below are filtered.
        QuickRaceMissions = quickRaceMissions.AsReadOnly();

        if (loadingScreenHints == null) 
		{
			loadingScreenHints = new List<LoadingScreen.HintData>();
		}
        LoadingScreenHints = loadingScreenHints.AsReadOnly();

        if (multiplayerLoadingScreenHints == null) 
		{
			multiplayerLoadingScreenHints = new List<LoadingScreen.HintData>();
		}
        MultiplayerLoadingScreenHints = multiplayerLoadingScreenHints.AsReadOnly();

        if (allWeapons == null) 
		{
			allWeapons = new List<WeaponBase>();
		}
        // Strips null entries from the stored list itself before wrapping, so AllWeapons holds
        // only assigned weapons. For example, a list of sword, null, pistol becomes sword, pistol,
        // a count of 2.
        allWeapons.RemoveAll(w => w == null);
        AllWeapons = allWeapons.AsReadOnly();

        if (weaponGroupsTwoLevels == null) 
		{
			weaponGroupsTwoLevels = new List<WeaponGroup>();
		}
        // Same in-place null cleanup for the two-level weapon groups.
        weaponGroupsTwoLevels.RemoveAll(w => w == null);
        WeaponGroupsTwoLevels = weaponGroupsTwoLevels.AsReadOnly();

        if (weaponGroups == null) 
		{
			weaponGroups = new List<WeaponGroup>();
		}
        // The view built next reflects the cleaned list, and anything added to the list afterwards
        // would also show through it.
        weaponGroups.RemoveAll(w => w == null);
        WeaponGroups = weaponGroups.AsReadOnly();
    }
}
