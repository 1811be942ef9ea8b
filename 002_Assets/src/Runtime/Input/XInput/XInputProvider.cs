/*
 * Creates the buttons and axes for one XInput gamepad from bindings and drives that gamepad's
 * per-frame updates and rumble. A static table keeps one XInputState per player index. Every
 * provider, button and axis that uses the same joystick number shares that state.
 * UpdateInputProvider advances the snapshot, refreshes the connection flag and checks the rumble
 * timeout, then defers to the base class.
 */
using System;
using UnityEngine;
using XInputDotNetPure;
using Button = BradaNo.Tools.Input.Unity.Button;
using Axis = BradaNo.Tools.Input.Unity.Axis;

namespace BradaNo.Tools.Input.XInput
{
	public sealed class XInputProvider : InputProvider
	{
		internal static readonly XInputState[] gamepads;
		private readonly PlayerIndex playerIndex;
		private readonly XInputState gamepad;

		static XInputProvider()
		{
			PlayerIndex[] playerIndices = (PlayerIndex[]) Enum.GetValues(typeof(PlayerIndex));
			// Entry i holds the state for the i-th PlayerIndex value, which the constructor
			// depends on when it casts joystickNumber to PlayerIndex.
			gamepads = new XInputState[4];

			for (int i = 0; i < playerIndices.Length; i++)
			{
				gamepads[i] = new XInputState(playerIndices[i]);
				// This first read records the frame, so another Update in the same frame reads
				// nothing new.
				gamepads[i].Update();
			}
		}

		public XInputProvider(InputBinding[] bindings, InputActions actions, int joystickNumber)
		{
			gamepad = gamepads[joystickNumber];
			playerIndex = (PlayerIndex) joystickNumber;
			InputActions = actions;
			IsConnected = GamePad.GetState(playerIndex, GamePadDeadZone.None).IsConnected;

			Remap(bindings);
		}

		private bool isRumbling;
		private float timeOfRumbleStart;
		private float durationOfRumble;
		private float currentRumbleIntensity;

		public override bool UpdateInputProvider()
		{
			// Update is a no-op after the first call in a frame, so several users of one pad
			// advance it only once.
			gamepad.Update();
			IsConnected = gamepad.current.IsConnected;

			if (IsConnected)
			{
				UpdateRumble();
				return base.UpdateInputProvider();
			}

			// Rumble is switched off whenever the pad is found disconnected.
			if (isRumbling)
				DisableRumble();

			return base.UpdateInputProvider();
		}

		/// <summary>
		/// Tests only the current snapshot, so this is true on every frame that a button is held.
		/// Triggers and sticks are not checked.
		/// </summary>
		public override bool CheckForAnyButtonIncludingUnbound()
		{
			GamePadButtons buttons = gamepad.current.Buttons;
			GamePadDPad dPad = gamepad.current.DPad;

			return buttons.A == ButtonState.Pressed ||
			       buttons.B == ButtonState.Pressed ||
			       buttons.Back == ButtonState.Pressed ||
			       buttons.Guide == ButtonState.Pressed ||
			       buttons.LeftShoulder == ButtonState.Pressed ||
			       buttons.LeftStick == ButtonState.Pressed ||
			       buttons.RightShoulder == ButtonState.Pressed ||
			       buttons.RightStick == ButtonState.Pressed ||
			       buttons.Start == ButtonState.Pressed ||
			       buttons.X == ButtonState.Pressed ||
			       buttons.Y == ButtonState.Pressed ||
			       dPad.Down == ButtonState.Pressed ||
			       dPad.Left == ButtonState.Pressed ||
			       dPad.Right == ButtonState.Pressed ||
			       dPad.Up == ButtonState.Pressed;
		}

		public override void EnableRumble(float strength, float duration)
		{
			// A weaker request cannot replace active rumble. With 0.8 running, a request for 0.5
			// is ignored until DisableRumble resets the intensity to 0.
			if (strength < currentRumbleIntensity) return;

			// Real time is used, so the duration is not affected by Time.timeScale.
			timeOfRumbleStart = Time.realtimeSinceStartup;
			durationOfRumble = duration;
			currentRumbleIntensity = strength;
			isRumbling = true;
			GamePad.SetVibration(playerIndex, strength, strength);
		}
			
		public override void DisableRumble()
		{
			isRumbling = false;
			currentRumbleIntensity = 0f;
			GamePad.SetVibration(playerIndex, leftMotor: 0f, rightMotor: 0f);
		}

		public override void Teardown()
		{
			DisableRumble();
		}

		protected override IButton CreateButtonWithBinding(InputBinding binding, InputActionDescription description)
		{
			if (!binding.IsValid)
				return new Button();

			IButton button = null;
			XInputButton.Type type;

			// Inputs that name an XInputButton.Type become real buttons. Any other input is tried
			// as an axis and wrapped in ButtonFromAxis. If neither works, the method returns null.
			if (EnumParseUtils<Enum>.TryParse(binding.input, out type))
			{
				button = new XInputButton(type, (int)playerIndex);
			}
			else
			{
				IAxis axis = CreateAxisWithBinding(binding, description);

				if (axis != null)
				{
					button = new ButtonFromAxis(axis);
				}
			}

			if (description.repeat && button != null)
				button = new ButtonRepeat(button);

			return button;
		}

		protected override IAxis CreateAxisWithBinding(InputBinding binding, InputActionDescription description)
		{
			if (!binding.IsValid)
				return new Axis();

			float? deadZone = null;
			// Axes that drive a button action need half travel. With a dead zone of 0.5, a raw
			// value of 0.6 becomes 0.1 / 0.5 = 0.2.
			if (description.inputType == typeof(IButton))
				deadZone = 0.5f;

			XInputAxis.Type type;
			if (EnumParseUtils<Enum>.TryParse(binding.input, out type))
			{
				return new XInputAxis(type, (int)playerIndex, deadZone: deadZone, invert: binding.invert);
			}

			XInputButton.Type buttonType;
			// This is reached only when the input is not an axis type. The button from
			// binding.input is passed first and the one from binding.negativeInput second.
			IButton negativeButton = EnumParseUtils<Enum>.TryParse(binding.input, out buttonType) ? CreateButtonWithBinding(binding, description) : null;
			if (negativeButton != null)
			{
				IButton positiveButton = CreateButtonWithBinding(new InputBinding(action: binding.action, input: binding.negativeInput), description);
				// A value of 0 turns off smoothing. A null value leaves the smoothing time to
				// AxisFromButton.
				float? noSmoothing = description.noSmoothing ? 0f : (float?)null;
				return new AxisFromButton(negativeButton, positiveButton, smoothingTime: noSmoothing);
			}

			return null;
		}

		private void UpdateRumble()
		{
			// Stops the rumble once its duration has passed since the last accepted EnableRumble
			// call.
			if (isRumbling && (Time.realtimeSinceStartup > timeOfRumbleStart + durationOfRumble))
				DisableRumble();
		}
    }
}
