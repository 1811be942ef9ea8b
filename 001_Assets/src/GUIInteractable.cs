using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Placed on objects to indicate that they are interactable with the mouse, keyboard and controller.
/// </summary>
public class GUIInteractable : MonoBehaviour
{
	public enum Direction
	{
		Up,
		Down,
		Left,
		Right,
	}

	public bool startsSelected = false;
	public BoxCollider selectionCollider = null;

	[SerializeField] private GUIAnimator selectionHighlightP0 = null;
	[SerializeField] private GUIAnimator selectionHighlightP1 = null;
	[SerializeField] private GUIAnimator selectionHighlightP2 = null;
	[SerializeField] private GUIAnimator selectionHighlightP3 = null;

	[SerializeField] private bool isSelectable = true;
	[SerializeField] private bool isPressable = true;
	[SerializeField] private bool isClickable = true;

	public Action<bool, int> onSelect = null;
	public Action<bool, int> onPress = null;
	public Action<int> onClick = null;
	public Action<GUIInteractable, int> onClickWithReference = null;

	[NonSerialized] public IGUIStateful[] guiStatefulObjects = null;
	[NonSerialized] public UIButton[] nguiButtons = null;

	public struct PlayerState
	{
		// If false, will not allow interaction. Used to restrict interaction to only certain player devices.
		public bool isAllowed;
		// Selected if the GUIManager is focused on this interactive
		public bool isSelected;
		// Pressed if the player presses the A button while selected, or interacted with the mouse
		public bool isPressed;
		// The visual indication that the object is selected.
		public GUIAnimator selectionHighlight;
	}

	/// <summary>
	/// One slot per player index, five in all; an index outside 0 to 4 throws in every Allow*
	/// check.
	/// </summary>
	[NonSerialized] public PlayerState[] playerStates = new PlayerState[5];

	[NonSerialized] public List<GameObject> statefulObjects = new List<GameObject>();

	private bool isInteractive = true;

	public virtual void Initialize()
	{
		IsInitialized = true;
		// Players 1 to 3 fall back to player 0's highlight when theirs is null; slot 4 always uses
		// player 0's.
		playerStates[0].selectionHighlight = selectionHighlightP0 ?? selectionHighlightP0;
		playerStates[1].selectionHighlight = selectionHighlightP1 ?? selectionHighlightP0;
		playerStates[2].selectionHighlight = selectionHighlightP2 ?? selectionHighlightP0;
		playerStates[3].selectionHighlight = selectionHighlightP3 ?? selectionHighlightP0;
		playerStates[4].selectionHighlight = selectionHighlightP0 ?? selectionHighlightP0;

		// By default, everyone can use it.
		for (int c = 0; c < playerStates.Length; c++)
		{
			playerStates[c].isAllowed = true;
		}

		// NGUI uses the button scale, so we don't need absolutely everything to exist in the statefulObjects list
		nguiButtons = GetComponentsInChildren<UIButton>(true);
		for (int c = 0; c < nguiButtons.Length; c++)
		{
			GameObject statefulObject = nguiButtons[c].gameObject;
			// A child holding both a UIButton and a UIButtonScale, or one added to the list before
			// Initialize, is kept only once, so it gets each message once.
			if (!statefulObjects.Contains(statefulObject))
			{
				statefulObjects.Add(statefulObject);
			}
		}

		// Find all UIButtonScale components too, just in case they are used by another mouse event (such as onPress)
		var buttonScales = GetComponentsInChildren<UIButtonScale>(true);
		for (int c = 0; c < buttonScales.Length; c++)
		{
			GameObject statefulObject = buttonScales[c].gameObject;
			if (!statefulObjects.Contains(statefulObject))
			{
				statefulObjects.Add(statefulObject);
			}
		}

		guiStatefulObjects = GetComponentsInChildren<IGUIStateful>(true);

		// An inactive object is updated later by OnEnable. The arrays filled above must exist
		// before UpdateInteractiveState runs, hence the IsInitialized guards.
		if (isActiveAndEnabled)
		{
			UpdateInteractiveState();
		}
	}

	public bool IsInitialized { get; private set; }

	private void OnEnable()
	{
		if (IsInitialized)
		{
			UpdateInteractiveState();
		}
	}

	private void OnDisable()
	{
		// Skipped while the application quits, when other objects may already be torn down.
		if (IsInitialized && !RROverseer.IsApplicationQuitting)
		{
			UpdateInteractiveState();
		}
	}

	/// <summary>
	/// Gets whether this item allows the specified player to select it.
	/// </summary>
	public bool AllowSelection(int playerIndex)
	{
		return AllowInteraction && isSelectable && playerStates[playerIndex].isAllowed;
	}

	/// <summary>
	/// Gets whether this GUIInteractable allows selection.
	/// If false, it will stop being selected.
	/// </summary>
	public bool IsSelectable
	{
		get { return isSelectable; }
		set
		{
			if (value != isSelectable)
			{
				isSelectable = value;
				UpdateInteractiveState();
			}
		}
	}

