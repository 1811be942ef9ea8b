using UnityEngine;

/// <summary>
/// Fades a light from its initial intensity down to nothing. Reset it to make the light flash again.
/// </summary>
[RequireComponent(typeof(Light))]
public class LightFadeScript : MonoBehaviour
{
	[Tooltip("How many seconds the light takes to fade from its initial intensity to nothing.")]
	public float fadeDuration = 1f;

	private Light fadingLight;
	private float initIntensity;

	private void Awake()
	{
		fadingLight = GetComponent<Light>();
		initIntensity = fadingLight.intensity;
	}

	public void ResetLightToInitIntensity()
	{
		if (fadingLight == null)
		{
			Awake();
		}
		fadingLight.intensity = initIntensity;
		fadingLight.enabled = true;
		enabled = true;
	}

	private void Update()
	{
		if (fadeDuration <= 0f)
		{
			fadingLight.intensity = 0f;
		}
		else
		{
			fadingLight.intensity = Mathf.Max(0f, fadingLight.intensity - initIntensity * Time.deltaTime / fadeDuration);
		}

		if (fadingLight.intensity <= 0f)
		{
			fadingLight.enabled = false;
			enabled = false;
		}
	}
}
