/*
 * Converts between the ways joystick input is named: Unity input-manager axis names, Unity KeyCode
 * values for "any joystick" and for joysticks 1–4, and a platform-neutral StandardJoystick layout.
 * Axis names are built from a template, and joystick KeyCodes are moved between per-joystick
 * blocks by fixed block-width arithmetic. The provider factories choose an XInput-backed or
 * Unity-backed InputProvider from an InputSource, the running platform and a 0-based joystick
 * number, which ValidateJoystickNumber limits to 0–3. Standard-key conversion in both directions
 * goes through the single mapping method chosen by GetStandardKeyToPlatformKeyFunction, so
 * UseSecondaryLinuxMapping must be set before converting. The only shared mutable state is that
 * flag and the per-frame cache of connected joystick names.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BradaNo.Tools.Input.Unity;
using BradaNo.Tools.Input.XInput;
using BradaNo.Tools.Logging;
using UnityEngine;
using Axis = BradaNo.Tools.Input.Unity.Axis;

#endregion

namespace BradaNo.Tools.Input
{
    /// <summary>
    /// Stateless helpers apart from the joystick-name cache and the Linux mapping flag; every
    /// joystick number taken here is 0-based, and ValidateJoystickNumber enforces that on the paths
    /// that check.
    /// </summary>
    public static class InputUtility
    {
        /// <summary>
        /// Every StandardJoystick member, in Enum.GetValues order (sorted by underlying value).
        /// ConvertPlatformKeyToStandardKey searches in this order, so it decides which standard key
        /// wins when two share a platform key. The read-only wrapper stops callers from writing
        /// into the shared array.
        /// </summary>
        public static readonly ReadOnlyCollection<StandardJoystick> StandardJoystickValues =
            Array.AsReadOnly(
                (StandardJoystick[]) Enum.GetValues(typeof (StandardJoystick))
                );

        /// <summary>
        /// Slot {0} is the 1-based joystick number or empty for any joystick, and slot {1} is the
        /// axis suffix, e.g. "Joy2Axis5" or "JoyAxisX".
        /// </summary>
        private const string joystickNameTemplate = "Joy{0}Axis{1}";

        /// <summary>
        /// Filled lazily by ConnectedJoystickNames and replaced at most once per frame.
        /// </summary>
        private static ReadOnlyCollection<string> connectedJoystickNames;
        /// <summary>
        /// Time.frameCount at which connectedJoystickNames was last refreshed. It starts at 0.
        /// </summary>
        private static int lastJoystickNameUpdate;

        /// <summary>
        /// Gets the name corresponding to the axis of the joystick.
        /// </summary>
        /// <param name="axis">The axis to get the name of.</param>
        /// <param name="joystickNumber">The joystick whose axis will be retrieved, where 1 is the first joystick. Leave null to retrieve the 'any joystick' value.</param>
        /// <returns>The name of the corresponding axis joystick</returns>
        public static string GetAxisName(Axis.Type axis, int? joystickNumber = null)
        {
            // Null means the any-joystick name and skips validation. A number outside 0–3 logs an
            // error and yields an empty string instead of a name.
            if (joystickNumber != null && !ValidateJoystickNumber(joystickNumber.Value))
            {
                Debug.LogError("Invalid joystick number provided: " + joystickNumber + ". Valid range is 0-3.");
                return string.Empty;
            }

            string axisStr;

            // X and Y keep letter suffixes, and the three mouse axes return fixed names that
            // ignore joystickNumber entirely.
            switch (axis)
            {
                case Axis.Type.AxisX:
                    axisStr = "X";
                    break;
                case Axis.Type.AxisY:
                    axisStr = "Y";
                    break;
                case Axis.Type.MouseHorizontal:
                    return "Mouse Horizontal";
                case Axis.Type.MouseVertical:
                    return "Mouse Vertical";
                case Axis.Type.MouseScrollwheel:
                    return "Mouse Scrollwheel";
                default:
                    // Other numbered axes use the integer value of the Axis.Type member as the
                    // suffix, so the resulting name depends on the values that enum assigns.
                    axisStr = ((int) axis).ToString();
                    break;
            }

            string booStr = string.Empty;

            // The input is 0-based but the name is 1-based: AxisY with joystick 0 gives
            // "Joy1AxisY", while null leaves the slot empty and gives "JoyAxisY".
            if (joystickNumber != null)
                booStr = (joystickNumber.Value + 1).ToString();

            return string.Format(
                joystickNameTemplate, booStr, axisStr);
        }

        /// <summary>
        /// Converts the provided axis into the 'AnyJoystick' counterpart. For example, "Joy5Axis10" becomes "JoyAxis10".
        /// </summary>
        /// <param name="axisName">The name of the axis to convert to the AnyJoystick variant.</param>
        /// <returns></returns>
        public static string ToAnyJoystickAxis(string axisName)
        {
            // A name without "Axis" makes IndexOf return -1, and the Substring call below then
            // throws ArgumentOutOfRangeException.
            int axisIndex = axisName.IndexOf("Axis");
            // Keeps the first three characters and everything from "Axis" onward, dropping
            // whatever lies between. "Joy2Axis10" becomes "Joy" + "Axis10". This assumes the name
            // starts with a three-character prefix such as "Joy".
            return axisName.Substring(0, 3) + axisName.Substring(axisIndex, axisName.Length - axisIndex);
        }

        [Obsolete]
        public static Axis.Type? GetAxisType(string axisName)
        {
            Axis.Type axis = Axis.Type.AxisX;

            // Yields the parsed value when EnumParseUtils accepts the name, otherwise null. The
            // initial AxisX is only there to satisfy the out parameter.
            return EnumParseUtils<Enum>.TryParse(axisName, out axis) ? axis : (Axis.Type?) null;
        }

        /// <summary>
        /// Returns true if the provided keycode is a keycode for any joystick.
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public static bool IsAnyJoystickKey(KeyCode keyCode)
        {
            // Half-open range: JoystickButton0 up to, but not including, Joystick1Button0. That
            // covers only the any-joystick block, not the codes tied to one joystick.
            return keyCode >= KeyCode.JoystickButton0 &&
                   keyCode < KeyCode.Joystick1Button0;
        }

        /// <summary>
        /// Returns if the given keycode is a valid joystick-related keycode.
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public static bool IsJoystickKey(KeyCode keyCode)
        {
            // Inclusive range from the any-joystick block through joystick 4's last button. Codes
            // for higher-numbered joysticks fall outside it and are rejected.
            return keyCode >= KeyCode.JoystickButton0 &&
                   keyCode <= KeyCode.Joystick4Button19;
        }

        /// <summary>
        /// Converts an 'any joystick' keycode into a keycode for a specific joystick number.
        /// </summary>
        /// <param name="keyCode">The 'any joystick' keycode to convert</param>
        /// <param name="joystickNumber">The joystick number to convert the keycode to.</param>
        /// <returns>The joystick-specific keycode.</returns>
        public static KeyCode ToSpecificJoystickKey(KeyCode keyCode, int joystickNumber)
        {
            // Both guards return (KeyCode)0, which is KeyCode.None, after logging, so callers must
            // check for None rather than expect an exception.
            if (!ValidateJoystickNumber(joystickNumber))
            {
                Debug.LogError("Invalid joystick number provided: " + joystickNumber + ". Valid range is 0-3.");
                return (KeyCode) 0;
            }

            // Only any-joystick codes are accepted. A code already bound to a joystick would
            // otherwise be shifted again into the wrong block.
            if (!IsAnyJoystickKey(keyCode))
            {
                Debug.LogError("Invalid key provided: " + keyCode + ". Valid range is " + KeyCode.JoystickButton0 + "-" +
                               KeyCode.JoystickButton19 + ".");
                return (KeyCode) 0;
            }

            var original = (int) keyCode;
            var baseJoystickCode = (int) KeyCode.JoystickButton0;
            var upperLimit = (int) KeyCode.Joystick1Button0;

            // Unity places each joystick's button codes in equal contiguous blocks,
            // JoystickButton0 first, then Joystick1Button0 and so on, so upperLimit -
            // baseJoystickCode is one block's width. The +1 skips the any-joystick block: joystick
            // 0 adds one block (JoystickButton3 becomes Joystick1Button3), and joystick 2 adds
            // three blocks (Joystick3Button3).
            var extraOffset = (joystickNumber+1)*(upperLimit - baseJoystickCode);

            return (KeyCode) (original + extraOffset);
        }

        /// <summary>
        /// Converts a joystick-specific keycode into an 'any joystick' keycode.
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public static KeyCode ToAnyJoystickKey(KeyCode keyCode)
        {
            // Subtracts one block width per pass until the code falls below Joystick1Button0. For
            // example, Joystick3Button2 takes three passes to reach JoystickButton2. Codes outside
            // the joystick 1–4 range, including non-joystick keys and any-joystick codes, come
            // back unchanged.
            while (keyCode >= KeyCode.Joystick1Button0 && keyCode <= KeyCode.Joystick4Button19)
                keyCode = (KeyCode) ((int) keyCode - (KeyCode.Joystick1Button0 - KeyCode.JoystickButton0));

            return keyCode;
        }

        /// <summary>
        /// Validates the provided joystick number, which should range from 0 to 3.
        /// </summary>
        /// <param name="joystickNumber"></param>
        /// <returns></returns>
        public static bool ValidateJoystickNumber(int joystickNumber)
        {
            // Range 0–3 matches joysticks 1–4 in Unity's KeyCode and axis naming, and the four
            // Joystick InputSource cases.
            return joystickNumber >= 0 && joystickNumber <= 3;
        }

        /// <summary>
        /// Gets the read-only collection of all connected joystick names.
        /// </summary>
        public static ReadOnlyCollection<string> ConnectedJoystickNames
        {
            get
            {
                // Refreshes at most once per frame. The first read in a frame where frameCount
                // exceeds the stored value queries Unity, and later reads in that frame return the
                // same collection.
                if (Time.frameCount > lastJoystickNameUpdate)
                {
                    lastJoystickNameUpdate = Time.frameCount;
                    // Wraps the array returned by Unity, so the collection reflects what was
                    // connected at the time of the refresh and does not update within the frame.
                    connectedJoystickNames = Array.AsReadOnly(UnityEngine.Input.GetJoystickNames());
                }
                return connectedJoystickNames;
            }
        }

        #region Config Parsing Utilities

        [Obsolete]
        public static bool ParseConfigFloat(string s, ref float? result)
        {
            float val = 0f;
            // float.TryParse uses the current culture, so the accepted decimal separator depends
            // on the machine. On failure, result is left as it was and the error is logged.
            if (float.TryParse(s, out val))
            {
                result = val;
                return true;
            }

            // Only reached on a parse failure, so callers get both the false return and a log
            // entry.
            PDLogger.LogErrorFormat("Failed to parse float from string '{0}'", s);
            return false;
        }

        [Obsolete]
        public static bool ParseConfigBool(string s, ref bool? result)
        {
            // bool.TryParse accepts "true" or "false" in any letter case. As with the float
            // version, result is untouched on failure.
            bool val = false;
            if (bool.TryParse(s, out val))
            {
                result = val;
                return true;
            }

            PDLogger.LogErrorFormat("Failed to parse bool from string '{0}'", s);
            return false;
        }

        #endregion

        #region Mapping Utilities

        /// <summary>
        /// Gets the InputBinding associated with the provided action name.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="bindings"></param>
        /// <returns></returns>
        public static InputBinding FindBinding(string action, IList<InputBinding> bindings)
        {
            // A null or empty action, or one with no match, returns a freshly constructed
            // InputBinding rather than null, so callers must inspect its fields to tell a miss
            // from a hit.
            if (string.IsNullOrEmpty(action))
                return new InputBinding();

            // Linear scan with exact, case-sensitive comparison. The first binding with a matching
            // action wins when duplicates exist.
            for (var i = 0; i < bindings.Count; i++)
            {
                if (bindings[i].action == action)
                    return bindings[i];
            }

            return new InputBinding();
        }

        /// <summary>
        /// Gets an InputProvider which will read the mouse and keyboard axes.
        /// </summary>
        /// <param name="bindings"></param>
        /// <param name="actions"></param>
        /// <returns></returns>
        public static InputProvider GetKeyboardProvider(InputBinding[] bindings, InputActions actions)
        {
            // Passes a null joystick number, which is the same constructor call
            // GetJoystickProvider makes on non-Windows platforms when no joystick is given.
            return new UnityInputProvider(bindings, actions, null);
        }

        /// <summary>
        /// Gets an InputProvider which will read the axes for the provided joystick.
        /// </summary>
        /// <param name="bindings"></param>
        /// <param name="actions"></param>
        /// <returns></returns>
        public static InputProvider GetJoystickProvider(InputBinding[] bindings, InputActions actions,
            int? joystickNumber)
        {
            // An out-of-range number throws here, while GetAxisName and ToSpecificJoystickKey only
            // log. On Windows, a valid number selects the XInput provider for that controller
            // index.
            if (joystickNumber != null)
            {
                if (!ValidateJoystickNumber(joystickNumber.Value))
                    throw new ArgumentException("Invalid joystick number: " + joystickNumber);
                
                if (PlatformExtensions.IsWindows(Application.platform))
                    return new XInputProvider(bindings, actions, joystickNumber.Value);
            }
            else if (PlatformExtensions.IsWindows(Application.platform))
            {
                // XInput needs a concrete controller index, so on Windows a null number only logs
                // and then falls through to the Unity provider below.
                PDLogger.LogError("XInput does not support 'any controller' behaviour. You must specify a joystick number.");
            }

            // Unity Provider handles invalid windows config or any other platform
            return new UnityInputProvider(bindings, actions, joystickNumber);
        }

        /// <summary>
        /// Gets an InputProvider which will read the axes denoted by the provided InputSource.
        /// </summary>
        /// <param name="source">The desired source of the input.</param>
        /// <param name="bindings">The axes that the provider should try and read.</param>
        /// <param name="actions"></param>
        /// <returns></returns>
        public static InputProvider GetProvider(InputSource source, InputBinding[] bindings, InputActions actions)
        {
            // Maps each InputSource to a provider. Joystick1–Joystick4 become the 0-based numbers
            // 0–3.
            switch (source)
            {
                case InputSource.AllJoysticks:
                    return GetJoystickProvider(bindings, actions, null);
                case InputSource.Joystick1:
                    return GetJoystickProvider(bindings, actions, 0);
                case InputSource.Joystick2:
                    return GetJoystickProvider(bindings, actions, 1);
                case InputSource.Joystick3:
                    return GetJoystickProvider(bindings, actions, 2);
                case InputSource.Joystick4:
                    return GetJoystickProvider(bindings, actions, 3);
                case InputSource.MouseAndKeyboard:
                    return GetKeyboardProvider(bindings, actions);
                // Writeable and any unhandled source return null, the latter with a warning, so
                // callers must handle a null provider.
                case InputSource.Writeable:
                    return null;
                default:
                    PDLogger.LogWarningFormat("Unimplemented {0}: {1}", source.GetType(), source);
                    return null;
            }
        }

        #region Standard Joystick Mapping Utilities

        /// <summary>
        /// If true, a Secondary Linux mapping will be used instead: this matches the default OSX mapping.
        /// </summary>
        public static bool UseSecondaryLinuxMapping { get; set; }

        /// <summary>
        /// Gets the correct method which can convert a StandardJoystickKey,
        /// appropriate for the current running platform,
        /// to a corresponding platform joystick binding.
        /// </summary>
        /// <returns></returns>
        public static StandardJoystickKeyToPlatformKey GetStandardKeyToPlatformKeyFunction()
        {
            // Combining onto null with += yields a delegate wrapping exactly the single method
            // chosen below.
            StandardJoystickKeyToPlatformKey method = null;
            // Only the listed runtime platforms are matched. Anything else, including editor
            // platforms not named here, falls to the default Windows controller mapping.
            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                    method += Xbox360OSX;
                    break;
                // The warning is logged on every call, and both conversion methods call this once
                // per invocation.
                case RuntimePlatform.LinuxPlayer:
                    if (UseSecondaryLinuxMapping)
                    {
                        PDLogger.LogWarning("Secondary Linux Mapping used");
                        method += Xbox360LinuxSecondary;
                    }
                    else
                    {
                        PDLogger.LogWarning("Default Linux Mapping used");
                        method += Xbox360LinuxDefault;
                    }
                    break;
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsPlayer:
                    method += XInput;
                    break;
                // Xbox360Windows is only reached through this default branch; the Windows editor
                // and player use the XInput mapping instead.
                default:
                    PDLogger.LogWarningFormat(
                        "Unsupported platform. Defaulting to Windows Xbox 360 controller input configuration.\nPlatform: {0}",
                        Application.platform);
                    method += Xbox360Windows;
                    break;
            }
            return method;
        }

        /// <summary>
        /// Converts standard joystick keys (Xbox 360 controller) to the corresponding platform joystick keys.
        /// Only bindings which have valid standard joystick keys are modified: other bindings are left as is.
        /// </summary>
        /// <param name="bindings"></param>
        public static void ConvertStandardKeysToPlatformKeys(InputBinding[] bindings)
        {
            // The converter is resolved once per call, so changing UseSecondaryLinuxMapping takes
            // effect on the next call.
            var keyConverter = GetStandardKeyToPlatformKeyFunction();
            if (keyConverter == null) return;

            for (var i = 0; i < bindings.Length; i++)
            {
                object key;
                bool invert;
                StandardJoystick btn = StandardJoystick.A;
                // Bindings whose input text parses as a StandardJoystick name are rewritten;
                // anything else is left as it was. The array is modified in place, so a binding
                // converted once no longer holds a standard name.
                if (EnumParseUtils<Enum>.TryParse(bindings[i].input, out btn))
                {
                    keyConverter(btn, out key, out invert);
                    // The platform key is stored as its ToString() form. On Windows standalone
                    // Axis.Type.Axis9 becomes "Axis9" and KeyCode.JoystickButton0 becomes
                    // "JoystickButton0".
                    bindings[i].input = key.ToString();
                    // Toggles rather than sets the flag, so a binding that was already inverted
                    // becomes non-inverted. For example, LeftAnalogY on the Windows standalone
                    // mapping flips a false invert to true.
                    if (invert)
                        bindings[i].invert = !bindings[i].invert;
                }
                // The negative side is converted independently with its own invert flag. The btn
                // value from the positive side is overwritten here.
                if (EnumParseUtils<Enum>.TryParse(bindings[i].negativeInput, out btn))
                {
                    keyConverter(btn, out key, out invert);
                    bindings[i].negativeInput = key.ToString();
                    if (invert)
                        bindings[i].negativeInvert = !bindings[i].negativeInvert;
                }
            }
        }

        /// <summary>
        /// Converts a platform key (current-platform-dependent) into a standard key (Xbox 360 keys).
        /// </summary>
        /// <param name="binding">The binding which stores the platform key.</param>
        /// <param name="standardKey"></param>
        /// <returns></returns>
        public static bool ConvertPlatformKeyToStandardKey(ref InputBinding binding, ref StandardJoystick standardKey)
        {
            var keyConverter = GetStandardKeyToPlatformKeyFunction();
            if (keyConverter == null) return false;

            // Reverse lookup by brute force: every standard key is mapped forward and its string
            // form compared with binding.input.
            ReadOnlyCollection<StandardJoystick> standardKeys = StandardJoystickValues;
            for (var i = 0; i < standardKeys.Count; i++)
            {
                object key;
                bool invert;
                keyConverter(standardKeys[i], out key, out invert);
                // Only binding.input is matched; negativeInput is never examined. The first match
                // in StandardJoystickValues order wins, so where two keys share a platform key,
                // such as DPadUp and DPadDown both on Axis7 in Xbox360Windows, only the earlier
                // one is found.
                if (key.ToString() == binding.input)
                {
                    standardKey = standardKeys[i];
                    // Binding is passed by ref, so the toggled invert flag is visible to the
                    // caller. This undoes the toggle ConvertStandardKeysToPlatformKeys applied for
                    // the same key.
                    if (invert)
                        binding.invert = !binding.invert;
                    return true;
                }
            }

            // On no match, both standardKey and binding are left untouched.
            return false;
        }

        /// <summary>
        /// Maps standard keys to XInput buttons and axes for XInputProvider. The key is boxed as
        /// XInputButton.Type or XInputAxis.Type, and triggers become axes. No entry sets invert, so
        /// the flag stays false for every key.
        /// </summary>
        public static bool XInput(StandardJoystick standardKey, out object key, out bool invert)
        {
            key = null;
            invert = false;
            switch (standardKey)
            {
                case StandardJoystick.A:
                    key = XInputButton.Type.A;
                    break;
                case StandardJoystick.B:
                    key = XInputButton.Type.B;
                    break;
                case StandardJoystick.X:
                    key = XInputButton.Type.X;
                    break;
                case StandardJoystick.Y:
                    key = XInputButton.Type.Y;
                    break;
                case StandardJoystick.LeftTrigger:
                    key = XInputAxis.Type.LeftTrigger;
                    break;
                case StandardJoystick.LeftShoulder:
                    key = XInputButton.Type.LeftShoulder;
                    break;
                case StandardJoystick.RightTrigger:
                    key = XInputAxis.Type.RightTrigger;
                    break;
                case StandardJoystick.RightShoulder:
                    key = XInputButton.Type.RightShoulder;
                    break;
                case StandardJoystick.LeftAnalogX:
                    key = XInputAxis.Type.LeftThumbstickX;
                    break;
                case StandardJoystick.LeftAnalogY:
                    key = XInputAxis.Type.LeftThumbstickY;
                    break;
                case StandardJoystick.LeftAnalogClick:
                    key = XInputButton.Type.LeftStick;
                    break;
                case StandardJoystick.RightAnalogX:
                    key = XInputAxis.Type.RightThumbstickX;
                    break;
                case StandardJoystick.RightAnalogY:
                    key = XInputAxis.Type.RightThumbstickY;
                    break;
                case StandardJoystick.RightAnalogClick:
                    key = XInputButton.Type.RightStick;
                    break;
                case StandardJoystick.DPadUp:
                    key = XInputButton.Type.DPadUp;
                    break;
                case StandardJoystick.DPadDown:
                    key = XInputButton.Type.DPadDown;
                    break;
                case StandardJoystick.DPadLeft:
                    key = XInputButton.Type.DPadLeft;
                    break;
                case StandardJoystick.DPadRight:
                    key = XInputButton.Type.DPadRight;
                    break;
                case StandardJoystick.Start:
                    key = XInputButton.Type.Start;
                    break;
                case StandardJoystick.Back:
                    key = XInputButton.Type.Back;
                    break;
                default:
                    PDLogger.LogErrorFormat("Unimplemented {0}: {1}", key.GetType(), key);
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Tries to convert the provided standard joystick key to a key (binding or axis) on the Windows operating system.
        /// </summary>
        /// <param name="standardKey"></param>
        /// <param name="key"></param>
        /// <param name="invert"></param>
        /// <returns></returns>
        public static bool Xbox360Windows(StandardJoystick standardKey, out object key, out bool invert)
        {
            // Outputs are either Unity KeyCode values for buttons or Axis.Type values for analog
            // inputs. Callers only use the boxed key's ToString(), so both kinds end up as binding
            // strings.
            key = null;
            invert = false;
            switch (standardKey)
            {
                case StandardJoystick.A:
                    key = KeyCode.JoystickButton0;
                    break;
                case StandardJoystick.B:
                    key = KeyCode.JoystickButton1;
                    break;
                case StandardJoystick.X:
                    key = KeyCode.JoystickButton2;
                    break;
                case StandardJoystick.Y:
                    key = KeyCode.JoystickButton3;
                    break;
                case StandardJoystick.LeftTrigger:
                    key = Axis.Type.Axis9;
                    break;
                case StandardJoystick.LeftShoulder:
                    key = KeyCode.JoystickButton4;
                    break;
                case StandardJoystick.RightTrigger:
                    key = Axis.Type.Axis10;
                    break;
                case StandardJoystick.RightShoulder:
                    key = KeyCode.JoystickButton5;
                    break;
                case StandardJoystick.LeftAnalogX:
                    key = Axis.Type.AxisX;
                    break;
                case StandardJoystick.LeftAnalogY:
                    key = Axis.Type.AxisY;
                    // Both stick Y axes carry invert = true in this and every Unity-axis mapping
                    // below, so a binding converted from LeftAnalogY or RightAnalogY always has
                    // its invert flag toggled.
                    invert = true;
                    break;
                case StandardJoystick.LeftAnalogClick:
                    key = KeyCode.JoystickButton8;
                    break;
                case StandardJoystick.RightAnalogX:
                    key = Axis.Type.Axis4;
                    break;
                case StandardJoystick.RightAnalogY:
                    key = Axis.Type.Axis5;
                    invert = true;
                    break;
                case StandardJoystick.RightAnalogClick:
                    key = KeyCode.JoystickButton9;
                    break;
                // The D-pad is a pair of axes here: Up and Down read the same Axis7, with only
                // Down inverted, and Left and Right share Axis6, with Left inverted. Each
                // direction therefore reads the opposite half of its axis.
                case StandardJoystick.DPadUp:
                    key = Axis.Type.Axis7;
                    break;
                case StandardJoystick.DPadDown:
                    key = Axis.Type.Axis7;
                    invert = true;
                    break;
                case StandardJoystick.DPadLeft:
                    key = Axis.Type.Axis6;
                    invert = true;
                    break;
                case StandardJoystick.DPadRight:
                    key = Axis.Type.Axis6;
                    break;
                case StandardJoystick.Start:
                    key = KeyCode.JoystickButton7;
                    break;
                case StandardJoystick.Back:
                    key = KeyCode.JoystickButton6;
                    break;
                default:
                    PDLogger.LogErrorFormat("Unimplemented {0}: {1}", key.GetType(), key);
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Tries to convert the provided standard joystick key to a key (binding or axis) on the OSX OS.
        /// </summary>
        /// <param name="standardKey"></param>
        /// <param name="key"></param>
        /// <param name="invert"></param>
        /// <returns></returns>
        public static bool Xbox360OSX(StandardJoystick standardKey, out object key, out bool invert)
        {
            // Face buttons start at JoystickButton16 rather than 0, and the D-pad uses four
            // buttons instead of axes, so no D-pad entry here needs invert.
            key = null;
            invert = false;
            switch (standardKey)
            {
                case StandardJoystick.A:
                    key = KeyCode.JoystickButton16;
                    break;
                case StandardJoystick.B:
                    key = KeyCode.JoystickButton17;
                    break;
                case StandardJoystick.X:
                    key = KeyCode.JoystickButton18;
                    break;
                case StandardJoystick.Y:
                    key = KeyCode.JoystickButton19;
                    break;
                // The triggers map to axes 5 and 6, which differs from the Windows standalone
                // mapping where those axes read the right stick and D-pad.
                case StandardJoystick.LeftTrigger:
                    key = Axis.Type.Axis5;
                    break;
                case StandardJoystick.LeftShoulder:
                    key = KeyCode.JoystickButton13;
                    break;
                case StandardJoystick.RightTrigger:
                    key = Axis.Type.Axis6;
                    break;
                case StandardJoystick.RightShoulder:
                    key = KeyCode.JoystickButton14;
                    break;
                case StandardJoystick.LeftAnalogX:
                    key = Axis.Type.AxisX;
                    break;
                case StandardJoystick.LeftAnalogY:
                    key = Axis.Type.AxisY;
                    invert = true;
                    break;
                case StandardJoystick.LeftAnalogClick:
                    key = KeyCode.JoystickButton11;
                    break;
                case StandardJoystick.RightAnalogX:
                    key = Axis.Type.Axis3;
                    break;
                case StandardJoystick.RightAnalogY:
                    key = Axis.Type.Axis4;
                    invert = true;
                    break;
                case StandardJoystick.RightAnalogClick:
                    key = KeyCode.JoystickButton12;
                    break;
                case StandardJoystick.DPadUp:
                    key = KeyCode.JoystickButton5;
                    break;
                case StandardJoystick.DPadDown:
                    key = KeyCode.JoystickButton6;
                    break;
                case StandardJoystick.DPadLeft:
                    key = KeyCode.JoystickButton7;
                    break;
                case StandardJoystick.DPadRight:
                    key = KeyCode.JoystickButton8;
                    break;
                case StandardJoystick.Start:
                    key = KeyCode.JoystickButton9;
                    break;
                case StandardJoystick.Back:
                    key = KeyCode.JoystickButton10;
                    break;
                default:
                    PDLogger.LogErrorFormat("Unimplemented {0}: {1}", key.GetType(), key);
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Selected when UseSecondaryLinuxMapping is true. The triggers and D-pad are all KeyCode
        /// buttons, so only the stick Y axes are inverted.
        /// </summary>
        public static bool Xbox360LinuxSecondary(StandardJoystick standardKey, out object key, out bool invert)
        {
            key = null;
            invert = false;
            switch (standardKey)
            {
                case StandardJoystick.A:
                    key = KeyCode.JoystickButton0;
                    break;
                case StandardJoystick.B:
                    key = KeyCode.JoystickButton1;
                    break;
                case StandardJoystick.X:
                    key = KeyCode.JoystickButton2;
                    break;
                case StandardJoystick.Y:
                    key = KeyCode.JoystickButton3;
                    break;
                // Triggers are bound as buttons 6 and 7 here rather than as axes, so they yield
                // on/off input instead of an analog range.
                case StandardJoystick.LeftTrigger:
                    key = KeyCode.JoystickButton6;
                    break;
                case StandardJoystick.LeftShoulder:
                    key = KeyCode.JoystickButton4;
                    break;
                case StandardJoystick.RightTrigger:
                    key = KeyCode.JoystickButton7;
                    break;
                case StandardJoystick.RightShoulder:
                    key = KeyCode.JoystickButton5;
                    break;
                case StandardJoystick.LeftAnalogX:
                    key = Axis.Type.AxisX;
                    break;
                case StandardJoystick.LeftAnalogY:
                    key = Axis.Type.AxisY;
                    invert = true;
                    break;
                case StandardJoystick.LeftAnalogClick:
                    key = KeyCode.JoystickButton11;
                    break;
                case StandardJoystick.RightAnalogX:
                    key = Axis.Type.Axis3;
                    break;
                case StandardJoystick.RightAnalogY:
                    key = Axis.Type.Axis4;
                    invert = true;
                    break;
                case StandardJoystick.RightAnalogClick:
                    key = KeyCode.JoystickButton12;
                    break;
                case StandardJoystick.DPadUp:
                    key = KeyCode.JoystickButton15;
                    break;
                case StandardJoystick.DPadDown:
                    key = KeyCode.JoystickButton16;
                    break;
                case StandardJoystick.DPadLeft:
                    key = KeyCode.JoystickButton13;
                    break;
                case StandardJoystick.DPadRight:
                    key = KeyCode.JoystickButton14;
                    break;
                case StandardJoystick.Start:
                    key = KeyCode.JoystickButton9;
                    break;
                case StandardJoystick.Back:
                    key = KeyCode.JoystickButton8;
                    break;
                default:
                    PDLogger.LogErrorFormat("Unimplemented {0}: {1}", key.GetType(), key);
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Default Linux mapping: triggers on axes 3 and 6, right stick on axes 4 and 5, and the
        /// D-pad on axes 7 and 8.
        /// </summary>
        public static bool Xbox360LinuxDefault(StandardJoystick standardKey, out object key, out bool invert)
        {
            key = null;
            invert = false;
            switch (standardKey)
            {
                case StandardJoystick.A:
                    key = KeyCode.JoystickButton0;
                    break;
                case StandardJoystick.B:
                    key = KeyCode.JoystickButton1;
                    break;
                case StandardJoystick.X:
                    key = KeyCode.JoystickButton2;
                    break;
                case StandardJoystick.Y:
                    key = KeyCode.JoystickButton3;
                    break;
                case StandardJoystick.LeftTrigger:
                    key = Axis.Type.Axis3;
                    break;
                case StandardJoystick.LeftShoulder:
                    key = KeyCode.JoystickButton4;
                    break;
                case StandardJoystick.RightTrigger:
                    key = Axis.Type.Axis6;
                    break;
                case StandardJoystick.RightShoulder:
                    key = KeyCode.JoystickButton5;
                    break;
                case StandardJoystick.LeftAnalogX:
                    key = Axis.Type.AxisX;
                    break;
                case StandardJoystick.LeftAnalogY:
                    key = Axis.Type.AxisY;
                    invert = true;
                    break;
                case StandardJoystick.LeftAnalogClick:
                    key = KeyCode.JoystickButton9;
                    break;
                case StandardJoystick.RightAnalogX:
                    key = Axis.Type.Axis4;
                    break;
                case StandardJoystick.RightAnalogY:
                    key = Axis.Type.Axis5;
                    invert = true;
                    break;
                case StandardJoystick.RightAnalogClick:
                    key = KeyCode.JoystickButton10;
                    break;
                // The inversion is the reverse of the Windows standalone mapping: Up is the
                // inverted half of Axis8 and Down the plain half, while Left stays the inverted
                // half of Axis7.
                case StandardJoystick.DPadUp:
                    key = Axis.Type.Axis8;
                    invert = true;
                    break;
                case StandardJoystick.DPadDown:
                    key = Axis.Type.Axis8;
                    break;
                case StandardJoystick.DPadLeft:
                    key = Axis.Type.Axis7;
                    invert = true;
                    break;
                case StandardJoystick.DPadRight:
                    key = Axis.Type.Axis7;
                    break;
                case StandardJoystick.Start:
                    key = KeyCode.JoystickButton7;
                    break;
                case StandardJoystick.Back:
                    key = KeyCode.JoystickButton6;
                    break;
                default:
                    PDLogger.LogErrorFormat("Unimplemented {0}: {1}", key.GetType(), key);
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Method which can map a StandardJoystickButton to a platform joystick button or axis.
        /// </summary>
        /// <param name="standardKey">the standard button or axis to convert</param>
        /// <param name="key">the platform button or axis</param>
        /// <param name="invert">if true, the value should be inverted</param>
        /// <returns></returns>
        public delegate bool StandardJoystickKeyToPlatformKey(
            StandardJoystick standardKey, out object key, out bool invert);

        #endregion

        #endregion
    }
}
