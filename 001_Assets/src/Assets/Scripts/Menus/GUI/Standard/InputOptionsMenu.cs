/*
 * Binds the menu's sliders to the current profile's mouse and controller settings in
 * SavedDataManager. AttemptInitializeGUIPopup attaches a change handler to each slider and sets
 * its step count; Show then loads every saved value into its slider and label before displaying
 * the menu. Each setting follows the same pattern: a private property converts between the
 * slider's integer Value and the setting, a Changed handler writes that property back to the
 * profile and refreshes the label, and an Update method does the reverse. Sensitivity sliders map
 * integer steps onto a float range, while invert, auto-center and rumble sliders use two steps as
 * off and on. BackClicked starts an asynchronous save and then moves to the pause menu or the main
 * options menu.
 */
using UnityEngine;
using BradaNo.Tools.Presentation;
using BradaNo.Tools;
using I2.Loc;

public class InputOptionsMenu : GUIMenu
{
	// ViewModel vars
	private const string sensitivityLabelFormat = "N1";
	/// <summary>
	/// Sensitivity is a float from 0.1 to 10, while the slider holds an integer step; the
	/// ControlValue properties convert between them with sensitivity = sensitivityMin + step *
	/// sensitivityStepSize.
	/// </summary>
	private const float sensitivityMin = 0.1f;
	private const float sensitivityMax = 10f;
	private const float sensitivityRange = sensitivityMax - sensitivityMin;
	private const float sensitivityStepSize = 0.1f; // Causes float rounding errors
	/// <summary>
	/// Step 0 gives sensitivityMin and step 99 gives 0.1 + 99 * 0.1 = 10.0, which is
	/// sensitivityMax, so 100 steps cover the whole range.
	/// </summary>
	private const int sensitivityStepCount = 100;

	[SerializeField]
	[PDHeader("Mouse Sensitivity")]
	private GUISlider mouseXSensitivitySlider;
	[SerializeField]
	private UILabel mouseXSensitivitySliderLabel;
	[SerializeField]
	private GUISlider mouseYSensitivitySlider;
	[SerializeField]
	private UILabel mouseYSensitivitySliderLabel;

	[SerializeField]
	[PDHeader("Mouse Invert")]
	private GUISlider mouseInvertYAxisSlider;
	[SerializeField]
	private UILabel mouseInvertYAxisSliderLabel;

	[SerializeField]
	[PDHeader("Mouse Auto-Center")]
	private GUISlider mouseAutoCenterSlider;
	[SerializeField]
	private UILabel mouseAutoCenterSliderLabel;

	[SerializeField]
	[PDHeader("Controller Sensitivity")]
	private GUISlider controllerXSensitivitySlider;
	[SerializeField]
	private UILabel controllerXSensitivitySliderLabel;
	[SerializeField]
	private GUISlider controllerYSensitivitySlider;
	[SerializeField]
	private UILabel controllerYSensitivitySliderLabel;

	[SerializeField]
	[PDHeader("Controller Invert")]
	private GUISlider controllerInvertYAxisSlider;
	[SerializeField]
	private UILabel controllerInvertYAxisSliderLabel;

	[SerializeField]
	[PDHeader("Controller Auto-Center")]
	private GUISlider controllerAutoCenterSlider;
	[SerializeField]
	private UILabel controllerAutoCenterSliderLabel;

	[SerializeField]
	[PDHeader("Controller Rumble")]
	private GUISlider controllerRumbleSlider;
	[SerializeField]
	private UILabel controllerRumbleSliderLabel;

	[SerializeField]
	[PDHeader("Misc")]
	private GUIInteractable rebindingMenuButton;

