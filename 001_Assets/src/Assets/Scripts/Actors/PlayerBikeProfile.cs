using UnityEngine;

/// <summary>
/// How a bike handles when a player rides it: top speed, nitro, acceleration, steering and grip.
/// </summary>
public class PlayerBikeProfile : ScriptableObject
{
	[Tooltip("Top speed of the bike without nitro.")]
	public float PlayerMaxSpeed = 85f;
	[Tooltip("How much nitro adds to the top speed.")]
	public float PlayerMaxSpeedNitroSupplement = 25f;
	[Tooltip("Extra acceleration for this bike.")]
	public float PlayerAccelerationBoost = 1f;
	[Tooltip("Multiplies how far the handlebars turn.")]
	public float PlayerSteerMultiplier = 1f;
	[Tooltip("Extra steering while the handbrake is held.")]
	public float PlayerHandbrakeSteerSupplement = 0.5f;
	[Tooltip("The least sideways friction the wheels keep while the handbrake is held.")]
	public float PlayerMinHandBrakeSideFriction = 0.3f;
	[Tooltip("Sideways grip of the front wheel.")]
	public float PlayerFrontWheelSidewaysFrictionStiffness = 1f;
	[Tooltip("Sideways grip of the rear wheel.")]
	public float PlayerRearWheelSidewaysFrictionStiffness = 1f;
}
