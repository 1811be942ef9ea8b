/// <summary>
/// Declares an empty subclass of TAGSubstanceProp that adds no members.
/// </summary>
public class TAGSubstanceMetalProp : TAGSubstanceProp { }
