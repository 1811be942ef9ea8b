/*
 * Lets a player view and rebind keyboard inputs for gameplay and menu actions, with the default
 * joystick input shown beside each. Keyboard bindings are loaded from the current profile settings
 * into per-action dictionaries, and steering is split into separate positive and negative rows.
 * Joystick dictionaries are built only from the default joystick bindings and are used only for
 * display. A row's callback feeds UpdateBinding, which strips the new input from conflicting
 * actions, writes the dictionaries back to the settings, reloads them and refreshes the rows in
 * place. Rows are rebuilt only when the shown dictionary changes by reference, and UpdateDisplay
 * relies on the rows matching the dictionary order from that build.
 */
using UnityEngine;
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Input;
using DallaLia;
using I2.Loc;
using BradaNo.Tools.Extensions;


public class RebindingMenu : GUIMenu
{
	/// <summary>
	/// Per-action binding state: the primary binding, an optional negative half, and any further
	/// inputs for the same action kept as secondary bindings. The negative half is set only for
	/// steering, after the split on load.
	/// </summary>
	class BindingData
	{
		public InputActionDescription description;
		public InputBinding binding;
		public InputBinding? negativeBinding;
		/// <summary>
		/// Cleared for gameplay actions whose input type is Axis2D. Such actions get no row but are
		/// still written out by SetSaveFromDictionaries.
		/// </summary>
		public bool allowRebinding = true;
		public List<InputBinding> secondaryBindings = new List<InputBinding>(3);


		public BindingData(InputActionDescription description)
		{
			this.description = description;
		}
	}


    [SerializeField] private GUIInteractable gameplayTabInteractable;
    [SerializeField] private GUIInteractable menusTabInteractable;
	[SerializeField] private GUIRebindingListItem listItemTemplate;
    [SerializeField] private GUIScrollView scrollView;

	private GameObjectPool<GUIRebindingListItem> listItemPool;

	/// <summary>
	/// Keyboard bindings keyed by action save key and rebuilt from settings by
	/// GetDictionariesFromSave. They are cleared and refilled in place, so the references held in
	/// displayedBindingSet and in row callbacks stay valid.
	/// </summary>
	private Dictionary<string,BindingData> gameplayBindingSet = new Dictionary<string,BindingData>(24);
	private Dictionary<string,BindingData> guiBindingSet = new Dictionary<string,BindingData>(8);
	/// <summary>
	/// Joystick bindings built from defaults only and looked up with the same keys as the matching
	/// keyboard set.
	/// </summary>
	private Dictionary<string,BindingData> joystickGameplayBindingSet = new Dictionary<string,BindingData>(24);
	private Dictionary<string,BindingData> joystickGUIBindingSet = new Dictionary<string,BindingData>(8);
	/// <summary>
	/// The set currently listed, compared by reference to choose between rebuilding rows and
	/// reusing them; null until the first Show.
	/// </summary>
	private Dictionary<string,BindingData> displayedBindingSet = null;
	/// <summary>
	/// List items in on-screen order; UpdateDisplay indexes into this list by row position.
	/// </summary>
	private List<GUIRebindingListItem> activeListItems = null;


	#region GUI Popup

	protected override void AttemptInitializeGUIPopup()
	{
		base.AttemptInitializeGUIPopup();


		gameplayTabInteractable.onClick = GameplayTabClicked;
		menusTabInteractable.onClick = MenusTabClicked;
		// Rows are taken from this pool and handed back with RecycleAll on each rebuild.
		listItemPool = new GameObjectPool<GUIRebindingListItem>(listItemTemplate, 27, 27);
		activeListItems = new List<GUIRebindingListItem>(27);

		ButtonLayoutChanged();
	}