	protected override void AttemptInitializeGUIPopup()
	{
		base.AttemptInitializeGUIPopup();

		// Sensitivity sliders get sensitivityStepCount steps, so their integer Value is the step
		// index that the ControlValue properties convert.
		mouseXSensitivitySlider.onValueChange += MouseXSensitivitySliderChanged;
		mouseXSensitivitySlider.numberOfSteps = sensitivityStepCount;
		mouseYSensitivitySlider.onValueChange += MouseYSensitivitySliderChanged;
		mouseYSensitivitySlider.numberOfSteps = sensitivityStepCount;

		mouseInvertYAxisSlider.onValueChange += MouseInvertYAxisSliderChanged;
		// Two steps turn the slider into a toggle: the bool ControlValue properties read Value 1
		// as on and anything else as off.
		mouseInvertYAxisSlider.numberOfSteps = 2;

		mouseAutoCenterSlider.onValueChange += MouseAutoCenterSliderChanged;
		mouseAutoCenterSlider.numberOfSteps = 2;

		controllerXSensitivitySlider.onValueChange += ControllerXSensitivitySliderChanged;
		controllerXSensitivitySlider.numberOfSteps = sensitivityStepCount;
		controllerYSensitivitySlider.onValueChange += ControllerYSensitivitySliderChanged;
		controllerYSensitivitySlider.numberOfSteps = sensitivityStepCount;

		controllerInvertYAxisSlider.onValueChange += ControllerInvertYAxisSliderChanged;
		controllerInvertYAxisSlider.numberOfSteps = 2;

		controllerAutoCenterSlider.onValueChange += ControllerAutoCenterSliderChanged;
		controllerAutoCenterSlider.numberOfSteps = 2;

		controllerRumbleSlider.onValueChange += ControllerRumbleSliderChanged;
		controllerRumbleSlider.numberOfSteps = 2;

		// The key rebinding button is active only when the platform reports keyboard support, and
		// clicking it opens the rebinding menu.
		rebindingMenuButton.gameObject.SetActive(Application.platform.SupportsKeyboard());
		rebindingMenuButton.onClick = KeybindingsButtonClicked;
	}

	public void Show()
	{
		// Sliders and labels are reloaded from the profile on every Show, so they show the stored
		// settings rather than whatever state they were left in.
		UpdateMouseXSensitivitySlider();
		UpdateMouseYSensitivitySlider();
		UpdateMouseInvertYAxisSlider();
		UpdateMouseAutoCenterSlider();

		UpdateControllerXSensitivitySlider();
		UpdateControllerYSensitivitySlider();
		UpdateControllerInvertYAxisSlider();
		UpdateControllerAutoCenterSlider();
		UpdateControllerRumbleSlider();

		// playerID starts at 4, so if no pausing player is found only slot 4 of allowedPlayers is
		// set, and slot 4 is set in every case.
		int playerID = 4; // HACK ALL ACCESS!
		RRPlayer playerObj = Manager<RROverseer>.Instance.PlayerWhoPaused;
		if(playerObj != null && RRGameMode.Current != null)
		{
			var players = RRGameMode.Current.Players;
			// IndexOf returns -1 when the pausing player is not in the current game's player list,
			// and playerID then keeps its default.
			int potentialPlayerID = players.IndexOf(playerObj);
			if (potentialPlayerID != -1)
			{
				playerID = potentialPlayerID;
			}
		}

		// Example: if the player at index 1 paused, allowedPlayers is true at indexes 1 and 4
		// only, and that mask is passed to ShowInternal.
		bool[] allowedPlayers = new bool[5];
		allowedPlayers[4] = true;
		allowedPlayers[playerID] = true;
		ShowInternal(null, allowedPlayers);
	}

	// Values

	// Mouse sensitivity
	private float MouseXSensitivtyControlValue
	{
		get
		{
			// Converts the slider step back to a sensitivity: step 24 gives 0.1 + 24 * 0.1 = 2.5.
			return (sensitivityMin + mouseXSensitivitySlider.Value * sensitivityStepSize);
		}
		set
		{
			// Reverses the getter and rounds to the nearest step. A saved 2.5 gives (2.5 - 0.1) /
			// 0.1 = 24, and a saved 2.53 gives 24.3, which also rounds to 24, so values between
			// steps snap to the 0.1 grid.
			mouseXSensitivitySlider.Value = Mathf.RoundToInt((value - sensitivityMin) / (sensitivityStepSize));
		}
	}

