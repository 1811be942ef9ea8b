using UnityEngine;

/// <summary>
/// Marks something that the aim assist may steer toward. Each kind of target has its own tag.
/// </summary>
public abstract class TAGAimAssistTarget : MonoBehaviour
{
}