	/// <summary>
	/// Gets whether this item allows the specified player to press on it.
	/// </summary>
	public bool AllowPress(int playerIndex)
	{
		return AllowInteraction && isPressable && playerStates[playerIndex].isAllowed;
	}

	/// <summary>
	/// Gets whether this GUIInteractable allows pressing.
	/// If false, it will stop being pressed.
	/// </summary>
	public bool IsPressable
	{
		get { return isPressable; }
		set
		{
			if (isPressable != value)
			{
				isPressable = value;
				UpdateInteractiveState();
			}
		}
	}

	/// <summary>
	/// Gets whether this item allows the specified player to click on it.
	/// </summary>
	public bool AllowClick(int playerIndex)
	{
		return AllowInteraction && isClickable && playerStates[playerIndex].isAllowed;
	}

	/// <summary>
	/// Gets whether this GUIInteractable allows clicking.
	/// If false, it can still be pressed.
	/// </summary>
	public bool IsClickable
	{
		get { return isClickable; }
		// Unlike the other setters, this refreshes state even when the value is unchanged.
		set
		{
			isClickable = value;
			UpdateInteractiveState();
		}
	}

	public Vector3 WorldCenter
	{
		get { return selectionCollider != null ? selectionCollider.bounds.center : transform.position; }
	}

	public bool AllowInteraction
	{
		// Goes false when the component is disabled, so OnDisable releases presses and drops
		// selections.
		get { return isInteractive && isActiveAndEnabled; }
	}

	/// <summary>
	/// Gets or sets whether this GUIInteractable is interactive. If false, it will not allow selection, pressing or clicking.
	/// </summary>
	public bool IsInteractive
	{
		get { return isInteractive; }

		set
		{
			if (value != isInteractive)
			{
				isInteractive = value;
				UpdateInteractiveState();
			}
		}
	}

	private void UpdateInteractiveState()
	{
		// On a server computer that is not the host, nothing here runs: buttons, presses,
		// selections and visual states are left untouched.
		if (OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.thisComputerIsServer && !OnlineMultiplayerController.Instance.serverComputerIsHost)
		{
			return;
		}
		for (int c = 0; c < nguiButtons.Length; c++)
		{
			nguiButtons[c].enabled = AllowInteraction;
		}

		// Visually release anything that we aren't allowed to click on anymore.
		for (int c = 0; c < playerStates.Length; c++)
		{
			if (playerStates[c].isPressed && !AllowPress(c))
			{
				// Releases without clicking, and runs before the deselect loop so the release can
				// settle on Highlighted before Select resets the state.
				Press(false, c, false);
			}
		}

		for (int c = 0; c < playerStates.Length; c++)
		{
			if (playerStates[c].isSelected && !AllowSelection(c))
			{
				Select(false, c);
			}
		}

		// Resets every stateful object to Normal or Disabled, replacing any Highlighted or Pressed
		// look.
		var state = (!IsSelectable && !IsPressable && !IsClickable) || !IsInteractive ? GUIState.Disabled : GUIState.Normal;
		for (int c = 0; c < guiStatefulObjects.Length; c++)
		{
			guiStatefulObjects[c].GoToState(state);
		}
		UpdateNGUIButtonState();
	}

	/// <summary>
	/// Sets the selection state. Returns true if the player is allowed to do that.
	/// </summary>
	public bool Select(bool isSelected, int playerIndex)
	{
		// Deselecting is never refused, even when selection is no longer allowed.
		if (!AllowSelection(playerIndex) && isSelected)
		{
			return false;
		}

		// Returns false on no change, so callbacks, messages and the select sound fire only on
		// real transitions.
		if (isSelected == playerStates[playerIndex].isSelected)
		{
			return false;
		}

		playerStates[playerIndex].isSelected = isSelected;
		GUIAnimator animator = playerStates[playerIndex].selectionHighlight;
		if (animator != null)
		{
			animator.GoToState(isSelected ? GUIAnimator.State.Show : GUIAnimator.State.Hide, true, !isActiveAndEnabled);
		}

		if (onSelect != null)
		{
			onSelect(isSelected, playerIndex);
		}

		for (int c = 0; c < statefulObjects.Count; c++)
		{
			// Objects without an OnSelect handler are skipped rather than raising an error.
			statefulObjects[c].SendMessage("OnSelect", isSelected, SendMessageOptions.DontRequireReceiver);
		}

		for (int c = 0; c < guiStatefulObjects.Length; c++)
		{
			// These objects are shared by all players, so the last player to change selection sets
			// their state.
			guiStatefulObjects[c].GoToState(isSelected ? GUIState.Highlighted : GUIState.Normal);
		}

		UpdateNGUIButtonState();

		if (isSelected)
		{
			GUIManager.PlayGUISound(GUIManager.OnSelectClip);
		}

		return true;
	}
	
