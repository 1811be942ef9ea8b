#region 2-TAG Props
#region 2.1-TAG Props MasterScript
/// <summary>
/// Manages all TAGSubstanceProp related stuff
/// </summary>
public abstract class TAGSubstanceProp : TAGSubstance
{
	#region Constructors
	
	/// <summary>
	/// Abstract base; only concrete prop substances derived from it are created.
	/// </summary>
	protected TAGSubstanceProp()
	{}
	
	#endregion
}

#endregion
#endregion
