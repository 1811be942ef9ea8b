public abstract class TAGSubstanceAbstractProjectile : TAGSubstance { }
