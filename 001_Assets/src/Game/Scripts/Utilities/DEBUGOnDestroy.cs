using UnityEngine;
using BradaNo.Tools;

public class DEBUGOnDestroy : MonoBehaviour
{
	public void OnDestroy ()
	{
		PDLogger.Log (this.name + " was destroyed");
	}
}
