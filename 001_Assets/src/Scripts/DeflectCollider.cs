using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;



/// <summary>
/// Weapons that have properties that allow them to deflect weapons.
/// ..They check their group types against anything that comes in as
/// to whether or not they can bounce off eachother.
/// This means that you can set one weapon to deflect another deflecting weapon,
/// and you can set them both to deflect at the same time.
/// </summary>
public class DeflectCollider : MonoBehaviour {

	/// <summary>
	/// Every trigger entry is handed to this weapon. If it is unassigned, each entry logs and
	/// pauses.
	/// </summary>
	[Tooltip("A reference to the weapon object that this physical object falls under.")]
	public WeaponBase myParentWeapon;

	TAGSubstance substanceTag;

	// Use this for initialization
	void Start () {
		substanceTag = GetComponent<TAGSubstance>();
		
		// Without a substance tag the error is logged and play paused, and substanceTag stays
		// null.
		if (substanceTag == null) {
			PDLogger.LogError("This Weapon Doesn't have a substance tag. This is going to cause errors for you.\n weapon is called: " + this.name);
			RRUtility.ErrorPause();
			return;
		}
			
	}

	/// <summary>
	/// Called when the Deflect Collider trigger gets entered by another trigger.
	/// Two separate weapons need collider triggers in-act to deflect each other.
	/// One person just swinging at the weapon doesn't tell us diddly-squat, because
	/// the trigger was just an empty.
	/// </summary>
	/// <param name="thingThatEnteredTrigger">The thing that entered the deflect collider's trigger box.. *dun dun duuuun.</param>
	public virtual void    OnTriggerEnter(Collider thingThatEnteredTrigger) {

		//If we contain parent weapon information...
		if (myParentWeapon != null) {
			//Then tell it to see wtf it just got hit over here for us!
			myParentWeapon.OurDeflectColliderWasHit(thingThatEnteredTrigger);
		}
		else {
			// This runs on every entry, not once, so a missing parent weapon pauses play
			// repeatedly.
			PDLogger.LogWarning(this, "Physical weapon object called " + this.name + " does not have a parent melee weapon script assigned to it!");
			RRUtility.ErrorPause();
			return;
		}
	}
}
