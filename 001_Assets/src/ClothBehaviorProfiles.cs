/*
 * Swaps a Cloth's simulation settings depending on the scene. Awake records the cloth's current
 * acceleration and scale values as a base profile, indexes the serialized profiles by trigger, and
 * applies the InGarage profile at once if the garage is already current. The RROverseer scene
 * events then apply that profile on entering the garage and restore the base values on leaving it.
 * The component stays disabled except while a profile is applied, so LateUpdate only runs then.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

[RequireComponent(typeof (Cloth))]
public class ClothBehaviorProfiles : MonoBehaviour
{
    /// <summary>
    /// Profiles are looked up by trigger; if two share a trigger, the one listed first is used.
    /// </summary>
    [Tooltip("Disabled options will overwrite existing options when this profile is applied.")]
    [SerializeField]
    private List<Profile> profiles;

    private Cloth cloth;
    private Profile baseProfile;
    /// <summary>
    /// Profile now applied, or null while the base values are in force; it is non-null exactly
    /// while the component is enabled.
    /// </summary>
    private Profile currentProfile;
    private Dictionary<Trigger, Profile> triggerProfileDict;

    /// <summary>
    /// Caches the GetComponent lookup; RequireComponent ensures a Cloth exists on this object.
    /// </summary>
    private Cloth Cloth
    {
        get
        {
            if (cloth == null)
            {
                cloth = GetComponent<Cloth>();
            }

            return cloth;
        }
    }

    private void Initialize()
    {
        // Starts disabled so LateUpdate, which reads currentProfile, cannot run before a profile
        // is applied.
        enabled = false;
        baseProfile = new Profile();
        baseProfile.ignoreTransformMovement = false;
        baseProfile.externalAcceleration = new ToggledVector3(Cloth.externalAcceleration);
        baseProfile.randomAcceleration = new ToggledVector3(Cloth.randomAcceleration);
        baseProfile.worldAccelerationScale = new ToggledFloat(Cloth.worldAccelerationScale);
        baseProfile.worldVelocityScale = new ToggledFloat(Cloth.worldVelocityScale);

        //Initialize dictionary
        triggerProfileDict = new Dictionary<Trigger, Profile>(profiles.Count);
        // Walking backwards lets earlier list entries overwrite later ones: two InGarage profiles
        // at indices 0 and 2 leave index 0 in the dictionary.
        for (var i = profiles.Count - 1; i >= 0; i--)
        {
            triggerProfileDict[profiles[i].trigger] = profiles[i];
        }
    }

    private void RestoreBaseProfile()
    {
        currentProfile = null;
        enabled = false;
        Cloth.externalAcceleration = baseProfile.externalAcceleration.value;
        Cloth.randomAcceleration = baseProfile.randomAcceleration.value;
        Cloth.worldAccelerationScale = baseProfile.worldAccelerationScale.value;
        Cloth.worldVelocityScale = baseProfile.worldVelocityScale.value;
    }

    private void ApplyGarageProfile()
    {
        Profile profile = null;
        triggerProfileDict.TryGetValue(Trigger.InGarage, out profile);
        if (profile != null)
        {
            // Restoring first means fields disabled in the new profile fall back to base values
            // rather than keeping the previous profile's.
            if (currentProfile != null)
            {
                // Override prior profile
                RestoreBaseProfile();
            }

            currentProfile = profile;
            enabled = true;

            // Only enabled fields are written; disabled ones leave the cloth's current value in
            // place.
            if (currentProfile.externalAcceleration.enabled)
            {
                Cloth.externalAcceleration = currentProfile.externalAcceleration.value;
            }
            if (currentProfile.randomAcceleration.enabled)
            {
                Cloth.randomAcceleration = currentProfile.randomAcceleration.value;
            }
            if (currentProfile.worldAccelerationScale.enabled)
            {
                Cloth.worldAccelerationScale = currentProfile.worldAccelerationScale.value;
            }
            if (currentProfile.worldVelocityScale.enabled)
            {
                Cloth.worldVelocityScale = currentProfile.worldVelocityScale.value;
            }
        }
    }

    private void Awake()
    {
        Initialize();
        // Applies the garage profile right away if the garage is already current, without waiting
        // for the next InitializingScene event.
        InitializingSceneHandler();
        RROverseer.TearingDownScene += TearingDownSceneHandler;
        RROverseer.InitializingScene += InitializingSceneHandler;
    }

    private void OnDestroy()
    {
        RROverseer.TearingDownScene -= TearingDownSceneHandler;
        RROverseer.InitializingScene -= InitializingSceneHandler;
    }

    private void LateUpdate()
    {
        // Unity calls LateUpdate only while enabled, which is only while currentProfile is set;
        // ClearTransformMotion makes the cloth ignore this frame's transform movement.
        if (currentProfile.ignoreTransformMovement)
        {
            Cloth.ClearTransformMotion();
        }
    }

    #region Handlers

    private void TearingDownSceneHandler()
    {
        // Restores only when leaving the garage with a garage-triggered profile applied; other
        // teardowns keep the current settings.
        if (RRScene.Garage.IsCurrent() && currentProfile != null && currentProfile.trigger == Trigger.InGarage)
        {
            // We're leaving garage
            RestoreBaseProfile();
        }
    }

    private void InitializingSceneHandler()
    {
        if (RRScene.Garage.IsCurrent())
        {
            ApplyGarageProfile();
        }
    }

    #endregion

    private enum Trigger
    {
        InGarage
    }

    [Serializable]
    private class Profile
    {
        public Trigger trigger;
        public bool ignoreTransformMovement;
        public ToggledVector3 externalAcceleration;
        public ToggledVector3 randomAcceleration;
        public ToggledFloat worldVelocityScale;
        public ToggledFloat worldAccelerationScale;
    }

    #region ToggledValue

    /// <summary>
    /// This is intended for prototyping use only. The others aren't intended for shipping purposes.
    /// </summary>
    [Serializable]
    public class ToggledVector3 : ToggledValue<Vector3>
    {
        public ToggledVector3(Vector3 value) : base(true, value)
        {
        }
    }

    /// <summary>
    /// This is intended for prototyping use only. The others aren't intended for shipping purposes.
    /// </summary>
    [Serializable]
    public class ToggledFloat : ToggledValue<float>
    {
        public ToggledFloat(float value) : base(true, value)
        {
        }
    }

    /// <summary>
    /// This is intended for prototyping use only. The others aren't intended for shipping purposes.
    /// </summary>
    public abstract class ToggledValue<T>
    {
        [Tooltip("Disabled options will overwrite existing options when this profile is applied.")]
        public bool enabled;
        public T value;

        public ToggledValue(bool enabled, T value)
        {
            this.enabled = enabled;
            this.value = value;
        }
    }

    #endregion
}
