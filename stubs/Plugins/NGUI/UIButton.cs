// Stand-in for NGUI's UIButton: a button whose onClick delegates run when its object gets the OnClick message
// (as the game's GUIInteractable sends with SendMessage, or a host/test calls OnClick) while it is enabled.
using System.Collections.Generic;

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public void OnClick()
    {
        if (enabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}
