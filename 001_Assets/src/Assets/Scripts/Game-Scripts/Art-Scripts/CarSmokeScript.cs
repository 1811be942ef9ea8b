/*
 * Scales a smoke particle system's emission with the car's speed. The inspector rate, read in
 * Awake, is the maximum. Every 0.25 s the speed is mapped linearly to a rate, reaching the maximum
 * at 80 units/s and never going below 1. Nothing changes until SetCarRigidbody supplies the car.
 */
using UnityEngine;

public class CarSmokeScript : MonoBehaviour
{
    const float TimeBetweenVelocityChecks = 0.25f;
    const float MinSmokeEmissionRate = 1;
    const float CarVelocityForMaxEmission = 80;

    private Rigidbody rigidBodyOfCar;
    [Tooltip("The actual particle system. We'll be modifying its emission rate based on the car's speed.")]
    [SerializeField]
    ParticleSystem myParticleSystem;

    private float maxSmokeEmissionRate = -1;
    private float momentOfMostRecentVelocityCheck;

    public void Awake()
    {
        maxSmokeEmissionRate = myParticleSystem.emission.rate.constantMax;
    }

    public void SetCarRigidbody(Rigidbody rigidbody)
    {
        rigidBodyOfCar = rigidbody;
    }

    public void PlaySubEffects()
    {
        ParticleSystem[] childParticleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
        for(int i = 0; i < childParticleSystems.Length; i++)
        {
            childParticleSystems[i].Play();
        }
    }

    public void Update()
    {
        //We don't want to call this every frame. Plenty of smoke particles exist in the scene at a time. 
        if(Time.time > momentOfMostRecentVelocityCheck + TimeBetweenVelocityChecks)
        {
            momentOfMostRecentVelocityCheck = Time.time;
            ModulateEmissionRate();
        }
    }

    public void ModulateEmissionRate()
    {
        if (rigidBodyOfCar != null)
        {
            float currentVelocity = rigidBodyOfCar.velocity.magnitude;
            // With a maximum of 20, a speed of 40 gives 0.5 × 20 = 10, and a stopped car gets the
            // floor of 1.
            ChangeParticleEmissionRate(myParticleSystem, Mathf.Clamp((currentVelocity/CarVelocityForMaxEmission) * maxSmokeEmissionRate, MinSmokeEmissionRate, maxSmokeEmissionRate));
        }
    }
    
    void ChangeParticleEmissionRate(ParticleSystem particleSystem, float newRate)
    {
        ParticleSystem.EmissionModule emissionModule = particleSystem.emission;
        // A fresh curve with only constantMax set replaces the whole rate, matching the
        // constantMax read in Awake.
        emissionModule.rate = new ParticleSystem.MinMaxCurve { constantMax = newRate };
    }
}
