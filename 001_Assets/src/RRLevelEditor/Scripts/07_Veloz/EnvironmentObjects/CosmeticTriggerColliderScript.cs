using UnityEngine;

public class CosmeticTriggerColliderScript : CosmeticOnlyColliderScript
{
	private void OnTriggerEnter(Collider other)
	{
		// skip the stuff below if we don't want it to run at the moment
		if(!OnlineMultiplayerController.onlineModeOn && !BradaNo.Tools.Manager<RRSceneManager>.Instance.IsRRActuatedForGameplay)
		{
			// Cosmetic effects run only in online mode or while the scene manager reports gameplay
			// as actuated.
			return;
		}
		
		CheckForOnTriggerEnterCosmeticImpactEffect(other);
	}
}
