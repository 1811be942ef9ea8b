/// <summary>
/// Declares an empty subclass of TAGSubstance that adds no members.
/// </summary>
public class TAGSubstanceArmor : TAGSubstance { }
