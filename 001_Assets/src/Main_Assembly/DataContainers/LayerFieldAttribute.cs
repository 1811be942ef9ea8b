using UnityEngine;

namespace BradaNo.Tools
{
    /// <summary>
    /// Marks an int field (or int array) as holding layer numbers, so the inspector shows layer names.
    /// </summary>
    public class LayerFieldAttribute : PropertyAttribute
    {
    }
}
