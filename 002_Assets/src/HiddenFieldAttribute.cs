/*
 * Empty marker attribute, allowed once per field, for Unity property drawers to match.
 */
using System;
using UnityEngine;

namespace BradaNo.Tools.Presentation {
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class HiddenFieldAttribute : PropertyAttribute {
    }
}
