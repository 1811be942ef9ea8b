using UnityEngine;

/// <summary>
/// Marks police officers.
/// </summary>
public class TAGPoliceOfficer : MonoBehaviour
{
}
