/// <summary>
/// Defines an empty class deriving from TAGSubstanceAbstractMeleeWpn, adding no members.
/// </summary>
public class TAGSubstanceShoe : TAGSubstanceAbstractMeleeWpn { }
