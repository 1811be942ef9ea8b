/*
 * Turns saved input bindings into Unity-backed buttons and axes for one device, and reports device
 * activity and how each binding is shown in the UI. A null joystick number makes an instance the
 * keyboard-and-mouse provider; a number ties it to one joystick, and that choice steers connection
 * checks, activity polling, control creation and display lookup. The constructor stores the number
 * and actions before Remap, so the overridden factory methods already see the device. Those two
 * factory methods call each other: key inputs become axes through buttons, and axis inputs become
 * buttons through axes. The static Poll scans raw Unity input so a new binding can be captured.
 */
using UnityEngine;
using I2.Loc;
using BradaNo.Tools.Input.OSX;

namespace BradaNo.Tools.Input.Unity
{



	public sealed class UnityInputProvider : InputProvider
	{
		//Properties
		private static readonly string mouseHorizontalAxisName = InputUtility.GetAxisName( Axis.Type.MouseHorizontal );
		private static readonly string mouseVerticalAxisName = InputUtility.GetAxisName( Axis.Type.MouseVertical );
		/// <summary>
		/// Null selects keyboard and mouse. A value is the joystick index passed to every Button,
		/// Axis and Trigger this provider builds, and to ToSpecificJoystickKey when scanning
		/// buttons.
		/// </summary>
		private readonly System.Nullable<int> joystickNumber;
		public override bool IsConnected
		{
			get
			{
				// Keyboard and mouse always count as connected. A joystick counts while its index
				// is below the number of connected joystick names; for example, index 1 with two
				// names gives 1 < 2, so it is connected, while index 2 is not.
				return !joystickNumber.HasValue || joystickNumber.Value < InputUtility.ConnectedJoystickNames.Count;
			}
			// The setter is empty, so assignments from the base class have no effect and the
			// getter always recomputes the state.
			protected set
			{ }
		}



		public UnityInputProvider( InputBinding[] bindings, InputActions actions, System.Nullable<int> joystickNumber, params Axis.Type[] triggers )
		{
			// The device must be stored before Remap, because Remap goes through
			// CreateButtonWithBinding and CreateAxisWithBinding, which pass joystickNumber into
			// each control.
			this.joystickNumber = joystickNumber;
			InputActions = actions;
			Remap( bindings );
		}



		public override bool UpdateInputProvider()
		{
			// The base update runs first. The mouse checks below are OR-ed into AnyInput, so they
			// can only raise what the base produced and never clear it.
			base.UpdateInputProvider();

			// Mouse movement and a left click count as activity only for the keyboard-and-mouse
			// provider; joystick providers rely on the base result alone.
			if( !joystickNumber.HasValue )
			{
				AnyInput |= UnityEngine.Input.GetAxis( mouseHorizontalAxisName ) != 0;
				AnyInput |= UnityEngine.Input.GetAxis( mouseVerticalAxisName ) != 0;
				AnyInput |= UnityEngine.Input.GetKeyDown( KeyCode.Mouse0 );
			}
			return AnyInput;
		}



		public override bool CheckForAnyButtonIncludingUnbound()
		{
			// A keyboard provider checks the scroll wheel and raw key codes; a joystick provider
			// checks only its own joystick's buttons. Bound and unbound inputs are treated alike
			// here.
			if( !joystickNumber.HasValue )
			{
				string mwAxisName = InputUtility.GetAxisName( Axis.Type.MouseScrollwheel );
				if( UnityEngine.Input.GetAxis( mwAxisName ) != 0 )
				{
					return true;
				}

				// The loop covers every KeyCode numbered below Joystick1Button0. In Unity's order
				// that takes in keyboard keys, all mouse buttons and the any-joystick button
				// codes. Left and right click are skipped, so plain clicking does not count, but
				// Mouse2 to Mouse6 do.
				for( KeyCode keyCode = KeyCode.None; keyCode < KeyCode.Joystick1Button0; keyCode++ )
				{
					if( UnityEngine.Input.GetKeyDown( keyCode ) && keyCode != KeyCode.Mouse0 && keyCode != KeyCode.Mouse1 )
					{
						return true;
					}
				}
			}
			else
			{
				// The + 1 makes JoystickButton19 inclusive, giving 20 buttons. Each generic code
				// is mapped to this provider's joystick before testing, so another pad's presses
				// are ignored.
				for( KeyCode keyCode = KeyCode.JoystickButton0; keyCode < KeyCode.JoystickButton19 + 1; keyCode++ )
				{
					KeyCode joystickKeyCode = InputUtility.ToSpecificJoystickKey( keyCode, joystickNumber.Value );
					if( UnityEngine.Input.GetKeyDown( joystickKeyCode ) )
					{
						return true;
					}
				}
			}
			// Also reached when nothing was pressed this frame, on either branch.
			return false;
		}



