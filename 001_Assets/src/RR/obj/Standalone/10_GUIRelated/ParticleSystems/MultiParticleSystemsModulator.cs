using BradaNo.Tools;
using UnityEngine;

/// <summary>
/// Scales each listed particle system's emission rate relative to the value it had at Awake.
/// </summary>
public class MultiParticleSystemsModulator : MonoBehaviour
{
	public ParticleSystem[] associatedParticleSystems; // the particle systems to manipulate; their initial emission rates will be collected when the game begins
	private float[] initEmissionRates; // the emission rates of the particle systems when the scene starts, or when this MuliParticleSystemUpdater is enabled
	
	public void Awake()
	{
		SetupInitValuesArrays();
	}
	
	// Collects initial emission rates from the attached MuliParticleSystemUpdater's assigned particle systems
	private void SetupInitValuesArrays()
	{
		// One stored rate per system, matched by index. The system array must keep its length
		// after Awake, or the lookups below go out of range.
		initEmissionRates = new float[associatedParticleSystems.Length];
		for(int i = 0; i < initEmissionRates.Length; i++)
		{
			initEmissionRates[i] = associatedParticleSystems[i].emission.rate.constantMax;
		}
	}
	
	// Takes the initial emission rate for the attached MuliParticleSystemUpdater's particle systems, and then alters them based on the multiplied percentage that's given
	public void SetEmissionRatesPercentages(float percentage)
	{
		for(int i = 0; i < associatedParticleSystems.Length; i++)
		{
			ParticleSystem.EmissionModule e = associatedParticleSystems[i].emission;
			// Always multiplies the Awake-time rate, never the current one, so calls don't
			// compound: with an initial rate of 20, passing 0.5 gives 10 every time.
			e.rate = new ParticleSystem.MinMaxCurve(initEmissionRates[i] * percentage);
		}
	}
}
