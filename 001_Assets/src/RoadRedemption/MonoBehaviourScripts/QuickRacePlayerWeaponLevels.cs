/*
 * Holds an inspector-assigned array of weapon group levels for an actor, with no behaviour of its
 * own.
 */
using UnityEngine;
using RUL;
using BradaNo.Tools.Logging;

public class QuickRacePlayerWeaponLevels : MonoBehaviour 
{
	
	//---EXPOSED INSPECTOR VARIABLES---//

	[Tooltip("This actor's current level within each weapon group (determines what weapon will drop when an enemy is killed. Applies to player-controlled actors only.")]
	public WeaponGroupLevel[] weaponGroupLevels;

}
