/*
 * Scales a spark particle system and its light by impact velocity. Awake stores the starting
 * particle cap, start speed and light intensity as baselines, and SetEffectStrength multiplies
 * each one by velocity over the cap, clamped to 0–1. Both components must be on this same
 * GameObject.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class BigSparksEffectModulator : EffectModulator
{
    private ParticleSystem sparksSystem;
    private Light sparkLightEffect;
    private float initMaxParticles;
    private float initStartSpeed;
    private float initLightIntensity;

    /// <summary>
    /// A velocity of 25 gives a factor of 0.5, and 50 or more gives the full baseline values.
    /// </summary>
    private float MaxImpactVelocityForFastestSparks = 50.0f;

    private void Awake() {
        SetupInitValues();
    }

    private void SetupInitValues() {
        sparksSystem = GetComponent<ParticleSystem>();
        sparkLightEffect = GetComponent<Light>();

        if (!sparksSystem || !sparkLightEffect) {
            PDLogger.LogWarning(this, "No particle system or light is found for your spark effect! Spark effects need both!");
            return;
        }

        initMaxParticles = sparksSystem.maxParticles;
        initStartSpeed = sparksSystem.startSpeed;
        initLightIntensity = sparkLightEffect.intensity;
    }

    public override void SetEffectStrength(float impactVelocity) {
        // If setup failed, this call only retries it and applies no strength; a later call can
        // apply it.
        if (!sparksSystem || !sparkLightEffect) {
            //Something went wrong... let's try to re-init for some robustness
            SetupInitValues();
            return;
        }

        sparksSystem.maxParticles = Mathf.RoundToInt(initMaxParticles * Mathf.Clamp01(impactVelocity / MaxImpactVelocityForFastestSparks));
        sparksSystem.startSpeed = initStartSpeed * Mathf.Clamp01(impactVelocity / MaxImpactVelocityForFastestSparks);
        sparkLightEffect.intensity = initLightIntensity * Mathf.Clamp01(impactVelocity / MaxImpactVelocityForFastestSparks);
    }
}
