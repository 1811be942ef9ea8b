/// <summary>
/// Declares an empty subclass of TAGSubstanceAbstractMeleeWpn with no added members.
/// </summary>
public class TAGSubstanceEnergyMelee : TAGSubstanceAbstractMeleeWpn { }
