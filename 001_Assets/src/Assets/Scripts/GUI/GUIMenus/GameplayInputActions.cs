using System.Collections.ObjectModel;
using BradaNo.Tools.Input;
using UnityEngine;

namespace DallaLia
{
	// GameplayInputActions - the actions that drive a rider
	public class GameplayInputActions : InputActions
	{
		// Axes
		public static readonly InputActionDescription CameraDesc = new InputActionDescription("Camera", "Camera", noSmoothing: true, positiveOnly: false);
		public static readonly InputActionDescription SteeringDesc = new InputActionDescription("Steering", "Steering", positiveOnly: false);
		public static readonly InputActionDescription GasDesc = new InputActionDescription("Gas", "Gas");
		public static readonly InputActionDescription ReverseDesc = new InputActionDescription("Reverse", "Reverse");
		public static readonly InputActionDescription BrakeDesc = new InputActionDescription("Brake", "Brake");

		// Buttons
		public static readonly InputActionDescription NitroDesc = new InputActionDescription("Nitro", "Nitro");
		public static readonly InputActionDescription FireDesc = new InputActionDescription("Fire", "Fire");
		public static readonly InputActionDescription AttackLeftDesc = new InputActionDescription("AttackLeft", "Attack Left");
		public static readonly InputActionDescription AttackRightDesc = new InputActionDescription("AttackRight", "Attack Right");
		public static readonly InputActionDescription KickDesc = new InputActionDescription("Kick", "Kick");
		public static readonly InputActionDescription DeflectDesc = new InputActionDescription("Deflect", "Deflect");
		public static readonly InputActionDescription GrabDesc = new InputActionDescription("Grab", "Grab");
		public static readonly InputActionDescription JumpJetsDesc = new InputActionDescription("JumpJets", "Jump Jets");
		public static readonly InputActionDescription RecenterCameraDesc = new InputActionDescription("RecenterCamera", "Recenter Camera");
		public static readonly InputActionDescription LookbackDesc = new InputActionDescription("Lookback", "Look Back");
		public static readonly InputActionDescription PauseDesc = new InputActionDescription("Pause", "Pause");
		public static readonly InputActionDescription SelectWeaponLeftDesc = new InputActionDescription("SelectWeaponLeft", "Select Weapon Left");
		public static readonly InputActionDescription SelectWeaponUpDesc = new InputActionDescription("SelectWeaponUp", "Select Weapon Up");
		public static readonly InputActionDescription SelectWeaponRightDesc = new InputActionDescription("SelectWeaponRight", "Select Weapon Right");
		public static readonly InputActionDescription SelectWeaponDownDesc = new InputActionDescription("SelectWeaponDown", "Select Weapon Down");
		public static readonly InputActionDescription SelectWeaponNextDesc = new InputActionDescription("SelectWeaponNext", "Next Weapon");
		public static readonly InputActionDescription SelectWeaponPreviousDesc = new InputActionDescription("SelectWeaponPrevious", "Previous Weapon");
		public static readonly InputActionDescription SelectWeaponInGroupDesc = new InputActionDescription("SelectWeaponInGroup", "Select Weapon In Group");
		public static readonly InputActionDescription KickPlayerVoteYesDesc = new InputActionDescription("KickPlayerVoteYes", "Kick Player Vote Yes");
		public static readonly InputActionDescription KickPlayerVoteNoDesc = new InputActionDescription("KickPlayerVoteNo", "Kick Player Vote No");
		public static readonly InputActionDescription OpenScoreMenuDesc = new InputActionDescription("OpenScoreMenu", "Scores");

		public static readonly ReadOnlyCollection<InputActionDescription> descriptions = GetDescriptions<GameplayInputActions>();

		public override ReadOnlyCollection<InputActionDescription> Descriptions
		{
			get { return descriptions; }
		}

		public Axis2D Camera { get; private set; }
		public IAxis Steering { get; private set; }
		public IAxis Gas { get; private set; }
		public IAxis Reverse { get; private set; }
		public IAxis Brake { get; private set; }

