/// <summary>
/// Declares an empty subclass of TAGSubstanceTerrain that adds no members.
/// </summary>
public class TAGSubstanceDesertTerrain : TAGSubstanceTerrain { }
