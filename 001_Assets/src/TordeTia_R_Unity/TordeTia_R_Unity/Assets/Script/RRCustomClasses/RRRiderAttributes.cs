using UnityEngine;
using System;
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Main script of each rider prefab: who the rider is (name, voice, player profile, online class), and where on his
/// body weapons, helmet and effects attach.
/// </summary>
public class RRRiderAttributes : MonoBehaviour {
	#region types
	/// <summary>
	/// The rules a rider plays by when a player picks him.
	/// </summary>
	public enum PlayerProfile {
		VANILLA_0,
		VANILLA_1,
		VANILLA_2,
		VANILLA_3,
		SANTA,
		SHOVEL_KNIGHT,
		HALLOWEEN,
		NO_HEALTH_GAIN,
		NO_HEALTH,
		ONE_HEALTH_GROWING,
		ONLY_GUNS,
		NO_GUNS,
		NO_DROPS_MAN,
		STUN_MAN,
		INFINITE_NITRO_AND_JUMP,
		CRY_BABY_ONE_ARM,
		NO_SKILL_TREE
	}

	/// <summary>
	/// Where a weapon is held: the bone it is parented to, and its local position and rotation there.
	/// </summary>
	[Serializable]
	public class Location {
		public Transform locationParent;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
	}

	/// <summary>
	/// Multipliers this rider's class gets online (1 is no change), and whether he wears a helmet.
	/// </summary>
	[Serializable]
	public class OnlineClassBonuses {
		public float health = 1f;
		public float healthGain = 1f;
		public float maxNitro = 1f;
		public float nitroGain = 1f;
		public float meleeDamage = 1f;
		public float gunDamage = 1f;
		public float ammo = 1f;
		public bool helmet;
	}

	/// <summary>
	/// The weapons this rider can start an online race with.
	/// </summary>
	[Serializable]
	public class OnlineStartingWeapons {
		public bool axe;
		public bool longAxe;
		public bool blunt;
		public bool longBlunt;
		public bool heavyBlunt;
		public bool sharp;
		public bool longSharp;
		public bool pistol;
		public bool shotgun;
		public bool rifle;
	}
	#endregion

	#region public variables
	[BradaNo.Tools.Presentation.PDHeader("Settings")]
	[Tooltip("If this rider becomes selectable, this name will appear in the GUI.")]
	[SerializeField] private LocalizedString riderName;
	public string Name { get { return riderName.Value; } }
	[Tooltip("Shown in the GUI under the rider's name.")]
	[SerializeField] private LocalizedString riderDescription;
	public string Description { get { return riderDescription.Value; } }
	[RiderGUID]
	[Tooltip("Identifies this rider in saved games and story segments. Never change it once the rider is in use.")]
	[SerializeField] private string guid;
	public string GUID { get { return guid; } }
	[Tooltip("Which voice's taunts this rider speaks.")]
	public int VoiceID;
	[Tooltip("The rules this rider plays by when a player picks him.")]
	public PlayerProfile playerProfile;
	[Tooltip("Icons of the weapons this rider's profile starts with, shown in the rider info panel.")]
	public Sprite[] playerProfileWeaponIcons = new Sprite[0];
	[Tooltip("If this rider is selectable in multiplayer, this is the sprite that will be shown in the selection menu")]
	public SpriteReference multiplayerSprite;
	public OnlineClassBonuses onlineClassBonuses = new OnlineClassBonuses();
	public OnlineStartingWeapons onlineStartingWeapons = new OnlineStartingWeapons();
	[Tooltip("When true, this rider has no ragdoll of his own: a generic ragdoll is taken from the spawn pool when he falls off his bike.")]
	public bool DEBUG_IsOptimized;

