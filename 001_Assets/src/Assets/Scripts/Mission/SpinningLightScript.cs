using UnityEngine;
using System.Collections;

/// <summary>
/// Spins a police light and switches between the red and blue light sets.
/// </summary>
public class SpinningLightScript : MonoBehaviour {

	private const float MinFrameRateBeforeTurnLightsOff = 35;
	private const float DurationOfLightFadeoutForPermanentDisable = 1;

	/// <summary>
	/// spinSpeed is multiplied by Time.deltaTime, so it acts as degrees per second.
	/// </summary>
	[Tooltip("How fast the light spins, in degrees per update")]
	[SerializeField] int spinSpeed = 30;

	[Tooltip("We'll turn the flare on and off as our light sources rotate")]
	public LensFlare lightFlare;
	public GameObject blueLights;
	public GameObject redLights;

	[Tooltip("Keep track of these because we'll want to fade out and then permanently disable lights if the framerate is too low.")]
	[SerializeField] Light[] allLights;

	float degreesSpunSoFar;
	bool isFlareOn;

	void Start()
	{
		// Lights and flare start off when there is more than one player or the quality level is
		// below 2.
		if((RRGameMode.Current != null && RRGameMode.Current.Players.Count > 1) || QualitySettings.GetQualityLevel() < 2)
		{
			for(int i =0; i < allLights.Length; i++)
			{
				allLights[i].enabled = false;
			}
            lightFlare.enabled = false; 
		}
		redLights.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
	
		transform.Rotate(new Vector3(0, spinSpeed * Time.deltaTime, 0), Space.World);
		ModulateLightFlare();
	}

	void CheckForLowFrameRateLightShutoff()
	{
		// Starts the fade when the average framerate drops below 35.
		if(PerformanceTracker.AverageFramerate < MinFrameRateBeforeTurnLightsOff)
		{
			BradaNo.Tools.Logging.PDLogger.Log("Turning off police lights because of low framerate");
			FadeOutLightsDueToLowFramerate();
		}
	}

	void FadeOutLightsDueToLowFramerate()
	{
		for(int i =0; i < allLights.Length; i++)
		{
			if(allLights[i] != null)
			{
				StartCoroutine(FadeOutAndDisablePermenantly(allLights[i]));
			}
		}
	}

	IEnumerator FadeOutAndDisablePermenantly(Light lightToDisable)
	{
		// The frame count uses the current frame time. At 0.02 s per frame that is 50 frames, each
		// removing a fiftieth of the starting intensity.
		int framesToFadeLightOut = Mathf.RoundToInt(DurationOfLightFadeoutForPermanentDisable / Time.deltaTime);
		float fadeOutAmountPerFrame = lightToDisable.intensity / framesToFadeLightOut;
		while(lightToDisable && lightToDisable.intensity > 0)
		{
			lightToDisable.intensity -= fadeOutAmountPerFrame;
			yield return null;
		}
		if(lightToDisable)
		{
			lightToDisable.enabled = false;
		}
	}

	void ModulateLightFlare()
	{
		//This modulates the light flare's intensity on and off. As it is turned off, one red spotlight will come on, and as the ligth flare
		//is turned on (at double the speed of the spinning light) then a blue spotlight will come on.
		//I don't know why but it's easier to just work with Red/Blue instead of flipping around the entire editor project, so just think of the blue light/lightflare as red if you're confused

		degreesSpunSoFar += spinSpeed * Time.deltaTime;
		// The cast drops the fraction. The first 90 of every 180 degrees shows red, and the rest
		// shows blue with the flare. isFlareOn makes the objects change only on a switch. At a
		// spinSpeed of 30, each colour lasts 3 seconds.
		if((int)degreesSpunSoFar % 180 < 90)
		{
			if(isFlareOn)
			{
				isFlareOn = false;
				lightFlare.enabled = false;
				redLights.SetActive(true);
				blueLights.SetActive(false);
			}
		}
		else
		{
			if(!isFlareOn)
			{
				isFlareOn = true;
				lightFlare.enabled = true;
				redLights.SetActive(false);
				blueLights.SetActive(true);
			}
		}
	}

	void DEBUGToggleDisableLights()
	{
		if(Input.GetKeyDown(KeyCode.U))
		{
			gameObject.SetActive(!gameObject.activeInHierarchy);
		}
		if(Input.GetKeyDown(KeyCode.I))
		{
			lightFlare.gameObject.SetActive(!lightFlare.gameObject.activeInHierarchy);
		}
	}
}
