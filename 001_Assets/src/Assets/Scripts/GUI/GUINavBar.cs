/*
 * Builds a row of navigation buttons and input hints from an array of ButtonData, laid out left to
 * right across a content widget. Show first recycles every pooled GUINavButton. For each visible
 * entry it then picks localized text, decides whether the entry is pressable or clickable, chooses
 * whose input bindings to show, takes a button from one of two pools and writes the updated data
 * back into the caller's array. RepositionButtons places the active buttons and runs again on each
 * display configuration change until Hide unsubscribes it. Hide only disables the buttons and
 * animates out; they go back to their pools on the next Show.
 */
using System;
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Input;
using UnityEngine;

public class GUINavBar : MonoBehaviour
{
	/// <summary>
	/// Show turns Cancel, Select and Toggle into hints that are neither pressable nor clickable,
	/// and the tab and next/previous values into clickable-only hints. Every other value becomes a
	/// pressable, clickable button. Each value also needs a case in Show's text switch, or Show
	/// logs an error.
	/// </summary>
	public enum NavType
	{
		Back,
		Continue,
		Retry,
		Done,
		Resume,
		Cancel_Instruction,
		Select_Instruction,
		Toggle_Instruction,
		TabLeft_Instruction,
		TabRight_Instruction,
		RestoreDefaults_Instruction,
		Next_Instruction,
		Previous_Instruction,
		Skip,
		Leave_Game,
	}

	/// <summary>
	/// Passed by value: Show sets isPressable, isClickable, inputSource and interactable on a copy
	/// and stores that copy back into the caller's array, so read those fields from the array after
	/// Show returns.
	/// </summary>
	public struct ButtonData
	{
		public NavType navType;
		public string inputAction;
		public InputSource inputSource;
		public bool isPressable;
		public bool isClickable;
		public bool shouldBeVisible;
		public BindingDisplayInfo bindingDisplayInfo;
		public GUIInteractable interactable;

		public Action<int> onClick;

		/// <summary>
		/// Defaults to keyboard and mouse, both interaction flags off and visible; Show overwrites
		/// the flags and the input source for every visible entry anyway.
		/// </summary>
		public ButtonData(NavType navType, string inputAction, Action<int> onClick)
		{
			this.navType = navType;
			this.inputAction = inputAction;
			this.onClick = onClick;

			inputSource = InputSource.MouseAndKeyboard;
			bindingDisplayInfo = new BindingDisplayInfo();
			isPressable = false;
			isClickable = false;
			shouldBeVisible = true;
			interactable = null;
		}
	}

	[SerializeField]
	private GUIAnimator guiAnimator;

	[SerializeField]
	private GUINavButton navButtonTemplate;

	[SerializeField]
	private GUINavButton navInstructionTemplate;

	[SerializeField]
	private UIStretch uiStretch;

	[SerializeField]
	private UIAnchor uiAnchor;

	[SerializeField]
	private UIWidget contentWidget;

	/// <summary>
	/// Gap before the first button and between neighbours, in the content widget's local units.
	/// </summary>
	[SerializeField]
	private float buttonSpacing = 40f;

	[SerializeField]
	private LocalizedString backText;

	[SerializeField]
	private LocalizedString continueText;

	[SerializeField]
	private LocalizedString retryText;

	[SerializeField]
	private LocalizedString resumeText;

	[SerializeField]
	private LocalizedString doneText;

	[SerializeField]
	private LocalizedString cancelText;

	[SerializeField]
	private LocalizedString selectText;

	[SerializeField]
	private LocalizedString toggleText;

	[SerializeField]
	private LocalizedString tabLeftText;

	[SerializeField]
	private LocalizedString tabRightText;

	[SerializeField]
	private LocalizedString restoreDefaultsText;

	[SerializeField]
	private LocalizedString nextText;

	[SerializeField]
	private LocalizedString previousText;

	[SerializeField]
	private LocalizedString skipText;

	[SerializeField]
	private LocalizedString leaveGameText;

	/// <summary>
	/// Set by the first Show, which creates both pools; until then Hide does nothing.
	/// </summary>
	[NonSerialized]
	private bool isInitialized;

