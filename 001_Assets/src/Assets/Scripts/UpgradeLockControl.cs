/*
 * Shows the lock sprite and hides the progress lines while any listed prerequisite item is locked,
 * and does the reverse otherwise. An empty list counts as unlocked.
 */
using UnityEngine;

public class UpgradeLockControl : MonoBehaviour 
{
	[SerializeField]
	private UISprite lockSprite;
	[SerializeField]
	private GUIUpgradeItem[] prereqs;
	[SerializeField]
	private GameObject progressLines;

	public void Refresh()
	{
		for (int i = 0; i < prereqs.Length; i++)
		{
			if (prereqs[i].IsLocked)
			{
				progressLines.SetActive(false);
				lockSprite.gameObject.SetActive(true);
				return;
			}
		}
		progressLines.SetActive(true);
		lockSprite.gameObject.SetActive(false);
	}
}
