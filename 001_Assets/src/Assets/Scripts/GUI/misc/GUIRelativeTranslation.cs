/*
 * Each LateUpdate, also in the editor, sets the local position to translationFactor scaled per
 * axis by the target widget's localSize; OnDisable applies it once more.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUIRelativeTranslation : MonoBehaviour
{
    [SerializeField]
    private UIWidget translationTarget;

    public Vector3 translationFactor;

    private void LateUpdate()
    {
        if (translationTarget == null)
        {
            return;
        }
        transform.localPosition = Vector3.Scale(translationFactor, translationTarget.localSize);
    }

    private void OnDisable()
    {
        LateUpdate();
    }
}
