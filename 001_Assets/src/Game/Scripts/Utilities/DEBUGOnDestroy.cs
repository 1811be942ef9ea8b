/*
 * Logs the object's name when Unity destroys this component.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class DEBUGOnDestroy : MonoBehaviour
{
	public void OnDestroy ()
	{
		PDLogger.Log (this.name + " was destroyed");
	}
}
