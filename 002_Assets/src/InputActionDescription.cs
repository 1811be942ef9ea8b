using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;

namespace BradaNo.Tools.Input {

    /**
     * Information about an Input Action that is known in the code.
     */
    public struct InputActionDescription {

        /* The type that the action is */
        public Type inputType;

        /* What the action is saved as */
        public string saveKey;

        /* A display name of the input action. e.g. "Jump" */
        public string displayName;

        /* 
         * Function to set the action. Action contains InputActions, and object is IAxis, IButton or Axis2D.
         * Must be a property that has a getter and setter. 
         */
        public Action<InputActions, object> Set;

        /*
         * Function to get the action from the InputActions class.
         */
        public Func<InputActions, object> Get;

        /*
         * If this Action shouldn't be smoothed when bound to an analog axis.
         */
        public bool noSmoothing;

        /*
         * The axis should only be positive.
         * This is never used on IButtons.
         */
        public bool positiveOnly;

        /*
         * Should the binding to InputMenuConfig auto repeat this setting when held?
         * Should only ever be set to true on the UpDown and LeftRight menu actions.
         */
        public bool repeat;

        /* 
         * Override for InputMenu auto repeat. Set to true on Menu axes.
         * This is useful for stick remapping, because the result of an Menu LeftRight
         * should result in zero instead of the (1,0,1) that would normally result.
         */
        public bool ifSmoothingNoSmoothingOnRelease;

        /**
         * Usage: 
         * 
         * public static readonly InputActionDescription PersonalDescription =
         *  new InputActionDescription("Personal", "Personal Display Name");
         */
        public InputActionDescription(string saveKey, string displayName, bool noSmoothing = false, bool positiveOnly = true, bool repeat = false, bool ifSmoothingNoSmoothingOnRelease = false) {
            this.saveKey = saveKey;
            this.displayName = displayName;
            this.noSmoothing = noSmoothing;
            this.positiveOnly = positiveOnly;
            this.repeat = repeat;
            this.ifSmoothingNoSmoothingOnRelease = ifSmoothingNoSmoothingOnRelease;

            // Frame 1 is the caller of this constructor, which is expected to be the static field
            // initializer of the InputActions subclass. The description must therefore be built
            // directly inside the class that declares the property, not through a helper.
            StackFrame callStack = new StackFrame(1);
            MethodBase mi = callStack.GetMethod();
            Type t = mi.DeclaringType;
            // saveKey must match a public property name on that class exactly, or construction
            // throws.
            PropertyInfo prop = t.GetProperty(saveKey);
            if (prop == null) {
                throw new MissingMemberException(string.Format("{0} does not contain a property {1}", t, saveKey));
            }
            inputType = prop.PropertyType;
            // Only these three types can be bound; any other property type throws here.
            if (inputType != typeof(IButton) && inputType != typeof(IAxis) && inputType != typeof(Axis2D)) {
                throw new NotSupportedException();
            }
            // The getter must be public. The setter may be non-public because GetSetMethod(true)
            // also returns private setters.
            MethodInfo getMethod = prop.GetGetMethod();
            MethodInfo setMethod = prop.GetSetMethod(true);
            // Get and Set call the property through reflection on the given instance, so one
            // description serves every InputActions object of that type.
            this.Get = (InputActions ga) => {
                return getMethod.Invoke(ga, null);
            };
            this.Set = (InputActions ga, object o) => {
                setMethod.Invoke(ga, new[] { o });
            };
        }
    }

    public abstract class InputActions {

        public abstract ReadOnlyCollection<InputActionDescription> Descriptions { get; }

        protected InputActions() {

        }

        protected static ReadOnlyCollection<InputActionDescription> GetDescriptions<T>() {
            // Only public static fields are scanned. Reflection does not guarantee declaration
            // order, so the result must not be relied on for display order.
            var fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static);
            var descriptions = new List<InputActionDescription>(fields.Length);

