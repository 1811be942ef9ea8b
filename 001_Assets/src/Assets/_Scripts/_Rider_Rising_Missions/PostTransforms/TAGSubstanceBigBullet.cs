/// <summary>
/// Declares an empty subclass of TAGSubstanceAbstractProjectile with no added members.
/// </summary>
public class TAGSubstanceBigBullet : TAGSubstanceAbstractProjectile { }
