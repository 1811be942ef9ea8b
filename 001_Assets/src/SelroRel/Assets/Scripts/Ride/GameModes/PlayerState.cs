/// <summary>
/// One player's part of the campaign crash-restore state.
/// </summary>
public struct PlayerState
{
    public float playerHealth;
    public float playerMaxHealth;
    public float playerNitro;
    public int playerCash;
    public int playerXP;
    /// <summary>Indices into GeneralData.AllWeapons of the weapons in the player's inventory.</summary>
    public int[] weaponIndices;
}
