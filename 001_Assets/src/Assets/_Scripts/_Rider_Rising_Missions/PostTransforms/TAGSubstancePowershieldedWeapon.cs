/// <summary>
/// Empty subclass of TAGSubstanceAbstractMeleeWpn; it declares no fields or methods.
/// </summary>
public class TAGSubstancePowershieldedWeapon : TAGSubstanceAbstractMeleeWpn { }
