/*
 * Reads one analog thumbstick axis or trigger from a gamepad state shared through XInputProvider,
 * then inverts, applies a dead zone and scales by sensitivity. Each UpdateAxis call first saves
 * the previous Value, then reads whatever the shared state's current snapshot holds.
 */
using System;
using UnityEngine;
using BradaNo.Tools.Logging;

namespace BradaNo.Tools.Input.XInput
{
	public class XInputAxis : IAxis
	{
		private readonly Type axisType;
		private readonly bool useDeadZone;
		private readonly XInputState xInputState;
		private bool isBroken;

		public XInputAxis(Type type, int joystickNumber, float? deadZone = null, float sensitivity = 1, bool invert = false)
		{
			axisType = type;
			xInputState = XInputProvider.gamepads[joystickNumber];
			Sensitivity = sensitivity;
			Invert = invert;

			// A given dead zone outside the open range 0 to 1 becomes 0, which turns the dead zone
			// off through useDeadZone. A null dead zone gets a default for its axis type.
			if (deadZone != null) {
				if(deadZone <= 0f)
				{
					PDLogger.LogWarning("Ignoring deadzone <= 0");
					deadZone = 0f;
				}
				else if(deadZone >= 1f)
				{
					PDLogger.LogWarning("Ignoring deadzone >= 1");
					deadZone = 0f;
				}
			}
			else
			{
				switch (type)
				{
					case Type.LeftThumbstickX:
					case Type.LeftThumbstickY:
					case Type.RightThumbstickX:
					case Type.RightThumbstickY:
						deadZone = 0.25f;
						break;
					case Type.LeftTrigger:
					case Type.RightTrigger:
						deadZone = 0.1f;
						break;
					default:
						// type.GetType() logs the enum's type name next to the unknown value.
						PDLogger.LogErrorFormat("Unimplemented {0}: {1}", type.GetType(), type);
						deadZone = 0.25f;
						break;
				}
			}
			
			DeadZone = deadZone ?? 0f;
			useDeadZone = DeadZone != 0f;
		}

		public float RawValue { get; private set; }
		public float Value { get; set; }	
		public float LastValue { get; private set; }
		public float LastNonZeroValue { get; private set; }
		public bool Invert { get; set; }
		public float Sensitivity { get; private set; }
		public float DeadZone { get; private set; }

		public bool UpdateAxis()
		{
			if (isBroken) return false;

			// Value has a public setter, so these history fields keep whatever Value held when
			// this call began, including values set from outside.
			if (Value != 0.0f)
				LastNonZeroValue = Value;

			LastValue = Value;

			switch (axisType)
			{
				case Type.LeftThumbstickX:
					RawValue = xInputState.current.ThumbSticks.Left.X;
					break;
				case Type.LeftThumbstickY:
					RawValue = xInputState.current.ThumbSticks.Left.Y;
					break;
				case Type.RightThumbstickX:
					RawValue = xInputState.current.ThumbSticks.Right.X;
					break;
				case Type.RightThumbstickY:
					RawValue = xInputState.current.ThumbSticks.Right.Y;
					break;
				case Type.LeftTrigger:
					RawValue = xInputState.current.Triggers.Left;
					break;
				case Type.RightTrigger:
					RawValue = xInputState.current.Triggers.Right;
					break;
				default:
					// Sets isBroken so that later calls return false at once and do not log again.
					isBroken = true;
					PDLogger.LogError("Unimplemented " + typeof(XInputAxis) + ": " + axisType);
					return false;
			}
				
			if (Invert)
				RawValue = -RawValue;

			// The dead zone is symmetric, so inverting first gives the same result as inverting
			// afterwards.
			if (useDeadZone)
				ApplyDeadZone();

			Value = Sensitivity * RawValue;
			return Value != 0.0f;
		}

		public void Reset()
		{
			RawValue = 0.0f;
			Value = 0.0f;
			LastValue = 0.0f;
			LastNonZeroValue = 0.0f;
		}

		public InputBinding ToBinding ()
		{
			return new InputBinding (null, input: axisType, invert: Invert);	
		}
			
		/// <summary>
		/// Subtracts the dead zone from the magnitude and rescales the rest back to the range -1 to
		/// 1. With DeadZone 0.25, 0.625 becomes 0.375 / 0.75 = 0.5, and 0.2 becomes 0. Clamp bounds
		/// any raw value beyond 1.
		/// </summary>
		private void ApplyDeadZone()
		{
			if (RawValue < -DeadZone)
				RawValue += DeadZone;
			else if (RawValue > DeadZone)
				RawValue -= DeadZone;
			else
			{
				RawValue = 0.0f;
				return;
			}

			RawValue = Mathf.Clamp(RawValue / (1.0f - DeadZone), -1.0f, 1.0f);
		}

		public enum Type
		{
			// Left thumbstick.
			LeftThumbstickX,
			LeftThumbstickY,

			// Right thumbstick.
			RightThumbstickX,
			RightThumbstickY,

			// Triggers.
			LeftTrigger,
			RightTrigger
		}

    }
}
