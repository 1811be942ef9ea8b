/*
 * Adds a float NaN/infinity check that logs and dumps game state like the vector version, plus a
 * sign comparison.
 */
using System;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public static class FloatExtensions
{
    public static bool CheckNaNOrInfinity(this float value, string floatName)
    {
		bool containsNaN = float.IsNaN(value);
		bool containsInfinite = float.IsInfinity(value);

		if (containsNaN)
		{
			PDLogger.LogErrorFormat("Found NaN float - {0}", floatName);
			RRDebug.DumpGameState();
		}

		if (containsInfinite)
		{
			PDLogger.LogErrorFormat("Found infinite float - {0}", floatName);
			RRDebug.DumpGameState();
		}
		return containsNaN || containsInfinite;

    }

    public static bool IsSameSign(this float value, float other)
    {
        // Math.Sign gives -1, 0 or 1, so zero matches only zero: (0, 3) is false; a NaN argument
        // throws.
        return System.Math.Sign(value) == System.Math.Sign(other);
    }
}
