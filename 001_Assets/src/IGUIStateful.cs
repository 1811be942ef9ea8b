/// <summary>
/// Placed on children of a GUIInteractable that change their look with its state.
/// </summary>
public interface IGUIStateful
{
	void GoToState(GUIState state);
}
