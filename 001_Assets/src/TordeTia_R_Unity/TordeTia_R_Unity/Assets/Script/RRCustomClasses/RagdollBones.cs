using UnityEngine;

/// <summary>
/// The bones of a rider's skeleton that the ragdoll and the decapitation work with.
/// </summary>
[System.Serializable]
public class RagdollBones {
	[Tooltip("The skeleton's root, that the other bones hang from.")]
	public Transform parent;
	public Transform head;
}
