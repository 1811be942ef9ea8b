/// <summary>
/// How a local player controls their rider. Saved by name in the player prefs.
/// </summary>
public enum ControlMethod
{
	MouseAndKeyboard,
	Joystick
}
