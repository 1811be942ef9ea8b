/*
 * Two empty marker components; colliders are checked for TAGVehicle with GetComponent.
 */
using UnityEngine;

#region 1-TAG MasterScripts Vehicles

public class TAGVehicle : MonoBehaviour
{
}

public class TAGBike : MonoBehaviour
{
}

#endregion
