/// <summary>
/// The team a player picks in the online multiplayer join menu (the team slider's values).
/// </summary>
public enum Team
{
    Red,
    Blue
}
