/*
 * Checks each component of a vector for NaN or infinity, logs an error and dumps game state per
 * kind found, and returns true when any component is bad.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public static class Vector3Extensions
{
    public static bool CheckForNaNOrInfinity(this Vector3 vector, string vectorName)
    {
        bool containsNaN = float.IsNaN(vector.x) || float.IsNaN(vector.y) || float.IsNaN(vector.z);
        bool containsInfinite = float.IsInfinity(vector.x) || float.IsInfinity(vector.y) || float.IsInfinity(vector.z);

        if (containsNaN)
        {
            PDLogger.LogErrorFormat("Found NaN value in Vector3 - {0}: {1}", vector, vectorName);
            RRDebug.DumpGameState();
        }

        if (containsInfinite)
        {
            PDLogger.LogErrorFormat("Found infinite value in Vector3 - {0}: {1}", vector, vectorName);
            RRDebug.DumpGameState();
        }
        // The two kinds are reported separately, so a vector holding both triggers two logs and
        // two dumps.
        return containsNaN || containsInfinite;
    }
}