	[NonSerialized]
	private GameObjectPool<GUINavButton> navButtonPool;

	[NonSerialized]
	private GameObjectPool<GUINavButton> navInstructionPool;




	/// <summary>
	/// Buttons placed by the latest Show, in display order; RepositionButtons lays them out in this
	/// order.
	/// </summary>
	[NonSerialized]
	private List<GUINavButton> activeNavButtons = new List<GUINavButton>(6);




	/// <summary>
	/// allowInputForPlayerIndices needs at least as many entries as each button's playerStates. All
	/// entries but the last index RRGameMode.Current.Players, and the last entry is handled
	/// separately.
	/// </summary>
	public void Show(ButtonData[] navButtons, bool[] allowInputForPlayerIndices)
	{
		if (!isInitialized)
		{
			isInitialized = true;

			navButtonPool = new GameObjectPool<GUINavButton>(navButtonTemplate, 5);
			navInstructionPool = new GameObjectPool<GUINavButton>(navInstructionTemplate, 5);
		}

		if (guiAnimator.CurrentState != GUIAnimator.State.Idle)
		{
			guiAnimator.GoToState(GUIAnimator.State.Show);
		}

		// Every button from an earlier Show goes back to its pool before new ones are taken.
		navButtonPool.RecycleAll();
		navInstructionPool.RecycleAll();
		activeNavButtons.Clear();

		for (int i = 0; i < navButtons.Length; i++)
		{
			ButtonData data = navButtons[i];

			// Hidden entries are skipped and left unchanged in the caller's array.
			if (!data.shouldBeVisible)
			{
				continue;
			}

			string text;

			switch (data.navType)
			{
				case NavType.Back:
					text = backText.Value;
					break;
				case NavType.Continue:
					text = continueText.Value;
					break;
				case NavType.Retry:
					text = retryText.Value;
					break;
				case NavType.Resume:
					text = resumeText.Value;
					break;
				case NavType.Done:
					text = doneText.Value;
					break;
				case NavType.Cancel_Instruction:
					text = cancelText.Value;
					break;
				case NavType.Select_Instruction:
					text = selectText.Value;
					break;
				case NavType.Toggle_Instruction:
					text = toggleText.Value;
					break;
				case NavType.TabLeft_Instruction:
					text = tabLeftText.Value;
					break;
				case NavType.TabRight_Instruction:
					text = tabRightText.Value;
					break;
				case NavType.RestoreDefaults_Instruction:
					text = restoreDefaultsText.Value;
					break;
				case NavType.Next_Instruction:
					text = nextText.Value;
					break;
				case NavType.Previous_Instruction:
					text = previousText.Value;
					break;
				case NavType.Skip:
					text = skipText.Value;
					break;
				case NavType.Leave_Game:
					text = leaveGameText.Value;
					break;
				default:
					// An unmapped value is logged and its error text becomes the label.
					string error = string.Format("Unimplemented {0}: {1}", data.navType.GetType(), data.navType);
					text = error;
					PDLogger.LogError(this, error);
					break;
			}

			switch (data.navType)
			{
				case NavType.Back:
				case NavType.Continue:
				case NavType.Retry:
				case NavType.Done:
				case NavType.Resume:
				case NavType.RestoreDefaults_Instruction:
				case NavType.Skip:
				case NavType.Leave_Game:
					data.isPressable = true;
					data.isClickable = true;
					break;
				case NavType.TabLeft_Instruction:
				case NavType.TabRight_Instruction:
				case NavType.Next_Instruction:
				case NavType.Previous_Instruction:
					data.isPressable = false;
					data.isClickable = true;
					break;
				default:
					data.isPressable = false;
					data.isClickable = false;
					break;
			}

			// Source choice, first match wins: online mode uses the stored online source.
			// Otherwise any allowed player on keyboard and mouse is used, then the current GUI
			// input if the last entry is allowed, then an allowed player's own source.
			bool inputFound = false;

			if (OnlineMultiplayerController.onlineModeOn)
			{
				data.inputSource = RROverseer.Instance.persistentOnlineData.playerInputSource;
				inputFound = true;
			}
			else
			{
				// Give priority to keyboard input
				for (int j = 0; j < allowInputForPlayerIndices.Length - 1; j++)
				{
					if (allowInputForPlayerIndices[j]
						&& RRGameMode.Current.Players[j].inputSource == InputSource.MouseAndKeyboard)
					{
						data.inputSource = InputSource.MouseAndKeyboard;
						inputFound = true;
					}
				}
			}

			if (!inputFound && allowInputForPlayerIndices.Last())
			{
				data.inputSource = GUIInputManager.CurrentInput.source;
				inputFound = true;
			}

			if (!inputFound)
			{
				// There is no break, so with several allowed players the highest index wins.
				for (int j = 0; j < allowInputForPlayerIndices.Length - 1; j++)
				{
					if (allowInputForPlayerIndices[j])
					{
						RRPlayer player = RRGameMode.Current.Players[j];
						data.inputSource = player.inputSource;

						inputFound = true;
					}
				}
			}

			if (!inputFound)
			{
				PDLogger.LogError(this, "Unable to choose which bindings to show in the nav bar");
			}

			// Only keyboard and mouse keep a pressable button; any other source falls back to an
			// instruction hint from the second pool.
			data.isPressable = data.isPressable && data.inputSource == InputSource.MouseAndKeyboard;

			GUINavButton navButton;

			if (data.isPressable)
			{
				navButton = navButtonPool.GetFree();
			}
			else
			{
				data.isPressable = false;
				navButton = navInstructionPool.GetFree();
			}

			// Matched by displayed text, so the fixed-action override applies to any entry whose
			// label equals the restore-defaults text.
			if (text == restoreDefaultsText.Value)
			{
				navButton.Show(text, ref data, true);
			}
			else
			{
				navButton.Show(text, ref data);
			}

			// Store the copy back; navButton.Show has set interactable on it through the ref.
			navButtons[i] = data;

			// Indexes the flag array by playerStates index, so a shorter flag array throws here.
			for (int j = 0; j < navButton.playerStates.Length; j++)
			{
				navButton.playerStates[j].isAllowed = allowInputForPlayerIndices[j];
			}

			activeNavButtons.Add(navButton);
		}

		RepositionButtons();

		// Keeps the layout in step with display changes until Hide removes the handler.
		DisplayUtility.DisplayConfigurationChanged += RepositionButtons;
	}