		public IButton Nitro { get; private set; }
		public IButton Fire { get; private set; }
		public IButton AttackLeft { get; private set; }
		public IButton AttackRight { get; private set; }
		public IButton Kick { get; private set; }
		public IButton Deflect { get; private set; }
		public IButton Grab { get; private set; }
		public IButton JumpJets { get; private set; }
		public IButton RecenterCamera { get; private set; }
		public IButton Lookback { get; private set; }
		public IButton Pause { get; private set; }
		public IButton SelectWeaponLeft { get; private set; }
		public IButton SelectWeaponUp { get; private set; }
		public IButton SelectWeaponRight { get; private set; }
		public IButton SelectWeaponDown { get; private set; }
		public IButton SelectWeaponNext { get; private set; }
		public IButton SelectWeaponPrevious { get; private set; }
		public IButton SelectWeaponInGroup { get; private set; }
		public IButton KickPlayerVoteYes { get; private set; }
		public IButton KickPlayerVoteNo { get; private set; }
		public IButton OpenScoreMenu { get; private set; }

		// DefaultKeyboardBindings - a fresh copy each call, the profile keeps and edits its own
		public static InputBinding[] DefaultKeyboardBindings()
		{
			return new InputBinding[]
			{
				new InputBinding("Camera", "MouseHorizontal", "MouseVertical"),
				new InputBinding("Steering", KeyCode.D, KeyCode.A),
				new InputBinding("Gas", KeyCode.W),
				new InputBinding("Reverse", KeyCode.S),
				new InputBinding("Brake", KeyCode.LeftControl),
				new InputBinding("Nitro", KeyCode.Space),
				new InputBinding("Fire", KeyCode.Mouse0),
				new InputBinding("AttackLeft", KeyCode.Mouse0),
				new InputBinding("AttackRight", KeyCode.Mouse1),
				new InputBinding("Kick", KeyCode.Q),
				new InputBinding("Deflect", KeyCode.LeftShift),
				new InputBinding("Grab", KeyCode.F),
				new InputBinding("JumpJets", KeyCode.E),
				new InputBinding("RecenterCamera", KeyCode.Mouse2),
				new InputBinding("Lookback", KeyCode.R),
				new InputBinding("Pause", KeyCode.Escape),
				new InputBinding("SelectWeaponLeft", KeyCode.Alpha1),
				new InputBinding("SelectWeaponUp", KeyCode.Alpha2),
				new InputBinding("SelectWeaponRight", KeyCode.Alpha3),
				new InputBinding("SelectWeaponDown", KeyCode.Alpha4),
				new InputBinding("SelectWeaponNext", "MouseScrollwheel"),
				new InputBinding("SelectWeaponPrevious", "MouseScrollwheel", invert: true),
				new InputBinding("SelectWeaponInGroup", KeyCode.X),
				new InputBinding("KickPlayerVoteYes", KeyCode.F1),
				new InputBinding("KickPlayerVoteNo", KeyCode.F2),
				new InputBinding("OpenScoreMenu", KeyCode.Tab),
			};
		}

		// DefaultJoystickBindings - standard joystick keys converted to this platform's keys
		public static InputBinding[] DefaultJoystickBindings()
		{
			var bindings = new InputBinding[]
			{
				new InputBinding("Camera", StandardJoystick.RightAnalogX, StandardJoystick.RightAnalogY),
				new InputBinding("Steering", StandardJoystick.LeftAnalogX),
				new InputBinding("Gas", StandardJoystick.RightTrigger),
				new InputBinding("Reverse", StandardJoystick.LeftTrigger),
				new InputBinding("Brake", StandardJoystick.LeftTrigger),
				new InputBinding("Nitro", StandardJoystick.A),
				new InputBinding("Fire", StandardJoystick.RightShoulder),
				new InputBinding("AttackLeft", StandardJoystick.X),
				new InputBinding("AttackRight", StandardJoystick.B),
				new InputBinding("Kick", StandardJoystick.Y),
				new InputBinding("Deflect", StandardJoystick.LeftShoulder),
				new InputBinding("Grab", StandardJoystick.LeftAnalogClick),
				new InputBinding("JumpJets", StandardJoystick.A, doubleTap: true),
				new InputBinding("Lookback", StandardJoystick.RightAnalogClick),
				new InputBinding("Pause", StandardJoystick.Start),
				new InputBinding("SelectWeaponLeft", StandardJoystick.DPadLeft),
				new InputBinding("SelectWeaponUp", StandardJoystick.DPadUp),
				new InputBinding("SelectWeaponRight", StandardJoystick.DPadRight),
				new InputBinding("SelectWeaponDown", StandardJoystick.DPadDown),
				new InputBinding("KickPlayerVoteYes", StandardJoystick.DPadUp),
				new InputBinding("KickPlayerVoteNo", StandardJoystick.DPadDown),
				new InputBinding("OpenScoreMenu", StandardJoystick.Back),
			};
			InputUtility.ConvertStandardKeysToPlatformKeys(bindings);
			return bindings;
		}
	}
}