            for (int i = 0; i < fields.Length; i++) {
                // Public static fields of any other type are skipped.
                if (fields[i].FieldType != typeof(InputActionDescription)) {
                    continue;
                }
                // GetValue returns a boxed copy of the struct, so later changes to the returned
                // descriptions do not touch the static fields.
                descriptions.Add((InputActionDescription)fields[i].GetValue(null));
            }
            return descriptions.AsReadOnly();
        }
    }

    [Serializable]
    [System.Xml.Serialization.XmlType("Binding")]
    public struct InputBinding {
        [System.Xml.Serialization.XmlAttribute]
        public string action;
        [System.Xml.Serialization.XmlAttribute]
        public string input;

        /// <summary>
        /// With DefaultValue, XmlSerializer omits the attribute when the value equals the default,
        /// which keeps saved bindings short.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.DefaultValue(false)]
        public bool invert;
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.DefaultValue(false)]
        public bool doubleTap;

        [System.ComponentModel.DefaultValue(null)]
        [System.Xml.Serialization.XmlAttribute]
        public string negativeInput;
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.DefaultValue(false)]
        public bool negativeInvert;

        public InputBinding(string action, object input, object negativeInput = null, bool invert = false, bool negativeInvert = false, bool doubleTap = false) {
            this.action = action;
            // Inputs are stored as their ToString text. An enum such as KeyCode.Space is stored as
            // "Space".
            this.input = input != null ? input.ToString() : null;
            this.invert = invert;
            this.doubleTap = doubleTap;
            this.negativeInput = negativeInput != null ? negativeInput.ToString() : null;
            this.negativeInvert = negativeInvert;
        }

        /**
         * Check to see if the binding has an action set.
         */
        public bool IsValid {
            get {
                // Only the action is checked. A default InputBinding is invalid, and Remap relies
                // on that to create disabled objects.
                return !string.IsNullOrEmpty(action);
            }
        }

        /**
         * Checks if this uses the same input as other.
         */
        public bool IsSameInput(InputBinding other) {
            // Two bindings clash if the positive input, doubleTap and invert all match, or if both
            // have the same non-empty negative input with the same negativeInvert. Two null inputs
            // with equal flags also count as the same.
            return (input == other.input && doubleTap == other.doubleTap && invert == other.invert) ||
                (!string.IsNullOrEmpty(negativeInput) && !string.IsNullOrEmpty(other.negativeInput) && negativeInput == other.negativeInput && negativeInvert == other.negativeInvert);
        }

        public override string ToString() {
            // Example: "Action: Jump, Input: Space (Invert, DoubleTap), Down (Invert)". An empty
            // input leaves "Input:" with nothing after it.
            string output = string.Format("Action: {0}, Input:", action);
            if (!string.IsNullOrEmpty(input)) {
                output += " " + input;
                if (invert || doubleTap) {
                    output += " (";
                    if (invert) {
                        output += "Invert";
                        if (doubleTap) {
                            output += ", ";
                        }
                    }
                    if (doubleTap) {
                        output += "DoubleTap";
                    }
                    output += ")";
                }
            }
            if (!string.IsNullOrEmpty(negativeInput)) {
                output += ", " + negativeInput;
                if (negativeInvert) {
                    output += " (Invert)";
                }
            }
            return output;
        }
    }

    public struct BindingDisplayInfo {

        /* The sprite name from the input sprite atlas */
        public string backgroundSpriteName;
        /* The overlay sprite to render on top of the background */
        public string overlaySpriteName;
        /* Text to render on top of the background if no sprite exists */
        public string overlayText;

        /* If this key is bound to be double tapped */
        public bool isDoubleTap;

        public BindingDisplayInfo(string backgroundSpriteName = null, string overlaySpriteName = null, string overlayText = null, bool isDoubleTap = false) {
            this.backgroundSpriteName = backgroundSpriteName;
            this.overlaySpriteName = overlaySpriteName;
            this.overlayText = overlayText;
            this.isDoubleTap = isDoubleTap;
        }
    }
}
