/*
 * Animates a value of any type toward a target over Duration seconds of unscaled time, with
 * subclasses supplying the interpolation. Assigning Target records the start value and time and
 * subscribes Update to MonoBehaviourProxy.onUpdate. Each tick sets lerpFactor to elapsed time over
 * duration, clamped to 0..1, then interpolates, raises onValueChange, and unsubscribes once
 * lerpFactor reaches 1. Assigning Value jumps straight to the new value.
 */
using System;
using UnityEngine;

public abstract class AnimatedValue<T>
{
	private T _value;
	private T target;
	private float duration;

	private float lerpFactor;

	private float startTime;
	private T startValue; 

	//---------------------------------------------------------------------------------------------
	public AnimatedValue(T initialValue, float? duration = null)
	{
		_value = initialValue;
		target = initialValue;

		lerpFactor = 1f;

		Duration = duration != null ? (float)duration : 1f;
	}

	//---------------------------------------------------------------------------------------------
	public AnimatedValue(T initialValue, Action<T> onValueChange, float? duration = null)
		:this(initialValue, duration)
	{
		if(onValueChange != null)
			this.onValueChange += onValueChange;
	}



	public event Action<T> onValueChange;



	//---------------------------------------------------------------------------------------------
	public T Value
	{
		get{ return _value; }
		set{ SetImmediate(value); }
	}

	//---------------------------------------------------------------------------------------------
	public T Target
	{
		get{ return target; }
		set
		{
			target = value;
			BeginAnimation();
		}
	}

	//---------------------------------------------------------------------------------------------
	public float Duration
	{
		get{ return duration; }
		// The Epsilon floor stops the division in Update from dividing by zero.
		set{ duration = Mathf.Max(value, Mathf.Epsilon); }
	}

	
	public bool IsAnimating
	{
		get{ return lerpFactor < 1; }
		set
		{
			// Assigning any value, true or false, stops a running animation at its current value.
			if(lerpFactor < 1)
				SetImmediate(_value);
		}
	}

	//---------------------------------------------------------------------------------------------
	private void SetImmediate(T value)
	{
		_value = value;
		target = value;

		// Pushing startTime back by one duration makes Update see the full elapsed time, so
		// lerpFactor is 1, the value equals the target, listeners fire once and Update
		// unsubscribes.
		startTime = -duration;

		Update();
	}

	//---------------------------------------------------------------------------------------------
	private void BeginAnimation()
	{
		lerpFactor = 0f;

		startTime = Time.unscaledTime;
		startValue = _value;

		if(duration > Mathf.Epsilon)
			MonoBehaviourProxy.onUpdate += Update;
		else
			SetImmediate(target);
	}

	//---------------------------------------------------------------------------------------------
	private void Update()
	{
		var time = Time.unscaledTime;
		lerpFactor = Mathf.Clamp01((time - startTime)/duration);

		if(lerpFactor == 1)
			MonoBehaviourProxy.onUpdate -= Update;

		// Skipped at 0, so a tick in the same instant the animation began raises no change.
		if(lerpFactor > 0)
		{
			_value = LerpValue(startValue, target, lerpFactor);
			if(onValueChange != null)
				onValueChange(_value);
		}

	}

	//---------------------------------------------------------------------------------------------
	protected abstract T LerpValue(T startValue, T targetValue, float lerpFactor);
}
