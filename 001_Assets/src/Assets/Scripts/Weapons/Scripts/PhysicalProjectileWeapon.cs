using UnityEngine;

public class PhysicalProjectileWeapon : ProjectileWeaponBase {

	#region Variable Initialization

	[Tooltip ( "The projectile (ex: a grenade) that this weapon fires" )]
	public Grenade PhysicalProjectile;
	[Tooltip ( "The most damage our projectile's explosion can do, right at its center" )]
	public float MaxExplosionBaseDamagePts = 100f;
	[Tooltip ( "The damage our projectile's explosion does to a player" )]
	public float ExplosionDamagePlayerPts = 40f;

	#endregion
}
