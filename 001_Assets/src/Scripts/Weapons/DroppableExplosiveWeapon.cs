using UnityEngine;

/// <summary>
/// This script holds the explosion settings of droppable explosive weapons, such as grenade launchers, pipebombs, and C4
/// </summary>
public class DroppableExplosiveWeapon : DroppableWeapon 
{
	/// <summary>
	/// The AI copies this into ExplosionScript.maxExplosionDamage when its pipe bomb detonates.
	/// </summary>
	[Tooltip("The most damage that the explosion that comes from this weapon will do to its target. This damage will attempted to be applied to targets at the very center of the blast radius. Note: This might be modified if the target has armor or something")]
	public float MaxExplosionBaseDamagePts;

	[Tooltip("If this weapon's explosion comes in contact with a player, we want it to deal less damage, for the purpose of balancing. We don't want a player to accidentily kill himself so easily.")]
	public float ExplosionDamagePlayerPts;

	/// <summary>
	/// Spawned from RRSpawnPool at the dropped copy's position, so it must carry an
	/// ExplosionScript.
	/// </summary>
	[Tooltip("The explosion that will be generated when this weapon's fuse runs out")]
	public GameObject explosionObj;

}
