using UnityEngine;

/// <summary>
/// The headlights on an actor's bike. The flares shine brightest when the bike faces the camera, and the lights go dark while the rider is off his bike.
/// </summary>
public class BikeHeadlightScript : FlareBrightnessScaler
{
	[Tooltip("How bright the flares are when the headlights point straight at the camera.")]
	public float maxFlareBrightness = 1f;

	[Tooltip("Past this distance from the camera, the flares fade out completely.")]
	public float maxFlareDistance = 200f;

	public RRActor AssociatedActor { get; set; }

	private Light[] headlights;

	private void Awake()
	{
		headlights = GetComponentsInChildren<Light>(true);
	}

	private void LateUpdate()
	{
		if (AssociatedActor == null || AssociatedActor.Bike == null)
		{
			return;
		}

		bool lightsOn = !AssociatedActor.Bike.IsKnockedOffBike;
		for (int i = 0; i < headlights.Length; i++)
		{
			headlights[i].enabled = lightsOn;
		}

		if (headlightFlares == null)
		{
			return;
		}
		if (playerOneCameraTransform == null)
		{
			playerOneCameraTransform = FindPlayerOneCameraTransform();
		}
		if (!lightsOn || playerOneCameraTransform == null)
		{
			SetFlareBrightness(0f);
			return;
		}

		Vector3 toCamera = playerOneCameraTransform.position - transform.position;
		float facingCamera = Mathf.Clamp01(Vector3.Dot(transform.forward, toCamera.normalized));
		float distanceFade = 1f - Mathf.Clamp01(toCamera.magnitude / maxFlareDistance);
		SetFlareBrightness(maxFlareBrightness * facingCamera * distanceFade);
	}

	private Transform FindPlayerOneCameraTransform()
	{
		if (RRGameMode.Current != null && RRGameMode.Current.Players.Count > 0 && RRGameMode.Current.Players[0].rrCamera != null)
		{
			return RRGameMode.Current.Players[0].rrCamera.Camera.transform;
		}
		return Camera.main != null ? Camera.main.transform : null;
	}
}
