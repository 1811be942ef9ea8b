/// <summary>
/// Empty TAGSubstance subclass; it adds no fields, methods or behavior.
/// </summary>
public class TAGSubstanceConcrete : TAGSubstance { }
