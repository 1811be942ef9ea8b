/// <summary>
/// Which roads a RoadSelectorAttribute field lets the designer pick from.
/// </summary>
public enum RoadSelection
{
    All
}
