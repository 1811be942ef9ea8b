/*
 * Lists the candidate players on buttons and starts a vote to kick the one chosen. Initialize must
 * be called with the candidate actors before Show, because Show reads the length of
 * possiblePlayersToKick. Show wires every button to the confirmation flow and hides the buttons
 * past the number of candidates. After the player confirms and dismisses a notice, the menu
 * returns to the pause menu and sends a vote command carrying the target's network id and the
 * local actor's network id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;

public class KickPlayersMenu : GUIMenu 
{
	[SerializeField] private LocalizedString kickPlayerConfirmationText;
	[SerializeField] private List<GUIInteractable> playerButtons;
	[SerializeField] private UILabel[] playerNames;
	[SerializeField] private UISprite[] playerImages;

	private RRActor[] possiblePlayersToKick;

	protected override void AttemptInitializeGUIPopup()
	{
		base.AttemptInitializeGUIPopup();
	}

	public void Show()
	{
		for (int i = 0; i < playerButtons.Count; i++)
		{
			// The clicked button's slot is found with IndexOf(button) when the click happens, so
			// the callback does not depend on the loop variable; that slot then indexes
			// possiblePlayersToKick.
			playerButtons[i].onClickWithReference = (GUIInteractable button, int playerIndex) =>
			{
				ShowKickPlayerConfirmation(playerButtons.IndexOf(button), playerIndex);
			};
			// playerNames uses the same index i, so it needs at least as many labels as there are
			// candidates shown.
			if (possiblePlayersToKick.Length > i)
			{
				playerButtons[i].gameObject.SetActive(true);
				playerNames[i].text = possiblePlayersToKick[i].myMultiplayerActorControllerScript.syncSteamUsername;
			}
			else
			{
				playerButtons[i].gameObject.SetActive(false);
			}

		}
		ShowInternal(null, SystemInputOnly);
	}

	protected override void BackClicked(int playerIndex)
	{
		GUIManager.PauseMenu.Show();
	}

	private void ShowKickPlayerConfirmation(int playerIndexToKick, int playerIndexPressingButton)
	{
		RRActor playerToKick = possiblePlayersToKick[playerIndexToKick];
		GUIManager.ConfirmationDialog.ShowWithChoice(playerIndexPressingButton, string.Format(kickPlayerConfirmationText.Value, playerToKick.myMultiplayerActorControllerScript.syncSteamUsername),null, null, null, (response) => {
			if (response == ConfirmationDialog.Response.Affirmative)
			{
				GUIManager.ConfirmationDialog.Show(4, "Your team will now vote to kick this player.", null, null, () =>
					{
						GUIManager.PauseMenu.Show();
						// Both network ids come from each actor's NetworkIdentity component, which
						// is looked up only after the notice is dismissed.
						NetworkInstanceId targetNetId = playerToKick.gameObject.GetComponent<NetworkIdentity>().netId;
						NetworkInstanceId myNetId = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.gameObject.GetComponent<NetworkIdentity>().netId;
						OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdStartKickPlayerVote(targetNetId, myNetId);
					}
				);
				
			}
		});
		
	}

	public void Initialize(RRActor[] possiblePlayersToKick)
	{
		this.possiblePlayersToKick = possiblePlayersToKick;
	}
}
