#region 1.2.1-TAG TAG MasterScripts Road Materials
/// <summary>
/// Manages all TAGSubstanceRoad related stuff
/// </summary>
public abstract class TAGSubstanceRoad : TAGSubstance
{
	#region Constructors
	
	/// <summary>
	/// Abstract base; concrete roads like TAGSubstanceSnowyRoad derive from it.
	/// </summary>
	protected TAGSubstanceRoad()
	{}
	
	#endregion
}
#endregion