	public void Hide()
	{
		if (!isInitialized)
		{
			return;
		}

		DisplayUtility.DisplayConfigurationChanged -= RepositionButtons;

		for (int i = 0; i < activeNavButtons.Count; i++)
		{
			// Only the component is disabled; the objects stay active until the next Show recycles
			// them.
			activeNavButtons[i].enabled = false;
		}

		guiAnimator.GoToState(GUIAnimator.State.Hide);
	}

	private void RepositionButtons()
	{
		// Ensure the content is the correct size
		uiStretch.UpdateStretching();
		uiAnchor.UpdateAnchoring();

		// -0.5 * width is the content's left edge when its local origin is centred; for example,
		// width 1000 and spacing 40 start x at -460.
		Vector2 localAreaSize = contentWidget.localSize;
		float x = -0.5f * localAreaSize.x + buttonSpacing;

		for (int i = 0; i < activeNavButtons.Count; i++)
		{
			// Corner 0 of the bounds widget, in the button's own space, is the offset from the
			// button's origin to its left edge. It moves with the button, so the result does not
			// depend on earlier placement. For example, a corner at -60 with x = -460 gives a
			// local x of -400, and a width of 120 then advances x to -300.
			Vector3[] localCorners = activeNavButtons[i].boundsWidget.localCorners;
			Vector3 corner = localCorners[0];
			Vector3 worldPosition = activeNavButtons[i].boundsWidget.transform.TransformPoint(corner);
			Vector3 relativePosition = activeNavButtons[i].transform.InverseTransformPoint(worldPosition);

			float difference = x - relativePosition.x;
			x += activeNavButtons[i].boundsWidget.width + buttonSpacing;

			activeNavButtons[i].transform.localPosition = difference * Vector2.right;
		}
	}
}
