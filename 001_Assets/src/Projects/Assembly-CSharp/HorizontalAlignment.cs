/// <summary>
/// Where something sits along a horizontal line.
/// </summary>
public enum HorizontalAlignment
{
    Left,
    Center,
    Right
}
