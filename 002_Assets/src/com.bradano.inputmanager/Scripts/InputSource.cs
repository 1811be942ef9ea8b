namespace BradaNo.Tools.Input
{
    /// <summary>
    /// Where a player's input comes from. See InputUtility.GetProvider.
    /// </summary>
    public enum InputSource
    {
        None,
        MouseAndKeyboard,
        AllJoysticks,
        Joystick1,
        Joystick2,
        Joystick3,
        Joystick4,
        DualShock4,
        Writeable,
        AI,
        Bike
    }
}
