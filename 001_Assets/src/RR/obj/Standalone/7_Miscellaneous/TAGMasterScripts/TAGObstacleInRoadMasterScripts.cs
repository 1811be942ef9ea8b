using UnityEngine;


/// <summary>
/// Crashable objects that generate obstacle warnings so the player can try to avoid them (and give them a crash bonus if they crash against one)
/// </summary>
public class TAGObstacleInRoad : MonoBehaviour { }

/// <summary>
/// Marks objects that can be crashed into.
/// </summary>
public class TAGCrashableObstacle : MonoBehaviour { }
