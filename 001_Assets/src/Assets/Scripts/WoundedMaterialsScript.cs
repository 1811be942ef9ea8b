using UnityEngine;

/// <summary>
/// The master wounded-materials script of a rider. It connects every wound trigger below it to itself, so that a wound on any
/// part of the rider shows on this rider (rather than on the trigger's own gameObject).
/// </summary>
public class WoundedMaterialsScript : MonoBehaviour
{
    private void Awake()
    {
        WoundMaterialTrigger[] woundTriggers = GetComponentsInChildren<WoundMaterialTrigger>(true);
        for (int i = 0; i < woundTriggers.Length; i++)
        {
            woundTriggers[i].MasterWoundMatScript = this;
        }
    }
}
