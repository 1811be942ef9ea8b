/*
 * Holds the stun baton's effects, light and sounds for the combat controllers. It also keeps one
 * contact discharge, created from the prefab on first use and reused for every hit.
 * PlayOnContactDischargeSystem moves that discharge to the hit location, parents it there and
 * plays it.
 */
using UnityEngine;

public class StunningMeleeWeapon : MeleeWeaponBase {
	[Tooltip("The electrical burst that appears when our stun baton discharges without making contact with another rider.")]
	public ParticleSystem nonContactDischarge;
	[Tooltip("The electrical burst that appears when our stun baton actually makes contact with another rider.")]
	public StunBatonDischarge contactDischargePrefab;
	[Tooltip("The little light that shines whenever we do an attack.")]
	public Light nonContactDischargeLight;
	[Tooltip("The sound that plays when we try to stun someone but don't connect.")]
	public AudioSource stunBatonAttemptAudio;
	[Tooltip("The sound that plays when we successfully stun somebody.")]
	public AudioSource stunBatonContactAudio;

	StunBatonDischarge onContactDischargeSystem;

	public void CreateOnContactDischargeSystem () {
		// Calling this again replaces the stored reference with a new instance.
		onContactDischargeSystem = Instantiate (contactDischargePrefab) as StunBatonDischarge;
	}

	public void PlayOnContactDischargeSystem (Transform locationForDischarge) {
		if (onContactDischargeSystem == null) {
			CreateOnContactDischargeSystem ();
		}

		onContactDischargeSystem.transform.position = locationForDischarge.position;
		// Parented after positioning so the discharge follows the struck body part. Because the
		// instance is shared, each new hit moves it away from the previous target.
		onContactDischargeSystem.transform.parent = locationForDischarge;

		onContactDischargeSystem.PlayDischarge ();
	}
}
