/*
 * Lets outside code drive a button: Press, Release and PressAndRelease queue flags, and the next
 * UpdateButton publishes them and then clears the queue.
 */
namespace BradaNo.Tools.Input {
    public partial class ButtonWritable : IButton {
        public bool Pressed { get; private set; }
        public bool Released { get; private set; }
        public bool IsDown { get; private set; }

        private State queuedState;

        private struct State {
            public bool pressed;
            public bool released;
            public bool isDown;

            public void Reset() {
                pressed = false;
                released = false;
                isDown = false;
            }
        }

        public bool UpdateButton() {
            // Released is also raised on the update after one that reported Pressed, so a
            // PressAndRelease shows Released on two consecutive updates.
            this.Released = Pressed || queuedState.released;
            this.Pressed = queuedState.pressed;
            this.IsDown = queuedState.isDown;
            // Clearing the queue drops IsDown on the following update unless Press is called again
            // before it.
            queuedState.Reset();
            return Pressed;
        }

        public void Reset() {
            Pressed = false;
            Released = false;
            IsDown = false;
            queuedState.Reset();
        }

        public void Press() {
            queuedState.pressed = true;
            queuedState.isDown = true;
        }

        public void Release() {
            queuedState.released = true;
            queuedState.isDown = false;
        }

        public void PressAndRelease() {
            queuedState.pressed = true;
            queuedState.released = true;
            queuedState.isDown = false;
        }
    
        public InputBinding ToBinding() {
            return new InputBinding();
        }
    }
}
