using UnityEngine;

/// <summary>
/// Marks an actor that a player controls.
/// </summary>
public class TAGPlayer : MonoBehaviour { }