		/// <summary>
		/// Finds the first key pressed this frame, or else an allowed axis pushed past half way on any joystick, as a binding
		/// without its action. A key may go on to be double tapped; an axis may not.
		/// </summary>
		public static bool Poll( Axis.Type[] allowedAxes, bool allowMouseButtons, out InputBinding binding, out bool wasDoubleTap )
		{
			// The scan runs inclusively from Backspace to Joystick4Button19. Mouse buttons Mouse0
			// to Mouse6 are filtered out unless allowMouseButtons is set. Keys are tested before
			// any axis, so a key pressed in the same frame as an axis push wins.
			for( KeyCode keyCode = KeyCode.Backspace; keyCode <= KeyCode.Joystick4Button19; keyCode++ )
			{
				bool isMouseButton = keyCode >= KeyCode.Mouse0 && keyCode <= KeyCode.Mouse6;
				if( ( allowMouseButtons || !isMouseButton ) && UnityEngine.Input.GetKeyDown( keyCode ) )
				{
					// Joystick-specific codes are stored in their any-joystick form, so the
					// captured binding is not tied to the pad that produced it.
					binding = new InputBinding( null, InputUtility.ToAnyJoystickKey( keyCode ) );
					wasDoubleTap = true;
					return true;
				}
			}
			// Axes are sampled on joysticks 0 to 3, and for each joystick in the order of
			// allowedAxes; the first one past the threshold is taken. An empty allowedAxes skips
			// this phase entirely.
			for( int joystickNumber = 0; joystickNumber < 4; joystickNumber++ )
			{
				foreach( Axis.Type axisType in allowedAxes )
				{
					float value = UnityEngine.Input.GetAxis( InputUtility.GetAxisName( axisType, joystickNumber ) );
					// The threshold is strict. A reading of -0.8 passes and yields an inverted
					// binding, while exactly 0.5 or -0.5 does not pass.
					if( Mathf.Abs( value ) > 0.5f )
					{
						binding = new InputBinding( null, axisType, invert: value < 0 );
						wasDoubleTap = false;
						return true;
					}
				}
			}
			// On no input, callers get a default binding and false, and should test the return
			// value rather than the binding.
			binding = new InputBinding();
			wasDoubleTap = false;
			return false;
		}



		protected override IButton CreateButtonWithBinding( InputBinding binding, InputActionDescription description )
		{
			// An invalid binding yields an inert Button rather than null, so the action still has
			// a control to read.
			if( !binding.IsValid )
			{
				return new Button();
			}

			IButton newButton = null;

			KeyCode keyCode = KeyCode.None;
			// KeyCode is tried before Axis.Type, so an input string that parses as a key never
			// reaches the axis branches.
			if( EnumParseUtils<System.Enum>.TryParse( binding.input, out keyCode ) )
			{
				newButton = new Button( keyCode, joystickNumber );
			}
			else
			{
				Axis.Type axisType = Axis.Type.AxisX;
				if( EnumParseUtils<System.Enum>.TryParse( binding.input, out axisType ) )
				{
					if( axisType == Axis.Type.MouseScrollwheel )
					{
						// The scroll wheel becomes its own button type, with invert passed
						// through. GetDisplayInfoInternal shows invert as scroll down and the
						// plain binding as scroll up.
						newButton = new ScrollwheelButton( binding.invert );
					}
					else
					{
						// This calls back into CreateAxisWithBinding. That method only calls
						// CreateButtonWithBinding again for KeyCode inputs, and this input failed
						// the KeyCode parse, so the recursion stops after one level.
						IAxis axis = CreateAxisWithBinding( binding, description );
						if( axis != null )
						{
							// The axis counts as pressed past 0.1. The axis itself may already
							// carry a 0.5 deadzone when the action's input type is IButton.
							newButton = new ButtonFromAxis( axis, 0.1f );
						}
					}
				}
			}

			// The repeat wrapper goes on last, around whichever button was built. An input that
			// parsed as neither a key nor an axis leaves newButton null, so the method returns
			// null.
			if( description.repeat && newButton != null )
			{
				newButton = new ButtonRepeat( newButton );
			}

			return newButton;
		}



