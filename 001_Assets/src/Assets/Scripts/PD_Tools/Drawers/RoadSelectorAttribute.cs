/*
 * Field attribute that carries a RoadSelection, All by default, for a property drawer to read.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class RoadSelectorAttribute : PropertyAttribute
{
    public RoadSelection roadSelection;

    public RoadSelectorAttribute(RoadSelection roadSelection = RoadSelection.All)
    {
        this.roadSelection = roadSelection;
    }
}
