public abstract class TAGSubstanceAbstractMeleeWpn : TAGSubstance { }