	public void Show()
	{
		// Index 4 is used when no pausing player is found in the current game mode, and slot 4 is
		// always set in playersToShow below.
		int playerIndex = 4;

		var currentPauser = BradaNo.Tools.Manager<RROverseer>.Instance.PlayerWhoPaused;
		if(currentPauser != null && RRGameMode.Current != null)
		{
			int indexOfPauser = RRGameMode.Current.Players.IndexOf(currentPauser);
			if(indexOfPauser != -1)
				playerIndex = indexOfPauser;
		}


		// set the nav bar state
		for(int i = 0; i < navButtonData.Length; i++)
		{
			switch(navButtonData[i].navType)
			{
				case GUINavBar.NavType.Resume:
				{
					bool shouldBeVisible = GUIManager.CurrentGUIMode == GUIManager.GUIMode.Gameplay;
					navButtonData[i].shouldBeVisible = shouldBeVisible;
				} break;
				case GUINavBar.NavType.Select_Instruction:
				{
					// The hint is shown only when the resolved player's input source in the
					// current selection layer is mouse and keyboard.
					var selectionStates = GUIInputManager.CurrentSelectionLayer.playerStates;
					var inputSource = selectionStates[playerIndex].input.source;
					bool shouldBeVisible = inputSource == InputSource.MouseAndKeyboard;
					navButtonData[i].shouldBeVisible = shouldBeVisible;
				} break;
				default:
				{
					navButtonData[i].shouldBeVisible = true;
				} break;
			}
		}

		
		// Dictionaries are reloaded on every Show, because leaving through BackClicked leaves the
		// steering entry merged by SetSaveFromDictionaries.
		GetDictionariesFromSave();
		GetJoystickBindings();
		
		// The first Show opens the gameplay tab and later shows keep the last tab. Because the
		// dictionaries are refilled in place, the reference still matches, so the existing rows
		// are reused rather than rebuilt.
		if(displayedBindingSet == null)
			GameplayTabClicked(playerIndex);
		else
			ShowBindingList(displayedBindingSet);
		
		// Five slots, with slot 4 always shown alongside the resolved player's slot. When the
		// player index is 4, both writes hit the same slot.
		bool[] playersToShow = new bool[5];
		playersToShow[4] = true;
		playersToShow[playerIndex] = true;
		ShowInternal(null, playersToShow, false);
	}
    

	void ShowBindingList(Dictionary<string,BindingData> bindingSet)
	{
		// if our binding set is dirty, then we need to fully regenerate the displayed list.
		if(bindingSet != displayedBindingSet)
		{
			displayedBindingSet = bindingSet;
			activeListItems.Clear();
			listItemPool.RecycleAll();


			// generate list items
			int listIndex = 0;
			var keyBoardInput = GUIInputManager.KeyboardInput;
			var keyboardProvider = keyBoardInput.provider;

			InputProvider joystickProvider;
			Dictionary<string,BindingData> joystickBindingSet;
			// Joystick text comes from a provider built on the default joystick bindings of the
			// matching action group, paired with that group's joystick dictionary.
			if(displayedBindingSet == guiBindingSet)
			{
				joystickProvider = InputUtility.GetProvider(InputSource.Joystick1, GUIInputActions.DefaultJoystickBindings(), new GUIInputActions());
				joystickBindingSet = joystickGUIBindingSet;
			}
			else
			{
				joystickProvider = InputUtility.GetProvider(InputSource.Joystick1, GameplayInputActions.DefaultJoystickBindings(), new GameplayInputActions());
				joystickBindingSet = joystickGameplayBindingSet;
			}


			foreach(var entry in bindingSet)
			{
				var bindingData = entry.Value;

				// can't rebind this action? skip it.
				if(!bindingData.allowRebinding) continue;


				// Throws KeyNotFoundException if the joystick set lacks this key. Both sets are
				// filled from the same description list, so their keys line up.
				var joystickData = joystickBindingSet[entry.Key];


				// only the first row starts selected
				bool startsSelected = listIndex == 0;

				// if this row is in the gameplay tab
				bool isOpenedInGameplayTab = displayedBindingSet != guiBindingSet;

				// can a binding be a double tap?
				bool allowDoubleTap = displayedBindingSet != guiBindingSet;


				string bindingName = bindingData.description.displayName;
				// An action with a negative half gets two rows: this one suffixed " +" for the
				// positive binding, and a second one suffixed " -".
				if(bindingData.negativeBinding != null) bindingName += " +";




				var displayInfo = keyboardProvider.GetDisplayInfo(bindingData.binding);
				var joystickDisplayInfo = joystickProvider.GetDisplayInfo(joystickData.binding);


				string bindingKey = entry.Key;
				var listItem = listItemPool.GetFree();
				// The object name gets a two-digit row prefix, so row 3 for an action shown as X
				// is named "03 - X".
				listItem.name = string.Format("{0:D2} - {1}", listIndex, bindingName);
				// The callback captures the key and this dictionary, so a rebind always targets
				// the set that was on screen when the row was built. The false argument selects
				// the positive slot.
				listItem.Initialize(bindingName, displayInfo, joystickDisplayInfo, false, startsSelected, isOpenedInGameplayTab, allowDoubleTap, (InputBinding newBinding) =>
				{
					UpdateBinding(bindingKey, newBinding, false, bindingSet);
				});
				listIndex++;
				activeListItems.Add(listItem);


				if(bindingData.negativeBinding != null)
				{
					bindingName = bindingData.description.displayName + " -";
					// The negative row shows its own keyboard input but reuses the positive row's
					// joystick text, since only the positive joystick binding is looked up.
					displayInfo = keyboardProvider.GetDisplayInfo(bindingData.negativeBinding.Value);


					listItem = listItemPool.GetFree();
					listItem.name = string.Format("{0:D2} - {1}", listIndex, bindingName);
					// The negative row never starts selected, and it passes true so UpdateBinding
					// writes into negativeBinding.
					listItem.Initialize(bindingName, displayInfo, joystickDisplayInfo, false, false, isOpenedInGameplayTab, allowDoubleTap, (InputBinding newBinding) =>
						{
							UpdateBinding(bindingKey, newBinding, true, bindingSet);
						});
					listIndex++;
					activeListItems.Add(listItem);
				}
			}
		}


		// Reached on both the rebuild path and the reuse path.
		scrollView.Initialize();


		// check if our selected list items are encapsulated in the scroll view, to verify that they are not inappropriately selected.
		var selectionLayer = GUIInputManager.CurrentSelectionLayer;
		for(int i = 0; i < selectionLayer.playerStates.Length; i++)
		{
			var selectionState = selectionLayer.playerStates[i];
			if(selectionState == null)
				continue;

			if(selectionState.selected != null && selectionState.selected.transform.IsChildOf(scrollView.transform))
			{
				selectionState.selected = null;
			}
			
			if(selectionState.lastSelected != null && selectionState.lastSelected.transform.IsChildOf(scrollView.transform))
			{
				selectionState.lastSelected = null;
			}
		}

		GUIInputManager.RefreshSelection();
	}


