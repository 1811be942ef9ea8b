/*
 * Holds a reference to a kick capsule collider and has no behaviour of its own.
 */
using UnityEngine;

public class DEBUGKickColliderDrawer : MonoBehaviour
{
	public CapsuleCollider kickCollider;
}
