using UnityEngine;

/// <summary>
/// Effects of the surroundings that ride along with a player (wind streaks, dust, rain splashes): they show while
/// the player's bike is moving fast enough and on its wheels.
/// </summary>
public class PlayerEnvironmentFX : MonoBehaviour
{
	[Tooltip("The particle systems that ride along with the player.")]
	public ParticleSystem[] effects = new ParticleSystem[0];
	[Tooltip("The effects show above this forward speed.")]
	public float minimumSpeedForEffects = 20f;

	[System.NonSerialized]
	public RRBike Bike;

	void Update()
	{
		bool show = Bike != null && !Bike.IsKnockedOffBike && Bike.ForwardSpeed > minimumSpeedForEffects;
		for (int i = 0; i < effects.Length; i++)
		{
			ParticleSystem effect = effects[i];
			if (effect == null || effect.isPlaying == show)
			{
				continue;
			}
			if (show)
			{
				effect.Play();
			}
			else
			{
				effect.Stop();
			}
		}
	}
}
