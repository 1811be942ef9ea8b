/*
 * Blinks a light with a beep while MakeLightBlink runs as a coroutine: on for BlinkDuration, then
 * off for DurationBetweenBlinks.
 */
using UnityEngine;
using System.Collections;

public class StickyBombLight : MonoBehaviour {

	[Tooltip("The blinking red light on the C4")]
	public Light blinkingLight;
	
	[Tooltip("whenever the light turns on, this beep will play")]
	public AudioSource BeepingSound;
	[Tooltip("How much time passes between when the light turns on")]
	public float DurationBetweenBlinks = .5f;
	[Tooltip("How long the light should stay on when it's blinking")]
	public float BlinkDuration = .5f;
	
	void Start () {
		
		// The light starts off so it only shows during blinks.
		blinkingLight.enabled = false;
		
	}
	
	/// <summary>
	/// The loop never ends on its own, so the caller must stop the coroutine; with the 0.5
	/// defaults, one cycle takes one second.
	/// </summary>
	public IEnumerator MakeLightBlink ()
	{
		while (true)
		{
			if (blinkingLight != null)
			{
				blinkingLight.enabled = true;
			}
			BeepingSound.RRPlay(true);
			yield return new WaitForSeconds (BlinkDuration);
			if (blinkingLight != null)
			{
				blinkingLight.enabled = false;
			}
			yield return new WaitForSeconds (DurationBetweenBlinks);
		}
	}
}
