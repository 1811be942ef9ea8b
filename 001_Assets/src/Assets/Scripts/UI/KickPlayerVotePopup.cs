/*
 * Shows a popup that asks the local player to vote on kicking a teammate, and sends that vote to
 * the server. Show stores the team's vote info from OnlineMultiplayerController, sets up keyboard
 * or gamepad prompts and puts the target's username in the title. Show must run before Update,
 * because Update reads that stored info. While the component is enabled, Update checks the yes/no
 * inputs each frame and refreshes how many votes are still needed. A press sends the vote and
 * hides the popup, which stops the checks.
 */
using UnityEngine;
using UnityEngine.UI;
using BradaNo.Tools;

public class KickPlayerVotePopup : MonoBehaviour {
    [SerializeField]
    LocalizedString kickPlayerTitleText;
    [SerializeField]
    LocalizedString votesNeededDisplayText;
    [SerializeField]
    GameObject gamepadIconsParent;
    
    [SerializeField]
    GameObject keyboardIconsParent;
    [SerializeField]
    Image keyboardYesKeyImageBackground;
    [SerializeField]
    Image keyboardNoKeyImageBackground;
    [SerializeField]
    Image keyboardYesKeyImageOverlay;
    [SerializeField]
    Image keyboardNoKeyImageOverlay;
    [SerializeField]
    Text keyboardYesText;
    [SerializeField]
    Text keyboardNoText;

    [SerializeField]
    Text kickPlayerTitleTextLabel;
    [SerializeField]
    Text votesNeededDisplayTextLabel;

    /// <summary>
    /// Stored once in Show and then read by Update and CheckForKickVoteInput.
    /// </summary>
    private OnlineMultiplayerController.KickPlayerVoteInfo myKickPlayerVoteInfo;

    public void Show() {
        enabled = true;
        gameObject.SetActive(true);
        myKickPlayerVoteInfo = OnlineMultiplayerController.Instance.MyTeamKickPlayerVoteInfo;
        UpdateButtonDisplay();
        kickPlayerTitleTextLabel.text = string.Format(kickPlayerTitleText.Value, myKickPlayerVoteInfo.playerToBeKicked.syncSteamUsername);
    }

    void UpdateButtonDisplay() {
        // With mouse and keyboard, the keyboard key prompts are filled from the local actor's
        // input bindings. With any other input source, only the gamepad icon group is shown.
        bool keyboardInUse = Manager<RROverseer>.Instance.persistentOnlineData.playerInputSource == BradaNo.Tools.Input.InputSource.MouseAndKeyboard;
        if (keyboardInUse) {
            keyboardIconsParent.SetActive(true);
            gamepadIconsParent.SetActive(false);
            RRActor localActor = OnlineMultiplayerController.Instance.localActorOnThisComputer;
            RRActorController controller = localActor.ActorController;
            BradaNo.Tools.Input.InputProvider inputProvider = controller.InputProvider;

            BradaNo.Tools.Input.BindingDisplayInfo yesKeyInfo = inputProvider.GetDisplayInfo("KickPlayerVoteYes");
            keyboardYesKeyImageBackground.sprite.name = yesKeyInfo.backgroundSpriteName;
            // When the binding has an overlay sprite name, the overlay image is shown and the text
            // is hidden. Otherwise the binding's overlay text is shown instead.
            if (yesKeyInfo.overlaySpriteName != null) {
                keyboardYesKeyImageOverlay.gameObject.SetActive(true);
                keyboardYesKeyImageOverlay.sprite.name = yesKeyInfo.overlaySpriteName;
                keyboardYesText.gameObject.SetActive(false);
            } else {
                keyboardYesKeyImageOverlay.gameObject.SetActive(false);
                keyboardYesText.text = yesKeyInfo.overlayText;
                keyboardYesText.gameObject.SetActive(true);
            }

            BradaNo.Tools.Input.BindingDisplayInfo noKeyInfo = inputProvider.GetDisplayInfo("KickPlayerVoteNo");
            keyboardNoKeyImageBackground.sprite.name = noKeyInfo.backgroundSpriteName;
            if (noKeyInfo.overlaySpriteName != null) {
                keyboardNoKeyImageOverlay.gameObject.SetActive(true);
                keyboardNoKeyImageOverlay.sprite.name = noKeyInfo.overlaySpriteName;
                keyboardNoText.gameObject.SetActive(false);
            } else {
                keyboardNoKeyImageOverlay.gameObject.SetActive(false);
                keyboardNoText.text = noKeyInfo.overlayText;
                keyboardNoText.gameObject.SetActive(true);
            }
        } else {
            keyboardIconsParent.SetActive(false);
            gamepadIconsParent.SetActive(true);
        }
    }

    public void Hide() {
        // Disabling the component as well as the object stops Update, so no more vote input is
        // read.
        enabled = false;
        gameObject.SetActive(false);
    }

    public void Update() {
        CheckForKickVoteInput();

        // Shows how many yes votes are still missing. With 3 needed and 1 yes vote so far, the
        // format receives 2.
        votesNeededDisplayTextLabel.text = string.Format(votesNeededDisplayText.Value, myKickPlayerVoteInfo.votesNeededToBeKicked - myKickPlayerVoteInfo.numberOfYesVotes);
    }

    void CheckForKickVoteInput() {
        RRActor localActor = OnlineMultiplayerController.Instance.localActorOnThisComputer;
        // No input is read until this computer has a local actor and Show has stored the vote
        // info.
        if (localActor != null) {
            RRActorController controller = localActor.ActorController;
            if (myKickPlayerVoteInfo != null) {
                if (controller.KickPlayerVoteYes.Pressed) {
                    OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdTellServerMyVote(true);
                    // Hiding after sending the vote stops Update from running, so later presses
                    // send nothing more.
                    Hide();
                }
                if (controller.KickPlayerVoteNo.Pressed) {
                    OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdTellServerMyVote(false);
                    Hide();
                }
            }
        }
    }
}