	/// <summary>
	/// Returns true if the click operation was allowed.
	/// if doClickOnRelease is false, the user will need to press and release the button manually this way (similar to NGUI UIButton events)
	/// </summary>
	public bool Press(bool isPressed, int playerIndex, bool doClickOnRelease = true)
	{
		// Releasing is always treated as a permitted press, so a held button can always be let go.
		// If pressing is barred but clicking is allowed, only the pressed flag changes, with no
		// callbacks or visuals, and the release still clicks.
		bool allowPress = AllowPress(playerIndex) || !isPressed;
		if (!allowPress && !AllowClick(playerIndex))
		{
			return false;
		}

		if (isPressed == playerStates[playerIndex].isPressed)
		{
			return false;
		}

		playerStates[playerIndex].isPressed = isPressed;

		if (allowPress)
		{
			OnPress(isPressed, playerIndex);

			if (onPress != null)
			{
				onPress(isPressed, playerIndex);
			}

			// Inform MonoBehaviours that the interactable was pressed
			for (int c = 0; c < statefulObjects.Count; c++)
			{
				statefulObjects[c].SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
			}

			// Figure out the state we want
			GUIState targetState;
			if (isPressed)
			{
				targetState = GUIState.Pressed;
			}
			else if (playerStates[playerIndex].isSelected)
			{
				targetState = GUIState.Highlighted;
			}
			else
			{
				targetState = GUIState.Normal;
			}

			for (int c = 0; c < guiStatefulObjects.Length; c++)
			{
				guiStatefulObjects[c].GoToState(targetState);
			}

			UpdateNGUIButtonState();
		}

		// Clicks only on release; Click applies its own AllowClick check.
		if (doClickOnRelease)
		{
			if (!isPressed)
			{
				Click(playerIndex);
			}
		}

		return true;
	}

	protected virtual void OnPress(bool isPressed, int playerIndex)
	{
	}

	/// <summary>
	/// Returns true if the click operation was allowed.
	/// </summary>
	public bool Click(int playerIndex)
	{
		if (!AllowClick(playerIndex))
		{
			return false;
		}

		if (onClick != null)
		{
			onClick(playerIndex);
		}

		if (onClickWithReference != null)
		{
			onClickWithReference(this, playerIndex);
		}

		// Inform MonoBehaviours that the interactable was clicked.
		for (int c = 0; c < statefulObjects.Count; c++)
		{
			statefulObjects[c].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		UpdateNGUIButtonState();

		GUIManager.PlayGUISound(GUIManager.OnClickClip);

		return true;
	}

	public bool DragEnter(int playerIndex)
	{
		// All drag events are gated by the press permission, not the click permission.
		if (!AllowPress(playerIndex))
		{
			return false;
		}

		for (int c = 0; c < statefulObjects.Count; c++)
		{
			statefulObjects[c].SendMessage("OnDragOver", SendMessageOptions.DontRequireReceiver);
		}
		return true;
	}

	public bool DragOver(Vector2 totalDelta, int playerIndex)
	{
		if (!AllowPress(playerIndex))
		{
			return false;
		}
		for (int c = 0; c < statefulObjects.Count; c++)
		{
			statefulObjects[c].SendMessage("OnDrag", totalDelta, SendMessageOptions.DontRequireReceiver);
		}
		return true;
	}

	public bool Drag(Vector2 totalDelta, int playerIndex)
	{
		if (!AllowPress(playerIndex))
		{
			return false;
		}
		OnDrag(totalDelta, playerIndex);
		return true;
	}

	protected virtual void OnDrag(Vector2 totalDelta, int playerIndex)
	{
	}

	public bool DragExit(int playerIndex)
	{
		if (!AllowPress(playerIndex))
		{
			return false;
		}

		for (int c = 0; c < statefulObjects.Count; c++)
		{
			statefulObjects[c].SendMessage("OnDragOut", SendMessageOptions.DontRequireReceiver);
		}
		return true;
	}

	public bool Key(KeyCode key, int playerIndex)
	{
		// Subclasses handle keys in OnKey; the base returns false.
		return OnKey(key, playerIndex);
	}

	protected virtual bool OnKey(KeyCode key, int playerIndex)
	{
		return false;
	}

	private void UpdateNGUIButtonState()
	{
		// Unlike the state above, this ignores IsSelectable: a selectable-only item shows NGUI's
		// disabled look.
		if ((!IsPressable && !IsClickable) || !IsInteractive)
		{
			// Force NGUI to show the user that the interactive is disabled.
			for (int c = 0; c < nguiButtons.Length; c++)
			{
				nguiButtons[c].SetState(UIButtonColor.State.Disabled, false);
			}
		}
		else
		{
			for (int c = 0; c < nguiButtons.Length; c++)
			{
				nguiButtons[c].SetState(UIButtonColor.State.Normal, false);
			}
		}
	}
}