	/// <summary>
	/// Refreshes row text in place without touching the pool. It walks the dictionary with the same
	/// skip and negative-row rules as ShowBindingList, so row i here must be the i-th row built
	/// there. A change in row count, such as steering losing its negative half, would shift every
	/// later row.
	/// </summary>
	void UpdateDisplay()
	{
		int listIndex = 0;
		var keyBoardInput = GUIInputManager.KeyboardInput;
		var keyboardProvider = keyBoardInput.provider;

		InputProvider joystickProvider;
		Dictionary<string,BindingData> joystickBindingSet;
		if(displayedBindingSet == guiBindingSet)
		{
			joystickProvider = InputUtility.GetProvider(InputSource.Joystick1, GUIInputActions.DefaultJoystickBindings(), new GUIInputActions());
			joystickBindingSet = joystickGUIBindingSet;
		}
		else
		{
			joystickProvider = InputUtility.GetProvider(InputSource.Joystick1, GameplayInputActions.DefaultJoystickBindings(), new GameplayInputActions());
			joystickBindingSet = joystickGameplayBindingSet;
		}


		foreach(var entry in displayedBindingSet)
		{
			var bindingData = entry.Value;
			// can't rebind this action? skip it.
			if(!bindingData.allowRebinding) continue;


			var joystickData = joystickBindingSet[entry.Key];
			var displayInfo = keyboardProvider.GetDisplayInfo(bindingData.binding);
			var joystickDisplayInfo = joystickProvider.GetDisplayInfo(joystickData.binding);
			activeListItems[listIndex].UpdateDisplay(displayInfo, joystickDisplayInfo);
			listIndex++;


			if(bindingData.negativeBinding != null)
			{
				displayInfo = keyboardProvider.GetDisplayInfo(bindingData.negativeBinding.Value);
				activeListItems[listIndex].UpdateDisplay(displayInfo, joystickDisplayInfo);
				listIndex++;
			}
		}
	}
	

