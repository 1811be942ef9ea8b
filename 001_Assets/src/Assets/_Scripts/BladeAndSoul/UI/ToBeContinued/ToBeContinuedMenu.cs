/*
 * Shows the game mode's to-be-continued text with system input only, sets the profile's seen flag
 * once and saves it, and hides when continue is clicked.
 */
using System;
using BradaNo.Tools.Xbox;
using UnityEngine;

public class ToBeContinuedMenu : GUIMenu {
    [SerializeField]
    private UILabel contentsLabel;

    public void Show(Action onHide) {
        ShowInternal(onHide, SystemInputOnly);

        if (!SavedDataManager.CurrentProfileSave.hasSeenToBeContinued) {
            SavedDataManager.CurrentProfileSave.hasSeenToBeContinued = true;
            SavedDataManager.SaveCurrentProfileSaveAsync();
        }

        contentsLabel.text = RRGameMode.Current.ToBeContinuedText;
    }

    protected override void ContinueClicked(int playerIndex) {
        HideGUIPopup(false);
    }
}
