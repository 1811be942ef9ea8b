/*
 * Shows the current campaign's story text in a menu that takes system input only, records once in
 * the profile save that the story was seen, and hides on continue.
 */
using System;
using BradaNo.Tools.Xbox;
using UnityEngine;

public class StoryMenu : GUIMenu {
    [SerializeField]
    private UILabel contentsLabel;

    public void Show(Action onHide) {
        ShowInternal(onHide, SystemInputOnly);

        if (!SavedDataManager.CurrentProfileSave.hasSeenStory) {
            SavedDataManager.CurrentProfileSave.hasSeenStory = true;
            SavedDataManager.SaveCurrentProfileSaveAsync();
        }

        // The cast assumes the story menu only opens in the normal campaign mode.
        RRGameMode_CampaignNormal gameMode = RRGameMode.Current as RRGameMode_CampaignNormal;
        contentsLabel.text = gameMode.CampaignData.StoryText;
    }

    protected override void ContinueClicked(int playerIndex) {
        HideGUIPopup(false);
    }
}
