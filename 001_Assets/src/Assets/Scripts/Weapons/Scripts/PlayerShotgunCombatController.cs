/*
 * Adds shotgun timing to the hitscan gun's post-shot step: after a shot that leaves rounds, it
 * plays the cock animation, then the cock sound, then ejects the shell, spaced 0.4, 0.2 and 0.2
 * seconds apart.
 */
using UnityEngine;
using System.Collections;

public class PlayerShotgunCombatController : PlayerRaytraceGunWeaponCombatController
{
	const float WaitTimeTilCockShotgun = .4f;

	const float WaitTimeTilPlayCockSound = .2f;

	const float WaitTimeTilEjectShellAfterStartShotgunCockAnimation = .2f;



	protected override IEnumerator WaitThenEjectSpentShell()
	{
		yield return new WaitForSeconds(WaitTimeTilCockShotgun);
		
		associatedPlayer.actor.RiderAnim.CockShotGun();

		yield return new WaitForSeconds(WaitTimeTilPlayCockSound);
		
		projectileWeapon.GunCockAudioSource.RRPlay();

		yield return new WaitForSeconds(WaitTimeTilEjectShellAfterStartShotgunCockAnimation);

		projectileWeapon.EjectExpendedShell();
	}
}
