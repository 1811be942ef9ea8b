/*
 * Passes physics collisions to the inherited cosmetic impact-effect check unless
 * RRDebug.DisableImpactEffects is set.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

public class CosmeticRigidbodyColliderScript : CosmeticOnlyColliderScript {
    /// <summary>
    /// Because this flag is static, the disabled-effects warning is logged only once per run across
    /// all instances.
    /// </summary>
    private static bool didNoImpactEffectWarning;

    protected virtual void OnCollisionEnter(Collision collision) {
        if (RRDebug.DisableImpactEffects) {
            if (!didNoImpactEffectWarning) {
                PDLogger.LogWarning("Collision impact effects are disabled (RRDebug.DisableImpactEffects == true)");
                didNoImpactEffectWarning = true;
            }
            return;
        }

        CheckForOnCollisionEnterCosmeticImpactEffect(collision);
    }
}
