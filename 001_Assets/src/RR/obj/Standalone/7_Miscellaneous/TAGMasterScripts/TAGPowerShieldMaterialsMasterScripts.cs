/*
 * Two empty TAGSubstance subclasses, for a powershield and a phantom powershield; neither adds
 * members, so only its type tells them apart.
 */
using UnityEngine;

#region 1-TAG MasterScripts PowerShield Materials

#region 1.1-TAG Powershield MasterScript

public class TAGSubstancePowershield : TAGSubstance
{
	#region Constructors
	
	public TAGSubstancePowershield()
	{}
	
	#endregion
}

#endregion

#region 1.2-TAG Phantom Powershield MasterScript

public class TAGSubstancePhantomPowershield : TAGSubstance
{
	#region Constructors
	
	public TAGSubstancePhantomPowershield()
	{}
	
	#endregion
}

#endregion

#endregion