	[BradaNo.Tools.Presentation.PDHeader("References")]
	public SkinnedMeshRenderer bodyMeshRenderer;
	public RagdollBones bones = new RagdollBones();
	public HighlightableObject highlighter;
	public Collider mainBodyCollider;
	public Collider mainHeadCollider;
	[Tooltip("Enabled while this rider grabs another rider on his left.")]
	public Collider LeftGrabCollider;
	[Tooltip("Enabled while this rider grabs another rider on his right.")]
	public Collider RightGrabCollider;

	[Tooltip("Where a helmet is put on this rider's head.")]
	public Transform HelmetAttach;
	[Tooltip("Where the powershield effects appear on this rider.")]
	public Transform ShieldAttachPoint;
	public Transform LeftHandWeaponAttach;
	public Transform RightHandWeaponAttach;
	[Tooltip("Where a holstered weapon hangs on the left hip. Optional.")]
	public Transform LeftHipWeaponAttach;
	[Tooltip("Where a holstered weapon hangs on the right hip. Optional.")]
	public Transform RightHipWeaponAttach;
	[Tooltip("Where a holstered weapon hangs on the back. Optional.")]
	public Transform SpineWeaponAttach;

	public Location WeaponAttachL = new Location();
	public Location WeaponAttachR = new Location();
	public Location WeaponAttachHipL = new Location();
	public Location WeaponAttachHipR = new Location();
	public Location WeaponAttachSpine = new Location();

	[Tooltip("Plays on the left leg while a player charges a critical kick.")]
	public ParticleSystem CritKickEffect_LeftLeg;
	[Tooltip("Plays on the right leg while a player charges a critical kick.")]
	public ParticleSystem CritKickEffect_RightLeg;

	public RRActor AssociatedActor { get; private set; }
	#endregion

	private MeshRenderer powerShieldHead;

	#region RR functions
	public void RRInitializeRider(RRActor actor) {
		AssociatedActor = actor;

		Rigidbody actorRigidbody = actor.GetComponent<Rigidbody>();
		foreach (HPColliderScript hpCollider in GetComponentsInChildren<HPColliderScript>(true)) {
			hpCollider.RRInitializeHpCollider(actor.HealthTracker);
			hpCollider.associatedRigidbody = actorRigidbody;
		}
		foreach (TAGRiderBodyArea bodyArea in GetComponentsInChildren<TAGRiderBodyArea>(true)) {
			bodyArea.associatedActor = actor;
		}
		if (null != mainHeadCollider) {
			mainHeadCollider.enabled = true;
		}
		if (null != LeftGrabCollider) {
			LeftGrabCollider.enabled = false;
		}
		if (null != RightGrabCollider) {
			RightGrabCollider.enabled = false;
		}
	}

	public void RRTeardown() {
		foreach (HPColliderScript hpCollider in GetComponentsInChildren<HPColliderScript>(true)) {
			hpCollider.RRTeardownHpCollider();
		}
		if (null != powerShieldHead) {
			Destroy(powerShieldHead.gameObject);
			powerShieldHead = null;
		}
		AssociatedActor = null;
	}
	#endregion

	/// <summary>
	/// A helmet covers the head: hits land on the helmet's collider instead.
	/// </summary>
	public void DeactivateHeadCollider() {
		if (null != mainHeadCollider) {
			mainHeadCollider.enabled = false;
		}
	}

	public Collider[] GetAllAutoAimHelperCollidersOnRider() {
		List<Collider> colliders = new List<Collider>();
		foreach (AutoAimHelperScript helper in GetComponentsInChildren<AutoAimHelperScript>(true)) {
			Collider helperCollider = helper.GetComponent<Collider>();
			if (null != helperCollider) {
				colliders.Add(helperCollider);
			}
		}
		return colliders.ToArray();
	}

	/// <summary>
	/// Only players charge critical kicks: get the leg effects ready, not yet playing.
	/// </summary>
	public void SetupCriticalKickEffects() {
		foreach (ParticleSystem effect in new[] { CritKickEffect_LeftLeg, CritKickEffect_RightLeg }) {
			if (null == effect) {
				PDLogger.LogWarning(this, "Asset-This rider is missing one of its critical kick effects.");
				continue;
			}
			effect.gameObject.SetActive(true);
			effect.Stop();
		}
	}

