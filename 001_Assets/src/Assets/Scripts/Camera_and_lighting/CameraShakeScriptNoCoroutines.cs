using UnityEngine;

/// <summary>
/// Shakes the camera it sits on (hits, kicks, explosions, landing), run from LateUpdate rather than from coroutines.
/// The shake is an offset over the camera's own position that dies out over the shake's duration.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraShakeScriptNoCoroutines : MonoBehaviour
{
	[Tooltip("Multiplies the strength of every shake (0 turns camera shake off).")]
	public float shakeMultiplier = 1f;

	private int numberOfShakes;
	private Vector3 shakeAmount;
	private float magnitude;
	private float speed;
	private float duration;
	private float momentShakeStarted;
	private bool isShaking;

	private Vector3 appliedOffset;
	private Vector3 shakenLocalPosition;

	/// <summary>
	/// Start a shake: numberOfShakes back-and-forth movements over duration seconds, each axis moving up to
	/// shakeAmount * magnitude; speed is how fast the camera follows the shake. A stronger shake replaces a weaker one.
	/// </summary>
	public void DoShakeSimple(int numberOfShakes, Vector3 shakeAmount, float magnitude, float speed = 67.3f, float duration = 0.4f)
	{
		if (isShaking && CurrentStrength() > magnitude * shakeAmount.magnitude)
		{
			return;
		}
		this.numberOfShakes = Mathf.Max(1, numberOfShakes);
		this.shakeAmount = shakeAmount;
		this.magnitude = magnitude;
		this.speed = speed;
		this.duration = Mathf.Max(0.01f, duration);
		momentShakeStarted = Time.time;
		isShaking = true;
	}

	void LateUpdate()
	{
		// Take our last offset back off, unless the camera has been placed anew since.
		if (transform.localPosition == shakenLocalPosition)
		{
			transform.localPosition -= appliedOffset;
		}

		Vector3 targetOffset = Vector3.zero;
		if (isShaking)
		{
			float t = (Time.time - momentShakeStarted) / duration;
			if (t >= 1f)
			{
				isShaking = false;
			}
			else
			{
				float phase = t * numberOfShakes * 2f * Mathf.PI;
				Vector3 wave = new Vector3(Mathf.Sin(phase), Mathf.Sin(phase * 1.3f + 1f), Mathf.Sin(phase * 0.7f + 2f));
				targetOffset = Vector3.Scale(shakeAmount, wave) * CurrentStrength();
			}
		}

		appliedOffset = Vector3.Lerp(appliedOffset, targetOffset, Mathf.Clamp01(speed * Time.deltaTime));
		transform.localPosition += appliedOffset;
		shakenLocalPosition = transform.localPosition;
	}

	private float CurrentStrength()
	{
		float t = (Time.time - momentShakeStarted) / duration;
		return magnitude * shakeMultiplier * Mathf.Clamp01(1f - t);
	}
}
