public abstract class TAGSubstanceAbstractVehicleRelated : TAGSubstance { }
