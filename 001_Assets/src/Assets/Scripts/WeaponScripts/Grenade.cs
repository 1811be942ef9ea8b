/*
 * Flies a launched grenade under an extra downward acceleration each physics step. It explodes on
 * any trigger, and on collisions that don't touch the local online player's own colliders. Explode
 * spawns a pooled explosion unless the launcher's controller reports that a raytrace hit already
 * exploded, then destroys the grenade while leaving its smoke trail behind.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
	[Tooltip("The smoke trail that eminates from our grenade")]
	[SerializeField]
	private ParticleSystem smokeTrail;
	[Tooltip("It's the explosion from the grenade that actually does damage")]
	public ExplosionScript Explosion;
	
	private Rigidbody thisRigidbody;
	
	public WeaponBase WeaponThatGrenadeCameFrom
	{
		get;
		set;
	}
	
	void Start () {
		thisRigidbody = transform.GetComponent<Rigidbody>();
	}

	void FixedUpdate () {
		// Adds 9.81 units/s² downward as an acceleration, so the grenade's mass does not change
		// its fall.
		thisRigidbody.AddForce( Vector3.down * 9.81f, ForceMode.Acceleration);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
		{
			foreach(ContactPoint pt in collision.contacts)
			{
				// Any contact with one of the local actor's own colliders cancels the whole
				// collision, even if other contacts touch something else.
				for(int i = 0; i < OnlineMultiplayerController.Instance.localActorOnThisComputer.UnchangingElements.myDontHurtSelfScript.selfColliders.Length; i++)
				{
					if(OnlineMultiplayerController.Instance.localActorOnThisComputer.UnchangingElements.myDontHurtSelfScript.selfColliders[i] == pt.otherCollider)
						return;
				}
			}
		}	
		Explode ();
	}
	
	void OnTriggerEnter(Collider other)
	{
		Explode ();
	}
	
	void Explode()
	{	
		// Until the launcher assigns its weapon, hits do nothing and the grenade survives.
		if(WeaponThatGrenadeCameFrom == null)
		{
			return;
		}
		PlayerGrenadeLauncherCombatController pGLCC =  WeaponThatGrenadeCameFrom.GetComponent<PlayerGrenadeLauncherCombatController>();
		if(pGLCC != null)
		{
			if(!pGLCC.ExplosionAlreadyHappenedDueToRayTraceHit)
			{
				ExplosionScript spawnedExplosion = BradaNo.Tools.Manager<RRSpawnPool>.Instance.Spawn(Explosion, this.transform.position, new Quaternion(0, 0, 0, 0), true) as ExplosionScript;

				spawnedExplosion.associatedWeapon = WeaponThatGrenadeCameFrom;
				spawnedExplosion.maxExplosionDamage = (WeaponThatGrenadeCameFrom as PhysicalProjectileWeapon).MaxExplosionBaseDamagePts;
				spawnedExplosion.Explode(13f);
			}
			DestroyGrenadeAndDetachSmokeTrail();	
		}
	}
	
	public void DestroyGrenadeAndDetachSmokeTrail()
	{
		if(smokeTrail != null)
		{
			smokeTrail.Stop();		
			smokeTrail.transform.SetParent(null);
		}	
		Destroy(this.gameObject);
	}
}
