/*
 * Declares empty TAGSubstance subclasses for terrain, wood logs, wood obstacles and skulls; none
 * adds fields or logic, so only the type itself sets each apart.
 */
#region 1_Materials

#region 1-TAG  Solid Materials

#region 1.2-TAG Terrain Materials

/// <summary>
/// Manages all TAGSubstanceTerrain related stuff
/// </summary>
public abstract class TAGSubstanceTerrain : TAGSubstance
{
	#region Constructors
	
	/// <summary>
	/// Protected, so this abstract terrain type is only built through subclasses such as snowy
	/// terrain.
	/// </summary>
	protected TAGSubstanceTerrain()
	{}
	
	#endregion
}

#endregion

#region 1.4-TAG Wood Materials

/// <summary>
/// Like the other wood and skull types, an empty public constructor and no members.
/// </summary>
public class TAGSubstanceWoodLog : TAGSubstance
{
	#region Constructors
	
	public TAGSubstanceWoodLog()
	{}
	
	#endregion
}

public class TAGSubstanceWoodObstacle : TAGSubstance
{
	#region Constructors
	
	public TAGSubstanceWoodObstacle()
	{}
	
	#endregion
}

#endregion

#endregion

#region 3-TAG Skull Materials

public class TAGSubstanceSkull : TAGSubstance
{
	#region Constructors
	
	public TAGSubstanceSkull()
	{}
	
	#endregion
}

#endregion

#endregion
