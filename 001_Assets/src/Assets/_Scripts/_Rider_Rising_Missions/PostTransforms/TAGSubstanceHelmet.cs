/// <summary>
/// Declares an empty TAGSubstance subclass that adds no fields or methods.
/// </summary>
public class TAGSubstanceHelmet : TAGSubstance { }
