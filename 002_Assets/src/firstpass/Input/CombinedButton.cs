/*
 * Merges several buttons into one that is pressed, released or down whenever any child is, and
 * updates every child on each call. The constructor turns a null or empty list into one
 * Unity.Button. It flattens nested CombinedButton children one level into the same child objects.
 */
using UnityEngine;

namespace BradaNo.Tools.Input {
    public partial class CombinedButton : IButton {
        public bool Pressed { get; private set; }
        public bool Released { get; private set; }
        public bool IsDown { get; private set; }

        private readonly IButton[] buttons;

        public CombinedButton(params IButton[] buttons) {
            if (buttons == null) {
                buttons = new Unity.Button[] { new Unity.Button() };
                Debug.LogWarning("Buttons array is null. No input will be received.");
            } else if (buttons.Length == 0) {
                buttons = new Unity.Button[] { new Unity.Button() };
                Debug.LogWarning("Buttons array is empty. No input will be received.");
            } else if (buttons.Length == 1 && !(buttons[0] is CombinedButton)) {
                Debug.LogWarning("Buttons only contains a single button. This is pointless.");
            }

            // Each nested CombinedButton was flattened when it was built, so one pass yields only
            // non-combined buttons; for example, (x, Combined(y, z)) becomes [x, y, z].
            int flattenedLength = 0;
            for(int i = 0; i < buttons.Length; i++) {
                CombinedButton combined = buttons[i] as CombinedButton;
                if (combined != null)
                {
                    flattenedLength += combined.buttons.Length;
                }
                else
                {
                    flattenedLength++;
                }
            }

            if (flattenedLength != buttons.Length) {
                int index = 0;
                IButton[] flattenedButtons = new IButton[flattenedLength];
                for (int i = 0; i < buttons.Length; i++) {
                    CombinedButton combined = buttons[i] as CombinedButton;
                    if (combined != null) {
                        for (int j = 0; j < combined.buttons.Length; j++) {
                            flattenedButtons[index++] = combined.buttons[j];
                        }
                    } else {
                        flattenedButtons[index++] = buttons[i];
                    }
                }
                buttons = flattenedButtons;
            }

            this.buttons = buttons;
        }

        public bool UpdateButton() {
            // Flags are cleared first and then ORed across the children, so no state carries over
            // from a previous call.
            Pressed = false;
            Released = false;
            IsDown = false;

            for (int i = 0; i < buttons.Length; i++) {
                // Every child is updated, even once Pressed is already true, so each child's own
                // press and release tracking stays current.
                buttons[i].UpdateButton();

                this.Pressed |= buttons[i].Pressed;
                this.Released |= buttons[i].Released;
                this.IsDown |= buttons[i].IsDown;
            }

            return Pressed;
        }

        public void Reset() {
            Pressed = false;
            Released = false;
            IsDown = false;
            for (int i = 0; i < buttons.Length; i++) {
                buttons[i].Reset();
            }
        }
    
        /// <summary>
        /// Only the first child's binding is reported.
        /// </summary>
        public InputBinding ToBinding() {
            return buttons[0].ToBinding();
        }
    }
}
