using UnityEngine;

public class ActivateIfNightTime : MonoBehaviour
{
	[Tooltip("A list of all of the children of this game object that we want to activate if it's night-time.")]
	public GameObject[] childrenToActivateIfNight;
	
	private void Start()
	{
		// Registers only when there is something to toggle and the scene manager exists; otherwise
		// the children keep their scene state.
		if(childrenToActivateIfNight.Length > 0 && BradaNo.Tools.Manager<RRSceneManager>.Instance != null)
		{
			BradaNo.Tools.Manager<RRSceneManager>.Instance.RegisterNightOnlyObject(this);
		}
	}
	
	public void ActivateChildrenIfNight(bool currentCameraIsNighttime)
	{
		// if it's night...
		if(currentCameraIsNighttime)
		{
			// activate our stuff
			for(int i = 0; i < childrenToActivateIfNight.Length; i++)
			{
				// Every entry must be non-null; neither branch checks before dereferencing.
				childrenToActivateIfNight[i].SetActive(true);
			}
		}
		// or if it's day..
		else
		{
			// make sure our stuff is turned off; save cpu time (tho we only do this once, and ignore per-frame stuff)
			for(int i = 0; i < childrenToActivateIfNight.Length; i++)
			{
				if(childrenToActivateIfNight[i].activeInHierarchy)
				{
					childrenToActivateIfNight[i].SetActive(false);
				}
			}
		}
	}
}
