/// <summary>
/// Empty TAGSubstanceAbstractMeleeWpn subclass; it declares no fields, methods or behavior.
/// </summary>
public class TAGSubstanceWoodWeapon : TAGSubstanceAbstractMeleeWpn { }
