/// <summary>
/// Declares an empty subclass of TAGSubstanceRoad that adds no members.
/// </summary>
public class TAGSubstanceDirtyRoad : TAGSubstanceRoad { }
