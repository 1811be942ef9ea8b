using UnityEngine;

/// <summary>
/// The full screen blood effect on a player's camera when he is hurt: it flashes in at once and fades away.
/// </summary>
[RequireComponent(typeof(Camera))]
public class BleedBehavior : MonoBehaviour
{
	[Tooltip("The screen overlay material; its _BloodAmount is set from 0 (clear) to 1 (full blood).")]
	public Material bloodMaterial;
	[Tooltip("How much of the full effect is lost each second.")]
	public float fadeSpeed = 1.5f;
	[Tooltip("Blood that stays on screen however long ago the last hit was.")]
	public float minBloodAmount;

	public float BloodAmount { get; private set; }

	public void DoFullScreenDamageEffect()
	{
		BloodAmount = 1f;
		ApplyBloodAmount();
	}

	void Update()
	{
		if (BloodAmount <= minBloodAmount)
		{
			return;
		}
		BloodAmount = Mathf.Max(minBloodAmount, BloodAmount - fadeSpeed * Time.deltaTime);
		ApplyBloodAmount();
	}

	void OnDisable()
	{
		BloodAmount = minBloodAmount;
		ApplyBloodAmount();
	}

	private void ApplyBloodAmount()
	{
		if (bloodMaterial != null)
		{
			bloodMaterial.SetFloat("_BloodAmount", BloodAmount);
		}
	}
}
