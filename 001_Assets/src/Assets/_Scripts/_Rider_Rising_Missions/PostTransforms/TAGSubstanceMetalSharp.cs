/// <summary>
/// Declares an empty TAGSubstanceAbstractMeleeWpn subclass with no members of its own.
/// </summary>
public class TAGSubstanceMetalSharp : TAGSubstanceAbstractMeleeWpn { }
