using System;
using UnityEngine;

/// <summary>
/// Some weapon groups have multiple levels (e.g. Baton A, Baton B).
/// This struct makes it easy to localize both pieces of text.
/// </summary>
[Serializable]
public struct WeaponGroupLevel
{
	// WeaponGroup - This is only serialized for displaying in the inspector
	// Once the struct is serialized, we can't change the WeaponGroup at runtime.
	// It's also const, so we would need a separate static array and offset to allow runtime changes
	[Tooltip("Each weapon group has a number of levels. Here we're deciding this actor's level within this weapon group.")]
	[SerializeField] private WeaponGroup weaponGroup;
	/// <summary>
	/// There is only a getter, so the group comes from serialization. Code can read it but cannot
	/// change it at runtime.
	/// </summary>
	public	WeaponGroup		WeaponGroup				{ get { return weaponGroup; } }

	// groupLevel
	[Tooltip("This level in the associated weapon group")]
	public int		groupLevel;
}
