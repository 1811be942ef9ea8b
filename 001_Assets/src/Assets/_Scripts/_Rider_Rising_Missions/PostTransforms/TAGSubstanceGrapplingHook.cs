/// <summary>
/// Empty subclass of TAGSubstanceAbstractProjectile; it declares no fields or methods.
/// </summary>
public class TAGSubstanceGrapplingHook : TAGSubstanceAbstractProjectile { }
