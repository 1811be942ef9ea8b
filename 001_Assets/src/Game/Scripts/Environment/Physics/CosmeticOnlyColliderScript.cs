using UnityEngine;
using BradaNo.Tools;

abstract public partial class CosmeticOnlyColliderScript : ColliderScript
{
	[Tooltip("Feel free to leave this blank. It's the default location (and rotation) of where things like blood splatter or sparks will appear, when this object collides with another. It can be overriden by a createEffects function that speficies a specific location and rotation")]
	public Transform defaultImpactEffectsTransform;

	[Tooltip("If this is true, we'll put the impact effect on the X position of our default impact effects location. If there's no transform in that slot, this will have no effect.")]
	public bool useDefaultTransformX = true;
	[Tooltip("If this is true, we'll put the impact effect on the X position of our default impact effects location. If there's no transform in that slot, this will have no effect.")]
	public bool useDefaultTransformY = true;
	[Tooltip("If this is true, we'll put the impact effect on the X position of our default impact effects location. If there's no transform in that slot, this will have no effect.")]
	public bool useDefaultTransformZ = true;
	[Tooltip("If this is true, we'll put the impact effect on the X position of our default impact effects location. If there's no transform in that slot, this will have no effect.")]
	public bool useDefaultTransformRotation = true;

	/// <summary>
	/// Trigger variant. Triggers give no contact point, so the effect goes at the default
	/// transform, or at this object when none is set.
	/// </summary>
	protected void CheckForOnTriggerEnterCosmeticImpactEffect(Collider other)
	{
		//Get our TAGSubstance
		TAGSubstance thisSubstance = GetComponent<TAGSubstance>();
		// If either side lacks a TAGSubstance, no effect is created and nothing is logged.
		if (thisSubstance == null)
		{
			return;
		}

		//Get the other object's TAGSubstance
		TAGSubstance otherSubstance = other.GetComponent<TAGSubstance>();
		if (otherSubstance == null)
		{
			return;
		}

		Transform effectsLocation;
		if (defaultImpactEffectsTransform != null)
		{
			effectsLocation = defaultImpactEffectsTransform;
		}
		else
		{
			effectsLocation = transform;
		}

		//Create the effects
		Manager<ImpactEffectsManager>.Instance.CreateImpactEffect(thisSubstance, otherSubstance, transform, effectsLocation.position, effectsLocation.rotation);
	}

	/// <summary>
	/// Collision variant. Only the first contact is used. With no contacts, or no TAGSubstance on
	/// either contacted collider, no effect is made. Impact force is the magnitude of the relative
	/// velocity.
	/// </summary>
	protected void CheckForOnCollisionEnterCosmeticImpactEffect(Collision collision)
	{
		//We have to have acces to at least 1 contact
		if (collision.contacts.Length > 0)
		{
			//Since we just need 1 contact, we'll use contacts[0]
			ContactPoint firstContact = collision.contacts[0];
			
			//Get our TAGSubstance
			TAGSubstance thisSubstance = firstContact.thisCollider.GetComponent<TAGSubstance>();
			if (thisSubstance == null)
			{
				return;
			}

			//Get the other object's TAGSubstance
			TAGSubstance otherSubstance = firstContact.otherCollider.GetComponent<TAGSubstance>();
			if (otherSubstance == null)
			{
				return;
			}

			//Create a variable that defaults to our location of impact (specified by the point on the contact)
			Vector3 defaultEffectsLocation = firstContact.point;
			// Both values are passed by ref below, so the default-transform settings may replace
			// the contact point.
			Quaternion defaultRotation = Quaternion.identity;

			//Let's see if we should use our default location (instead of the specified location above).
			DetermineDefaultEffectLocationAndRotation(ref defaultEffectsLocation, ref defaultRotation);

			//Get the speed of the collision
			float impactForce = collision.relativeVelocity.magnitude;

			//Create the effects
			Manager<ImpactEffectsManager>.Instance.CreateImpactEffect(thisSubstance, otherSubstance, collision.transform, defaultEffectsLocation, Quaternion.identity, impactForce);
		}
	}

}
