/*
 * Detects edges for one gamepad face button, shoulder, stick click, menu button or D-pad
 * direction. It compares the previous and current snapshots held in the shared XInputState.
 * Pressed is true only on the update where the button went from released to pressed, and Released
 * is true only on the reverse change. IsDown is the plain current level. The snapshots shift at
 * most once per frame, so calling UpdateButton again in the same frame gives the same result.
 * Reset clears the flags, but the next update recomputes them from the snapshots.
 */
using System;
using UnityEngine;
using XInputDotNetPure;

namespace BradaNo.Tools.Input.XInput
{
	public class XInputButton : IButton
	{
		private readonly Type buttonType;
		private readonly XInputState xInputState;
		private bool isBroken;

		public XInputButton(Type type, int joystickNumber)
		{
			buttonType = type;
			xInputState = XInputProvider.gamepads[joystickNumber];
		}

		public bool Pressed { get; private set; }
		public bool Released { get; private set; }
		public bool IsDown { get; private set; }

		public bool UpdateButton()
		{
			if (isBroken) return false;

			// Both variables are assigned in every case that falls through to the edge test,
			// because the default case returns.
			ButtonState previous, current;

			switch (buttonType)
			{
				case Type.A:
					previous = xInputState.previous.Buttons.A;
					current = xInputState.current.Buttons.A;
					break;
				case Type.B:
					previous = xInputState.previous.Buttons.B;
					current = xInputState.current.Buttons.B;
					break;
				case Type.X:
					previous = xInputState.previous.Buttons.X;
					current = xInputState.current.Buttons.X;
					break;
				case Type.Y:
					previous = xInputState.previous.Buttons.Y;
					current = xInputState.current.Buttons.Y;
					break;
				case Type.LeftShoulder:
					previous = xInputState.previous.Buttons.LeftShoulder;
					current = xInputState.current.Buttons.LeftShoulder;
					break;
				case Type.RightShoulder:
					previous = xInputState.previous.Buttons.RightShoulder;
					current = xInputState.current.Buttons.RightShoulder;
					break;
				// The D-pad directions come from the DPad struct and every other button comes from
				// Buttons.
				case Type.DPadLeft:
					previous = xInputState.previous.DPad.Left;
					current = xInputState.current.DPad.Left;
					break;
				case Type.DPadUp:
					previous = xInputState.previous.DPad.Up;
					current = xInputState.current.DPad.Up;
					break;
				case Type.DPadRight:
					previous = xInputState.previous.DPad.Right;
					current = xInputState.current.DPad.Right;
					break;
				case Type.DPadDown:
					previous = xInputState.previous.DPad.Down;
					current = xInputState.current.DPad.Down;
					break;
				case Type.LeftStick:
					previous = xInputState.previous.Buttons.LeftStick;
					current = xInputState.current.Buttons.LeftStick;
					break;
				case Type.RightStick:
					previous = xInputState.previous.Buttons.RightStick;
					current = xInputState.current.Buttons.RightStick;
					break;
				case Type.Start:
					previous = xInputState.previous.Buttons.Start;
					current = xInputState.current.Buttons.Start;
					break;
				case Type.Back:
					previous = xInputState.previous.Buttons.Back;
					current = xInputState.current.Buttons.Back;
					break;
				case Type.Guide:
					previous = xInputState.previous.Buttons.Guide;
					current = xInputState.current.Buttons.Guide;
					break;
				default:
					// Marks the button as broken so that later updates return false without
					// logging again.
					isBroken = true;
					Debug.LogError("Unimplemented " + typeof(Type) + ": " + buttonType);
					return false;
			}

			Pressed = current == ButtonState.Pressed && previous == ButtonState.Released;
			Released = current == ButtonState.Released && previous == ButtonState.Pressed;
			IsDown = current == ButtonState.Pressed;

			// Only the press edge counts as activity here. A held button returns false after its
			// first frame.
			return Pressed;
		}

		public void Reset()
		{
			Pressed = false;
			Released = false;
			IsDown = false;
		}

		public InputBinding ToBinding()
		{
			return new InputBinding(null, input: buttonType);
		}

		public enum Type 
		{
			A,
			B,
			X,
			Y,
			LeftShoulder,
			RightShoulder,
			DPadLeft,
			DPadUp,
			DPadRight,
			DPadDown,
			LeftStick,
			RightStick,
			Start,
			Back,
			Guide
		}
    }
}
