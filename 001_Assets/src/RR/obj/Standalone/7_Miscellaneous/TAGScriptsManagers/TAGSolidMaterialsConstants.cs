/// <summary>
/// Serves to construct the instances of TAGSubstanceSnowyTerrain.
/// </summary>
public class TAGSubstanceSnowyTerrain : TAGSubstanceTerrain
{
	#region Constructors
	
	/// <summary>
	/// Adds no state; the type alone marks snowy terrain surfaces.
	/// </summary>
	public TAGSubstanceSnowyTerrain()
	{}
	
	#endregion
}
