using UnityEngine;

public partial class MultiplayerActorController
{
	[Tooltip("When this rider's bike is blown up, we'll attach this to the crashed motorcycle, so it will seem as though the motorcycle is on fire when it lands.")]
	[SerializeField]
	private GameObject SmokeForBikePrefab;
}
