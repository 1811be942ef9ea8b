using System.Collections.ObjectModel;
using BradaNo.Tools.Input;
using UnityEngine;

namespace DallaLia
{
	// GUIInputActions - the actions that drive the menus
	public class GUIInputActions : InputActions
	{
		public static readonly InputActionDescription UpDesc = new InputActionDescription("Up", "Up", repeat: true, ifSmoothingNoSmoothingOnRelease: true);
		public static readonly InputActionDescription DownDesc = new InputActionDescription("Down", "Down", repeat: true, ifSmoothingNoSmoothingOnRelease: true);
		public static readonly InputActionDescription LeftDesc = new InputActionDescription("Left", "Left", repeat: true, ifSmoothingNoSmoothingOnRelease: true);
		public static readonly InputActionDescription RightDesc = new InputActionDescription("Right", "Right", repeat: true, ifSmoothingNoSmoothingOnRelease: true);
		public static readonly InputActionDescription AffirmativeDesc = new InputActionDescription("Affirmative", "Accept");
		public static readonly InputActionDescription NegativeDesc = new InputActionDescription("Negative", "Back");
		public static readonly InputActionDescription SecondaryAffirmativeDesc = new InputActionDescription("SecondaryAffirmative", "Secondary Accept");
		public static readonly InputActionDescription SecondaryNegativeDesc = new InputActionDescription("SecondaryNegative", "Secondary Back");
		public static readonly InputActionDescription LeftTabDesc = new InputActionDescription("LeftTab", "Left Tab");
		public static readonly InputActionDescription RightTabDesc = new InputActionDescription("RightTab", "Right Tab");

		public static readonly ReadOnlyCollection<InputActionDescription> descriptions = GetDescriptions<GUIInputActions>();

		public override ReadOnlyCollection<InputActionDescription> Descriptions
		{
			get { return descriptions; }
		}

		public IButton Up { get; private set; }
		public IButton Down { get; private set; }
		public IButton Left { get; private set; }
		public IButton Right { get; private set; }
		public IButton Affirmative { get; private set; }
		public IButton Negative { get; private set; }
		public IButton SecondaryAffirmative { get; private set; }
		public IButton SecondaryNegative { get; private set; }
		public IButton LeftTab { get; private set; }
		public IButton RightTab { get; private set; }

		// DefaultKeyboardBindings - a fresh copy each call, the profile keeps and edits its own
		public static InputBinding[] DefaultKeyboardBindings()
		{
			return new InputBinding[]
			{
				new InputBinding("Up", KeyCode.UpArrow),
				new InputBinding("Up", KeyCode.W),
				new InputBinding("Down", KeyCode.DownArrow),
				new InputBinding("Down", KeyCode.S),
				new InputBinding("Left", KeyCode.LeftArrow),
				new InputBinding("Left", KeyCode.A),
				new InputBinding("Right", KeyCode.RightArrow),
				new InputBinding("Right", KeyCode.D),
				new InputBinding("Affirmative", KeyCode.Return),
				new InputBinding("Affirmative", KeyCode.Space),
				new InputBinding("Negative", KeyCode.Escape),
				new InputBinding("Negative", KeyCode.Backspace),
				new InputBinding("SecondaryAffirmative", KeyCode.F),
				new InputBinding("SecondaryNegative", KeyCode.R),
				new InputBinding("LeftTab", KeyCode.Q),
				new InputBinding("RightTab", KeyCode.E),
			};
		}

		// DefaultJoystickBindings - standard joystick keys converted to this platform's keys
		public static InputBinding[] DefaultJoystickBindings()
		{
			var bindings = new InputBinding[]
			{
				new InputBinding("Up", StandardJoystick.DPadUp),
				new InputBinding("Up", StandardJoystick.LeftAnalogY),
				new InputBinding("Down", StandardJoystick.DPadDown),
				new InputBinding("Down", StandardJoystick.LeftAnalogY, invert: true),
				new InputBinding("Left", StandardJoystick.DPadLeft),
				new InputBinding("Left", StandardJoystick.LeftAnalogX, invert: true),
				new InputBinding("Right", StandardJoystick.DPadRight),
				new InputBinding("Right", StandardJoystick.LeftAnalogX),
				new InputBinding("Affirmative", StandardJoystick.A),
				new InputBinding("Negative", StandardJoystick.B),
				new InputBinding("SecondaryAffirmative", StandardJoystick.Y),
				new InputBinding("SecondaryNegative", StandardJoystick.X),
				new InputBinding("LeftTab", StandardJoystick.LeftShoulder),
				new InputBinding("RightTab", StandardJoystick.RightShoulder),
			};
			InputUtility.ConvertStandardKeysToPlatformKeys(bindings);
			return bindings;
		}
	}
}
