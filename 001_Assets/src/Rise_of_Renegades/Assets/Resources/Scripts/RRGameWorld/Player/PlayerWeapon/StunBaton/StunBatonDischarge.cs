/*
 * Plays a one-shot discharge. PlayDischarge enables the component, starts the particles and
 * restores the light's initial intensity. Update then fades the light and switches off both light
 * and component at zero.
 */
using UnityEngine;

public class StunBatonDischarge : MonoBehaviour {
	private const float IntensityDecreasePerSec = 18f;

	[SerializeField] Light dischargeLight;
	[SerializeField] ParticleSystem dischargeParticleSystem;

	float initLightIntensity = -9999f;
	
	void Awake () {
		initLightIntensity = dischargeLight.intensity;
	}

	public void PlayDischarge () {
		enabled = true;
		dischargeParticleSystem.Play ();
		dischargeLight.enabled = true;

		// -9999 means Awake hasn't recorded the intensity yet. Example: an intensity of 4 fading
		// at 18 per second goes out in about 0.22 s.
		if (initLightIntensity == -9999f) {
			initLightIntensity = dischargeLight.intensity;
		}
		dischargeLight.intensity = initLightIntensity;
	}

	void Update () {
		DecreaseLightIntensity ();
	}

	void DecreaseLightIntensity () {
		dischargeLight.intensity -= IntensityDecreasePerSec * Time.deltaTime;

		if (dischargeLight.intensity <= 0f) {
			dischargeLight.enabled = false;
			enabled = false;
		}
	}
}
