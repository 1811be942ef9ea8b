/*
 * Builds a read-only grid listing every gameplay input action with its current keyboard binding.
 * Initialize creates one row per action, or a + and a - row for two-way actions, adds column
 * headers and filler rows, and subscribes RefreshDisplay to keyboard keybinding changes.
 * RefreshDisplay maps each row to its matching saved binding and hands the display info to the
 * row's list item.
 */
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Input;
using UnityEngine;

public class GUIReadonlyBindingDisplay : MonoBehaviour
{
	/// <summary>
	/// One grid row. Its binding is rebuilt on each refresh, and a displayName ending in + or -
	/// selects which half of a two-way binding the row shows.
	/// </summary>
	private class BindingData
	{
		public InputActionDescription description;
		public InputBinding binding;
		public GUIReadonlyBindingListItem listItem;

		public string displayName;
	}

	[SerializeField]
	private UIGrid grid;

	[SerializeField]
	private GameObject columnHeaderTemplate;

	[SerializeField]
	private GUIReadonlyBindingListItem listItemTemplate;




	private List<BindingData> bindingsToDisplay;




	/// <summary>
	/// Uses the templates themselves as the first header and the first row, and instantiates the
	/// rest under the template's parent.
	/// </summary>
	public void Initialize()
	{
		var actionDescriptions = DallaLia.GameplayInputActions.descriptions;

		bindingsToDisplay = new List<BindingData>(actionDescriptions.Count + 4);

		string columnHeaderTemplateName = columnHeaderTemplate.name;
		string listItemTemplateName = listItemTemplate.name;

		int count = 0;
		for (int i = 0; i < actionDescriptions.Count; i++)
		{
			InputActionDescription description = actionDescriptions[i];
			// 2D axes get no rows.
			if (description.inputType == typeof(Axis2D))
			{
				continue;
			}

			bool first = true;
			// The first pass adds the positive row, named with a trailing + unless the action is
			// positive-only. The second pass adds the - row, or is skipped for positive-only
			// actions.
			for (int a = 0; a < 2; a++)
			{
				BindingData binding = null;

				if (first)
				{
					first = false;
					binding = new BindingData();
					binding.displayName = description.positiveOnly ? description.displayName : description.displayName + " +";
				}
				else
				{
					if (description.positiveOnly)
					{
						continue;
					}

					binding = new BindingData();
					binding.displayName = description.displayName + " -";
				}

				binding.description = description;
				bindingsToDisplay.Add(binding);

				// Each grid line of maxPerLine children holds one header and then maxPerLine - 1
				// rows, so maxPerLine must be at least 2. With 5 per line, headers come before
				// rows 0, 4, 8 and so on.
				if (count % (grid.maxPerLine - 1) == 0)
				{
					if (count == 0)
					{
						//	First column header uses the existing game object
						columnHeaderTemplate.name = "00c " + columnHeaderTemplateName;
					}
					else
					{
						var columnHeader = Instantiate(columnHeaderTemplate);
						columnHeader.name = string.Format("{0:00}c {1}", count, columnHeaderTemplateName);
						columnHeader.transform.SetParent(listItemTemplate.transform.parent, false);
					}
				}

				binding.listItem = count == 0 ? listItemTemplate : Instantiate(listItemTemplate);
				binding.listItem.name = string.Format("{0:00}i {1}", count, listItemTemplateName);
				binding.listItem.transform.SetParent(listItemTemplate.transform.parent, false);

				count += 1;
			}
		}

		// Pads the last line with empty rows so the child count is a multiple of maxPerLine: 13
		// children with 5 per line need 2, and an exact multiple needs none. This relies on all
		// headers and rows sitting directly under the grid.
		int requiredDummies = grid.maxPerLine - grid.transform.childCount % grid.maxPerLine;
		if (grid.transform.childCount % grid.maxPerLine == 0)
		{
			requiredDummies = 0;
		}

		for (int i = 0; i < requiredDummies; i++)
		{
			// Filler rows are not added to bindingsToDisplay, so refreshes never touch them.
			var binding = new BindingData();
			binding.listItem = Instantiate(listItemTemplate);
			binding.listItem.name = string.Format("{0:00}f {1}", count, listItemTemplateName);
			binding.listItem.transform.SetParent(listItemTemplate.transform.parent, false);
			binding.listItem.RefreshDisplay(string.Empty, new BindingDisplayInfo());

			count += 1;
		}

		grid.Reposition();

		SavedDataManager.PlayerSettings.GameplayKeybindings_KeyboardChanged += RefreshDisplay;
		// Fills the rows at once from the current profile's keyboard bindings.
		RefreshDisplay(SavedDataManager.CurrentProfileSettings.GameplayKeybindings_Keyboard);
	}

	/// <summary>
	/// Reads display info from the keyboard provider whichever saved set supplied the bindings.
	/// </summary>
	private void RefreshDisplay(InputBinding[] bindings)
	{
		var data = GUIInputManager.KeyboardInput;
		var provider = data.provider;

		for (int i = 0; i < bindingsToDisplay.Count; i++)
		{
			// Cleared first so a row whose action has no binding in this array does not keep a
			// stale one.
			bindingsToDisplay[i].binding = default(InputBinding);
		}

		for (int i = 0; i < bindingsToDisplay.Count; i++)
		{
			BindingData displayBinding = bindingsToDisplay[i];

			if (displayBinding.binding.IsValid)
			{
				continue;
			}

			// There is no break: if several bindings share the action, the last one is shown.
			for (int j = 0; j < bindings.Length; j++)
			{
				InputBinding currentBinding = bindings[j];

				if (displayBinding.description.saveKey != currentBinding.action)
				{
					continue;
				}

				// A two-way action splits one saved binding: the + row takes input and invert, and
				// the - row takes negativeInput and negativeInvert.
				if (!displayBinding.description.positiveOnly)
				{
					if (displayBinding.displayName.EndsWith("+"))
					{
						displayBinding.binding = new InputBinding(currentBinding.action, currentBinding.input, null, currentBinding.invert);
					}

					if (displayBinding.displayName.EndsWith("-"))
					{
						displayBinding.binding = new InputBinding(currentBinding.action, currentBinding.negativeInput, null, currentBinding.negativeInvert);
					}
				}
				else
				{
					displayBinding.binding = currentBinding;
				}
			}

			string bindingName = displayBinding.displayName;
			// A row with no matching binding still asks the provider for display info of the
			// default binding.
			BindingDisplayInfo displayInfo = provider.GetDisplayInfo(displayBinding.binding);
			displayBinding.listItem.RefreshDisplay(bindingName, displayInfo);
		}
	}
}
