using UnityEngine;

/// <summary>
/// Attribute used to mark an int field as a selector of a car voice ID (from the TauntDataContainer).
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field, Inherited = false)]
public sealed class CarVoiceSelectorAttribute : PropertyAttribute
{
    public CarVoiceSelectorAttribute()
    { }
}