	void UpdateBinding(string modifiedAction, InputBinding newBinding, bool isNegative, Dictionary<string,BindingData> bindingDict)
	{
		// AttackLeft and Fire form a pair that may share an input. When both the modified action
		// and the scanned action are in this pair, conflict removal is skipped for that action.
		string[] flipFlopActionSaveKeys = new string[] {GameplayInputActions.AttackLeftDesc.saveKey, GameplayInputActions.FireDesc.saveKey};

		// InputBinding is a struct, so this sets the action on the local copy, which is then
		// stored and saved under the modified action.
		newBinding.action = modifiedAction;
		var keyBindings = new List<string>(bindingDict.Keys);
		for(int i = 0; i < keyBindings.Count; i++)
		{
			string action = keyBindings[i];
			// Example: binding key K to action A while action B holds K as its primary clears B's
			// primary to default, and a secondary K on B is removed. A's own secondaries equal to
			// K are removed too, while A's primary is replaced after the loop.
			bool isOnInvertablePair = flipFlopActionSaveKeys.Contains(modifiedAction) && flipFlopActionSaveKeys.Contains(action);
			if(!isOnInvertablePair)
			{
				var bindingData = bindingDict[action];
				
				for(int j = bindingData.secondaryBindings.Count - 1; j >= 0; j--)
				{
					if(bindingData.secondaryBindings[j].IsSameInput(newBinding))
					{
						bindingData.secondaryBindings.RemoveAt(j);
					}
				}

				if(bindingData.negativeBinding != null)
				{
					if(bindingData.negativeBinding.Value.IsSameInput(newBinding))
					{
						// Clearing stores a default binding rather than null, so the action keeps
						// its negative row.
						bindingData.negativeBinding = default(InputBinding);
					}
				}

				// The modified action's own primary is skipped because it is overwritten right
				// after the loop.
				if(action != modifiedAction && bindingData.binding.IsSameInput(newBinding))
				{
					bindingData.binding = default(InputBinding);
				}
			}
		}

		if(isNegative)
		{
			bindingDict[modifiedAction].negativeBinding = newBinding;
		}
		else
		{
			bindingDict[modifiedAction].binding = newBinding;
		}

		// Save, then reload. The save merges steering into one binding and nulls its negative
		// half, and the reload splits it again, so UpdateDisplay sees the same rows. Cleared
		// default bindings are written too, and entries whose action is null or empty are skipped
		// on reload.
		SetSaveFromDictionaries();
		GetDictionariesFromSave();

		UpdateDisplay();
	}
    
	/// <summary>
	/// Builds the joystick dictionaries from the default joystick bindings, not the profile, using
	/// the same primary-then-secondary rule and steering split as GetDictionariesFromSave. The GUI
	/// joystick set keeps allowRebinding at its default of true.
	/// </summary>
	void GetJoystickBindings()
	{
		joystickGameplayBindingSet.Clear();
		var gameplayInputDescriptions = GameplayInputActions.descriptions;
		for(int i = 0; i < gameplayInputDescriptions.Count; i++)
		{
			var bindingData = new BindingData(gameplayInputDescriptions[i]);
			bindingData.allowRebinding = gameplayInputDescriptions[i].inputType != typeof(Axis2D);
			joystickGameplayBindingSet[gameplayInputDescriptions[i].saveKey] = bindingData;
		}

		var joystickGameplaySaveData = GameplayInputActions.DefaultJoystickBindings();
		for(int i = 0; i < joystickGameplaySaveData.Length; i++)
		{
			string action = joystickGameplaySaveData[i].action;
			if(string.IsNullOrEmpty(action))
				continue;

			if(joystickGameplayBindingSet.ContainsKey(action))
			{
				var data = joystickGameplayBindingSet[action];
				if(!data.binding.IsValid)
				{
					joystickGameplayBindingSet[action].binding = joystickGameplaySaveData[i];
				}
				else
				{
					joystickGameplayBindingSet[action].secondaryBindings.Add(joystickGameplaySaveData[i]);
				}
			}
		}


		var steeringDesc = GameplayInputActions.SteeringDesc;
		string steeringKey = steeringDesc.saveKey;
		if(joystickGameplayBindingSet.ContainsKey(steeringKey))
		{
			var data = joystickGameplayBindingSet[steeringKey];
			var binding = data.binding;
			var negativeBinding = new InputBinding(binding.action, binding.negativeInput, null, binding.negativeInvert, false);
			data.negativeBinding = negativeBinding;
			var positiveBinding = new InputBinding(binding.action, binding.input, null, binding.invert, false);
			data.binding = positiveBinding;
		}


		joystickGUIBindingSet.Clear();
		var guiInputDescriptions = GUIInputActions.descriptions;
		for(int i = 0; i < guiInputDescriptions.Count; i++)
		{
			joystickGUIBindingSet[guiInputDescriptions[i].saveKey] = new BindingData(guiInputDescriptions[i]);
		}

		var joystickGUISaveData = GUIInputActions.DefaultJoystickBindings();
		for(int i = 0; i < joystickGUISaveData.Length; i++)
		{
			string action = joystickGUISaveData[i].action;
			if(string.IsNullOrEmpty(action))
				continue;

			if(joystickGUIBindingSet.ContainsKey(action))
			{
				var data = joystickGUIBindingSet[action];
				if(!data.binding.IsValid)
				{
					joystickGUIBindingSet[action].binding = joystickGUISaveData[i];
				}
				else
				{
					joystickGUIBindingSet[action].secondaryBindings.Add(joystickGUISaveData[i]);
				}
			}
		}
	}


