/*
 * Scales a dust cloud particle system's start size by impact velocity. Awake stores the starting
 * size, and SetEffectStrength multiplies it by velocity over 60, clamped to 0–1.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class DustCloudEffectModulator : EffectModulator
{
    private ParticleSystem dustCloudSystem;
    private float initParticleStartSize;

    /// <summary>
    /// A velocity of 30 gives half the starting size, and 60 or more gives the full size.
    /// </summary>
    private float MaxImpactVelocityForFullSizeDustCloud = 60f;

    private void Awake()
    {
        dustCloudSystem = GetComponent<ParticleSystem>();

        if (dustCloudSystem == null)
        {
            PDLogger.LogWarning(this, "No particle system found for your dust cloud!");
            return;
        }
        initParticleStartSize = dustCloudSystem.startSize;
    }

    public override void SetEffectStrength(float impactVelocity)
    {
        // Retries the component lookup and the baseline capture when Awake found no particle
        // system.
        if (dustCloudSystem == null)
        {
            dustCloudSystem = GetComponent<ParticleSystem>();
            initParticleStartSize = dustCloudSystem.startSize;
        }

        dustCloudSystem.startSize = initParticleStartSize * Mathf.Clamp01(impactVelocity / MaxImpactVelocityForFullSizeDustCloud);
    }

}
