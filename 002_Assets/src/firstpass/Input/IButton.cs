namespace BradaNo.Tools.Input {
    /**
     * A button action. Pressed/Released are true on the update the state changed; IsDown while it is held.
     */
    public interface IButton {
        bool Pressed { get; }
        bool Released { get; }
        bool IsDown { get; }

        /* Read the input for this frame. Returns Pressed. */
        bool UpdateButton();
        void Reset();
        InputBinding ToBinding();
    }
}
