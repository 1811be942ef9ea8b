/*
 * Pooled entry of GUINavBar: Show sets the label, interaction flags, click handler and the input
 * action whose binding it displays, and Reset undoes this and deactivates the object. While shown,
 * it redraws the binding through its stored input source's provider whenever keyboard keybindings
 * change.
 */
using BradaNo.Tools;
using BradaNo.Tools.Input;
using UnityEngine;

public class GUINavButton : GUIInteractable, IResetable
{
	[SerializeField]
	private GUIAnimator guiAnimator;

	public UIWidget boundsWidget;

	[SerializeField]
	private UILabel label;

	[SerializeField]
	private UISprite backgroundSprite;

	[SerializeField]
	private GUIInputBindingDisplay bindingDisplay;




	private string originalName;
	private string inputAction;
	private InputSource inputSource;




	public void Show(string text, ref GUINavBar.ButtonData btnData, bool restoreDefaultsOverride = false)
	{
		// Kept from the first Show so later renames build on the template's name and not on an
		// earlier rename.
		if (originalName == null)
		{
			originalName = name;
		}

		name = btnData.isPressable
			? "Nav Button - " + btnData.navType
			: "Nav Instruction - " + btnData.navType;

		label.text = text;
		if (restoreDefaultsOverride)
		{
			inputAction = "SecondaryNegative";
		}
		else
		{
			inputAction = btnData.inputAction;
		}
		inputSource = btnData.inputSource;

		enabled = true;

		IsPressable = btnData.isPressable;
		IsClickable = btnData.isClickable;
		onClick = btnData.onClick;

		// Through the ref, the caller's ButtonData learns which interactable represents it.
		btnData.interactable = this;

		SavedDataManager.PlayerSettings.GUIKeybindings_KeyboardChanged += KeybindingsChangedHandler;
		// Draws the current binding at once; the handler ignores its argument.
		KeybindingsChangedHandler(null);

		gameObject.SetActive(true);

		// Forces anchors now so boundsWidget has its final size when GUINavBar positions the
		// button right after Show.
		backgroundSprite.ForceAnchorUpdate();
		boundsWidget.ForceAnchorUpdate();

		guiAnimator.GoToState(GUIAnimator.State.Show);
	}

	public void Hide()
	{
		Reset();
	}

	public void Reset()
	{
		if (!IsInitialized)
		{
			Initialize();
		}

		SavedDataManager.PlayerSettings.GUIKeybindings_KeyboardChanged -= KeybindingsChangedHandler;

		name = "Inactive " + originalName;
		onClick = null;
		guiAnimator.GoToState(GUIAnimator.State.Hide);

		gameObject.SetActive(false);
	}

	private void KeybindingsChangedHandler(InputBinding[] keybindings)
	{
		InputProvider provider = GUIInputManager.InputFromSource(inputSource).provider;
		BindingDisplayInfo newDisplayInfo = provider.GetDisplayInfo(inputAction);
		bindingDisplay.UpdateDisplay(newDisplayInfo);
	}
}
