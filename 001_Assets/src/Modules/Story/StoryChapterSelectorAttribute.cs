using System;
using UnityEngine;

//  Use on a field to select a story chapter
[AttributeUsage(AttributeTargets.Field, Inherited = false)]
public sealed class StoryChapterSelectorAttribute : PropertyAttribute
{
    /// <summary>
    /// Marks a field for chapter selection; it carries no settings.
    /// </summary>
    public StoryChapterSelectorAttribute()
    {
    }
}
