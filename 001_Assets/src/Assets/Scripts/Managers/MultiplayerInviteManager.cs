/*
 * Creates a public Steam lobby and invites friends to it through the Steam overlay. Initialize
 * registers OnLobbyCreated as the handler for the lobby-creation call, and CreateLobby starts that
 * call. OnLobbyCreated then stores the host's name, address and port as lobby data before it opens
 * the invite dialog.
 */
using Steamworks;
using UnityEngine;

public static class MultiplayerInviteManager {

	private static CallResult<LobbyCreated_t> m_LobbyCreatedCallResult;

	public static void Initialize() {
		// Must run before ShowInviteMenu; otherwise CreateLobby calls Set on a null field.
		m_LobbyCreatedCallResult = CallResult<LobbyCreated_t>.Create(OnLobbyCreated);
	}

	public static void ShowInviteMenu() {
		Debug.Log(OnlineMultiplayerController.Instance.ipAddress);
		Debug.Log(OnlineMultiplayerController.Instance.port);
		CreateLobby();
	}

	private static void CreateLobby() {
		// Returns a handle at once; the outcome arrives later through the call result.
		SteamAPICall_t handle = SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePublic, 8);
		m_LobbyCreatedCallResult.Set(handle);

	}


	private static void OnLobbyCreated(LobbyCreated_t pCallback, bool bIOFailure) {
		if(pCallback.m_eResult == EResult.k_EResultOK) {
			Debug.Log("Lobby created -- SUCCESS!");
		} else {
			Debug.Log("Lobby created -- failure ...");
		}

		string name = SteamFriends.GetPersonaName();
		CSteamID steamIDLobby = pCallback.m_ulSteamIDLobby;
		Debug.Log("Created Steam Lobby " + steamIDLobby.ToString());

		// Lobby data values are strings, so the port below is stored as text.
		SteamMatchmaking.SetLobbyData(pCallback.m_ulSteamIDLobby, "name", name + "'s game");

		SteamMatchmaking.SetLobbyData(pCallback.m_ulSteamIDLobby, "ipAddress", NetworkManager_Custom.ipToUse);
		SteamMatchmaking.SetLobbyData(pCallback.m_ulSteamIDLobby, "port", NetworkManager_Custom.portToUse.ToString());


		Debug.Log(SteamMatchmaking.SetLobbyData(pCallback.m_ulSteamIDLobby, "ipAddress", NetworkManager_Custom.ipToUse).ToString());

		SteamMatchmaking.GetLobbyData(pCallback.m_ulSteamIDLobby, "ipAddress");
		Debug.Log(SteamMatchmaking.GetLobbyData(pCallback.m_ulSteamIDLobby, "ipAddress"));

		Debug.Log(steamIDLobby);

		SteamFriends.ActivateGameOverlayInviteDialog(steamIDLobby);
	}
}
