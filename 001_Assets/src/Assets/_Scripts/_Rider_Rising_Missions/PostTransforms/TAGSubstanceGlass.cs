/// <summary>
/// Defines an empty class deriving from TAGSubstance, with no members.
/// </summary>
public class TAGSubstanceGlass : TAGSubstance { }
