/*
 * Marker PropertyAttribute with no members, used to tag serialized fields.
 */
#region

using BradaNo.Tools;
using UnityEngine;

#endregion

public class RiderGUIDAttribute : PropertyAttribute
{
   
}