		protected override IAxis CreateAxisWithBinding( InputBinding binding, InputActionDescription description )
		{
			// As in CreateButtonWithBinding, an invalid binding yields an inert Axis rather than
			// null.
			if( !binding.IsValid )
			{
				return new Axis();
			}

			KeyCode key = KeyCode.None;
			if( EnumParseUtils<System.Enum>.TryParse( binding.input, out key ) )
			{
				// A key binding becomes a digital axis: the positive button comes from the binding
				// itself, and the negative one from its negativeInput. Both go through
				// CreateButtonWithBinding with the same description, so a repeat flag wraps both.
				var newButton = CreateButtonWithBinding( binding, description );
				if( newButton != null )
				{
					// Invert is forced off for the negative side, because its direction comes from
					// being the negative button.
					IButton negativeButton = CreateButtonWithBinding( new InputBinding( binding.action, binding.negativeInput, null, invert:false ), description );
					if( negativeButton == null )
					{
						// A null negative button comes from a negativeInput that parses as neither
						// key nor axis. It is replaced so the axis only ever moves the positive
						// way.
						negativeButton = new Button();
					}
					// Null leaves AxisFromButton's default smoothing in place; the noSmoothing
					// flag overrides it with 0.
					System.Nullable<float> noSmoothing = null;
					if( description.noSmoothing )
					{
						noSmoothing = 0;
					}

					// As with smoothing time, null keeps the AxisFromButton default, and only the
					// description flag forces true.
					System.Nullable<bool> ifSmoothingResetOnRelease = null;
					if( description.ifSmoothingNoSmoothingOnRelease )
					{
						ifSmoothingResetOnRelease = true;
					}

					return new AxisFromButton( newButton, negativeButton, smoothingTime:noSmoothing, ifSmoothingNoSmoothingOnRelease:ifSmoothingResetOnRelease );
				}
			}
			else
			{
				var invert = binding.invert;
				// Analog inputs read by a button-type action get a 0.5 deadzone; other actions
				// keep the Axis default, unless the trigger check below replaces it.
				float? deadzone = null;

				if( description.inputType == typeof( IButton ) )
				{
					deadzone = 0.5f;
				}

                Axis.Type type = Axis.Type.AxisX;
                if( EnumParseUtils<System.Enum>.TryParse( binding.input, out type ) )
                {
                    // The binding counts as a controller trigger when its input string equals the
                    // platform's own name for the left or right trigger, as given by the
                    // standard-to-platform mapping function.
                    bool isControllerTriggerType = false;
                    InputUtility.StandardJoystickKeyToPlatformKey keyMappingFunction = InputUtility.GetStandardKeyToPlatformKeyFunction();
                    object val;
                    bool handled;
                    keyMappingFunction( StandardJoystick.LeftTrigger, out val, out handled );
                    isControllerTriggerType |= val.ToString() == binding.input;
                    keyMappingFunction( StandardJoystick.RightTrigger, out val, out handled );
                    isControllerTriggerType |= val.ToString() == binding.input;

                    if( isControllerTriggerType )
                    {
                        // Triggers get a smaller 0.1 deadzone. On macOS they become a Trigger
                        // instead, which is built without any deadzone.
                        deadzone = 0.1f;
                        if( Application.platform.IsOSX() )
                        {
                            return new Trigger( type, joystickNumber, invert: invert );
                        }
                    }
                    return new Axis( type, joystickNumber, deadzone, invert: invert );
                }
                else
                {
                    // Input that is neither a KeyCode nor an Axis.Type is passed through as a raw
                    // axis name. It keeps the deadzone chosen above but has no joystick number.
                    return new Axis( binding.input, deadzone, invert: invert );
                }
			}

			// Reached only when a key binding yields a null positive button, which
			// CreateButtonWithBinding does not do for KeyCode inputs.
			return null;
		}