	private void MouseXSensitivitySliderChanged(int value)
	{
		// The int argument is ignored and the slider is read through the property instead, so the
		// profile stores the converted float rather than the step index.
		SavedDataManager.CurrentProfileSettings.mouseXSensitivity = MouseXSensitivtyControlValue;
		UpdateMouseXSensitivitySliderLabel();
	}

	private void UpdateMouseXSensitivitySlider()
	{
		// Assigning the property moves the slider, and the label is refreshed explicitly
		// afterwards.
		MouseXSensitivtyControlValue = SavedDataManager.CurrentProfileSettings.mouseXSensitivity;
		UpdateMouseXSensitivitySliderLabel();
	}

	private void UpdateMouseXSensitivitySliderLabel()
	{
		// "N1" shows one decimal place, so step 24 appears as 2.5.
		mouseXSensitivitySliderLabel.text = MouseXSensitivtyControlValue.ToString(sensitivityLabelFormat);
	}

	private float MouseYSensitivtyControlValue
	{
		get
		{
			return (sensitivityMin + mouseYSensitivitySlider.Value * sensitivityStepSize);
		}
		set
		{
			// Same conversion and rounding as the X axis, applied to the Y slider.
			mouseYSensitivitySlider.Value = Mathf.RoundToInt((value - sensitivityMin) / (sensitivityStepSize));
		}
	}

	private void MouseYSensitivitySliderChanged(int value)
	{
		SavedDataManager.CurrentProfileSettings.mouseYSensitivity = MouseYSensitivtyControlValue;
		UpdateMouseYSensitivitySliderLabel();
	}
	
	private void UpdateMouseYSensitivitySlider()
	{
		MouseYSensitivtyControlValue = SavedDataManager.CurrentProfileSettings.mouseYSensitivity;
		UpdateMouseYSensitivitySliderLabel();
	}
	private void UpdateMouseYSensitivitySliderLabel()
	{
		mouseYSensitivitySliderLabel.text = (MouseYSensitivtyControlValue).ToString(sensitivityLabelFormat);
	}

	// Mouse invert
	private bool MouseInvertYControlValue
	{
		get
		{
			// Any Value other than 1 reads as false.
			return mouseInvertYAxisSlider.Value == 1;
		}
		set
		{
			mouseInvertYAxisSlider.Value = value ? 1 : 0;
		}
	}

	private void MouseInvertYAxisSliderChanged(int value)
	{
		SavedDataManager.CurrentProfileSettings.mouseInvertYAxis = MouseInvertYControlValue;
		UpdateMouseInvertYAxisSliderLabel();
	}
	
	private void UpdateMouseInvertYAxisSlider()
	{
		MouseInvertYControlValue = SavedDataManager.CurrentProfileSettings.mouseInvertYAxis;
		UpdateMouseInvertYAxisSliderLabel();
	}
	
	private void UpdateMouseInvertYAxisSliderLabel()
	{
		mouseInvertYAxisSliderLabel.text = MouseInvertYControlValue ? ScriptLocalization.GUI.On : ScriptLocalization.GUI.Off;
	}

	// Mouse autocenter
	private bool MouseAutoCenterControlValue
	{
		get
		{
			return mouseAutoCenterSlider.Value == 1;
		}
		
		set
		{
			mouseAutoCenterSlider.Value = value ? 1 : 0;
		}
	}
	private void MouseAutoCenterSliderChanged(int value)
	{
		// The mouse auto-center toggle is saved to the profile's mouseAutoCenterCamera field.
		SavedDataManager.CurrentProfileSettings.mouseAutoCenterCamera = MouseAutoCenterControlValue;
		UpdateMouseAutoCenterSliderLabel();
	}
	
