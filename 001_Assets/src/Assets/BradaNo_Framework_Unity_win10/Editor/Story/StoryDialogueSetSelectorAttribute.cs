using UnityEngine;

/// <summary>
/// Attribute used to mark a field as a selector of story dialogue sets.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field, Inherited = false)]
public sealed class StoryDialogueSetSelectorAttribute : PropertyAttribute
{
    /// <summary>
    /// Takes no arguments; the attribute only marks the field.
    /// </summary>
    public StoryDialogueSetSelectorAttribute()
    { }
}
