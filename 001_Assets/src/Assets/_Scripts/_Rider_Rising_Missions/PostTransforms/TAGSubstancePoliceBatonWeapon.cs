/// <summary>
/// Defines an empty class deriving from TAGSubstanceAbstractMeleeWpn, with no members.
/// </summary>
public class TAGSubstancePoliceBatonWeapon : TAGSubstanceAbstractMeleeWpn { }
