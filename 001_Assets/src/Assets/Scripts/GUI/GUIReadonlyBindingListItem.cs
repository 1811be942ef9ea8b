/*
 * Shows one row of the read-only binding grid: the name on its label and the binding info through
 * its GUIInputBindingDisplay.
 */
using BradaNo.Tools.Input;
using UnityEngine;

public class GUIReadonlyBindingListItem : MonoBehaviour
{
	[SerializeField]
	private GUIInputBindingDisplay bindingDisplay;

	[SerializeField]
	private UILabel label;




	public void RefreshDisplay(string bindingName, BindingDisplayInfo displayInfo)
	{
		label.text = bindingName;
		bindingDisplay.UpdateDisplay(displayInfo);
	}
}
