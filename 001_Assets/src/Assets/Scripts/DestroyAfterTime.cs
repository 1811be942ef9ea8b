using UnityEngine;
using BradaNo.Tools;

/// <summary>
/// Gets rid of its gameObject once its time is up: destroys it, or hands it back to the spawn pool so it can be spawned again.
/// </summary>
public class DestroyAfterTime : MonoBehaviour
{
	[Tooltip("How many seconds after this script starts that we get rid of its gameObject.")]
	public float TimeBeforeDestroy = 1f;

	[Tooltip("If this is false, the gameObject came from the spawn pool and goes back into it instead of being destroyed.")]
	public bool dontAttemptToDespawn = true;

	private float momentStarted;

	private void OnEnable()
	{
		momentStarted = Time.time;
	}

	private void Update()
	{
		if (Time.time < momentStarted + TimeBeforeDestroy)
		{
			return;
		}

		if (!dontAttemptToDespawn && Manager<RRSpawnPool>.Instance != null)
		{
			//Whoever spawns this object next adds its own timer
			Destroy(this);
			Manager<RRSpawnPool>.Instance.Despawn(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
