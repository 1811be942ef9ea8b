/// <summary>
/// The state of an unfinished campaign, saved at the start of each mission so it can be restored after a crash.
/// </summary>
public class CampaignState
{
    public int levelIndex;
    public PlayerState[] playerStates;
}