	private void UpdateMouseAutoCenterSlider()
	{
		MouseAutoCenterControlValue = SavedDataManager.CurrentProfileSettings.mouseAutoCenterCamera;
		UpdateMouseAutoCenterSliderLabel();
	}
	
	private void UpdateMouseAutoCenterSliderLabel()
	{
		mouseAutoCenterSliderLabel.text = MouseAutoCenterControlValue ? ScriptLocalization.GUI.On : ScriptLocalization.GUI.Off;
	}

	// Controller sensitivity
	private float ControllerXSensitivtyControlValue
	{
		get
		{
			return (sensitivityMin + controllerXSensitivitySlider.Value * sensitivityStepSize);
		}
		set
		{
			// Controller sensitivity uses the same 0.1 to 10 mapping and rounding as the mouse
			// sliders, but reads and writes the profile's controller fields.
			controllerXSensitivitySlider.Value = Mathf.RoundToInt((value - sensitivityMin) / (sensitivityStepSize));
		}
	}
	
	private void ControllerXSensitivitySliderChanged(int value)
	{
		SavedDataManager.CurrentProfileSettings.controllerXSensitivity = ControllerXSensitivtyControlValue;
		UpdateControllerXSensitivitySliderLabel();
	}
	
	private void UpdateControllerXSensitivitySlider()
	{
		ControllerXSensitivtyControlValue = SavedDataManager.CurrentProfileSettings.controllerXSensitivity;
		UpdateControllerXSensitivitySliderLabel();
	}
	
	private void UpdateControllerXSensitivitySliderLabel()
	{
		controllerXSensitivitySliderLabel.text = ControllerXSensitivtyControlValue.ToString(sensitivityLabelFormat);
	}
	
	private float ControllerYSensitivtyControlValue
	{
		get
		{
			return (sensitivityMin + controllerYSensitivitySlider.Value * sensitivityStepSize);
		}
		set
		{
			controllerYSensitivitySlider.Value = Mathf.RoundToInt((value - sensitivityMin) / (sensitivityStepSize));
		}
	}
	
	private void ControllerYSensitivitySliderChanged(int value)
	{
		SavedDataManager.CurrentProfileSettings.controllerYSensitivity = ControllerYSensitivtyControlValue;
		UpdateControllerYSensitivitySliderLabel();
	}
	
	private void UpdateControllerYSensitivitySlider()
	{
		ControllerYSensitivtyControlValue = SavedDataManager.CurrentProfileSettings.controllerYSensitivity;
		UpdateControllerYSensitivitySliderLabel();
	}
	private void UpdateControllerYSensitivitySliderLabel()
	{
		controllerYSensitivitySliderLabel.text = (ControllerYSensitivtyControlValue).ToString(sensitivityLabelFormat);
	}

	// Controller invert 
	private bool ControllerInvertYControlValue
	{
		get
		{
			// Same two-step toggle mapping as the mouse invert slider, applied to the controller's
			// invert setting.
			return controllerInvertYAxisSlider.Value == 1;
		}
		set
		{
			controllerInvertYAxisSlider.Value = value ? 1 : 0;
		}
	}
	
	private void ControllerInvertYAxisSliderChanged(int value)
	{
		SavedDataManager.CurrentProfileSettings.controllerInvertYAxis = ControllerInvertYControlValue;
		UpdateControllerInvertYAxisSliderLabel();
	}
	
	private void UpdateControllerInvertYAxisSlider()
	{
		ControllerInvertYControlValue = SavedDataManager.CurrentProfileSettings.controllerInvertYAxis;
		UpdateControllerInvertYAxisSliderLabel();
	}
	
