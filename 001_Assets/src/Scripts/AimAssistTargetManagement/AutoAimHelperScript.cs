/*
 * AutoAimTargetManager adds or removes the linked transforms as aim targets when this object's
 * tagged collider enters or leaves its trigger.
 */
using UnityEngine;

public class AutoAimHelperScript : MonoBehaviour {

	[Tooltip("The collider that we're trying to help a player autoaim at.")]
	public Collider AssociatedCollider;

	[Tooltip("Other transforms that we want to our list of potential autoaim transforms. For performance reasons, we don't put a collider on each one of these.")]
	public TAGAimAssistTarget[] linkedColliderLessHelpers;

	// Use this for initialization
	void Awake () {

		MeshRenderer myMeshRender = this.GetComponent<MeshRenderer>();
		// Only the renderer is hidden; any colliders here stay active.
		if(myMeshRender != null){
			myMeshRender.enabled = false;
		}
	}
}
