/*
 * Checks a quaternion for NaN or infinite components, logs an error and dumps game state for each
 * kind found, and returns true if either appears.
 */
using BradaNo.Tools;
using UnityEngine;

public static class QuaternionExtensions
{
    public static bool CheckForNaNOrInfinity(this Quaternion quaternion, string quaternionName)
    {
		bool containsNaN = float.IsNaN (quaternion.x) || float.IsNaN (quaternion.y) || float.IsNaN (quaternion.z) || float.IsNaN (quaternion.w);
		bool containsInfinite = float.IsInfinity (quaternion.x) || float.IsInfinity (quaternion.y) || float.IsInfinity (quaternion.z) || float.IsInfinity (quaternion.w);

		if (containsNaN)
		{
			BradaNo.Tools.Logging.PDLogger.LogErrorFormat ("Found NaN value in Quaternion - {0}: {1}", quaternion, quaternionName);
			RRDebug.DumpGameState();
		}

		if (containsInfinite)
		{
			BradaNo.Tools.Logging.PDLogger.LogErrorFormat ("Found infinite value in Quaternion - {0}: {1}", quaternion, quaternionName);
			RRDebug.DumpGameState();
		}
		// Both checks run, so a quaternion with a NaN x and an infinite w logs twice and dumps
		// state twice.
		return containsNaN || containsInfinite;

	}
}
