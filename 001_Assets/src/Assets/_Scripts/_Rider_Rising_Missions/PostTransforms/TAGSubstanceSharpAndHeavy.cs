/// <summary>
/// Declares another empty TAGSubstanceAbstractMeleeWpn subclass that adds no members.
/// </summary>
public class TAGSubstanceSharpAndHeavy : TAGSubstanceAbstractMeleeWpn { }
