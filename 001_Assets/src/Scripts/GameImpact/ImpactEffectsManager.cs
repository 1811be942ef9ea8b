#region usings
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using BradaNo;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

#endregion

/// <summary>
/// This class manages the instantiation of all the various things that happen when stuff collides in this game (it's a damned complex one). 
/// Particles, sounds, animations, heck, in some cases, even physical objects. Make collisions more epic with this.
/// </summary>
public class ImpactEffectsManager : Manager<ImpactEffectsManager>
{

    /// <summary>
    /// A quota on the number of effects we'll generate in one second.
    /// </summary>
    private const int GraphicsEffectsAllowedInOneSecond = 8;

    /// <summary>
    /// Another quota on how close something has to be to the camera before we actually generate the graphical effect
    /// for an impact.
    /// </summary>
    private const float MaxDistanceFromCameraToGenerateGraphicEffect = 350f;

    #region editor variables
    /// <summary>
    /// Because easyroads lays the road right on top of the terrain, the only way to distinguish between the two is to do a raycast. So here we want the road collision layer
    /// </summary>
    [Tooltip("Because easyroads lays the road right on top of the terrain, the only way to distinguish between the two is to do a raycast. So here we want the road collision layer")]
    public LayerMask roadOnlyRayTraceMask;

    /// <summary>
    /// The added effect, that will play on top of other effects, if a rider hits another rider with a critical strike.
    /// </summary>
    [Tooltip("The added effect, that will play on top of other effects, if a rider hits another rider with a critical strike.")]
    public GameObject impactCriticalMeleeAttack;

    /// <summary>
    /// Blood splatter impact effect prefab
    /// </summary>
    [Tooltip("Blood splatter impact effect prefab")]
    public GameObject bloodSplatterPrefab;

    /// <summary>
    /// The sparks that appear when a bullet hits something metal
    /// </summary>
    [Tooltip("The sparks that appear when a bullet hits something metal")]
    public GameObject impactBulletSparksPrefab;

    /// <summary>
    /// The sparks and lens flair impact effect prefab for metal on metal melee collisions.
    /// </summary>
    [Tooltip("The sparks and lens flair impact effect prefab for metal on metal melee collisions.")]
    public GameObject impactSparksPrefab;

    /// <summary>
    /// The image distortion wave effect prefab.
    /// </summary>
    [Tooltip("The image distortion wave effect prefab.")]
    public GameObject impactImageDistortPrefab;

    /// <summary>
    /// The dust effect prefab when a melee weapon hits a person.
    /// </summary>
    [Tooltip("The dust effect prefab when a melee weapon hits a person.")]
    public GameObject impactBodyDustPrefab;

    /// <summary>
    /// The spark effect that we get on certain impacts, like those involving vehicles
    /// </summary>
    [Tooltip("The spark effect that we get on certain impacts, like those involving vehicles")]
    public GameObject impactBigSparkPrefab;

    /// <summary>
    /// We'll generate this in cases like when a ragdoll hits the road.
    /// </summary>
    [Tooltip("We'll generate this in cases like when a ragdoll hits the road.")]
    public GameObject impactGroundDirtCloud;

    /// <summary>
    /// We'll generate this in cases like when a ragdoll hits snowy road.
    /// </summary>
    [Tooltip("We'll generate this in cases like when a ragdoll hits snowy road.")]
    public GameObject impactGroundSnowCloudLight;

    /// <summary>
    /// We'll generate this in cases like when a ragdoll hits snowy terrain.
    /// </summary>
    [Tooltip("We'll generate this in cases like when a ragdoll hits snowy terrain.")]
    public GameObject impactGroundSnowCloudThick;

    /// <summary>
    /// This will be for when we kick another bike.
    /// </summary>
    [Tooltip("This will be for when we kick another bike.")]
    public GameObject impactKickDust;

    /// <summary>
    /// We'll generate this in cases like when a windshield bursts on collision.
    /// </summary>
    [Tooltip("We'll generate this in cases like when a windshield bursts on collision.")]
    public GameObject bigGlassShatter;

    /// <summary>
    /// We'll generate this in cases like when a car crashes into the ground or another car,
    /// or when a bike crashes into a car.
    /// </summary>
    [Tooltip("We'll generate this in cases like when a car crashes into the ground or another car,or when a bike crashes into a car.")]
    public GameObject impactDebrisMechanical;

    /// <summary>
    /// We'll generate this in cases like when a bike collides with a car.
    /// </summary>
    [Tooltip("We'll generate this in cases like when a bike collides with a car.")]
    public GameObject impactBikeOnCar;

    /// <summary>
    /// We'll generate this in cases when a bike collides with the road.
    /// </summary>
    [Tooltip("We'll generate this in cases when a bike collides with the road.")]
    public GameObject bikeOnRoadDebris;

    /// <summary>
    /// We'll generate this in cases when a bike tire collides a dusty road.
    /// </summary>
    [Tooltip("We'll generate this in cases when a bike tire collides a dusty road.")]
    public GameObject bikeOnRoadDustCloud;

    /// <summary>
    /// The impact effect that happens when bikes collide with eachother
    /// </summary>
    [Tooltip("The impact effect that happens when bikes collide with eachother")]
    public GameObject bikeImpactDirtCloud;

    /// <summary>
    /// The impact effect that happens when one metalic weapon deflects another one
    /// </summary>
    [Tooltip("The impact effect that happens when one metalic weapon deflects another one")]
    public GameObject metalOnMetalDeflectPrefab;

    /// <summary>
    /// The impact effect that happens when something hits a wooden object like a telephone pole or fence
    /// </summary>
    [Tooltip("The impact effect that happens when something hits a wooden object like a telephone pole or fence")]
    public GameObject impactWoodShatterObstacle;

    /// <summary>
    /// The impact effect that happens when a wooden object is deflected by another weapon.
    /// </summary>
    [Tooltip("The impact effect that happens when a wooden object is deflected by another weapon.")]
    public GameObject impactWoodWeaponDeflect;

    /// <summary>
    /// The impact effect that happens when a police baton is deflected by another weapon.
    /// </summary>
    [Tooltip("The impact effect that happens when a police baton is deflected by another weapon.")]
    public GameObject impactPoliceBatonDeflect;

    /// <summary>
    /// The impact effect that happens when a shotgun blast hits concrete, such as the road.
    /// </summary>
    [Tooltip("The impact effect that happens when a shotgun blast hits concrete, such as the road.")]
    public GameObject impactBulletOnConcrete;

    /// <summary>
    /// The impact effect that happens when a grappling hook hits concrete, such as the road.
    /// </summary>
    [Tooltip("The impact effect that happens when a grappling hook hits concrete, such as the road.")]
    public GameObject impactBigBulletOnConcrete;

    /// <summary>
    /// The impact effect that happens when a shotgun blast hits a normal dirt terrain.
    /// </summary>
    [Tooltip("The impact effect that happens when a shotgun blast hits a normal dirt terrain.")]
    public GameObject impactBulletOnDirt;

    /// <summary>
    /// The impact effect that happens when a bullet hits snowy terrain.
    /// </summary>
    [Tooltip("The impact effect that happens when a bullet hits snowy terrain.")]
    public GameObject impactBulletOnSnow;

    /// <summary>
    /// The impact effect that happens when a bullet hits an armored enemy.
    /// </summary>
    [Tooltip("The impact effect that happens when a bullet hits an armored enemy.")]
    public GameObject impactBulletOnArmor;

    /// <summary>
    /// The impact effect that happens when a shotgun blast hits something made of metal.
    /// </summary>
    [Tooltip("The impact effect that happens when a shotgun blast hits something made of metal.")]
    public GameObject impactBulletOnMetal;

    /// <summary>
    /// The impact effect that happens when a shotgun blast hits something made of metal.
    /// </summary>
    [Tooltip("The impact effect that happens when a shotgun blast hits something made of metal.")]
    public GameObject impactBigBulletOnMetal;

    /// <summary>
    /// The impact effect that happens when a shotgun blast hits something made of metal.
    /// </summary>
    [Tooltip("The impact effect that happens when a shotgun blast hits something made of metal.")]
    public GameObject impactGrapplingHookOnMetal;

    /// <summary>
    /// The impact effect that happens when a gun blasts something made of wood.
    /// </summary>
    [Tooltip("The impact effect that happens when a gun blasts something made of wood.")]
    public GameObject impactBulletOnWood;

    /// <summary>
    /// The impact effect that happens when a gun blasts something made of pantom powershield.
    /// </summary>
    [Tooltip("The impact effect that happens when a gun blasts something made of pantom powershield.")]
    public GameObject impactPowershieldSparks;

    /// <summary>
    /// The impact effect that happens when a gun blasts something made of powershield.
    /// </summary>
    [Tooltip("The impact effect that happens when a gun blasts something made of powershield.")]
    public GameObject impactPowershieldSparks_Small;

    /// <summary>
    /// The impact effect that happens when a gun blasts something made of phantom powershield.
    /// </summary>
    [Tooltip("The impact effect that happens when a gun blasts something made of phantom powershield.")]
    public GameObject impactPhantomPowershieldSparks;

    /// <summary>
    /// The impact effect that happens when a gun blasts something made of phantom powershield.
    /// </summary>
    [Tooltip("The impact effect that happens when a gun blasts something made of phantom powershield.")]
    public GameObject impactPhantomPowershieldSparks_Small;

    /// <summary>
    /// The impact effect that happens when an energy melee weapon hit something.
    /// </summary>
    [Tooltip("The impact effect that happens when an energy melee weapon hit something.")]
    public GameObject impactEnergyMeleeWeapon;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a rider does a melee attack that's a critical hit.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a rider does a melee attack that's a critical hit.")]
    public AudioSource[] critAttackSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when glass shatters.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when glass shatters.")]
    public AudioSource[] glassShatterSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when we bang on something metal.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when we bang on something metal.")]
    public AudioSource[] bangOnMetalSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when we hit a sword on something metal.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when we hit a sword on something metal.")]
    public AudioSource[] swordOnMetalVehicleSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a sword hits the road
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a sword hits the road")]
    public AudioSource[] swordOnRoadSounds;

