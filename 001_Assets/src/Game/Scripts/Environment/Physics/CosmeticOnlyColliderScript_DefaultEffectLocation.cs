using UnityEngine;

abstract public partial class CosmeticOnlyColliderScript
{
	/// <summary>
	/// If we have a default impact effects transform, moves the given effect location onto it (on the axes we're told to use) and takes its rotation, if we're told to.
	/// </summary>
	public void DetermineDefaultEffectLocationAndRotation(ref Vector3 effectLocation, ref Quaternion effectRotation)
	{
		if (defaultImpactEffectsTransform == null)
		{
			return;
		}

		Vector3 defaultLocation = defaultImpactEffectsTransform.position;
		if (useDefaultTransformX)
		{
			effectLocation.x = defaultLocation.x;
		}
		if (useDefaultTransformY)
		{
			effectLocation.y = defaultLocation.y;
		}
		if (useDefaultTransformZ)
		{
			effectLocation.z = defaultLocation.z;
		}
		if (useDefaultTransformRotation)
		{
			effectRotation = defaultImpactEffectsTransform.rotation;
		}
	}
}