	/// <summary>
	/// Clears only the saved keyboard bindings of the tab on screen, then reloads and refreshes the
	/// rows. The other tab is untouched, and the write to disk happens only in BackClicked.
	/// </summary>
	void ResetDefaults(int playerIndex)
	{
		if(displayedBindingSet == gameplayBindingSet)
			SavedDataManager.CurrentProfileSettings.GameplayKeybindings_Keyboard = null;
		else
			SavedDataManager.CurrentProfileSettings.GUIKeybindings_Keyboard = null;

		GetDictionariesFromSave();
		UpdateDisplay();
	}


	/// <summary>
	/// Rebuilds both keyboard dictionaries: first one entry per described action, then the saved
	/// bindings laid over them. A saved entry fills the primary slot while that slot is not valid,
	/// and later entries become secondaries. Entries with an empty action, or an action missing
	/// from the descriptions, are dropped.
	/// </summary>
	void GetDictionariesFromSave()
	{
		// get the full list of actions that are rebindable, regardless of what's in the save data
		gameplayBindingSet.Clear();
		var gameplayInputDescriptions = GameplayInputActions.descriptions;
		for(int i = 0; i < gameplayInputDescriptions.Count; i++)
		{
			var bindingData = new BindingData(gameplayInputDescriptions[i]);
			bindingData.allowRebinding = gameplayInputDescriptions[i].inputType != typeof(Axis2D);
			gameplayBindingSet[gameplayInputDescriptions[i].saveKey] = bindingData;
		}


		//now update the data with what's in the settings
		var gameplaySaveData = SavedDataManager.CurrentProfileSettings.GameplayKeybindings_Keyboard;
		for(int i = 0; i < gameplaySaveData.Length; i++)
		{
			string action = gameplaySaveData[i].action;
			if(string.IsNullOrEmpty(action))
				continue;


			if(gameplayBindingSet.ContainsKey(action))
			{
				var data = gameplayBindingSet[action];
				if(!data.binding.IsValid)
				{
					gameplayBindingSet[action].binding = gameplaySaveData[i];
				}
				else
				{
					gameplayBindingSet[action].secondaryBindings.Add(gameplaySaveData[i]);
				}
			}
		}

		// split off our steering data into a positive and negative binding
		var steeringDesc = GameplayInputActions.SteeringDesc;
		string steeringKey = steeringDesc.saveKey;
		if(gameplayBindingSet.ContainsKey(steeringKey))
		{
			var data = gameplayBindingSet[steeringKey];
			var binding = data.binding;
			// The saved steering binding carries both halves. Input and invert go to the positive
			// binding, and negativeInput and negativeInvert go to a separate negative binding;
			// neither half keeps a negative input of its own.
			var negativeBinding = new InputBinding(binding.action, binding.negativeInput, null, binding.negativeInvert, false);
			data.negativeBinding = negativeBinding;
			var positiveBinding = new InputBinding(binding.action, binding.input, null, binding.invert, false);
			data.binding = positiveBinding;
		}


		// get the full list of gui actions that are rebindable
		guiBindingSet.Clear();
		var guiInputDescriptions = GUIInputActions.descriptions;
		for(int i = 0; i < guiInputDescriptions.Count; i++)
		{
			guiBindingSet[guiInputDescriptions[i].saveKey] = new BindingData(guiInputDescriptions[i]);
		}


		//now update the data with what's in the settings
		var guiSaveData = SavedDataManager.CurrentProfileSettings.GUIKeybindings_Keyboard;
		for(int i = 0; i < guiSaveData.Length; i++)
		{
			string action = guiSaveData[i].action;
			if(string.IsNullOrEmpty(action))
				continue;

			
			if(guiBindingSet.ContainsKey(action))
			{
				var data = guiBindingSet[action];
				if(!data.binding.IsValid)
				{
					guiBindingSet[action].binding = guiSaveData[i];
				}
				else
				{
					guiBindingSet[action].secondaryBindings.Add(guiSaveData[i]);
				}
			}
		}
	}
	

