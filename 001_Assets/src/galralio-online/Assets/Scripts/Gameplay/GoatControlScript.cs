/*
 * Moves a goat one unit per second along its own forward axis, each frame in local space, and logs
 * every trigger it enters. Start caches the Animator and all rigidbodies under characterModel,
 * which must be assigned.
 */
using UnityEngine;

[RequireComponent (typeof (Animator))]

public class GoatControlScript : MonoBehaviour
{

	public float animSpeed = 1.5f;

	public float lookSmoother = 3f;

	[System.NonSerialized]
	public float lookWeight;

	[System.NonSerialized]
	public Transform enemy;
	public bool useCurves;
	public GameObject characterModel;
	public Collider target;

	public Rigidbody[] bodies;

	private Animator anim;
	private AnimatorStateInfo currentBaseState;
	private AnimatorStateInfo layer2CurrentState;

	private CapsuleCollider col;


	void Start ()
	{
		anim = GetComponent <Animator> ();
		bodies = characterModel.GetComponentsInChildren<Rigidbody>();
	}

	void Update ()
	{
		transform.Translate(Vector3.forward * Time.deltaTime);
	}

	void OnTriggerEnter(Collider other)
	{
		BradaNo.Tools.Logging.PDLogger.Log("collided with goat");
	}

	void KillRagdoll()
	{
		for(int i = 0; i<bodies.Length; ++i)
		{
			bodies[i].isKinematic = false;
		}
		anim.enabled = false;
	}

}
