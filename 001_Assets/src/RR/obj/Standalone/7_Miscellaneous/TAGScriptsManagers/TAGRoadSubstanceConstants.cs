#region 1-TAG Road Substances

/// <summary>
/// Serves to construct the instances of TAGSubstanceSnowyRoad.
/// </summary>
public class TAGSubstanceSnowyRoad: TAGSubstanceRoad
{
	#region Constructors
	
	/// <summary>
	/// Adds no state; the type alone marks snowy road surfaces.
	/// </summary>
	public TAGSubstanceSnowyRoad()
	{}
	
#endregion
}
#endregion
