/*
 * Shows four volume sliders and keeps them in step with the saved sound settings. Show loads each
 * setting into its slider through a control-value property. Each slider change reads that property
 * back, updates the label, stores the value and applies the sound settings at once. Master volume
 * goes through a fourth-power curve, while music, effects and voice-over map linearly. Back saves
 * the settings and returns to a menu that depends on whether a game or online mode is running.
 */
using UnityEngine;
using I2.Loc;


public class SoundOptionsMenu : GUIMenu
{
	const int maxVolume = 100;
	const float volumeAttenutationExponent = 4;

	[SerializeField] private GUISlider masterVolumeSlider;
	[SerializeField] private UILabel masterVolumeSliderLabel;
	[SerializeField] private GUISlider musicVolumeSlider;
	[SerializeField] private UILabel musicVolumeSliderLabel;
	[SerializeField] private GUISlider sfxVolumeSlider;
	[SerializeField] private UILabel sfxVolumeSliderLabel;
	[SerializeField] private GUISlider voiceOverVolumeSlider;
	[SerializeField] private UILabel voiceOverVolumeSliderLabel;


	protected override void AttemptInitializeGUIPopup()
	{
		base.AttemptInitializeGUIPopup();

		masterVolumeSlider.onValueChange += MasterVolumeSliderChanged;
		// 101 steps give integer slider positions from 0 to 100.
		masterVolumeSlider.numberOfSteps = maxVolume + 1;

		musicVolumeSlider.onValueChange += MusicVolumeSliderChanged;
		musicVolumeSlider.numberOfSteps = maxVolume + 1;

		sfxVolumeSlider.onValueChange += SFXVolumeSliderChanged;
		sfxVolumeSlider.numberOfSteps = maxVolume + 1;

		voiceOverVolumeSlider.onValueChange += VoiceOverVolumeSliderChanged;
		voiceOverVolumeSlider.numberOfSteps = maxVolume + 1;
	}


	public void Show()
	{
		UpdateMasterVolumeSlider();
		UpdateMusicVolumeSlider();
		UpdateSFXVolumeSlider();
		UpdateVoiceOverVolumeSlider();


		// Index 4 is used when no pausing player is found in the current game mode, and slot 4 is
		// always shown.
		int playerIndex = 4;

		var currentPauser = BradaNo.Tools.Manager<RROverseer>.Instance.PlayerWhoPaused;
		if(currentPauser != null && RRGameMode.Current != null)
		{
			int indexOfPauser = RRGameMode.Current.Players.IndexOf(currentPauser);
			if(indexOfPauser != -1)
				playerIndex = indexOfPauser;
		}


		bool[] playersToShow = new bool[5];
		playersToShow[4] = true;
		playersToShow[playerIndex] = true;
		ShowInternal(null, playersToShow, false);
	}


	#region Getters/Setters


	/// <summary>
	/// Slider position p maps to (p/100)^4, and back through the fourth root with rounding.
	/// Position 50 gives 0.0625, and a saved 0.0625 returns to 50. Low positions are compressed, so
	/// position 10 is only 0.0001.
	/// </summary>
	float MasterVolumeControlValue
	{
		get { return Mathf.Pow(masterVolumeSlider.Value / (float)maxVolume, volumeAttenutationExponent); }
		set { masterVolumeSlider.Value = Mathf.RoundToInt((float)maxVolume * Mathf.Pow(value, 1.0f / volumeAttenutationExponent)); }
	}


	/// <summary>
	/// Ignores the passed value and reads the slider through the curve, so the label shows the
	/// slider position while the setting stores the attenuated level.
	/// </summary>
	void MasterVolumeSliderChanged(int value)
	{
		// apply attenuation curve
		float masterVol = MasterVolumeControlValue;
		
		UpdateMasterVolumeSliderLabel();
		SavedDataManager.Settings.masterVolume = masterVol;
		QualitySettingsManager.ApplySoundSettings();
	}


