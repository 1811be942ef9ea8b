/*
 * Float version of AnimatedValue; Mathf.Lerp turns the base class's progress into a straight line
 * from start to target, clamped between the two.
 */
using System;
using UnityEngine;

public class AnimatedFloat : AnimatedValue<float>
{
	//---------------------------------------------------------------------------------------------
	public AnimatedFloat(float initialValue, float? duration = null)
		:base(initialValue, duration)
	{}

	//---------------------------------------------------------------------------------------------
	public AnimatedFloat(float initialValue, Action<float> onValueChange, float? duration = null)
		:base(initialValue, onValueChange, duration)
	{}


	//---------------------------------------------------------------------------------------------
	protected override float LerpValue(float startValue, float targetValue, float lerpFactor)
	{
		return Mathf.Lerp(startValue, targetValue, lerpFactor);
	}


}