	/// <summary>
	/// Hits on the rider's body show their impact effects moving with the crashed bike.
	/// </summary>
	public void SetBikeRigidbodyForBodyColliderImpactEffects(Rigidbody crashedBikeRigidbody) {
		foreach (HPColliderScript hpCollider in GetComponentsInChildren<HPColliderScript>(true)) {
			hpCollider.associatedRigidbody = crashedBikeRigidbody;
		}
	}

	#region Powershield
	public void AddPowerShieldMaterialToRiderBody() {
		if (null == bodyMeshRenderer) {
			PDLogger.LogWarning(this, "Unable to add powershield material to rider: his body mesh renderer is not set.");
			return;
		}
		AddMaterial(bodyMeshRenderer, PowerShieldMaterial);
	}

	public void AddPowerShieldMaterialToRiderHelmet() {
		if (null == AssociatedActor || null == AssociatedActor.helmet) {
			return;
		}
		Material material = PowerShieldMaterial;
		foreach (MeshRenderer helmetRenderer in AssociatedActor.helmet.GetComponentsInChildren<MeshRenderer>()) {
			AddMaterial(helmetRenderer, material);
		}
	}

	/// <summary>
	/// A rider without a helmet gets the powershield head mesh over his head.
	/// </summary>
	public void AddPowerShieldToHelmetlessHead() {
		MeshRenderer headMeshPrefab = Manager<RROverseer>.Instance.GeneralData.PowerShieldHeadMesh;
		if (null == headMeshPrefab || null == HelmetAttach || null != powerShieldHead) {
			return;
		}
		powerShieldHead = Instantiate(headMeshPrefab);
		powerShieldHead.transform.SetParent(HelmetAttach);
		powerShieldHead.transform.localPosition = Vector3.zero;
		powerShieldHead.transform.localRotation = Quaternion.identity;
		powerShieldHead.material = PowerShieldMaterial;
	}

	/// <summary>
	/// Hits on a powershielded rider land on the shield, not on flesh.
	/// </summary>
	public void ReplaceSubstanceTagsWithPowershieldSubstanceTag() {
		bool phantom = null != AssociatedActor && AssociatedActor.Gang == RRGang.PHANTOM;
		List<Collider> riderColliders = new List<Collider> { mainBodyCollider, mainHeadCollider };
		if (null != AssociatedActor && null != AssociatedActor.helmet) {
			riderColliders.Add(AssociatedActor.helmet.GetComponent<Collider>());
		}
		if (null != powerShieldHead) {
			riderColliders.Add(powerShieldHead.GetComponent<Collider>());
		}
		foreach (Collider riderCollider in riderColliders) {
			if (null == riderCollider) {
				continue;
			}
			TAGSubstance substance = riderCollider.GetComponent<TAGSubstance>();
			if (null != substance) {
				Destroy(substance);
			}
			if (phantom) {
				riderCollider.gameObject.AddComponent<TAGSubstancePhantomPowershield>();
			}
			else {
				riderCollider.gameObject.AddComponent<TAGSubstancePowershield>();
			}
		}
	}

	private Material PowerShieldMaterial {
		get {
			GeneralDataContainer data = Manager<RROverseer>.Instance.GeneralData;
			return null != AssociatedActor && AssociatedActor.Gang == RRGang.PHANTOM ? data.PhantomPowerShieldMaterial : data.PowerShieldMaterial;
		}
	}

	private static void AddMaterial(Renderer renderer, Material material) {
		if (null == material) {
			PDLogger.LogWarning(renderer, "Unable to add powershield material: it is not set up on our overseer script.");
			return;
		}
		Material[] materials = renderer.materials;
		Material[] withShield = new Material[materials.Length + 1];
		materials.CopyTo(withShield, 0);
		withShield[materials.Length] = material;
		renderer.materials = withShield;
	}
	#endregion
}
