/*
 * Options menu that opens the video, sound, input and credits screens, offers a profile reset
 * behind a confirmation, and picks the language with a stepped slider. Initialization fills the
 * slider with every language the localization manager lists, labels each one with the
 * thisLanguageText term's translation in that language, and restores the saved choice. Each slider
 * move saves the setting at once and shows the restart prompt the first time the pick differs from
 * the language active at start. The label's font comes from the text style's per-language mapping
 * and is reassigned every frame while this menu is current.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BradaNo.Tools;
using BradaNo.Tools.NGUI;
using UnityEngine;

public class MainOptionsMenu : GUIMenu
{
    [SerializeField] private LocalizedString thisLanguageText;
    [SerializeField] private LocalizedString restartPromptText;
    [SerializeField] private LocalizedString resetConfirmationText;
    [SerializeField] private GUISlider languageSlider;
	[SerializeField] private UILabel languageSliderLabel;
    [SerializeField] private GUITextState languageTextState;
    [SerializeField] private GUIInteractable languageInteractable;
    [SerializeField] private GUIInteractable videoOptionsButton;
    [SerializeField] private GUIInteractable soundOptionsButton;
    [SerializeField] private GUIInteractable inputOptionsButton;
    [SerializeField] private GUIInteractable resetPlayerDataButton;
    [SerializeField] private GUIInteractable creditsButton;

    /// <summary>
    /// Language active when the menu was initialized; slider picks are compared against it to
    /// decide whether to show the restart prompt.
    /// </summary>
    private string originalLanguage;
    private List<string> languageStrings;
	private List<string> localizedLanguageStrings;
    private List<FontLanguageMapping> sliderFontList;
    private UIFont languageSliderFont;
    /// <summary>
    /// Limits the restart prompt to one showing per menu instance, even when the player switches
    /// back and then changes again.
    /// </summary>
    private bool didPromptUserToRestart = false;

    /// <summary>
    /// Converts between the slider's step index and a language name; an unknown name makes IndexOf
    /// return -1, which goes to the slider unchanged.
    /// </summary>
    private string LanguageControlValue
    {
        get { return languageStrings[languageSlider.Value]; }
        set { languageSlider.Value = (languageStrings.IndexOf(value)); }
    }

    void LanguageSliderChanged(int value)
    {
        UpdateLanguageSliderLabel();

        string lang = LanguageControlValue;
        SavedDataManager.CurrentProfileSettings.language = lang;
        // The setting is saved on every step rather than when the menu is left.
        SavedDataManager.SaveCurrentProfileSettingsAsync();

        bool isLanguageChanged = lang != originalLanguage;
        if (isLanguageChanged && !didPromptUserToRestart)
        {
            didPromptUserToRestart = true;
            GUIManager.ConfirmationDialog.Show(4, restartPromptText.Value, null, null, null);
        }


    }

    void UpdateLanguageSliderLabel()
    {
        int languageIndex = languageStrings.IndexOf(LanguageControlValue);
        languageSliderLabel.text = localizedLanguageStrings[languageIndex];

        TextStylesContainer container = RROverseer.Instance.TextStyleData;
        List<FontLanguageMapping> fonts = container.FindStyle(languageTextState.normalStyle.value).fonts;
        // A font is matched by comparing the Language enum's description with the language name;
        // when nothing matches, the English entry is used.
        FontLanguageMapping mapping = fonts.FirstOrDefault(f => f.Language.GetDescription() == languageStrings[languageIndex]);
        //Every language should have an english external font mapping.
        if (mapping == null)
            mapping = fonts.FirstOrDefault(f => f.Language == Language.English);

        // The font is only stored here; Update assigns it to the label each frame.
        languageSliderFont = mapping.font.value;

        List<SpacingLanguageMapping> spacings = container.FindStyle(languageTextState.normalStyle.value).spacingXByLanguage;
        // Spacing is touched only when the style defines per-language spacing. A missing entry for
        // this language resets spacing to 0, and IgnoreTextStyle is set before MarkAsChanged
        // forces a refresh.
        if(spacings != null && spacings.Count > 0)
        {
            SpacingLanguageMapping mapping_ = spacings.FirstOrDefault(s => s.Language.GetDescription() == languageStrings[languageIndex]);

            if (mapping_ != null)
            {
                languageSliderLabel.spacingX = mapping_.spacing.value;
            } else
            {
                languageSliderLabel.spacingX = 0;
            }

            languageSliderLabel.IgnoreTextStyle = true;
            //Force the label to change states.
            languageSliderLabel.MarkAsChanged();
        }
    }



    protected override void AttemptInitializeGUIPopup()
    {
        base.AttemptInitializeGUIPopup();
        videoOptionsButton.onClick = VideoOptionsButtonClicked;
        soundOptionsButton.onClick = SoundOptionsButtonClicked;
        inputOptionsButton.onClick = InputOptionsButtonClicked;
        resetPlayerDataButton.onClick = ResetDataButtonClicked;
        creditsButton.onClick = CreditsButtonClicked;

        // Reset so the label starts out using its style; UpdateLanguageSliderLabel may switch this
        // on again.
        languageSliderLabel.IgnoreTextStyle = false;

        originalLanguage = I2.Loc.LocalizationManager.CurrentLanguage;
        languageStrings = I2.Loc.LocalizationManager.GetAllLanguages();
        localizedLanguageStrings = new List<string>(languageStrings);
        // Entry i takes the term's translation at column i, so the term's Languages must be
        // ordered like GetAllLanguages; without the term, the raw language names stay.
        for (int i = 0; i < languageStrings.Count; i++)
        {
            I2.Loc.TermData originalLanguageName = thisLanguageText.TermData;
            if (originalLanguageName != null)
            {
                localizedLanguageStrings[i] = originalLanguageName.Languages[i];
            }
        }

        
        languageSlider.numberOfSteps = languageStrings.Count;
        languageSlider.onValueChange = LanguageSliderChanged;

        LanguageControlValue = SavedDataManager.CurrentProfileSettings.language;
        UpdateLanguageSliderLabel();
    }


    public void Show()
    {
        ShowInternal(null, SystemInputOnly);
    }


    #region Reset Save Idea
    /// <summary>
    /// Skipped when no profile is selected (index -1); the menu is non-interactive while that
    /// profile's saves are reset.
    /// </summary>
    IEnumerator ResetPlayerData()
    {
        if (SavedDataManager.CurrentProfileIndex != -1)
        {
            SetInteractive(false);
            yield return StartCoroutine(SavedDataManager.ResetProfileSaves(SavedDataManager.CurrentProfileIndex));
            SetInteractive(true);
        }
        
        yield break;
    }
    #endregion

    void Update()
    {
        base.Update();

        if (GUIMenu.CurrentMenu == this)
        {
            //Constant checking that's not a good idea, there isn't a good "this language has changed" event to hook, so this will do...
            languageSliderLabel.bitmapFont = languageSliderFont;
        }
    }

    /// <summary>
    /// In main-menu mode, back returns to the main menu; in any other mode it opens the pause menu.
    /// </summary>
    protected override void BackClicked(int playerIndex)
    {
        if (GUIManager.CurrentGUIMode == GUIManager.GUIMode.MainMenu)
        {
                GUIManager.MainMenu.Show(false);
        }
        else
        {
            GUIManager.PauseMenu.Show();
        }
    }

    void VideoOptionsButtonClicked(int playerIndex)
    {

            GUIManager.VideoOptionsMenu.Show();
    }

    void SoundOptionsButtonClicked(int playerIndex)
    {

        GUIManager.SoundOptionsMenu.Show();
    }

    void InputOptionsButtonClicked(int playerIndex)
    {
            GUIManager.InputOptionsMenu.Show();
    }

    void ResetDataButtonClicked(int playerIndex)
    {
        // Only an affirmative answer starts the reset coroutine; any other response does nothing.
        GUIManager.ConfirmationDialog.ShowWithChoice(playerIndex, resetConfirmationText.Value, null, null, null,
            delegate (ConfirmationDialog.Response response)
            {
                if (response == ConfirmationDialog.Response.Affirmative)
                {
                    StartCoroutine(ResetPlayerData());
                }
            });
    }

    private void CreditsButtonClicked(int playerindex)
    {
        // After a half-second fade the credits open, and closing them reopens this menu through
        // GUIManager.
        GUIManager.FadeOut(0.5f, () =>
        {
            GUIManager.CreditsMenu.Show(() =>
            {
                GUIManager.MainOptionsMenu.Show();
            });
        });
    }
}
