/*
 * Marker attribute for fields, deriving from Unity's PropertyAttribute, with no members of its
 * own.
 */
using UnityEngine;

[System.AttributeUsage (System.AttributeTargets.Field, Inherited = true)]
public class ReadOnlyAttribute : PropertyAttribute {}
