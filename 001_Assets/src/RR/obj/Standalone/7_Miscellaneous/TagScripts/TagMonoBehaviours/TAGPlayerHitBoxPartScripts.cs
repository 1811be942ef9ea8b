using UnityEngine;

/// <summary>
/// This serves as the body for riders. 
/// </summary>
public class TAGRiderBodyArea : TAGRiderPart
{
	/// <summary>
	/// Auto-property, so Unity does not serialize it; it must be assigned at runtime.
	/// </summary>
	public RRActor associatedActor { get; set; }
}

/// <summary>
/// This serves as the head for riders. Calls for hits to the head end the game automatically, so use it wisely.
/// </summary>
public class TAGRiderHeadArea : TAGRiderPart
{
}
