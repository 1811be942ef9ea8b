/*
 * Fills one player's health and nitro bars and labels. Initialize stores the player index, and
 * each RefreshDisplay call rereads the live values. The index is checked against the current
 * player list on every refresh, and the default -1 keeps the panel hidden until a valid index is
 * set.
 */
using UnityEngine;

public class PlayerStatsDisplay : MonoBehaviour {

	private const string labelFormat = "{0:N0} / {1:N0}";

	[SerializeField] private UIProgressBar healthBar = null;
	[SerializeField] private UILabel healthLabel = null;
	[SerializeField] private UIProgressBar nitroBar = null;
	[SerializeField] private UILabel nitroLabel = null;

	private int playerIndex = -1;

	public void Initialize(int playerIndex) {
		this.playerIndex = playerIndex;
	}

	public void RefreshDisplay() {
		if (this.playerIndex >= 0 && this.playerIndex < RRGameMode.Current.Players.Count) {
			var player = RRGameMode.Current.Players[this.playerIndex];

			float currentHealth = player.health.CurrentHealth;
			float maxHealth = player.stats.currentMaxHealth;
			// Bars take the current/max fraction, and labels round both numbers with N0, so 75.6
			// of 100 reads "76 / 100".
			this.healthBar.value = currentHealth / maxHealth;
			this.healthLabel.text = string.Format(labelFormat, currentHealth, maxHealth);

			float currentNitro = player.stats.CurrentNitro;
			float maxNitro = player.stats.actualMaxNitro;
			this.nitroBar.value = currentNitro / maxNitro;
			this.nitroLabel.text = string.Format(labelFormat, currentNitro, maxNitro);

			this.gameObject.SetActive(true);
		}
		else {
			this.gameObject.SetActive(false);
		}
	}
}