		public override BindingDisplayInfo GetDisplayInfo( InputBinding binding )
		{
			// The keyboard-and-mouse provider goes straight to this class's table. Joystick
			// providers defer to the base class, which decides whether and how to use the table
			// below.
			if( !joystickNumber.HasValue )
			{
				return GetDisplayInfoInternal( binding );
			}
			return base.GetDisplayInfo( binding );
		}

		protected override BindingDisplayInfo GetDisplayInfoInternal( InputBinding binding )
		{
			BindingDisplayInfo info;
			KeyCode keyCode = KeyCode.None;
			Axis.Type axisType = Axis.Type.AxisX;
			// The same KeyCode-first parse order as the factory methods, so a binding displays as
			// the same kind of input it controls.
			if( EnumParseUtils<System.Enum>.TryParse( binding.input, out keyCode ) )
			{
				switch( keyCode )
				{
					case KeyCode.None:
						// KeyCode.None marks an unbound action and shows localized unassigned text
						// on a square key cap.
						info = new BindingDisplayInfo( backgroundSpriteName: "icon_input_keyboard_background_square", overlayText: ScriptLocalization.Input.Unassigned );
						break;
					case KeyCode.Backspace:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", "icon_input_keyboard_backspace" );
						break;
					case KeyCode.Return:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", "icon_input_keyboard_enter" );
						break;
					case KeyCode.KeypadEnter:
						info = new BindingDisplayInfo( "icon_input_keyboard_enter_num" );
						break;
					case KeyCode.Space:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Space );
						break;
					case KeyCode.UpArrow:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", "icon_input_keyboard_arrowUp" );
						break;
					case KeyCode.DownArrow:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", "icon_input_keyboard_arrowDown" );
						break;
					case KeyCode.RightArrow:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", "icon_input_keyboard_arrowRight" );
						break;
					case KeyCode.LeftArrow:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", "icon_input_keyboard_arrowLeft" );
						break;
					case KeyCode.RightCommand:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.RightCommand );
						break;
					case KeyCode.LeftCommand:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.LeftCommand );
						break;
					case KeyCode.RightWindows:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.RightWindows );
						break;
					case KeyCode.LeftWindows:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.LeftWindows );
						break;
					case KeyCode.AltGr:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.AltGr );
						break;
					case KeyCode.Mouse0:
						info = new BindingDisplayInfo( "icon_input_mouse_click_left" );
						break;
					case KeyCode.Mouse1:
						info = new BindingDisplayInfo( "icon_input_mouse_click_right" );
						break;
					case KeyCode.Mouse2:
						info = new BindingDisplayInfo( "icon_input_mouse_click_middle" );
						break;
					case KeyCode.Mouse3:
						info = new BindingDisplayInfo( "icon_input_mouse_btn3" );
						break;
					case KeyCode.Mouse4:
						info = new BindingDisplayInfo( "icon_input_mouse_btn4" );
						break;
					case KeyCode.Mouse5:
						info = new BindingDisplayInfo( "icon_input_mouse_btn5" );
						break;
					case KeyCode.Mouse6:
						info = new BindingDisplayInfo( "icon_input_mouse_btn6" );
						break;
					case KeyCode.RightShift:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.RightShift );
						break;
					case KeyCode.LeftShift:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.LeftShift );
						break;
					case KeyCode.RightAlt:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.RightAlt );
						break;
					case KeyCode.LeftAlt:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.LeftAlt );
						break;
					case KeyCode.RightControl:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.RightControl );
						break;
					case KeyCode.LeftControl:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.LeftControl );
						break;
					case KeyCode.CapsLock:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.CapsLock );
						break;
					case KeyCode.Tab:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: ScriptLocalization.Input.Tab );
						break;
					case KeyCode.Escape:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: ScriptLocalization.Input.Escape );
						break;

					// Punctuation and digit keys show their literal symbol on a square key cap, so
					// those labels are not localized.
					case KeyCode.Exclaim:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "!" );
						break;
					case KeyCode.DoubleQuote:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "\"" );
						break;
					case KeyCode.Hash:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "#" );
						break;
					case KeyCode.Dollar:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "$" );
						break;
					case KeyCode.Ampersand:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "&" );
						break;
					case KeyCode.Quote:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "'" );
						break;
					case KeyCode.LeftParen:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "(" );
						break;
					case KeyCode.RightParen:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: ")" );
						break;
					case KeyCode.Asterisk:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "*" );
						break;
					case KeyCode.Plus:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "+" );
						break;
					case KeyCode.Comma:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "," );
						break;
					case KeyCode.Minus:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "-" );
						break;
					case KeyCode.Period:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "." );
						break;
					case KeyCode.Slash:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "/" );
						break;
					case KeyCode.Alpha0:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "0" );
						break;
					case KeyCode.Alpha1:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "1" );
						break;
					case KeyCode.Alpha2:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "2" );
						break;
					case KeyCode.Alpha3:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "3" );
						break;
					case KeyCode.Alpha4:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "4" );
						break;
					case KeyCode.Alpha5:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "5" );
						break;
					case KeyCode.Alpha6:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "6" );
						break;
					case KeyCode.Alpha7:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "7" );
						break;
					case KeyCode.Alpha8:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "8" );
						break;
					case KeyCode.Alpha9:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "9" );
						break;
					case KeyCode.Colon:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: ":" );
						break;
					case KeyCode.Semicolon:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: ";" );
						break;
					case KeyCode.Less:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "<" );
						break;
					case KeyCode.Equals:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "=" );
						break;
					case KeyCode.Greater:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: ">" );
						break;
					case KeyCode.Question:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "?" );
						break;
					case KeyCode.At:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "@" );
						break;
					case KeyCode.Backslash:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "\\" );
						break;
					case KeyCode.RightBracket:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "]" );
						break;
					case KeyCode.LeftBracket:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "[" );
						break;
					case KeyCode.Caret:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "^" );
						break;
					case KeyCode.Underscore:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "_" );
						break;
					case KeyCode.BackQuote:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: "`" );
						break;
					case KeyCode.Delete:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: ScriptLocalization.Input.Delete );
						break;
					case KeyCode.Keypad0:
						// Keypad keys combine the localized keypad word with the key's symbol on a
						// wide cap. For example, Keypad5 shows the keypad word followed by " 5".
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " 0" );
						break;
					case KeyCode.Keypad1:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " 1" );
						break;
					case KeyCode.Keypad2:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " 2" );
						break;
					case KeyCode.Keypad3:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " 3" );
						break;
					case KeyCode.Keypad4:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " 4" );
						break;
					case KeyCode.Keypad5:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " 5" );
						break;
					case KeyCode.Keypad6:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " 6" );
						break;
					case KeyCode.Keypad7:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " 7" );
						break;
					case KeyCode.Keypad8:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " 8" );
						break;
					case KeyCode.Keypad9:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " 9" );
						break;
					case KeyCode.KeypadPeriod:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " ." );
						break;
					case KeyCode.KeypadDivide:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " /" );
						break;
					case KeyCode.KeypadMultiply:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " *" );
						break;
					case KeyCode.KeypadMinus:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " -" );
						break;
					case KeyCode.KeypadPlus:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " +" );
						break;
					case KeyCode.KeypadEquals:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Keypad + " =" );
						break;
					case KeyCode.Pause:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Pause );
						break;
					case KeyCode.PageUp:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.PageUp );
						break;
					case KeyCode.PageDown:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.PageDown );
						break;
					case KeyCode.Print:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.PrintScreen );
						break;
					case KeyCode.ScrollLock:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.ScrollLock );
						break;
					case KeyCode.Insert:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: ScriptLocalization.Input.Insert );
						break;
					case KeyCode.Home:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.Home );
						break;
					case KeyCode.End:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: ScriptLocalization.Input.End );
						break;
					case KeyCode.Numlock:
						info = new BindingDisplayInfo( "icon_input_keyboard_background_rectangle", overlayText: ScriptLocalization.Input.NumLock );
						break;
					case KeyCode.Joystick1Button0:
						// Joystick 1 buttons have no background sprite, only localized text plus
						// the button index. Joysticks 2 to 4 fall through to the default case.
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 0" );
						break;
					case KeyCode.Joystick1Button1:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 1" );
						break;
					case KeyCode.Joystick1Button2:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 2" );
						break;
					case KeyCode.Joystick1Button3:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 3" );
						break;
					case KeyCode.Joystick1Button4:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 4" );
						break;
					case KeyCode.Joystick1Button5:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 5" );
						break;
					case KeyCode.Joystick1Button6:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 6" );
						break;
					case KeyCode.Joystick1Button7:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 7" );
						break;
					case KeyCode.Joystick1Button8:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 8" );
						break;
					case KeyCode.Joystick1Button9:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 9" );
						break;
					case KeyCode.Joystick1Button10:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 10" );
						break;
					case KeyCode.Joystick1Button11:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 11" );
						break;
					case KeyCode.Joystick1Button12:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 12" );
						break;
					case KeyCode.Joystick1Button13:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 13" );
						break;
					case KeyCode.Joystick1Button14:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 14" );
						break;
					case KeyCode.Joystick1Button15:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 15" );
						break;
					case KeyCode.Joystick1Button16:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 16" );
						break;
					case KeyCode.Joystick1Button17:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 17" );
						break;
					case KeyCode.Joystick1Button18:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 18" );
						break;
					case KeyCode.Joystick1Button19:
						info = new BindingDisplayInfo( null, overlayText: ScriptLocalization.Input.Joystick + " 19" );
						break;
					default:
						// Any KeyCode without its own case shows its enum name on a square cap.
						// For example, KeyCode.A shows "A" and KeyCode.F5 shows "F5".
						info = new BindingDisplayInfo( "icon_input_keyboard_background_square", overlayText: keyCode.ToString() );
						break;
				}
			}
			else if( EnumParseUtils<System.Enum>.TryParse( binding.input, out axisType ) )
			{
				switch( axisType )
				{
					case Axis.Type.MouseHorizontal:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.MouseHorizontal );
						break;
					case Axis.Type.MouseVertical:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.MouseVertical );
						break;
					case Axis.Type.MouseScrollwheel:
						// The wheel shows only an icon: the inverted binding shows scroll down and
						// the plain binding shows scroll up.
						if( binding.invert )
						{
							info = new BindingDisplayInfo( "icon_input_mouse_scroll_down" );
						}
						else
						{
							info = new BindingDisplayInfo( "icon_input_mouse_scroll_up" );
						}
						break;
					case Axis.Type.AxisX:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " X" );
						break;
					case Axis.Type.AxisY:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " Y" );
						break;
					case Axis.Type.Axis3:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 3" );
						break;
					case Axis.Type.Axis4:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 4" );
						break;
					case Axis.Type.Axis5:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 5" );
						break;
					case Axis.Type.Axis6:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 6" );
						break;
					case Axis.Type.Axis7:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 7" );
						break;
					case Axis.Type.Axis8:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 8" );
						break;
					case Axis.Type.Axis9:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 9" );
						break;
					case Axis.Type.Axis10:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 10" );
						break;
					case Axis.Type.Axis11:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 11" );
						break;
					case Axis.Type.Axis12:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 12" );
						break;
					case Axis.Type.Axis13:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 13" );
						break;
					case Axis.Type.Axis14:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 14" );
						break;
					case Axis.Type.Axis15:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 15" );
						break;
					case Axis.Type.Axis16:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 16" );
						break;
					case Axis.Type.Axis17:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 17" );
						break;
					case Axis.Type.Axis18:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 18" );
						break;
					case Axis.Type.Axis19:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 19" );
						break;
					case Axis.Type.Axis20:
						info = new BindingDisplayInfo( overlayText: ScriptLocalization.Input.Axis + " 20" );
						break;
					default:
						// Axes without their own case show their enum name, which still gets the
						// sign suffix below.
						info = new BindingDisplayInfo( overlayText: axisType.ToString() );
						break;
				}

				// A sign suffix marks the axis direction. For example, an inverted AxisY reads as
				// the localized axis word, then " Y -". The scroll wheel has no overlay text, so
				// it gets no suffix.
				if( !string.IsNullOrEmpty( info.overlayText ) )
				{
					info.overlayText += binding.invert ? " -" : " +";
				}
			}
			else
			{
				// Input that parses as neither a KeyCode nor an Axis.Type gets an empty display
				// info, which still carries the double-tap flag.
				info = new BindingDisplayInfo();
			}

			// The double-tap flag is copied after every branch, so key, axis and unknown bindings
			// all report it the same way.
			info.isDoubleTap = binding.doubleTap;
			return info;
		}
	}
}
