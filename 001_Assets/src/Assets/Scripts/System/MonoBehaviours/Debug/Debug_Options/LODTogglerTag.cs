/*
 * Marks an object that has a LODGroup, caches the group on first read, and warns from editor
 * callbacks when the object has none.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class LODTogglerTag : MonoBehaviour
{
    private LODGroup lodGroup;

    public LODGroup LODGoup
    {
        get
        {
            if (lodGroup == null)
            {
                lodGroup = GetComponent<LODGroup>();
            }

            return lodGroup;
        }
    }

    private void OnValidate()
    {
        if (LODGoup == null)
        {
            PDLogger.LogWarning(this, "Setup-" + GetType() + " present on an object with no LODGroup. This serves no purpose.");
        }
    }

    private void Reset()
    {
        // Reset fires when the component is added or reset, so the same check runs then as well.
        OnValidate();
    }
}
