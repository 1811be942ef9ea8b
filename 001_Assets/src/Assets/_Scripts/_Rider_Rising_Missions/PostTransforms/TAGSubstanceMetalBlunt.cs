/// <summary>
/// Empty TAGSubstanceAbstractMeleeWpn subclass; it adds no fields or methods.
/// </summary>
public class TAGSubstanceMetalBlunt : TAGSubstanceAbstractMeleeWpn { }
