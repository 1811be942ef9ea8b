using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RayTraceProjectileWeapon : ProjectileWeaponBase {

	public enum AutoAimMode { SHORT_RANGE, MEDIUM_RANGE, LONG_RANGE }

	#region Variable Initialization

	[Tooltip ( "How far our bullets travel. Anything past this distance can't be hit." )]
	public float RayTraceDistance = 200f;
	[Tooltip ( "How much damage one of our bullets does when a player shoots it" )]
	public float RayTraceBulletDamage = 10f;
	[Tooltip ( "How much damage one of our bullets does when an AI shoots it" )]
	public float RayTraceBulletDamageForAI = 5f;
	public ObscuredFloat rayTraceBulletDamageOnline = 10f;
	[Tooltip ( "The force a killing shot puts on the rigidbody it hits" )]
	public float KillShotForce = 20f;
	[Tooltip ( "The substance our bullets are made of, which decides the impact effects they make on what they hit" )]
	public TAGSubstance bulletRayTraceSubstanceTag;

	[Tooltip ( "Which distances this weapon's auto aim prefers targets at" )]
	public AutoAimMode autoAimMode = AutoAimMode.MEDIUM_RANGE;
	[Tooltip ( "The radius, in pixels on a 1280 pixel wide screen, around the crosshair in which auto aim looks for targets" )]
	public float autoAimCloseRangePxRadiusStandard = 60f;

	#endregion
}
