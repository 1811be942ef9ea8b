namespace BradaNo.Tools.Input {
    /**
     * An axis action. Value is RawValue after invert, dead zone and sensitivity.
     */
    public interface IAxis {
        float RawValue { get; }
        float Value { get; set; }
        float LastValue { get; }
        float LastNonZeroValue { get; }
        float Sensitivity { get; }
        float DeadZone { get; }

        /* Read the input for this frame. Returns if the value is non-zero. */
        bool UpdateAxis();
        void Reset();
        InputBinding ToBinding();
    }
}
