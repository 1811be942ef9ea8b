using UnityEngine;

/// <summary>
/// Generic tag for all solids.
/// </summary>
public class TAGSolid : MonoBehaviour
{
}

/// <summary>
/// Marks tunnel walls.
/// </summary>
public class TAGTunnelWall : MonoBehaviour
{
}
