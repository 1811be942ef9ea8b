/*
 * Keeps the nitro flame light off from Awake until SetLightEnabled turns it on; a missing light is
 * ignored.
 */
using UnityEngine;

public class NitroFlameScript : MonoBehaviour {
	[SerializeField]
	Light attachedPointLight;

	void Awake () {
		SetLightEnabled(false);
	}

	public void SetLightEnabled (bool isEnabled) {
		if (attachedPointLight != null) {
			attachedPointLight.enabled = isEnabled;
		}
	}
}
