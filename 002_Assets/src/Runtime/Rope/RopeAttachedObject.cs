/*
 * A serializable record that ties a GameObject to a joint type, a joint index, a Joint reference
 * and a hinge axis, which defaults to forward.
 */
using System;
using UnityEngine;

[Serializable]
public class RopeAttachedObject
{
	public GameObject go;
	public RopeAttachmentJointType jointType;
	public int jointIndex;
	public Joint jointRef;
	public Vector3 hingeAxis = Vector3.forward;
}
