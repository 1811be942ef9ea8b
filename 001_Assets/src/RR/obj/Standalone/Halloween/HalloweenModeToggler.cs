using System.Collections;
using UnityEngine;

/// <summary>
/// This script lets us do super-simple toggling of children (i.e. things we want to de-/activate during Halloween and non-Halloween
/// modes).  We can make these changes in one scene (one script actually), and it will reflect across ALL scenes in the game that
/// use this script.  For instance, we have fire here that toggles on/off during Halloween.
/// </summary>
public class HalloweenModeToggler : MonoBehaviour
{
	#region Serialized Fields
	
	[SerializeField]
	[Tooltip("A list of game objects that we want to ACTIVATE if the current game mode is type 'halloween'")]
	private GameObject[] objectsToActivateIfHalloween;
	[SerializeField]
	[Tooltip("A list of game objects that we want to DEACTIVATE if the current game mode is type 'halloween'")]
	private GameObject[] objestsToDeactivateIfHalloween;
	
	#endregion
	
	#region Private Functions
	
	/// <summary>
	/// A coroutine so it can poll every frame until RRGameMode.Current exists. Outside Halloween
	/// nothing is touched, and the objects keep their scene state.
	/// </summary>
	private IEnumerator Start()
	{
		// wait for the game mode to be set
		while(RRGameMode.Current == null)
		{
			yield return null;
		}
		
		// if it's halloween, then do all of the stuff we want to do here
		if(RRGameMode.Current.GameType == RRGameMode.Type.Campaign_Halloween)
		{
			// Deactivation runs before activation, so an object listed in both arrays ends up
			// active.
			DeactivateNonHalloweenStuff();
			ActivateHalloweenStuff();
		}
	}
	
	private void DeactivateNonHalloweenStuff()
	{
		// loop through our list of objects that we want to DE-activate for Halloween
		for(int i = 0; i < objestsToDeactivateIfHalloween.Length; i++)
		{
			// Null entries left in the inspector array are skipped rather than throwing.
			if(objestsToDeactivateIfHalloween[i] != null)
			{
				objestsToDeactivateIfHalloween[i].SetActive(false);
			}
		}
	}
	
	private void ActivateHalloweenStuff()
	{
		// loop through our list of objects that we want to activate for Halloween
		for(int i = 0; i < objectsToActivateIfHalloween.Length; i++)
		{
			// make sure it's not null
			if(objectsToActivateIfHalloween[i] != null)
			{
				// turn it on; yes, just this one is all that we need
				objectsToActivateIfHalloween[i].SetActive(true);
			}
		}
	}
	
	#endregion
}
