/// <summary>
/// The states a GUIInteractable passes on to its IGUIStateful children.
/// </summary>
public enum GUIState
{
	Normal,
	Highlighted,
	Pressed,
	Disabled
}