    /// <summary>
    /// Sounds for when cars hit eachother
    /// </summary>
    [Tooltip("Sounds for when cars hit eachother")]
    public AudioSource[] carCrashSounds;

    /// <summary>
    /// Sounds for when the log truck cage hits the road, terrain, etc
    /// </summary>
    [Tooltip("Sounds for when the log truck cage hits the road, terrain, etc")]
    public AudioSource[] logTruckCageOnRoadSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when we hit a vehicle with another vehicle.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when we hit a vehicle with another vehicle.")]
    public AudioSource[] vehicleOnVehicleSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a body part (such as a ragdoll) collides with the groud.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a body part (such as a ragdoll) collides with the groud.")]
    public AudioSource[] bodyOnGroundSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a body part is stabbed.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a body part is stabbed.")]
    public AudioSource[] stabbingSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a stabbing weapon (like a sword) collides with something like a helmet.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a stabbing weapon (like a sword) collides with something like a helmet.")]
    public AudioSource[] stabHelmetSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a blunt weapon (like a sledgehammer) collides with something like a helmet.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a blunt weapon (like a sledgehammer) collides with something like a helmet.")]
    public AudioSource[] bluntOnHelmetSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a stabbing weapon (like a sword) collides with a metal helmet.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a stabbing weapon (like a sword) collides with a metal helmet.")]
    public AudioSource[] metalSharpOnMetalHelmetSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a blunt weapon (like a sledgehammer or baseball bat) collides with a metal helmet.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a blunt weapon (like a sledgehammer or baseball bat) collides with a metal helmet.")]
    public AudioSource[] bluntWeaponOnMetalHelmetSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a blunt weapon (like a sledgehammer) collides with a rider's body.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a blunt weapon (like a sledgehammer) collides with a rider's body.")]
    public AudioSource[] bluntOnBodySounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a blunt weapon (like a sledgehammer) collides with the road.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a blunt weapon (like a sledgehammer) collides with the road.")]
    public AudioSource[] bluntOnRoadSounds;

    /// <summary>
    /// One of these audiosources will be randomly chosen when a blunt metal weapon deflects another blunt metal weapon.
    /// </summary>
    [Tooltip("One of these audiosources will be randomly chosen when a blunt metal weapon deflects another blunt metal weapon.")]
    public AudioSource[] bluntMetalOnBluntMetalSounds;

    /// <summary>
    /// One of these audiosources will be randomly chosen when a sharp metal weapon collides with a wood weapon.
    /// </summary>
    [Tooltip("One of these audiosources will be randomly chosen when a sharp metal weapon collides with a wood weapon.")]
    public AudioSource[] swordOnWoodWeaponSounds;

    /// <summary>
    /// One of these audiosources will be randomly chosen when a wood weapon collides with a baton or other wood weapon.
    /// </summary>
    [Tooltip("One of these audiosources will be randomly chosen when a wood weapon collides with a baton or other wood weapon.")]
    public AudioSource[] woodOnWoodWeaponSounds;

    /// <summary>
    /// One of these audiosources will be randomly chosen when a wood weapon collides with a blunt metal weapon such as a pipe.
    /// </summary>
    [Tooltip("One of these audiosources will be randomly chosen when a wood weapon collides with a blunt metal weapon such as a pipe.")]
    public AudioSource[] metalBluntOnWoodWeaponSounds;

    /// <summary>
    /// One of these audiosources will be randomly chosen when a projectile weapon collides with something metal, like a car.
    /// </summary>
    [Tooltip("One of these audiosources will be randomly chosen when a projectile weapon collides with something metal, like a car.")]
    public AudioSource[] bulletOnMetalSounds;

    /// <summary>
    /// One of these audiosources will be randomly chosen when a projectile weapon collides with a human.
    /// </summary>
    [Tooltip("One of these audiosources will be randomly chosen when a projectile weapon collides with a human.")]
    public AudioSource[] bulletOnFleshSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a blunt METAL weapon (like a sledgehammer) collides with a rider's skull.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a blunt METAL weapon (like a sledgehammer) collides with a rider's skull.")]
    public AudioSource[] skullCrackingSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a wood weapon (like a baseball bat) collides with a rider's skull.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a wood weapon (like a baseball bat) collides with a rider's skull.")]
    public AudioSource[] woodWeaponOnSkullSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when kick hits a bike.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when kick hits a bike.")]
    public AudioSource[] kickMetalSounds;

    /// <summary>
    /// One of these audio sources will play when a metal weapon deflects another metal weapon.
    /// </summary>
    [Tooltip("One of these audio sources will play when a metal weapon deflects another metal weapon.")]
    public AudioSource[] metalOnMetalDeflectSounds;

    /// <summary>
    /// One of these audio sources will play when a bike smashes through a wooden fence.
    /// </summary>
    [Tooltip("One of these audio sources will play when a bike smashes through a wooden fence.")]
    public AudioSource[] woodShatterSounds;

    /// <summary>
    /// One of these audio sources will play when a helmet hits the road.
    /// </summary>
    [Tooltip("One of these audio sources will play when a helmet hits the road.")]
    public AudioSource[] helmetHitRoadSounds;

    /// <summary>
    /// One of these audio sources will play when a wooden weapon (like a baseball bat) hits the road.
    /// </summary>
    [Tooltip("One of these audio sources will play when a wooden weapon (like a baseball bat) hits the road.")]
    public AudioSource[] woodWeaponOnRoadSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a wood weapon (like a baseball bat) collides with a rider's skull.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a wood weapon (like a baseball bat) collides with a rider's skull.")]
    public AudioSource[] woodLogsOnRoadSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when an energy weapon impacts something that is not a skull.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when an energy weapon impacts something that is not a skull.")]
    public AudioSource[] energyWeaponImpactSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when an actor is attacked.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when an actor is attacked.")]
    public AudioSource[] attackedGruntImpactSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a powershield is hit by non-energy weapons.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a powershield is hit by non-energy weapons.")]
    public AudioSource[] nonEnergyWeaponOnPowershieldImpactSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a bullet hits a powershield.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a bullet hits a powershield.")]
    public AudioSource[] bulletOnPowerShieldImpactSounds;

    /// <summary>
    /// One of these audio sources will be randomly chosen when a powershield is hit by energy weapons.
    /// </summary>
    [Tooltip("One of these audio sources will be randomly chosen when a powershield is hit by energy weapons.")]
    public AudioSource[] energyWeaponOnPowershieldImpactSounds;
    #endregion

    #region non-editor variables
    /// <summary>
    /// NonSerialized keeps this out of scene and prefab data. It starts false on every load and
    /// only code changes it.
    /// </summary>
    [System.NonSerialized]
    /// <summary>
    /// When this is true, impact pauses are skipped.
    /// </summary>
    public bool skipImpactPauseBecauseSplitscreen = false;

    /// <summary>
    /// Are we currently in the slowmo phase of an impact slowmo effect?
    /// </summary>
    bool bCurrentlyInImpactSlowMo = false;

    /// <summary>
    /// What the timescale was when an impact slowmo effect started.
    /// </summary>
    float timeScaleBeforeImpactSlowMo = 0;

    /// <summary>
    /// How many times we've attempted to create an impact effect. Is used for debugging and tuning printouts.
    /// </summary>
    public int DEBUGattemptedImpactEffects = 0;

    /// <summary>
    /// How many times we've attempted to create an impact effect involving a body. Is used for debugging and tuning printouts.
    /// </summary>
    public int DEBUGattemptedBodyImpactEffects = 0;

    /// <summary>
    /// How many times we've attempted to create an impact involving a motorcycle. Is used for debugging and tuning printouts.
    /// </summary>
    public int DEBUGattemptedMotorcycleImpacts = 0;

    /// <summary>
    /// How many graphical effects we've actually generated.
    /// </summary>
    public int DEBUGactualEffectsGenerated = 0;

    /// <summary>
    /// How many graphic effects have we generated in this second?
    /// </summary>
    int graphicEffectsGeneratedInThisSecond = 0;

    /// <summary>
    /// What time it is currently (in seconds), for quota purposes.
    /// </summary>
    float startMomentOfCurrentSecondForGraphicEffectQuota = 0f;
    #endregion

    /// <summary>
    /// Creates the extra critical strike effect and sound, and then the regular impact effect for the two substances.
    /// </summary>
    /// <param name="substanceTag1">The substance of the first object that hits.</param>
    /// <param name="substanceTag2">The substance of the second object that hits.</param>
    /// <param name="effectLocation">Where the effect will be generated.</param>
    /// <param name="effectRotation">The rotation of the effect that will be generated.</param>
    public void CreateCriticalMeleeStrikeEffect(TAGSubstance substanceTag1, TAGSubstance substanceTag2, Transform thingEffectShouldStickTo, Vector3 effectLocation, Quaternion effectRotation)
    {
        // The critical-strike layer is quota-bound (false) and is spawned before the regular
        // impact. It therefore takes a quota slot ahead of any quota-bound effect from the regular
        // branch below.
        GenerateGraphicEffect(impactCriticalMeleeAttack, thingEffectShouldStickTo,
            effectLocation, effectRotation, 1e10f, false);

        // Audio has no quota or camera check. The crit sound plays whenever critAttackSounds
        // yields a source, even when the graphic was refused.
        PlayImpactAudio(critAttackSounds, effectLocation);

        // The regular substance effect follows with the fixed 1e10f velocity, because this method
        // takes no measured speed.
        CreateImpactEffect(substanceTag1, substanceTag2, thingEffectShouldStickTo,
            effectLocation, effectRotation, 1e10f);
    }