	void UpdateMasterVolumeSlider()
	{
		MasterVolumeControlValue = SavedDataManager.Settings.masterVolume;
		UpdateMasterVolumeSliderLabel();
	}


	void UpdateMasterVolumeSliderLabel()
	{
		masterVolumeSliderLabel.text = masterVolumeSlider.Value.ToString();
	}


	float MusicVolumeControlValue
	{
		get { return (float)musicVolumeSlider.Value / (float)maxVolume; }
		// Truncates rather than rounds, so a saved 0.559 lands on position 55.
		set { musicVolumeSlider.Value = (int)(value * (float)maxVolume); }
	}

	void MusicVolumeSliderChanged(int value)
	{
		float musicVol = MusicVolumeControlValue;
		
		UpdateMusicVolumeSliderLabel();
		SavedDataManager.Settings.musicVolume = musicVol;
		QualitySettingsManager.ApplySoundSettings();
	}

	
	void UpdateMusicVolumeSlider()
	{
		MusicVolumeControlValue = SavedDataManager.Settings.musicVolume;
		UpdateMusicVolumeSliderLabel();
	}
	

	void UpdateMusicVolumeSliderLabel()
	{
		musicVolumeSliderLabel.text = musicVolumeSlider.Value.ToString();
	}








	
	
	float SFXVolumeControlValue
	{
		get { return (float)sfxVolumeSlider.Value / (float)maxVolume; }
		set { sfxVolumeSlider.Value = (int)(value * (float)maxVolume); }
	}
	
	void SFXVolumeSliderChanged(int value)
	{
		float sfxVol = SFXVolumeControlValue;
		
		UpdateSFXVolumeSliderLabel();
		SavedDataManager.Settings.sfxVolume = sfxVol;
		QualitySettingsManager.ApplySoundSettings();
	}
	
	
	void UpdateSFXVolumeSlider()
	{
		SFXVolumeControlValue = SavedDataManager.Settings.sfxVolume;
		UpdateSFXVolumeSliderLabel();
	}
	
	
	void UpdateSFXVolumeSliderLabel()
	{
		sfxVolumeSliderLabel.text = sfxVolumeSlider.Value.ToString();
	}










	float VoiceOverVolumeControlValue
	{
		get { return (float)voiceOverVolumeSlider.Value / (float)maxVolume; }
		set { voiceOverVolumeSlider.Value = (int)(value * (float)maxVolume); }
	}
	
	
	void VoiceOverVolumeSliderChanged(int value)
	{
		float voiceOverVol = VoiceOverVolumeControlValue;
		
		UpdateVoiceOverVolumeSliderLabel();
		SavedDataManager.Settings.voiceOverVolume = voiceOverVol;
		QualitySettingsManager.ApplySoundSettings();
	}
	
	
	void UpdateVoiceOverVolumeSlider()
	{
		VoiceOverVolumeControlValue = SavedDataManager.Settings.voiceOverVolume;
		UpdateVoiceOverVolumeSliderLabel();
	}
	
	
	void UpdateVoiceOverVolumeSliderLabel()
	{
		voiceOverVolumeSliderLabel.text = voiceOverVolumeSlider.Value.ToString();
	}

	#endregion


	#region Navigation


	/// <summary>
	/// Sound settings are applied again after the save is queued. The pause menu is used during a
	/// game mode or online mode, and the main options menu otherwise.
	/// </summary>
	protected override void BackClicked(int playerIndex)
	{
		SavedDataManager.SaveSettingsAsync();

		QualitySettingsManager.ApplySoundSettings();

		if(RRGameMode.Current != null)
			GUIManager.PauseMenu.Show();
        else if(OnlineMultiplayerController.onlineModeOn)
            GUIManager.PauseMenu.Show();
		else
			GUIManager.MainOptionsMenu.Show();
	}


	#endregion
}
