/*
 * Presents the game's video settings as stepped sliders, lets the user edit them, and writes them
 * back to SavedDataManager.Settings. AttemptInitializeGUIPopup sets each slider's step count and
 * subscribes its change handler, and Show then reloads every slider from the saved settings while
 * isLoadingMenu keeps those handlers quiet. Each handler enables the apply button and refreshes
 * its label, and the quality slider also pushes its preset's shadow, antialiasing and texture
 * values onto those three sliders. ApplyAllOptions copies the slider values into the settings,
 * saves them, may move the window to another monitor, and reapplies quality to the cameras.
 * BackClicked offers to apply or revert pending changes before returning to the previous menu.
 */
using I2.Loc;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VideoOptionsMenu : GUIMenu
{
    #region Fields

    [PDHeader("Resolution")]
    [SerializeField]
    private GUIInteractable resolutionInteractable;
    [SerializeField]
    private GUISlider resolutionSlider;
    [SerializeField]
    private UILabel resolutionSliderLabel;

    [SerializeField]
    [PDHeader("Fullscreen")]
    private LocalizedString fullscreenText;
    [SerializeField]
    private LocalizedString windowedText;
    [SerializeField]
    private GUISlider fullscreenSlider;
    [SerializeField]
    private UILabel fullscreenSliderLabel;

    [SerializeField]
    [PDHeader("Display")]
    private GUISlider displaySlider;
    [SerializeField]
    private UILabel displaySliderLabel;
    /// <summary>
    /// Format string whose {0} receives the display slider's step, which is the index read from and
    /// written to the "UnitySelectMonitor" PlayerPrefs key.
    /// </summary>
    [SerializeField]
    private LocalizedString displaySliderLabelText;

    [PDHeader("VSync Settings")]
    [SerializeField]
    private LocalizedString offText;
    [SerializeField]
    private GUISlider vsyncSlider;
    [SerializeField]
    private UILabel vsyncSliderLabel;

    /// <summary>
    /// One quality preset. Its position in qualityMacroSettings is its step on the quality slider,
    /// and qualityIndex picks the shadow distance label.
    /// </summary>
    [Serializable]
    public struct CachedSettings
    {
        public int qualityIndex;
        public int antialiasing;
        public int shadowDist;
        public int textureQual;
        public bool rearView;
    }

    /// <summary>
    /// Order matters: the shadow distance and texture quality step lists are built by dropping only
    /// adjacent repeats from this array, so presets that share a value should sit next to each
    /// other.
    /// </summary>
    [SerializeField]
    [PDHeader("Quality Macro")]
    private CachedSettings[] qualityMacroSettings;

    [SerializeField]
    private GUISlider qualitySlider;
    [SerializeField]
    private UILabel qualitySliderLabel;

    [PDHeader("Antialiasing")]
    [SerializeField]
    private LocalizedString msaaText;
    [SerializeField]
    private GUISlider antialiasingSlider;
    [SerializeField]
    private UILabel antialiasingSliderLabel;

    /// <summary>
    /// The field of view slider's step 0 stands for this value. With the defaults 40 and 120 the
    /// slider has 120 - 40 + 1 = 81 steps.
    /// </summary>
    [SerializeField]
    [PDHeader("Field of View")]
    private int minimumFieldOfView = 40;
    [SerializeField]
    private int maximumFieldOfView = 120;

    [PDHeader("Shadow Distance")]
    [SerializeField]
    private GUISlider shadowDistanceSlider;
    [SerializeField]
    private UILabel shadowDistanceSliderLabel;

    [PDHeader("Texture Quality")]
    [SerializeField]
    private GUISlider textureQualitySlider;
    [SerializeField]
    private UILabel textureQualitySliderLabel;

    [SerializeField]
    [PDHeader("Rear View Mirror")]
    private GUISlider rearViewSlider;
    [SerializeField]
    private UILabel rearViewSliderLabel;

    [SerializeField]
    private GUISlider fieldOfViewSlider;
    [SerializeField]
    private UILabel fieldOfViewSliderLabel;

    [PDHeader("Misc")]
    [SerializeField]
    private LocalizedString applyChangesText;
    [SerializeField]
    private GUIInteractable applyButton;
    #endregion

    /// <summary>
    /// True only inside RevertAllOptions, where it makes UpdateQualitySlider and
    /// UpdateQualitySliderLabel ignore calls passed otherSliderChange = true.
    /// </summary>
    private bool isRevertingOptions = false;

    /// <summary>
    /// A list of resolution string descriptions.  This buffer is re-created each time a change is made to the resolution list.
    /// </summary>
    private List<string> resolutionStrings = null;

    /// <summary>
    /// The distinct shadow distance values taken from the quality macro settings, one per shadow distance slider step.
    /// </summary>
    private List<int> shadowDistanceValues = null;

    private enum ShadowDistanceState
    {
        Nearest = 0,
        Near,
        Middle,
        Far,
        Farthest
    }

    /// <summary>
    /// Similar to <see cref="shadowDistanceValues"/>.
    /// </summary>
    private List<int> textureQualityValues = null;

    /// <summary>
    /// Show holds this true while it reloads the sliders. Every change handler returns early while
    /// it is set, so the apply button does not light up from values loaded out of the saved
    /// settings.
    /// </summary>
    private bool isLoadingMenu = false;
    /// <summary>
    /// Only the screen modes with an aspect ratio of at least 16:10. The resolution slider's step
    /// is an index into this list, and resolutionStrings runs parallel to it.
    /// </summary>
    private List<Resolution> resolutionsList = new List<Resolution>();

    #region Methods

    /// <summary>
    /// Sets the step counts and subscribes each slider's handler. resolutionsList is still empty
    /// here, so the resolution slider gets zero steps until Show calls InitializeResolutions.
    /// </summary>
    protected override void AttemptInitializeGUIPopup()
    {
        base.AttemptInitializeGUIPopup();

        ResetResolutionStringsList();
        resolutionSlider.onValueChange += ResolutionSliderChanged;

        fullscreenSlider.numberOfSteps = 2;
        fullscreenSlider.onValueChange += FullscreenSliderChanged;

        displaySlider.numberOfSteps = Display.displays.Length;
        displaySlider.onValueChange += DisplaySliderChanged;

        vsyncSlider.numberOfSteps = 2;
        vsyncSlider.onValueChange += VSyncSliderChanged;

        qualitySlider.numberOfSteps = qualityMacroSettings.Length;
        qualitySlider.onValueChange += QualitySliderChanged;

        // The -1 sentinels make the first preset's value always go in, because real values are
        // expected to be non-negative.
        int previousShadowDistance = -1;
        shadowDistanceValues = new List<int>(qualityMacroSettings.Length);

        int previousTextureQuality = -1;
        textureQualityValues = new List<int>(qualityMacroSettings.Length);

        // Collapses runs of equal values. For example, shadowDist values 0, 20, 20, 50 give
        // shadowDistanceValues 0, 20, 50 and a 3-step slider. Non-adjacent repeats such as 20, 50,
        // 20 stay as three entries, and the IndexOf lookup in ShadowDistanceValue then finds the
        // first one.
        for (int i = 0; i < qualityMacroSettings.Length; i++)
        {
            var currentShadowDistance = qualityMacroSettings[i].shadowDist;
            if (currentShadowDistance != previousShadowDistance)
            {
                shadowDistanceValues.Add(currentShadowDistance);
            }
            previousShadowDistance = currentShadowDistance;

            var currentTextureQuality = qualityMacroSettings[i].textureQual;
            if (currentTextureQuality != previousTextureQuality)
            {
                textureQualityValues.Add(currentTextureQuality);
            }
            previousTextureQuality = currentTextureQuality;
        }

        shadowDistanceSlider.numberOfSteps = shadowDistanceValues.Count;
        shadowDistanceSlider.onValueChange += ShadowDistanceSliderChanged;

        textureQualitySlider.numberOfSteps = textureQualityValues.Count;
        textureQualitySlider.onValueChange += TextureQualitySliderChanged;

        rearViewSlider.numberOfSteps = 2;
        rearViewSlider.onValueChange += RearViewSliderChanged;

        // Six steps, one for each AntiAliasing case handled in UpdateAntialiasingSliderLabel, from
        // None through HighQuality.
        antialiasingSlider.numberOfSteps = 6;
        antialiasingSlider.onValueChange += AntialiasingSliderChanged;

        fieldOfViewSlider.numberOfSteps = maximumFieldOfView - minimumFieldOfView + 1;
        fieldOfViewSlider.onValueChange += FieldOfViewSliderChanged;

        // Assigned with '=' rather than subscribed, so this replaces any click handler already set
        // on the button.
        applyButton.onClick = ApplyButtonClicked;
    }

    /// <summary>
    /// Opens the menu on the current saved settings. The resolution list is rebuilt first because
    /// RevertAllOptions looks the saved resolution up in it.
    /// </summary>
    public void Show()
    {
        isLoadingMenu = true;

        InitializeResolutions();
        RevertAllOptions();

        // Slot 4 is the keyboard and mouse. It stays 4 when nobody paused, when no game mode is
        // running, or when the pausing player is not in the player list.
        int playerNumber = 4;
        RRPlayer currentPlayer = Manager<RROverseer>.Instance.PlayerWhoPaused;
        if (currentPlayer != null && RRGameMode.Current != null)
        {
            int playerIndex = RRGameMode.Current.Players.IndexOf(currentPlayer);
            if (playerIndex != -1)
            {
                playerNumber = playerIndex;
            }
        }

        // Show the resume button for the player who paused.
        bool[] willResumeButtonBeShown = new bool[5];
        willResumeButtonBeShown[playerNumber] = true;
        // Show the resume button on the keyboard/mouse.
        willResumeButtonBeShown[4] = true;

        ShowInternal(null, willResumeButtonBeShown, false);

        isLoadingMenu = false;
    }

    /// <summary>
    /// Rebuilds resolutionsList from Screen.resolutions, keeping only modes whose width / height is
    /// at least 16 / 10 = 1.6. For example, 1920x1080 (1.78) is kept and 1280x1024 (1.25) is
    /// dropped. The strings list and step count are then regenerated to match.
    /// </summary>
    private void InitializeResolutions()
    {
        resolutionsList.Clear();

        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            Resolution setting = Screen.resolutions[i];
            float aspectRatio = (float)setting.width / setting.height;
            if (aspectRatio >= (16 / 10f))
                resolutionsList.Add(setting);
        }

        ResetResolutionStringsList();
    }

    /// <summary>
    /// Getter: returns the list entry at the slider's step. If the step is past the end of the
    /// list, it rebuilds the strings and moves the slider to the last entry, and if the list is
    /// empty it falls back to the saved resolution. Setter: finds the resolution by its
    /// ToStringDescription text among resolutionStrings.
    /// </summary>
    private Resolution ResolutionControlValue
    {
        get
        {
            if (resolutionSlider.Value < resolutionsList.Count && resolutionsList.Count > 0)
            {
                return resolutionsList[resolutionSlider.Value];
            }
            PDLogger.LogWarning("Index not present in list of resolutions.  Reverting to last resolution contained in new list.");
            ResetResolutionStringsList();

            if (resolutionStrings.Count > 0 && resolutionsList.Count > 0)
            {
                resolutionSlider.Value = resolutionStrings.IndexOf(resolutionsList.Last().ToString());
                return resolutionsList.Last();
            }

            // No resolutions available.  Fallback to the current settings resolution.
            return SavedDataManager.Settings.resolution;
        }
        set
        {
            resolutionSlider.Value = resolutionStrings.IndexOf(value.ToStringDescription());
        }
    }

    /// <summary>
    /// Shared pattern for all slider handlers: ignore changes during Show, otherwise mark the menu
    /// as having unapplied changes and refresh the label.
    /// </summary>
    private void ResolutionSliderChanged(int value)
    {
        if (isLoadingMenu)
            return;

        applyButton.IsInteractive = true;
        UpdateResolutionSliderLabel();
    }

    private void UpdateResolutionSlider()
    {
        ResolutionControlValue = SavedDataManager.Settings.resolution;
        UpdateResolutionSliderLabel();
    }

    private void UpdateResolutionSliderLabel()
    {
        resolutionSliderLabel.text = ResolutionControlValue.ToString();
    }

    private bool FullscreenControlValue
    {
        get { return fullscreenSlider.Value == 1; }
        set { fullscreenSlider.Value = value ? 1 : 0; }
    }

    /// <summary>
    /// The monitor can only be picked in fullscreen. Switching to windowed greys out the display
    /// slider and reloads it from PlayerPrefs, which discards any monitor choice not yet applied.
    /// </summary>
    private void FullscreenSliderChanged(int value)
    {
        if (isLoadingMenu)
            return;

        applyButton.IsInteractive = true;

        if (value == 1)
        {
            displaySlider.IsInteractive = true;
        }
        else
        {
            displaySlider.IsInteractive = false;
            UpdateDisplaySlider();
        }
        UpdateFullscreenSliderLabel();
    }

    private void UpdateFullscreenSlider()
    {
        FullscreenControlValue = SavedDataManager.Settings.fullscreen;
        UpdateFullscreenSliderLabel();
    }

    private void UpdateFullscreenSliderLabel()
    {
        fullscreenSliderLabel.text = FullscreenControlValue ? fullscreenText.Value : windowedText.Value;
    }

    private int DisplayWindowValue
    {
        get { return displaySlider.Value; }
        set { displaySlider.Value = value; }
    }

    private void UpdateDisplaySlider()
    {
        // Reads the same PlayerPrefs key that ApplyAllOptions writes when the monitor changes.
        DisplayWindowValue = PlayerPrefs.GetInt("UnitySelectMonitor");
        UpdateDisplaySliderLabel();
    }

    private void UpdateDisplaySliderLabel()
    {
        displaySliderLabel.text = string.Format(displaySliderLabelText.Value, DisplayWindowValue);
    }

    private void DisplaySliderChanged(int value)
    {
        if (isLoadingMenu)
            return;

        applyButton.IsInteractive = true;
        UpdateDisplaySliderLabel();
    }

    private int QualityControlValue
    {
        get { return qualitySlider.Value; }
        set { qualitySlider.Value = value; }
    }

    /// <summary>
    /// Picking a preset overwrites the shadow distance, antialiasing and texture sliders with that
    /// preset's values. The shadow value is always found, because shadowDistanceValues was built
    /// from the same array.
    /// </summary>
    private void QualitySliderChanged(int value)
    {
        if (isLoadingMenu)
            return;

        applyButton.IsInteractive = true;
        UpdateQualitySliderLabel();

        // Update the other sliders.
        ShadowDistanceValue = qualityMacroSettings[QualityControlValue].shadowDist;
        UpdateShadowDistanceSliderLabel();

        AntialiasingControlValue = qualityMacroSettings[QualityControlValue].antialiasing;
        UpdateAntialiasingSliderLabel();

        TextureQualityControlValue = qualityMacroSettings[QualityControlValue].textureQual;
        UpdateTextureQualitySliderLabel();
    }

    /// <summary>
    /// Reloads the quality slider from the saved macro index. With otherSliderChange set, the call
    /// is skipped while a revert is in progress.
    /// </summary>
    private void UpdateQualitySlider(bool otherSliderChange = false)
    {
        if (otherSliderChange && isRevertingOptions)
            return;

        QualityControlValue = SavedDataManager.Settings.qualityLevelMacro;
        UpdateQualitySliderLabel(otherSliderChange);
    }

    /// <summary>
    /// Shows the name of the current quality step. Other sliders' handlers call this with true, so
    /// during a revert their label refreshes are skipped until RevertAllOptions calls
    /// UpdateQualitySlider once at the end.
    /// </summary>
    private void UpdateQualitySliderLabel(bool otherSliderChange = false)
    {
        if (otherSliderChange && isRevertingOptions)
            return;
        qualitySliderLabel.text = QualitySettingsManager.GetQualityLevelName(QualityControlValue);
    }

    private int AntialiasingControlValue
    {
        get { return antialiasingSlider.Value; }
        set { antialiasingSlider.Value = value; }
    }

    private void AntialiasingSliderChanged(int value)
    {
        if (isLoadingMenu)
            return;

        applyButton.IsInteractive = true;
        UpdateAntialiasingSliderLabel();
        UpdateQualitySliderLabel(true);
    }

    private void UpdateAntialiasingSlider()
    {
        AntialiasingControlValue = SavedDataManager.Settings.antialiasing;
        UpdateAntialiasingSliderLabel();
    }

    /// <summary>
    /// Casts the slider step to the AntiAliasing enum and maps it to a localized label. A step with
    /// no matching case logs an error and leaves the label empty.
    /// </summary>
    private void UpdateAntialiasingSliderLabel()
    {
        string returnTextValue = string.Empty;

        QualitySettingsManager.QualityLevel.AntiAliasing antiAliasingState = (QualitySettingsManager.QualityLevel.AntiAliasing)AntialiasingControlValue;
        switch (antiAliasingState)
        {
            case QualitySettingsManager.QualityLevel.AntiAliasing.None:
                returnTextValue = offText.Value;
                break;
            case QualitySettingsManager.QualityLevel.AntiAliasing.HighPerformance:
                returnTextValue = ScriptLocalization.GUI_Option.SettingLowest;
                break;
            case QualitySettingsManager.QualityLevel.AntiAliasing.Performance:
                returnTextValue = ScriptLocalization.GUI_Option.SettingLow;
                break;
            case QualitySettingsManager.QualityLevel.AntiAliasing.Default:
                returnTextValue = ScriptLocalization.GUI_Option.SettingMedium;
                break;
            case QualitySettingsManager.QualityLevel.AntiAliasing.Quality:
                returnTextValue = ScriptLocalization.GUI_Option.SettingHigh;
                break;
            case QualitySettingsManager.QualityLevel.AntiAliasing.HighQuality:
                returnTextValue = ScriptLocalization.GUI_Option.SettingHighest;
                break;
            default:
                PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", antiAliasingState.GetType(), antiAliasingState);
                break;
        }
        antialiasingSliderLabel.text = returnTextValue;
    }

    private bool VSyncControlValue
    {
        get { return vsyncSlider.Value == 1; }
        set { vsyncSlider.Value = value ? 1 : 0; }
    }

    private void VSyncSliderChanged(int value)
    {
        if (isLoadingMenu)
            return;

        applyButton.IsInteractive = true;
        UpdateVSyncSliderLabel();
    }

    private void UpdateVSyncSlider()
    {
        VSyncControlValue = SavedDataManager.Settings.vsync;
        UpdateVSyncSliderLabel();
    }

    private void UpdateVSyncSliderLabel()
    {
        vsyncSliderLabel.text = VSyncControlValue ? ScriptLocalization.GUI.On : ScriptLocalization.GUI.Off;
    }

    /// <summary>
    /// Getter: minimum plus step, so step 50 reads as 90 with the default minimum of 40. Setter:
    /// rounds the offset, so a saved 90.4 lands on step 50.
    /// </summary>
    private float FieldOfViewControlValue
    {
        get { return minimumFieldOfView + fieldOfViewSlider.Value; }
        set { fieldOfViewSlider.Value = Mathf.RoundToInt(value - minimumFieldOfView); }
    }

    private void FieldOfViewSliderChanged(int value)
    {
        if (isLoadingMenu)
            return;

        applyButton.IsInteractive = true;
        UpdateFieldOfViewSliderLabel();
    }

    private void UpdateFieldOfViewSlider()
    {
        FieldOfViewControlValue = SavedDataManager.Settings.fieldOfView;
        UpdateFieldOfViewSliderLabel();
    }

    private void UpdateFieldOfViewSliderLabel()
    {
        fieldOfViewSliderLabel.text = FieldOfViewControlValue.ToString();
    }

    /// <summary>
    /// Getter: maps the step to a distance through the de-duplicated list. Setter: IndexOf gives -1
    /// for a distance that no preset uses.
    /// </summary>
    private int ShadowDistanceValue
    {
        get { return shadowDistanceValues[shadowDistanceSlider.Value]; }
        set { shadowDistanceSlider.Value = shadowDistanceValues.IndexOf(value); }
    }

    private void ShadowDistanceSliderChanged(int value)
    {
        if (isLoadingMenu)
            return;

        applyButton.IsInteractive = true;
        UpdateShadowDistanceSliderLabel();
        UpdateQualitySliderLabel(true);
    }

    private void UpdateShadowDistanceSlider()
    {
        ShadowDistanceValue = SavedDataManager.Settings.shadowDistance;
        UpdateShadowDistanceSliderLabel();
    }

    /// <summary>
    /// The loop does not break, so the last preset with a matching distance supplies the label
    /// index. For example, presets with qualityIndex 2 and 3 that share one distance show Far. If
    /// nothing matches, the index stays 0 and the label reads Off.
    /// </summary>
    private void UpdateShadowDistanceSliderLabel()
    {
        string returnTextValue = string.Empty;

        // Find the corresponding quality level for the shadow distance:
        int index = 0;
        foreach (var setting in qualityMacroSettings)
        {
            if (setting.shadowDist == ShadowDistanceValue)
            {
                index = setting.qualityIndex;
            }
        }

        switch (index)
        {
            case 0:
                returnTextValue = ScriptLocalization.GUI.Off;
                break;
            case 1:
                returnTextValue = ScriptLocalization.GUI_Option.SettingNear;
                break;
            case 2:
                returnTextValue = ScriptLocalization.GUI_Option.SettingMiddle;
                break;
            case 3:
                returnTextValue = ScriptLocalization.GUI_Option.SettingFar;
                break;
            case 4:
                returnTextValue = ScriptLocalization.GUI_Option.SettingFarther;
                break;
            case 5:
                returnTextValue = ScriptLocalization.GUI_Option.SettingFarthest;
                break;
            default:
                returnTextValue = "<unsupported value>";
                PDLogger.LogErrorFormat(this, "Shadow Distance slider has an unsupported value.");
                break;
        }
        shadowDistanceSliderLabel.text = returnTextValue;
    }

    /// <summary>
    /// The slider runs the opposite way to the stored value. With 4 steps, value 0 (Highest) sits
    /// at step 3 and value 3 (Low) sits at step 0, so moving right raises texture quality.
    /// </summary>
    public int TextureQualityControlValue
    {
        get { return (textureQualitySlider.numberOfSteps - 1) - textureQualitySlider.Value; }
        set { textureQualitySlider.Value = (textureQualitySlider.numberOfSteps - 1) - value; }
    }

    private void TextureQualitySliderChanged(int value)
    {
        if (isLoadingMenu)
            return;

        applyButton.IsInteractive = true;
        UpdateTextureQualitySliderLabel();
        UpdateQualitySliderLabel(true);
    }

    private void UpdateTextureQualitySlider()
    {
        TextureQualityControlValue = SavedDataManager.Settings.textureQuality;
        UpdateTextureQualitySliderLabel();
    }

    /// <summary>
    /// Only values 0 to 3 have labels. Presets giving more than four distinct texture values reach
    /// the unsupported branch.
    /// </summary>
    private void UpdateTextureQualitySliderLabel()
    {
        string returnTextValue = string.Empty;
        switch (TextureQualityControlValue)
        {
            case 0:
                returnTextValue = ScriptLocalization.GUI_Option.SettingHighest;
                break;
            case 1:
                returnTextValue = ScriptLocalization.GUI_Option.SettingHigh;
                break;
            case 2:
                returnTextValue = ScriptLocalization.GUI_Option.SettingMedium;
                break;
            case 3:
                returnTextValue = ScriptLocalization.GUI_Option.SettingLow;
                break;
            default:
                returnTextValue = "<unsupported value>";
                PDLogger.LogErrorFormat(this, "Texture Quality slider has an unsupported value.");
                break;
        }
        textureQualitySliderLabel.text = returnTextValue;
    }

    public bool RearViewControlValue
    {
        get { return rearViewSlider.Value == 1; }
        set { rearViewSlider.Value = value ? 1 : 0; }
    }

    private void UpdateRearViewSliderLabel()
    {
        rearViewSliderLabel.text = RearViewControlValue ? ScriptLocalization.GUI.On : ScriptLocalization.GUI.Off;
    }

    private void UpdateRearViewSlider()
    {
        RearViewControlValue = SavedDataManager.Settings.rearView;
        UpdateRearViewSliderLabel();
    }

    private void RearViewSliderChanged(int value)
    {
        if (isLoadingMenu)
            return;

        applyButton.IsInteractive = true;
        UpdateRearViewSliderLabel();
    }

    /// <summary>
    /// An iterator, so it only runs when passed to StartCoroutine. The resolution is stored only
    /// outside the editor. Settings are saved before any monitor switch.
    /// </summary>
    private IEnumerator ApplyAllOptions()
    {
        if (!Application.isEditor)
        {
            SavedDataManager.Settings.resolution = ResolutionControlValue;
        }

        SavedDataManager.Settings.fullscreen = FullscreenControlValue;

        SavedDataManager.Settings.qualityLevelMacro = QualityControlValue;
        SavedDataManager.Settings.antialiasing = AntialiasingControlValue;
        SavedDataManager.Settings.vsync = VSyncControlValue;
        SavedDataManager.Settings.fieldOfView = FieldOfViewControlValue;
        SavedDataManager.Settings.shadowDistance = ShadowDistanceValue;
        SavedDataManager.Settings.textureQuality = TextureQualityControlValue;
        SavedDataManager.Settings.rearView = RearViewControlValue;

        SavedDataManager.SaveSettingsAsync();
        bool resetResSlider = false;
        // A monitor switch happens only for an existing display index that differs from the stored
        // one. The cursor is hidden and the window is set to a 300x200 fullscreen mode, and after
        // one frame the resolution list is rebuilt for the new monitor's modes.
        if (DisplayWindowValue < Display.displays.Length && PlayerPrefs.GetInt("UnitySelectMonitor") != DisplayWindowValue)
        {
            CursorUtility.SetVisibility(false, false);
            resetResSlider = true;
            PlayerPrefs.SetInt("UnitySelectMonitor", DisplayWindowValue);
            Screen.SetResolution(300, 200, true);
            yield return null;
            InitializeResolutions();
            CursorUtility.SetVisibility(true, false);
        }

        // resetResSlider tells the global apply whether a monitor switch just happened.
        QualitySettingsManager.ApplyGlobalSettings(true, resetResSlider);

        QualitySettingsManager.ApplyPlayerSettings(null);

        // Update the for the case that resolution setting is not supported.
        UpdateResolutionSlider();

        // Apply the camera quality settings to all active players.
        if (RRGameMode.Current != null)
        {
            // Camera quality is reapplied per player because each camera keeps its own settings
            // object.
            var players = RRGameMode.Current.Players;
            for (int i = 0; i < players.Count; i++)
            {
                var cameraSettings = players[i].rrCamera.Settings;
                cameraSettings.ApplyCameraQualitySettings(players[i].rrCamera);
            }
        }

        // Apply all settings to the local networked player.
        if (OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
        {
            OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrCamera.Settings.ApplyCameraQualitySettings(OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrCamera);
        }
        // Clearing the button marks the menu as having no pending changes, which is what
        // BackClicked checks.
        applyButton.IsInteractive = false;
        GUIInputManager.RefreshSelection();
    }

    /// <summary>
    /// Loads every slider from the saved settings while isRevertingOptions suppresses the quality
    /// label refreshes triggered by the other sliders. The quality slider is loaded last, after the
    /// flag is cleared, so its own update actually runs.
    /// </summary>
    private void RevertAllOptions()
    {
        isRevertingOptions = true;
        UpdateResolutionSlider();
        UpdateFullscreenSlider();
        UpdateDisplaySlider();
        UpdateAntialiasingSlider();
        UpdateVSyncSlider();
        UpdateFieldOfViewSlider();
        UpdateShadowDistanceSlider();
        UpdateTextureQualitySlider();
        UpdateRearViewSlider();
        isRevertingOptions = false;
        UpdateQualitySlider(true);

        // Runs after all the updates, so the apply button ends non-interactive whatever the change
        // handlers did while values were being set.
        if (applyButton.IsInteractive)
        {
            applyButton.IsInteractive = false;
            GUIInputManager.RefreshSelection();
        }
    }

    /// <summary>
    /// Regenerates the list of resolution string values.
    /// </summary>
    private void ResetResolutionStringsList()
    {
        resolutionStrings = new List<string>(resolutionsList.Count);
        for (int i = 0; i < resolutionsList.Count; i++)
        {
            resolutionStrings.Add(resolutionsList[i].ToStringDescription());
        }
        resolutionSlider.numberOfSteps = resolutionsList.Count;
    }

    /// <summary>
    /// An interactive apply button means there are unapplied edits, so the user is asked to apply
    /// or discard them. Back runs right after the choice; StartCoroutine has already run the apply
    /// up to its first yield, and a monitor switch finishes on the next frame.
    /// </summary>
    protected override void BackClicked(int playerIndex)
    {
        if (applyButton.IsInteractive)
        {
            GUIManager.ConfirmationDialog.ShowWithChoice(playerIndex, applyChangesText.Value,
                null,
                null,
                null,
                delegate (ConfirmationDialog.Response response)
                {
                    if (response == ConfirmationDialog.Response.Affirmative)
                    {
                        base.StartCoroutine(ApplyAllOptions());
                    }
                    else
                    {
                        RevertAllOptions();
                    }
                    Back();
                });
        }
        else
        {
            Back();
        }
    }

    /// <summary>
    /// Returns to the pause menu during a game mode or online play, and to the main options menu
    /// otherwise.
    /// </summary>
    void Back()
    {
        if(RRGameMode.Current != null)
        {
            GUIManager.PauseMenu.Show();
        }
        else if(OnlineMultiplayerController.onlineModeOn)
        {
            GUIManager.PauseMenu.Show();
        }
        else
        {
            GUIManager.MainOptionsMenu.Show();
        }
    }

    void Resume()
    {
        HideGUIPopup(true);
        GUIManager.NavBar.Hide();
        Manager<RROverseer>.Instance.SetPauseState(false, null, 0.25f);
    }

    /// <summary>
    /// The player index is ignored; any player's click applies the shared settings.
    /// </summary>
    private void ApplyButtonClicked(int playerIndex)
    {
        base.StartCoroutine(ApplyAllOptions());
    }
    #endregion
}