    /// <summary>
    /// This is the generic function we use to create an impact effect.
    /// </summary>
    /// <param name="substanceTag1">The substance of the first object that hits.</param>
    /// <param name="substanceTag2">The substance of the second object that hits.</param>
    /// <param name="effectLocation">Where the effect will be generated.</param>
    /// <param name="effectRotation">The rotation of the effect that will be generated.</param>
    public void CreateImpactEffect(TAGSubstance substanceTag1, TAGSubstance substanceTag2, Transform thingEffectShouldStickTo, Vector3 effectLocation, Quaternion effectRotation)
    {
        // Callers without a speed get 1e10f. Every branch that scales volume or effect strength by
        // impactVelocity then works with that value, so speed-scaled sounds come out far above the
        // source's saved volume.
        CreateImpactEffect(substanceTag1, substanceTag2, thingEffectShouldStickTo,
            effectLocation, effectRotation, 1e10f);
    }

    /// <summary>
    /// This is the generic function we use to create an impact effect.
    /// </summary>
    /// <param name="substanceTag1">The substance of the first object that hits.</param>
    /// <param name="substanceTag2">The substance of the second object that hits.</param>
    /// <param name="effectLocation">Where the effect will be generated.</param>
    /// <param name="effectRotation">The rotation of the effect that will be generated.</param>
    /// <param name="impactVelocity">The velocity of the rigidbody that hits first.</param>
    public void CreateImpactEffect(TAGSubstance substanceTag1, TAGSubstance substanceTag2, Transform thingEffectShouldStickTo, Vector3 effectLocation, Quaternion effectRotation, float impactVelocity)
    {
        // This is counted before the null check, so calls with a missing tag still appear in the
        // debug total.
        DEBUGattemptedImpactEffects++;

        if (substanceTag1 == null || substanceTag2 == null)
        {
            // A missing tag on either side gives no effect and no sound.
            return;
        }

        //Weapons
        if (substanceTag1 is TAGSubstanceAbstractMeleeWpn)
        {
            // Branch order matters across this whole method. `is` also matches subclasses, and
            // only the first matching branch of each else-if chain runs. Reordering branches, or
            // adding a tag type that derives from one already listed, changes which effects a pair
            // gets. A pair with no matching branch produces neither effect nor sound.
            if (substanceTag1 is TAGSubstanceWoodWeapon)
            {
                // Weapon-on-weapon branches pass true, so parries and deflects ignore the
                // per-second quota. They still need a player camera within range to spawn.
                if (substanceTag2 is TAGSubstanceAbstractMeleeWpn)
                {
                    if (substanceTag2 is TAGSubstanceMetalBlunt)
                    {
                        GenerateGraphicEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalBluntOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstancePoliceBatonWeapon)
                    {
                        GenerateGraphicEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(woodOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceWoodWeapon)
                    {
                        GenerateGraphicEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(woodOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceMetalSharp)
                    {
                        GenerateGraphicEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(swordOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceSharpAndHeavy)
                    {
                        GenerateGraphicEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(swordOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstancePowershieldedWeapon)
                    {
                        GenerateGraphicEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                    }
                }
                else if (substanceTag2 is TAGSubstanceHelmet || substanceTag2 is TAGSubstanceArmor)
                {
                    // Hits on people use the measured impactVelocity and bypass the quota, so
                    // effect strength follows the swing and is never throttled.
                    GenerateGraphicEffect(impactSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(bluntOnHelmetSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalHelmet)
                {
                    // This is tested after TAGSubstanceHelmet. A metal-helmet tag that also
                    // derives from TAGSubstanceHelmet takes the branch above instead.
                    GenerateGraphicEffect(impactSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(bluntWeaponOnMetalHelmetSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceClothing)
                {
                    // A wood weapon on clothing plays the blunt body sound only, without the grunt
                    // that the helmet and skull branches add.
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(impactBodyDustPrefab, thingEffectShouldStickTo,
                                effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(bluntOnBodySounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceSkull)
                {
                    // The skull branch layers distortion and blood, then the wood-on-skull sound
                    // and a grunt, so two audio sources start for one hit.
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);


                    PlayImpactAudio(woodWeaponOnSkullSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstancePowershield)
                {
                    // Shields show the small spark prefab for wood weapons. Sharp metal and
                    // powershielded weapons use the full-size sparks instead.
                    GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstancePhantomPowershield)
                {
                    GenerateGraphicEffect(impactPhantomPowershieldSparks_Small, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceGlass)
                {
                    // Glass shatter strength follows impactVelocity here, and the branch bypasses
                    // the quota like the other hits on objects near the rider.
                    GenerateGraphicEffect(bigGlassShatter, thingEffectShouldStickTo, effectLocation
                        , effectRotation, impactVelocity, true);

                    PlayImpactAudio(glassShatterSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalVehicle)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(bangOnMetalSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceRoad)
                {
                    // Ground hits pass false and count against the per-second quota, unlike the
                    // weapon and body branches above.
                    GenerateGraphicEffect(impactWoodShatterObstacle, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    // A wood weapon on the road reaches the full saved volume at impactVelocity
                    // 150. Example: at 30 it plays at 0.01 + 0.2 of the saved volume.
                    PlayImpactAudioWithSpecificVolume(woodWeaponOnRoadSounds, effectLocation
                        , impactVelocity, 150f);
                }
                else if (substanceTag2 is TAGSubstanceDesertTerrain)
                {
                    // Desert and snowy terrain give a cloud but no sound for a wood weapon, and
                    // the cloud is quota-bound.
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                }
                else if (substanceTag2 is TAGSubstanceSnowyTerrain)
                {
                    GenerateGraphicEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                }
            }
            else if (substanceTag1 is TAGSubstancePoliceBatonWeapon)
            {
                // The baton block mirrors the wood weapon block, but its weapon list has no
                // TAGSubstancePowershieldedWeapon case, so such a pair produces nothing here.
                if (substanceTag2 is TAGSubstanceAbstractMeleeWpn)
                {
                    if (substanceTag2 is TAGSubstanceMetalBlunt)
                    {
                        GenerateGraphicEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalBluntOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceWoodWeapon)
                    {
                        GenerateGraphicEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(woodOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstancePoliceBatonWeapon)
                    {
                        GenerateGraphicEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(woodOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceMetalSharp)
                    {
                        GenerateGraphicEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceSharpAndHeavy)
                    {
                        GenerateGraphicEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                }
                else if (substanceTag2 is TAGSubstanceHelmet || substanceTag2 is TAGSubstanceArmor)
                {
                    GenerateGraphicEffect(impactSparksPrefab, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(bluntOnHelmetSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalHelmet)
                {
                    GenerateGraphicEffect(impactSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(bluntWeaponOnMetalHelmetSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceClothing)
                {
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(impactBodyDustPrefab, thingEffectShouldStickTo,
                                effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(bluntOnBodySounds, effectLocation);
                    // Unlike the wood weapon, a baton on clothing also plays the attacked grunt.
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceSkull)
                {
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(woodWeaponOnSkullSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceGlass)
                {
                    GenerateGraphicEffect(bigGlassShatter, thingEffectShouldStickTo, effectLocation
                        , effectRotation, impactVelocity, true);

                    PlayImpactAudio(glassShatterSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalVehicle)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(bangOnMetalSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceSnowyRoad)
                {
                    // The baton tests the specific road types rather than TAGSubstanceRoad. A road
                    // tag that is neither snowy nor dirty therefore gives nothing for a baton.
                    GenerateGraphicEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                    // Baton on road uses the wood weapon road sounds, with full saved volume at
                    // impactVelocity 150.
                    PlayImpactAudioWithSpecificVolume(woodWeaponOnRoadSounds, effectLocation,
                        impactVelocity, 150f);
                }
                else if (substanceTag2 is TAGSubstanceDirtyRoad)
                {
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);
                    PlayImpactAudioWithSpecificVolume(woodWeaponOnRoadSounds, effectLocation,
                        impactVelocity, 150f);
                }
            }
            else if (substanceTag1 is TAGSubstanceMetalBlunt)
            {
                if (substanceTag2 is TAGSubstanceAbstractMeleeWpn)
                {
                    if (substanceTag2 is TAGSubstanceMetalBlunt)
                    {
                        // Blunt metal on blunt metal uses only the deflect prefab, without the
                        // image distortion used in the wood and baton deflects.
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(bluntMetalOnBluntMetalSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceWoodWeapon)
                    {
                        GenerateGraphicEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalBluntOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceMetalSharp)
                    {
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceSharpAndHeavy)
                    {
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstancePoliceBatonWeapon)
                    {
                        // Blunt metal on a baton uses the metal-on-wood sound set, the same as on
                        // a wood weapon.
                        GenerateGraphicEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalBluntOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstancePowershieldedWeapon)
                    {
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                    }
                }
                else if (substanceTag2 is TAGSubstanceHelmet || substanceTag2 is TAGSubstanceArmor)
                {
                    GenerateGraphicEffect(impactSparksPrefab, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(bluntOnHelmetSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalHelmet)
                {
                    GenerateGraphicEffect(impactSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(bluntWeaponOnMetalHelmetSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceClothing)
                {
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(impactBodyDustPrefab, thingEffectShouldStickTo,
                                effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(bluntOnBodySounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceSkull)
                {
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    // Blunt metal on a skull uses the skull-cracking sounds. Wood weapons and
                    // batons use the wood-on-skull set instead.
                    PlayImpactAudio(skullCrackingSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstancePowershield)
                {
                    GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstancePhantomPowershield)
                {
                    GenerateGraphicEffect(impactPhantomPowershieldSparks_Small, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceGlass)
                {
                    // This glass shatter passes no impactVelocity, so its strength is the fixed
                    // 1e8f. The wood, baton and sharp metal glass branches pass the measured
                    // speed.
                    GenerateGraphicEffect(bigGlassShatter, thingEffectShouldStickTo, effectLocation
                        , effectRotation, true);

                    PlayImpactAudio(glassShatterSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalVehicle)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(bangOnMetalSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceRoad)
                {
                    // Blunt metal on the road spawns big sparks rather than a wood shatter, and
                    // the sparks are quota-bound.
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    // Blunt metal on road reaches full saved volume at impactVelocity 100. Sharp
                    // weapons use 200 and wood uses 150. Example: at speed 100, blunt plays at
                    // full, sharp at half and wood at two thirds of the saved volume, each plus
                    // 0.01.
                    PlayImpactAudioWithSpecificVolume(bluntOnRoadSounds, effectLocation
                        , impactVelocity, 100f);
                }
            }
            else if (substanceTag1 is TAGSubstanceMetalSharp)
            {
                if (substanceTag2 is TAGSubstanceAbstractMeleeWpn)
                {
                    if (substanceTag2 is TAGSubstanceMetalBlunt)
                    {
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceMetalSharp)
                    {
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceSharpAndHeavy)
                    {
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceWoodWeapon)
                    {
                        GenerateGraphicEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(swordOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstancePoliceBatonWeapon)
                    {
                        GenerateGraphicEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstancePowershieldedWeapon)
                    {
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                    }
                }
                else if (substanceTag2 is TAGSubstanceHelmet || substanceTag2 is TAGSubstanceArmor)
                {
                    // Sharp weapons on helmets and armor use the fixed strength (no
                    // impactVelocity) and play no grunt.
                    GenerateGraphicEffect(impactSparksPrefab, thingEffectShouldStickTo,
                       effectLocation, effectRotation, true);

                    PlayImpactAudio(stabHelmetSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalHelmet)
                {
                    GenerateGraphicEffect(impactSparksPrefab, thingEffectShouldStickTo,
                       effectLocation, effectRotation, true);

                    PlayImpactAudio(metalSharpOnMetalHelmetSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceClothing)
                {
                    // Sharp metal on clothing draws blood, while blunt weapons raise body dust
                    // there.
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                                effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(stabbingSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceSkull)
                {
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                                effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(stabbingSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstancePowershield)
                {
                    // Sharp metal and powershielded weapons get the full-size shield sparks. Blunt
                    // and sharp-and-heavy weapons get the small ones.
                    GenerateGraphicEffect(impactPowershieldSparks, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstancePhantomPowershield)
                {
                    GenerateGraphicEffect(impactPhantomPowershieldSparks, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceRoad)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    // Sharp weapons on the road reach full saved volume at impactVelocity 200, the
                    // highest road threshold in the melee block.
                    PlayImpactAudioWithSpecificVolume(swordOnRoadSounds, effectLocation
                        , impactVelocity, 200f);
                }
                else if (substanceTag2 is TAGSubstanceGlass)
                {
                    GenerateGraphicEffect(bigGlassShatter, thingEffectShouldStickTo, effectLocation
                        , effectRotation, impactVelocity, true);

                    PlayImpactAudio(glassShatterSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalVehicle)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    // Sharp metal on a vehicle reaches full saved volume at impactVelocity 150.
                    // Blunt and wood weapons play the unscaled bang sound instead.
                    PlayImpactAudioWithSpecificVolume(swordOnMetalVehicleSounds, effectLocation
                        , impactVelocity, 150f);
                }
            }
            else if (substanceTag1 is TAGSubstancePowershieldedWeapon)
            {
                if (substanceTag2 is TAGSubstanceAbstractMeleeWpn)
                {
                    if (substanceTag2 is TAGSubstanceMetalBlunt)
                    {
                        // Powershielded weapons show only the small shield sparks against metal
                        // weapons, with no deflect prefab, except against another powershielded
                        // weapon.
                        GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceMetalSharp)
                    {
                        GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceSharpAndHeavy)
                    {
                        GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceWoodWeapon)
                    {
                        GenerateGraphicEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(swordOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstancePoliceBatonWeapon)
                    {
                        GenerateGraphicEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstancePowershieldedWeapon)
                    {
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        // Two powershielded weapons use the energy-on-powershield sound. Every
                        // other weapon hitting a powershielded one uses the non-energy set.
                        PlayImpactAudio(energyWeaponOnPowershieldImpactSounds, effectLocation);
                    }
                }
                else if (substanceTag2 is TAGSubstanceHelmet || substanceTag2 is TAGSubstanceArmor)
                {
                    // The small shield sparks and the regular sparks are both spawned, and both
                    // bypass the quota.
                    GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(stabHelmetSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalHelmet)
                {
                    GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactSparksPrefab, thingEffectShouldStickTo,
                       effectLocation, effectRotation, true);

                    PlayImpactAudio(metalSharpOnMetalHelmetSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceClothing)
                {
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(stabbingSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceSkull)
                {
                    GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                                effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(stabbingSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstancePowershield)
                {
                    GenerateGraphicEffect(impactPowershieldSparks, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstancePhantomPowershield)
                {
                    GenerateGraphicEffect(impactPhantomPowershieldSparks, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceRoad)
                {
                    // Both road effects are quota-bound. With room for only one in the current
                    // second, the shield sparks, spawned first, get it.
                    GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(swordOnRoadSounds, effectLocation
                        , impactVelocity, 200f);
                }
                else if (substanceTag2 is TAGSubstanceGlass)
                {
                    GenerateGraphicEffect(bigGlassShatter, thingEffectShouldStickTo, effectLocation
                        , effectRotation, impactVelocity, true);

                    PlayImpactAudio(glassShatterSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalVehicle)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudioWithSpecificVolume(swordOnMetalVehicleSounds, effectLocation
                        , impactVelocity, 150f);
                }
            }
            else if (substanceTag1 is TAGSubstanceSharpAndHeavy)
            {
                if (substanceTag2 is TAGSubstanceAbstractMeleeWpn)
                {
                    if (substanceTag2 is TAGSubstanceMetalBlunt)
                    {
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceMetalSharp)
                    {
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceSharpAndHeavy)
                    {
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstanceWoodWeapon)
                    {
                        GenerateGraphicEffect(impactWoodWeaponDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(swordOnWoodWeaponSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstancePoliceBatonWeapon)
                    {
                        GenerateGraphicEffect(impactPoliceBatonDeflect, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(metalOnMetalDeflectSounds, effectLocation);
                    }
                    else if (substanceTag2 is TAGSubstancePowershieldedWeapon)
                    {
                        GenerateGraphicEffect(metalOnMetalDeflectPrefab, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);
                        GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                            effectLocation, effectRotation, true);

                        PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                    }
                }
                else if (substanceTag2 is TAGSubstanceHelmet || substanceTag2 is TAGSubstanceArmor)
                {
                    GenerateGraphicEffect(impactSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    // Sharp-and-heavy plays both the blunt and the stab helmet sounds together
                    // with the grunt, so three sources start at once.
                    PlayImpactAudio(bluntOnHelmetSounds, effectLocation);
                    PlayImpactAudio(stabHelmetSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalHelmet)
                {
                    GenerateGraphicEffect(impactSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    // The metal-helmet case likewise layers the blunt and sharp metal-helmet sets
                    // plus the grunt.
                    PlayImpactAudio(bluntWeaponOnMetalHelmetSounds, effectLocation);
                    PlayImpactAudio(metalSharpOnMetalHelmetSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);

                }
                else if (substanceTag2 is TAGSubstanceClothing)
                {
                    // This branch uses no impactVelocity, so blood strength is fixed at 1e8f,
                    // unlike the sharp metal clothing case.
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(stabbingSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceSkull)
                {
                    GenerateGraphicEffect(impactImageDistortPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    // The skull case plays skull cracking, stabbing and grunt together, the most
                    // audio layers of any branch.
                    PlayImpactAudio(skullCrackingSounds, effectLocation);
                    PlayImpactAudio(stabbingSounds, effectLocation);
                    PlayImpactAudio(attackedGruntImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstancePowershield)
                {
                    GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstancePhantomPowershield)
                {
                    GenerateGraphicEffect(impactPhantomPowershieldSparks_Small, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(nonEnergyWeaponOnPowershieldImpactSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceRoad)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(swordOnRoadSounds, effectLocation
                        , impactVelocity, 200f);
                }
                else if (substanceTag2 is TAGSubstanceGlass)
                {
                    GenerateGraphicEffect(bigGlassShatter, thingEffectShouldStickTo, effectLocation
                        , effectRotation, true);

                    PlayImpactAudio(glassShatterSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalVehicle)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    // Two sounds play: the speed-scaled sword-on-vehicle one (full at 150) and an
                    // unscaled bang.
                    PlayImpactAudioWithSpecificVolume(swordOnMetalVehicleSounds, effectLocation
                        , impactVelocity, 150f);
                    PlayImpactAudio(bangOnMetalSounds, effectLocation);
                }
            }


            //The following substances apply to all kinds of melee wpns, so they aren't nested inside of any individual indentities.
            if (substanceTag1 is TAGSubstanceEnergyMelee)
            {
                // This is a separate if, not part of the chain above. A tag that is both
                // TAGSubstanceEnergyMelee and one of the weapon types above therefore gets both
                // sets of effects and sounds for the same hit.
                if (substanceTag2 is TAGSubstanceSkull)
                {
                    // On a skull the energy effect is paired with blood and a stab sound. Every
                    // other target, including unlisted substances, gets the energy effect alone.
                    GenerateGraphicEffect(impactEnergyMeleeWeapon, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);

                    PlayImpactAudio(stabbingSounds, effectLocation);
                }
                else
                {
                    GenerateGraphicEffect(impactEnergyMeleeWeapon, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, true);

                    // Only a TAGSubstancePowershield target gets the energy-on-powershield sound.
                    // A TAGSubstancePhantomPowershield that does not derive from it falls through
                    // to the generic energy impact sound.
                    if (substanceTag2 is TAGSubstancePowershield)
                    {
                        PlayImpactAudio(energyWeaponOnPowershieldImpactSounds, effectLocation);
                    }
                    else
                    {
                        PlayImpactAudio(energyWeaponImpactSounds, effectLocation);
                    }

                    
                }
            }
            else if (substanceTag1 is TAGSubstanceShoe)
            {
                // This branch sits inside the TAGSubstanceAbstractMeleeWpn block, so it is reached
                // only by a shoe tag that is also a TAGSubstanceAbstractMeleeWpn. Kicks on
                // vehicles and bikes bypass the quota.
                if (substanceTag2 is TAGSubstanceMetalVehicle)
                {
                    GenerateGraphicEffect(impactKickDust, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(kickMetalSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalMotorcycle)
                {
                    GenerateGraphicEffect(impactKickDust, thingEffectShouldStickTo,
                       effectLocation, effectRotation, true);

                    PlayImpactAudio(kickMetalSounds, effectLocation);
                }
            }
        }
        //Helmet
        else if (substanceTag1 is TAGSubstanceHelmet || substanceTag1 is TAGSubstanceMetalHelmet)
        {
            // Helmets count toward the body-impact debug total, along with clothing and armor
            // below.
            DEBUGattemptedBodyImpactEffects++;

            if (substanceTag2 is TAGSubstanceGlass)
            {
                GenerateGraphicEffect(bigGlassShatter, thingEffectShouldStickTo,
                    effectLocation, effectRotation, impactVelocity, false);

                PlayImpactAudio(glassShatterSounds, effectLocation);
            }
            else if (substanceTag2 is TAGSubstanceMetalVehicle)
            {
                // A helmet hitting a vehicle plays the helmet-on-road sounds at full saved volume.
                // The road case below scales with speed, full at 100.
                GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                    effectLocation, effectRotation, impactVelocity, false);

                PlayImpactAudio(helmetHitRoadSounds, effectLocation);
            }
            else if (substanceTag2 is TAGSubstanceRoad)
            {
                GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                    effectLocation, effectRotation, impactVelocity, false);

                PlayImpactAudioWithSpecificVolume(helmetHitRoadSounds, effectLocation
                    , impactVelocity, 100f);
            }
        }
        //Projectiles
        else if (substanceTag1 is TAGSubstanceAbstractProjectile)
        {
            //bullets
            if (substanceTag1 is TAGSubstanceBullet)
            {
                // Projectile branches pass true and bypass the quota. Most pass no impactVelocity,
                // so their strength is the fixed 1e8f. Bullet hits on the ground play no sound.
                if (substanceTag2 is TAGSubstanceDirtyRoad)
                {
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                       effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactBulletOnConcrete, thingEffectShouldStickTo,
                       effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceDesertTerrain)
                {
                    GenerateGraphicEffect(impactBulletOnDirt, thingEffectShouldStickTo,
                       effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceSnowyRoad)
                {
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactBulletOnConcrete, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceSnowyTerrain)
                {
                    GenerateGraphicEffect(impactBulletOnSnow, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceMetalVehicle)
                {
                    GenerateGraphicEffect(impactBulletOnMetal, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnMetalSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalProp)
                {
                    GenerateGraphicEffect(impactBulletOnMetal, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnMetalSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceHelmet || substanceTag2 is TAGSubstanceMetalHelmet)
                {
                    // Helmets of both kinds give only bullet sparks with the metal sound. Armor
                    // adds its own impact prefab on top.
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnMetalSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceArmor)
                {
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactBulletOnArmor, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnMetalSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceClothing)
                {
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnFleshSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceSkull)
                {
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnFleshSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceConcrete)
                {
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactBulletOnConcrete, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceGlass)
                {
                    GenerateGraphicEffect(bigGlassShatter, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(glassShatterSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceWoodObstacle)
                {
                    // A bullet on a wood obstacle reuses the concrete impact prefab and adds the
                    // wood shatter on top.
                    GenerateGraphicEffect(impactBulletOnConcrete, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactWoodShatterObstacle, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceWoodLog)
                {
                    GenerateGraphicEffect(impactBulletOnWood, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstancePowershield)
                {
                    // The shield sparks get the measured impactVelocity, while the bullet sparks
                    // spawned next take the fixed strength.
                    GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, true);
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnPowerShieldImpactSounds, effectLocation);
                }
            }
            //big bullets
            else if (substanceTag1 is TAGSubstanceBigBullet)
            {
                if (substanceTag2 is TAGSubstanceDirtyRoad)
                {
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactBigBulletOnConcrete, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceConcrete)
                {
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactBigBulletOnConcrete, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceDesertTerrain)
                {
                    GenerateGraphicEffect(impactBulletOnDirt, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceSnowyRoad)
                {
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    // Big bullets on a snowy road use the regular bullet concrete prefab, not the
                    // big-bullet one used on dirty road and concrete.
                    GenerateGraphicEffect(impactBulletOnConcrete, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceSnowyTerrain)
                {
                    GenerateGraphicEffect(impactBulletOnSnow, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceHelmet || substanceTag2 is TAGSubstanceMetalHelmet)
                {
                    // Big bullets on helmets give sparks only, with no sound.
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceArmor)
                {
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactBigBulletOnMetal, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceClothing)
                {
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnFleshSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceSkull)
                {
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnFleshSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalVehicle)
                {
                    GenerateGraphicEffect(impactBigBulletOnMetal, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnMetalSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalProp)
                {
                    GenerateGraphicEffect(impactBigBulletOnMetal, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnMetalSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceGlass)
                {
                    GenerateGraphicEffect(bigGlassShatter, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(glassShatterSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceWoodObstacle)
                {
                    GenerateGraphicEffect(impactBigBulletOnConcrete, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactWoodShatterObstacle, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceWoodLog)
                {
                    GenerateGraphicEffect(impactBulletOnWood, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstancePowershield)
                {
                    GenerateGraphicEffect(impactPowershieldSparks_Small, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnPowerShieldImpactSounds, effectLocation);
                }
            }
            //grappling hooks
            else if (substanceTag1 is TAGSubstanceGrapplingHook)
            {
                if (substanceTag2 is TAGSubstanceDirtyRoad)
                {
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactBigBulletOnConcrete, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceConcrete)
                {
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactBigBulletOnConcrete, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceDesertTerrain)
                {
                    GenerateGraphicEffect(impactBulletOnDirt, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceSnowyRoad)
                {
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactBulletOnConcrete, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceSnowyTerrain)
                {
                    GenerateGraphicEffect(impactBulletOnSnow, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceHelmet || substanceTag2 is TAGSubstanceMetalHelmet)
                {
                    GenerateGraphicEffect(impactBulletSparksPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceClothing)
                {
                    // Grappling hooks on clothing or a skull draw blood but play no sound.
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceSkull)
                {
                    GenerateGraphicEffect(bloodSplatterPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceMetalVehicle)
                {
                    GenerateGraphicEffect(impactGrapplingHookOnMetal, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnMetalSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceMetalProp)
                {
                    GenerateGraphicEffect(impactGrapplingHookOnMetal, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(bulletOnMetalSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceGlass)
                {
                    GenerateGraphicEffect(bigGlassShatter, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);

                    PlayImpactAudio(glassShatterSounds, effectLocation);
                }
                else if (substanceTag2 is TAGSubstanceWoodObstacle)
                {
                    // A grappling hook on a wood obstacle uses the wood bullet prefab plus the
                    // shatter. Bullets use the concrete prefab here instead.
                    GenerateGraphicEffect(impactBulletOnWood, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                    GenerateGraphicEffect(impactWoodShatterObstacle, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
                else if (substanceTag2 is TAGSubstanceWoodLog)
                {
                    GenerateGraphicEffect(impactBulletOnWood, thingEffectShouldStickTo,
                        effectLocation, effectRotation, true);
                }
            }
        }//End of projectile effects
        else if (substanceTag1 is TAGSubstanceAbstractVehicleRelated)
        {
            if (substanceTag1 is TAGSubstanceMetalMotorcycle)
            {
                // Only motorcycle impacts are counted in this debug total. Cars, tires and the log
                // truck cage are not.
                DEBUGattemptedMotorcycleImpacts++;

                if (substanceTag2 is TAGSubstanceMetalMotorcycle)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                    GenerateGraphicEffect(bikeImpactDirtCloud, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);

                    // Motorcycle impacts reach full saved volume at impactVelocity 50. Example: at
                    // 20 the sound plays at 0.01 + 0.4 of it. All motorcycle graphic effects are
                    // quota-bound.
                    PlayImpactAudioWithSpecificVolume(vehicleOnVehicleSounds, effectLocation
                        , impactVelocity, 50f);
                }
                else if (substanceTag2 is TAGSubstanceMetalVehicle)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                    GenerateGraphicEffect(impactBikeOnCar, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);


                    PlayImpactAudioWithSpecificVolume(vehicleOnVehicleSounds, effectLocation
                        , impactVelocity, 50f);
                }
                else if (substanceTag2 is TAGSubstanceMetalProp)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                    GenerateGraphicEffect(impactDebrisMechanical, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(vehicleOnVehicleSounds, effectLocation
                        , impactVelocity, 50f);
                }
                else if (substanceTag2 is TAGSubstanceConcrete)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);
                    GenerateGraphicEffect(impactDebrisMechanical, thingEffectShouldStickTo,
                      effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(vehicleOnVehicleSounds, effectLocation
                        , impactVelocity, 50f);
                }
                else if (substanceTag2 is TAGSubstanceDirtyRoad)
                {
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);


                    PlayImpactAudioWithSpecificVolume(vehicleOnVehicleSounds, effectLocation
                        , impactVelocity, 50f);
                }
                else if (substanceTag2 is TAGSubstanceSnowyRoad)
                {
                    GenerateGraphicEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo,
                      effectLocation, effectRotation, impactVelocity, false);
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(vehicleOnVehicleSounds, effectLocation
                        , impactVelocity, 50f);
                }
                else if (substanceTag2 is TAGSubstanceDesertTerrain)
                {
                    // The dirt cloud gets a fixed strength of 500 regardless of speed, and only
                    // the debris follows impactVelocity.
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, 500f, false);
                    GenerateGraphicEffect(bikeOnRoadDebris, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(vehicleOnVehicleSounds, effectLocation
                        , impactVelocity, 50f);
                }
                else if (substanceTag2 is TAGSubstanceShoe)
                {
                    // A motorcycle against a shoe gives only a dirt cloud, with no sound.
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                }
                else if (substanceTag2 is TAGSubstanceWoodObstacle)
                {
                    GenerateGraphicEffect(impactWoodShatterObstacle, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                    GenerateGraphicEffect(bikeOnRoadDebris, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);


                    // Wood shatter sound reaches full volume at impactVelocity 70 for a motorcycle
                    // and at 100 for a car, so the same speed sounds louder from a bike.
                    PlayImpactAudioWithSpecificVolume(woodShatterSounds, effectLocation
                        , impactVelocity, 70f);
                }
            }
            else if (substanceTag1 is TAGSubstanceMetalVehicle)
            {
                if (substanceTag2 is TAGSubstanceMetalVehicle)
                {
                    GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                    GenerateGraphicEffect(impactDebrisMechanical, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);

                    // Car-on-car reaches full volume at 40 and car-on-ground at 20, so ground
                    // impacts reach full volume at half the speed.
                    PlayImpactAudioWithSpecificVolume(carCrashSounds, effectLocation
                        , impactVelocity, 40f);
                }
                else if (substanceTag2 is TAGSubstanceDirtyRoad)
                {
                    // Ground clouds from cars use the fixed strength 500. The debris effect
                    // follows impactVelocity.
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, 500f, false);
                    GenerateGraphicEffect(impactDebrisMechanical, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(carCrashSounds, effectLocation
                        , impactVelocity, 20f);
                }
                else if (substanceTag2 is TAGSubstanceSnowyRoad)
                {
                    GenerateGraphicEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo,
                        effectLocation, effectRotation, 500f, false);
                    GenerateGraphicEffect(impactDebrisMechanical, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(carCrashSounds, effectLocation
                        , impactVelocity, 20f);
                }
                else if (substanceTag2 is TAGSubstanceDesertTerrain)
                {
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, 500f, false);
                    GenerateGraphicEffect(impactDebrisMechanical, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(carCrashSounds, effectLocation
                        , impactVelocity, 20f);
                }
                else if (substanceTag2 is TAGSubstanceSnowyTerrain)
                {
                    // Snowy terrain uses the thick snow cloud and snowy road the light one. The
                    // same split holds for tires, logs and bodies.
                    GenerateGraphicEffect(impactGroundSnowCloudThick, thingEffectShouldStickTo,
                     effectLocation, effectRotation, 500f, false);
                    GenerateGraphicEffect(impactDebrisMechanical, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(carCrashSounds, effectLocation
                        , impactVelocity, 20f);
                }
                else if (substanceTag2 is TAGSubstanceShoe)
                {
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                }
                else if (substanceTag2 is TAGSubstanceWoodObstacle)
                {
                    GenerateGraphicEffect(impactWoodShatterObstacle, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(woodShatterSounds, effectLocation
                        , impactVelocity, 100f);
                }
            }
            else if (substanceTag1 is TAGSubstanceCarTire)
            {
                if (substanceTag2 is TAGSubstanceDirtyRoad)
                {
                    GenerateGraphicEffect(bikeOnRoadDustCloud, thingEffectShouldStickTo,
                    effectLocation, effectRotation, impactVelocity, false);

                    // Car tires reach full saved volume at impactVelocity 24 on roads and 30 on
                    // terrain.
                    PlayImpactAudioWithSpecificVolume(carCrashSounds, effectLocation
                        , impactVelocity, 24f);
                }
                else if (substanceTag2 is TAGSubstanceDesertTerrain)
                {
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(carCrashSounds, effectLocation
                        , impactVelocity, 30f);
                }
                else if (substanceTag2 is TAGSubstanceSnowyRoad)
                {
                    GenerateGraphicEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo,
                      effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(carCrashSounds, effectLocation
                        , impactVelocity, 24f);
                }
                else if (substanceTag2 is TAGSubstanceSnowyTerrain)
                {
                    GenerateGraphicEffect(impactGroundSnowCloudThick, thingEffectShouldStickTo,
                     effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(carCrashSounds, effectLocation
                        , impactVelocity, 30f);
                }
            }
            else if (substanceTag1 is TAGSubstanceBikeTire)
            {
                // Bike tires make clouds only and play no sound on any ground.
                if (substanceTag2 is TAGSubstanceDirtyRoad)
                {
                    GenerateGraphicEffect(bikeOnRoadDustCloud, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);
                }
                else if (substanceTag2 is TAGSubstanceDesertTerrain)
                {
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                }
                else if (substanceTag2 is TAGSubstanceSnowyRoad)
                {
                    GenerateGraphicEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo,
                         effectLocation, effectRotation, impactVelocity, false);
                }
                else if (substanceTag2 is TAGSubstanceSnowyTerrain)
                {
                    GenerateGraphicEffect(impactGroundSnowCloudThick, thingEffectShouldStickTo,
                     effectLocation, effectRotation, impactVelocity, false);
                }
            }
            else if (substanceTag1 is TAGSubstanceLogTruckCage)
            {
                if (substanceTag2 is TAGSubstanceDirtyRoad)
                {
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    // The log truck cage reaches full saved volume at impactVelocity 2. Example:
                    // at 6 the computed value is 0.01 + 3 times the saved volume.
                    PlayImpactAudioWithSpecificVolume(logTruckCageOnRoadSounds, effectLocation
                        , impactVelocity, 2f);
                }
                else if (substanceTag2 is TAGSubstanceDesertTerrain)
                {
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(logTruckCageOnRoadSounds, effectLocation
                        , impactVelocity, 2f);
                }
                else if (substanceTag2 is TAGSubstanceSnowyRoad)
                {
                    GenerateGraphicEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(logTruckCageOnRoadSounds, effectLocation
                        , impactVelocity, 2f);
                }
                else if (substanceTag2 is TAGSubstanceSnowyTerrain)
                {
                    GenerateGraphicEffect(impactGroundSnowCloudThick, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(logTruckCageOnRoadSounds, effectLocation
                        , impactVelocity, 2f);
                }
            }
        }//Vehicle-things
        else if (substanceTag1 is TAGSubstanceClothing || substanceTag1 is TAGSubstanceArmor)
        {
            // Clothing and armor count toward the body-impact debug total, like helmets.
            DEBUGattemptedBodyImpactEffects++;

            if (substanceTag2 is TAGSubstanceDirtyRoad)
            {
                GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                // Body-on-ground sounds reach full saved volume at impactVelocity 80 on every
                // ground type.
                PlayImpactAudioWithSpecificVolume(bodyOnGroundSounds, effectLocation
                    , impactVelocity, 80f);
            }
            else if (substanceTag2 is TAGSubstanceSnowyRoad)
            {
                GenerateGraphicEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);

                PlayImpactAudioWithSpecificVolume(bodyOnGroundSounds, effectLocation
                    , impactVelocity, 80f);
            }
            else if (substanceTag2 is TAGSubstanceDesertTerrain)
            {
                //See note above about EasyRoads. If an indiviudal is laying on the road, we don't want a dirt effect
                //under them, but with tags, it would be easy to confuse the road with broader terrain. With a raycast,
                //we can sometimes detect that the road is below and cancell generating this effect.
                if (!Physics.Raycast(substanceTag1.transform.position, Vector3.down, 5f, roadOnlyRayTraceMask))
                {
                    // This is reached only when a 5-unit downward ray from substanceTag1's own
                    // position finds nothing on roadOnlyRayTraceMask. When the road is found,
                    // neither the cloud nor the sound is made. The ray starts at the tag's
                    // transform, not at effectLocation.
                    GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(bodyOnGroundSounds, effectLocation
                        , impactVelocity, 80f);
                }
            }
            else if (substanceTag2 is TAGSubstanceSnowyTerrain)
            {
                // Same road test as the desert case: a road within 5 units below the tag
                // suppresses both the thick snow cloud and the body sound.
                if (!Physics.Raycast(substanceTag1.transform.position, Vector3.down, 5f, roadOnlyRayTraceMask))
                {
                    GenerateGraphicEffect(impactGroundSnowCloudThick, thingEffectShouldStickTo,
                     effectLocation, effectRotation, impactVelocity, false);

                    PlayImpactAudioWithSpecificVolume(bodyOnGroundSounds, effectLocation
                        , impactVelocity, 80f);
                }
            }
        }//End of damn bodies
        //Now we have a few miscs
        else if (substanceTag1 is TAGSubstanceWoodObstacle)
        {
            if (substanceTag2 is TAGSubstanceMetalVehicle)
            {
                // Wood obstacles hit by vehicles use the fixed strength and play the shatter sound
                // at full saved volume. Both cases are quota-bound.
                GenerateGraphicEffect(impactWoodShatterObstacle, thingEffectShouldStickTo,
                        effectLocation, effectRotation, false);

                PlayImpactAudio(woodShatterSounds, effectLocation);
            }
            else if (substanceTag2 is TAGSubstanceMetalMotorcycle)
            {
                GenerateGraphicEffect(impactWoodShatterObstacle, thingEffectShouldStickTo,
                       effectLocation, effectRotation, false);

                PlayImpactAudio(woodShatterSounds, effectLocation);
            }
        }
        //Some wood things
        else if (substanceTag1 is TAGSubstanceWoodLog)
        {
            if (substanceTag2 is TAGSubstanceMetalVehicle)
            {
                // A log on a vehicle reaches full saved volume at impactVelocity 15.
                GenerateGraphicEffect(impactBigSparkPrefab, thingEffectShouldStickTo,
                        effectLocation, effectRotation, impactVelocity, false);
                GenerateGraphicEffect(impactDebrisMechanical, thingEffectShouldStickTo,
                       effectLocation, effectRotation, impactVelocity, false);

                PlayImpactAudioWithSpecificVolume(vehicleOnVehicleSounds, effectLocation
                    , impactVelocity, 15f);
            }
            else if (substanceTag2 is TAGSubstanceDirtyRoad)
            {
                GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, 500f, false);

                // Logs on roads reach full saved volume at impactVelocity 3 and on terrain at 20,
                // so road hits get loud at much lower speeds. The cloud strength is fixed at 500.
                PlayImpactAudioWithSpecificVolume(woodLogsOnRoadSounds, effectLocation
                    , impactVelocity, 3f);
            }
            else if (substanceTag2 is TAGSubstanceSnowyRoad)
            {
                GenerateGraphicEffect(impactGroundSnowCloudLight, thingEffectShouldStickTo,
                        effectLocation, effectRotation, 500f, false);

                PlayImpactAudioWithSpecificVolume(woodLogsOnRoadSounds, effectLocation
                    , impactVelocity, 3f);
            }
            else if (substanceTag2 is TAGSubstanceDesertTerrain)
            {
                GenerateGraphicEffect(impactGroundDirtCloud, thingEffectShouldStickTo,
                        effectLocation, effectRotation, 500f, false);

                PlayImpactAudioWithSpecificVolume(woodLogsOnRoadSounds, effectLocation
                    , impactVelocity, 20f);
            }
            else if (substanceTag2 is TAGSubstanceSnowyTerrain)
            {
                GenerateGraphicEffect(impactGroundSnowCloudThick, thingEffectShouldStickTo,
                        effectLocation, effectRotation, 500f, false);

                PlayImpactAudioWithSpecificVolume(woodLogsOnRoadSounds, effectLocation
                    , impactVelocity, 20f);
            }
            else if (substanceTag2 is TAGSubstanceWoodLog)
            {
                // Log against log plays only a sound (full at 5), and no graphic effect is
                // spawned.
                PlayImpactAudioWithSpecificVolume(woodLogsOnRoadSounds, effectLocation
                    , impactVelocity, 5f);
            }
            else if (substanceTag2 is TAGSubstanceMetalMotorcycle)
            {
                // Unlike the other log cases, this one passes true and bypasses the quota.
                GenerateGraphicEffect(impactWoodShatterObstacle, thingEffectShouldStickTo,
                       effectLocation, effectRotation, true);

                PlayImpactAudioWithSpecificVolume(vehicleOnVehicleSounds, effectLocation
                    , impactVelocity, 15f);
            }
        }//Some wood things
    }

    /// <summary>
    /// Checks to make sure a quota has not been reached and that there is enough to the camera that we actually care enough to generate an effect,
    /// gets an effect from the spool and positions it, and then plays it
    /// </summary>
    /// <param name="effectPrefab"></param>
    /// <param name="thingEffectShouldStickTo"></param>
    /// <param name="effectLocation"></param>
    /// <param name="effectRotation"></param>
    void GenerateGraphicEffect(GameObject effectPrefab, Transform thingEffectShouldStickTo, Vector3 effectLocation, Quaternion effectRotation, bool ignoreEffectQuota = false)
    {
        // Without a measured speed the effect strength is fixed at 1e8f, so effects spawned
        // through this overload do not vary with how hard the impact was.
        GenerateGraphicEffect(effectPrefab, thingEffectShouldStickTo, effectLocation, effectRotation, 1e8f, ignoreEffectQuota);
    }

    /// <summary>
    /// Checks to make sure a quota has not been reached and that there is enough to the camera that we actually care enough to generate an effect,
    /// gets an effect from the spool and positions it, and then plays it, and provides an impact velocity.
    /// </summary>
    /// <param name="effectPrefab"></param>
    /// <param name="thingEffectShouldStickTo"></param>
    /// <param name="effectLocation"></param>
    /// <param name="effectRotation"></param>
    /// <param name="impactVelocity"></param>
    void GenerateGraphicEffect(GameObject effectPrefab, Transform thingEffectShouldStickTo, Vector3 effectLocation, Quaternion effectRotation, float impactVelocity, bool ignoreEffectQuota = false)
    {
        //Only if we want a bone in this spot, or the player is close to the area (don't want 20 guys standing in one spot and blowing it up, wasting graphical resources in the process.
        //Also only if the particular effect is actually one we specified, so we don't create empty objects and wind up with broken particle effects.
        if (effectPrefab != null && CheckIfInViewOfCamera(effectLocation))
        {
            // ignoreEffectQuota is tested first, so effects that bypass the quota never advance
            // the per-second counter. The quota is also consulted only after the prefab and camera
            // checks have passed, so unassigned or off-screen effects do not use up the budget.
            if (ignoreEffectQuota || !GraphicEffectPerSecondQuotaReached())
            {

                DEBUGactualEffectsGenerated++;

                GameObject newParticle = RRSpawnPool.Instance.Spawn(effectPrefab, effectLocation, effectRotation, true) as GameObject;
                EffectModulator newEffectModulator = newParticle.GetComponent<EffectModulator>();

                //First see if we need to change any of this effect's values.
                if (newEffectModulator != null)
                {
                    // The strength is the impactVelocity passed in: either the measured speed,
                    // 1e8f from the overload without a velocity, 1e10f from the velocity-less
                    // CreateImpactEffect overloads, or a caller's fixed value such as 500f.
                    newEffectModulator.SetEffectStrength(impactVelocity);
                }

                //Check if the thing being collided with belongs to a rigidbody. If it does, the object has to get tucked away inside that rigidbody or it will never be
                //found when the logTruckCage loses its rigidboy.
                ColliderScript thingInstantiatedOnColliderScript = thingEffectShouldStickTo.GetComponent<ColliderScript>();

                //First case: if the other collider has aassociated rigidbody
                if (thingInstantiatedOnColliderScript != null && thingInstantiatedOnColliderScript.associatedRigidbody != null)
                {
                    // SetParent keeps the world position by default, so the effect stays at
                    // effectLocation while following the rigidbody's transform instead of the
                    // collider.
                    newParticle.transform.SetParent(thingInstantiatedOnColliderScript.associatedRigidbody.transform);
                    ParticleSystem newEffectPS = newParticle.GetComponent<ParticleSystem>();

                    if (newEffectPS != null)
                    {
                        // Only a ParticleSystem on the spawned root is started here. An effect
                        // without one is still positioned and parented, but nothing is played on
                        // it.
                        newEffectPS.Play();
                    }
                }
                //Second case: if there is no such rigidbody
                else
                {
                    // Setting parent also keeps the world position. thingEffectShouldStickTo must
                    // not be null, because GetComponent was already called on it above.
                    newParticle.transform.parent = thingEffectShouldStickTo;
                    ParticleSystem newEffectPS = newParticle.GetComponent<ParticleSystem>();

                    if (newEffectPS != null)
                    {
                        newEffectPS.Play();
                    }
                }
            }
        }
    }

    /// <summary>
    /// This function regulates the number of graphic effects allowed in one second, so when carnage gets insane, the game can stay afloat.
    /// </summary>
    /// <returns></returns>
    bool GraphicEffectPerSecondQuotaReached()
    {
        //First check if we're in a new second. If we are, reset all our counters and return false
        if (Mathf.Floor(Time.time) > startMomentOfCurrentSecondForGraphicEffectQuota)
        {
            // A new whole second of scaled game time has begun, so the window moves and the
            // counter restarts. It restarts at 1, not 0, because the effect asking right now is
            // the first one of this second. Example: with the last reset at 11 and Time.time at
            // 12.3, Floor gives 12 > 11, so the window moves to 12 and this call is allowed.
            startMomentOfCurrentSecondForGraphicEffectQuota = Mathf.Floor(Time.time);
            graphicEffectsGeneratedInThisSecond = 1;

            return false;
        }
        //If we know this second isn't over yet, we check if the quota has been reached. 
        else
        {
            // Within one second the counter climbs from 1 to GraphicsEffectsAllowedInOneSecond
            // (8). The call that finds it already at 8 is refused, so at most 8 quota-bound
            // effects appear per second. In the very first second the stored moment and
            // Floor(Time.time) are both 0, so no reset happens and counting starts from 0, which
            // also allows 8. Time.time is scaled: under the 0.1 impact slowmo one quota second
            // lasts ten real seconds, so the cap becomes 8 per ten real seconds.
            if (graphicEffectsGeneratedInThisSecond < GraphicsEffectsAllowedInOneSecond)
            {
                graphicEffectsGeneratedInThisSecond++;
                return false;
            }
            else
            {
                return true;//Quota reached
            }
        }
    }

    /// <summary>
    /// Checks whether a certain position is close enough to players to be worth generating a graphical effect.
    /// </summary>
    /// <param name="positionToCheck"></param>
    /// <returns></returns>
    bool CheckIfInViewOfCamera(Vector3 positionToCheck)
    {
        // Despite the name, true here means the position passed the view test and the effect
        // should be generated. It stays false when no camera accepts the position.
        bool tooCloseForEffect = false;

        //First double-check to make sure the person running this computer actually wants the impact they're checking actually
        //being generated, online.
        if (OnlineMultiplayerController.onlineModeOn)
        {

            // When this computer is the server but the server computer is not the host, no graphic
            // effects are made here at all, whatever the position.
            if (!OnlineMultiplayerController.Instance.serverComputerIsHost && OnlineMultiplayerController.Instance.thisComputerIsServer)
            {
                return false;
            }

            // Until the local player is set up, every position is rejected. The camera lookup
            // below goes through the local actor, so this check has to come first.
            if (!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
            {
                return false;
            }

            // Online, a position of exactly Vector3.zero counts as invalid and gets no effect,
            // even if a camera could see it.
            if (positionToCheck == Vector3.zero)
            {
                return false;
            }

            // Online, only the local player's camera is tested, and other players' views play no
            // part. Offline, the loop below tests every player's camera instead.
            RRCamera camera = OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrCamera;

            //kind of a hack, but may lead to better player experience at end-of-round
            if (camera.Camera == null)
            {
                // With no Camera on the local RRCamera, every effect is refused rather than
                // tested.
                return false;
            }

            Vector3 viewPos = camera.Camera.WorldToViewportPoint(positionToCheck);
            // Viewport x and y run from 0 to 1 across the screen, and the -0.1 to 1.1 band adds a
            // 10% margin so impacts just outside the frame still spawn. Viewport z is the distance
            // in world units along the camera's forward axis: anything up to 350 in front and up
            // to 50 behind is accepted. Example: (0.5, 1.05, 120) passes, (0.5, 0.5, 400) fails on
            // distance and (1.2, 0.5, 10) fails on x.
            if (viewPos.x < 1.1f && viewPos.x > -0.1f && viewPos.y < 1.1f && viewPos.y > -0.1f && viewPos.z < MaxDistanceFromCameraToGenerateGraphicEffect && viewPos.z > -50f)
            {
                tooCloseForEffect = true;
            }
        }
        //Otherwise, in this bs non-online mode, every camera counts.
        else
        {
            // RRGameMode.Current must be set in offline play, because its player list is read each
            // time an effect is checked.
            ReadOnlyCollection<RRPlayer> listOfPlayers = RRGameMode.Current.Players;

            // Offline, one accepting camera among all players is enough, and the loop stops at the
            // first one. Players whose rrCamera is null are skipped and cannot accept a position.
            for (int i = 0; i < listOfPlayers.Count; i++)
            {
                if (listOfPlayers[i].rrCamera != null)
                {
                    Vector3 viewPos = listOfPlayers[i].rrCamera.Camera.WorldToViewportPoint(positionToCheck);
                    // Same window as the online test: a 10% margin past each screen edge, and
                    // depth between -50 and MaxDistanceFromCameraToGenerateGraphicEffect (350)
                    // world units along the camera's forward axis.
                    if (viewPos.x < 1.1f && viewPos.x > -0.1f && viewPos.y < 1.1f && viewPos.y > -0.1f && viewPos.z < MaxDistanceFromCameraToGenerateGraphicEffect && viewPos.z > -50f)
                    {
                        tooCloseForEffect = true;
                        break;
                    }
                }
            }
        }

        return tooCloseForEffect;
    }

    /// <summary>
    /// One of the wrappers for the impact effects. Plays an audio source from an array near the impact with slightly different pitch, and then destroys it.
    /// </summary>
    /// <param name="audioSourceArray"></param>
    /// <param name="soundLocation"></param>
    void PlayImpactAudio(AudioSource[] audioSourceArray, Vector3 soundLocation)
    {
        // When no source comes back, the impact is silent and nothing else is touched.
        AudioSource myLittleSource = RRUtility.ChooseRandomAudioSource(audioSourceArray) as AudioSource;

        if (myLittleSource != null)
        {
            // The source is positioned before it plays, so a 3D sound starts at the impact point.
            myLittleSource.transform.position = soundLocation;
            myLittleSource.RRPlay();
        }
    }

    /// <summary>
    /// This version of the wrapper takes an impact velocity variable to multiply against the resetVolume
    /// </summary>
    /// <param name="audioSourceArray"></param>
    /// <param name="soundLocation"></param>
    /// <param name="impactVelocity"></param>
    /// <param name="impactVelocityForMaxVolume"></param>
    void PlayImpactAudioWithSpecificVolume(AudioSource[] audioSourceArray, Vector3 soundLocation, float impactVelocity, float impactVelocityForMaxVolume)
    {
        // As in PlayImpactAudio, a missing source means a silent impact, and no volume change or
        // restore coroutine follows.
        AudioSource myLittleSource = RRUtility.ChooseRandomAudioSource(audioSourceArray) as AudioSource;

        if (myLittleSource != null)
        {
            // The source's volume is saved before it is overwritten, so the coroutine below can
            // put it back when playback ends. The next impact that picks the same source then
            // starts from that restored value.
            float resetVolume = myLittleSource.volume;

            myLittleSource.transform.position = soundLocation;
            // Volume scales linearly with impact speed against the source's own saved volume, plus
            // a 0.01 floor so even a zero-speed hit is faintly audible. Example: saved 0.8,
            // impactVelocity 75 and impactVelocityForMaxVolume 150 give 0.01 + 0.8 * 0.5 = 0.41.
            // Speeds above impactVelocityForMaxVolume push the value past the saved volume. Calls
            // that carry the fixed 1e10f velocity compute a value many orders above it. A zero
            // impactVelocityForMaxVolume would divide by zero, and every caller in this file
            // passes a positive constant.
            myLittleSource.volume = 0.01f + (resetVolume * impactVelocity / impactVelocityForMaxVolume);
            myLittleSource.RRPlay(false);

            // The restore runs as a coroutine on this manager. If this manager's GameObject is
            // deactivated or destroyed before the sound ends, the restore never happens and the
            // scaled volume stays on the source.
            StartCoroutine(ResetAudioSourceVolume(myLittleSource, resetVolume));
        }
    }

    /// <summary>
    /// Coroutine that waits until this audio source is done playing, and then resets its volume for other uses.
    /// </summary>
    /// <param name="myAudioSource"></param>
    /// <param name="resetVolume"></param>
    /// <returns></returns>
    IEnumerator ResetAudioSourceVolume(AudioSource myAudioSource, float resetVolume)
    {
        // This is polled once per frame. The saved volume goes back only after isPlaying turns
        // false, so a source stopped early is restored on the next frame.
        while (myAudioSource.isPlaying)
        {
            yield return null;
        }

        myAudioSource.volume = resetVolume;
    }

    /// <summary>
    /// If we're in splitscreen mode, the impact sounds have spent the entire game at a constant volume. Upon loading the end-of-round screen, we
    /// want to switch them back to 3d sounds.
    /// </summary>
    public void EnsureImpaceSoundsAre3dAtPlaythoughEnd()
    {
        //We find all the impact sounds generated in-game
        SetupForSplitscreenAudio[] listOfSoundsToSwitchTo3d = GetComponentsInChildren<SetupForSplitscreenAudio>();
        // GetComponentsInChildren without includeInactive returns only active objects, so sounds
        // under inactive children keep their splitscreen settings.
        Debug.Log("Converting " + listOfSoundsToSwitchTo3d.Length + " sounds from splitscreen mode back into 3d.");

        // Destroy takes effect at the end of the frame. A second call in the same frame would
        // still find and convert the same components again.
        for (int i = 0; i < listOfSoundsToSwitchTo3d.Length; i++)
        {
            // Each SetupForSplitscreenAudio is read together with the AudioSource on its own
            // GameObject.
            AudioSource theSourceToConvert = listOfSoundsToSwitchTo3d[i].GetComponent<AudioSource>();
            // A stored volume of zero leaves the current volume unchanged. Any other value
            // replaces it.
            if (listOfSoundsToSwitchTo3d[i].sourceVolumeForConstantVolumeSource != 0)
            {
                theSourceToConvert.volume = listOfSoundsToSwitchTo3d[i].sourceVolumeForConstantVolumeSource;
            }
            
            // A spatialBlend of 1 makes the source fully 3D, so distance and direction apply
            // again.
            theSourceToConvert.spatialBlend = 1f;

            //Now we destroy the component that was changing the sounds so this can only be run once.
            Destroy(listOfSoundsToSwitchTo3d[i]);
        }
    }

    /// <summary>
    /// Starts an impact slowmo after the given delay that lasts for the given time, unless impact pauses are being skipped.
    /// </summary>
    /// <param name="delayBeforePause"></param>
    /// <param name="pauseTime"></param>
    public void DoImpactPause(float delayBeforePause, float pauseTime)
    {
        // While the flag is set, calls are dropped rather than queued, so nothing runs later when
        // the flag clears.
        if (!skipImpactPauseBecauseSplitscreen)
        {
            StartCoroutine(ImpactSlowMo(delayBeforePause, pauseTime));
        }
    }

    /// <summary>
    /// Quick wrapper for the final kill before slowmo, so we don't have to expose more of this than neccessary.
    /// </summary>
    public void ImpactSlowMoForFinalKill()
    {
        // Clearing the flag makes every running ImpactSlowMo skip its restore, so this 0.3 scale
        // outlives any pending pause. A pause that begins after this saves 0.3 as the scale to
        // return to, because the flag is now false.
        bCurrentlyInImpactSlowMo = false;
        Time.timeScale = 0.3f;
    }

    /// <summary>
    /// This function runs a little routine that sets the time scale to the impact slowmo for a certain amount of time.
    /// I'm not sure about Time.fixedTimestep... I *think* it's ok... but it may cause problems having to do with speed later. Typically, with slowmo, you set both
    /// Time.timeScale and Time.fixedTimeStep. Unfortunately that's the time directly interacting with physics, and ostensibly the version of our camera/motorcycle controllers
    /// that doesn't interact with physics.
    /// </summary>
    /// <param name="slowMoDuration"></param>
    /// <returns></returns>
    IEnumerator ImpactSlowMo(float delayBeforeSlowMo, float slowMoDuration)
    {
        if (delayBeforeSlowMo > 0f)
            {
                // The delay uses WaitForSeconds, which counts scaled time. Example: a 0.2 s delay
                // started while another pause holds the scale at 0.1 takes 2 real seconds.
                yield return new WaitForSeconds(delayBeforeSlowMo);
            }

        if (!bCurrentlyInImpactSlowMo)
        {
            // The pre-slowmo scale is saved only when no impact slowmo is already active.
            // Otherwise an overlapping pause would save 0.1 and later "restore" to 0.1.
            timeScaleBeforeImpactSlowMo = Time.timeScale;
        }

        bCurrentlyInImpactSlowMo = true;

        Time.timeScale = 0.1f;

        // The slowmo length is measured in real time because Time.timeScale is now 0.1. A scaled
        // wait of slowMoDuration would last ten times longer, for example 5 real seconds instead
        // of 0.5.
        float momentSlowMoStarted = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup < momentSlowMoStarted + slowMoDuration)
        {
            yield return null;
        }

        // Only a pause that still sees the flag set restores the scale. With overlapping pauses,
        // the first one to finish restores the scale and clears the flag, and the later ones end
        // without touching Time.timeScale. If ImpactSlowMoForFinalKill cleared the flag in the
        // meantime, its 0.3 scale is left in place.
        if (bCurrentlyInImpactSlowMo)
        {
            Time.timeScale = timeScaleBeforeImpactSlowMo;

            bCurrentlyInImpactSlowMo = false;
        }
    }
}
