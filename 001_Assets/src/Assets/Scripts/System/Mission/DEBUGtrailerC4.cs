/*
 * Starts the assigned sticky bomb light's blink coroutine once, on start.
 */
using UnityEngine;

public class DEBUGtrailerC4 : MonoBehaviour {

	public StickyBombLight stickyBomb;


	void Start () {
		// The coroutine runs on this component, so deactivating this object stops the blinking.
		StartCoroutine(stickyBomb.MakeLightBlink());
	}
}
