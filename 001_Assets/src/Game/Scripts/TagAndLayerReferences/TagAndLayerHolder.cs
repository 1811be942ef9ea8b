/*
 * Static single-bit ints named after layers, from 256 (1 << 8) up to 4096 (1 << 12).
 */
using UnityEngine;

public class TagAndLayerHolder : MonoBehaviour
{
	public static int LayerVehicleColliders = 256;
	public static int LayerVehicleWheelColliders = 512;
	public static int LayerPlayerBikeMesh = 1024;
	public static int LayerHUD = 2048;
	public static int LayerMeleeRangeTrigger = 4096;
}
