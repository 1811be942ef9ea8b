/// <summary>
/// Declares another empty TAGSubstanceAbstractProjectile subclass with no members of its own.
/// </summary>
public class TAGSubstanceBullet : TAGSubstanceAbstractProjectile { }
