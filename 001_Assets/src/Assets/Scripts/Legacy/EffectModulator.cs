using UnityEngine;

/// <summary>
/// Sits on an impact effect and scales it to how hard the impact was.
/// </summary>
public abstract class EffectModulator : MonoBehaviour
{
    public abstract void SetEffectStrength(float impactVelocity);
}
