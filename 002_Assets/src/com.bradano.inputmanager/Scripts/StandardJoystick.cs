namespace BradaNo.Tools.Input
{
    /// <summary>
    /// The keys of the standard (Xbox 360) controller. InputUtility maps them to each platform's keys and axes.
    /// </summary>
    public enum StandardJoystick
    {
        A,
        B,
        X,
        Y,
        LeftShoulder,
        RightShoulder,
        LeftTrigger,
        RightTrigger,
        LeftAnalogX,
        LeftAnalogY,
        LeftAnalogClick,
        RightAnalogX,
        RightAnalogY,
        RightAnalogClick,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        Start,
        Back
    }
}