	private void UpdateControllerInvertYAxisSliderLabel()
	{
		controllerInvertYAxisSliderLabel.text = ControllerInvertYControlValue ? ScriptLocalization.GUI.On : ScriptLocalization.GUI.Off;
	}

	// Controller autocenter
	private bool ControllerAutoCenterControlValue
	{
		get
		{
			return controllerAutoCenterSlider.Value == 1;
		}
		
		set
		{
			controllerAutoCenterSlider.Value = value ? 1 : 0;
		}
	}
	
	private void ControllerAutoCenterSliderChanged(int value)
	{
		SavedDataManager.CurrentProfileSettings.controllerAutoCenterCamera = ControllerAutoCenterControlValue;
		UpdateControllerAutoCenterSliderLabel();
	}
	
	private void UpdateControllerAutoCenterSlider()
	{
		ControllerAutoCenterControlValue = SavedDataManager.CurrentProfileSettings.controllerAutoCenterCamera;
		UpdateControllerAutoCenterSliderLabel();
	}
	
	private void UpdateControllerAutoCenterSliderLabel()
	{
		controllerAutoCenterSliderLabel.text = ControllerAutoCenterControlValue ? ScriptLocalization.GUI.On : ScriptLocalization.GUI.Off;
	}

	// Controller rumble
	private bool ControllerRumbleControlValue
	{
		get
		{
			return controllerRumbleSlider.Value == 1;
		}
		
		set
		{
			controllerRumbleSlider.Value = value ? 1 : 0;
		}
	}
	
	private void ControllerRumbleSliderChanged(int value)
	{
		// Rumble is a plain on/off flag stored in the profile's controllerRumble field.
		SavedDataManager.CurrentProfileSettings.controllerRumble = ControllerRumbleControlValue;
		UpdateControllerRumbleSliderLabel();
	}
	
	private void UpdateControllerRumbleSlider()
	{
		ControllerRumbleControlValue = SavedDataManager.CurrentProfileSettings.controllerRumble;
		UpdateControllerRumbleSliderLabel();
	}
	
	private void UpdateControllerRumbleSliderLabel()
	{
		controllerRumbleSliderLabel.text = ControllerRumbleControlValue ? ScriptLocalization.GUI.On : ScriptLocalization.GUI.Off;
	}

	// Back Button

	/// <summary>
	/// Goes back to the pause menu if the game is running,
	/// or back to the main options menu if not.
	/// </summary>
	protected override void BackClicked(int playerIndex)
	{
		// The save is started before any navigation, whichever menu comes next, and is not awaited
		// here.
		SavedDataManager.SaveCurrentProfileSettingsAsync();

		if(RRGameMode.Current != null)
		{
			var players = RRGameMode.Current.Players;
			// Every player in the current game whose camera pivot is present has its input
			// settings refreshed before the pause menu is shown.
			foreach (var player in players)
			{
				var cameraPivot = player.cameraPivot;
				if(cameraPivot != null)
				{
					cameraPivot.RefreshInputSettings();
				}
			}
			GUIManager.PauseMenu.Show();
		}
		else //This is for online multiplayer
		{
			// Without a current game mode, online mode decides where to go. Online play returns to
			// the pause menu and refreshes only the local actor's camera pivot, and only once that
			// player has been set up; otherwise the main options menu is shown.
			if (OnlineMultiplayerController.onlineModeOn)
			{
				if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
				{
					var cameraPivot = OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.cameraPivot;
					if (cameraPivot != null)
					{
						cameraPivot.RefreshInputSettings();
					}
				}
				GUIManager.PauseMenu.Show();
			}
			else
			{
				GUIManager.MainOptionsMenu.Show();
			}
		}
	}

	/// <summary>
	/// The playerIndex argument is unused, so any player's click opens the rebinding menu.
	/// </summary>
	private void KeybindingsButtonClicked(int playerIndex)
	{
		GUIManager.RebindingMenu.Show();
	}
}
