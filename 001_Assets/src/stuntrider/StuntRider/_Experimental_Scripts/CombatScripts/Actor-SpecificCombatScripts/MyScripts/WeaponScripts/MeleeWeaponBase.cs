using UnityEngine;

public abstract class MeleeWeaponBase : WeaponBase {

	#region Variable Initialization
    [Tooltip ( "This is used for the AI's calculations as to when another actor is in attack range of our weapon" )]
	public float weaponRange;

    [Tooltip ( "The collider that our weapon will use for attacks on the left side" )]
	public Collider leftSideMeleeCollider;
	[Tooltip ( "The collider that our weapon will use for attacks on the right side" )]
	public Collider rightSideMeleeCollider;

	Mesh leftSideMeleeColliderMesh; // For use solely in our gizmos drawing
	Transform leftSideMeleeColliderTransform;
	Mesh rightSideMeleeColliderMesh; // For use solely in our gizmos drawing
	Transform rightSideMeleeColliderTransform;

	System.Type originalAttackColliderSubstanceTagType; // Used when we're powershielding

	#endregion
	
	#region Required MonoBehavior Functions

	protected override void Start ( )
	{
		base.Start ();
	}

	#endregion
	
	#region Required WeaponBase Abstract Functions

	/// <summary>
	/// Sends out a message to its associated actor that one of his attack colliders hit something.
	/// </summary>
	/// <param name="otherColliderThatWasHit"></param>
	public void OurMeleeWeaponAttackColliderHitSomething ( Collider otherColliderThatWasHit )
	{
		// Hits are only forwarded while the actor's melee combat script is actuated; otherwise
		// they are dropped here.
		if ( associatedActor.UnchangingElements.myMeleeCombatScript.IsMeleeCombatRRActuated )
			associatedActor.UnchangingElements.myMeleeCombatScript.OurMeleeWeaponAttackCollision ( otherColliderThatWasHit );
	}

	public override void DisableAttackAndDeflectWeaponColliders ( )
	{
		base.DisableAttackAndDeflectWeaponColliders ();
		// Both side attack colliders are disabled after whatever the base class disables.
		leftSideMeleeCollider.enabled = false;
		rightSideMeleeCollider.enabled = false;
	}

	/// <summary>
	/// Returns true if this weapon is able to be deflected with our weaponslapdeflect function. It returns false if we are unable to be deflected, for reasons like those stipulated in the overridden function in the MeleeWeapon class.
	/// </summary>
	/// <returns></returns>
	public virtual bool CanBeDeflected ( )
	{
		// A weapon in the middle of an active critical attack can never be deflected.
		if ( associatedActor.UnchangingElements.myMeleeCombatScript.CurrentMeleeWeaponCritAttackState == MeleeCombatScript.CriticalAttackState.CRIT_ATTACK_ACTIVE )
			return false;
		return true;
	}

	/// <summary>
	/// Changes the material/substance that our weapon uses when our powershield is on.
	/// </summary>
	/// <param name="powershieldToggle"></param>
	public override void TogglePowershieldMaterialsAndSubstanceTags ( bool powershieldToggle )
	{
		base.TogglePowershieldMaterialsAndSubstanceTags ( powershieldToggle );

		// On: both melee colliders and the weapon itself get the powershielded tag. Off: all three
		// get back the type recorded here. The off branch relies on that recorded type, so "on"
		// must have run at least once before "off".
		if ( powershieldToggle )
		{ // When the powershield activates, we need to turn off out attack colliders and put on to our deflect colliders, so we can deflect people's attacks and give back electrical damage

			var leftSideDeflectColliderTAGSubstance = leftSideDeflectCollider.GetComponent<TAGSubstance> ();
			originalAttackColliderSubstanceTagType = leftSideDeflectColliderTAGSubstance.GetType ();

			// We destory all of our substances right away, and put on our subsubstance
			Destroy ( leftSideMeleeCollider.GetComponent<TAGSubstance> () );
			// Destroy is deferred until the end of the frame, so until then
			// GetComponent<TAGSubstance> can still find the old tag next to the newly added one.
			Destroy ( rightSideMeleeCollider.GetComponent<TAGSubstance> () );
			Destroy ( this.GetComponent<TAGSubstance> () );

			leftSideMeleeCollider.gameObject.AddComponent<TAGSubstancePowershieldedWeapon> ();
			rightSideMeleeCollider.gameObject.AddComponent<TAGSubstancePowershieldedWeapon> ();

			this.gameObject.AddComponent<TAGSubstancePowershieldedWeapon> ();
		}
		else
		{
			Destroy ( leftSideMeleeCollider.GetComponent<TAGSubstance> () );
			Destroy ( rightSideMeleeCollider.GetComponent<TAGSubstance> () );
			Destroy ( this.GetComponent<TAGSubstance> () );

			this.gameObject.AddComponent ( originalAttackColliderSubstanceTagType );
			leftSideMeleeCollider.gameObject.AddComponent(originalAttackColliderSubstanceTagType);
			rightSideMeleeCollider.gameObject.AddComponent(originalAttackColliderSubstanceTagType);
			
		}
	}

	#endregion

	/// <summary>
	/// A null collider leaves its previously cached mesh and transform untouched. The draw code
	/// below uses these caches, so they must be filled before drawing.
	/// </summary>
	void SetupReferencesForMeleeAttackCollidersGizmoDraw ( )
	{ // This keeps our references up to date, such as in the case that we switch someone's weapon object out
		if ( leftSideMeleeCollider != null )
		{
			leftSideMeleeColliderMesh = leftSideMeleeCollider.GetComponent<MeshFilter> ( ).mesh;
			leftSideMeleeColliderTransform = leftSideMeleeCollider.transform;
		}
		if ( rightSideMeleeCollider != null )
		{
			rightSideMeleeColliderMesh = rightSideMeleeCollider.GetComponent<MeshFilter> ( ).mesh;
			rightSideMeleeColliderTransform = rightSideMeleeCollider.transform;
		}
	}

	protected override void OnDrawGizmos ( )
	{
		// Weapons with no associated actor draw no gizmos at all, not even the base ones.
		if ( associatedActor != null )
		{
			base.OnDrawGizmos ();
			DrawEnabledMeleeWeaponAttackColliders ( );
		}
	}
	/// <summary>
	/// Draws the gizmo that corresponds to the melee weapons attack collider. This puts our physically accurate collider out there in the scene so that we can see our attack the target.
	/// </summary>
	void DrawEnabledMeleeWeaponAttackColliders ()
	{
		// Only enabled colliders are drawn, so the gizmo shows just the side that is currently
		// attacking.
		if ( leftSideMeleeCollider != null && leftSideMeleeCollider.enabled == true )
		{
			Gizmos.DrawWireMesh ( leftSideMeleeColliderMesh, leftSideMeleeColliderTransform.position, leftSideMeleeColliderTransform.rotation, leftSideMeleeColliderTransform.localScale );
		}

		if ( rightSideMeleeCollider != null && rightSideMeleeCollider.enabled == true )
		{
			Gizmos.DrawWireMesh ( rightSideMeleeColliderMesh, rightSideMeleeColliderTransform.position, rightSideMeleeColliderTransform.rotation, rightSideMeleeColliderTransform.localScale );
		}
	}
}
