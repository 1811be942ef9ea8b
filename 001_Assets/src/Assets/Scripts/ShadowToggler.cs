/*
 * Hides shadows for the camera it sits on by zeroing the global shadow distance just before that
 * camera renders and restoring the saved value right after.
 */
using UnityEngine;

public class ShadowToggler : MonoBehaviour
{
    float currentShadowDistance;
    // Use this for initialization
    void Start()
    {
        // Deactivates itself when no Camera is on the same object, since the render callbacks come
        // from that camera.
        if (gameObject.GetComponent<Camera>() == null)
        {
            Debug.Log("No Camera Found");
            gameObject.SetActive(false);
        }
    }

    private void OnPreRender()
    {
        currentShadowDistance = QualitySettings.shadowDistance;
        QualitySettings.shadowDistance = 0;
    }

    private void OnPostRender()
    {
        QualitySettings.shadowDistance = currentShadowDistance;
    }
}
