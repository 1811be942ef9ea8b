using UnityEngine;
using BradaNo.Tools;

public abstract class WeaponBase : MonoBehaviour {

	public enum WeaponDamageType { Stun, Sharp, Blunt, Axe, Bullets, Explosive }
	public enum WeaponHUDInventoryLocation { SLOT_ZERO, SLOT_ONE, SLOT_TWO, SLOT_THREE }
	public enum WeaponStowSpots { NONE, BACK, RIGHT_HIP, LEFT_HIP, ON_BIKE }

	#region Variable Initialization

	[Tooltip ( "The name of this weapon. Online play also uses it to tell weapons apart." )]
	public string WeaponName;
	[Tooltip ( "Where this weapon stands in its weapon group (0 is the weakest). Set by the weapon group." )]
	public int weaponLevelInGroup;
	[Tooltip ( "The kind of damage this weapon deals. Resistances and substance effects depend on it." )]
	public WeaponDamageType weaponDamageType;
	[Tooltip ( "Which of the HUD's inventory slots this weapon goes in" )]
	public WeaponHUDInventoryLocation hudInventoryLocation;
	[Tooltip ( "Where on the rider (or bike) this weapon is put away when it isn't selected" )]
	public WeaponStowSpots weaponStowSpot;

	[System.NonSerialized]
	public RRActor associatedActor;

	[Tooltip ( "The physical object of this weapon, the one the rider holds" )]
	public GameObject PhysicalWeapon;
	[Tooltip ( "The collider our physical weapon uses once it's dropped on the ground" )]
	public Collider PhysicalWeaponDroppedOnGroundCollider;
	[Tooltip ( "The rigidbody our physical weapon uses once it's dropped on the ground" )]
	public Rigidbody PhysicalWeaponDroppedRigidbody;

	[Tooltip ( "The collider that deflects attacks coming from our left side" )]
	public Collider leftSideDeflectCollider;
	[Tooltip ( "The collider that deflects attacks coming from our right side" )]
	public Collider rightSideDeflectCollider;

	public Sprite HUDIconSelected;
	public Sprite HUDIconUnselected;
	public SpriteReference lockedSprite;
	public SpriteReference multiplayerSprite;

	[Tooltip ( "Plays when this weapon gets selected" )]
	public AudioSource WeaponSelectAudioSource;

	Material[][] originalPhysicalWeaponMaterials; // Kept while our powershield materials are on

	protected bool IsWeaponRRActuated { get; private set; }

	#endregion

	protected virtual void Start ( )
	{
		if ( PhysicalWeapon == null )
			BradaNo.Tools.Logging.PDLogger.LogWarning ( this, "Setup-Our weapon " + name + " has no physical weapon object assigned." );
	}

	public virtual void RRActuateWeapon ( )
	{
		DisableAttackAndDeflectWeaponColliders ();
		IsWeaponRRActuated = true;
	}

	public virtual void RRDeactuateWeapon ( )
	{
		DisableAttackAndDeflectWeaponColliders ();
		IsWeaponRRActuated = false;
	}

	public virtual void DisableAttackAndDeflectWeaponColliders ( )
	{
		if ( leftSideDeflectCollider != null )
			leftSideDeflectCollider.enabled = false;
		if ( rightSideDeflectCollider != null )
			rightSideDeflectCollider.enabled = false;
	}

	/// <summary>
	/// One of our deflect colliders was touched: our actor's melee combat decides whether that was a deflected attack.
	/// </summary>
	public void OurDeflectColliderWasHit ( Collider otherCollider )
	{
		if ( associatedActor != null )
			associatedActor.UnchangingElements.myMeleeCombatScript.CollisionOnOurDeflectCollider ( otherCollider );
	}

	/// <summary>
	/// Puts the powershield material on (or takes it off) our physical weapon.
	/// </summary>
	public virtual void TogglePowershieldMaterialsAndSubstanceTags ( bool powershieldToggle )
	{
		if ( PhysicalWeapon == null )
			return;
		Renderer[] renderers = PhysicalWeapon.GetComponentsInChildren<Renderer> ();
		if ( powershieldToggle )
		{
			if ( originalPhysicalWeaponMaterials != null )
				return;
			Material powershieldMaterial = Manager<RROverseer>.Instance.GeneralData.PowerShieldMaterial;
			originalPhysicalWeaponMaterials = new Material[renderers.Length][];
			for ( int i = 0; i < renderers.Length; i++ )
			{
				Material[] original = renderers[i].materials;
				originalPhysicalWeaponMaterials[i] = original;
				Material[] withShield = new Material[original.Length + 1];
				original.CopyTo ( withShield, 0 );
				withShield[original.Length] = powershieldMaterial;
				renderers[i].materials = withShield;
			}
		}
		else if ( originalPhysicalWeaponMaterials != null )
		{
			for ( int i = 0; i < renderers.Length && i < originalPhysicalWeaponMaterials.Length; i++ )
				renderers[i].materials = originalPhysicalWeaponMaterials[i];
			originalPhysicalWeaponMaterials = null;
		}
	}

	protected virtual void OnDrawGizmos ( )
	{
		if ( leftSideDeflectCollider != null && leftSideDeflectCollider.enabled )
			Gizmos.DrawWireCube ( leftSideDeflectCollider.bounds.center, leftSideDeflectCollider.bounds.size );
		if ( rightSideDeflectCollider != null && rightSideDeflectCollider.enabled )
			Gizmos.DrawWireCube ( rightSideDeflectCollider.bounds.center, rightSideDeflectCollider.bounds.size );
	}
}
