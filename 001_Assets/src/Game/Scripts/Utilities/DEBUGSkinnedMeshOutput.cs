/*
 * Caches its skinned mesh's bones and bone weights in Start. SetBoneWeightsOfOtherObject then
 * writes those weights onto another object's shared mesh, so it must run after Start.
 */
using UnityEngine;

public class DEBUGSkinnedMeshOutput : MonoBehaviour
{
	public Transform[] myBones;
	public int numberOfBoneWeights;
	public Matrix4x4[] myBindPoses;
	public GameObject bodyToTransferBoneWeightsTo;
	BoneWeight[] myBoneWeights;

	void Start()
	{
		myBones = GetComponent<SkinnedMeshRenderer>().bones;
		myBoneWeights = GetComponent<SkinnedMeshRenderer>().sharedMesh.boneWeights;
		numberOfBoneWeights = myBoneWeights.Length;
	}

	public void SetBoneWeightsOfOtherObject()
	{
		bodyToTransferBoneWeightsTo.GetComponent<SkinnedMeshRenderer>().sharedMesh.boneWeights = myBoneWeights;
	}
}
