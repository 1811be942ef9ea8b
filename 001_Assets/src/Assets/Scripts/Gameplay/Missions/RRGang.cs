/// <summary>
/// The gangs an enemy rider can belong to.
/// </summary>
public enum RRGang
{
    None,
    JACKAL,
    PHANTOM,
    REAPER,
    SIGMA
}
