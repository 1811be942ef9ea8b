using System;
using UnityEngine;

/// <summary>
/// One voice line (or horn) of a taunt set, picked by its frequency relative to the set's other taunts.
/// </summary>
[Serializable]
public class Taunt
{
	public enum TauntAnimations
	{
		None,
		Lookback
	}

	[SerializeField]
	private AudioClip clip;
	public AudioClip Clip
	{
		get { return clip; }
	}

	[SerializeField]
	[Range( TauntDataContainer.MinFrequency, TauntDataContainer.MaxFrequency )]
	private int relativeFrequency = TauntDataContainer.MaxFrequency;
	public int RelativeFrequency
	{
		get { return relativeFrequency; }
	}

	[SerializeField]
	private TauntAnimations tauntAnimation;
	public TauntAnimations TauntAnimation
	{
		get { return tauntAnimation; }
	}

	public Taunt( AudioClip clip, int relativeFrequency, TauntAnimations tauntAnimation = TauntAnimations.None )
	{
		this.clip = clip;
		this.relativeFrequency = relativeFrequency;
		this.tauntAnimation = tauntAnimation;
	}
}
