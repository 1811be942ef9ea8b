using UnityEngine;

/// <summary>
/// Base for colliders that change the character's material when hit. TriggerWoundMaterial does
/// nothing unless a subclass overrides it.
/// </summary>
public abstract class WoundMaterialTrigger : MonoBehaviour
{
    public enum AttackingWeaponMaterials
    {
        HAS_SHARP_TAG,
        HAS_BLUNT_TAG,
    }

    // This script looks for the tags we apply to weapons which could possibly attack or damage the wounded NPC

	[Tooltip("The material that we'll apply to our character (when he's hit in this collider)")]
	public Material woundedMaterial;

    // Set from master wounded scripts in the scene, so all trigger-substance materials are connected to our ragdoll (instead of this trigger's gameObject)
    public WoundedMaterialsScript MasterWoundMatScript { protected get; set; }

    // Use this for initialization
    private void Awake()
    {
        if (OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.thisComputerIsServer)
            return;
    }

	public virtual void TriggerWoundMaterial(TAGSubstance substanceOfWeaponThatAttackedMe)
	{}

	/// <summary>
	/// Returns woundedMaterial whatever tag value is passed.
	/// </summary>
	protected Material FindWoundMaterialForWeaponSubstance(AttackingWeaponMaterials weaponSubstanceTagEnum)
	{
	    return woundedMaterial;
	}
}
