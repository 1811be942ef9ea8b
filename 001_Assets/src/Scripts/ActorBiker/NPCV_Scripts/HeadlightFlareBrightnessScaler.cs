using UnityEngine;

/// <summary>
/// Scales the flares of a car's headlights: brightest when the car drives straight at player one's camera, fading with distance.
/// </summary>
public class HeadlightFlareBrightnessScaler : FlareBrightnessScaler
{
	[Tooltip("How bright the flares are when the headlights point straight at the camera.")]
	public float maxFlareBrightness = 1f;

	[Tooltip("Past this distance from the camera, the flares fade out completely.")]
	public float maxFlareDistance = 300f;

	private RRCar associatedCar;

	public void SetupCarHeadlights(RRCar car)
	{
		associatedCar = car;
		playerOneCameraTransform = FindPlayerOneCameraTransform();
		UpdateFlareBrightness();
	}

	private void LateUpdate()
	{
		if (associatedCar == null)
		{
			return;
		}
		if (playerOneCameraTransform == null)
		{
			playerOneCameraTransform = FindPlayerOneCameraTransform();
		}
		UpdateFlareBrightness();
	}

	private void UpdateFlareBrightness()
	{
		if (headlightFlares == null)
		{
			return;
		}
		if (playerOneCameraTransform == null)
		{
			SetFlareBrightness(0f);
			return;
		}

		Vector3 toCamera = playerOneCameraTransform.position - associatedCar.transform.position;
		float facingCamera = Mathf.Clamp01(Vector3.Dot(associatedCar.transform.forward, toCamera.normalized));
		float distanceFade = 1f - Mathf.Clamp01(toCamera.magnitude / maxFlareDistance);
		SetFlareBrightness(maxFlareBrightness * facingCamera * distanceFade);
	}

	private Transform FindPlayerOneCameraTransform()
	{
		if (OnlineMultiplayerController.onlineModeOn)
		{
			return Camera.main != null ? Camera.main.transform : null;
		}
		if (RRGameMode.Current != null && RRGameMode.Current.Players.Count > 0 && RRGameMode.Current.Players[0].rrCamera != null)
		{
			return RRGameMode.Current.Players[0].rrCamera.Camera.transform;
		}
		return null;
	}
}
