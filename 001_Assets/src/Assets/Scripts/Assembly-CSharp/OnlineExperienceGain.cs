/*
 * Adds online experience to the current profile, turning each full level's cost into a level-up,
 * then saves the profile.
 */
using UnityEngine;

public class OnlineExperienceGain : MonoBehaviour
{
	public void AddExperienceToPlayer(int expToAdd)
	{
		SavedDataManager.CurrentProfileSettings.onlinePlayerExperience += expToAdd;
		// Can level up several times: at level 1 with 0 experience, gaining 5000 pays 1500 and
		// then 3000, leaving 500 at level 3.
		while (SavedDataManager.CurrentProfileSettings.onlinePlayerExperience >= ExperienceToGainPerLevel(SavedDataManager.CurrentProfileSettings.onlinePlayerLevel))
		{
			SavedDataManager.CurrentProfileSettings.onlinePlayerExperience -= ExperienceToGainPerLevel(SavedDataManager.CurrentProfileSettings.onlinePlayerLevel);
			SavedDataManager.CurrentProfileSettings.onlinePlayerLevel++;
		}
		SavedDataManager.SaveCurrentProfileSettingsAsync();
	}

	/// <summary>
	/// Cost rises 1500 per level to 7500 at level 5, then 1000 per level to 18500 at 16, then 500
	/// per level to 21500 at 22, and stays 22000 after that.
	/// </summary>
	public int ExperienceToGainPerLevel(int playerLevel)
	{
		if (playerLevel < 6)
		{
			return playerLevel * 1500;
		}
		if (playerLevel < 17)
		{
			return 7500 + (playerLevel - 5) * 1000;
		}
		if (playerLevel < 23)
		{
			return 18500 + (playerLevel - 16) * 500;
		}
		return 22000;
	}
}
