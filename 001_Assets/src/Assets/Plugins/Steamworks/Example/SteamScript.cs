/*
 * Logs Steam overlay open and close events by registering a Steamworks overlay callback in
 * OnEnable. A second handler logs the current player count, or an error when that request fails.
 */
using UnityEngine;
using Steamworks;
using UnityEngine.SceneManagement;

public class SteamScript : MonoBehaviour {

	protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

	private void OnEnable () {
		m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
	}

	private void OnGameOverlayActivated (GameOverlayActivated_t pCallback) {
		// m_bActive is a byte flag, so any nonzero value counts as the overlay opening.
		if (pCallback.m_bActive != 0) {
			Debug.Log("Steam Overlay has been activated");
		} else {
			Debug.Log("Steam Overlay has been closed");
		}
	}

	void OnNumberOfCurrentPlayers(NumberOfCurrentPlayers_t pCallback, bool bIOFailure) {
		// The request counts as failed on an IO failure or when m_bSuccess is anything other than
		// 1.
		if (pCallback.m_bSuccess != 1 || bIOFailure) {
			Debug.Log("There was an error retrieving the NumberOfCurrentPlayers.");
		} else {
			Debug.Log("The number of players playing your game: " + pCallback.m_cPlayers);
		}
	}
}
