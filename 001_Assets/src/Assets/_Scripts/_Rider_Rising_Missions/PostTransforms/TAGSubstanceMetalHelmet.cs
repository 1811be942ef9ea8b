/// <summary>
/// Defines another empty class deriving directly from TAGSubstance, with no members.
/// </summary>
public class TAGSubstanceMetalHelmet : TAGSubstance { }