	/// <summary>
	/// Inverse of the load: steering halves are merged back into one binding, and each action is
	/// flattened to its primary followed by its secondaries. Steering's negativeBinding is left
	/// null, so the dictionaries must be reloaded before rows are refreshed.
	/// </summary>
	void SetSaveFromDictionaries()
	{
		//remangle positive and negative bindings
		string steeringKey = GameplayInputActions.SteeringDesc.saveKey;
		if(gameplayBindingSet.ContainsKey(steeringKey))
		{
			var data = gameplayBindingSet[steeringKey];
			// A missing negative half contributes default input and invert values.
			var negativeBinding = data.negativeBinding != null ? data.negativeBinding.Value : default(InputBinding);
			var positiveBinding = data.binding;
			data.binding = new InputBinding(steeringKey, positiveBinding.input, negativeBinding.input, positiveBinding.invert, negativeBinding.invert);
			data.negativeBinding = null;
			gameplayBindingSet[steeringKey] = data;
		}


		// The capacity is only a hint; the array holds one primary per action plus every
		// secondary, so 10 actions with 3 secondaries in total give 13 entries.
		var gameplayBindingSaveData = new List<InputBinding>(gameplayBindingSet.Count * 2);
		foreach(var kvp in gameplayBindingSet)
		{
			gameplayBindingSaveData.Add(kvp.Value.binding);
			gameplayBindingSaveData.AddRange(kvp.Value.secondaryBindings);
		}
		SavedDataManager.CurrentProfileSettings.GameplayKeybindings_Keyboard = gameplayBindingSaveData.ToArray();


		var guiBindingSaveData = new List<InputBinding>(guiBindingSet.Count * 2);
		foreach(var kvp in guiBindingSet)
		{
			guiBindingSaveData.Add(kvp.Value.binding);
			guiBindingSaveData.AddRange(kvp.Value.secondaryBindings);
		}
		SavedDataManager.CurrentProfileSettings.GUIKeybindings_Keyboard = guiBindingSaveData.ToArray();
	}
	

	#endregion


	#region Navigation


	/// <summary>
	/// Writes the dictionaries into the profile settings and starts an async save before returning
	/// to the input options menu.
	/// </summary>
	protected override void BackClicked(int playerIndex)
	{
		SetSaveFromDictionaries();
		SavedDataManager.SaveCurrentProfileSettingsAsync();
		GUIManager.InputOptionsMenu.Show();
	}


	/// <summary>
	/// Restoring defaults needs confirmation, and only an affirmative response reaches
	/// ResetDefaults.
	/// </summary>
	protected override void DoneClicked(int playerIndex)
	{
		GUIManager.ConfirmationDialog.ShowWithChoice(playerIndex, ScriptLocalization.GUI.RebindingResetDefaultsPrompt,
			ScriptLocalization.Input_GUI.RestoreDefaults, null, null, (response) =>
			{
				if(response == ConfirmationDialog.Response.Affirmative)
					ResetDefaults(playerIndex);
			});
	}


	/// <summary>
	/// Flips both tab interactables and shows the other set; the non-interactive tab marks the one
	/// on screen. With no set displayed yet, the gameplay set is chosen.
	/// </summary>
	protected override void LeftTabClicked(int playerIndex)
	{
		gameplayTabInteractable.IsInteractive = !gameplayTabInteractable.IsInteractive;
		menusTabInteractable.IsInteractive = !menusTabInteractable.IsInteractive;

		ShowBindingList(displayedBindingSet == gameplayBindingSet ? guiBindingSet : gameplayBindingSet);
	}


	/// <summary>
	/// With only two tabs, moving right is the same toggle as moving left.
	/// </summary>
	protected override void RightTabClicked(int playerIndex)
	{
		this.LeftTabClicked(playerIndex);
	}


	void GameplayTabClicked(int playerIndex)
	{
		gameplayTabInteractable.IsInteractive = false;
		menusTabInteractable.IsInteractive = true;
		ShowBindingList(gameplayBindingSet);
	}


    void MenusTabClicked(int playerIndex)
	{
        gameplayTabInteractable.IsInteractive = true;
        menusTabInteractable.IsInteractive = false;
        ShowBindingList(guiBindingSet);
	}


	#endregion
}
